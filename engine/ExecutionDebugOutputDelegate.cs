namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Output raised by sources, stages, targets and transformations: the job, the area that
    /// speaks (for example "Source" or "Writer-CustomSQL-GetScript"), its level and the text.
    /// </summary>
    public delegate void ExecutionDebugOutputDelegate(string jobKey, string area, MessageLevel level, string message);
}
