namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// How DataTableExtensions.Merge2 matches the columns of the two tables: by name ignoring
    /// case, or with the framework's own row merge (exact names).
    /// </summary>
    public enum SchemaMergeMode
    {
        CaseInsensitive,
        RowFilter
    }
}
