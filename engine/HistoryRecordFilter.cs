namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Filter of the execution history. ErrorsOnly sends no filter to the agent.
    /// </summary>
    public enum HistoryRecordFilter
    {
        SuccessOnly,
        Relevant,
        ErrorsOnly,
        All
    }
}
