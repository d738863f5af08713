/*
 * Sends staged rows to an HTTP target in batches, for deletes and for upserts. Each send method
 * takes the given table, or the staging-area table for the key, and repeatedly asks BuildPayload
 * for the batch that starts after the rows already sent. It then builds the URL, fills its tokens
 * and posts the body through an HttpOperation, and stops when a batch comes back empty. Outcomes
 * are written to the shared StagingArea.TMPDataStores entry under a lock, and Processed is set on
 * every exit. HttpOptions reads the verb, URI, content type and headers from the upsert or delete
 * section of the remote-options JSON.
 */
using ZALBEFEN.DataSync.Connections;
using System;
using System.Diagnostics;
using System.Data;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using ZALBEFEN.DataSync.Transformation;

namespace ZALBEFEN.DataSync.Targets
{
    /// <summary>
    /// Writes to an HTTP endpoint; all the state Delete and Merge read is set by the eight-argument
    /// constructor, while the parameterless one sets nothing.
    /// </summary>
    public class TargetHttpEndpoint : BaseTargetSystem, ITargetSystem
    {
        /// <summary>
        /// Debug messages tagged with the job key and "Writer-HttpEndpoint"; the same delegate is
        /// handed to BuildPayload and to the data pipeline.
        /// </summary>
        public event ExecutionDebugOutputDelegate OnOutput;

        /// <summary>
        /// Raised again from the connection's OnTokenBearerChange2 by
        /// HttpConnection_OnTokenBearerChange2, so owners see token refreshes without holding the
        /// connection.
        /// </summary>
        public event Http.OnTokenBearerChangeDelegate2 OnTokenBearerChange;

        //fields
        private int DEFAULT_BATCH_DELETE_COUNT = 1000;
        /// <summary>
        /// Used when BatchCountUpsert is 0, as the delete default is used when BatchCountDelete is
        /// 0.
        /// </summary>
        private int DEFAULT_BATCH_UPSERT_COUNT = 1000;
        /// <summary>
        /// When set from inside the assembly it is reused by both methods; otherwise each call
        /// builds a connection from TargetConnectionString.
        /// </summary>
        internal Http.HttpConnection _httpConnection  = null;

        //pipeline info
        public List<ITransformation> DataPipeline = null;
        /// <summary>
        /// Kept only to pass to TxManager.ApplyTxPipeline in Merge.
        /// </summary>
        List<ConnectionItem> _pipelineConnections = null;

        public TargetHttpEndpoint() { }

        public TargetHttpEndpoint(IStagingArea stgArea, string targetConnectionString,
string defaultDB, string targetTableName, DataTable sourceSchema, TargetCustomOperations operations, string pipelineDefinition, List<ConnectionItem> pipelineConnections)
        {
            StagingArea = stgArea;
            TargetConnectionString = targetConnectionString;
            DefaultDB = defaultDB;
            // Copied from the staging area; Delete returns 0 at once when it is null.
            UpsertColumns = stgArea.UpsertColumns;

            CreateTargetOnFirstRun = false;
            CustomOperations = operations;
            // With no operations, ScriptOptions is null; Delete and Merge still read
            // CustomOperations directly.
            ScriptOptions = operations == null ? null : operations.ScriptOptions;
            SourceSchema = sourceSchema;
            _pipelineConnections = pipelineConnections;

            // With an empty definition DataPipeline stays null and Merge sends rows untransformed.
            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                var pipeline = TransformationManager.DeserializeAll(pipelineDefinition);
                DataPipeline = pipeline;
            }
        }

