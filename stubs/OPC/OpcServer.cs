// Stands in for the OPC DA client API's server object (namespace OPC.Data). OPC DA is COM and cannot
// run here, so Connect attaches to an in-process stand-in OPC server (a device) instead.
// Servers and items come from OPCServers.xml beside the program (stubs/OPC/OPCServers.xml, copied to
// every output folder): <OPCServers><Server Name="progId"><Item ID="itemId" Type="VT_R8"/>…</Server></OPCServers>,
// Type being a VarEnum name. Every item starts at its type's default value and changes only by Write.
// Listing for an OPC picker: OpcServer.GetServerList() gives the server names,
// OpcServer.GetItemIDs(serverName) the item IDs of one server (empty for an unknown name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace OPC.Data
{
    public class OpcServer
    {
        internal SimServer srv;
        private readonly List<OpcGroup> groups = new List<OpcGroup>();

        public static string[] GetServerList()
        {
            return SimServer.All.Keys.ToArray();
        }

        public static string[] GetItemIDs(string serverName)
        {
            SimServer s;
            return SimServer.All.TryGetValue(serverName ?? "", out s) ? s.Items.Keys.ToArray() : new string[0];
        }

        // An unknown server name fails as COM does: a COMException carrying CO_E_CLASSSTRING.
        public void Connect(string progId)
        {
            if (!SimServer.All.TryGetValue(progId ?? "", out srv))
                throw new COMException("OPC server '" + progId + "' not found", SimServer.CO_E_CLASSSTRING);
        }

        public OpcGroup AddGroup(string name, bool active, int updateRate)
        {
            if (srv == null) throw new COMException("OPC server not connected", SimServer.E_FAIL);
            OpcGroup g = new OpcGroup(this, name, active, updateRate);
            lock (groups) groups.Add(g);
            return g;
        }

        internal void Forget(OpcGroup g)
        {
            lock (groups) groups.Remove(g);
        }

        public void Disconnect()
        {
            OpcGroup[] gs;
            lock (groups) gs = groups.ToArray();
            foreach (OpcGroup g in gs) g.Remove(true);
            srv = null;
        }
    }

    // One item of the stand-in server: its canonical type, current value and FILETIME of the last change.
    internal class SimItem
    {
        public VarEnum Type;
        public object Value;
        public long TimeStamp;
    }

    // The stand-in OPC server (a device): items by item ID, shared by every client connected to it.
    internal class SimServer
    {
        internal const int E_FAIL = unchecked((int)0x80004005), CO_E_CLASSSTRING = unchecked((int)0x800401F3),
            OPC_E_INVALIDHANDLE = unchecked((int)0xC0040001), OPC_E_BADTYPE = unchecked((int)0xC0040004),
            OPC_E_UNKNOWNITEMID = unchecked((int)0xC0040007);
        internal readonly Dictionary<string, SimItem> Items = new Dictionary<string, SimItem>();
        private static Dictionary<string, SimServer> all;
        private static readonly object sync = new object();

        internal static Dictionary<string, SimServer> All
        {
            get { lock (sync) return all ?? (all = Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OPCServers.xml"))); }
        }

        private static Dictionary<string, SimServer> Load(string path)
        {
            Dictionary<string, SimServer> d = new Dictionary<string, SimServer>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(path)) return d;
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlElement s in doc.SelectNodes("/OPCServers/Server"))
            {
                SimServer srv = new SimServer();
                d[s.GetAttribute("Name")] = srv;
                foreach (XmlElement i in s.SelectNodes("Item"))
                {
                    VarEnum t = (VarEnum)Enum.Parse(typeof(VarEnum), i.GetAttribute("Type"), true);
                    srv.Items[i.GetAttribute("ID")] = new SimItem { Type = t, Value = ToType(null, t), TimeStamp = DateTime.Now.ToFileTime() };
                }
            }
            return d;
        }

        // Converts a written value to the item's type (null gives the type's default, "" for strings);
        // throws when the value does not fit. Text is read as a bool by "True"/"False" or by a nonzero number.
        internal static object ToType(object v, VarEnum t)
        {
            Type ty = ClrType(t);
            if (v == null) return ty == typeof(string) ? "" : Activator.CreateInstance(ty);
            bool b;
            if (ty == typeof(bool) && v is string && !bool.TryParse((string)v, out b)) return Convert.ToDouble(v) != 0;
            return Convert.ChangeType(v, ty);
        }

        private static Type ClrType(VarEnum t)
        {
            switch (t)
            {
                case VarEnum.VT_BOOL: return typeof(bool);
                case VarEnum.VT_I1: return typeof(sbyte);
                case VarEnum.VT_UI1: return typeof(byte);
                case VarEnum.VT_I2: return typeof(short);
                case VarEnum.VT_UI2: return typeof(ushort);
                case VarEnum.VT_I4: case VarEnum.VT_INT: return typeof(int);
                case VarEnum.VT_UI4: case VarEnum.VT_UINT: return typeof(uint);
                case VarEnum.VT_I8: return typeof(long);
                case VarEnum.VT_UI8: return typeof(ulong);
                case VarEnum.VT_R4: return typeof(float);
                case VarEnum.VT_R8: return typeof(double);
                case VarEnum.VT_CY: case VarEnum.VT_DECIMAL: return typeof(decimal);
                case VarEnum.VT_DATE: return typeof(DateTime);
                default: return typeof(string);
            }
        }
    }
}
