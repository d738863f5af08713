namespace ZALBEFEN.DataSync.SQLModifier
{
    /// <summary>
    /// Rewrites a reader's SELECT for one engine: top-N paging, the high-watermark filter, or
    /// the IDs-only form used to find deleted records.
    /// </summary>
    public interface ISQLModifier
    {
        bool CanTransform { get; }
        bool IsSELECT { get; }
        string OriginalSql { get; }
        string TimestampWHERE { get; }
        string GetSQL(bool idsOnly = false);
    }
}
