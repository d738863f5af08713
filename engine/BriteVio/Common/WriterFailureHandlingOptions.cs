namespace BriteVio.Common
{
    /// <summary>
    /// How a writer handles a batch it fails to write: retries, then the action on failure.
    /// </summary>
    public class WriterFailureHandlingOptions
    {
        public ActionOnFail ActionOnFail { get; set; } = ActionOnFail.FailWithError;

        /// <summary>
        /// Zero means no retry.
        /// </summary>
        public int RetryCount { get; set; }

        public int RetryTTLSeconds { get; set; }

        /// <summary>
        /// True for exponential back-off between retries, false for linear.
        /// </summary>
        public bool RetryExponential { get; set; }

        /// <summary>
        /// Folder that receives failed batches when ActionOnFail is DLQAndContinue.
        /// </summary>
        public string DeadLetterQueuePath { get; set; }
    }
}
