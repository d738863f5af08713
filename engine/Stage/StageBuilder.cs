/*
 * Creates staging tables in a SQL Server database and moves data into them, all through the
 * connection string fixed in the constructor. Table names are split into database, schema and
 * table parts, and DataTable columns are mapped to SQL Server column types to build CREATE TABLE
 * scripts. Those scripts run through ExecuteSQL, which runs the command on a worker thread so a
 * CancellationToken can stop the wait. Reads use GetDataTableFromSQL and bulk loads use CopyData.
 * Each call opens its own connection, so session state such as a USE statement does not carry over
 * to the next call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Web;

namespace ZALBEFEN.DataSync.Stage
{
    public class StageBuilder : IStageBuilder
    {
        /// <summary>
        /// Names of the bookkeeping columns that BuildSTGTableIfNotExists appends after the key
        /// columns of every staging table. Only the ids hash column gets a unique index.
        /// </summary>
        public const string ENZO_STATUS_FIELD = "__enzo_status";
        public const string ENZO_ROWCREATED_FIELD = "__enzo_created";
        public const string ENZO_ROWUPDATED_FIELD = "__enzo_updated";
        public const string ENZO_HASH_FIELD = "__enzo_hashbytes";
        public const string ENZO_IDCOLS_HASH_FIELD = "__enzo_idcols_hashbytes";
        public const string DEFAULT_SCHEMA_NAME = "__enzo__stage__";



        internal string StageConnectionString { get; set; }
        internal string DefaultDB { get; private set; }
        /// <summary>
        /// Schema used by GetStgTableName and by the index script in BuildSTGTableIfNotExists; the
        /// DDL itself takes its schema from the name passed to BuildCompressedStagingDDL.
        /// </summary>
        public string STGSchemaName = "__enzo__stage__";
        /// <summary>
        /// A non-empty dbName replaces the Initial Catalog of the given string, and
        /// StageConnectionString is rebuilt from the builder so every later connection targets that
        /// database. DefaultDB is empty when neither the argument nor the string names a catalog.
        /// </summary>
        public StageBuilder(string stageConnectionString, string dbName = null)
        {
            StageConnectionString = stageConnectionString;
            var builder = new SqlConnectionStringBuilder(stageConnectionString);
            if (!String.IsNullOrEmpty(dbName))
                builder.InitialCatalog = dbName;
            DefaultDB = builder.InitialCatalog;
            StageConnectionString = builder.ToString();
        }

        /// <summary>
        /// Splits the name with the default "master" database and "dbo" schema and then uses only
        /// the schema and table parts, so any database part is ignored and the lookup runs in the
        /// connection's current database. It returns true only when exactly one user table matches.
        /// </summary>
        public bool TableExists(string tableName)
        {
            string[] parts = GetNormalizedTableParts(tableName, false); ;
            string SQL = "SELECT * FROM sys.tables WHERE name = '{1}' AND schema_id = SCHEMA_ID('{0}') AND type = 'U'";
            SQL = string.Format(SQL, parts[1], parts[2]);

            var dt = GetDataTableFromSQL(SQL);
            return dt.Rows.Count == 1;
        }

        public DataTable GetDataTableFromSQL(string sql)
        {
            // Binds to the three-argument overload with errors not silenced and a timeout of 0,
            // which SqlCommand treats as no limit.
            return GetDataTableFromSQL(sql, false, 0);
        }

        /// <summary>
        /// Fills a new DataTable from one query on a fresh connection. executionTimeout becomes the
        /// command timeout.
        /// </summary>
        public DataTable GetDataTableFromSQL(string sql, bool silence = false, int executionTimeout = 0)
        {
            var dt = new System.Data.DataTable();
            try
            {
                using (var conn = new SqlConnection(StageConnectionString))
                {
                    conn.Open();

                    var da = new SqlDataAdapter(sql, conn);
                    da.SelectCommand.CommandTimeout = executionTimeout;
                    da.Fill(dt);
                }
            } 
            catch (Exception e) 
            {
                // With silence set, any error is swallowed and the table is returned empty or
                // partly filled. Otherwise an error with an empty message is replaced by a generic
                // driver error, and any other error is rethrown.
                if (!silence)
                {
                    var sysMessage = e.Message;

                    if (sysMessage == null
                        || sysMessage.Length == 0)
                    {
                        throw new Exception("DRIVER ERROR: Unsupported command or data type retrieved from source system");
                    } else
                        throw e;
                }
            }
            finally
            {

            }

            return dt;
        }

        public long ExecuteSQL(string sql, int timeout = 0, bool silence = false)
        {
            return ExecuteSQL(sql, CancellationToken.None, timeout, silence);
        }

        /// <summary>
        /// Returns the rows-affected value of ExecuteNonQuery. The command runs on its own thread
        /// while the calling thread polls for completion or cancellation. Errors that the worker
        /// records are rethrown on the calling thread, under the same silence rules as
        /// GetDataTableFromSQL.
        /// </summary>
        public long ExecuteSQL(string sql, CancellationToken token, int timeout = 0, bool silence = false)
        {
            long count = 0;

            Exception lastEx = null;

            try
            {
                SqlCommand cmd = null;
                // The worker stores any exception in lastEx instead of letting it escape, because
                // an unhandled exception on a thread ends the process. cmd is shared with the
                // polling loop so it can call Cancel.
                Thread tt = new Thread(() =>
                {
                    try
                    {
                    using (var conn = new SqlConnection(StageConnectionString))
                    {
                        // A newly created connection is always Closed, so both branches open it.
                        if (conn.ConnectionString.ToLower().Replace(" ", "").Contains("=(localdb)"))
                        {
                            if (conn.State == ConnectionState.Closed)
                            {
                                conn.Open();
                            }
                        }
                        else
                            conn.Open();

                        cmd = new SqlCommand(sql, conn);
                        cmd.CommandTimeout = timeout;
                        try
                        {
                            count = cmd.ExecuteNonQuery();
                        }
                        catch (Exception returnEx)
                        {
                            //To prevent blocking perpetually due to an exception eg RaiseError 
                            //we will handle this later ....
                            lastEx = returnEx;
                        }
                    }
                    }
                    catch (Exception openEx)
                    {
                        lastEx = openEx;
                    }
                });

                tt.Start();

                int wait = 0;

                Thread.Sleep(1);
                // The loop keeps waiting while the thread has not started or Join(0) reports that
                // it is still running.
                while (
                    (tt.ThreadState == System.Threading.ThreadState.Unstarted)
                        || !tt.Join(0)

                )
                {
                    // The poll interval grows by 5 ms per round, from 5 up to 100 ms, and then
                    // stays at 100 ms.
                    if (wait < 100)
                        wait += 5;

                    Task.Delay(wait).Wait();
                    // On cancellation the running command is asked to cancel, ignoring any error
                    // from Cancel, and the wait ends at once. The method then returns whatever
                    // count and lastEx hold at that moment.
                    if (token.IsCancellationRequested)
                    {
                        if (cmd != null)
                        {
                            try
                            {
                                cmd.Cancel();
                            }
                            catch
                            {
                            }
                        }
                        break;
                    }
                }
                // Moves an error captured on the worker to this thread so that the catch below
                // handles it.
                if (lastEx != null) throw lastEx;
            }
            catch (Exception e)
            {
                if (!silence)
                {
                    var sysMessage = e.Message;

                    if (sysMessage == null
                        || sysMessage.Length == 0)
                    {
                        throw new Exception("DRIVER ERROR: Unsupported command or data type retrieved from source system");
                    } else
                        throw e;
                }
            }
            finally
            {

            }

            return count;
        }

        public long CopyData(DataTable data, string tableName)
        {
            return CopyData(data, tableName, 1000, 0);
        }

        /// <summary>
        /// Bulk-inserts every row of data into tableName in batches of batchCount, with
        /// targetTimeout in seconds and 0 meaning no limit. It returns the row count reported by
        /// the copy event.
        /// </summary>
        public long CopyData(DataTable data, string tableName
                    , int batchCount = 1000
                    , int targetTimeout = 0
                    , string columnsToCopy = null)
        {
            long totalWrite = 0;

            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(StageConnectionString))
            {
                bulkCopy.DestinationTableName = tableName;
                bulkCopy.BatchSize = batchCount;
                bulkCopy.BulkCopyTimeout = targetTimeout;


                // SqlRowsCopied fires each time the copied count reaches a multiple of
                // NotifyAfter. Set to the row count, it fires once after the last row, so
                // totalWrite ends equal to data.Rows.Count. For an empty table NotifyAfter is 0,
                // no event fires, and the method returns 0.
                bulkCopy.NotifyAfter = data.Rows.Count;



                // A comma list maps each named column to the same destination name, and only those
                // columns are copied. Without a list, SqlBulkCopy maps columns by position, so the
                // source column order must match the table's.
                if (!String.IsNullOrEmpty(columnsToCopy))
                {
                    var cols = columnsToCopy.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var c in cols)
                    {
                        bulkCopy.ColumnMappings.Add(c, c);
                    }
                }

                bulkCopy.SqlRowsCopied += (s1, e1) =>
                {
                    totalWrite = e1.RowsCopied;
                };

                bulkCopy.WriteToServer(data);
            }

            return totalWrite;
        }

        /// <summary>
        /// Builds a bracketed name in the staging schema, prefixed by the default database unless
        /// noDatabase is set or no database is known. Example: DefaultDB "Sales" and "Orders" give
        /// "[Sales].[__enzo__stage__].[Orders]".
        /// </summary>
        private string GetStgTableName(string tableName, bool noDatabase = false)
        {
            var dbName = "[" + this.STGSchemaName + "].[" + tableName + "]";

            if (!noDatabase && !String.IsNullOrEmpty(DefaultDB)) 
                dbName = "[" + DefaultDB + "]." + dbName;

            return dbName;
        }

        /// <summary>
        /// Derives the columns from the DataTable, lets the SQL Server script builder produce
        /// CREATE TABLE DDL with source string precision, and runs it. Any failure is rethrown with
        /// the table name added to the message.
        /// </summary>
        public void BuildSQLServerTableFromData(string tableName, DataTable sourceDataTable
                                                            ,List<string> colsToExclude = null
                                                            , string extraFieldsSQL = "")
        {
            var columns = SourceColumn.Build(sourceDataTable);
            IScriptBuilder scriptBuilder = new SqlBuilderManager(SourceSystemType.SQLServer, columns).ScriptBuilder;
            var SQL = scriptBuilder.BuildCreateTableDDL(tableName
                                                        , colsToExclude
                                                        , extraFieldsSQL
                                                        , TreatStringAs.UseSourcePrecision);
            try
            {
                string[] parts = GetNormalizedTableParts(tableName, false); ;
                ExecuteSQL(SQL);

            }
            catch (Exception e)
            {
                var msg = string.Format("Failed to create table '{0}': " + e.Message, tableName);
                throw new Exception(msg);
            }
        }
        
        /// <summary>
        /// Creates, or with forceRecreate drops and recreates, the staging table for tableName. Its
        /// columns are the upsert key columns of dt followed by the five bookkeeping columns. A
        /// unique index on the ids hash is added if the table lacks one. It returns the full
        /// three-part staging name.
        /// </summary>
        public string BuildSTGTableIfNotExists(DataTable dt
                                        , string tableName
                                        , string upsertCols
                                        , bool forceRecreate = false)
        {
            string stgTableName = GetStgTableName(tableName);

            StageTargetTableCreateMode createMode = StageTargetTableCreateMode.CreateIfNotExists;
            if (forceRecreate) createMode = StageTargetTableCreateMode.Recreate;
            string upsertPlusHash = "";
            // The leading comma is needed only when key columns come before the extra fields. An
            // empty upsertCols produces no key columns, so the id hash becomes the first column.
            if (String.IsNullOrEmpty(upsertCols)) 
                upsertPlusHash = "";
            else
                upsertPlusHash = ", ";

            upsertPlusHash = upsertPlusHash
                + ENZO_IDCOLS_HASH_FIELD + " nvarchar(256) "
                + Environment.NewLine;

            upsertPlusHash = upsertPlusHash
                + ", " + ENZO_ROWCREATED_FIELD + " datetime "
                + Environment.NewLine;

            upsertPlusHash = upsertPlusHash
                + ", " + ENZO_ROWUPDATED_FIELD + " datetime "
                + Environment.NewLine;

            upsertPlusHash = upsertPlusHash
                + ", " + ENZO_HASH_FIELD + " nvarchar(256) "
                + Environment.NewLine;
            upsertPlusHash = upsertPlusHash
                + ", " + ENZO_STATUS_FIELD + " nvarchar(25) "
                + Environment.NewLine;

            var SQL = BuildCompressedStagingDDL(dt, upsertCols
                                                , stgTableName
                                                , createMode
                                                , upsertPlusHash);

            try
            {
                ExecuteSQL(SQL, 120);

                // The index script names only schema and table, so it works on the connection's
                // catalog. The unique index makes a second row with the same key hash fail.
                SQL = @"IF (NOT EXISTS(SELECT * FROM sys.indexes WHERE name = 'IDX_HASH_IDS'
AND OBJECT_ID = OBJECT_ID('[" + STGSchemaName + "].[" + tableName + @"]')))" 
                + "\r\nCREATE UNIQUE INDEX IDX_HASH_IDS ON [" + STGSchemaName + "].[" + tableName + "] ( __enzo_idcols_hashbytes ASC) ";
                ExecuteSQL(SQL, 120);
            }
            catch (Exception e)
            {
                // Both the table and the index errors are reported with code ERR-STG-011 and the
                // innermost exception's message.
                var ex = new Exception(("ERR-STG-011: Failed to create DEL State (STG) destination table '"
                                                                + (stgTableName) + "': " + e.GetBaseException().Message));
                throw ex;
            }
            return stgTableName;
        }


        /// <summary>
        /// Returns a script that creates the schema if needed, optionally drops the table, and
        /// creates the table when absent. Its columns are the upsertColumns found in dt, with types
        /// from dt, followed by extraFieldsSQL. The Ignore mode yields an empty script and no
        /// action.
        /// </summary>
        internal static string BuildCompressedStagingDDL(DataTable dt
                                , string upsertColumns
                                , string table
                                , StageTargetTableCreateMode createMode = StageTargetTableCreateMode.CreateIfNotExists
                                , string extraFieldsSQL = "")
        {
            if (createMode == StageTargetTableCreateMode.Ignore) return "";

            // Leaves the database part empty when the name has none, and uses "dbo" when it has
            // no schema part.
            string[] t1 = GetNormalizedTableParts(table, false, "");

            string db = t1[0].Trim();
            string sc = t1[1].Trim();
            string tb = t1[2].Trim();

            // extraFieldsSQL is joined into the template before string.Format runs, so it and the
            // table name must not contain braces. Placeholders: {0} database, {1} schema, {2}
            // table, {3} key column list.
            string SQL = @"
IF(NOT Exists(SELECT * FROM sys.schemas WHERE name = '{1}'))
	EXEC sp_executesql N'CREATE SCHEMA [{1}]'
--DROPFIRST--
IF (NOT Exists(SELECT * FROM sys.tables WHERE name = '{2}' AND schema_id = SCHEMA_ID('{1}') AND type = 'U'))
BEGIN
    CREATE TABLE [{1}].[{2}]
    (
	    {3} 
	    " + extraFieldsSQL + @"
    )
END
";

            var SQLIndex = @"CREATE UNIQUE INDEX ENZO_IDX_MERGEFIELDS ON [{0}].[{1}] 
(
    {2}
)
";

            // Recreate puts a conditional DROP TABLE in place of the marker. Otherwise the marker
            // is removed, so an existing table is left as it is.
            if (createMode == StageTargetTableCreateMode.Recreate)
            {
                var dropFirst = @"
IF (Exists(SELECT * FROM sys.tables WHERE name = '{2}' AND schema_id = SCHEMA_ID('{1}') AND type = 'U'))
BEGIN
    DROP TABLE [{1}].[{2}]
END
";
                SQL = SQL.Replace("--DROPFIRST--", dropFirst);
            }
            else
            {
                SQL = SQL.Replace("--DROPFIRST--", "");
            }

            if (db?.Length > 0) db = db.Trim().Replace("[", "").Replace("]", "");
            sc = sc.Trim().Replace("[", "").Replace("]", "");
            tb = tb.Trim().Replace("[", "").Replace("]", "");

            // With a database part the script starts with USE [db]. Otherwise the leading {0}
            // formats to the empty database string, which leaves a blank first line.
            if (db?.Length > 0)
                SQL = "USE [{0}]" + Environment.NewLine + SQL;
            else
                SQL = "{0}" + Environment.NewLine + SQL;

            var ddlPart = "";
            // A null list gives no key columns. Names are trimmed but kept as written, so a
            // bracketed name such as "[Id]" does not match the DataTable column "Id" and is
            // skipped, as is any name not in dt.
            if (upsertColumns != null)
            {
                var clonedColumns = new DataTable();

                foreach (var col in upsertColumns.Split(','))
                {
                    var colName = col.Trim();
                    if (dt.Columns.Contains(colName)) //Let's bring original column types
                    {
                        var newCol = new DataColumn(colName, dt.Columns[colName].DataType);

                        // Only string columns carry a length. The DataColumn default of -1 is not
                        // copied, which later leads to nvarchar(max).
                        if (dt.Columns[colName].DataType == typeof(string))
                            if (dt.Columns[colName].MaxLength >= 0)
                                newCol.MaxLength = dt.Columns[colName].MaxLength;

                        clonedColumns.Columns.Add(newCol);
                    }
                }

                ddlPart = BuildDDLSQLPartFromColumns(clonedColumns.Columns);
            }


            SQL = string.Format(SQL, db
                                                , sc
                                                , tb
                                                , ddlPart);
            return SQL;
        }

        //==========================================
        internal static string BuildDDLSQLPartFromColumns(DataColumnCollection cols
                                                    , List<string> colsToExclude = null
                                                    , bool useNvarChar4000 = false)
        {
            // Turns each column into a "[name] type" entry joined by a comma and a new line.
            // colsToExclude is matched against the lowercased column name, so entries must be
            // lowercase. An unmapped CLR type throws.
            string ddlPart = "";
            colsToExclude = colsToExclude ?? new List<string>();

            int i = 0;
            foreach (DataColumn col in cols)
            {
                if (colsToExclude.Contains(col.ColumnName.ToLower()))
                {
                    continue;
                }

                var fieldSQL = @"  [{0}] {1} ";
                var colName = col.ColumnName;
                // Strings without a positive MaxLength fall back to nvarchar(max), or to
                // nvarchar(4000) when useNvarChar4000 is set.
                var colType = useNvarChar4000 ? "nvarchar(4000)" : "nvarchar(max)";

                

                // The switch uses the lowercased CLR type name: System.Int32 gives "int32" and
                // maps to int, System.Guid gives "guid" and maps to uniqueidentifier, and byte
                // arrays give "byte[]". The "short", "int", "long" and "bool" labels never match a
                // CLR type name. Types such as DateTimeOffset reach the default and throw.
                switch (col.DataType.Name.ToLower())
                {
                    case "string":
                        if (col.MaxLength > 0)
                            colType = "nvarchar(" + col.MaxLength + ")";
                        break;
                    case "byte":
                        colType = "tinyint";
                        break;
                    case "short":
                    case "int16":
                        colType = "smallint";
                        break;
                    case "int":
                    case "int32":
                        colType = "int";
                        break;
                    case "long":
                    case "int64":
                        colType = "bigint";
                        break;
                    case "uniqueidentifier":
                    case "guid":
                        colType = "uniqueidentifier";
                        break;
                    case "datetime":
                        colType = "datetime";
                        break;
                    case "bool":
                    case "boolean":
                        colType = "bit";
                        break;
                    case "byte[]":
                        colType = "varbinary(max)";
                        if (col.MaxLength > 0)
                            colType = "varbinary(" + col.MaxLength + ")";
                        break;
                    case "decimal":
                        colType = "decimal(38,10)";
                        break;
                    case "double":
                        colType = "float(53)";
                        break;
                    case "float":
                    case "single":
                        colType = "float(24)";
                        break;
                    default:
                        throw new Exception("Unsupported data type: " + col.DataType.Name);
                }

                // Only the first included column has no separator. Excluded columns skip the
                // increment. Example: Qty Int32 and Name string(50) give "  [Qty] int " then ", "
                // and a new line then "  [Name] nvarchar(50) ".
                fieldSQL = (i++ == 0? "": ", " + Environment.NewLine)
                        + string.Format(fieldSQL, colName, colType);
                ddlPart = ddlPart + fieldSQL;
            }
            return ddlPart;
        }

        /// <summary>
        /// Returns {database, schema, table}. The last dot-separated part is the table, the one
        /// before it the schema, and the third from the end the database. Missing parts take the
        /// defaults. Surrounding marks are removed and, with includeBackets, put back.
        /// </summary>
        public static string[] GetNormalizedTableParts(string objectName, bool includeBackets = true
                                                        , string defaultDB = "master", string defaultSchema = "dbo"
                                                        , char OBJECT_MARK_LEFT = '[', char OBJECT_MARK_RIGHT = ']')
        {
            string pDb = defaultDB;
            string pTb = objectName;
            string pSc = defaultSchema;
            
            var x = ZALBEFEN.Utilities.Data.StringExtensions.Split2(objectName, '.', OBJECT_MARK_LEFT, OBJECT_MARK_RIGHT);

            // A one-part name keeps the defaults. If Split2 yields "dbo" and "Orders", then db
            // stays defaultDB and only schema and table are taken from the name.
            if (x.Length > 1)
            {
                int i = x.Length;
                pTb = StringExtensions.Split2(objectName, '.', OBJECT_MARK_LEFT, OBJECT_MARK_RIGHT)[i - 1];
                pSc = StringExtensions.Split2(objectName, '.', OBJECT_MARK_LEFT, OBJECT_MARK_RIGHT)[i - 2];
                // An empty schema segment, as between two dots, is replaced by defaultSchema.
                if (pSc == "") pSc = defaultSchema;

                if (x.Length > 2) pDb = StringExtensions.Split2(objectName, '.', OBJECT_MARK_LEFT, OBJECT_MARK_RIGHT)[i - 3];
            }
            
            pTb = pTb.RemoveSurrounding(OBJECT_MARK_LEFT, OBJECT_MARK_RIGHT);
            pSc = pSc.RemoveSurrounding(OBJECT_MARK_LEFT, OBJECT_MARK_RIGHT);
            pDb = pDb.RemoveSurrounding(OBJECT_MARK_LEFT, OBJECT_MARK_RIGHT);

            if (includeBackets)
            {
                pTb = OBJECT_MARK_LEFT + pTb + OBJECT_MARK_RIGHT;
                // Empty schema or database parts stay empty instead of becoming "[]". This is how
                // BuildCompressedStagingDDL, which passes an empty default database, detects that
                // no database was given.
                pSc = pSc.Length == 0 ? "" : OBJECT_MARK_LEFT + pSc + OBJECT_MARK_RIGHT;
                pDb = pDb.Length == 0 ? "" : OBJECT_MARK_LEFT + pDb + OBJECT_MARK_RIGHT;
            }
            return new string[] { pDb, pSc, pTb };
        }

    }
}
