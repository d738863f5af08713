namespace ZALBEFEN.DataSync.Targets.Messaging
{
    /// <summary>
    /// Defines the mode for the messaging option
    /// </summary>
    public enum MessagingOptionsMode
    {
        /// <summary>
        /// The upsert option
        /// </summary>
        UpsertOption,
        /// <summary>
        /// The delete option
        /// </summary>
        DeleteOption
    }
}
