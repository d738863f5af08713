namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// A job is either a reader or a writer.
    /// </summary>
    public enum JobType
    {
        JobReader,
        JobWriter
    }
}
