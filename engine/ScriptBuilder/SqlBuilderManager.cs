using System.Collections.Generic;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync.ScriptBuilder
{
    /// <summary>
    /// Picks the script builder for a database engine, and guesses the engine and the driver from
    /// a connection string.
    /// </summary>
    public class SqlBuilderManager
    {
        public IScriptBuilder ScriptBuilder { get; private set; }

        public SqlBuilderManager(SourceSystemType systemType, List<SourceColumn> columns, string[] upsertColumns = null)
        {
            switch (systemType)
            {
                case SourceSystemType.SQLServer: ScriptBuilder = new SQLServerScriptBuilder(columns, upsertColumns); break;
                case SourceSystemType.Oracle: ScriptBuilder = new OracleScriptBuilder(columns, upsertColumns); break;
                case SourceSystemType.Teradata: ScriptBuilder = new TeradataScriptBuilder(columns, upsertColumns); break;
                case SourceSystemType.MySQL: ScriptBuilder = new MySQLScriptBuilder(columns, upsertColumns); break;
                default: ScriptBuilder = new GenericScriptBuilder(columns, upsertColumns); break;
            }
        }

        /// <summary>
        /// ODBC strings name a driver or a DSN; SqlClient strings name a server or data source.
        /// </summary>
        public static DriverType GuessDriverType(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString)) return DriverType.Unknown;
            string cs = connectionString.ToLower().Replace(" ", "");
            if (cs.Contains("driver=") || cs.Contains("dsn=")) return DriverType.ODBC;
            if (cs.Contains("server=") || cs.Contains("datasource=") || cs.Contains("address=") || cs.Contains("addr=")) return DriverType.NativeSQL;
            return DriverType.Unknown;
        }

        /// <summary>
        /// SqlClient strings are SQL Server; ODBC strings are recognised by their driver name, and
        /// anything else is Generic.
        /// </summary>
        public static SourceSystemType GuessSystemFromConnection(string connectionString)
        {
            switch (GuessDriverType(connectionString))
            {
                case DriverType.NativeSQL:
                    return SourceSystemType.SQLServer;
                case DriverType.ODBC:
                    string cs = connectionString.ToLower().Replace(" ", "");
                    if (cs.Contains("sqlserver") || cs.Contains("sqlncli")) return SourceSystemType.SQLServer;
                    if (cs.Contains("oracle")) return SourceSystemType.Oracle;
                    if (cs.Contains("teradata")) return SourceSystemType.Teradata;
                    if (cs.Contains("mysql") || cs.Contains("mariadb")) return SourceSystemType.MySQL;
                    return SourceSystemType.Generic;
            }
            return SourceSystemType.Generic;
        }
    }
}
