namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// How a reader finds deleted records: the default heuristic (all IDs compared), a custom SQL
    /// that returns all records (stored as method 1), or one that returns deleted records only
    /// (method 2).
    /// </summary>
    public enum DeletedRecordsIdentification
    {
        UseDefault = 0,
        UseCustom_ALLRECORDS = 1,
        UpdateAndDeleteSQL = 1,
        UseCustom_DELETED_ONLY = 2
    }
}
