using System;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// A writer job as the agent stores it: the packages of SourceJobKey applied to a target.
    /// In direct mode JobKey is "__" followed by the reader's key.
    /// </summary>
    public class JobWriterDefinition
    {
        public JobWriterDefinition()
        {
            Guid = System.Guid.NewGuid().ToString();
        }

        public string Guid { get; set; }
        public string JobKey { get; set; }
        public string SourceJobKey { get; set; }
        public bool Active { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime? LastRunTime { get; set; }
        public string LastSchemaHash { get; set; }
        public string LastExecutionId { get; set; }
        public string InitialExecutionId { get; set; }
        /// <summary>
        /// SQLServer, SQLServerCustom, ODBC, OLEDB, HTTP, MESSAGING, BIGDATA or DRIVE.
        /// </summary>
        public string TargetSystem { get; set; }
        /// <summary>
        /// Key of a connection string saved on the agent.
        /// </summary>
        public string ConnectionString { get; set; }
        public string CronSchedule { get; set; }
        public string TargetObject { get; set; }
        public string UpsertColumns { get; set; }
        public bool PropagateDelete { get; set; }
        public string UpsertScript { get; set; }
        public string DeleteScript { get; set; }
        public string Path { get; set; }
        public string Status { get; set; }
        public dynamic PipelineDef { get; set; }
        public dynamic JsonData { get; set; }
        public dynamic Options { get; set; }
    }
}
