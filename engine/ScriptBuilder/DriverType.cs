namespace ZALBEFEN.DataSync.ScriptBuilder
{
    /// <summary>
    /// How a connection string is opened: SqlClient (NativeSQL), ODBC, or not recognised.
    /// </summary>
    public enum DriverType
    {
        NativeSQL,
        ODBC,
        Unknown
    }
}
