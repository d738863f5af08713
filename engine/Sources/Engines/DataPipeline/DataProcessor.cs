/*
 * Pulls batches of rows through a caller-supplied OnGetNext handler, turns a document column into
 * rows when Column2TableTxSettings are set, runs the optional transformation pipeline, and writes
 * each result to the staging area, recording one FetchResult per batch. Paging follows the
 * continuation token each handler result returns: Start passes it back in and stops once it is
 * null, the handler reports Done, returns no rows, or fails. Along the way the maximum of the
 * timestamp column is kept as a formatted watermark. After the loop, deleted-record detection runs
 * on the staging area when deletes are propagated and a prior watermark was given.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ZALBEFEN.DataSync.Dynamic;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;

namespace ZALBEFEN.DataSync.Sources.Engines.DataPipeline
{
    /// <summary>
    /// Fetches the batch that follows the position named by continuationToken.
    /// Receives the token returned with the previous page; it is null on the first call.
    /// </summary>
    public delegate GetNextBatchResult GetNextBatchDelegate(string continuationToken);

    /// <summary>
    /// Outcome of one OnGetNext call; Done stops paging even when a continuation token is present,
    /// and Success set to false ends the run with a failed FetchResult.
    /// </summary>
    public class GetNextBatchResult
    {
        public DataTable Result { get; set; }
        public string ContinuationToken { get; set; }
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public bool Done { get; set; }

        /// <summary>
        /// Also stands in when no handler is subscribed or it returns null, so Start sees success
        /// with no rows and finishes after one pass.
        /// </summary>
        public static GetNextBatchResult GetDoneResult()
        {
            return new GetNextBatchResult { Done = true, Success = true };
        }

    }

    /// <summary>
    /// Holds per-run state in RunningCount, Result and ExecutionTime; Start resets Result and
    /// ExecutionTime but only adds to RunningCount.
    /// </summary>
    public class DataProcessor
    {
        public event ExecutionDebugOutputDelegate OnOutput;

        public event GetNextBatchDelegate OnGetNext;

        public DataProcessor(
            string executionId,
            IStagingArea stagingArea,
            Column2TableTxSettings column2TableTxSettings, 
            List<ConnectionItem> pipelineConnections,
            List<ITransformation> dataPipeline,
            CancellationToken token,
            string timestampCol)
        {
            // Only the staging area is required; null Column2TableTxSettings or DataPipeline just
            // skip those steps in Process.
            if (stagingArea == null)
                throw new ApplicationException("A StagingArea is required for the DataProcessor engine.");


            this.ExecutionId = executionId;

            this.StagingArea = stagingArea;
            this.DataPipeline = dataPipeline;
            this.Column2TableTxSettings = column2TableTxSettings;
            this.PipelineConnections = pipelineConnections;
            this.Token = token;
            this.TimestampCol = timestampCol;
        }

        /// <summary>
        /// Column whose maximum becomes the watermark; null or empty turns watermark tracking off,
        /// otherwise it must be a column of every non-empty raw batch.
        /// </summary>
        public string TimestampCol { get; private set; }

        public string ExecutionId { get; private set; }

        public IStagingArea StagingArea { get; private set; }
        public List<ITransformation> DataPipeline { get; private set; }
        public Column2TableTxSettings Column2TableTxSettings { get; private set; }

        public List<ConnectionItem> PipelineConnections { get; set; }

        public CancellationToken Token { get; set; }

        public long RunningCount { get; private set; }

        public List<FetchResult> Result { get; private set; }

        public Stopwatch ExecutionTime { get; private set; }

        
        /// <summary>
        /// captureDeletes allows IDs of staged rows to be recorded for delete detection;
        /// lastTsPointer is only tested for emptiness, to decide whether deletes are processed
        /// after the loop.
        /// </summary>
        public void  Start(bool captureDeletes, string lastTsPointer)
        {
            // Lowercased .NET type names whose watermark text gets wrapped in single quotes.
            string[] _custCasingCols = new string[] { "string", "datetime", "timespan", "datetimeoffset", "guid", "uniqueidentifer" };

            FetchResult fr = null;
            string continuationToken = null;
            bool keepGoing = true;
            // These persist across batches, so a batch that yields no new maximum still reports
            // the most recent known watermark.
            string _lastTsPointer = null;
            object _maxVal = null;

            this.ExecutionTime = new Stopwatch();
            this.ExecutionTime.Start();

            this.Result = new List<FetchResult>();
            // The body runs at least once; a first page whose handler returns a null token ends
            // after that single batch.
            do
            {
                // The previous batch's maximum is handed to GetMaxValue for this batch, and the
                // previous total is kept so an empty final fetch can report it.
                object lastMaxVal = fr?.LastMaxVal;

                long lastTC = fr == null ? 0 : fr.TotalCount;

                Stopwatch opTime = new Stopwatch();
                opTime.Start();

                fr = new FetchResult { ExecutionId = this.ExecutionId, LastErrorMessage = "" };

                GetNextBatchResult result = OnGetNext?.Invoke(continuationToken) ?? GetNextBatchResult.GetDoneResult();

                if (result.Success)
                {
                    if (result.Result != null && result.Result.Rows.Count > 0)
                    {
                        OnOutput?.Invoke(this.StagingArea?.JobKey, "Source", MessageLevel.Debug, $"OnGetNext returned {result.Result.Rows.Count} records");

                        // The token advances only on a non-empty batch; the loop condition ends
                        // paging once it comes back null.
                        continuationToken = result.ContinuationToken;

                        DataTable resultTable = result.Result;

                        keepGoing = !result.Done;

                        fr.LastErrorMessage = result.ErrorMessage;
                        fr.Success = result.Success;

                        //record count after transformations
                        var _changes = Process(resultTable);
                        // Process returns null when the document column is missing, the batch has
                        // no rows or the parse fails; that counts as zero rows and skips staging
                        // below.
                        var recCount = _changes?.Rows.Count ?? 0;
                        RunningCount += recCount;

                        fr.Count = recCount;
                        fr.TotalCount = RunningCount;

                        //Identify next timestamp watermark value and keep it in buffer           
                        if (!string.IsNullOrEmpty(this.TimestampCol))
                        {
                            if (resultTable.Rows.Count > 0)
                            {
                                // Type of the timestamp column in the raw batch, before any
                                // transformation, lowercased: System.Byte[] gives "byte[]" and
                                // System.DateTime gives "datetime".
                                string datatypeName = resultTable.Columns[this.TimestampCol].DataType.Name.ToLower();

                                OnOutput?.Invoke(this.StagingArea?.JobKey, "Source", MessageLevel.Debug, $"Timestamp heuristic maxval identification using datatype: {datatypeName}");

                                object val = resultTable.GetMaxValue(this.TimestampCol, lastMaxVal);

                                if (val != null)
                                {
                                    string _val = null;
                                    _maxVal = val;

                                    // Binary values become uppercase hex with the dashes removed,
                                    // so bytes 00 1A FF give "001AFF".
                                    if (datatypeName == "byte[]") _val = BitConverter.ToString((byte[])val).Replace("-", "");
                                    else
                                    {
                                        if (datatypeName == "datetime")
                                        {
                                            // Dates are rendered to millisecond precision; any
                                            // other type falls back to ToString.
                                            _val = ((DateTime)val).ToString("yyyy-MM-dd HH:mm:ss.fff");
                                        }
                                        else _val = val.ToString();
                                    }

                                    // A string value abc becomes 'abc', and a date is quoted the
                                    // same way; numbers and byte[] hex stay unquoted.
                                    if (_custCasingCols.Contains(datatypeName))
                                    {
                                        _val = $"'{_val}'";
                                    }

                                    _lastTsPointer = _val;
                                }
                            }

                            if (_lastTsPointer != null)
                            {
                                fr.LastMaxVal = _maxVal;
                                fr.LastTsPointer = _lastTsPointer;                                
                            }
                        }


                        // The staging table is shaped from the transformed schema; the second
                        // argument is true only while TMPDataStores is still empty.
                        if (_changes != null) this.StagingArea.InitializeSTGTable(_changes, this.StagingArea.TMPDataStores.Count == 0);
                        //Submit changes to the staging area
                        OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Debug, "Adding data to Staging area...");
                        // The TMPTable value returned here is used only by the log line below and
                        // is cleared before fr is stored.
                        fr.TMPTable = _changes == null ? null : this.StagingArea.Add(_changes.Copy(), fr, this.Token);

                        if (!this.Token.IsCancellationRequested) OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Debug, $"Stage table created: {fr.TMPTable}.");

                        //Only add record IDs if deletes are propagated and captured
                        if (_changes != null && (this.StagingArea.PropagateDeletes & captureDeletes)) this.StagingArea.AddIDs(_changes.Copy(), this.Token);

                        // Delete watermarks are not tracked by this engine, so each batch clears
                        // it.
                        fr.LastTsDelPointer = null;

                        // MoreRecords and NextPointer mirror the token; NextPointer always has one
                        // element, which is null on the last page.
                        fr.MoreRecords = continuationToken != null;

                        fr.NextPointer = new string[] { continuationToken };
                        fr.TMPTable = null;

                        this.Result.Add(fr);


                        resultTable = null;
                        _changes = null;
                        // References are dropped and a collection forced so the batch tables can
                        // be reclaimed before the next fetch.
                        GC.Collect();
                    }
                    else
                    {
                        OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Debug, "No more records found in source system");
                        // An empty fetch ends paging; its FetchResult is recorded only when the
                        // previous running total is zero, so a run that already staged rows gets
                        // no empty trailing entry.
                        fr.Success = true;
                        fr.TotalCount = lastTC;
                        if (lastTC == 0) this.Result.Add(fr);
                        keepGoing = false;
                    }
                }
                else
                {
                    // fr.LastErrorMessage stays empty on this path, so the warning after the loop
                    // uses its default text.
                    OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Debug, "FetchNextInternal returned null or empty data table");
                    fr.Success = false;
                    this.Result.Add(fr);
                    keepGoing = false;
                }

                opTime.Stop();
                fr.Duration = opTime.Elapsed;

            } while (continuationToken != null && keepGoing);

            // fr is the last batch's result; deletes are processed only if it succeeded with a
            // positive running total, deletes are propagated and lastTsPointer is non-empty.
            if (fr != null && fr.Success && fr.TotalCount > 0)
            {
                if (this.StagingArea.PropagateDeletes && !string.IsNullOrEmpty(lastTsPointer))
                {
                    this.StagingArea.ProcessDeletedRecords(ExecutionId, false, this.Token);
                    OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Info, $"Deleted records identified: {StagingArea.DeletedRecordCount}");
                }
            }
            else if(fr != null && !fr.Success)
            {
                //means we found no records AND we had an error
                var errMsg = fr.LastErrorMessage;
                if (string.IsNullOrEmpty(errMsg))
                {
                    errMsg = "Error while executing Fetch operation.";
                }
                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Warning, errMsg);
            }
           
            this.ExecutionTime.Stop();
        }



        /// <summary>
        /// Works on a copy so the caller's table is left intact; the document parse runs before the
        /// pipeline, and either step may turn the result into null.
        /// </summary>
        public DataTable Process(DataTable sourceDataTable)
        {
            //block edit original data
            DataTable _ret = sourceDataTable?.Copy();

            //Does nada with null sourceDataTables
            if (sourceDataTable != null)
            {
                _ret = this.ProcessColTx(_ret);

                _ret = this.ProcessDataPipeline(_ret);
            }

            return _ret;
        }

        /// <summary>
        /// Returns the input unchanged when no Column2TableTxSettings are set; otherwise returns
        /// the parsed table, or null when the document column is absent, the table has no rows, or
        /// parsing yields no columns.
        /// </summary>
        public DataTable ProcessColTx(DataTable sourceDataTable)
        {
            //Does nada with null sourceDataTables
            if (sourceDataTable != null)
            {
                if (this.Column2TableTxSettings != null)
                {
                    string _gj_col = this.Column2TableTxSettings.TxDocumentSourceColumn;

                    //handle colindex ordinals
                    if (!sourceDataTable.Columns.Contains(_gj_col) && int.TryParse(_gj_col, out int ndx))
                    {
                        // A setting such as "2" that is not itself a column name selects the
                        // column at that zero-based index; an index out of range throws.
                        _gj_col = sourceDataTable.Columns[ndx].ColumnName;
                    }

                    if (sourceDataTable.Columns.Contains(_gj_col))
                    {
                        if (sourceDataTable.Rows.Count > 0)
                        {
                            this.OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Info, "Starting Column Document to Resultset transformation");
                            DataColumnParser parser = new DataColumnParser();

                            // Parser messages are relayed under this job's key with the area
                            // tagged as Source:<area>; the parser's own job key is discarded.
                            parser.OnOutput += (jobKeyNotNeeded, area, level, message) =>
                            {
                                this.OnOutput?.Invoke(this.StagingArea.JobKey, $"Source:{area}", level, message);
                            };

                            var _jtable = parser.ToDataTable(sourceDataTable, _gj_col, this.Column2TableTxSettings.TxDocumentRootPath, -1,
                                                                this.Column2TableTxSettings.TxDocumentMsgContentCol, 
                                                                this.Column2TableTxSettings.TxDocumentMsgSchema
                                                            );
                            // A table with no columns is the parser's failure signal; the batch
                            // becomes null and nothing is staged for it.
                            if (_jtable.Columns.Count == 0)
                            {
                                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Warning, "Column Document transformation failed; invalid source data found");


                                sourceDataTable = null;
                            }
                            else
                                sourceDataTable = _jtable;
                        }
                        else
                        {
                            sourceDataTable = null;
                        }
                    }
                    else
                    {
                        this.OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Warning, $"Source data did not return expected column: {_gj_col}");

                        // Available columns are joined with " - ", for example "Id - Body - Ts",
                        // so the mismatch can be seen in the log.
                        string _cols = "";
                        foreach (DataColumn dc in sourceDataTable.Columns)
                            _cols = _cols + (_cols.Length == 0 ? "" : " - ") + dc.ColumnName;

                        this.OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Warning, $"Source columns available were: {_cols}");

                        this.OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Warning, $"Source record count: {sourceDataTable.Rows.Count}");

                        sourceDataTable = null;
                    }
                }

            }

            return sourceDataTable;
        }

        public DataTable ProcessDataPipeline(DataTable sourceDataTable)
        {
            if (sourceDataTable != null)
            {
                if (this.DataPipeline != null && this.DataPipeline.Count > 0)
                {
                    this.OnOutput?.Invoke(this.StagingArea.JobKey, "Source", MessageLevel.Debug, $"Fetch completed: found {sourceDataTable.Rows.Count} records before Data Pipeline execution");
                    // TxManager receives the connections, cancellation token and output handler;
                    // its result replaces the batch.
                    sourceDataTable = TxManager.ApplyTxPipeline(sourceDataTable, this.DataPipeline, this.PipelineConnections, this.Token, OnOutput);
                }
            }
            return sourceDataTable;
        }

        /// <summary>
        /// Keeps the first maxCount rows in a new table; zero or negative means no limit. With 10
        /// rows and maxCount 3, rows 0 to 2 are copied; with maxCount 10 or more the input is
        /// returned as is.
        /// </summary>
        public DataTable ProcessLimitRowCount(DataTable sourceDataTable, int maxCount)
        {
            if (sourceDataTable != null)
            {
                if (maxCount > 0)
                {
                    if (sourceDataTable.Rows.Count > maxCount)
                    {
                        sourceDataTable = sourceDataTable.AsEnumerable().Take(maxCount).CopyToDataTable();
                    }
                }
            }

            return sourceDataTable;
        }
    }
}
