namespace ZALBEFEN.DataSync.ScriptBuilder
{
    /// <summary>
    /// The database engine behind a connection; it picks the script builder and the SQL
    /// modifier.
    /// </summary>
    public enum SourceSystemType
    {
        Generic,
        SQLServer,
        Oracle,
        Teradata,
        MySQL
    }
}
