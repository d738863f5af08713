using System;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// One output line of a job (Guid is the job's).
    /// </summary>
    public class OutputMessage
    {
        public string Guid { get; set; }
        public DateTime DateAdded { get; set; }
        public MessageLevel Level { get; set; }
        public string Message { get; set; }
    }
}
