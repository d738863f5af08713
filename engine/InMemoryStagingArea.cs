/*
 * Holds each fetched source batch under a generated key, either in memory or on disk through
 * StageDisk, or reads batches back from a package file, and passes them to the upsert and delete
 * subscribers. Add copies the table, records its counts in TMPDataStores and then, under the CDC
 * strategy, streams it through ProcessCDCStream at once. Under other strategies it only raises
 * OnUpsertDataReady with a null table, and the subscriber reads the rows through the indexer.
 * ApplyChanges replays the stored operations. FinalizeStaging can write all stores into a package
 * and delete staged disk files. The package constructor rebuilds only the store summaries, and
 * rows are read from the file per key.
 */
using BriteVio.SyncFile;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using Encoding = System.Text.Encoding;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Sources.Engines.CDC;

namespace ZALBEFEN.DataSync
{
    public class InMemoryStagingArea : BaseStagingArea, IStagingArea
    {
        #region [ Events ]
        /// <summary>
        /// Handlers get a key, a row count and a table. The table is null outside the CDC path, so
        /// handlers must then load the rows through this[key].
        /// </summary>
        public event StageDataAvailableDelegate OnUpsertDataReady;
        /// <summary>
        /// ProcessCDCStream passes a table with the delete run's rows, while AddInternal with
        /// isDeleted and ApplyChanges pass null.
        /// </summary>
        public event StageDataDeleteReadyDelegate OnDeletedDataReady;
        #endregion
        #region [ Properties ]
        private string StageConnectionString { get; set; }
        private string DefaultDB { get; set; }
        private string STGTableName { get; set; }
        public string UpsertColumns { get; private set; }
        private int BatchCount { get; set; }
        public bool PersistData { get; private set; }
        public string SafeUpsertColumns { get; private set; }
        public string JoinTMPClause { get; private set; }
        public string ColsExcludeStr { get; private set; }
        public long DeletedRecordCount { get; private set; }
        public bool PropagateDeletes { get; }
        public ZALBEFEN.DataSync.Stage.StageDeletedRecords StageDeleted { get; private set; }
        public bool ResyncData { get; private set; }
        public string JobKey { get; private set; }
        /// <summary>
        /// One status entry per staged key, added in AddInternal or restored from a package; it is
        /// also the object AddInternal locks on.
        /// </summary>
        public Dictionary<string, StgOperationStatus> TMPDataStores { get; private set; }
        /// <summary>
        /// Holds the copied table per key only when PersistData is false; for persisted or package
        /// data the values are null, so rows must be read through the indexer.
        /// </summary>
        public Dictionary<string, DataTable> TMPDataTables { get; private set; }
        private SyncStrategy SyncStrategy { get; set; }
        /// <summary>
        /// With CDC settings this is the running total kept by ProcessCDCStream, which splits
        /// batches into upsert and delete runs. Without them it sums RecordsAvailable over
        /// non-delete stores, e.g. upsert stores of 100 and 50 rows plus a delete store of 20 give
        /// 150.
        /// </summary>
        public long UpsertCount {
            get {
                if (TMPDataStores == null) return 0;
                if (CDCSettings != null) // for non CDC loads, count is result of documentation on the processes.
                {
                    return _upsertCount;
                }
                return TMPDataStores.Values.Where(p => !p.IsDeletedOp).Sum(p => p.RecordsAvailable);
                    }
        }
        /// <summary>
        /// Mirror of UpsertCount: in the example there, without CDC settings, this returns 20.
        /// </summary>
        public long DeleteCount {
            get
            {
                if (TMPDataStores == null) return 0;
                if (CDCSettings != null) // for non CDC loads, count is result of documentation on the processes.
                {
                    return _deleteCount;
                }
                return TMPDataStores.Values.Where(p => p.IsDeletedOp).Sum(p => p.RecordsAvailable);
            }
        }

