using System;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// One row of the job list.
    /// </summary>
    public class JobInfoPackageSummary
    {
        public string Guid { get; set; }
        public string JobKey { get; set; }
        public string Tags { get; set; }
        public string Path { get; set; }
        public string CronSchedule { get; set; }
        /// <summary>
        /// Guid of the writer of a direct job.
        /// </summary>
        public string TargetGuid { get; set; }
        public string SourceSystemName { get; set; }
        public string TargetSystemName { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// "running" or "ready".
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// Whether the job is a reader or a writer.
        /// </summary>
        public JobType JobType { get; set; }
        public DateTime LastRunTime { get; set; }
        public bool IsDBSource { get; set; }
        public bool IsBigDataSource { get; set; }
        public bool IsHttpSource { get; set; }
        public bool IsDriveSource { get; set; }
        public bool IsQueueingSource { get; set; }
        public bool IsCDCSource { get; set; }
        public bool IsDirectMode { get; set; }
        public bool TrackLastTs { get; set; }
        public string TimestampCol { get; set; }
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Direct-mode outcome, held apart from Success and ErrorMessage.
        /// </summary>
        public bool DirectSuccess { get; set; }
        public string DirectErrorMessage { get; set; }

        /// <summary>
        /// True when a field contains filter (lowercase) or the guid equals it.
        /// </summary>
        public bool MatchFilter(string filter)
        {
            // Fields are lowercased but filter is not, so callers pass it lowercase. Guid is
            // compared exactly, case included. Null fields count as empty. A null filter makes
            // string.Contains throw.
            return ((Tags ?? "").ToLower().Contains(filter)
                        || Guid == filter
                        || (JobKey ?? "").ToLower().Contains(filter)
                        || (SourceSystemName ?? "").ToLower().Contains(filter)
                        || (TargetSystemName ?? "").ToLower().Contains(filter)
                        || (Status ?? "").ToLower().Contains(filter)
                        || (Path ?? "").ToLower().Contains(filter));
        }
    }
}
