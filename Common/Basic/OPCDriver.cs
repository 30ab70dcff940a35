using OPC.Data;

namespace Basic
{
    /// <summary>
    /// The connection of one OPC device while running: its server, its group (named like the driver),
    /// the item definitions, the items' server handles by client index, and the last transaction ID.
    /// </summary>
    public class OPCDriver
    {
        public string DriverName;
        public OpcServer theSrv;
        public OpcGroup theGrp;
        public OPCItemDef[] itemDefs;
        public int[] handlesSrv;
        public int transactionID;
    }
}