        /// <summary>
        /// Set only by the package constructor. When not null, the indexer reads each key from
        /// _packageFile with the stored key file and password instead of from memory or disk.
        /// </summary>
        BriteVio.SyncFile.CDCPackage_V1a _package = null;
        string _packageFile = null;
        string _encKeyFile = null;
        string _pwd = null;
        #endregion
        #region [ Constructors ]
        /// <summary>
        /// Builds an empty staging area; cdc settings switch the strategy from Standard to CDC.
        /// </summary>
        public InMemoryStagingArea(            
            string upsertColumns = null, bool persistData = false,
            string jobKey = null, bool forceResync = false, CDCSourceSettings cdc=null)
        {
            // forceResync later suppresses the non-CDC delete event in ApplyChanges and is passed
            // to the package writer.
            ResyncData = forceResync;
            JobKey = jobKey;
            TMPDataStores = new Dictionary<string, StgOperationStatus>(); 
            TMPDataTables = new Dictionary<string, DataTable>();
            PersistData = persistData;
            UpsertColumns = string.IsNullOrEmpty(upsertColumns) ? null : upsertColumns;
            CDCSettings = cdc;
            SyncStrategy = cdc == null ? ZALBEFEN.DataSync.SyncStrategy.Standard : ZALBEFEN.DataSync.SyncStrategy.CDC;
            // In joinClause only {1}, the cleaned column name, appears, so upsert columns Id,Code
            // give A.[Id] = H.[Id] AND A.[Code] = H.[Code].
            string cols = "", tCols = "", joinClause = "A.[{1}] = H.[{1}]";
            var excludeCols = new List<string>();
            excludeCols.Add("'__alravio_created'"); excludeCols.Add("'__alravio_updated'"); excludeCols.Add("'__alravio_hashbytes'");
            // Runs only when both upsert columns and STGTableName are set; otherwise
            // SafeUpsertColumns and JoinTMPClause stay null and only the three metadata names are
            // excluded.
            if (!string.IsNullOrEmpty(upsertColumns) && !string.IsNullOrEmpty(STGTableName))
            {
                foreach (var u in upsertColumns.Split(',')) excludeCols.Add("'" + u.Trim() + "'");
                foreach (var c in upsertColumns.Split(','))
                {
                    // Brackets are stripped and then added back, so " [Id],Code" becomes "[Id],
                    // [Code]".
                    cols = cols + (cols.Length == 0 ? "" : ", ") + "[" + c.Trim().Replace("[", "").Replace("]", "") + "]";
                }
                foreach (var c in upsertColumns.Split(','))
                {
                    tCols = tCols + (tCols.Length == 0 ? "" : " AND ") + string.Format(joinClause, STGTableName, c.Trim().Replace("[", "").Replace("]", ""));
                }
                SafeUpsertColumns = cols;
                JoinTMPClause = tCols;
            }
            // Quoted, comma-separated names, for example
            // '__alravio_created','__alravio_updated','__alravio_hashbytes' when no upsert
            // columns are added.
            ColsExcludeStr = string.Join(",", excludeCols.ToArray());
            UpsertColumns = upsertColumns;
        }

