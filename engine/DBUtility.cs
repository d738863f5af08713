/*
 * Runs SQL against SQL Server or ODBC sources, reads result tables and schemas, bulk-copies
 * DataTables, builds T-SQL text fragments, and reads change packages from disk. The driver is
 * picked from the connection string by SqlBuilderManager.GuessDriverType, and ODBC strings get an
 * extra option appended before each open. TryExec and GetDataTableFromSQL run their database work
 * on a worker thread while the caller polls it, so a CancellationToken can interrupt them. TryExec
 * also retries failures that IsTransientError classes as transient. ReadPackage can decrypt a file
 * to a temp path, parse a JSON wrapper and deserialize its binary payload through a binder that
 * limits which types may appear.
 */
using ZALBEFEN.DataSync.DesiredState;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using BriteVio.PGP;
using BriteVio.SyncFile;
using System.Linq;
using System.IO;
using System.Reflection;
using ZALBEFEN.DataSync.Stage;
using System.Data.Common;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Most members are static and take their own connection string; an instance keeps only a
    /// connection string and timeout for the instance GetDataTableFromSQL overload.
    /// </summary>
    public class DBUtility : IDBUtility
    {
        #region Members
        /// <summary>
        /// Number of tries TryExec makes before giving up; an error that is not transient ends the
        /// loop at once.
        /// </summary>
        private static int MAX_ATTEMPTS = 3;
        /// <summary>
        /// Back-off base passed to Thread.Sleep, so it is in milliseconds and grows with the
        /// attempt count: 5 ms before the second try, 10 ms before the third.
        /// </summary>
        private static int SLEEP_TIME = 5;

        /// <summary>
        /// Read only by the instance GetDataTableFromSQL overload.
        /// </summary>
        private string _connectionString = null;
        /// <summary>
        /// Used as the command timeout in seconds; zero means ADO.NET commands wait without a
        /// limit.
        /// </summary>
        private int _executionTimeout = 0;
        #endregion

        #region Definitions 
        /// <summary>
        /// Marked [Serializable] because it travels inside CDCPackage_V1 through BinaryFormatter.
        /// </summary>
        [Serializable]
        public class StgOperationStatusSummary_V1
        {
            public string Key { get; set; }
            public string Category { get; set; }
            public long RecordsAvailable { get; set; }
            public bool IsDeletedOp { get; set; }
        }

        /// <summary>
        /// Read by ReadPackage from the binary Package bytes of a JSON wrapper; the binder below
        /// decides which types such a payload may hold.
        /// </summary>
        [Serializable]
        public class CDCPackage_V1
        {
            public string ExecutionId { get; set; }
            public DateTime CreatedOn { get; set; }
            public string JobKey { get; set; }
            public string Strategy { get; set; }
            public string UpsertColumns { get; set; }
            public bool FullSync { get; set; }
            public StgOperationStatusSummary_V1[] Operations { get; set; }
            public Dictionary<string, byte[]> Content { get; set; }
            public DataTable Schema { get; set; }
            public string SourceSQL { get; set; }
            public string SourceObject { get; set; }
            public string SourceSystem { get; set; }
        }

        /// <summary>
        /// Resolves type names while ReadPackage deserializes, ignoring the assembly name recorded
        /// in the stream.
        /// </summary>
        internal sealed class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
        {
            // Besides this assembly's own types, a package holds only these framework types; any
            // other type is refused, so a package file cannot have other objects built.
            private static readonly Type[] PackageFrameworkTypes = { typeof(DataTable), typeof(Dictionary<string, byte[]>),
                typeof(KeyValuePair<string, byte[]>), EqualityComparer<string>.Default.GetType(), typeof(Version) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type typeToDeserialize = null;

                // The recorded assembly name is replaced with the executing assembly's full name,
                // so this assembly's types resolve whatever assembly version wrote the package; a
                // name that does not resolve there is matched by full name against
                // PackageFrameworkTypes.
                string currentAssembly = Assembly.GetExecutingAssembly().FullName;

                // In this case we are always using the current assembly
                assemblyName = currentAssembly;

                // Get the type using the typeName and assemblyName
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}",
                    typeName, assemblyName)) ?? PackageFrameworkTypes.FirstOrDefault(t => t.FullName == typeName);

                // Rejects a name that resolved nowhere, or one found outside this assembly that is
                // not in the list; the exception aborts Deserialize and so ReadPackage.
                if (typeToDeserialize == null || (typeToDeserialize.Assembly != Assembly.GetExecutingAssembly() && !PackageFrameworkTypes.Contains(typeToDeserialize)))
                    throw new SerializationException("A change package may not hold the type " + typeName);
                return typeToDeserialize;
            }
        }
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// Only stores the values; no connection is opened until a query runs.
        /// </summary>
        public DBUtility(string connectionString, int executionTimeout)
        {
            _connectionString = connectionString;
            _executionTimeout = executionTimeout;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The hashing helpers below pass their arguments unchanged to StageHash and add no logic
        /// of their own.
        /// </summary>
        internal static string CalculateHash(byte[] input)
        {
            return StageHash.CalculateHash(input);
        }

        public static string CalculateHash(string input)
        {
            return StageHash.CalculateHash(input);
        }

        /// <summary>
        /// Defaults pass caseInsensitive true and includeUnique false through to StageHash.
        /// </summary>
        public static string CalculateSchemaHash(DataTable schemaTable, bool caseInsensitive = true, bool includeUnique = false)
        {
            return StageHash.CalculateSchemaHash(schemaTable, caseInsensitive, includeUnique);
        }

        public static string CalculateSchemaHash(List<SourceColumn> columns, bool caseInsensitive = true, bool includeUnique = false)
        {
            return StageHash.CalculateSchemaHash(columns, caseInsensitive, includeUnique);
        }

        public static string CalculateHash(DataRow row, string columnsList = null, bool excludeCols = false)
        {
            return StageHash.CalculateHash(row, columnsList, excludeCols); ;
        }

        /// <summary>
        /// Decryption runs only when both encKeyFile and pwd are non-empty; with either missing,
        /// the file is read as plain JSON. Read, parse, decrypt and binding errors propagate after
        /// the temp file is removed.
        /// </summary>
        public static CDCPackage_V1 ReadPackage(string file, string encKeyFile = null, string pwd = null)
        {
            string tempFileName = null;
            CDCPackage_V1 result = null;
            try
            {
                // Let's see if the provided file is encrypted
                if (!string.IsNullOrEmpty(encKeyFile) && !string.IsNullOrEmpty(pwd))
                {
                    // The decrypted copy goes to a uniquely named file in the temp folder so
                    // concurrent reads do not collide; the finally block deletes it.
                    tempFileName = Path.GetTempPath() + System.Guid.NewGuid().ToString().Replace("-", "") + ".tmp";
                    EnzoPGP.DecryptFile(file, encKeyFile, pwd.ToCharArray(), tempFileName);
                }

                // tempFileName is set only when decryption ran, so this reads either the decrypted
                // copy or the original file.
                var json = File.ReadAllText(tempFileName ?? file);
                // The JSON only wraps the package: its Package bytes hold the BinaryFormatter
                // payload read below.
                var cdkWrapper = JsonConvert.DeserializeObject<CDCPackageWrapper_V1>(json);

                BinaryFormatter bf = new BinaryFormatter();
                // The binder must be set before Deserialize so every type name in the payload goes
                // through BindToType.
                bf.Binder = new AllowAllAssemblyVersionsDeserializationBinder();
                using (var ms = new MemoryStream(cdkWrapper.Package))
                {
                    // The cast throws InvalidCastException if the payload's root object is some
                    // other type the binder allowed.
                    result = (CDCPackage_V1)bf.Deserialize(ms);
                }
            }
            finally
            {
                // Cleanup errors are swallowed so a failed delete does not replace the result or
                // the exception already in flight.
                try
                {
                    // Remove if necessary
                    if (!string.IsNullOrEmpty(tempFileName))
                        File.Delete(tempFileName);
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Only builds T-SQL text; the caller runs it. Names and column lists are inserted as
        /// given, so keyColumns and includeColumns must already be comma-separated column text. For
        /// example unique=true, clustered=false, includeColumns 'c' gives CREATE UNIQUE INDEX ix ON
        /// [T] (a) INCLUDE (c) inside an IF NOT EXISTS guard.
        /// </summary>
        public static string BuildIndexIfMissing(
            string tableName, 
            string indexName, 
            string keyColumns, 
            string includeColumns, 
            bool unique,
            bool clustered)
        {
            // The existence check matches the index name within the bracketed table's object id,
            // so the same index name on another table does not stop creation.
            string sql = $@"IF NOT EXISTS(SELECT * FROM sys.indexes WHERE name = '{indexName}' AND object_id = OBJECT_ID('[{tableName}]'))
BEGIN
    CREATE {(unique ? "UNIQUE " : "")}{(clustered ? "CLUSTERED" : "")} INDEX {indexName} ON [{tableName}] 
    ({keyColumns}) {(string.IsNullOrEmpty(includeColumns) ? "" : $"INCLUDE ({includeColumns}) ")}
END";

            return sql;
        }

        public enum TargetTableCreateMode { CreateIfNotExists, Recreate, Ignore }
        /// <summary>
        /// Derives column definitions from the DataTable via SourceColumn.Build and a SQL Server
        /// script builder, then runs the generated CREATE TABLE text on connectionString. Any
        /// failure is rethrown as a plain Exception whose message names the table and default
        /// database before the original message.
        /// </summary>
        public static void BuildSQLServerTableFromData(string connectionString, string defaultDB, string tableName, DataTable sourceDataTable,
            TargetTableCreateMode createMode = TargetTableCreateMode.CreateIfNotExists, List<string> colsToExclude = null, string extraFieldsSQL = "")
        {
            List<SourceColumn> oTableInfo = SourceColumn.Build(sourceDataTable);
            IScriptBuilder _scriptBuilder = new SqlBuilderManager(SourceSystemType.SQLServer, oTableInfo).ScriptBuilder;
            // Build table based on data
            string sqlDDL = _scriptBuilder.BuildCreateTableDDL(tableName, colsToExclude, extraFieldsSQL);
            // Recreate and/or build table
            try
            {
                var normalizedTableParts = GetNormalizedTableParts(tableName, false, defaultDB);
                ExecuteSQL(connectionString, sqlDDL);
            }
            catch (Exception ex)
            {
                var errorMsg = string.Format("Failed to create table '{0}' (default DB: {1}): " + ex.Message, tableName, defaultDB);
                throw new Exception(errorMsg);
            }
        }



        /// <summary>
        /// Removes columns from the in-memory table in place; names not present are ignored and a
        /// null list removes nothing.
        /// </summary>
        public static void RemoveColumnsIfExist(DataTable table, List<string> colsToDelete = null)
        {
            if (colsToDelete == null)
                colsToDelete = new List<string>();

            foreach (var col in colsToDelete)
            {
                if (table.Columns.Contains(col))
                    table.Columns.Remove(col);
            }
        }

        /// <summary>
        /// Builds one guarded ALTER TABLE ... DROP COLUMN statement per name and sends them all as
        /// a single batch; table and column text is inserted unquoted, so tableName must be written
        /// the way the server resolves it in OBJECT_ID.
        /// </summary>
        public static void RemoveColumnsIfExist(string connectionString, string defaultDB, string tableName, List<string> colsToDelete = null)
        {
            string tpl = @"
IF(EXISTS(SELECT 1 FROM SYS.Columns WHERE object_id = OBJECT_ID('{0}') 
	AND name = ('{1}') ))
	ALTER TABLE {0} DROP COLUMN {1}  
";
            try
            {

                string sql = "";
                foreach (var col in colsToDelete)
                {
                    sql += string.Format(tpl, tableName, col);
                }
                // The USE line goes first so the whole batch runs in defaultDB; its placeholder is
                // then filled by string.Format over the complete batch text.
                if (!string.IsNullOrEmpty(defaultDB))
                {
                    sql = "USE [{0}]" + Environment.NewLine + sql;
                    sql = string.Format(sql, defaultDB);
                }
                ExecuteSQL(connectionString, sql);
            }
            catch (Exception ex)
            {
                var errorMsg = string.Format("Failed to remove internal enzo columns from table '{0}' (defaultBD: {1}): " + ex.Message, tableName, defaultDB);
                throw new Exception(errorMsg);
            }
        }


        /// <summary>
        /// Bulk-inserts every row of data into tableName and returns the row count reported through
        /// SqlBulkCopy's notification event.
        /// </summary>
        internal static long CopyData(string connectionString, string tableName, int batchCount, int targetTimeout, DataTable data, 
            string columnsToCopy = null, DataTable targetTable = null)
        {
            long totalWrite = 0;
            using (var bcp = new SqlBulkCopy(connectionString))
            {
                bcp.DestinationTableName = tableName;
                bcp.BatchSize = batchCount;
                bcp.BulkCopyTimeout = targetTimeout;

                // NotifyAfter equal to the row count makes SqlRowsCopied fire once, after all rows
                // are sent, so totalWrite ends as that count; with zero rows NotifyAfter is zero,
                // no event fires and the method returns 0.
                bcp.NotifyAfter = data.Rows.Count;

                // If columns to copy are specified then map them manually.
                if (!string.IsNullOrEmpty(columnsToCopy))
                {
                    var colList = columnsToCopy.Split2(',');
                    foreach (var col in colList)
                    {
                        string sourceCol = col;
                        string targetCol = col;

                        // Just skip empty items 
                        if (col.Trim().Length == 0)
                            continue;

                        // Faking source column name from given column name
                        if (data.Columns[col] == null || data.Columns[col].ColumnName != col)
                        {
                            sourceCol = data.Columns[col].ColumnName;
                        }

                        // Faking target column name from given column name
                        if (targetTable.Columns[col] == null || targetTable.Columns[col].ColumnName != col)
                        {
                            targetCol = targetTable.Columns[col].ColumnName;
                        }

                        // If the two columns are in different format, raise and exception
                        if (data.Columns[col].DataType.Name != targetTable.Columns[col].DataType.Name)
                        {
                            throw new Exception("Source/Target column '" + col + "' have different data types: '" + data.Columns[col].DataType.Name + "' and '" + targetTable.Columns[col].DataType.Name + "'");
                        }

                        bcp.ColumnMappings.Add(sourceCol, targetCol);
                    }
                }

                // The handler overwrites rather than adds, since RowsCopied is already a running
                // total.
                bcp.SqlRowsCopied += (object s1, SqlRowsCopiedEventArgs e1) =>
                {
                    totalWrite = e1.RowsCopied;
                };

                bcp.WriteToServer(data);
            }

            return totalWrite;
        }

        /// <summary>
        /// Reads the target's column metadata with DSTable.SQL_TEMPLATE_COLUMNS and passes it, with
        /// a structure-only clone of source, to DSTable to produce the scripts; nothing is executed
        /// here.
        /// </summary>
        public static string[] PreviewTargetSchemaChanges(string connection, DataTable source, string targetTable, bool includeNewColumns = false, bool includeUpdatedColumns = false)
        {
            var prepRecreateSql = string.Format(DSTable.SQL_TEMPLATE_COLUMNS, targetTable);
            var tableInfo = GetDataTableFromSQL(connection, prepRecreateSql);
            var dssrc = new DSTable(source.Clone(), tableInfo);
            var scripts = dssrc.GenerateScript(targetTable, includeNewColumns, includeUpdatedColumns);

            return scripts;
        }

        /// <summary>
        /// Runs the previewed scripts in order with the given timeout and returns how many there
        /// were. Each runs on its own connection, so an exception stops the remaining scripts while
        /// the ones already run stay applied.
        /// </summary>
        public static int UpdateTargetSchemaIfNecessary(string connection, DataTable source, string targetTable, bool includeNewColumns = false, bool includeUpdatedColumns = false, int timeout = 60)
        {
            var scripts = PreviewTargetSchemaChanges(connection, source, targetTable, includeNewColumns, includeUpdatedColumns);

            if (scripts.Length != 0)
            {
                foreach (var sql in scripts)
                {
                    ExecuteSQL(connection, sql, timeout);
                }
            }
            return scripts.Length;
        }

        /// <summary>
        /// Chooses command and connection classes from connectionType and hands the command to
        /// TryExec for retries and cancellation. Only SqlConnection, OleDbConnection and
        /// OdbcConnection are handled.
        /// </summary>
        public static long ExecuteSQL(Type connectionType, string connectionString, string sql, int timeout = 0, bool silence = false, CancellationToken token = default(CancellationToken))
        {
            IDbCommand cmd = null;
            IDbConnection dbconn = null;

            // Defining target command, connection and settings based on provided type
            if (connectionType == typeof(SqlConnection))
            {
                cmd = new SqlCommand();
                dbconn = new SqlConnection() { ConnectionString = connectionString };
            }
            else if (connectionType == typeof(OleDbConnection))
            {
                cmd = new OleDbCommand();
                dbconn = new OleDbConnection() { ConnectionString = connectionString };
            }
            else if (connectionType == typeof(OdbcConnection))
            {
                // The ODBC string is made to end with a semicolon so the option appended next
                // forms its own key=value pair.
                if (!connectionString.Trim().EndsWith(";"))
                    connectionString += ";";
                connectionString += "option=67108864;";

                cmd = new OdbcCommand();
                dbconn = new OdbcConnection() { ConnectionString = connectionString };
            }

            // define return value
            long res = 0;
            try
            {
                cmd.Connection = dbconn;
                cmd.CommandText = sql;
                // TryExec opens the connection itself when it is still closed.
                res = DBUtility.TryExec(cmd, timeout, token);
            }
            catch (Exception ex)
            {
                // With silence set, any failure is dropped and 0 is returned, which callers cannot
                // tell apart from zero affected rows.
                if (!silence) 
                    throw ex;
            }
            finally
            {
                // The connection is disposed whether or not the command ran.
                dbconn?.Dispose();
                dbconn = null;
            }
            return res;
        }

        /// <summary>
        /// Runs sql once on a new connection chosen by GuessDriverType, with no retry thread or
        /// cancellation, and returns the ExecuteNonQuery count.
        /// </summary>
        public static long ExecuteSQL(string connectionString, string sql, int timeout = 0, bool silence = false)
        {
            var driverType = SqlBuilderManager.GuessDriverType(connectionString);

            // define return value
            long res = 0;

            try
            {
                switch (driverType)
                {
                    case DriverType.NativeSQL:
                        using (var dbconn = new SqlConnection(connectionString))
                        {
                            dbconn.Open();
                            var cmd = new SqlCommand(sql, dbconn);
                            // A timeout of 0 leaves the command without a time limit.
                            cmd.CommandTimeout = timeout;
                            res = cmd.ExecuteNonQuery();
                        }
                        break;
                    case DriverType.ODBC:
                        if (!connectionString.Trim().EndsWith(";"))
                            connectionString += ";";
                        connectionString += "option=67108864;";

                        using (var dbconn = new OdbcConnection(connectionString))
                        {
                            dbconn.Open();
                            var cmd = new OdbcCommand(sql, dbconn);
                            cmd.CommandTimeout = timeout;
                            res = cmd.ExecuteNonQuery();
                        }
                        break;

                    case DriverType.Unknown:
                        throw new Exception("Unknown connection string type (expected SQLServer, OleDB or ODBC).");
                }
            }
            catch (Exception ex)
            {
                if (!silence)
                    throw ex;
            }
            finally
            {
            }

            return res;
        }

        /// <summary>
        /// Runs cmd.ExecuteNonQuery on a separate thread, retrying up to MAX_ATTEMPTS times while
        /// IsTransientError reports the failure as transient; the calling thread polls every 100 ms
        /// so the token can abort the worker.
        /// </summary>
        public static int TryExec(IDbCommand cmd, int execTimeout = 30, CancellationToken token = default(CancellationToken))
        {
            int res = 0;
            int attempts = 0;
            string err = "";
            Exception lastEx = null;

            // The captured locals res, attempts, err and lastEx carry the outcome back; the caller
            // reads them only after the polling loop ends.
            Thread thd = new Thread(() =>
            {
                bool status = false;
                try
                {
                    while (attempts < MAX_ATTEMPTS)
                    {
                        try
                        {
                            if (attempts > 0)
                                Thread.Sleep(SLEEP_TIME * attempts);

                            cmd.CommandTimeout = execTimeout;

                            // Opened only when closed, so a connection the caller already opened
                            // is reused across retries.
                            if (cmd.Connection.State == ConnectionState.Closed)
                                cmd.Connection.Open();

                            res = cmd.ExecuteNonQuery();

                            status = true;
                            break;
                        }
                        catch (Exception ex)
                        {
                            err = ex.GetBaseException().Message;

                            // A non-transient error is rethrown to the outer catch, ending the
                            // retries at once.
                            if (!IsTransientError(ex))
                                throw;
                        }
                        finally
                        {
                        }
                        // Only failures reach this increment, because success breaks out first;
                        // three transient failures in a row leave status false and raise the
                        // 'Unable to execute' exception with the last error text.
                        attempts++;
                    }

                    if (!status)
                        throw new Exception("Unable to execute command against the data source. Last Error: " + err);
                }
                catch (Exception ex)
                {
                    // The base exception is stored, so the caller gets the innermost error rather
                    // than a wrapper.
                    lastEx = ex.GetBaseException();
                }
            });

            // Launch the new thread
            thd.Start();

            // Wainting until the thread has finalized with his work
            while (thd.IsAlive || thd.ThreadState == ThreadState.Unstarted)
            {
                // Waking every 100 ms bounds how long a cancellation goes unnoticed; the Unstarted
                // check keeps the loop waiting before the new thread is running.
                Task.Delay(100).Wait();
                if (token.IsCancellationRequested)
                    thd.Abort();
            }

            // A stored error is rethrown on the calling thread; res is returned only when the
            // worker stored none.
            if (lastEx != null)
                throw lastEx;

            return res;
        }

        /// <summary>
        /// Picks the exception type from the driver and the system guessed from connectionString;
        /// only ODBC errors from Teradata, Oracle and MySQL with the native codes checked below
        /// return true. A failed cast, or an ODBC exception with no errors, lands in the empty
        /// catch and yields false.
        /// </summary>
        public static bool IsFatalError(string connectionString, Exception ex)
        {
            bool result = false;
            try
            {
                var driverType = SqlBuilderManager.GuessDriverType(connectionString);
                switch (driverType)
                {
                    case DriverType.NativeSQL:
                        var msex = (SqlException)ex;
                        break;
                    case DriverType.ODBC:
                        var odbcex = (OdbcException)ex;
                        var system = SqlBuilderManager.GuessSystemFromConnection(connectionString);
                        switch (system)
                        {
                            case SourceSystemType.Teradata:
                                // Only the first entry of the ODBC error collection is inspected,
                                // here and in the cases below.
                                if (odbcex.Errors[0].NativeError == 434)
                                    result = true;
                                break;
                            case SourceSystemType.Oracle:
                                if (odbcex.Errors[0].NativeError == 1109) // ORA-01109: database not open
                                    result = true;
                                else if (odbcex.Errors[0].NativeError == 12541) // ORA-12541: no listener could accept the connection
                                    result = true;
                                break;
                            case SourceSystemType.MySQL:
                                if (odbcex.Errors[0].NativeError == 2003) // Host Access Error
                                    result = true;
                                else if (odbcex.Errors[0].NativeError == 1045) // Bad Credentials
                                    result = true;
                                break;
                        }
                        break;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the reader's schema table, one row per result column of the first result set.
        /// With silence set, a failure returns an empty DataTable.
        /// </summary>
        public static DataTable GetSchemaTableFromSQL(string connectionString, string sql, bool silence = false)
        {
            DataTable result = new DataTable();

            try
            {
                switch (SqlBuilderManager.GuessDriverType(connectionString))
                {
                    case DriverType.NativeSQL:
                        using (var dbconn = new SqlConnection(connectionString))
                        {
                            // SET FMTONLY ON makes SQL Server return column metadata without data
                            // rows; the trailing OFF restores the session setting.
                            sql = "SET FMTONLY ON; " + sql + " ; SET FMTONLY OFF;";
                            dbconn.Open();
                            var cmd = new SqlCommand(sql, dbconn);
                            var reader = cmd.ExecuteReader();
                            result = reader.GetSchemaTable();
                        }
                        break;
                    case DriverType.ODBC:
                        if (!connectionString.Trim().EndsWith(";"))
                            connectionString += ";";
                        connectionString += "option=67108864;";

                        using (var dbconn = new OdbcConnection(connectionString))
                        {
                            dbconn.Open();
                            var cmd = new OdbcCommand(sql, dbconn);
                            // The ODBC path has no metadata-only switch, so the query runs as
                            // written before its schema is read.
                            var reader = cmd.ExecuteReader();
                            result = reader.GetSchemaTable();
                        }
                        break;

                    case DriverType.Unknown:
                        throw new Exception("Unknown connection string type (expected SQLServer or ODBC).");
                }
            }
            catch (Exception ex)
            {
                if (!silence)
                    throw ex;
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// Returns false for an empty string or a system other than SQL Server without connecting.
        /// Otherwise it reads the server property and is true only when the first cell is non-null;
        /// a query error propagates because silence is not set.
        /// </summary>
        public static bool IsEnzoServer(string connectionString)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(connectionString))
            {
                var systemType = SqlBuilderManager.GuessSystemFromConnection(connectionString);
                if (systemType == SourceSystemType.SQLServer)
                {
                    var sql = "SELECT SERVERPROPERTY('Enzo')";
                    var dt = GetDataTableFromSQL(connectionString, sql);
                    // SERVERPROPERTY returns NULL for a property name the server does not
                    // recognize, which is what the DBNull check detects.
                    result = dt.Rows.Count > 0 && (dt.Rows[0][0] != DBNull.Value);
                }
            }

            return result;
        }
        /// <summary>
        /// Uses the stored connection string and execution timeout.
        /// </summary>
        public DataTable GetDataTableFromSQL(string sql, CancellationToken token, bool silence = false)
        {
            return GetDataTableFromSQL(_connectionString, sql, token, silence, _executionTimeout);
        }

        /// <summary>
        /// The default token never signals, so this overload waits until the query ends.
        /// </summary>
        public static DataTable GetDataTableFromSQL(string connectionString, string sql, bool silence = false, int executionTimeout = 0)
        {
            return GetDataTableFromSQL(connectionString, sql, default(CancellationToken), silence, executionTimeout);
        }

        /// <summary>
        /// Fills a DataSet on a worker thread and returns its first table, or an empty DataTable
        /// when the query returns no result set. The caller polls the thread with a growing delay
        /// so the token can cancel the running SelectCommand.
        /// </summary>
        public static DataTable GetDataTableFromSQL(string connectionString, string sql, CancellationToken token, bool silence = false, int executionTimeout = 0) 
        {
            DataSet ds = new DataSet();
            DataTable tbl = new DataTable();
            Exception lastEx = null;

            try
            {
                // Declared outside the lambda so the polling loop can reach the adapter's
                // SelectCommand; it stays null until the worker has built the adapter.
                IDbDataAdapter da = null;

                Thread thread = new Thread(() =>
                {
                    try
                    {
                        switch (SqlBuilderManager.GuessDriverType(connectionString))
                        {
                            case DriverType.NativeSQL:
                                using (var dbconn = new SqlConnection(connectionString))
                                {
                                    // For connection to LocalDB databases we need to check the connection state
                                    // due to a bug in ADO that opens two connections when the connection is 
                                    // established by the SQLAdapter
                                    if (dbconn.ConnectionString.ToLower().Replace(" ", "").Contains("=(localdb)"))
                                    {
                                        // Reached only for LocalDB, detected after lowercasing and
                                        // removing spaces: 'Server = (LocalDB)\MSSQLLocalDB'
                                        // becomes 'server=(localdb)\mssqllocaldb', which contains
                                        // '=(localdb)'.
                                        if (dbconn.State == ConnectionState.Closed)
                                            dbconn.Open();
                                    }
                                    else
                                        dbconn.Open();

                                    da = new SqlDataAdapter(sql, dbconn);
                                    da.SelectCommand.CommandTimeout = executionTimeout;
                                    da.Fill(ds);
                                }
                                break;
                            case DriverType.ODBC:
                                if (!connectionString.Trim().EndsWith(";"))
                                    connectionString += ";";
                                connectionString += "option=67108864;";

                                using (var dbconn = new OdbcConnection(connectionString))
                                {
                                    // ODBC login is limited to 30 seconds whatever
                                    // executionTimeout says; executionTimeout applies only to the
                                    // query.
                                    dbconn.ConnectionTimeout = 30;
                                    dbconn.Open();
                                    da = new OdbcDataAdapter(sql, dbconn);
                                    da.SelectCommand.CommandTimeout = executionTimeout;
                                    da.Fill(ds);
                                }
                                break;

                            case DriverType.Unknown:
                                throw new Exception("Unknown connection string type (expected SQLServer, OleDB or ODBC).");
                        }

                        // Only the first result set is kept; further tables from a multi-statement
                        // batch are dropped.
                        if (ds.Tables.Count > 0)
                            tbl = ds.Tables[0];
                    }
                    catch (Exception ex)
                    {
                        // Stored rather than thrown so the calling thread can rethrow it after the
                        // wait.
                        lastEx = ex;
                    }
                });


                thread.Start();
                // Poll delay in milliseconds: it grows by 5 each pass to a ceiling of 100, so
                // short queries are checked often and long ones every 100 ms.
                int sleepCount = 0;

                // Slight delay to get the thread properly rolling.
                Thread.Sleep(1);

                while ((thread.ThreadState == ThreadState.Unstarted
                    || thread.IsAlive))
                {
                    if (sleepCount < 100)
                        sleepCount += 5;

                    Task.Delay(sleepCount).Wait();
                    // On cancellation the adapter's command is asked to cancel, errors from Cancel
                    // are ignored, and the loop exits without waiting for the worker, so the
                    // method goes on with whatever tbl and lastEx hold at that moment.
                    if (token.IsCancellationRequested)
                    {
                        if (da != null)
                        {
                            try
                            {
                                da.SelectCommand.Cancel();
                            }
                            catch
                            {
                            }
                        }
                        break;
                    }
                }
                // Errors captured on the worker are rethrown here so they pass through the silence
                // handling below.
                if (lastEx != null)
                    throw lastEx;
            }
            catch (Exception ex)
            {
                if (!silence)
                {
                    // An empty message is replaced with a fixed driver-error text; a null message
                    // gives null, which is not equal to 0, so that exception is rethrown as it is.
                    if (ex.Message?.Length == 0)
                    {
                        throw new Exception("DRIVER ERROR: Unsupported command or data type retrieved from source system");
                    }
                    else
                        throw ex;
                }
            }
            finally
            {

            }


            return tbl;
        }

        #region Utility Methods
        /// <summary>
        /// Requests the parts with brackets and joins them with dots in the order database, schema,
        /// object, the same order TableExists reads them.
        /// </summary>
        public static string NormalizeTableName(string tableName, string defaultDB)
        {
            var normalizedTableParts = DBUtility.GetNormalizedTableParts(tableName, true, defaultDB);
            string result = $"{normalizedTableParts[0]}.{normalizedTableParts[1]}.{normalizedTableParts[2]}";
            return result;
        }

        /// <summary>
        /// Looks up the schema and table name in sys.tables of the connection's current database;
        /// the database part is not used. True only when exactly one user table matches.
        /// </summary>
        internal static bool TableExists(string connectionString, string table)
        {
            var normalizedTableParts = GetNormalizedTableParts(table, false, "master");
            var sql = "SELECT * FROM sys.tables WHERE name = '{1}' AND schema_id = SCHEMA_ID('{0}') AND type = 'U'";
            // Single quotes are doubled so names containing ' stay inside the SQL string literals;
            // {1} receives the table name and {0} the schema.
            sql = string.Format(sql, normalizedTableParts[1]?.Replace("'", "''"), normalizedTableParts[2]?.Replace("'", "''"));
            var result = GetDataTableFromSQL(connectionString, sql);
            return result.Rows.Count == 1;
        }

        public static string[] GetNormalizedTableParts(string objectName, bool includeBackets = true,
            string defaultDB = "master", string defaultSchema = "dbo",
            char OBJECT_MARK_LEFT = '[',
            char OBJECT_MARK_RIGHT = ']')
        {
            return ZALBEFEN.DataSync.Stage.StageBuilder.GetNormalizedTableParts(objectName,
                includeBackets, defaultDB, defaultSchema, OBJECT_MARK_LEFT, OBJECT_MARK_RIGHT);
        }

        /// <summary>
        /// Produces a comma-separated column list, one item per line, for INSERT or SELECT text.
        /// Exclusion compares the lowercased column name, so colsToExclude must hold lowercase
        /// names. Columns A and B with sourceTable 'S' give '[S].[A]' then ', [S].[B]', each
        /// indented and ending in a newline.
        /// </summary>
        public static string BuildInsertSQLPartFromColumns(DataColumnCollection cols, string sourceTable = "", List<string> colsToExclude = null)
        {
            string result = "";
            int i = 0;
            colsToExclude = colsToExclude ?? new List<string>();

            foreach (DataColumn col in cols)
            {
                if (colsToExclude.Contains(col.ColumnName.ToLower()))
                    continue;

                // i counts only columns that are written, so the first column kept after
                // exclusions gets no leading comma.
                string sep = i++ == 0 ? "" : ", ";
                string tpl = sep + @"          {0}[{1}] " + Environment.NewLine;

                if (sourceTable?.Length > 0)
                    tpl = string.Format(tpl, "[" + sourceTable + "].", col.ColumnName);
                else
                    tpl = string.Format(tpl, "", col.ColumnName);

                result += tpl;
            }

            return result;
        }

        /// <summary>
        /// Builds '[col] = source.[col]' assignments for an UPDATE SET list, skipping upsert
        /// columns (matched without case) and excluded ones (lowercase match). Column Qty with
        /// sourceTable 'src' yields '[Qty] = [src].[Qty]'.
        /// </summary>
        internal static string BuildUpdateSQLPartFromColumns(DataColumnCollection cols, string[] upsertColumns, string sourceTable = "", List<string> colsToExclude = null)
        {
             string result = "";
            colsToExclude = colsToExclude ?? new List<string>();


            int i = 0;
            foreach (DataColumn col in cols)
            {
                // Don't include upsert columns since they're likely identity set and can;t be inserted directly.
                if (upsertColumns != null && upsertColumns.Contains(col.ColumnName, StringComparer.CurrentCultureIgnoreCase))
                    continue;

                if (colsToExclude.Contains(col.ColumnName.ToLower()))
                    continue;

                string sep = i++ == 0 ? "" : ", ";
                string tpl = sep + @"          [{1}] = {0}[{1}] " + Environment.NewLine;

                // Filling the "Source Table", if it's omitted then No source table will be used in the "evaluation" query
                if (sourceTable.Length > 0)
                    tpl = string.Format(tpl, "[" + sourceTable + "].", col.ColumnName);
                else
                    tpl = string.Format(tpl, "", col.ColumnName);

                result += tpl;
            }

            return result;
        }

        /// <summary>
        /// Maps each kept column's CLR type name to a SQL Server type and returns '[name] type'
        /// items for a CREATE TABLE body. A type not listed, such as TimeSpan or DateTimeOffset,
        /// throws.
        /// </summary>
        internal static string BuildDDLSQLPartFromColumns(DataColumnCollection cols, List<string> colsToExclude = null, bool useNvarChar4000 = false)
        {
            string result = "";
            colsToExclude = colsToExclude ?? new List<string>();

            int i = 0;
            foreach (DataColumn col in cols)
            {
                if (colsToExclude.Contains(col.ColumnName.ToLower()))
                    continue;

                string tpl = "  [{0}] {1} ";
                string colName = col.ColumnName;
                // Strings with no positive MaxLength keep this fallback; MaxLength 50 gives
                // nvarchar(50), while the default of -1 keeps nvarchar(max), or nvarchar(4000)
                // when useNvarChar4000 is set.
                string colDataType = useNvarChar4000 ? "nvarchar(4000)" : "nvarchar(max)";

                // Matching is on the lowercased Type.Name; for example System.Int32 becomes
                // 'int32'.
                switch (col.DataType.Name.ToLower())
                {
                    case "string":
                        if (col.MaxLength > 0)
                            colDataType = "nvarchar(" + col.MaxLength.ToString() + ")";
                        break;
                    case "byte":
                        colDataType = "tinyint";
                        break;
                    case "short":
                    case "int16":
                        colDataType = "smallint";
                        break;
                    case "int":
                    case "int32":
                        colDataType = "int";
                        break;
                    case "long":
                    case "int64":
                        colDataType = "bigint";
                        break;
                    case "uniqueidentifier":
                    case "guid":
                        colDataType = "uniqueidentifier";
                        break;
                    case "datetime":
                        colDataType = "datetime";
                        break;
                    case "bool":
                    case "boolean":
                        colDataType = "bit";
                        break;
                    case "byte[]":
                        colDataType = "varbinary(max)";
                        // Same length rule as strings: a positive MaxLength bounds the varbinary,
                        // otherwise it stays max.
                        if (col.MaxLength > 0)
                            colDataType = "varbinary(" + col.MaxLength.ToString() + ")";
                        break;
                    case "decimal":
                        // Every decimal gets precision 38 and scale 10, whatever the source column
                        // held.
                        colDataType = "decimal(38,10)";
                        break;
                    case "double":
                        colDataType = "float(53)";
                        break;
                    case "float":
                    case "single":
                        colDataType = "float(24)";
                        break;
                    default:
                        throw new Exception("Unsupported data type: " + col.DataType.Name);
                }

                string sep;
                // Here the separator carries the newline, unlike the insert and update builders,
                // whose templates end each item with one.
                sep = i++ == 0 ? "" : ", " + Environment.NewLine;
                tpl = sep + string.Format(tpl, colName, colDataType);

                result += tpl;
            }

            return result;
        }

        /// <summary>
        /// Checks in order, and the first matching branch decides: a bare or wrapped SqlException
        /// goes to the number list below; an inner Win32Exception counts when its message mentions
        /// a timeout; then an InvalidOperationException whose inner message starts with 'timeout
        /// expired', any message with 'internal connection fatal error', a SocketException with
        /// code 10054, and any TimeoutException. A wrapped SqlException with an unlisted number
        /// returns false without the later checks.
        /// </summary>
        public static bool IsTransientError(Exception ex)
        {
            if (ex.InnerException == null && ex is SqlException)
                return IsTransientError((SqlException)ex);
            else if (ex.InnerException is SqlException)
                return IsTransientError((SqlException)ex.InnerException);
            else if (ex.InnerException is System.ComponentModel.Win32Exception)
                return ex.InnerException.Message.ToLower().Contains("timed out") || ex.InnerException.Message.ToLower().Contains("timeout");
            else if (ex is InvalidOperationException && ex.InnerException != null && ex.InnerException.Message.ToLower().StartsWith("timeout expired"))
                return true;
            else if (ex.Message.ToLower().Contains("internal connection fatal error"))
                return true;
            else if (ex is System.Net.Sockets.SocketException)
            {
                // Error 10054 happens when provoider close the connection after finish sending the data
                // this is to avoid throwing an error in this situaation.
                if (((System.Net.Sockets.SocketException)ex).ErrorCode == 10054)
                    return true;
            }
            else if (ex is TimeoutException)
                return true;

            // A SocketException with any other code also ends here as not transient.
            return false;
        }

        /// <summary>
        /// Tests SqlException.Number against a fixed list of codes; no other property is consulted.
        /// </summary>
        public static bool IsTransientError(SqlException ex)
        {
            if (ex.Number == 40197 || ex.Number == 40501 ||
                                       ex.Number == 10053 || ex.Number == 10054 ||
                                       ex.Number == 10060 || ex.Number == 40613 ||
                                       ex.Number == 40143 || ex.Number == 233 ||
                                       ex.Number == 64 || ex.Number == 20)
                return true;
            return false;
        }
        #endregion
        #endregion
    }
}
