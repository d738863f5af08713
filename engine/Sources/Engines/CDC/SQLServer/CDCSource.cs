/*
 * Runs SQL Server change data capture operations on top of the shared catalog queries: checking
 * that CDC can be used, enabling CDC on a table, and producing the SELECT that reads a capture
 * instance's change table. The query text comes from two templates whose __OBJ__, __OPTIONS__,
 * __KEYCOLS__ and __COLS__ markers are replaced in GetCDCSQLForCaptureInstance. The constructor
 * fixes the tracking type to CDC and picks the working database.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace ZALBEFEN.DataSync.Sources.Engines.CDC.SQLServer
{
    public class CDCSource: BaseCDC
    {
        /// <summary>
        /// Reads all selected operations in commit order: by start LSN, then by sequence value
        /// within the same transaction.
        /// </summary>
        private static string _CDC_SQL_TEMPLATE_ = @"SELECT __COLS__ FROM __OBJ__ CT 
WHERE 
    __$operation IN (__OPTIONS__) 
ORDER BY 
    __$start_lsn, __$seqval "; 

        /// <summary>
        /// Keeps only the rows carrying the latest start LSN for the outer row's key values,
        /// through the correlated subquery built from __KEYCOLS__.
        /// </summary>
        private static string _CDC_SQL_TEMPLATE_KEYCOLS = @"SELECT __COLS__ FROM __OBJ__ CT 
WHERE 
    __$operation IN (__OPTIONS__) 
    AND __$start_lsn = (SELECT MAX (__$start_lsn) FROM __OBJ__ WHERE __KEYCOLS__)
";

        /// <summary>
        /// CDC metadata columns of a change table, also exposed through InternalCols.
        /// </summary>
        internal static string[] _CDC_INTERNAL_COLUMNS = { "__$start_lsn", "__$operation", "__$seqval", "__$end_lsn", "__$update_mask", "__$command_id" };
        public override bool IsCDCSupported {
            get
            {
                bool hasCDC = false;
                try
                {
                    string sql = @"SELECT name, is_cdc_enabled FROM sys.databases";
                    DataTable tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);
                    // check for enzo server 
                    if (!DBUtility.IsEnzoServer(ConnectionString))
                    {
                        hasCDC = true;
                    }
                }
                catch {
                    hasCDC = false;
                }
                return hasCDC;
            }
        }

        /// <summary>
        /// Enables CDC on one table with no gating role. The table must appear in
        /// GetAvailableTables, compared case-insensitively without brackets, or an exception is
        /// thrown before anything runs.
        /// </summary>
        public override void EnableTableCDC(string table, string idxToUse = null)
        {
            string sql = @"EXEC sys.sp_cdc_enable_table
    @source_schema = N'{0}',
    @source_name   = N'{1}',
    @role_name     = NULL
	";
            // The fragment ends with a SQL line comment, so it must stay the last text appended to
            // the statement.
            string indexStr = ", @index_name = '{0}'	-- OPTIONAL: When no PK is defined on table";
            string[] parts = DBUtility.GetNormalizedTableParts(table, false, DatabaseName);
            
            sql = string.Format(sql, EscapeSqlLiteral(parts[1]), EscapeSqlLiteral(parts[2]));
            CDCTable[] tables = GetAvailableTables(false);
            CDCTable t = tables.FirstOrDefault(p => CleanName(p.Schema.ToLower()) == CleanName(parts[1].ToLower()) && CleanName(p.Name.ToLower()) == CleanName(parts[2].ToLower()));
            if (t != null) {
                if (!string.IsNullOrEmpty(idxToUse))
                {
                    sql += string.Format(indexStr, EscapeSqlLiteral(idxToUse));
                }
                DBUtility.ExecuteSQL(ConnectionString, sql);
            }
            else
                throw new Exception($"Cannot create CDC jobs on table '{table}' - object not found");
        }

        /// <summary>
        /// Returns the static array itself, so changing an element through it affects every
        /// instance.
        /// </summary>
        public string[] InternalCols {
            get {
                return _CDC_INTERNAL_COLUMNS;
            }
        }

        /// <summary>
        /// Operation codes are mapped deletes to 1, inserts to 2 and updates to 4; e.g. inserts and
        /// updates only give IN (2,4), and none selected gives IN (-1) so the list is never empty.
        /// </summary>
        public override string GetCDCSQLForCaptureInstance(string databaseName, string captureTableName, string columnsToCapture = "*",
            string keyColumns=null, bool addInternalCDCFields=true, bool inserts = true, bool updates = true, bool deletes = true)
        {
            string options = "";
            if (deletes) options += (options.Length == 0 ? "": ",") + "1";
            if (inserts) options += (options.Length == 0 ? "" : ",") + "2";
            if (updates) options += (options.Length == 0 ? "" : ",") + "4";
            if (options == "") options = "-1";
            captureTableName = captureTableName.Trim(new char[] { '[',']' });
            // A non-blank keyColumns picks the latest-change template; for Id,Region the key
            // filter becomes Id=ct.Id AND Region=ct.Region.
            string sql = (keyColumns ?? "").Trim().Length == 0 ? _CDC_SQL_TEMPLATE_ : _CDC_SQL_TEMPLATE_KEYCOLS;
            // The change table is the capture instance name plus _CT, placed in the cdc schema.
            string[] parts = DBUtility.GetNormalizedTableParts(captureTableName+"_CT", true, databaseName, "cdc");
            string sufix = string.Join(".", parts);
            sql = sql.Replace("__OBJ__", sufix);
            sql = sql.Replace("__OPTIONS__", options);
            if (!string.IsNullOrEmpty(keyColumns))
            {
                string keyCols = "";
                string[] cols = keyColumns.Split(new char[] { ','});
                foreach (string col in cols)
                {
                    keyCols += (keyCols.Length == 0 ? "" : " AND ") + col + "=ct." + col;
                }
                sql = sql.Replace("__KEYCOLS__", keyCols);
            }
            // With * the metadata columns already come back; for an explicit list each missing one
            // is appended, found by a case-insensitive substring test.
            if (!(columnsToCapture == "*") & addInternalCDCFields)
            {
                if (columnsToCapture.ToLower().IndexOf(SQLSERVER_CDC_TIMESTAMPCOL) == -1) columnsToCapture += ",__$start_lsn";
                if (columnsToCapture.ToLower().IndexOf(SQLSERVER_CDC_OPERATIONCOL) == -1) columnsToCapture += ",__$operation";
                if (columnsToCapture.ToLower().IndexOf("__$seqval") == -1) columnsToCapture += ",__$seqval";
                if (columnsToCapture.ToLower().IndexOf("__$end_lsn") == -1) columnsToCapture += ",__$end_lsn";
                if (columnsToCapture.ToLower().IndexOf("__$update_mask") == -1) columnsToCapture += ",__$update_mask";
                if (columnsToCapture.ToLower().IndexOf("__$command_id") == -1) columnsToCapture += ",__$command_id";
            }

            sql = sql.Replace("__COLS__", columnsToCapture);
            return sql;
        }

        
        public const string SQLSERVER_CDC_TIMESTAMPCOL = "__$start_lsn";
        public const string SQLSERVER_CDC_OPERATIONCOL = "__$operation";
        public const string SQLSERVER_CDC_FILTER_DELETEDONLY = "__$operation = 1"; // Matches DELETE but NOT UPDATE
        public const string SQLSERVER_CDC_FILTER_UPSERT = "__$operation <> 1"; // Matches INSERT and UPDATE
        /// <summary>
        /// DatabaseName falls back to the Initial Catalog of the connection string when no name is
        /// passed.
        /// </summary>
        public CDCSource(string connectionString, string databaseNameToUse=null)
        {
            SQLServerCDCTableType = SQLServerCDCTableType.CDC;
            _connectionString = connectionString;
            var sb = new SqlConnectionStringBuilder(connectionString);
            DatabaseName = string.IsNullOrEmpty(databaseNameToUse) ? sb.InitialCatalog : databaseNameToUse;
        }
    }
}
