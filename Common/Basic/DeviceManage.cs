using System;
using System.Collections.Generic;

namespace Basic
{
    /// <summary>
    /// One device of a device form; a .dev file holds a List of these. DeviceAddr is the OPC server name
    /// of an OPC device or the connection string of the database device; RefreshTime is the OPC group's
    /// update period in ms.
    /// </summary>
    [Serializable]
    public class DeviceManage
    {
        public string DeviceName = "";
        public string DeviceAddr = "";
        public int RefreshTime = 1000;
        public List<Variable> AllVarList = new List<Variable>();
    }
}
