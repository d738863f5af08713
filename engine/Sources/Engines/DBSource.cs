/*
 * Reads rows from a relational source with a SQL query, one batch at a time, and loads each batch
 * into the staging area. Start loops over FetchNext, which runs the query through SourceExecution
 * and may filter by high watermark in memory. FetchNext then applies the column-document
 * transformation and the transformation pipeline, caps rows at MaxFetchCount and stages the batch.
 * When a complete fetch ends and deletes are propagated, FetchAllIDs may read the ID set or a
 * custom deleted-records query so the staging area can process deletions. UpdateSettingsForCDC
 * rewrites SqlRead, and the watermarks come from the last non-empty result.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.DataProcessing;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Linq;
using System.Diagnostics;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;

namespace ZALBEFEN.DataSync.Sources.Engines
{
    public class DBSource : ISourceSystem
    {
        public event ExecutionDebugOutputDelegate OnOutput;

        public string ExecutionId { get; private set; }

        public int MaxFetchCount { get; set; }

        public bool IsAlravio { get; private set; }
        public int SourceTimeout { get; set; }
        public string SqlRead { get; private set; }
        public string SourceObject { get; private set; }
        private string SourceConnectionString { get; set; }
        private string StageConnectionString { get; set; }
        public string DefaultDB { get; private set; }
        public string STGTableName { get; private set; }
        public string UpsertColumns { get; private set; }
        public string TimestampCol { get; private set; }
        public SourceSystemType SystemType { get; private set; }
        public IStagingArea StagingArea { get; private set; }

        #region Fetch logic & State


        /// <summary>
        /// Null until UpdateSettingsForCDC runs. That method sets it to the incoming pointer, or on
        /// a forced resync to the source's current maximum timestamp.
        /// </summary>
        public string LastHighWatermarkReset { get; private set; } = null;
        public string LastHighWatermark { get; private set; }
        public string LastDelHighWatermark { get; private set; }
        /// <summary>
        /// Any value other than UseDefault makes FetchAllIDs run CustomDeletedRecordsSQL instead of
        /// SqlRead. UseCustom_DELETED_ONLY with a '?' placeholder also fills the placeholder from
        /// LastTsDelPointer and tracks a new delete pointer.
        /// </summary>
        public DeletedRecordsIdentification DeletedRecordsMethod { get; private set; }
        public string CustomDeletedRecordsSQL { get; private set; }
        public string LastTsDelField { get; private set; }
        /// <summary>
        /// Delete-timestamp pointer from the previous run, substituted into CustomDeletedRecordsSQL
        /// by FetchAllIDs.
        /// </summary>
        public string LastTsDelPointer { get; private set; }

        /// <summary>
        /// Always false; Start keeps fetching batches within one call until the end or a limit.
        /// </summary>
        public bool HasMoreToProcess
        {
            get { return false; }
        }


        public List<ITransformation> DataPipeline { get; private set; }
        public Column2TableTxSettings Column2TableTxSettings { get; private set; }
        public List<ConnectionItem> _pipelineConnections { get; set; }
        public CDCSourceSettings _cdcSettings { get; set; }
        /// <summary>
        /// SystemType is guessed once from the connection string. It is passed to SourceExecution
        /// and decides whether timestamp pointers use SQL Server formatting. SourceObject is set to
        /// an empty string, and DataPipeline stays null without a pipeline definition.
        /// </summary>
        public DBSource(
            string sourceConnectionString,
            IStagingArea stagingArea,
            string defaultDB,
            string sqlRead,
            bool isSourceAlravio = true,
            int sourceTimeout = 0,
            string upsertColumns = null,
            string timestampCol = null,
            DeletedRecordsIdentification deletedRecordsMethod = DeletedRecordsIdentification.UseDefault,
            string customDeletedRecordsSQL = null,
            string lastTsDelField = null,
            string lastTsDelPointer = null,
            string pipelineDefinition = null,
            Column2TableTxSettings column2TableTxSettings = null,
            List<ConnectionItem> pipelineConnections = null,
            CDCSourceSettings cdcSettings = null
            )
        {
            IsAlravio = isSourceAlravio;
            StagingArea = stagingArea;

            SourceObject = "";
            SourceConnectionString = sourceConnectionString;
            SourceTimeout = sourceTimeout;
            SqlRead = sqlRead;
            UpsertColumns = upsertColumns;
            TimestampCol = timestampCol;
            SystemType = SqlBuilderManager.GuessSystemFromConnection(sourceConnectionString);
            DeletedRecordsMethod = deletedRecordsMethod;
            CustomDeletedRecordsSQL = customDeletedRecordsSQL;
            LastTsDelField = lastTsDelField;
            LastTsDelPointer = lastTsDelPointer;
            Column2TableTxSettings = column2TableTxSettings;
            _pipelineConnections = pipelineConnections;

            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                var pipeline = TransformationManager.DeserializeAll(pipelineDefinition);
                this.DataPipeline = pipeline;
            }

            _cdcSettings = cdcSettings;
        }

        public void InitializeSource(IStagingArea stagingArea, string connectionString, object sourceSettings, object pipelineConnections = null, object pipelineDefinition = null, object execOptions = null)
        {
            //NO-OP
        }

        /// <summary>
        /// Rewrites SqlRead, so it only affects fetches started after it. With CDC settings and
        /// forceResync, it looks up the current maximum CDC timestamp over the existing query and
        /// makes that LastHighWatermarkReset. It then swaps SqlRead for a plain select of the
        /// captured columns. Without a resync, any '?' in SqlRead takes the pointer text or NULL.
        /// </summary>
        public void UpdateSettingsForCDC(string lastTsPointer, bool forceResync)
        {
            LastHighWatermarkReset = lastTsPointer;
            if (_cdcSettings != null & forceResync)
            {
                // Every '?' is replaced, not only the filter placeholder. For example, with
                // SqlRead 'SELECT * FROM T WHERE ts > ?' and column ts, this becomes 'SELECT
                // MAX(ts) FROM (SELECT * FROM T WHERE ts > NULL) TMAX '.
                string maxTimestampSql = "SELECT MAX(" + _cdcSettings.TimestampCol + ") FROM (" + this.SqlRead + ") TMAX ";
                maxTimestampSql = maxTimestampSql.Replace("?", "NULL");
                
                var dtMax = DBUtility.GetDataTableFromSQL(this.SourceConnectionString, maxTimestampSql, false, 0);
                // An empty result or a NULL maximum leaves LastHighWatermarkReset at
                // lastTsPointer.
                if (dtMax != null && dtMax.Rows.Count > 0 && dtMax.Rows[0][0] != DBNull.Value)
                {
                    bool isSource = (SqlBuilderManager.GuessSystemFromConnection(SourceConnectionString) == SourceSystemType.SQLServer);
                    LastHighWatermarkReset = DataOperations.AsStringPointer(dtMax.Rows[0][0], isSource);
                }

                // After a resync the query reads the whole CDC table with no timestamp filter.
                this.SqlRead = "SELECT " + _cdcSettings.TrackingTable.CapturedColumns + 
                    " FROM " + _cdcSettings.TableName;
            }
            else if (_cdcSettings != null && this.SqlRead.Contains("?"))
            {
                // The pointer text goes into the SQL as is, so it has to be a valid literal for
                // the source. An empty pointer becomes NULL.
                if (string.IsNullOrEmpty(lastTsPointer))
                    this.SqlRead = this.SqlRead.Replace("?", "NULL");
                else
                    this.SqlRead = this.SqlRead.Replace("?", lastTsPointer);
            }

        }

        /// <summary>
        /// Returns the schema of SqlRead's result. A failure that DBUtility.IsFatalError judges
        /// non-fatal yields null; a fatal one is rethrown.
        /// </summary>
        public DataTable ExtractDetailedSourceSchema()
        {
            DataTable dt = null;
            try
            {
                dt = DBUtility.GetSchemaTableFromSQL(this.SourceConnectionString, this.SqlRead, false);
            }
            catch (Exception e)
            {
                if (DBUtility.IsFatalError(SourceConnectionString, e))
                    throw;
            }

            return dt;
        }

        /// <summary>
        /// This method does all the work to read all records from source. The first step will be identifying the most efficient select mechanism
		/// and use a Max Batch of source records to extract using Select TOP (maxBatch) using the appropriate syntax for the source system.
        /// 
        /// Initial heuristic logic:
        ///	- MySQL source => LIMIT
        ///	- MSSQL source => SELECT TOP
        /// </summary>
        /// <param name="topNHeuristic"></param>
        /// <returns>One FetchResult object for each batch procesed</returns>
        public FetchResult[] Start(int topNHeuristic, string lastTsPointer, CancellationToken token)
        {
            // The 10,000th pass through the loop logs an error and throws, so a source that keeps
            // reporting more records cannot loop without end.
            const int MAX_BATCH_COUNT = 9999;
            List<FetchResult> allResults = new List<FetchResult>();
            FetchResult lastResult = null;
            ExecutionId = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
            int count = 0;
            int TopN = topNHeuristic;
            // Carried between passes. FetchNext sets it when the TOP N heuristic fails, and it is
            // fed back as bypassHeuristic so later batches skip the heuristic.
            bool restartNoHeuristic = false;

            //Time detail for metrics
            Stopwatch execDetailStopwatch = new Stopwatch();
            execDetailStopwatch.Start();
                        
            // Each pass fetches one batch. If the token is cancelled at the top of a pass, the
            // method returns null, and neither watermark is updated.
            while (true)
            {
                //Get a batch of records - will apply high watermark  
                if (token.IsCancellationRequested) return null;

                if (++count > MAX_BATCH_COUNT)
                {
                    OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Error, "MAX_BATCH_COUNT reached");
                    throw new Exception("More than " + MAX_BATCH_COUNT + " batches were created. Stopping Fetch operation.");
                }
                
                //High watermark tracking                    
                bool startWithoutHighWaterMarkFilter = DeletedRecordsMethod == DeletedRecordsIdentification.UseDefault && string.IsNullOrEmpty(TimestampCol);

                //Fetch batch
                lastResult = FetchNext(out restartNoHeuristic, lastResult, TopN, lastTsPointer, restartNoHeuristic, startWithoutHighWaterMarkFilter, token);
                // On heuristic failure every batch so far is dropped. The fetch restarts with TopN
                // 0 and no previous result, so the totals and the timestamp maximum start over.
                // When topNHeuristic was already 0, the flag is ignored and the batch is kept.
                if (restartNoHeuristic && topNHeuristic != 0)
                {
                    
                    OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Info, "Heuristic logic failed - retrying without TOP N heuristic");
                    System.Diagnostics.Debug.WriteLine("HEURISTIC LOGIC FAILED: TRYING AGAIN ALL RECORDS");

                    TopN = 0;
                    lastResult = null;
                    allResults.Clear();
                }
                else
                {
                    // A failed batch is added too, so the returned array ends with the failing
                    // result.
                    allResults.Add(lastResult);

                    if (lastResult.Success)
                    {
                        //Source fetch completed - no more records or max limit reached
                        if (this.MaxFetchCount > 0 && allResults.Sum(p => p.Count) >= this.MaxFetchCount)
                        {
                            // Reaching the cap ends the loop without delete identification. For
                            // example, MaxFetchCount 25000 with batches of 10000 stops after the
                            // third batch, at a sum of 30000.
                            break;
                        }
                        else if (!lastResult.MoreRecords || (lastResult.MoreRecords && lastResult.Count == 0))
                        {
                            // The fetch is complete when the source reports no more records, or
                            // reports more but returned an empty batch. With CDC settings, no
                            // delete processing runs at all.
                            if (_cdcSettings != null) //CDC - no Ids possible in source system
                            {
                                //no delete processing
                            }
                            else if (StagingArea.PropagateDeletes) //Handle against stage table
                            {
                                // Without a watermark filter, FetchNext already added each batch's
                                // IDs while staging, so no separate ID read is needed. Otherwise
                                // FetchAllIDs reads the IDs in a separate query here.
                                if (startWithoutHighWaterMarkFilter)
                                {
                                    OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Info, "Source data fetch completed; starting deleted records identification");

                                }
                                else
                                {
                                    OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Info, "Source data fetch completed; starting deleted records identification (Timestamp column specified or Custom SQL)");
                                    //a complete fetch cycle is completed - proceed with deleted operations...
                                    var lastIDResult = FetchAllIDs(token);

                                    if (DeletedRecordsMethod == DeletedRecordsIdentification.UseCustom_DELETED_ONLY &&
                                        !string.IsNullOrEmpty(LastTsDelField) && this.CustomDeletedRecordsSQL.Contains("?"))
                                    {
                                        // The new delete pointer is copied onto the final batch's
                                        // result so that it is returned with the batches.
                                        lastResult.LastTsDelPointer = lastIDResult.LastTsDelPointer;
                                    }
                                }
                                bool useCustomDeletedOnly = DeletedRecordsMethod == DeletedRecordsIdentification.UseCustom_DELETED_ONLY;

                                // Cancellation skips delete identification and only cleans up the
                                // collected deleted-record list.
                                if (!token.IsCancellationRequested)
                                {
                                    StagingArea.ProcessDeletedRecords(ExecutionId, useCustomDeletedOnly, token);
                                    OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Info, "Deleted records identified: " + StagingArea.DeletedRecordCount);
                                }
                                else
                                {
                                    //Deleted records flow not execute - then cleanup these lists
                                    if (StagingArea.StageDeleted != null) StagingArea.StageDeleted.Cleanup();
                                }
                            }
                            break;
                        }
                    }
                    else
                    {
                        //We have a problem - exit loop
                        string errMessage = lastResult.LastErrorMessage;
                        if (string.IsNullOrEmpty(errMessage))
                        {
                            errMessage = "Error while executing Fetch operation.";
                        }
                        OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Warning, errMessage);
                        break;
                    }
                }
            }

            execDetailStopwatch.Stop();

            // Reached only when the loop was not cancelled; both pointers come from the last
            // result with a non-zero count.
            if (this.TracksTimeStamps) LastHighWatermark = GetLastTsPointerFromResult(allResults.ToArray());
            if (this.TracksDelTimeStamps) LastDelHighWatermark = GetLastDelTsPointerFromResult(allResults.ToArray());

            return allResults.ToArray();
        }

        /// <summary>
        /// Reads only what delete detection needs. With UseDefault it reuses SqlRead; otherwise it
        /// runs CustomDeletedRecordsSQL, or an empty string when that is null. For
        /// UseCustom_DELETED_ONLY with a placeholder, one FetchNextInternal call loads the rows
        /// into AddIDs and the highest delete timestamp is recorded. Every other case hands the
        /// query to PumpToTable with the ID flag set.
        /// </summary>
        public FetchResult FetchAllIDs(CancellationToken token)
        {
            //select ONLY Id Columns & Delete Timestamp Columns - Complete all records!
            FetchResult returnResult = new FetchResult() { ExecutionId = ExecutionId };

            Stopwatch execDetailStopwatch = new Stopwatch();
            execDetailStopwatch.Start();

            long totalFound = 0;

            DataTable ret = null;
            DBUtility DBA = new DBUtility(this.SourceConnectionString, this.SourceTimeout);
            
            bool isBulk, hasMoreRecords;
            bool hasCustomDeletedSQL = false;
            string sqlRead = this.SqlRead;
            if (DeletedRecordsMethod != DeletedRecordsIdentification.UseDefault) //always select all 
            {
                sqlRead = CustomDeletedRecordsSQL ?? "";
                if (DeletedRecordsMethod == DeletedRecordsIdentification.UseCustom_DELETED_ONLY)
                {
                    if (sqlRead.Contains("?"))
                    {
                        // Without a previous pointer, '?:null' becomes null, a quoted '?' becomes
                        // an empty string and any other '?' becomes 0. With a pointer, both
                        // '?:null' and '?' become the pointer text, e.g. 'WHERE del_ts > ?' with
                        // pointer 123 gives 'WHERE del_ts > 123'.
                        if (string.IsNullOrEmpty(LastTsDelPointer))
                        {
                            sqlRead = sqlRead.Replace("'?:null'", "null");
                            sqlRead = sqlRead.Replace("'?'", "''");
                            sqlRead = sqlRead.Replace("?", "0");
                        }
                        else
                        {
                            sqlRead = sqlRead.Replace("'?:null'", LastTsDelPointer);
                            sqlRead = sqlRead.Replace("?", LastTsDelPointer);
                        }
                    }
                }
                hasCustomDeletedSQL = true;
            }

            SourceExecution se = new SourceExecution();
            se.OnOutput += (string jobKey, string area, MessageLevel level, string message) =>
            {
                OnOutput.Invoke(jobKey, area, level, message);
            };

            if (DeletedRecordsMethod == DeletedRecordsIdentification.UseCustom_DELETED_ONLY && CustomDeletedRecordsSQL.Contains("?"))
            {
                //Custom SQL where delete information is segregated from current data:
                ret = se.FetchNextInternal(DBA, sqlRead, this.UpsertColumns, null, SystemType, StagingArea,
                    out isBulk, null, out hasMoreRecords, 0, totalFound, hasCustomDeletedSQL, token, true);
                // Runs with topN 0 and no timestamp column, and the rows are added to the staging
                // IDs only when there are any.
                if (ret.Rows.Count > 0) StagingArea.AddIDs(ret, token);

                execDetailStopwatch.Stop();

                // The delete pointer is the highest delete timestamp fetched.
                returnResult.Count = ret.Rows.Count;
                returnResult.TotalCount = ret.Rows.Count;
                // A delete pointer is produced only when the result has rows and contains
                // LastTsDelField. Otherwise it stays null, and Start keeps no new delete pointer.
                if (ret.Rows.Count > 0 && !string.IsNullOrEmpty(LastTsDelField) && ret.Columns.Contains(LastTsDelField))
                    returnResult.LastTsDelPointer = DataOperations.AsStringPointer(SourceExecution.GetMaxValue(ret, LastTsDelField, null), this.SystemType == SourceSystemType.SQLServer);
                // Success only reflects cancellation; a cancelled read is reported as
                // unsuccessful.
                returnResult.Success = !token.IsCancellationRequested;
                returnResult.Duration = execDetailStopwatch.Elapsed;
            }
            else //standard approach - i.e. delete all records
            {
                // The returned record count is reported as both Count and TotalCount.
                long resRecordsFound = se.PumpToTable(DBA, sqlRead, this.UpsertColumns, SystemType, StagingArea, true, token);

                execDetailStopwatch.Stop();

                returnResult.Count = resRecordsFound;
                returnResult.TotalCount = resRecordsFound;

                if (!token.IsCancellationRequested) OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Debug, "FetchAllIDs returned " + resRecordsFound + " records");
                returnResult.Success = !token.IsCancellationRequested;
                returnResult.Duration = execDetailStopwatch.Elapsed;
                returnResult.LastErrorMessage = null;
            }
            return returnResult;
        }

        /// <summary>
        /// Totals are tracked at the parent level.
        /// FOR MSSQL Using SELECT TOP (N) [Columns] FROM [Source]
        /// </summary>
        /// <param name="restartNoHeuristic"></param>
        /// <param name="lastResult"></param>
        /// <param name="topN"></param>
        /// <returns></returns>
        public FetchResult FetchNext(out bool restartNoHeuristic, FetchResult lastResult, int topN, string initialTsPointer, bool bypassHeuristic, bool captureDeletes, CancellationToken token)
        {
            // Runs the query once through SourceExecution. SourceExecution applies the TOP N
            // heuristic unless it is bypassed and reports a failed heuristic through
            // restartNoHeuristic. TotalCount grows from lastResult's total, and lastResult's raw
            // maximum seeds the timestamp search.
            FetchResult returnResult = new FetchResult() { ExecutionId = ExecutionId };
            string tsMaxVal = null;
            bool hasMoreRecords;
            object tsRealMaxVal = null;

            // A topN of 0 also counts as bypassing, which enables the in-memory watermark filter
            // below.
            bypassHeuristic = bypassHeuristic || topN == 0;

            Stopwatch execDetailStopwatch = new Stopwatch();
            execDetailStopwatch.Start();

            long totalFound = lastResult == null ? 0 : lastResult.TotalCount;
            object lastMaxVal = lastResult?.LastMaxVal;

            DBUtility DBA = new DBUtility(this.SourceConnectionString, this.SourceTimeout);

            SourceExecution se = new SourceExecution();
            se.OnOutput += (string jobKeyNotNeeded, string area, MessageLevel level, string message) =>
            {
                OnOutput.Invoke(StagingArea.JobKey, "Source:" + area, level, message);
            };
            var ret = se.FetchNextInternal(DBA, SqlRead, UpsertColumns, TimestampCol, 
                SystemType, StagingArea, out restartNoHeuristic,
                initialTsPointer, out hasMoreRecords, topN, totalFound, bypassHeuristic, token);

            //if finding TopN does not really work, it will attempt full data set read:
            if (bypassHeuristic && !string.IsNullOrEmpty(TimestampCol) && !string.IsNullOrEmpty(initialTsPointer))
            {
                // When the heuristic is bypassed, the query result is filtered in memory to rows
                // past initialTsPointer.
                ret = TxManager.FilterByHighWatermark(ret, TimestampCol,  initialTsPointer);
            }

            execDetailStopwatch.Stop();


            if (ret != null && this.Column2TableTxSettings != null)
            {
                //for better readability:
                string docColumn = Column2TableTxSettings.TxDocumentSourceColumn;
                // The document column may be given as an ordinal. For example, '2' selects the
                // third column's name when no column is literally named '2'.
                if (!ret.Columns.Contains(docColumn) && int.TryParse(docColumn, out int selectedOrdinalPos))
                {
                    docColumn = ret.Columns[selectedOrdinalPos].ColumnName;
                }

                if (ret.Columns.Contains(docColumn))
                {
                    if (ret.Rows.Count > 0)
                    {
                        this.OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Info, "Starting Column Document to Resultset transformation");
                        var columnDoc = new DataColumnParser();
                        columnDoc.OnOutput += (string jobKeyNotNeeded, string area, MessageLevel level, string message) =>
                        {
                            OnOutput.Invoke(StagingArea.JobKey, "Source:" + area, level, message);
                        };

                        var transformedResult = columnDoc.ToDataTable(ret,
                            docColumn,
                            Column2TableTxSettings.TxDocumentRootPath, -1,
                            Column2TableTxSettings.TxDocumentMsgContentCol,
                            Column2TableTxSettings.TxDocumentMsgSchema);

                        // A transformation that yields no columns is treated as invalid source
                        // data and discards the batch.
                        if (transformedResult.Columns.Count == 0)
                        {
                            this.OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Warning, "Column Document transformation failed; invalid source data found");
                            ret = null;
                        }
                        else
                        {
                            ret = transformedResult;
                        }
                    }
                    else
                    {
                        // An empty batch is set to null here, and a null table makes this result
                        // unsuccessful, which ends Start's loop.
                        ret = null;
                    }
                }
                else
                {
                    // A missing document column logs the available columns and the row count, then
                    // discards the batch.
                    OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Warning, "Source data did not return expected column: " + docColumn);
                    var columnNames = "";
                    foreach (DataColumn column in ret.Columns) columnNames += (columnNames.Length == 0 ? "" : " - ") + column.ColumnName;
                    OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Warning, "Source columns available were: " + columnNames);
                    OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Warning, "Source record count: " + ret.Rows.Count);
                    ret = null;
                }
            }
            if (ret != null)
            {
                if (this.DataPipeline != null && this.DataPipeline.Count > 0)
                {
                    this.OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Debug, "Fetch completed: found " + ret.Rows.Count + " records before Data Pipeline execution");

                    // The pipeline runs on the table produced by the document transformation, if
                    // one ran.
                    ret = TxManager.ApplyTxPipeline(ret, this.DataPipeline, this._pipelineConnections, token, this.OnOutput);
                }
                // Truncates this batch to MaxFetchCount rows and clears hasMoreRecords. For
                // example, MaxFetchCount 500 with 800 rows keeps the first 500 and reports no more
                // records.
                if (this.MaxFetchCount > 0 && ret.Rows.Count > this.MaxFetchCount)
                {
                    ret = ret.AsEnumerable().Take(MaxFetchCount).CopyToDataTable();
                    hasMoreRecords = false;
                }
                returnResult.Count = ret.Rows.Count;
                // Running total: the previous result's TotalCount plus this batch's count.
                returnResult.TotalCount =  totalFound + returnResult.Count;
                OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Debug, "FetchNextInternal returned " + returnResult.Count + " records");
                returnResult.Success = true;


                //High watermark tracking 
                if (!string.IsNullOrEmpty(this.TimestampCol))
                {
                    if (ret.Rows.Count > 0 && ret.Columns.Contains(this.TimestampCol))
                    {
                        var rowType = ret.Columns[TimestampCol].DataType.Name.ToLower();

                        OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Debug, "Timestamp heuristic maxval identification using datatype: " + rowType);

                        // Maximum of the timestamp column in this batch, with the previous batch's
                        // raw maximum passed as lastMaxVal.
                        var newMaxVal = SourceExecution.GetMaxValue(ret, TimestampCol, lastMaxVal);

                        if (newMaxVal != null)
                        {
                            string tsPointer = null;

                            //for the collection:
                            tsRealMaxVal = newMaxVal;

                            //raw TS string - used for ALL queries
                            tsPointer = DataOperations.AsStringPointer(newMaxVal, this.SystemType == SourceSystemType.SQLServer);
                            // The raw maximum becomes LastMaxVal for the next batch. The string
                            // pointer, formatted for SQL Server when SystemType says so, becomes
                            // LastTsPointer.
                            tsMaxVal = tsPointer;
                        }
                    }
                    // A batch without rows or without the timestamp column leaves both pointer
                    // fields unset.
                    if (tsMaxVal != null)
                    {
                        returnResult.LastMaxVal = tsRealMaxVal;
                        returnResult.LastTsPointer = tsMaxVal;
                    }
                }
                returnResult.MoreRecords = hasMoreRecords;
            }
            else
            {
                OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Debug, "FetchNextInternal returned null data table");
                returnResult.Success = false;
            }
            returnResult.Duration = execDetailStopwatch.Elapsed;

            // Only non-empty batches are staged. The first batch, when no temp data stores exist
            // yet, passes true to InitializeSTGTable.
            if (ret != null && ret.Rows.Count > 0)
            {
                //Perform initial cleanup and initialization of STG table
                this.StagingArea.InitializeSTGTable(ret, this.StagingArea.TMPDataStores.Count == 0);

                // This copy is what AddIDs receives below.
                var retClone = ret.Copy(); //Add method will work on ret (although will not modify it directly)
                OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Debug, "Adding data to Staging area...");

                returnResult.TMPTable = this.StagingArea.Add(ret, returnResult, token);

                if (!token.IsCancellationRequested) OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Debug, "Stage table created: " + returnResult.TMPTable);

                if (this._cdcSettings == null)
                {
                    //Add ALL id records if Identifying Deleted Records is activated
                    if (this.StagingArea.PropagateDeletes && captureDeletes)
                    {
                        // IDs are collected per batch only without CDC settings, with deletes
                        // propagated, and when Start fetched without a watermark filter
                        // (captureDeletes).
                        this.StagingArea.AddIDs(retClone, token);
                    }
                }
                retClone = null; //saving memory
                // A full collection is forced after every staged batch.
                GC.Collect();
                returnResult.LastErrorMessage = null;
            }

            return returnResult;
        }


        /// <summary>
        /// True when a timestamp column is configured; it gates the high-watermark update at the
        /// end of Start.
        /// </summary>
        private bool TracksTimeStamps
        {
            get
            {
                return !string.IsNullOrEmpty(TimestampCol);
            }
        }

        private bool TracksDelTimeStamps
        {
            get
            {
                return StagingArea.PropagateDeletes; // this is too broad i.e. catch all tracking
            }
        }

        /// <summary>
        /// Returns null when the first result has a zero count, even if later results have rows.
        /// Otherwise it returns the last non-empty result's pointer, or null when that result has
        /// none.
        /// </summary>
        private string GetLastTsPointerFromResult(FetchResult[] allResults)
        {
            string retPointer = null;
            if (this.TracksTimeStamps && allResults != null && allResults.Length > 0 && allResults[0].Count > 0)
            {
                var lastWithCount = allResults.LastOrDefault(p => p.Count != 0);
                if (lastWithCount != null && !string.IsNullOrEmpty(lastWithCount.LastTsPointer))
                {
                    retPointer = lastWithCount.LastTsPointer;
                }
            }
            return retPointer;
        }

        /// <summary>
        /// Uses the same gate as GetLastTsPointerFromResult, including TracksTimeStamps. It
        /// additionally requires delete tracking and a non-null LastTsDelPointer on the last
        /// non-empty result.
        /// </summary>
        private string GetLastDelTsPointerFromResult(FetchResult[] allResults)
        {
            string retPointer = null;
            if (this.TracksTimeStamps && allResults != null && allResults.Length > 0 && allResults[0].Count > 0)
            {
                var lastWithCount = allResults.LastOrDefault(p => p.Count != 0);
                if (lastWithCount != null && lastWithCount.LastTsDelPointer != null && this.TracksDelTimeStamps)
                {
                    retPointer = lastWithCount.LastTsDelPointer;
                }
            }
            return retPointer;
        }
        #endregion
    }
}
