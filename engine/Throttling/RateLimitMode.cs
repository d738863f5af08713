namespace ZALBEFEN.DataSync.Throttling
{
    /// <summary>
    /// Whether a window's limit counts calls or kilobytes.
    /// </summary>
    public enum RateLimitMode
    {
        CallsPerWindow = 0,
        KBPerWindow = 1,
    }
}
