namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// What DataTableExtensions.DeleteRows and UpsertRows changed in a table.
    /// </summary>
    public class DataTableChanges
    {
        public int DeletedCount { get; set; }
        public int UpsertedCount { get; set; }
        public int InsertedCount { get; set; }
        public int UpdatedCount { get; set; }
    }
}
