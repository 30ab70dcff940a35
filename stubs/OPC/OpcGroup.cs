// Stands in for the OPC DA client API's group object (namespace OPC.Data), served by the in-process
// stand-in server of OpcServer.cs. A thread of the group's own reports, every update period, the items
// whose value changed since the last report (the first report holds every item) through DataChanged.
using System;
using System.Collections.Generic;
using System.Threading;
using OPC.Common;

namespace OPC.Data
{
    public class OpcGroup
    {
        private class Entry
        {
            public SimItem Item;
            public int Client;
            public bool Active, Reported;
            public object Last;
        }

        private readonly OpcServer owner;
        private readonly Dictionary<int, Entry> entries = new Dictionary<int, Entry>();
        private readonly AutoResetEvent stop = new AutoResetEvent(false);
        private readonly bool active;
        private readonly int rate;
        private int nextHandle = 1;

        public string Name { get; private set; }
        public event DataChangeEventHandler DataChanged;

        internal OpcGroup(OpcServer owner, string name, bool active, int updateRate)
        {
            this.owner = owner;
            Name = name;
            this.active = active;
            rate = Math.Max(updateRate, 10); // the server's fastest update rate is 10 ms
            new Thread(Run) { IsBackground = true, Name = "OPC group " + name }.Start();
        }

        // Unknown item IDs get OPC_E_UNKNOWNITEMID; the others a server handle and their canonical type.
        public bool AddItems(OPCItemDef[] defs, out OPCItemResult[] results)
        {
            results = new OPCItemResult[defs.Length];
            bool ok = true;
            lock (entries)
                for (int i = 0; i < defs.Length; i++)
                {
                    SimItem it;
                    OPCItemResult r = results[i] = new OPCItemResult();
                    if (!owner.srv.Items.TryGetValue(defs[i].ItemID ?? "", out it))
                    {
                        r.Error = SimServer.OPC_E_UNKNOWNITEMID;
                        ok = false;
                        continue;
                    }
                    r.HandleServer = nextHandle++;
                    r.CanonicalDataType = it.Type;
                    entries[r.HandleServer] = new Entry { Item = it, Client = defs[i].HandleClient, Active = defs[i].Active };
                }
            return ok;
        }

        // Stores each value in the item's type; a value that does not convert gets OPC_E_BADTYPE.
        public bool Write(int[] serverHandles, object[] values, int transactionID, out int cancelId, out int[] errors)
        {
            cancelId = 0;
            errors = new int[serverHandles.Length];
            for (int i = 0; i < serverHandles.Length; i++)
            {
                Entry e;
                lock (entries) entries.TryGetValue(serverHandles[i], out e);
                if (e == null)
                {
                    errors[i] = SimServer.OPC_E_INVALIDHANDLE;
                    continue;
                }
                try
                {
                    object v = SimServer.ToType(values[i], e.Item.Type);
                    lock (e.Item)
                    {
                        e.Item.Value = v;
                        e.Item.TimeStamp = DateTime.Now.ToFileTime();
                    }
                }
                catch (Exception)
                {
                    errors[i] = SimServer.OPC_E_BADTYPE;
                }
            }
            return Array.TrueForAll(errors, HRESULTS.Succeeded);
        }

        public bool RemoveItems(int[] serverHandles, out int[] errors)
        {
            errors = new int[serverHandles.Length];
            lock (entries)
                for (int i = 0; i < serverHandles.Length; i++)
                    if (!entries.Remove(serverHandles[i])) errors[i] = SimServer.OPC_E_INVALIDHANDLE;
            return Array.TrueForAll(errors, HRESULTS.Succeeded);
        }

        public void Remove(bool force)
        {
            stop.Set();
            owner.Forget(this);
        }

        private void Run()
        {
            while (!stop.WaitOne(rate))
            {
                DataChangeEventHandler h = DataChanged;
                if (!active || h == null) continue;
                List<OPCItemState> sts = new List<OPCItemState>();
                lock (entries)
                    foreach (Entry e in entries.Values)
                    {
                        if (!e.Active) continue;
                        OPCItemState s = new OPCItemState { HandleClient = e.Client };
                        lock (e.Item)
                        {
                            s.DataValue = e.Item.Value;
                            s.TimeStamp = e.Item.TimeStamp;
                        }
                        if (e.Reported && Equals(s.DataValue, e.Last)) continue;
                        e.Reported = true;
                        e.Last = s.DataValue;
                        sts.Add(s);
                    }
                if (sts.Count == 0) continue;
                // As with a COM callback, an exception in the client's handler does not reach the server.
                try { h(this, new DataChangeEventArgs { sts = sts.ToArray() }); }
                catch (Exception) { }
            }
        }
    }
}
