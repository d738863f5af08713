namespace ZALBEFEN.DataSync.Sources.Engines.DataPipeline
{
    /// <summary>
    /// Fetches the batch that follows the position named by continuationToken.
    /// </summary>
    public delegate GetNextBatchResult GetNextBatchDelegate(string continuationToken);

}
