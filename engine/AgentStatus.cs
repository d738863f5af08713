namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Body of GET /status.
    /// </summary>
    public class AgentStatus
    {
        public AgentVersion Version { get; set; }
        public bool Running { get; set; }
        /// <summary>
        /// Text of the agent's licence file; null when it has none.
        /// </summary>
        public string LicenseFile { get; set; }
        public DataZenLicense DataZenLicense { get; set; }
        public string StageDatabaseServer { get; set; }
        public string StageDatabaseName { get; set; }
    }
}
