namespace Basic
{
    /// <summary>What the property window shows for an OPC device node (the designer acts on these property names).</summary>
    public class OPCServerInfo
    {
        public string OpcServerName { get; set; } = "";
        public int RefreshTime { get; set; } = 1000;
    }

    /// <summary>What the property window shows for the database device node.</summary>
    public class DataBaseInfo
    {
        public string ConnectionString { get; set; } = "Server=localhost;Database=iscada;User ID=iscada;Password=iscada;CharSet=utf8mb4";
    }

    /// <summary>What the property window shows for any other tree node.</summary>
    public class BasicInfo
    {
        public string Name { get; set; }
    }
}
