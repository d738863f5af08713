namespace ZALBEFEN.DataSync.Connections
{
    /// <summary>
    /// A named connection that a data pipeline can use. ConnectionType is "DB", "HTTP",
    /// "MESSAGING", "DRIVE" or "BIGDATA"; Connection holds the connection string for DB, or the
    /// connection object ConnectionManager built for the others.
    /// </summary>
    public class ConnectionItem
    {
        public string Key { get; set; }
        public string ConnectionType { get; set; }
        public dynamic Connection { get; set; }
    }
}
