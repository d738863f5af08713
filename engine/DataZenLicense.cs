namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// What the agent's licence allows.
    /// </summary>
    public class DataZenLicense
    {
        public string Edition { get; set; }
        /// <summary>
        /// Zero or less means unlimited.
        /// </summary>
        public int MaxJobs { get; set; }
        public bool AcceptSource { get; set; }
        public bool AcceptTarget { get; set; }
        public bool DirectJobsOnly { get; set; }
    }
}