        /// <summary>
        /// Restores state from a package file. The key file and password are kept because the
        /// indexer reopens the file for every key it reads.
        /// </summary>
        public InMemoryStagingArea(string packageFile, string encKeyFile = null, string pwd = null)
        {
            _package = SyncFileManager.LoadFile(packageFile, encKeyFile, pwd); //restore most all fields that are possible - clone state
            _packageFile = packageFile; _pwd = pwd; _encKeyFile = encKeyFile;
            TMPDataStores = new Dictionary<string, StgOperationStatus>();
            TMPDataTables = new Dictionary<string, DataTable>();
            UpsertColumns = _package.UpsertColumns;
            ResyncData = _package.FullSync;
            CDCSettings = _package.CDCSettings;
            // The strategy text is matched case-insensitively, with "full" checked before "cdc";
            // any other text means Standard.
            SyncStrategy = _package.Strategy.ToLower().Contains("full") ? ZALBEFEN.DataSync.SyncStrategy.Full : _package.Strategy.ToLower().Contains("cdc") ? ZALBEFEN.DataSync.SyncStrategy.CDC : ZALBEFEN.DataSync.SyncStrategy.Standard;
            for (int idx = 0; idx < _package.Operations.Length; idx++)
            {
                BriteVio.SyncFile.StgOperationStatusSummary_V1a stg = _package.Operations[idx];
                var key = stg.Key;
                // Null placeholders keep the keys present; rows for each key are later loaded from
                // the package by the indexer.
                TMPDataTables.Add(key, null);
                TMPDataStores.Add(key, new StgOperationStatus() {
                    Key = key,  RecordsAvailable = stg.RecordsAvailable, IsDeletedOp = stg.IsDeletedOp, Category = stg.Category
                });
            }
            // Content is cleared once the operation summaries are copied, and the indexer reloads
            // each key from the file.
            _package.Content = null; //clear these
        }
        #endregion
        

        #region [ Methods ]
        public void ProcessDeletedRecords(string executionId,bool invertedLogic,CancellationToken token) { }
        #region [ Accessors ]
        public BriteVio.SyncFile.CDCPackage_V1a Package => _package;

