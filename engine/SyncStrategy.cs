namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// How a staged load is meant to be applied: incremental (Standard), as a full resync, as a
    /// CDC stream of upserts and deletes, or as a time window.
    /// </summary>
    public enum SyncStrategy
    {
        Standard,
        Full,
        CDC,
        Window
    }
}
