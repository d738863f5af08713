namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Body of POST/PUT /job: a reader, a writer, or both (direct mode).
    /// </summary>
    public class JobCreation
    {
        public JobReaderDefinition JobReader { get; set; }
        public JobWriterDefinition JobWriter { get; set; }
    }
}
