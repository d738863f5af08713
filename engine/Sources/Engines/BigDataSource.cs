/*
 * Reads a paged big-data source and passes every page to a DataProcessor, which builds the
 * FetchResult list that Start returns. Start gets a connection and a read operation from the
 * stored connection string and options. It then wires the processor's OnGetNext callback to read
 * one page of DEFAULT_BATCH_COUNT rows at the continuation token the processor supplies, and it
 * forwards the processor's output through OnOutput. The paging loop lives in the processor, not
 * here. When a timestamp column is set, the high watermark is taken afterwards from the last
 * non-empty result.
 */
using ZALBEFEN.DataSync.Sources.BigData;
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using ZALBEFEN.DataSync.Sources.Engines.DataPipeline;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;
using ZALBEFEN.DataSync.Connections;

namespace ZALBEFEN.DataSync.Sources.Engines
{
    public class BigDataSource : ISourceSystem
    {
        public event ExecutionDebugOutputDelegate OnOutput;

        public string ExecutionId { get; private set; }
        public string SourceObject { get; private set; }
        public int MaxFetchCount { get; set; }
        public IStagingArea StagingArea { get; private set; }
        public List<ITransformation> DataPipeline { get; private set; }
        public BigDataReadOptions _options { get; private set; }
        public Column2TableTxSettings Column2TableTxSettings { get; private set; }
        public List<ConnectionItem> _pipelineConnections { get; set; }
        public string TimestampCol { get; set; }
        private string SourceConnectionString { get; set; }
        private int _timeout { get; set;  }
        /// <summary>
        /// Page size requested on every OnGetNext call. It is a public field, so a caller can
        /// change it before Start.
        /// </summary>
        public int DEFAULT_BATCH_COUNT = 10000;

        /// <summary>
        /// Only stores state; no connection is opened until Start. Column2TableTxSettings is kept
        /// only when options.ApplyContentTx is true and is null otherwise. DataPipeline stays null
        /// when no pipeline definition is given.
        /// </summary>
        public BigDataSource(string sourceConnectionString, BigDataReadOptions options, IStagingArea stagingArea, string timestampCol, ScriptExecOptions execOptions, List<ConnectionItem> pipelineConnections, string pipelineDefinition = null, int timeout = 300)
        {
            StagingArea = stagingArea;
            SourceConnectionString = sourceConnectionString;
            Column2TableTxSettings = options.ApplyContentTx ? options.PayloadTxSettings : null;
            ExecOptions = execOptions;
            _options = options;
            _pipelineConnections = pipelineConnections;
            _timeout = timeout;
            TimestampCol = timestampCol;

            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                var pipeline = TransformationManager.DeserializeAll(pipelineDefinition);
                this.DataPipeline = pipeline;
            }
        }

        public void InitializeSource(IStagingArea stagingArea, string connectionString, object sourceSettings, object pipelineConnections = null, object pipelineDefinition = null, object execOptions = null)
        {
            //NO-OP
        }
        
        public ScriptExecOptions ExecOptions { get; set; }

        /// <summary>
        /// No schema is extracted for this source; the result is always null.
        /// </summary>
        public DataTable ExtractDetailedSourceSchema()
        {
            return null;
        }


        #region Fetch logic & State
        public string LastHighWatermarkReset { get; private set; } = null;
        public string LastHighWatermark { get; private set; }
        public string LastDelHighWatermark { get; private set; }


        /// <summary>
        /// Always false for this source.
        /// </summary>
        public bool HasMoreToProcess
        {
            get { return false; }
        }

        /// <summary>
        /// Fixed to UseDefault, so whether Start filters by high watermark depends only on
        /// TimestampCol.
        /// </summary>
        public DeletedRecordsIdentification DeletedRecordsMethod
        {
            get
            {
                return DeletedRecordsIdentification.UseDefault;
            }
        }

