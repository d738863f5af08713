namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// A job with its definition and its last execution (and, in direct mode, its writer's).
    /// </summary>
    public class JobInfoPackage
    {
        public string Guid { get; set; }
        public bool Active { get; set; }
        public JobType JobType { get; set; }
        public bool IsDirectMode { get; set; }
        public JobReaderDefinition JobReader { get; set; }
        public JobWriterDefinition JobWriter { get; set; }
        public SyncStatus LastStatus { get; set; }
        public SyncStatus DirectLastStatus { get; set; }
    }
}
