// Stands in for the OPC DA client API's item and data-change types (namespace OPC.Data), as used with
// the in-process stand-in server of OpcServer.cs.
using System;
using System.Runtime.InteropServices;

namespace OPC.Data
{
    public class OPCItemDef
    {
        internal string ItemID;
        internal bool Active;
        internal int HandleClient;

        // The stand-in server always serves the item's canonical type, whatever type is requested.
        public OPCItemDef(string itemID, bool active, int clientHandle, VarEnum requestedDataType)
        {
            ItemID = itemID;
            Active = active;
            HandleClient = clientHandle;
        }
    }

    public class OPCItemResult
    {
        public int Error;
        public int HandleServer;
        public VarEnum CanonicalDataType;
    }

    public class OPCItemState
    {
        public int Error;
        public int HandleClient;
        public object DataValue;
        public long TimeStamp; // FILETIME
    }

    public class DataChangeEventArgs : EventArgs
    {
        public int transactionID; // 0: a subscription report, not the answer to a request
        public OPCItemState[] sts;
    }

    public delegate void DataChangeEventHandler(object sender, DataChangeEventArgs e);
}