        /// <summary>
        /// Returns a key's rows from one of three places: the disk file when PersistData is set,
        /// the in-memory dictionary otherwise, or the package file when one was loaded. In the
        /// first two cases an unknown key throws KeyNotFoundException.
        /// </summary>
        public DataTable this[string key]
        {
            get
            {
                DataTable retDT = null;
                if (_package == null) //if the package does not exist
                {
                    if (PersistData)
                    {
                        // Path is the file written by PersistToDisk in AddInternal.
                        var file = TMPDataStores[key].Path;
                        retDT = DataSync.Stage.StageDisk.LoadFromDisk(file, true);
                    }
                    else
                    {
                        retDT = TMPDataTables[key];
                    }
                    return retDT;
                }
                else
                {
                    // Package data for a key is GZip-compressed DataTable XML. An empty byte array
                    // returns null rather than an empty table.
                    var bytes = SyncFileManager.LoadData(_packageFile, key, _encKeyFile, _pwd);
                    if (bytes.Length != 0)
                    {
                        using (MemoryStream ms = new MemoryStream(bytes))
                        {
                            Stream zipStream = new GZipStream(ms, CompressionMode.Decompress);

                            retDT = new DataTable();
                            retDT.ReadXml(zipStream);
                            zipStream.Close();
                        }
                    }
                    return retDT;
                }
            }
        }
        #endregion
        #region [ Stage ]
        /// <summary>
        /// Replays every upsert store once all batches are staged. CDC stores go through
        /// ProcessCDCStream with their table, and other stores raise OnUpsertDataReady with a null
        /// table. A CDC failure stores its message on that store and rethrows, which stops the
        /// loop.
        /// </summary>
        public void ApplyChanges()
        {
            if (TMPDataStores == null) return;
            foreach(var op in TMPDataStores.Values)
            {
                if (!op.IsDeletedOp)
                {
                    if (SyncStrategy == ZALBEFEN.DataSync.SyncStrategy.CDC)
                    {
                        int rowsProcessed = 0;
                        var stopWatch = new Stopwatch(); stopWatch.Start();

                        try { rowsProcessed = ProcessCDCStream(op.Key, this[op.Key], OnUpsertDataReady, OnDeletedDataReady); }
                        catch (Exception ex)
                        {
                            TMPDataStores[op.Key].ErrorMessage = ex.Message;
                            throw;
                        }
                        stopWatch.Stop();
                        TMPDataStores[op.Key].ElapsedProcessedTime = stopWatch.Elapsed;
                        TMPDataStores[op.Key].Success = true;
                        TMPDataStores[op.Key].RecordsProcessed = rowsProcessed;
                    }
                    else
                    { OnUpsertDataReady?.Invoke(op.Key, op.RecordsAvailable, null); }
                }
            }
            // Without CDC and without resync, only the first delete store is reported, with its
            // key and count and no table.
            if (CDCSettings==null && !ResyncData) {
                var op = TMPDataStores.Values.FirstOrDefault(p => p.IsDeletedOp);
                if (op != null) OnDeletedDataReady?.Invoke(op.Key, op.RecordsAvailable, null);
            }
        }
        /// <summary>
        /// Finalize the staging operation - write the CDC staging file to disk.
        /// Remove any remaining operational files and tables - if not writing data for load.
        /// If writing data for load we can then do a partial-load of data in isolation of all other resources needed.
        /// </summary>
        /// <param name="removeTmpFiles"></param>
        public string FinalizeStaging(string executionId, bool removeTmpFiles = false, bool createPackage = false, string fileOut = null, string encKeyFile = null, System.Data.DataTable detailedSchema = null, string sourceObject = null)
        {
            //createPackage: false for Cloud Installations; true for Local bulkships & FTP bulkships
            string ret = null;
            // A package is written only when asked for and when at least one store holds rows.
            if (createPackage && TMPDataStores !=null)
            {
                if (TMPDataStores.Sum(p => p.Value.RecordsAvailable) > 0)
                {
                    DataTable dt = detailedSchema;
                    bool isCloned = false;
                    // Without a detailed schema, the first upsert store's table is cloned for its
                    // structure. With no upsert stores, dt stays null.
                    if (dt == null && TMPDataStores.Count(p => !p.Value.IsDeletedOp) > 0)
                    {
                        dt = this[TMPDataStores.First(p => !p.Value.IsDeletedOp).Key]?.Clone();
                        isCloned = true;
                    }
                    try
                    {
                        // Internal CDC columns are kept out of the package schema. A detailed
                        // schema lists columns as rows with a columnname field, so matching rows
                        // are removed, while a cloned table has the columns themselves dropped.
                        // Errors here are ignored and the package is still written.
                        if (dt != null && CDCSettings != null && CDCSettings.InternalCols != null)
                        {
                            foreach (var metaCol in CDCSettings.InternalCols)
                                if (!isCloned)
                                {
                                    // A row is removed only when exactly one row matches the
                                    // column name.
                                    if (dt.Select("columnname='" + metaCol + "'").Count() == 1)
                                    {
                                        dt.Rows.Remove(dt.Select("columnname='" + metaCol + "'")[0]);
                                    }
                                }
                                else if (dt.Columns.Contains(metaCol)) dt.Columns.Remove(metaCol);
                        }
                            
                    }
                    catch { }

                    ret = SyncFileManager.CreateFile(JobKey, executionId, ResyncData, 
                        UpsertColumns, SyncStrategy, TMPDataStores,
                        encKeyFile,
                        fileOut, dt, sourceObject, CDCSettings);
                }

                
            }
            

            // After each delete attempt, including one that fails, Path is blanked, so a later
            // call skips that store.
            if (removeTmpFiles && TMPDataStores!=null)
            {
                foreach (KeyValuePair <string, StgOperationStatus> KVP in TMPDataStores)
                {
                    if (KVP.Value.Path!=null && System.IO.File.Exists(KVP.Value.Path))
                    {
                        try { System.IO.File.Delete(KVP.Value.Path); } catch { }
                        KVP.Value.Path = "";
                    }
                }
            }
            // CreateFile's result, or null when no package was written.
            return ret;
        }
        public void AddIDs(DataTable sourceDataTable,CancellationToken token)
        {
            //used when the inline dedupe merge or a pure deletes scenario based on identification of IDs to remove from a delete stream.
        }
        public void InitializeSTGTable(DataTable sourceTable, bool initializeRecords) { }
        public void RemoveStateTable() { }
        /// <summary>
        /// Removes only the in-memory table; the status entry stays, so the counts still include
        /// it.
        /// </summary>
        public void Remove(string key) { TMPDataTables.Remove(key); }
        #endregion
        #region [ Provider ]
        /// <summary>
        /// Stages a fetched batch as an upsert; the result's ExecutionId prefixes the disk file
        /// name when data is persisted.
        /// </summary>
        public string Add(DataTable sourceDataTable, FetchResult res, System.Threading.CancellationToken token)
        {
            return AddInternal(sourceDataTable, res.ExecutionId, token, false);
        }
        internal string AddInternal(DataTable sourceDataTable, string executionId, CancellationToken token, bool isDeleted)
        {
            // A GUID without dashes gives each batch a unique key, used in both dictionaries and
            // in the file name executionId_key.
            string key = Guid.NewGuid().ToString().Replace("-","");
            // The caller's table is copied with its rows, so later changes to it do not alter the
            // staged batch.
            var table2 = sourceDataTable.Copy();
            Stopwatch sw1 = new Stopwatch(); sw1.Start();
            lock (TMPDataStores)
            {
                if (PersistData)
                    TMPDataTables.Add(key, null);
                else
                TMPDataTables.Add(key, table2);

                string path = null;
                // Empty batches are not written to disk and keep a null Path.
                if (PersistData && table2.Rows.Count > 0)
                {
                    //Stage to disk for curation later in the process - also builds a new schema based on the upsert columns - since our schema should be subset of upsert cols
                    path = DataSync.Stage.StageDisk.PersistToDisk(table2, executionId + "_" + key, true);
                }
                sw1.Stop();
                lock (TMPDataStores)
                {
                    //Add output for full access to the object if in memory - any data.
                    TMPDataStores.Add(key, new StgOperationStatus()
                    {
                        RecordsAvailable = table2.Rows.Count,
                        Category = isDeleted ? "delete": "upsert",
                        IsDeletedOp = isDeleted,
                        ElapsedReadTime = TimeSpan.Zero,
                        ElapsedMapRecudeTime = sw1.Elapsed,
                        RecordsRead = table2.Rows.Count,
                        Path = path,
                        Key = key
                    });
                }
            }
            //processResult - for streaming CDC must handle this here otherwise just handle in the ApplyChanges operation after its all read.
            try
            {
                // Any exception from here on, including a rethrown CDC failure, is passed on to
                // the caller. A CDC failure is also recorded as ErrorMessage on the store.
                if (isDeleted) OnDeletedDataReady?.Invoke(key,table2.Rows.Count,null);
                else
                {
                    // CDC batches are split and delivered at once, and their store gets timing,
                    // success and processed rows. Other strategies only raise the upsert event
                    // with a null table, and the subscriber reads rows through the indexer.
                    if (SyncStrategy == ZALBEFEN.DataSync.SyncStrategy.CDC)
                    {
                        int rowsProcessed = 0;
                        var stopWatch = new Stopwatch(); stopWatch.Start();

                        try { rowsProcessed = ProcessCDCStream(key, table2, OnUpsertDataReady, OnDeletedDataReady); }
                        catch (Exception ex)
                        {
                            TMPDataStores[key].ErrorMessage = ex.Message;
                            throw;
                        }
                        stopWatch.Stop();
                        TMPDataStores[key].ElapsedProcessedTime = stopWatch.Elapsed;
                        TMPDataStores[key].Success = true;
                        TMPDataStores[key].RecordsProcessed = rowsProcessed;
                    }
                    else
                    { OnUpsertDataReady?.Invoke(key, table2.Rows.Count, null); }

                }
            }
            catch { throw; }
            
            // The key lets the caller read this batch through the indexer or drop it with Remove.
            return key;

        }
        #endregion
        #endregion
    }
}
