namespace BriteVio.Common
{
    /// <summary>
    /// Specifies the action that buffered writer does on failing to write a batch.
    /// Default behaviour is <see cref="FailWithError"/>
    /// </summary>
    public enum ActionOnFail
    {
        /// <summary>
        /// Indicates writer to quit with an error
        /// </summary>
        FailWithError,

        /// <summary>
        /// Indicates writer to ignore the data being written and continue processing
        /// </summary>
        IgnoreAndContinue,

        /// <summary>
        /// Indicates writer to put failed-to-write batch in dead-letter queue
        /// </summary>
        DLQAndContinue
    }
}
