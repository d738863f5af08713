/*
 * Plain settings holder with only get/set auto-properties and no logic, so each value, from the
 * execution ids and scripts to the auto-adjust flags, is exactly what the caller assigns.
 */
using System;

namespace ZALBEFEN.DataSync.Targets
{
    public class ScriptExecOptions
    {
        public DateTime ExecutionDate { get; set; }
        public string ExecutionId { get; set; }
        public string SourceExecutionId { get; set; }
        public string SourceObject { get; set; }
        public string TargetObject { get; set; }
        public string InitScript { get; set; }
        public string FinalScript { get; set; }
        public string UpsertColumns { get; set; }
        public string PackageName { get; set; }
        public string JobKey { get; set; }
        public string Guid { get; set; }
        public long TotalWrite { get; set; }        
        public bool AutoAdjustTargetSchema { get; set; }
        public bool AutoAdjustNewColumns { get; set; }
        public bool AutoAdjustExistingColumns { get; set; }
        public bool AutoAddTrackingDateFields { get; set; }


        /// <summary>
        /// The paging and watermark values are held as strings rather than numbers, so any parsing
        /// or comparison is left to the code that reads them.
        /// </summary>
        public string PagingIndex { get; set; }
        public string RecordIndex { get; set; }
        public string RecordCount { get; set; }
        public string PagingMarker { get; set; }
        public string HighWatermark { get; set; }

    }
}
