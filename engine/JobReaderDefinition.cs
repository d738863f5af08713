using System;
using Newtonsoft.Json;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// A reader job as the agent stores it: the source, its pointers and its sync folder.
    /// </summary>
    public class JobReaderDefinition
    {
        public JobReaderDefinition()
        {
            // Forms never set the guid, yet use it right after saving a new job.
            Guid = System.Guid.NewGuid().ToString();
        }

        public string Guid { get; set; }
        public string JobKey { get; set; }
        /// <summary>
        /// Same as JobKey.
        /// </summary>
        [JsonIgnore]
        public string Key { get { return JobKey; } set { JobKey = value; } }
        public bool Active { get; set; }
        public bool Initialize { get; set; }
        public bool PropagateDelete { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime? LastRunTime { get; set; }
        public string LastTsPointer { get; set; }
        public string LastTsDelPointer { get; set; }
        /// <summary>
        /// Key of a connection string saved on the agent.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Quartz cron expression (seconds first); empty means manual.
        /// </summary>
        public string CronSchedule { get; set; }
        /// <summary>
        /// Sync folder: a local path or the JSON of a drive folder.
        /// </summary>
        public string Path { get; set; }
        public string SqlRead { get; set; }
        public string SyncStrategy { get; set; }
        public string Tags { get; set; }
        public string UpsertColumns { get; set; }
        public string TimestampCol { get; set; }
        public string Status { get; set; }
        public string SourceType { get; set; }
        public dynamic JsonData { get; set; }
        public dynamic PipelineDef { get; set; }
    }
}
