namespace ZALBEFEN.DataSync.Targets.BigData
{
    /// <summary>
    /// Defines the mode for the big data option
    /// </summary>
    public enum BigDataOptionsMode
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
