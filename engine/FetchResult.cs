using System;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Represents the result of a fetch operation from a source data system.
    /// </summary>
    public class FetchResult
    {
        /// <summary>
        /// Gets or sets the unique identifier for the execution of the fetch operation.
        /// </summary>
        public string ExecutionId { get; set; }

        /// <summary>
        /// Gets or sets an array of strings representing the next pointer for pagination or data retrieval.
        /// </summary>
        public string[] NextPointer { get; set; }

        /// <summary>
        /// Gets or sets the name of the temporary table used for intermediate data storage during processing.
        /// </summary>
        public string TMPTable { get; set; }

        /// <summary>
        /// Gets or sets the total duration of the fetch operation.
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Gets or sets the number of records retrieved in the current fetch operation.
        /// </summary>
        public long Count { get; set; }

        /// <summary>
        /// Gets or sets the total count of records considered in the fetch operation.
        /// </summary>
        public long TotalCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the fetch operation was successful.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there are additional records available to fetch.
        /// </summary>
        public bool MoreRecords { get; set; }

        /// <summary>
        /// Last Error message seen on the batch, if any.
        /// </summary>
        public string LastErrorMessage { get; set; }

        /// <summary>
        /// Transaction Stream Pointer associated with all records on the upsert stream - CDC only
        /// </summary>
        public string LastTsPointer { get; set; }
        /// <summary>
        /// Transaction Stream Pointer associated with all records on the delete stream - CDC only
        /// </summary>
        public string LastTsDelPointer { get; set; }

        /// <summary>
        /// Stores the last max value seen - used for heuristic approaches
        /// </summary>
        public object LastMaxVal { get; set; }
    }
}