        /// <summary>
        /// Returns the number of rows sent. The UpsertColumns check runs before the try, so that
        /// exit leaves TMPDataStores untouched, while the null-table and cancellation exits inside
        /// it still get Processed set by the finally, without Success.
        /// </summary>
        public long Delete(string tmpStoreKey, DataTable dt, CancellationToken token)
        {

            //leave if nothing to merge
            if (UpsertColumns == null) return 0;

            Http.HttpOperation op = null;

            int totItemsProcessed = 0;
            int timeout = CustomOperations.ExecutionTimeoutSec;
            string payloadString = CustomOperations.DeleteCommand;
            // A configured count of 0 means the default: 0 gives 1000, while 250 gives batches of
            // 250 rows.
            int batchCount = CustomOperations.BatchCountDelete == 0 ? DEFAULT_BATCH_DELETE_COUNT : CustomOperations.BatchCountDelete;

            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                dt = dt ?? StagingArea[tmpStoreKey];

                //leave if nothing to process
                if (dt == null)
                {
                    return 0;
                }

                StringBuilder retVal = new StringBuilder();

                // true selects the HttpDeleteSettings section of the options JSON.
                var remoteOptions = new HttpOptions(CustomOperations.RemoteSystemOptions, true);

                var httpConnection = _httpConnection ?? new Http.HttpConnection(TargetConnectionString);
                httpConnection.OnTokenBearerChange2 += HttpConnection_OnTokenBearerChange2;

                //determine batch
                if (remoteOptions.IsRESTRequest) batchCount = 1;
                // URL tokens are filled from the first row of a batch, so a templated URI
                // (IsRESTRequest) forces one row per request.
                int countItems = 0;
                do
                {
                    if (token.IsCancellationRequested) return 0;
                    // Offset and size select the slice; countItems reports how many rows went in.
                    // With 2500 rows and batches of 1000 the loop sends 1000, 1000 and 500, then
                    // gets 0 and ends.
                    retVal = BuildPayload(payloadString, dt, totItemsProcessed, batchCount, out countItems, OnOutput);

                    if (countItems > 0)
                    {
                        OnOutput?.Invoke(StagingArea.JobKey, "Writer-HttpEndpoint", MessageLevel.Debug, "About to delete records (items: " + countItems + ")");

                        //build url if needed
                        var url = httpConnection.URI;
                        // A URI beginning with "http" in any case, including "https", replaces the
                        // connection URI outright.
                        if (remoteOptions.HTTPURI.ToLower().StartsWith("http"))
                        {
                            url = remoteOptions.HTTPURI;
                        }
                        else
                        {
                            // The two sides are joined with one slash, so ".../api/" and "/items"
                            // give ".../api/items".
                            url = url.TrimEnd('/') + "/" + remoteOptions.HTTPURI.TrimStart('/');
                        }

                        //replace tokens embedded in url (like RESTful)
                        url = ParseRaw(url, GetColumnArray(dt), dt.Select().Skip(totItemsProcessed).First());

                        // The row used for column tokens above is the one at offset
                        // totItemsProcessed, the first of this batch; script tokens are replaced
                        // next in the URL and then in the body.
                        url = ReplaceScriptTokens(url);

                        //do work
                        op = new Http.HttpOperation(httpConnection, token);
                        var body = ReplaceScriptTokens(retVal.ToString());
                        // The status list names the codes passed to ExecSend as acceptable, with
                        // the timeout taken from ExecutionTimeoutSec.
                        op.ExecSend(body, remoteOptions.HTTPVerb, url, remoteOptions.HTTPContentType, remoteOptions.HTTPHeaders, "200,201,202,203,204", timeout);

                        //capture post data so we can know at what point we are in set
                        totItemsProcessed += countItems;

                    }
                }
                while (countItems > 0); //keep going until no more items are returned


                //update with success
                lock (StagingArea.TMPDataStores)
                {
                    // TMPDataStores is shared, so every write to an entry happens under a lock on
                    // it.
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = sw.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = totItemsProcessed;
                }
            }
            catch (Exception ex)
            {
                var errMsg = ExceptionHandling.GetRootExceptionMsg(ex);
                // A non-empty response body from the last request is reported in place of the root
                // exception message, as it usually carries the server's reason.
                if (!string.IsNullOrEmpty(op?.LastResponseString)) errMsg = op.LastResponseString;

                var msg = "Failed to DELETE data in target system: " + errMsg;

                //update with failure
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = msg;
                }

