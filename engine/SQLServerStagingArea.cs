/*
 * Stages source rows for one sync job in a SQL Server staging schema and decides which rows are
 * new, changed, unchanged or deleted. Each row gets a hash of its key columns and a hash of its
 * content; these are compared with a cached copy of the job's state (STG) table, and the stage
 * gets UPDATE statements for changed rows and a bulk insert for new ones. Each batch is recorded
 * in TMPDataStores and in a history table, can be written to disk, and then raises the upsert or
 * delete events. FinalizeStaging runs after the batches and builds the package file from those
 * entries and can remove the temporary files.
 */
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using ZALBEFEN.DataSync.Stage;
using BriteVio;
using BriteVio.SyncFile;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Handles the extraction process for full package extraction and incremental extraction
    /// </summary>
    public class SQLServerStagingArea : BaseStagingArea, IStagingArea
    {

        /// <summary>
        /// Name of the stage column holding the time a row was first staged; it is also added to
        /// the column exclusion list built in the constructor.
        /// </summary>
        public const string ENZO_ROWCREATED_FIELD_DEFAULT = "__enzo_created"; //Row creation date
        public const string ENZO_ROWUPDATED_FIELD_DEFAULT = "__enzo_updated"; //Row update date
        /// <summary>
        /// These two prefixes are declared but not read anywhere in this class.
        /// </summary>
        private const string STATE_TABLE_PREFIX = "STG_"; //Prefix for state (STG) table
        private const string TMP_TABLE_PREFIX = "TMP_"; //Prefix for work (TMP) table

        /// <summary>
        /// Raised after each upsert batch is staged when the strategy is not CDC; any exception
        /// from a handler reaches the caller of Add.
        /// </summary>
        public event StageDataAvailableDelegate OnUpsertDataReady;
        /// <summary>
        /// Raised after deleted rows are found; ProcessDeletedRecords and ProcessDeletedRecords_OLD
        /// catch and ignore any exception thrown by a handler.
        /// </summary>
        public event StageDataDeleteReadyDelegate OnDeletedDataReady;

        //
        // Summary:
        //     Schema where STG and DEL tables will be stored (__enzo__stage__)
        internal string STGSchemaName { get; private set; }

        private string StageConnectionString { get; set; }
        private string DefaultDB { get; set; }
        private string STGTableName { get; set; }
        private string STGDELTableName { get; set; }
        /// <summary>
        /// Random 32-character hex value with no dashes, created only when delete propagation is
        /// enabled; it is used as the status key in ProcessDeletedRecords_OLD.
        /// </summary>
        private string STGDELGuid { get; set; }

        public long DeletedRecordCount { get; private set; }

        /// <summary>
        /// After the constructor this holds the upsertColumns argument exactly as passed (spaces
        /// and brackets kept), or null when none was given; Add only works in upsert mode when it
        /// is not null.
        /// </summary>
        public string UpsertColumns { get; private set; } //list of fields that make part of the OLTP table PKs
        public string SafeUpsertColumns { get; private set; } // same as above but only with columns contained in next data stream
        /// <summary>
        /// Key column names with brackets removed, in the order given; Add reads these names from
        /// each source row to build the key part of inserted stage rows.
        /// </summary>
        private string[] SafeUpsertColumnsNoBracket { get; set; } // same as above but only with columns contained in next data stream, but without brackets

        private string[] SafeUpsertColumnsNoBracketLowerCase { get; set; }

        /// <summary>
        /// Sets how many UPDATE statements are sent per batch and the SqlBulkCopy batch size used
        /// in Add.
        /// </summary>
        private int BatchCount { get; set; }
        public string JoinTMPClause { get; private set; }

        public string ColsExcludeStr { get; private set; }
        public string ENZO_STATUS_FIELD { get; private set; }
        public string ENZO_ROWCREATED_FIELD { get; private set; }
        public string ENZO_ROWUPDATED_FIELD { get; private set; }
        public string ENZO_HASH_FIELD { get; private set; }
        public string ENZO_IDCOLS_HASH_FIELD { get; private set; }
        public SyncStrategy Strategy { get; set; }

        public string JobKey { get; private set; }
        public bool PersistData { get; private set; } //if Mapped data should be persisted on Disk

        /// <summary>
        /// One status entry per staged batch or delete pass, keyed by the batch id; the upsert and
        /// delete counts, FinalizeStaging and the package file are all built from these entries.
        /// </summary>
        public Dictionary<string, StgOperationStatus> TMPDataStores { get; private set; }
        /// <summary>
        /// Whole stage table loaded once per instance and kept in memory, with its primary key set
        /// on the key-hash column so Rows.Find can look up a row by hash; later Add calls reuse the
        /// same copy.
        /// </summary>
        private DataTable STGTable { get; set; } //larger portion of STG table required to perform SAVE of STG data (UPSERTS only)

        public bool ResyncData { get; private set; }

        public bool CreateEmptyFiles { get; private set; }
        public bool PropagateDeletes { get; private set; }

        public Stage.StageDeletedRecords StageDeleted { get; private set; }

        /// <summary>
        /// Sums RecordsAvailable over the non-delete entries, e.g. two upsert batches with 120 and
        /// 30 rows give 150; when CDC settings are present it returns the separate CDC upsert
        /// counter instead.
        /// </summary>
        public long UpsertCount
        {
            get
            {
                if (TMPDataStores == null)
                    return 0;
                else if (CDCSettings != null)
                    return _upsertCount;
                else
                    return TMPDataStores.Values.Where(p => !p.IsDeletedOp).Sum(p => p.RecordsAvailable);
            }
        }

        /// <summary>
        /// Mirrors UpsertCount but counts only entries marked IsDeletedOp, or returns the CDC
        /// delete counter when CDC settings are present.
        /// </summary>
        public long DeleteCount
        {
            get
            {
                if (TMPDataStores == null)
                    return 0;
                else if (CDCSettings != null)
                    return _deleteCount;
                else
                    return TMPDataStores.Values.Where(p => p.IsDeletedOp).Sum(p => p.RecordsAvailable);
            }
        }

        /// <summary>
        /// Key hashes collected by AddIDs_MEM across calls; ProcessDeletedRecords_OLD compares the
        /// stage table against them.
        /// </summary>
        private string[]? _ID_HASH_ = null;

        public Stage.IStageBuilder _stageBuilder = null;

        

        //SQLServer Staging Area Constructor
        public SQLServerStagingArea(string stageConnectionString, string defaultDB, string jobKey, string upsertColumns = null, SyncStrategy strategy = SyncStrategy.Full, int batchCount = 1000, bool persistData = false, bool propagateDeletes = false, bool fullsync = false, bool createEmptyFiles = false, CDCSourceSettings? cdc = null)
        {
            // Created before any other step because the counters and the indexer read this
            // dictionary.
            TMPDataStores = new Dictionary<string, StgOperationStatus>();
            JobKey = jobKey;
            ResyncData = fullsync;
            CreateEmptyFiles = createEmptyFiles;
            this.StageConnectionString = stageConnectionString;
            this.Strategy = strategy;
            this.PersistData = persistData;
            this.CDCSettings = cdc;
            ENZO_STATUS_FIELD = "__enzo_status";
            ENZO_ROWCREATED_FIELD = ENZO_ROWCREATED_FIELD_DEFAULT;
            ENZO_ROWUPDATED_FIELD = ENZO_ROWUPDATED_FIELD_DEFAULT;
            ENZO_HASH_FIELD = "__enzo_hashbytes";
            ENZO_IDCOLS_HASH_FIELD = "__enzo_idcols_hashbytes";
            // The builder parses the incoming connection string so the application name can be set
            // and the database can be taken from it or filled in.
            var scsb = new SqlConnectionStringBuilder(stageConnectionString);
            scsb.ApplicationName = "Enzo DataZen Sync Reader";
            // A catalog named in the connection string takes precedence, and defaultDB is ignored
            // in that case.
            if (!string.IsNullOrEmpty(scsb.InitialCatalog))
                DefaultDB = scsb.InitialCatalog;
            else
            {
                // With no catalog in the connection string, DefaultDB ends up as the defaultDB
                // argument (possibly null), and the rebuilt connection string names that database
                // or an empty catalog.
                if (!string.IsNullOrEmpty(defaultDB))
                    scsb.InitialCatalog = defaultDB;
                DefaultDB = scsb.InitialCatalog;
                DefaultDB = defaultDB;
                scsb.InitialCatalog = defaultDB ?? string.Empty;
                this.StageConnectionString = scsb.ConnectionString;
                stageConnectionString = scsb.ToString();
            }
            // The stage builder gets the connection string as rebuilt above, so its tables are
            // created in the same database the other queries use.
            _stageBuilder = new StageBuilder(stageConnectionString, this.DefaultDB);
            // The deleted-record tracker is created only when key columns exist and this is not a
            // full resync; AddIDs and ProcessDeletedRecords do nothing without it.
            if (!string.IsNullOrEmpty(upsertColumns) && !fullsync)
                StageDeleted = new Stage.StageDeletedRecords(jobKey, stageConnectionString, upsertColumns, this.Strategy, _stageBuilder);
            // An empty job key leaves the stage table name null; Add then only records status and
            // history, and InitializeSTGTable creates nothing.
            STGTableName = !string.IsNullOrEmpty(jobKey) ? jobKey : null;
            // Delete propagation needs key columns, the caller's flag and a job key; for job key
            // "job1" the DEL name becomes "job1-DEL-" followed by 32 hex characters.
            if (!string.IsNullOrEmpty(upsertColumns) & propagateDeletes && STGTableName != null)
            {
                PropagateDeletes = true;
                STGDELGuid = System.Guid.NewGuid().ToString().Replace("-", "");
                STGDELTableName = !string.IsNullOrEmpty(jobKey) ? jobKey + "-DEL-" + STGDELGuid : null;
            }
            if (!string.IsNullOrEmpty(upsertColumns))
            {
                UpsertColumns = "";
                List<string> safeCols = new List<string>();
                // For "[Id], Region" this yields the trimmed names "[Id],Region" and the
                // bracket-free array {"Id","Region"}, with a lower-case copy of that array.
                foreach (var column in upsertColumns.Split(','))
                {
                    UpsertColumns += (UpsertColumns.Length == 0 ? "" : ",") + column.Trim();
                    safeCols.Add(column.Trim().Replace("[", "").Replace("]", ""));
                }
                SafeUpsertColumnsNoBracket = safeCols.ToArray();
                SafeUpsertColumnsNoBracketLowerCase = safeCols.Select(p => p.ToLower()).ToArray();
            }
            this.BatchCount = batchCount;
            STGSchemaName = "__enzo__stage__";
            string strSafeUpsertColumns = "";
            string strJoinTMPClause = "";
            // Only placeholder {1} is used, so the table name passed as {0} does not appear; the
            // key columns "Id" and "Region" give "A.[Id] = H.[Id] AND A.[Region] = H.[Region]".
            string tmpJoinPatern = "A.[{1}] = H.[{1}]";
            // The four tracking columns are always excluded; the key columns are added only when a
            // stage table name exists.
            List<string> excludeColumns = new List<string>();
            excludeColumns.Add("'" + ENZO_ROWCREATED_FIELD + "'");
            excludeColumns.Add("'" + ENZO_ROWUPDATED_FIELD + "'");
            excludeColumns.Add("'" + ENZO_HASH_FIELD + "'");
            excludeColumns.Add("'" + ENZO_IDCOLS_HASH_FIELD + "'");
            if (!string.IsNullOrEmpty(upsertColumns) && !string.IsNullOrEmpty(STGTableName))
            {
                // Names are added quoted but with any brackets kept, e.g. "'[Id]'" for the column
                // "[Id]".
                foreach (var column in upsertColumns.Split(','))
                    excludeColumns.Add("'" + column.Trim() + "'");

                foreach (var column in upsertColumns.Split(','))
                {
                    // Builds a bracketed, comma-separated list such as "[Id], [Region]", which
                    // ProcessDeletedRecords_OLD uses in its SELECT.
                    strSafeUpsertColumns += (strSafeUpsertColumns.Length == 0 ? "" : ", ") + "[" + column.Trim().Replace("[", "").Replace("]", "") + "]";
                }
                foreach (var column in upsertColumns.Split(','))
                {
                    strJoinTMPClause += (strJoinTMPClause.Length == 0 ? "" : " AND ") + string.Format(tmpJoinPatern, STGTableName, column.Trim().Replace("[", "").Replace("]", ""));
                }
                SafeUpsertColumns = strSafeUpsertColumns;
                JoinTMPClause = strJoinTMPClause;
            }
            // Produces a SQL-ready list of quoted names such as
            // "'__enzo_created','__enzo_updated',...".
            this.ColsExcludeStr = string.Join(",", excludeColumns.ToArray());
            this.UpsertColumns = string.IsNullOrEmpty(upsertColumns) ? null : upsertColumns;
            // The history table and its indexes must exist before AddHistory inserts into it,
            // which is why the constructor creates them.
            InitializeExecutionHistory();
        }

        /// <summary>
        /// Describes the history table as an in-memory DataTable and asks the stage builder to
        /// create it in the stage schema from that layout; the column lengths limit what AddHistory
        /// can store (lastError 255).
        /// </summary>
        private void InitializeExecutionHistory()
        {
            DataTable tmp = new DataTable();
            tmp.Columns.Add(new DataColumn("jobKey", typeof(string)) { MaxLength = 50 });
            tmp.Columns.Add(new DataColumn("executionId", typeof(string)) { MaxLength = 50 });
            tmp.Columns.Add(new DataColumn("id", typeof(string)) { MaxLength = 50 });
            tmp.Columns.Add("created", typeof(DateTime));
            tmp.Columns.Add(new DataColumn("path", typeof(string)) { MaxLength = 500 });
            tmp.Columns.Add("count", typeof(long));
            tmp.Columns.Add(new DataColumn("op", typeof(string)) { MaxLength = 20 });
            tmp.Columns.Add("elapsedSec", typeof(double));
            tmp.Columns.Add(new DataColumn("lastError", typeof(string)) { MaxLength = 255 });
            _stageBuilder.BuildSQLServerTableFromData(STGSchemaName + ".history", tmp, null, "");
            // Each index is created only if sys.indexes has no entry with that name, so this
            // script can run on every construction without failing on existing indexes.
            string sql = @$"
IF (NOT EXISTS( SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID('{STGSchemaName}.history') 
    AND name = 'IDX_JK_EXID'))
    CREATE INDEX IDX_JK_EXID ON {STGSchemaName}.[history]
        (jobKey, executionId) INCLUDE (id)
IF (NOT EXISTS( SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID('{STGSchemaName}.history') 
    AND name = 'IDX_EXID'))
    CREATE INDEX IDX_EXID ON {STGSchemaName}.[history]
        (executionId) INCLUDE (jobKey, id, created, path, count, op, lastError)

";
            _stageBuilder.ExecuteSQL(sql);
        }

        /// <summary>
        /// Builds a literal INSERT rather than a parameterised one, so every text value has its
        /// single quotes doubled (it's becomes it''s), and an empty execution id or error becomes
        /// SQL null.
        /// </summary>
        private void AddHistory(string id, string executionId, string path, long count, string op, double elapsedSec, string? error = null)
        {
            // Invariant culture keeps the decimal point as '.', so 1.5 seconds is not written as
            // 1,5 under cultures that use a comma.
            string strElapsedSec = elapsedSec.ToString(CultureInfo.InvariantCulture);
            string strexecID = string.IsNullOrEmpty(executionId) ? "null" : "'" + executionId.Replace("'", "''") + "'";
            string sql = "INSERT INTO " + STGSchemaName + ".history (";
            sql += "jobKey, executionId, id, created, path, count, op, elapsedSec, lastError";
            sql += ") VALUES (";
            // The error text is cut to 255 characters to match the lastError column; the timestamp
            // is current UTC time in a fixed format so SQL Server parses it the same way whatever
            // the culture.
            sql += "'" + JobKey?.Replace("'", "''") + "', " + strexecID + ", '" + id?.Replace("'", "''") + "', '" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff") + "', '" + path?.Replace("'", "''") + "', " + count.ToString() + ", '" + op?.Replace("'", "''") + "', " + strElapsedSec + ", " + (string.IsNullOrEmpty(error) ? "null" : ("'" + (error.Length > 255 ? error.Substring(0,255) : error).Replace("'", "''") + "'")) + ") ";
            _stageBuilder.ExecuteSQL(sql);
        }

        /// <summary>
        /// For DefaultDB "db" and job key "job1" this returns "[db].[__enzo__stage__].[job1]"; with
        /// noDatabase or no default database the database part is left out.
        /// </summary>
        private string GetStgTableName(bool noDatabase = false)
        {
            string result = "[" + STGSchemaName + "].[" + STGTableName + "]";
            if (!noDatabase && !string.IsNullOrEmpty(DefaultDB))
                result = "[" + DefaultDB + "]." + result;
            return result;
        }

        //get staged data from disk and create data table
        public DataTable this[string key]
        {
            // Reads a staged batch back from the file it was written to; it returns null when the
            // batch had no records or was never written to disk, and throws KeyNotFoundException
            // for an unknown key.
            get
            {
                DataTable result = null;
                if (TMPDataStores[key].RecordsAvailable > 0 && !string.IsNullOrEmpty(TMPDataStores[key].Path))
                {
                    result = StageDisk.LoadFromDisk(TMPDataStores[key].Path, true);
                }
                return result;
            }
        }

        public void Remove(string key)
        {
        }

        public void RemoveStateTable()
        {
        }

        /// <summary>
        /// Works only when delete propagation is on and a tracker exists; it returns early with no
        /// history or status entry if the stage table does not exist yet.
        /// </summary>
        public void ProcessDeletedRecords(string executionId, bool invertedLogic, CancellationToken token)
        {
            Stopwatch sw = new Stopwatch();
            string path = null;
            if (PropagateDeletes && StageDeleted != null)
            {
                sw.Start();
                try
                {
                    bool stgTableExists = _stageBuilder.TableExists(GetStgTableName(false));
                    if (!stgTableExists) return;//nothing else to do, thanks
                    // The tracker compares the stage table with the key hashes it collected
                    // through AddIDs; invertedLogic is passed through, and the result is the
                    // number of rows treated as deleted.
                    DeletedRecordCount = StageDeleted.Process(invertedLogic, token);
                    var deletedMatches = StageDeleted.AsDataTable(true);
                    // The deleted rows are read into a table before Cleanup runs, so the event and
                    // the disk file still get them afterwards.
                    StageDeleted.Cleanup();
                    if (PersistData && DeletedRecordCount > 0)
                    {
                        // The file name joins execution id, job key and the tracker's GUID, so
                        // each delete pass gets its own file.
                        path = StageDisk.PersistToDisk(deletedMatches, executionId + "_" + JobKey + "_" + StageDeleted.STGDELGuid, true);
                    }
                    sw.Stop();
                    AddHistory(StageDeleted.STGDELGuid, executionId, path, DeletedRecordCount, "delete", sw.Elapsed.TotalSeconds);
                    StgOperationStatus res = new StgOperationStatus() { Category = "delete", RecordsRead = 0, RecordsAvailable = DeletedRecordCount, Processed = false, ElapsedMapRecudeTime = sw.Elapsed, IsDeletedOp = true, Path = path, Key = STGDELGuid };
                    // The dictionary is locked because batches may be added from more than one
                    // thread; Add throws on a repeated key, so a second pass with the same tracker
                    // GUID fails here.
                    lock (TMPDataStores)
                    {
                        TMPDataStores.Add(StageDeleted.STGDELGuid, res);
                    }
                    try
                    {
                        if (this.OnDeletedDataReady != null)
                            this.OnDeletedDataReady(StageDeleted.STGDELGuid, DeletedRecordCount, deletedMatches);
                    }
                    catch
                    {
                    }
                }
                catch (Exception e)
                {
                    // The failure is also recorded as a status entry with Success false and in
                    // history with the message, and then it is rethrown so the caller still sees
                    // it.
                    StgOperationStatus res = new StgOperationStatus() { Category = "delete", RecordsRead = 0, RecordsAvailable = DeletedRecordCount, Processed = false, ElapsedMapRecudeTime = sw.Elapsed, Success = false, ErrorMessage = e.Message, IsDeletedOp = true, Key = STGDELGuid };
                    lock (TMPDataStores)
                    {
                        TMPDataStores.Add(StageDeleted.STGDELGuid, res);
                    }
                    AddHistory(StageDeleted.STGDELGuid, executionId, path, DeletedRecordCount, "delete", sw.Elapsed.TotalSeconds, e.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Finds deletions in memory: every stage row is checked against the hashes gathered by
        /// AddIDs_MEM, the matches are taken out of a full copy of the stage table, and the table
        /// is then truncated and reloaded with the remaining rows.
        /// </summary>
        public void ProcessDeletedRecords_OLD(string executionId, bool invertedLogic)
        {
            Stopwatch sw = new Stopwatch();
            string id = STGDELGuid;
            long D_RowCount = 0;
            string path = null;
            if (PropagateDeletes && _ID_HASH_ != null)
            {
                sw.Start();
                try
                {
                    // A StringCollection is used for the lookups; Contains searches it row by row,
                    // so each stage row is checked against the whole hash list.
                    StringCollection ids = new StringCollection();
                    ids.AddRange(_ID_HASH_);
                    DataTable deletedMatches = null;
                    bool stgTableExists = _stageBuilder.TableExists(GetStgTableName(false));
                    if (!stgTableExists) return;//nothing else to do, thanks
                    string selStgWid = "SELECT " + SafeUpsertColumns + ", " + ENZO_IDCOLS_HASH_FIELD + " FROM " + GetStgTableName(false);
                    string rejectOps = "SELECT * FROM " + GetStgTableName(false);

                    var tmp = _stageBuilder.GetDataTableFromSQL(selStgWid);
                    var rejected = _stageBuilder.GetDataTableFromSQL(rejectOps);
                    // A key on the hash column lets Rows.Find locate the full stage row to remove
                    // for each deleted match.
                    rejected.PrimaryKey = new DataColumn[] { rejected.Columns[ENZO_IDCOLS_HASH_FIELD] };
                    deletedMatches = tmp.Clone();
                    deletedMatches.PrimaryKey = null;
                    foreach (DataRow row in tmp.Rows)
                    {
                        bool idFound = ids.Contains((string)row[ENZO_IDCOLS_HASH_FIELD]);
                        // Normally a stage row whose key hash was not seen in the source is
                        // deleted; with invertedLogic a row whose hash was seen is deleted
                        // instead.
                        if ((!invertedLogic && !idFound) || (invertedLogic && idFound))
                        {
                            deletedMatches.Rows.Add(row.ItemArray);
                            rejected.Rows.Find(row[ENZO_IDCOLS_HASH_FIELD].ToString()).Delete();
                        }
                    }
                    D_RowCount = DeletedRecordCount = deletedMatches.Rows.Count;
                    ids = null;
                    // The stage table is truncated and rewritten only when at least one row was
                    // removed, so a pass with no deletions leaves it untouched.
                    if (D_RowCount > 0)
                    {
                        rejected.AcceptChanges();
                        rejected.PrimaryKey = null;
                        string clean = "TRUNCATE TABLE " + GetStgTableName(false);
                        _stageBuilder.ExecuteSQL(clean);
                        _stageBuilder.CopyData(rejected, GetStgTableName(false));
                    }
                    // The hash columns are dropped so the persisted file holds only key columns.
                    if (deletedMatches.Columns.Contains(ENZO_IDCOLS_HASH_FIELD))
                    {
                        deletedMatches.Columns.Remove(ENZO_IDCOLS_HASH_FIELD);
                    }
                    if (deletedMatches.Columns.Contains(ENZO_HASH_FIELD))
                    {
                        deletedMatches.Columns.Remove(ENZO_HASH_FIELD);
                    }
                    if (PersistData && deletedMatches.Rows.Count > 0)
                    {
                        path = StageDisk.PersistToDisk(deletedMatches, executionId + "_" + JobKey + "_" + id, true);
                    }
                    sw.Stop();
                    AddHistory(id, executionId, path, D_RowCount, "delete", sw.Elapsed.TotalSeconds);
                    StgOperationStatus res = new StgOperationStatus() { Category = "delete", RecordsRead = 0, RecordsAvailable = D_RowCount, Processed = false, ElapsedMapRecudeTime = sw.Elapsed, IsDeletedOp = true, Path = path, Key = STGDELGuid };
                    lock (TMPDataStores)
                    {
                        TMPDataStores.Add(id, res);
                    }
                    try
                    {
                        if (this.OnDeletedDataReady != null)
                            this.OnDeletedDataReady(id, D_RowCount, null);
                    }
                    catch
                    {
                    }
                }
                catch (Exception e)
                {
                    StgOperationStatus res = new StgOperationStatus() { Category = "delete", RecordsRead = 0, RecordsAvailable = D_RowCount, Processed = false, ElapsedMapRecudeTime = sw.Elapsed, Success = false, ErrorMessage = e.Message, IsDeletedOp = true, Key = STGDELGuid };
                    lock (TMPDataStores)
                    {
                        TMPDataStores.Add(id, res);
                    }
                    AddHistory(id, executionId, path, D_RowCount, "delete", sw.Elapsed.TotalSeconds, e.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Stages one batch: each row is hashed, compared with the cached stage table and marked
        /// added, modified or unchanged; the stage is then updated, changed rows may be written to
        /// disk, and history, status and events follow; it returns the new batch id.
        /// </summary>
        public string Add(DataTable sourceDataTable, FetchResult res, CancellationToken token)
        {
            string path = null;
            // The batch id is also used as executionId, so failure history rows carry the batch id
            // in their id column and the fetch's execution id beside it.
            string id = System.Guid.NewGuid().ToString().Replace("-", "");
            string executionId = id;
            long skippedRows = 0;
            Stopwatch sw = new Stopwatch();
            sw.Start();
            try
            {
                if (!string.IsNullOrEmpty(STGTableName))
                {
                    string destinationTable = STGTableName;
                    DataTable clonedStructure = new DataTable();
                    try
                    {

                        // Add throws if the columns are already present, for example when
                        // AddIDs_MEM added them to the same table first; that case is reported as
                        // ERR-STG-004.
                        sourceDataTable.Columns.Add(new DataColumn(ENZO_HASH_FIELD) { MaxLength = 128, ReadOnly = false });
                        sourceDataTable.Columns.Add(new DataColumn(ENZO_IDCOLS_HASH_FIELD) { MaxLength = 128, ReadOnly = false });
                    }
                    catch (Exception e)
                    {
                        string error = string.Format("ERR-STG-004: Failed to calculate HASH (UPSERT) destination table '{0}': " + e.Message, id);
                        throw new Exception(error);
                    }
                    DateTime utcNow = DateTime.UtcNow;
                    bool upsertMode = false;
                    // Without key columns there is nothing to compare against the stage, so every
                    // row is treated as new.
                    if (UpsertColumns != null)
                    {
                        SqlDataAdapter localAdapter = null;
                        try
                        {
                            //check Form cache for STG TABLE
                            lock (this)
                            {
                                if (STGTable == null)
                                {
                                    string fullTableName = "[" + STGSchemaName + "].[" + STGTableName + "]";
                                    string selStgWid = "SELECT * FROM " + fullTableName;
                                    localAdapter = new SqlDataAdapter(selStgWid, StageConnectionString);
                                    STGTable = new DataTable();
                                    localAdapter.Fill(STGTable);
                                    STGTable.PrimaryKey = new DataColumn[] { STGTable.Columns[ENZO_IDCOLS_HASH_FIELD] };
                                }
                            }
                            // SELECT TOP 0 gets only the stage table's column layout, which
                            // becomes the empty buffer for rows to bulk insert.
                            using (SqlDataAdapter localAdapter2 = new SqlDataAdapter("SELECT TOP 0 * FROM " + GetStgTableName(false), StageConnectionString))
                            {
                                localAdapter2.Fill(clonedStructure);
                            }

                            foreach (DataRow row in sourceDataTable.Rows)
                            {
                                // Cancelling returns null without removing the hash columns or
                                // recording history or status for this batch.
                                if (token.IsCancellationRequested) return null;
                                string filter = "";
                                string hashValue = StageHash.CalculateHash(row, UpsertColumns, false);
                                row[ENZO_IDCOLS_HASH_FIELD] = hashValue;
                                row[ENZO_HASH_FIELD] = StageHash.CalculateHash(row, ENZO_IDCOLS_HASH_FIELD + "," + ENZO_HASH_FIELD, true);
                                // AcceptChanges resets the row to Unchanged after the hash columns
                                // are written, so only the SetModified or SetAdded calls below
                                // decide what GetChanges later returns.
                                row.AcceptChanges();
                                filter = ENZO_IDCOLS_HASH_FIELD + " = '" + hashValue + "'";
                                // Found means the key already exists in the stage; a matching
                                // content hash means the row is skipped and counted in
                                // skippedRows.
                                DataRow tmpMemDataTableResult = STGTable.Rows.Find(hashValue);
                                if (tmpMemDataTableResult != null) //exists will need UPDATE OP
                                {
                                    if (tmpMemDataTableResult[ENZO_HASH_FIELD].ToString() == row[ENZO_HASH_FIELD].ToString())
                                    {
                                        //Do nothing, record already fits state
                                        skippedRows++;
                                    }
                                    else
                                    {
                                        // The cached stage row is changed in memory; its Modified
                                        // state is what makes the loop below write an UPDATE for
                                        // it.
                                        row.SetModified();
                                        tmpMemDataTableResult[ENZO_HASH_FIELD] = row[ENZO_HASH_FIELD].ToString();
                                        tmpMemDataTableResult[ENZO_ROWUPDATED_FIELD] = utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                        if (upsertMode)
                                        {
                                            row[ENZO_ROWUPDATED_FIELD_DEFAULT] = utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                        }
                                    }
                                }
                                else
                                {
                                    row.SetAdded();
                                    if (upsertMode)
                                    {
                                        row[ENZO_ROWCREATED_FIELD_DEFAULT] = utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                        row[ENZO_ROWUPDATED_FIELD_DEFAULT] = utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                    }
                                    List<object> tmpInsertRow = new List<object>();
                                    // Under the Window strategy no key values are added, so the
                                    // inserted stage row holds only the tracking values below.
                                    if (Strategy != SyncStrategy.Window)
                                    {
                                        //Window processing only adds a new row to Stage
                                        //no stage persistence is required for following rows
                                        if (SafeUpsertColumnsNoBracket != null)
                                        {
                                            foreach (string colName in SafeUpsertColumnsNoBracket)
                                            {
                                                tmpInsertRow.Add(row[colName]);
                                            }
                                        }
                                    }
                                    // Values are positional, so they must line up with the column
                                    // order from the SELECT TOP 0: key columns, key hash, created,
                                    // updated, row hash, then status.
                                    tmpInsertRow.AddRange(new object[] { hashValue, utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff"), utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff"), row[ENZO_HASH_FIELD].ToString(), "inserted" });
                                    clonedStructure.Rows.Add(tmpInsertRow.ToArray());
                                }
                            }
                            StringBuilder sql = new StringBuilder();
                            int processedRows = 0;
                            // UPDATE statements are joined and sent every BatchCount rows; with
                            // BatchCount 1000 and 2500 changed rows, two batches go out in the
                            // loop and the last 500 right after it.
                            foreach (DataRow row in STGTable.Rows)
                            {
                                if (row.RowState == DataRowState.Modified)//only update operation will be stored in memory
                                {
                                    processedRows++;
                                    sql.Append("UPDATE " + GetStgTableName(false) + " SET " + ENZO_ROWUPDATED_FIELD + " = '" + utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff") + "', " + ENZO_HASH_FIELD + " = '" + row[ENZO_HASH_FIELD]?.ToString() + "', " + ENZO_STATUS_FIELD + " = 'updated' WHERE " + ENZO_IDCOLS_HASH_FIELD + " = '" + row[ENZO_IDCOLS_HASH_FIELD]?.ToString() + "'" + Environment.NewLine);
                                    if (processedRows == BatchCount)
                                    {
                                        _stageBuilder.ExecuteSQL(sql.ToString());
                                        processedRows = 0;
                                        sql = new StringBuilder();
                                    }
                                }
                            }
                            //NOTE: handle cases where there are several unchanged rows
                            // when compared with staging (STATE) table
                            //assume there are 30 rows already staged and the next 30 rows
                            // are either unchanged or excluded (ex. NULL)
                            //in that case neither bulk insert (no more records to insert/save)
                            //nor executing update filters (due to unchanged or encounterd records)
                            // and process might hung
                            if (processedRows > 0)
                                _stageBuilder.ExecuteSQL(sql.ToString());
                            if (clonedStructure.Rows.Count > 0)
                            {
                                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(StageConnectionString))
                                {
                                    bulkCopy.BatchSize = this.BatchCount;
                                    // The destination has no database name, so the rows go to the
                                    // database named in the stage connection string.
                                    bulkCopy.DestinationTableName = STGSchemaName + ".[" + STGTableName + "]";
                                    bulkCopy.WriteToServer(clonedStructure);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure while loading, comparing or saving the stage is rethrown
                            // with its base message under ERR-STG-005.
                            string error = string.Format("ERR-STG-005: Failed to SAVE STG records '{0}': " + e.GetBaseException().Message, destinationTable);
                            throw new Exception(error);
                        }
                    }
                    else
                    {
                        // Without key columns, every Unchanged row is set to Added so all rows
                        // count as new and are persisted.
                        foreach (DataRow row in sourceDataTable.Rows)
                        {
                            if (upsertMode)
                            {
                                row[ENZO_ROWCREATED_FIELD_DEFAULT] = utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                row[ENZO_ROWUPDATED_FIELD_DEFAULT] = utcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
                            }
                            if (row.RowState == DataRowState.Unchanged)
                                row.SetAdded();
                            continue;
                        }
                        if (token.IsCancellationRequested) return null;
                    }

                    try
                    {
                        // The hash columns are removed before persisting, so the disk file holds
                        // only the source columns.
                        sourceDataTable.Columns.Remove(ENZO_HASH_FIELD);
                        sourceDataTable.Columns.Remove(ENZO_IDCOLS_HASH_FIELD);
                    }
                    catch (Exception e)
                    {
                        string error = string.Format("ERR-STG-007: Failed to drop tracking fields from TMP (UPSERT) table '{0}': " + e.Message, id);
                        throw new Exception(error);
                    }

                    //persist to disk only if procedure above completed successfully
                    if (PersistData)
                    {
                        DataTable tmptable2 = sourceDataTable.Clone();
                        // Only modified and added rows are copied to the file; unchanged rows are
                        // left out, and if every row was unchanged no file is written.
                        DataTable changedRecords = sourceDataTable.GetChanges(DataRowState.Modified);
                        DataTable addedRecords = sourceDataTable.GetChanges(DataRowState.Added);
                        if (changedRecords != null) //is null if no data is available
                        {
                            foreach (DataRow dr in changedRecords.Rows)
                            {
                                tmptable2.Rows.Add(dr.ItemArray);
                            }
                        }
                        if (addedRecords != null) //is null if no data is available
                        {
                            foreach (DataRow dr in addedRecords.Rows)
                            {
                                tmptable2.Rows.Add(dr.ItemArray);
                            }
                        }
                        // RejectChanges turns the source table's row states back, and added rows
                        // are removed from it.
                        sourceDataTable.RejectChanges();
                        if (tmptable2.Rows.Count > 0) //if not only unchanged records came through
                        {
                            path = StageDisk.PersistToDisk(tmptable2, res.ExecutionId + "_" + JobKey + "_" + id, true);
                        }
                    }
                    // The recorded count is rows read minus rows skipped, e.g. 100 read with 40
                    // unchanged gives 60.
                    AddHistory(id, res.ExecutionId, path, res.Count - skippedRows, "upsert", res.Duration.TotalSeconds);
                }
                sw.Stop();
                lock (TMPDataStores)
                {
                    TMPDataStores.Add(id, new StgOperationStatus() { Category = "upsert", ElapsedMapRecudeTime = sw.Elapsed, ElapsedReadTime = res.Duration, RecordsRead = res.Count, RecordsAvailable = res.Count - skippedRows, Path = path, Key = id});
                }
                try
                {
                    // With CDC the batch just written is loaded back through the indexer and
                    // passed to the CDC processing, which raises the events itself; this needs the
                    // batch on disk, otherwise the indexer gives null.
                    if (Strategy == SyncStrategy.CDC)
                    {
                        int dat;
                        Stopwatch sw2 = new Stopwatch();
                        sw2.Start();
                        try
                        {
                            dat = ProcessCDCStream(id, this[id], this.OnUpsertDataReady, this.OnDeletedDataReady);
                        }
                        catch (Exception ex)
                        {
                            // The error message is kept in the status entry before the exception
                            // is rethrown, so the package can report it.
                            TMPDataStores[id].ErrorMessage = ex.Message;
                            throw;
                        }
                        sw2.Stop();
                        TMPDataStores[id].ElapsedProcessedTime = sw2.Elapsed;
                        TMPDataStores[id].Success = true;
                        TMPDataStores[id].RecordsProcessed = dat;
                    }
                    else
                    {
                        // Outside CDC the event receives the batch id and the rows read (not rows
                        // available) and no data table.
                        if (this.OnUpsertDataReady != null)
                            this.OnUpsertDataReady(id, res.Count, null);
                    }
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                // History is written with the error and the exception is rethrown; status entries
                // added earlier in the call remain in TMPDataStores.
                AddHistory(executionId, res.ExecutionId, path, res.Count - skippedRows, "upsert", res.Duration.TotalSeconds, e.GetBaseException().Message);
                throw;
            }
            finally
            {

                sourceDataTable = null;
                Debug.WriteLine("** Memory before GC.Collect():   {0:N0}", GC.GetTotalMemory(false));
                // Forces a full collection after every batch so the large tables from this call
                // are freed before the next batch.
                GC.Collect();
                Debug.WriteLine("** END ** Memory (after GC.Collect()):   {0:N0}", GC.GetTotalMemory(true));
            }
            return id;
        }

        //Does same as Add, but only adds data to memory 
        //useful result in memory for analysis before processing 
        public void AddIDs_MEM(DataTable sourceDataTable, CancellationToken token)
        {
            string id = System.Guid.NewGuid().ToString().Replace("-", "");
            if (STGDELTableName != null && !string.IsNullOrEmpty(UpsertColumns))
            {
                bool columnsAdded = false;
                try
                {
                    // Hashes are computed only when this method adds the columns; if the table
                    // already has them, their existing values are used as they are.
                    if (!sourceDataTable.Columns.Contains(ENZO_HASH_FIELD))
                    {
                        columnsAdded = true;
                        sourceDataTable.Columns.Add(new DataColumn(ENZO_HASH_FIELD) { MaxLength = 128, ReadOnly = false });
                        sourceDataTable.Columns.Add(new DataColumn(ENZO_IDCOLS_HASH_FIELD) { MaxLength = 128, ReadOnly = false });
                    }
                }
                catch (Exception e)
                {
                    string error = string.Format("ERR-STG-010: Failed to add HASH (AddIds) columns: " + e.Message);
                    throw new Exception(error);
                }
                if (columnsAdded)
                {
                    foreach (DataRow row in sourceDataTable.Rows)
                    {
                        if (token.IsCancellationRequested) return;
                        string hashValue = StageHash.CalculateHash(row, UpsertColumns, false);
                        row[ENZO_IDCOLS_HASH_FIELD] = hashValue;
                        row[ENZO_HASH_FIELD] = StageHash.CalculateHash(row, ENZO_IDCOLS_HASH_FIELD + "," + ENZO_HASH_FIELD, true);
                        row.AcceptChanges();
                    }
                }
                // The query runs more than once below (Count twice and ToArray once), so every
                // key-hash value is read again each time.
                var ids = sourceDataTable.AsEnumerable().Select(data => data[this.ENZO_IDCOLS_HASH_FIELD].ToString());
                if (_ID_HASH_ == null) _ID_HASH_ = new string[0];
                int len = _ID_HASH_.Length;
                // The array grows to hold the old and new hashes, e.g. 3 existing plus 5 new gives
                // 8, with the new ones copied in from index 3.
                Array.Resize(ref _ID_HASH_, len + ids.Count());
                Array.Copy(ids.ToArray(), 0, _ID_HASH_, len, ids.Count());
            }
        }

        public void AddIDs(DataTable sourceDataTable, CancellationToken token)
        {
            string id = System.Guid.NewGuid().ToString().Replace("-", "");
            // Keys are passed on to the delete tracker only during incremental runs with delete
            // propagation; the returned count is not used.
            if (StageDeleted != null && !ResyncData && this.PropagateDeletes)
            {
                long res = StageDeleted.Add(sourceDataTable, token);
            }
        }

        /// <summary>
        /// Builds the package file only when createPackage is set and there is at least one
        /// available record or CreateEmptyFiles is on; it returns the result of CreateFile, or null
        /// when no package is made.
        /// </summary>
        public string FinalizeStaging(string executionId, bool removeTmpFiles = false, bool createPackage = false, string fileOut = null, string encKeyFile = null, DataTable detailedSchema = null, string sourceObject = null)
        {
            string result = null;
            if (createPackage && TMPDataStores != null)
            {
                if (TMPDataStores.Sum(p => p.Value.RecordsAvailable) > 0 || CreateEmptyFiles)
                {
                    // A detailed schema is taken to be a table with one row per column, filtered
                    // by columnname; without one the structure is copied from the first upsert
                    // batch's data on disk.
                    DataTable tmpTable = detailedSchema;
                    bool metaSchemaCreated = false;
                    // With neither a detailed schema nor any upsert batch, tmpTable stays null,
                    // the internal-column step below is skipped and CreateFile gets null for the
                    // schema.
                    if (tmpTable == null && TMPDataStores.Where(p => !p.Value.IsDeletedOp).Count() > 0)
                    {
                        tmpTable = this[TMPDataStores.Where(p => !p.Value.IsDeletedOp).First().Key]?.Clone();
                        metaSchemaCreated = true;
                    }
                    try
                    {
                        // CDC internal columns are left out of the package schema, as rows of the
                        // detailed schema or as columns of the cloned structure; errors in this
                        // step are ignored.
                        if (tmpTable != null && this.CDCSettings != null && this.CDCSettings.InternalCols != null)
                        {
                            foreach (string col in this.CDCSettings.InternalCols)
                            {
                                if (!metaSchemaCreated)
                                {
                                    if (tmpTable.Select("columnname='" + col + "'").Count() == 1)
                                    {
                                        tmpTable.Rows.Remove(tmpTable.Select("columnname='" + col + "'")[0]);
                                    }
                                }
                                else if (tmpTable.Columns.Contains(col))
                                {
                                    tmpTable.Columns.Remove(col);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    result = SyncFileManager.CreateFile(JobKey, executionId, ResyncData, UpsertColumns, this.Strategy, TMPDataStores, encKeyFile, fileOut, tmpTable, sourceObject, this.CDCSettings);
                }
            }
            // Deleting files is separate from building the package, so it also runs when no
            // package was made; each entry's Path is set to empty so the indexer no longer reads
            // it.
            if (removeTmpFiles && TMPDataStores != null)
            {
                foreach (var item in TMPDataStores)
                {
                    if (item.Value.Path != null && File.Exists(item.Value.Path))
                    {
                        try
                        {
                            File.Delete(item.Value.Path);
                        }
                        catch
                        {
                            //don't care, will happen later when job scheduler wipe older TMP files
                        }
                        item.Value.Path = "";
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the stage table if it is missing; with initializeRecords the status column of
        /// every stage row is set to null before the run.
        /// </summary>
        public void InitializeSTGTable(DataTable sourceDataTable, bool initializeRecords = false)
        {
            if (!string.IsNullOrEmpty(STGTableName))
            {
                try
                {
                    // Loading hashes is asked for only when records are initialised during a full
                    // resync.
                    bool doLoadHash = initializeRecords && ResyncData;
                    // A new builder with no default database is used here, unlike the shared
                    // builder made in the constructor.
                    string destination = new StageBuilder(StageConnectionString, null).BuildSTGTableIfNotExists(sourceDataTable, STGTableName, UpsertColumns, doLoadHash); ;
                    if (initializeRecords)
                    {
                        string execSql = "UPDATE " + destination + " SET " + ENZO_STATUS_FIELD + "=null";
                        using (var conn = new SqlConnection(StageConnectionString))
                        {
                            if (conn.State == ConnectionState.Closed) conn.Open();
                            SqlCommand myCommand = new SqlCommand(execSql, conn);
                            // The timeout is 600 seconds because this UPDATE touches every row of
                            // a possibly large stage table.
                            myCommand.CommandTimeout = 600;
                            myCommand.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure while creating or resetting the table is rethrown under
                    // ERR-STG-009 with the stage table name and the base message.
                    string error = string.Format("ERR-STG-009: Failed to create or initialize State (STG) / DEL tables '{0}': " + e.GetBaseException().Message, STGTableName);
                    throw new Exception(error);
                }
            }
        }

    }
}
