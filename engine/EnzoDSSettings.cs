namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// The agent's stage settings (GET/POST /stagecfg).
    /// </summary>
    public class EnzoDSSettings
    {
        public string StageConnectionString { get; set; }
        public string StageDatabaseServer { get; set; }
        public string StageDatabaseName { get; set; }
    }
}
