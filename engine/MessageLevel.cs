namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Level of an output message, from the most verbose to the most severe.
    /// </summary>
    public enum MessageLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }
}
