using System;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// One execution of a job, as listed in its history.
    /// </summary>
    public class SyncStatus
    {
        public string Guid { get; set; }
        public string JobKey { get; set; }
        public string ExecutionId { get; set; }
        public string ExecGuid { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ExecStartTime { get; set; }
        public DateTime ExecStopTime { get; set; }
        /// <summary>
        /// Its own property. Nothing here keeps it equal to stop minus start.
        /// </summary>
        public TimeSpan ExecRunTime { get; set; }
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public long RecordCount { get; set; }
        public long DeleteCount { get; set; }
        public long RecordsAvailable { get; set; }
        /// <summary>
        /// Direct-mode counts, kept apart from RecordCount and DeleteCount.
        /// </summary>
        public long RecordsDirectWritten { get; set; }
        public long RecordsDirectDeleted { get; set; }
        public double ElapsedSQLTime { get; set; }
        public double ElapsedMapRecudeTime { get; set; }
        public string PackageFile { get; set; }
    }
}
