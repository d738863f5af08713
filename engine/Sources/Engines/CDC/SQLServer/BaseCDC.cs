/*
 * Holds the SQL Server catalog queries shared by the change data capture and change tracking
 * sources: listing databases and tables with their tracking state, describing capture tables,
 * reading key and column metadata, and switching tracking on for a database.
 * SQLServerCDCTableType, set by a derived constructor, chooses which query or statement each
 * method runs. Every query goes through ConnectionString, which points the stored connection
 * string at DatabaseName, so DatabaseName must be set before any call. Names and values are
 * spliced into SQL text after CleanName and EscapeSqlLiteral, while derived classes supply the
 * support check, per-table enabling and change-query text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ZALBEFEN.DataSync.Sources.Engines.CDC.SQLServer
{
    public class BaseCDC : ICDCSource
    {
        /// <summary>
        /// The base answer is false and derived classes override it with a live server check;
        /// GetAvailableTables reads it, so a base instance takes the non-CDC branch there.
        /// </summary>
        public virtual bool IsCDCSupported { get => false; }
        public SQLServerCDCTableType SQLServerCDCTableType { get; set; }
        /// <summary>
        /// Connection string as passed to the constructor; queries do not use it directly but go
        /// through ConnectionString.
        /// </summary>
        internal string _connectionString { get; set; }
        /// <summary>
        /// Rebuilt on every read: the stored string is parsed and its Initial Catalog replaced with
        /// DatabaseName, so changing DatabaseName redirects every later query to that database.
        /// </summary>
        internal string ConnectionString
        {
            get
            {
                SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(_connectionString);
                sb.InitialCatalog = DatabaseName;
                return sb.ToString();
            }
        }        
        public string DatabaseName { get; set; }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. it's becomes
        /// it''s; null passes through as null.
        /// </summary>
        internal static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        
        /// <summary>
        /// Lists databases with their CDC and change tracking flags, returning only databases whose
        /// id is above 5. With enabledOnly the filter follows SQLServerCDCTableType: CDC keeps
        /// databases with CDC on, any other type keeps those with change tracking on.
        /// </summary>
        public CDCDatabase[] GetAvailableDatabases(bool enabledOnly)
        {
            string sql = @"SELECT 
    db.database_id, db.name, is_cdc_enabled, CASE WHEN ct.database_id IS NULL THEN 0 ELSE 1 END as is_ct_enabled
FROM
    sys.databases db LEFT JOIN sys.change_tracking_databases ct on db.database_id = ct.database_id
WHERE db.database_id > 5
";
            // This runs only if the first query throws. It reports CDC as off for every database,
            // takes the same enabledOnly filter by table type, and has no ORDER BY.
            string sqlCTOnly = @"SELECT 
    db.database_id, db.name, is_cdc_enabled = CAST(0 as bit), CASE WHEN ct.database_id IS NULL THEN 0 ELSE 1 END as is_ct_enabled
FROM
    sys.databases db LEFT JOIN sys.change_tracking_databases ct on db.database_id = ct.database_id
WHERE db.database_id > 5
";
            // The else pairs with the inner if, so nothing is added to the query when enabledOnly
            // is false.
            if (enabledOnly)
                if (SQLServerCDCTableType == SQLServerCDCTableType.CDC)
                    sql += @" AND is_cdc_enabled = 1 ";
                else
                    sql += @" AND CASE WHEN ct.database_id IS NULL THEN 0 ELSE 1 END = 1 ";
            sql += " ORDER BY name ";
            // The fallback query reports CDC off everywhere, so a CDC-only request adds 1 = 0 and
            // gets no rows.
            if (enabledOnly)
                sqlCTOnly += (SQLServerCDCTableType == SQLServerCDCTableType.CDC) ? " AND 1 = 0 " : " AND CASE WHEN ct.database_id IS NULL THEN 0 ELSE 1 END = 1 ";
            
            DataTable tb = null;
            // Any exception from the first query switches to the fallback; an error raised by the
            // fallback itself propagates to the caller.
            try
            {
                tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);
            }
            catch { tb = DBUtility.GetDataTableFromSQL(ConnectionString, sqlCTOnly); }

            List<CDCDatabase> databases = new List<CDCDatabase>();
            // is_cdc_enabled is a bit and maps to bool, while is_ct_enabled comes from the CASE
            // expression as an int, hence the cast and the compare with 1.
            foreach (DataRow dr in tb.Rows)
            {
                databases.Add(
                    new CDCDatabase
                    {
                        Name = dr["name"].ToString(),
                        CDCEnabled = (bool) dr["is_cdc_enabled"],
                        ChangeTrackingEnabled = ((int) dr["is_ct_enabled"]) == 1
                    }
                );
            }

            return databases.ToArray();
        }

        /// <summary>
        /// Under CDC each row from sys.sp_cdc_help_change_data_capture becomes one entry, so a
        /// table with several capture instances yields several; under change tracking at most one
        /// entry is built from sys.tables, and an unknown table gives an empty array.
        /// </summary>
        public CDCTrackingTable[] GetCaptureTables(string schema, string table)
        {
            List<CDCTrackingTable> tables = new List<CDCTrackingTable>();
            if (SQLServerCDCTableType == SQLServerCDCTableType.CDC)
            {
                // CleanName strips surrounding brackets before quoting, so [dbo] and dbo produce
                // the same call.
                string sql = @"EXEC sys.sp_cdc_help_change_data_capture '" + EscapeSqlLiteral(CleanName(schema)) + "', '" + EscapeSqlLiteral(CleanName(table)) + "'";
                DataTable tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);

                foreach (DataRow dr in tb.Rows)
                {
                    tables.Add(
                        new CDCTrackingTable {
                            CapturedColumns = dr["captured_column_list"].ToString(),
                            CaptureInstance = dr["capture_instance"].ToString(),
                            IndexName = dr["index_name"] == DBNull.Value ? null : dr["index_name"].ToString(),
                            DatabaseName = DatabaseName,
                            ObjectId = dr["object_id"].ToString(),
                            Schema = dr["source_schema"].ToString(),
                            SourceObjectId = dr["source_object_id"].ToString(),
                            Name = dr["source_table"].ToString(),
                            StartLSN = dr["start_lsn"] == DBNull.Value ? null : (byte[])dr["start_lsn"],
                            SupportsNetChanges = (bool) dr["supports_net_changes"],
                            UniqueColumns = dr["index_column_list"] == DBNull.Value ? "" : dr["index_column_list"].ToString()
                        }
                     );
                }
            }
            else {
                string sql = "SELECT SCHEMA_NAME(schema_id) as schema_name, * FROM sys.tables WHERE schema_id=SCHEMA_ID('" + EscapeSqlLiteral(CleanName(schema)) + 
                    @"') AND name = '" + EscapeSqlLiteral(CleanName(table)) + "'";
                DataTable tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);
                if (tb.Rows.Count > 0) {
                    DataRow dr = tb.Rows[0];
                    // The tracked table's key is its primary key: for key columns Id then Region,
                    // UniqueColumns becomes [Id],[Region], and a table with no primary key gets an
                    // empty string.
                    DataTable tbPk = GetPKColumns(schema, table);
                    string pkCols = "";
                    if (tbPk.Rows.Count > 0) {
                        foreach(DataRow pkCol in tbPk.Rows) {
                            pkCols += (pkCols.Length == 0 ? "" : ",") + "[" + pkCol["column_name"].ToString() + "]";
                        }
                    }
                    // The table name fills CaptureInstance and every column is reported as
                    // captured, with no start LSN.
                    tables.Add(
                        new CDCTrackingTable
                        {                            
                            CapturedColumns = "*",
                            CaptureInstance = dr["name"].ToString(),
                            IndexName = "",
                            DatabaseName = DatabaseName,
                            ObjectId = dr["object_id"].ToString(),
                            Schema = dr["schema_name"].ToString(),
                            SourceObjectId = dr["object_id"].ToString(),
                            Name = dr["name"].ToString(),
                            StartLSN = null,
                            SupportsNetChanges = true,
                            UniqueColumns = pkCols
                        }
                     );
                }
            }
            return tables.ToArray();
        }

        /// <summary>
        /// The base version returns null; the derived sources build their change query here.
        /// </summary>
        public virtual string GetCDCSQLForCaptureInstance(string databaseName, string captureTableName,
            string columnsToCapture = "*", string keyColumns = null, bool addInternalCDCFields = true, bool inserts = true,
            bool updates = true, bool deletes = true)
        {
            return null;
        }

                
        /// <summary>
        /// Returns the primary key columns of one table, one row per column ordered by position in
        /// the key; an empty result means no primary key or no such table.
        /// </summary>
        public DataTable GetPKColumns(string schemaName, string tableName)
        {
            string sql = @"select schema_name(tab.schema_id) as [schema_name], 
    pk.[name] as pk_name,
    ic.index_column_id as column_id,
    col.[name] as column_name, 
    tab.[name] as table_name
from sys.tables tab
    inner
join sys.indexes pk
on tab.object_id = pk.object_id
and pk.is_primary_key = 1
    inner join sys.index_columns ic
        on ic.object_id = pk.object_id
        and ic.index_id = pk.index_id
    inner join sys.columns col
        on pk.object_id = col.object_id
        and col.column_id = ic.column_id
WHERE
    tab.name = '" + EscapeSqlLiteral(CleanName(tableName)) + @"' 
    AND tab.schema_id = SCHEMA_ID('" + EscapeSqlLiteral(CleanName(schemaName)) + @"') 
order by schema_name(tab.schema_id),
    pk.[name],
    ic.index_column_id";
            DataTable tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);
            return tb;
        }

        /// <summary>
        /// When the name starts with [ and is longer than two characters, the first and last
        /// characters are removed, e.g. [Orders] becomes Orders; shorter, empty or null names come
        /// back unchanged.
        /// </summary>
        public string CleanName(string objectName)
        {
            if (!string.IsNullOrEmpty(objectName) && objectName.Length > 2)
            {
                if (objectName.StartsWith("["))
                    objectName = objectName.Substring(1, objectName.Length - 2);
            }
            return objectName;
        }

        /// <summary>
        /// Returns every column of one table with is_pk_column; the LEFT JOIN to the key's index
        /// columns leaves it NULL for non-key columns and the CASE turns that into false.
        /// </summary>
        public DataTable GetAllColumns(string schemaName, string tableName)
        {
            string sql = @"SELECT 
	col.name,
	col.column_id,
	CASE WHEN ic.object_id IS NULL THEN CAST(0 as bit) ELSE is_primary_key END as is_pk_column
FROM sys.tables tab
	LEFT JOIN sys.columns col ON col.object_id = tab.object_id
	LEFT JOIN sys.indexes pk on tab.object_id = pk.object_id and pk.is_primary_key = 1
	LEFT JOIN sys.index_columns ic on ic.object_id = pk.object_id and ic.index_id = pk.index_id and ic.column_id = col.column_id
WHERE tab.name = '" + EscapeSqlLiteral(CleanName(tableName)) + "' AND tab.schema_id = SCHEMA_ID('" + EscapeSqlLiteral(CleanName(schemaName)) + "') ";

            DataTable tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);
            return tb;
        }

        public void EnableDatabaseCDC()
        {
            // Change tracking is turned on for DatabaseName, bracket-quoted with ] doubled,
            // keeping changes five days with automatic cleanup; for CDC, sp_cdc_enable_db acts on
            // the connection's database, which ConnectionString sets to DatabaseName.
            string sql = (SQLServerCDCTableType == SQLServerCDCTableType.CHANGETRACKING) ? 
                @"ALTER DATABASE [" + (CleanName(DatabaseName) ?? "").Replace("]", "]]") + @"]  
SET CHANGE_TRACKING = ON
(CHANGE_RETENTION = 5 DAYS, AUTO_CLEANUP = ON) "
                :
                @"EXEC sys.sp_cdc_enable_db";
            DBUtility.ExecuteSQL(ConnectionString, sql);
        }

        /// <summary>
        /// No-op here; each derived source overrides it for its tracking type.
        /// </summary>
        public virtual void EnableTableCDC(string table, string idxToUse = null)
        {
        }

        /// <summary>
        /// Returns the names of unique indexes on the object that are not the primary key, sorted
        /// by name; objectId is matched as text against sys.indexes.object_id.
        /// </summary>
        public string[] GetUniqueIndexesForObject(string objectId)
        {
            List<string> retIndexes = new List<string>();
            string sql = "SELECT * FROM sys.indexes WHERE object_id = '" + EscapeSqlLiteral(objectId) + "' AND is_unique=1 AND is_primary_key=0 ORDER BY name ";
            DataTable tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);
            foreach (DataRow dr in tb.Rows)
            {
                retIndexes.Add(dr["name"].ToString());
            }
            return retIndexes.ToArray();
        }
        public CDCTable[] GetAvailableTables(bool enabledOnly)
        {
            // {0} is filled with the expression that yields is_tracked_by_cdc. The index join can
            // give a table one row per primary or unique index, and since those rows all carry
            // is_unique = 1, DISTINCT folds them into one row per table.
            string sql = @"SELECT DISTINCT s.name AS [schema], tb.name AS [name], tb.object_id, tb.type, tb.type_desc, 
    {0}, ISNULL(i.is_unique, 0)  as [has_uniqueKey], 
    CAST(ISNULL((SELECT 1 FROM sys.indexes WHERE object_id = tb.object_id AND is_primary_key=1), 0) as BIT) as [hasPK],
	CASE WHEN ct.object_id IS NULL THEN 0 ELSE 1 END  as [is_ct_enabled]
FROM sys.tables tb
	INNER JOIN sys.schemas s ON s.schema_id = tb.schema_id
	LEFT JOIN sys.indexes i ON i.object_id = tb.object_id AND (is_primary_key=1 OR is_unique=1)
	LEFT JOIN sys.change_tracking_tables ct ON ct.object_id = tb.object_id 
	";
            // CDC flags are read from sys.tables only for a CDC source whose server check passes;
            // otherwise a constant false column keeps the result shape the same and enabledOnly
            // filters on change tracking instead.
            if (SQLServerCDCTableType == SQLServerCDCTableType.CDC && IsCDCSupported)
            {
                sql = string.Format(sql, "tb.is_tracked_by_cdc");
                if (enabledOnly)
                    sql += " WHERE tb.is_tracked_by_cdc = 1";
            }
            else
            {
                sql = string.Format(sql, "is_tracked_by_cdc = CAST (0 as bit) ");
                if (enabledOnly)
                    sql += "WHERE CASE WHEN ct.object_id IS NULL THEN 0 ELSE 1 END = 1";
            }
            sql += " ORDER BY [schema], [name]";
            DataTable tb = DBUtility.GetDataTableFromSQL(ConnectionString, sql);
            List<CDCTable> tables = new List<CDCTable>();
            foreach (DataRow dr in tb.Rows)
            {   
                // Each row becomes one CDCTable, with bit columns mapped straight to bool and
                // is_ct_enabled compared to 1.
                tables.Add(new CDCTable
                {
                    DatabaseName = DatabaseName,
                    ObjectId = dr["object_id"].ToString(),
                    ObjectTypeDesc = dr["type_desc"].ToString(),
                    Name = dr["name"].ToString(),
                    Schema = dr["schema"].ToString(),
                    CDCEnabled = (bool)dr["is_tracked_by_cdc"],
                    HasUniqueKey = (bool)dr["has_uniqueKey"],
                    HasPK = (bool)dr["hasPK"],
                    ChangeTrackingEnabled = ((int) dr["is_ct_enabled"]) == 1
                });
            }
            return tables.ToArray();
        }
    }
}
