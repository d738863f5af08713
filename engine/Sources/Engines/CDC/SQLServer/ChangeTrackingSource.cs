/*
 * Runs SQL Server change tracking operations on top of the shared catalog queries: checking that
 * change tracking is available, enabling it on a table, and generating the query that joins a
 * table to its CHANGETABLE output. The generated text leaves a ? where CHANGETABLE takes the
 * version to read changes from. The constructor fixes the tracking type to change tracking and
 * picks the working database.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace ZALBEFEN.DataSync.Sources.Engines.CDC.SQLServer
{
    public class ChangeTrackingSource: BaseCDC
    {
        /// <summary>
        /// RIGHT OUTER JOIN keeps every change row even when the source row is gone, as for
        /// deletes; the source columns are then NULL, so key columns are read from CT.
        /// </summary>
        private static string _CDC_SQL_TEMPLATE_KEYCOLS = @"
SELECT
    __COLS__ 
    --, CHANGE_TRACKING_CURRENT_VERSION() as __$lastSyncVersion
FROM
	__OBJ__ as T 
    RIGHT OUTER JOIN CHANGETABLE(CHANGES __OBJ__, ?) AS CT
	ON __KEYCOLS__  
WHERE 
    SYS_CHANGE_OPERATION IN (__OPTIONS__) 
";

        /// <summary>
        /// Change tracking metadata columns added to the select list when requested.
        /// </summary>
        internal static string[] _CDC_INTERNAL_COLUMNS = { "SYS_CHANGE_VERSION", "SYS_CHANGE_CREATION_VERSION", "SYS_CHANGE_COLUMNS", "SYS_CHANGE_OPERATION", "SYS_CHANGE_CONTEXT" };

        public override bool IsCDCSupported
        {
            // True when CHANGE_TRACKING_CURRENT_VERSION() can be queried and the DBUtility server
            // check returns false; any exception yields false.
            get
            {
                bool hasCDC = false;
                try
                {
                    string sql = "SELECT CHANGE_TRACKING_CURRENT_VERSION()";
                    DataTable tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);
                    // check for enzo server 
                    if (!DBUtility.IsEnzoServer(ConnectionString))
                    {
                        hasCDC = true;
                    }
                }
                catch
                {
                    hasCDC = false;
                }
                return hasCDC;
            }
        }
        
        /// <summary>
        /// Turns on change tracking for one table without column-level update tracking, quoting
        /// schema and name with ] doubled; an unknown table throws before the ALTER runs.
        /// </summary>
        public override void EnableTableCDC(string table, string idxToUse=null)
        {            
            string sql = @"ALTER TABLE [{0}].[{1}]
ENABLE CHANGE_TRACKING  
WITH (TRACK_COLUMNS_UPDATED = OFF)  
";
            string[] parts = DBUtility.GetNormalizedTableParts(table, false, DatabaseName);
            sql = string.Format(sql, (parts[1] ?? "").Replace("]", "]]"), (parts[2] ?? "").Replace("]", "]]"));
            CDCTable[] tables = GetAvailableTables(false);
            CDCTable t = tables.FirstOrDefault(p => CleanName(p.Schema.ToLower()) == CleanName(parts[1].ToLower()) && CleanName(p.Name.ToLower()) == CleanName(parts[2].ToLower()));
            if (t != null)
            {
                DBUtility.ExecuteSQL(ConnectionString, sql);
            }
            else
                throw new Exception($"Cannot create Change Tracking jobs on table '{table}' - object not found");
        }

        /// <summary>
        /// keyColumns must be non-empty, while the join condition itself is built from the primary
        /// key columns reported by GetAllColumns; operations map to 'D', 'I' and 'U'.
        /// </summary>
        public override string GetCDCSQLForCaptureInstance(string databaseName, string captureTableName, string columnsToCapture = "*",
            string keyColumns = null, bool addInternalCDCFields = true, bool inserts = true, bool updates = true, bool deletes = true)
        {
            if (string.IsNullOrEmpty(keyColumns))
                throw new Exception("Key Columns cannot be empty for this operation");
            string options = "";
            if (deletes) options += (options.Length == 0 ? "" : ",") + "'D'";
            if (inserts) options += (options.Length == 0 ? "" : ",") + "'I'";
            if (updates) options += (options.Length == 0 ? "" : ",") + "'U'";
            if (options == "") options = "";
            captureTableName = captureTableName.Trim(new char[] { '[', ']' });
            string sql = _CDC_SQL_TEMPLATE_KEYCOLS;
            // The name is used as given, with no _CT suffix or cdc schema, since CHANGETABLE takes
            // the tracked table itself.
            string[] parts = DBUtility.GetNormalizedTableParts(captureTableName, true, databaseName);
            string sufix = string.Join(".", parts);
            sql = sql.Replace("__OBJ__", sufix);
            sql = sql.Replace("__OPTIONS__", options);

            DataTable tb = GetAllColumns(parts[1], parts[2]);
            string keyCols = "";
            string columnsToCapture2 = "";
            string[] cols = keyColumns.Split(new char[] { ',' });
            // For a table with primary key Id and column Name, the join becomes t.[Id]=ct.[Id] and
            // the select list ct.[Id] as [Id], t.[Name], so deleted rows still carry their key
            // values.
            foreach (DataRow dr in tb.Rows)
            {
                string colName = "[" + dr["name"].ToString().Replace("]", "]]") + "]";
                bool isPkColumn = (bool)dr["is_pk_column"];
                if (isPkColumn)
                {
                    keyCols += (keyCols.Length == 0 ? "" : " AND ") + "t." + colName + "=ct." + colName;
                    columnsToCapture2 += (columnsToCapture2.Length == 0 ? "" : ", ") + "ct." + colName + " as " + colName;
                }
                else
                {
                    columnsToCapture2 += (columnsToCapture2.Length == 0 ? "" : ", ") + "t." + colName;
                }
            }
            // Each metadata column is appended unless its name already appears in the list, found
            // by a case-insensitive substring test.
            if (addInternalCDCFields)
            {
                foreach(string col in _CDC_INTERNAL_COLUMNS)
                {
                    if (!columnsToCapture2.ToLower().Contains(col.ToLower()))
                        columnsToCapture2 += ", " + col;
                }
            }
            sql = sql.Replace("__KEYCOLS__", keyCols);
            sql = sql.Replace("__COLS__", columnsToCapture2);
            return sql;
        }


        public const string SQLSERVER_CDC_TIMESTAMPCOL = "SYS_CHANGE_VERSION";
        public const string SQLSERVER_CDC_OPERATIONCOL = "SYS_CHANGE_OPERATION";
        public const string SQLSERVER_CDC_FILTER_DELETEDONLY = "SYS_CHANGE_OPERATION = 'D'";
        public const string SQLSERVER_CDC_FILTER_UPSERT = "SYS_CHANGE_OPERATION IN ('U', 'I')";
        /// <summary>
        /// DatabaseName falls back to the connection string's Initial Catalog when none is given.
        /// </summary>
        public ChangeTrackingSource(string connectionString, string databaseNameToUse=null)
        {
            SQLServerCDCTableType = SQLServerCDCTableType.CHANGETRACKING;
            _connectionString = connectionString;
            var sb = new SqlConnectionStringBuilder(connectionString);
            DatabaseName = string.IsNullOrEmpty(databaseNameToUse) ? sb.InitialCatalog : databaseNameToUse;
        }
    }
}