        /// <summary>
        /// This method does all the work to read all records from source. The first step will be identifying the most efficient select mechanism
		/// and use a Max Batch of source records to extract from API.
        /// 
        /// </summary>
        /// <param name="topNHeuristic"></param>
        /// <returns>One FetchResult object for each batch procesed</returns>
        public FetchResult[] Start(int topNHeuristic, string lastTsPointer, CancellationToken token)
        {
            // The millisecond Unix time is the run's id, and it is passed to the DataProcessor
            // below.
            ExecutionId = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();

            //fetch specific costruction
            var dbConn = BigDataConnectionManager.Get(SourceConnectionString);

            var readOperation = BigDataReadOperationManager.Get(dbConn, _options);
            
            //Internal processing of data loaded from source            
            var dataPipeline = new 
                ZALBEFEN.DataSync.Sources.Engines.DataPipeline.DataProcessor(ExecutionId, StagingArea, Column2TableTxSettings, _pipelineConnections, this.DataPipeline, token, TimestampCol);

            dataPipeline.OnOutput += (string jobKey, string area, MessageLevel level, string message) => {
                OnOutput?.Invoke(jobKey, area, level, message);
            };

            //i.e. per paging batch of records from source
            dataPipeline.OnGetNext += (string continuationToken) => {
                // Each call reads one page from the token the processor supplies. A null or empty
                // table ends the run through the done result. Otherwise Done follows the read
                // operation's HasMoreRecords, and the next token is its LastContinuationToken as a
                // string, or null when it has none.
                GetNextBatchResult res = new GetNextBatchResult();
                try
                {
                    //Bulk load one batch from source from paging
                    var newTable = readOperation.Read(DEFAULT_BATCH_COUNT, _timeout, false, continuationToken);
                    
                    if (newTable == null || newTable.Rows.Count == 0)
                        return GetNextBatchResult.GetDoneResult();
                    
                    res.Success = true;
                    res.Result = newTable;
                    res.ContinuationToken = readOperation.LastContinuationToken?.ToString();
                    res.Done = !readOperation.HasMoreRecords;
                }
                catch (Exception ex)
                {
                    // A read exception is returned as a failed result marked done, carrying the
                    // root exception message, instead of leaving the callback.
                    res.Success = false;
                    res.ErrorMessage = ZALBEFEN.DataSync.ExceptionHandling.GetRootExceptionMsg(ex);
                    res.Done = true;
                }
                return res;
            };


            //start fetching
            bool startWithoutHighWaterMarkFilter = DeletedRecordsMethod == DeletedRecordsIdentification.UseDefault && string.IsNullOrEmpty(TimestampCol);
            // With DeletedRecordsMethod fixed, this flag is true exactly when TimestampCol is
            // empty. lastTsPointer is handed to the processor unchanged.
            dataPipeline.Start(startWithoutHighWaterMarkFilter, lastTsPointer);

            //High watermark tracking                    
            if (this.TracksTimeStamps)
            {
                // For example, results with counts 500, 500 and 0 give the second result's
                // pointer, because the trailing empty page is skipped.
                LastHighWatermark = GetLastTsPointerFromResult(dataPipeline.Result.ToArray());
            }

            return dataPipeline.Result.ToArray();
        }

        public bool TracksTimeStamps
        {
            get
            {
                return !string.IsNullOrEmpty(TimestampCol);
            }
        }

        /// <summary>
        /// Returns null when timestamps are not tracked, the array is null or empty, every result
        /// has a zero count, or the last non-empty result has no pointer.
        /// </summary>
        public string GetLastTsPointerFromResult(FetchResult[] allResults)
        {
            string retPointer = null;
            if (this.TracksTimeStamps && allResults != null && allResults.Length > 0)
            {
                var lastWithCount = allResults.LastOrDefault(p => p.Count != 0);
                if (lastWithCount != null && !string.IsNullOrEmpty(lastWithCount.LastTsPointer))
                {
                    retPointer = lastWithCount.LastTsPointer;
                }
            }
            return retPointer;
        }

        #endregion
    }
}