                //push up to kill process & get outside the lock
                throw new Exception(msg);
            }
            finally
            {
                //in all cases, mark tmp table as 'handled'
                lock (StagingArea.TMPDataStores)
                {
                    // Runs on every exit, including the early returns for a missing table and for
                    // cancellation.
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }
            }

            return totItemsProcessed;

        }

        /// <summary>
        /// Forwards the connection's token change to this object's listeners.
        /// </summary>
        private void HttpConnection_OnTokenBearerChange2(string key, Http.OAuth.BearerTokenResult tokenResult)
        {
            OnTokenBearerChange?.Invoke(key, tokenResult);
        }

        /// <summary>
        /// Works like Delete, but runs no UpsertColumns check, applies the data pipeline first and
        /// reads the upsert settings.
        /// </summary>
        public long Merge(string tmpStoreKey, DataTable dt, CancellationToken token)
        {

            Http.HttpOperation op = null;

            int totItemsProcessed = 0;
            int timeout = CustomOperations.ExecutionTimeoutSec;
            string payloadString = CustomOperations.UpsertCommand;
            int batchCount = CustomOperations.BatchCountUpsert == 0 ? DEFAULT_BATCH_UPSERT_COUNT : CustomOperations.BatchCountUpsert;

            try
            {
                dt = dt ?? StagingArea[tmpStoreKey];

                //leave if nothing to process
                if (dt == null)
                {
                    return 0;
                }

                Stopwatch sw = new Stopwatch();
                sw.Start();

                if (DataPipeline != null && DataPipeline.Count > 0) {
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-HttpEndpoint", MessageLevel.Debug, "Retrieved " + dt.Rows.Count + " records before Data Pipeline execution");
                    // The pipeline replaces dt before batching, so offsets, URL tokens and the
                    // returned count all refer to the transformed rows; the stopwatch already
                    // runs, so its time is included.
                    dt = TxManager.ApplyTxPipeline(dt, DataPipeline, _pipelineConnections, token, OnOutput);
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-HttpEndpoint", MessageLevel.Debug, "Completed Data Pipeline execution");
                }

                StringBuilder retVal = new StringBuilder();

                // false selects the HttpUpsertSettings section.
                var remoteOptions = new HttpOptions(CustomOperations.RemoteSystemOptions, false);

                var httpConnection = _httpConnection ?? new Http.HttpConnection(TargetConnectionString);
                httpConnection.OnTokenBearerChange2 += HttpConnection_OnTokenBearerChange2;

                //determine batch
                if (remoteOptions.IsRESTRequest) batchCount = 1;
                int countItems = 0;
                do
                {
                    if (token.IsCancellationRequested) return 0;
                    retVal = BuildPayload(payloadString, dt, totItemsProcessed, batchCount, out countItems, OnOutput);

                    if (countItems > 0)
                    {

                        OnOutput?.Invoke(StagingArea.JobKey, "Writer-HttpEndpoint", MessageLevel.Debug, "About to upsert records (items: " + countItems + ")");

                        //build url if needed
                        var url = httpConnection.URI;
                        if (remoteOptions.HTTPURI.ToLower().StartsWith("http"))
                        {
                            url = remoteOptions.HTTPURI;
                        }
                        else
                        {
                            // Joined with exactly one slash, whatever slashes either side has.
                            url = url.TrimEnd('/') + "/" + remoteOptions.HTTPURI.TrimStart('/');
                        }

                        //replace tokens embedded in url (like RESTful)
                        url = ParseRaw(url, GetColumnArray(dt), dt.Select().Skip(totItemsProcessed).First());
                        url = ReplaceScriptTokens(url);

                        //do work
                        var body = ReplaceScriptTokens(retVal.ToString());
                        // Debug.WriteLine is compiled only into DEBUG builds.
                        Debug.WriteLine(body);
                        op = new Http.HttpOperation(httpConnection, token);
                        op.ExecSend(body, remoteOptions.HTTPVerb, url
                            , remoteOptions.HTTPContentType, remoteOptions.HTTPHeaders
                            , "200,201,202,203,204", timeout); //200=ok, 201=created, 204=no-content

                        //capture post data so we can know at what point we are in set
                        totItemsProcessed += countItems;

                    }
                }
                while (countItems > 0); //keep going until no more items are returned


                //update with success
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = sw.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = totItemsProcessed;
                }
            }
            catch (Exception ex)
            {

                var errMsg = ExceptionHandling.GetRootExceptionMsg(ex);
                // The server's last response takes precedence over the exception text when
                // present.
                if (!string.IsNullOrEmpty(op?.LastResponseString)) errMsg = op.LastResponseString;
                var msg = "Failed to Upsert data in target system: " + errMsg;

                //update with failure
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = msg;
                }

                //push up to kill process & get outside the lock
                throw new Exception(msg);
            }
            finally
            {
                //in all cases, mark tmp table as 'handled'
                lock (StagingArea.TMPDataStores)
                {
                    // Marked handled whether the upsert succeeded, failed, was cancelled or found
                    // no table.
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }
            }

            return totItemsProcessed;
        }
    }

    /// <summary>
    /// HTTP request settings for one operation, read from the remote-options JSON.
    /// </summary>
    public class HttpOptions
    {
        public HttpOptions() { }
        public HttpOptions(string options, bool deletedOptions)
        {
            // Parsed dynamically, so a missing section or member shows up only when it is read
            // below.
            dynamic remoteOptions = Newtonsoft.Json.JsonConvert.DeserializeObject<dynamic>(options);

            dynamic opts;
            if (!deletedOptions) opts = remoteOptions.HttpUpsertSettings;
            else opts = remoteOptions.HttpDeleteSettings;

            // HTTPURI goes through ToString, while the other three rely on runtime conversion of
            // the dynamic value to string.
            HTTPURI = opts.HTTPURI.ToString();
            HTTPVerb = opts.HTTPVerb;
            HTTPContentType = opts.HTTPContentType;
            HTTPHeaders = opts.HTTPHeaders;
        }

        /// <summary>
        /// A null URI counts as empty and gives false; "/items/{{Id}}" gives true.
        /// </summary>
        public bool IsRESTRequest { get => (this.HTTPURI ?? "").Contains("{{"); }

        public string HTTPURI { get; set; }
        public string HTTPVerb { get; set; }
        public string HTTPContentType { get; set; }
        public string HTTPHeaders { get; set; }
        /// <summary>
        /// Not filled by the JSON constructor.
        /// </summary>
        public string HTTPPayload { get; set; }
    }
}
