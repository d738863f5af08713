/*
 * Per-file tally the writer keeps while buffering upserts and deletes before finalizing each file.
 */
using System;

namespace ZALBEFEN.DataSync.Drive.File
{
    public class ProcessingFileStatus
    {
        public GenericFile File { get; set; }

        public long Count { get; set; }

        public long Upserted { get; set; }

        public long Deleted { get; set; }

        public bool HasErrors { get; set; }

        public Exception LastException { get; set; }
    }
}
