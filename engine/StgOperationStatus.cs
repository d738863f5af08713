using System;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Status of one staged batch. For non-CDC loads its RecordsAvailable feeds the upsert or
    /// delete total, chosen by IsDeletedOp.
    /// </summary>
    public class StgOperationStatus
    {
        public string Category { get; set; }
        public bool Processed { get; set; }
        public TimeSpan ElapsedProcessedTime { get; set; }
        public TimeSpan ElapsedReadTime { get; set; }
        public TimeSpan ElapsedMapRecudeTime { get; set; }
        public long RecordsRead { get; set; }
        //Total available either in memory or to be read
        public long RecordsAvailable { get; set; }
        public long RecordsProcessed { get; set; }
        public string ErrorMessage { get; set; }
        public bool Success { get; set; }
        public bool IsDeletedOp { get; set; }
        public string Path { get; set; }//used when not initialized
        public string Key { get; set; }//used when not initialized
    }
}
