namespace ZALBEFEN.DataSync.Sources
{
    /// <summary>
    /// Shape of the rows a big-data read returns: typed columns, or one JSON document per row.
    /// </summary>
    public enum ResultDataTypeEnum
    {
        DataTable,
        JSON
    }
}
