/*
 * Reads rows from an HTTP endpoint and hands them to a staging area as a list of FetchResult
 * batches. Start builds a request template from the read options and, when the URL or body holds
 * placeholders, fills it once per row of a parameter table. It runs those rows in parallel, and
 * each row loops over pages using the configured paging strategy. Each page comes back as a
 * DataTable that can be reshaped by a content transformation, trimmed to the selected columns, run
 * through the transformation pipeline and passed to CDCMapReduce under a shared lock. Watermarks
 * for each parameter key are gathered in one shared DynamicHighWatermarks object and stored in
 * LastHighWatermark, which GetLastTsPointerFromResult returns. All configuration comes from the
 * constructor, because InitializeSource does nothing.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.DataSync.Http.Paging;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities;
using ZALBEFEN.Utilities.Data;
using ZALBEFEN.Utilities.URI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ZALBEFEN.DataSync.Sources.Engines
{
    /// <summary>
    /// Implements ISourceSystem for HTTP APIs. The instance keeps state between Start calls:
    /// ExecutionId, MaxFetchCount and LastHighWatermark all carry over from one run to the next.
    /// </summary>
    public class HttpEndpointSource : ISourceSystem
    {
        /// <summary>
        /// Progress and debug sink. Every call passes StagingArea.JobKey, so StagingArea must be
        /// set before Start runs.
        /// </summary>
        public event ExecutionDebugOutputDelegate OnOutput;

        public List<ZALBEFEN.DataSync.Transformation.ITransformation> DataPipeline { get; private set; }

        public string ExecutionId { get; set; }
        public IStagingArea StagingArea { get; set; }
        private string SourceConnectionString { get; set; }
        public string UpsertColumns { get; private set; }
        public int SourceTimeout { get; private set; }
        public bool CaptureDeletes { get; set; }
        public HttpReadOptions HttpReadOptions { get; set; }
        public DataTable DataParams { get; private set; }
        public DynamicParameter DynamicParameter { get; private set; }
        public string LastHighWatermarkReset { get; private set; }
        public string LastHighWatermark { get; private set; }
        public string LastDelHighWatermark { get; private set; }
        public bool HasMoreToProcess { get { return false; } }
        public ZALBEFEN.DataSync.Targets.ScriptExecOptions ExecOptions { get; private set; }
        /// <summary>
        /// Connections handed to ApplyTxPipeline when each page goes through DataPipeline.
        /// </summary>
        public List<ConnectionItem> _pipelineConnections { get; set; }
        public event ZALBEFEN.DataSync.Http.OnTokenBearerChangeDelegate OnTokenBearerChange;
        public event OnTokenBearerChangeDelegate2 OnTokenBearerChange2;

        public string SourceObject { get; private set; }
        /// <summary>
        /// A value of 0 means no limit. The limit is checked against a running count that each
        /// parameter row keeps for itself, after each page, so every row may go past it by up to
        /// one page.
        /// </summary>
        public int MaxFetchCount { get; set; } = 0;
        /// <summary>
        /// Loop guard for each parameter row. fetchCount starts at -1 and is checked before it is
        /// incremented, so a row makes at most MAX_LOOP_COUNT + 2 passes, which is 5002 with the
        /// default, before it logs a warning and stops.
        /// </summary>
        public int MAX_LOOP_COUNT = 5000; // max retries in the case of false repeat fetches

        /// <summary>
        /// customOperations must convert to HttpReadOptions, or construction fails. ExecutionId is
        /// the current Unix time in milliseconds as a string. DataPipeline stays null when no
        /// pipeline definition is given.
        /// </summary>
        public HttpEndpointSource(string sourceConnectionString, IStagingArea stagingArea, object customOperations, string upsertColumns = null, int sourceTimeout = 0, bool captureDeletes = false, string pipelineDefinition = null, DataTable dataParams = null, DynamicParameter dynamicParameter = null, ZALBEFEN.DataSync.Targets.ScriptExecOptions execOptions = null, List<ConnectionItem> pipelineConnections = null)
        {
            // The cast goes through dynamic, so the conversion is resolved at run time against the
            // actual type of customOperations.
            HttpReadOptions httpJSON = (HttpReadOptions)(dynamic)customOperations;

            ExecutionId = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
            StagingArea = stagingArea;
            SourceConnectionString = sourceConnectionString;
            UpsertColumns = upsertColumns;
            SourceTimeout = sourceTimeout;
            HttpReadOptions = httpJSON;
            DataParams = dataParams;
            DynamicParameter = dynamicParameter;
            ExecOptions = execOptions;
            _pipelineConnections = pipelineConnections;
            if (ExecOptions != null)
            {
                ExecOptions.ExecutionId = this.ExecutionId;
                // ExecutionDate is parsed back from ExecutionId, so both values describe the same
                // millisecond in UTC.
                ExecOptions.ExecutionDate = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(ExecutionId)).UtcDateTime;
            }

            CaptureDeletes = captureDeletes;
            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                DataPipeline = TransformationManager.DeserializeAll(pipelineDefinition);
            }
        }

        /// <summary>
        /// Deliberately empty: this source takes all of its settings in the constructor.
        /// </summary>
        public void InitializeSource(IStagingArea stagingArea, string connectionString, object sourceSettings, object pipelineConnections = null, object pipelineDefinition = null, object execOptions = null)
        {
        }

        public DataTable ExtractDetailedSourceSchema()
        {
            // not valid for this source
            return null;
        }

        /// <summary>
        /// Passes token-refresh events from HttpReadOperation on to this source's subscribers.
        /// Nothing happens when no one is subscribed.
        /// </summary>
        private void HttpReadOperation_OnTokenBearerChange(string key, string bearerToken)
        {
            if (OnTokenBearerChange != null)
                OnTokenBearerChange(key, bearerToken);
        }
        /// <summary>
        /// Same relay as the handler above, for the event that carries a BearerTokenResult.
        /// </summary>
        private void HttpReadOperation_OnTokenBearerChange2(string key, BearerTokenResult bearerToken)
        {
            if (OnTokenBearerChange2 != null)
                OnTokenBearerChange2(key, bearerToken);
        }

        /// <summary>
        /// Runs one extraction. For a parameterized template, lastTsPointer is the serialized map
        /// of watermarks per key that DynamicHighWatermarks reads; otherwise it is one watermark
        /// value. Batches from all parameter rows are collected into one array, whose order depends
        /// on which rows finish first.
        /// </summary>
        public FetchResult[] Start(string lastTsPointer, CancellationToken token)
        {
            // reset time
            ExecutionId = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();

            Dictionary<int, string> highWMValuesToUse;
            DynamicHighWatermarks watermarks;

            List<FetchResult> resFetch = new List<FetchResult>();

            // A new connection and read operation are created on every Start. All parallel rows
            // share them.
            HttpConnection source = new HttpConnection(SourceConnectionString);
            HttpReadOperation httpRead = new HttpReadOperation(HttpReadOptions, source);
            this.SourceObject = httpRead.URLToUse;
            httpRead.OnTokenBearerChange += HttpReadOperation_OnTokenBearerChange;
            httpRead.OnTokenBearerChange2 += HttpReadOperation_OnTokenBearerChange2;

            // syncLock guards the shared watermarks object and the resFetch list across the
            // parallel row bodies.
            var _captureDeletes = CaptureDeletes;
            var syncLock = new object();

            // Watermark tracking needs both the response column name and the query parameter name
            // that carries the value.
            var hasHighWatermark = !string.IsNullOrEmpty(HttpReadOptions.HighWaterMark) && !string.IsNullOrEmpty(HttpReadOptions.HighWaterMarkParam);

            // Body placeholders are only looked for when the verb is not GET and a payload exists.
            // Further down, a non-null list is taken to mean the template needs values from the
            // parameter rows.
            string[] URIParameterList = ZALBEFEN.DataSync.Transformation.TxManager.GetUniqueParameterNames(httpRead.URLToUse);
            string[] bodyParameterList = httpRead.Options.HTTPVerb.ToUpper() == "GET" || httpRead.Options.HTTPPayload == null ? null : ZALBEFEN.DataSync.Transformation.TxManager.GetUniqueParameterNames(httpRead.Options.HTTPPayload);
            string hwmParamKeyToUse = null;

            // A template with placeholders cannot be filled without parameter rows, so nothing is
            // fetched and an empty array is returned.
            if ((URIParameterList != null || bodyParameterList != null) && DataParams == null)
            {
                // not valid
                return resFetch.ToArray();
            }

            // The first column of the parameter table is the key for each row's watermark and for
            // lastToken below.
            if (DataParams != null && DataParams.Columns.Count > 0 && (URIParameterList != null || bodyParameterList != null))
            {
                // assume first column is driver for transform
                hwmParamKeyToUse = DataParams.Columns[0].ColumnName;
            }

            // One pass per parameter row, or a single pass when the template has no placeholders.
            // A parameter table with zero rows skips fetching and logs the message at the end.
            var dynamicRows = (URIParameterList != null || bodyParameterList != null) ? DataParams.Rows.Count : 1;

            // These defaults are empty and serve the case without a watermark.
            watermarks = new DynamicHighWatermarks();
            highWMValuesToUse = new Dictionary<int, string>();
            var lastHighWMValuesToUse = new Dictionary<string, string>();
            // setup hwm
            if (hasHighWatermark && (URIParameterList != null || bodyParameterList != null))
            {
                try
                {
                    int hwmCol = 0; // use first column as unique key
                    var hwmColName = DataParams.Columns[hwmCol].ColumnName;
                    // Starting values are read from lastTsPointer under the first column's name.
                    // The dictionary that results is indexed by row position, which matches
                    // threadId in the loop below.
                    watermarks = new DynamicHighWatermarks(hwmColName, lastTsPointer);
                    var keys = new List<string>();
                    foreach (var pRow in DataParams.Rows)
                    {
                        keys.Add(((DataRow)pRow)[hwmColName].ToString());
                    }

                    highWMValuesToUse = watermarks.BuildHighValuesForKeys(keys.ToArray(), false);
                }
                catch
                {
                }
            }
            else
            {
                // Without parameter rows there is a single stream. It uses key 0 in the dictionary
                // and "0" in the watermark store, which match lastToken ?? "0" and
                // watermarks.Get("0") later on.
                if (hasHighWatermark)
                {
                    highWMValuesToUse.Add(0, lastTsPointer);
                    watermarks.Set("0", lastTsPointer);
                }
            }

            if (dynamicRows > 0)
            {
                // Parallelism equals the row count unless DynamicParameter.maxDop is above 1.
                // Example: 40 rows with maxDop 4 run 4 at a time; 40 rows with no DynamicParameter
                // may all run at once.
                var maxThreads = dynamicRows;
                if (maxThreads > 1 && this.DynamicParameter != null && this.DynamicParameter.maxDop > 1)
                    maxThreads = this.DynamicParameter.maxDop;

                ParallelOptions opt = new ParallelOptions() { CancellationToken = token, MaxDegreeOfParallelism = maxThreads };
                // threadId is the row index into DataParams, not a thread id. Paging state is
                // local to each row. httpRead, watermarks, resFetch and ExecOptions are shared by
                // all rows.
                Parallel.For(0, dynamicRows, (threadId) =>
                {
                    Type hasWatermarkType = null;
                    bool hasMoreRows = true;
                    long runningCount = 0;
                    long prevRunningCount = 0;
                    int fetchCount = -1;
                    string lastResponse = null;
                    DataTable lastResponseTable = null;
                    string lastToken = null;
                    // The watermark this row starts from. It is null when watermarks are not
                    // tracked.
                    string _lastTsPointer = hasHighWatermark ? highWMValuesToUse[threadId] : null;
                    string pagingMarker = null;
                    string URLToUse = httpRead.URLToUse;
                    string PayloadToUse = httpRead.Options.HTTPPayload;

                    // Fills the URL and payload from this row's columns and keeps the row's key
                    // value for storing its watermark. If any placeholder is still unfilled, the
                    // row lacks that column and the exception is thrown. Parallel.For then stops
                    // and reports it wrapped in an AggregateException.
                    if (DataParams != null && (URIParameterList != null || bodyParameterList != null))
                    {
                        // replace variables using positional key
                        URLToUse = ZALBEFEN.DataSync.Transformation.TxManager.ReplaceParametersWithValues(URLToUse, DataParams.Rows[threadId]);
                        PayloadToUse = ZALBEFEN.DataSync.Transformation.TxManager.ReplaceParametersWithValues(PayloadToUse, DataParams.Rows[threadId]);

                        lastToken = DataParams.Rows[threadId][hwmParamKeyToUse].ToString();

                        if (ZALBEFEN.DataSync.Transformation.TxManager.GetNextParameterName(URLToUse) != null || ZALBEFEN.DataSync.Transformation.TxManager.GetNextParameterName(PayloadToUse) != null)
                        {
                            var mvarName = ZALBEFEN.DataSync.Transformation.TxManager.GetNextParameterName(URLToUse);
                            if (string.IsNullOrEmpty(mvarName))
                                mvarName = ZALBEFEN.DataSync.Transformation.TxManager.GetNextParameterName(PayloadToUse);

                            throw new Exception("Dynamic Parameter not found in source parameter data: " + mvarName);
                        }
                    }
                    // The watermark is added to the URL before paging starts, URL-encoded, so
                    // every page of this row is built from a URL that carries it.
                    if (!string.IsNullOrEmpty(_lastTsPointer) & hasHighWatermark)
                    {
                        // add hwm to API URI uing query param
                        URLToUse = URLToUse.ReplaceOrAddQueryParam(HttpReadOptions.HighWaterMarkParam, WebUtility.UrlEncode(_lastTsPointer));
                    }

                    // ruri is the working URL that the paging strategies below rewrite on each
                    // pass, starting from the filled template.
                    string ruri = URLToUse; // restore template url

                    do // loop over paging
                    {
                        if (fetchCount > MAX_LOOP_COUNT)
                        {
                            this.OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Warning, $"Exiting... Fetch taking too long and exceeded the maximum loop count: {MAX_LOOP_COUNT}");
                            break;
                        }

                        Stopwatch fswatch = new Stopwatch();
                        fswatch.Start();

                        fetchCount++;
                        DataTable jsonDataTable = null;
                        FetchResult fetch = new FetchResult { ExecutionId = ExecutionId };

                        // The paging strategy decides, before any request is sent, whether this
                        // pass fetches and which URL it uses.
                        switch (HttpReadOptions.PagingStrategy)
                        {
                            case ZALBEFEN.DataSync.Http.Paging.HttpPagingStrategy.None:
                                // None fetches only on the first pass. The second pass sends no
                                // request, finds no table and ends the loop.
                                hasMoreRows = fetchCount == 0;
                                break;
                            case ZALBEFEN.DataSync.Http.Paging.HttpPagingStrategy.Bookmark:
                                // OffsetStrategy can arrive as a JObject. In that case it is
                                // converted to the typed strategy; otherwise it is assigned
                                // directly.
                                HttpTokenPagingStrategy itok = HttpReadOptions.OffsetStrategy is JObject ? HttpReadOptions.OffsetStrategy.ToObject<HttpTokenPagingStrategy>() : HttpReadOptions.OffsetStrategy;

                                // On the first pass there is no previous response, so the request
                                // goes out with the unchanged URL.
                                if (lastResponse != null)
                                {
                                    IMessageParser messageParser = MessageParserManager.Get(lastResponse);
                                    if (messageParser.MessageType == MessageContentType.Unknown)
                                        throw new Exception("Last Response from HTTP endpoint was not a valid JSON or XML payload. Exiting...");

                                    string containerObjectName = "";
                                    string tokenValue = itok.TokenPath.Trim();
                                    // The token path is split on dots with quote characters given
                                    // to Split2. The last part names the field and the rest is the
                                    // container path. Example: "meta.paging.next" gives container
                                    // "meta.paging" and field "next". A single part gives an empty
                                    // container.
                                    string[] parts = itok.TokenPath.Trim().Split2('.', new[] { '\'', '\"' });

                                    if (parts.Length > 0)
                                        containerObjectName = string.Join(".", parts.Take(parts.Length - 1));
                                    if (parts.Length > 0)
                                        tokenValue = parts[parts.Length - 1];

                                    jsonDataTable = messageParser.ToDataTable(lastResponse, containerObjectName);
                                    // Paging stops when the container is missing or empty, lacks
                                    // the field, or holds a null in its first row.
                                    if (jsonDataTable == null || jsonDataTable.Rows.Count == 0 || jsonDataTable.Columns.Count == 0 || !jsonDataTable.Columns.Contains(tokenValue) || jsonDataTable.Rows[0][tokenValue] == DBNull.Value)
                                    {
                                        hasMoreRows = false;
                                    }
                                    else
                                    {
                                        tokenValue = tokenValue.RemoveSurrounding('[', ']').RemoveSurrounding('\'').RemoveSurrounding('\"');

                                        if (jsonDataTable.Columns.Contains(tokenValue))
                                        {
                                            var mToken = jsonDataTable.Rows[0][tokenValue].ToString();
                                            // The first row's token drives the next request. An
                                            // empty token or "0" means the last page was reached,
                                            // so no further request is sent.
                                            hasMoreRows = mToken != "" && mToken != "0";

                                            pagingMarker = mToken;

                                            ruri = ruri.ReplaceOrAddQueryParam(itok.QueryParamName, WebUtility.UrlEncode(mToken));
                                        }
                                        else
                                        {
                                            hasMoreRows = false;
                                        }
                                    }
                                    // Cleared so the token table cannot be mistaken for page data.
                                    // Otherwise the check further down would treat it as fetched
                                    // rows when no request is made.
                                    jsonDataTable = null;
                                }

                                break;
                            case ZALBEFEN.DataSync.Http.Paging.HttpPagingStrategy.SimpleLink:
                                HttpSimpleLinkStrategy ilink = HttpReadOptions.OffsetStrategy is JObject ? HttpReadOptions.OffsetStrategy.ToObject<HttpSimpleLinkStrategy>() : HttpReadOptions.OffsetStrategy;

                                if (lastResponse != null)
                                {
                                    IMessageParser messageParser = MessageParserManager.Get(lastResponse);
                                    if (messageParser.MessageType == MessageContentType.Unknown)
                                        throw new Exception("Last Response from HTTP endpoint was not a valid JSON or XML payload. Exiting...");

                                    // When a handler exists for this URL, the next link is read
                                    // from the parsed previous response. Otherwise the path is
                                    // resolved from the raw response in the same way as Bookmark.
                                    // The handler's value is wrapped in a one-row table so both
                                    // branches share the code below.
                                    var itxs = PagingStrategyExtensions.GetPagingStrategy(ruri);
                                    bool isNullNext = true;

                                    DataTable jsonToken = null;

                                    string nextTokenValue = ilink.URLPagePath.Trim();

                                    if (itxs != null)
                                    {
                                        var mToken = itxs.Get(lastResponseTable, nextTokenValue);
                                        isNullNext = string.IsNullOrEmpty(mToken);
                                        if (!isNullNext)
                                        {
                                            jsonToken = new DataTable();
                                            jsonToken.Columns.Add(nextTokenValue);
                                            jsonToken.Rows.Add(mToken);
                                        }
                                    }
                                    else
                                    {

                                        string containerObjectName = "";
                                        string[] parts = ilink.URLPagePath.Trim().Split2('.', new[] { '\'', '\"' });

                                        if (parts.Length > 0)
                                            containerObjectName = string.Join(".", parts.Take(parts.Length - 1));
                                        if (parts.Length > 0)
                                            nextTokenValue = parts[parts.Length - 1];
                                        jsonToken = messageParser.ToDataTable(lastResponse, containerObjectName);
                                        string nextCol = nextTokenValue.RemoveSurrounding('[', ']').RemoveSurrounding('\'').RemoveSurrounding('\"');
                                        // An empty next-link value or a missing column ends
                                        // paging.
                                        isNullNext = jsonToken == null || jsonToken.Rows.Count == 0 || !jsonToken.Columns.Contains(nextCol) || string.IsNullOrEmpty(jsonToken.Rows[0][nextCol].ToString());
                                    }

                                    if (isNullNext)
                                    {
                                        hasMoreRows = false;
                                    }
                                    else
                                    {
                                        nextTokenValue = nextTokenValue.RemoveSurrounding('[', ']').RemoveSurrounding('\'').RemoveSurrounding('\"');

                                        if (jsonToken != null && jsonToken.Columns.Contains(nextTokenValue))
                                        {
                                            var mNextURL = jsonToken.Rows[0][nextTokenValue].ToString();

                                            pagingMarker = mNextURL;

                                            // The whole URL is replaced by the next link, so
                                            // earlier query parameters, including the watermark,
                                            // remain only if the server's link contains them. A
                                            // relative link is joined to the connection's base
                                            // further down.
                                            ruri = mNextURL;
                                        }
                                        else
                                        {
                                            hasMoreRows = false;
                                        }
                                    }
                                }
                                break;
                            case ZALBEFEN.DataSync.Http.Paging.HttpPagingStrategy.SimplePage:
                                HttpSimplePageStrategy ipage = HttpReadOptions.OffsetStrategy is JObject ? HttpReadOptions.OffsetStrategy.ToObject<HttpSimplePageStrategy>() : HttpReadOptions.OffsetStrategy;
                                string URLPageParamCurrent = ipage.URLPageParam;

                                pagingMarker = URLPageParamCurrent;
                                // Page numbers come from prevRunningCount, incremented on every
                                // pass, so requests ask for page 1, 2, 3 and so on. pagingMarker
                                // holds the parameter name, not the number. This strategy never
                                // stops paging by itself; a pass that yields no rows or the limits
                                // end it.
                                ruri = ruri.ReplaceOrAddQueryParam(URLPageParamCurrent, (++prevRunningCount).ToString());
                                break;
                            case ZALBEFEN.DataSync.Http.Paging.HttpPagingStrategy.SimpleOffset:
                                HttpSimpleOffsetStrategy ioffset = HttpReadOptions.OffsetStrategy is JObject ? HttpReadOptions.OffsetStrategy.ToObject<HttpSimpleOffsetStrategy>() : HttpReadOptions.OffsetStrategy;

                                string URLOffsetParamCurrent = ioffset.URLOffsetParam;

                                // The first request carries no offset. After that the offset is
                                // the number of rows received so far; for example, pages of 100
                                // rows give offsets 100, 200 and so on. The count is taken after
                                // the pipeline, so rows the pipeline removes are not counted. If
                                // no rows were added since the last pass, paging stops.
                                if (runningCount > 0)
                                {
                                    if (prevRunningCount == runningCount)
                                    {
                                        // if offset stays same terminate fetch 
                                        hasMoreRows = false;
                                        // This break only leaves the switch. The loop still ends
                                        // because hasMoreRows is now false.
                                        break;
                                    }

                                    prevRunningCount = runningCount;
                                    pagingMarker = prevRunningCount.ToString();
                                    ruri = ruri.ReplaceOrAddQueryParam(URLOffsetParamCurrent, runningCount.ToString());
                                }

                                break;
                            default:
                                throw new NotImplementedException("HTTP Paging Strategy is not implemented");
                        }

                        string uriPath = null;
                        string payload = null;

                        if (ExecOptions != null)
                        {
                            // ExecOptions is shared by all rows, so setting these fields and
                            // resolving the templates that read them happen under one lock. This
                            // keeps another row from overwriting the values in between.
                            // PagingIndex counts passes across all rows, starting at 1.
                            lock (ExecOptions)
                            {
                                ExecOptions.SourceObject = ruri;
                                ExecOptions.HighWatermark = _lastTsPointer;
                                ExecOptions.PagingMarker = pagingMarker;
                                ExecOptions.RecordCount = runningCount.ToString();
                                ExecOptions.RecordIndex = (runningCount + 1).ToString();
                                var npi = 0;
                                if (!string.IsNullOrEmpty(ExecOptions.PagingIndex))
                                    npi = int.Parse(ExecOptions.PagingIndex);
                                ExecOptions.PagingIndex = (npi + 1).ToString();

                                Debug.WriteLine("--> paging marker: " + pagingMarker);
                                Debug.WriteLine("--> hwm: " + _lastTsPointer);
                                // Placeholders in the URL and payload are resolved from
                                // ExecOptions. Without ExecOptions both stay null, and the raw
                                // ruri and PayloadToUse are used instead.
                                uriPath = DataSync.Targets.BaseTargetSystem.ResolveTargetObjectName(ruri, ExecOptions, null, OnOutput, false, false);
                                payload = DataSync.Targets.BaseTargetSystem.ResolveTargetObjectName(PayloadToUse, ExecOptions, null, OnOutput, false, false);
                            }
                        }
                        if (hasMoreRows)
                        {
                            string uri = uriPath ?? ruri; // resolved token or standard
                            // A relative path is joined to the connection's base URI with exactly
                            // one slash. Example: base ".../api/" and "items" give
                            // ".../api/items".
                            if (!uri.ToLower().StartsWith("http"))
                                uri = httpRead.Connection.URI.TrimEnd('/') + (uri.StartsWith("/") ? "" : "/") + uri;
                            OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, $"Calling HTTP endpoint: {uri}");
                            Debug.WriteLine(uri);
                            // Peek returns the response as a table. When it has exactly one row,
                            // the status code is read from its "statusCode" column; otherwise the
                            // code stays 0.
                            jsonDataTable = httpRead.Peek(0, uri, payload ?? PayloadToUse);
                            OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, $"Fetch completed. Total byte count: {httpRead.LastContentByteCount}");
                            var httpStatusCode = 0;
                            if (jsonDataTable != null && jsonDataTable.Rows.Count == 1)
                                httpStatusCode = (int)jsonDataTable.Rows[0]["statusCode"];
                            // Throttling messages are logged for every status except 3xx.
                            if (httpStatusCode < 300 || httpStatusCode >= 400)
                            {
                                if (httpRead.Connection.ThrottlingEngineCallsLimit != null && httpRead.Connection.ThrottlingEngineCallsLimit.LastThrottled)
                                    OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, $"Call was throttled (calls limit) {httpRead.Connection.ThrottlingEngineCallsLimit.LastThrottleDuration.TotalSeconds} seconds");
                                if (httpRead.Connection.ThrottlingEngineKBLimit != null && httpRead.Connection.ThrottlingEngineKBLimit.LastThrottled)
                                    OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, $"Call was throttled (kb limit) {httpRead.Connection.ThrottlingEngineKBLimit.LastThrottleDuration.TotalSeconds} seconds");
                            }

                            if (jsonDataTable != null && jsonDataTable.Rows.Count > 0)
                            {
                                // The raw text in the first cell is kept for the next pass's
                                // Bookmark or SimpleLink parsing. The table is copied because
                                // jsonDataTable is changed below.
                                lastResponse = jsonDataTable.Rows[0][0].ToString(); // get raw response
                                lastResponseTable = jsonDataTable.Copy();
                            }
                        }

                        // A pass that made no request, such as the end of paging, leaves
                        // jsonDataTable null and goes to the else branch.
                        if (jsonDataTable != null && jsonDataTable.Rows.Count > 0)
                        {
                            // SelectedColumns is a comma-separated list, and blank entries are
                            // dropped.
                            List<string> requestedColumns = (HttpReadOptions.SelectedColumns ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                            // add post http request column parameters
                            if (this.DynamicParameter != null && this.DynamicParameter.addParamsToOutput)
                            {
                                // Adds this parameter row's values to the output, as
                                // DynamicParameter asks.
                                jsonDataTable = jsonDataTable.AppendColumns(DataParams.Rows[threadId]);
                            }
                            if (HttpReadOptions.ApplyContentTx)
                            {
                                List<string> warnings;
                                jsonDataTable = ZALBEFEN.DataSync.Transformation.TxManager.ApplyContentTransformation(jsonDataTable, HttpReadOptions.PayloadTxSettings, out warnings);
                                if (warnings.Count == 0)
                                    OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, "Column Document to Resultset transformation successful");
                                else
                                {
                                    foreach (var warn in warnings)
                                    {
                                        OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, warn);
                                    }
                                }
                                // When a column list is given, the transformation's content column
                                // is added to it so the column survives the trim below.
                                if (requestedColumns.Count > 0)
                                    requestedColumns.Add(HttpReadOptions.PayloadTxSettings.TxDocumentMsgContentCol);
                            }
                            if (jsonDataTable != null)
                            {
                                OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, "Found " + jsonDataTable.Rows.Count.ToString() + " records");
                                if (hasHighWatermark)
                                {
                                    if (jsonDataTable != null && jsonDataTable.Rows.Count > 0)
                                    {
                                        // use transformation to convert high watermark
                                        if (jsonDataTable.Columns[HttpReadOptions.HighWaterMark].DataType.Name.ToLower() == typeof(string).Name.ToLower())
                                        {
                                            if (hasWatermarkType == null)
                                            {
                                                hasWatermarkType = typeof(long);
                                                var hwmConvert = jsonDataTable.ConvertColumnToDataType<long>(HttpReadOptions.HighWaterMark, true);
                                                if (!hwmConvert)
                                                {
                                                    hasWatermarkType = typeof(DateTime);
                                                    hwmConvert = jsonDataTable.ConvertColumnToDataType<DateTime>(HttpReadOptions.HighWaterMark, true);
                                                    if (!hwmConvert)
                                                        hasWatermarkType = typeof(string);
                                                }
                                            }
                                            else
                                            {
                                                if (hasWatermarkType.Name.ToLower() == typeof(long).Name.ToLower())
                                                    jsonDataTable.ConvertColumnToDataType<long>(HttpReadOptions.HighWaterMark, true);
                                                if (hasWatermarkType.Name.ToLower() == typeof(DateTime).Name.ToLower())
                                                    jsonDataTable.ConvertColumnToDataType<DateTime>(HttpReadOptions.HighWaterMark, true);
                                            }
                                        }

                                        object _lastItemTsPointer = null;
                                        // The previous pointer is converted to the same type as
                                        // the column, so GetMaxValue compares like with like when
                                        // it is given the pointer as its starting value. The
                                        // result becomes the row's new pointer, stored as text.
                                        if (!string.IsNullOrEmpty(_lastTsPointer))
                                        {
                                            _lastItemTsPointer = _lastTsPointer;
                                            if (_lastTsPointer != null && hasWatermarkType != null && hasWatermarkType != typeof(string))
                                            {
                                                if (hasWatermarkType == typeof(long))
                                                    _lastItemTsPointer = long.Parse(_lastTsPointer.ToString());
                                                if (hasWatermarkType == typeof(DateTime))
                                                    _lastItemTsPointer = DateTime.Parse(_lastTsPointer.ToString());
                                            }
                                        }

                                        _lastTsPointer = TxManager.GetMaxValue(jsonDataTable, HttpReadOptions.HighWaterMark, _lastItemTsPointer).ToString();
                                    }
                                }

                                // Every parameter column is added with this row's value, so each
                                // output row shows which parameter row produced it. Columns that
                                // already exist are left as they are.
                                if ((URIParameterList != null || bodyParameterList != null) && DataParams != null)
                                {
                                    // add dynamic parameters to output
                                    foreach (DataColumn colp in DataParams.Columns)
                                    {
                                        jsonDataTable.Columns.AddWithDefaultIfNotExists(colp, DataParams.Rows[threadId][colp.ColumnName]);
                                    }
                                }

                                // Columns are trimmed before the pipeline runs, so the pipeline
                                // sees only the selected columns.
                                jsonDataTable = jsonDataTable.RemoveColumnsNotIn(requestedColumns.ToArray());
                                jsonDataTable = ZALBEFEN.DataSync.Transformation.TxManager.ApplyTxPipeline(jsonDataTable, this.DataPipeline, _pipelineConnections, token, OnOutput);

                                // Count and TotalCount are both the row count after the pipeline.
                                // runningCount, the offset and MaxFetchCount all build on this
                                // count.
                                fetch.Count = jsonDataTable.Rows.Count;
                                fetch.TotalCount = jsonDataTable.Rows.Count;
                            }
                            OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, "Returned " + fetch.Count.ToString() + " records");

                            runningCount += fetch.TotalCount;

                            if (_lastTsPointer != null)
                            {
                                lock (syncLock)
                                {
                                    // The watermark is stored under the row's key, or "0" for a
                                    // single stream. The lock is needed because watermarks is
                                    // shared by all rows.
                                    watermarks.Set(lastToken ?? "0", _lastTsPointer);
                                }
                            }
                            fetch.Success = true;
                        }
                        else
                        {
                            // An empty or absent response ends this row's paging. Watermarks
                            // stored earlier stay in the shared store.
                            _lastTsPointer = "";
                            hasMoreRows = false;
                        }
                        fswatch.Stop();

                        fetch.Duration = fswatch.Elapsed;
                        if (jsonDataTable != null && jsonDataTable.Rows.Count > 0)
                        {
                            lock (syncLock)
                            {
                                // Staging writes are serialized across rows. The last argument is
                                // true only for the first batch of the whole run, whichever row
                                // produces it.
                                jsonDataTable = jsonDataTable.CDCMapReduce(fetch, StagingArea, token, _captureDeletes, resFetch.Count == 0);

                                resFetch.Add(fetch);
                            }
                        }

                        // Cancellation ends this row's loop. Parallel.For also stops starting new
                        // rows and throws OperationCanceledException.
                        if (token.IsCancellationRequested)
                            return;

                        if (MaxFetchCount > 0 && runningCount >= MaxFetchCount)
                            hasMoreRows = false;
                        // A successful page that yields zero rows after the pipeline ends paging
                        // for this row.
                        if (fetch.Success && fetch.Count == 0)
                            hasMoreRows = false;
                    } while (hasMoreRows);
                });

                // When no batches were produced, LastHighWatermark keeps whatever value an earlier
                // Start left in it.
                if (resFetch.Count == 0)
                {
                    OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, "No data found.");
                }
                else
                {
                    if (hasHighWatermark)
                    {
                        if (URIParameterList != null || bodyParameterList != null)
                        {
                            // In the parameterized case the whole map of watermarks per key is
                            // serialized, so the next run can pass it back as lastTsPointer.
                            LastHighWatermark = watermarks.Serialize();
                        }
                        else
                        {
                            // hwmParamKeyToUse is null when there are no parameter rows, so this
                            // reads the single stream stored under "0".
                            LastHighWatermark = watermarks.Get(hwmParamKeyToUse ?? "0");
                        }
                    }
                }
            }
            else
            {
                OnOutput?.Invoke(this.StagingArea.JobKey, "HTTP Source", MessageLevel.Debug, "No dynamic parameter records found.");
            }
            return resFetch.ToArray();
        }

        /// <summary>
        /// Sets MaxFetchCount on the instance, so the limit also applies to later calls of the
        /// other Start overload.
        /// </summary>
        public FetchResult[] Start(int topNHeuristic, string lastTsPointer, CancellationToken token)
        {
            this.MaxFetchCount = topNHeuristic;
            return Start(lastTsPointer, token);
        }

        /// <summary>
        /// Reports tracking when HighWaterMarkParam is set. Start also needs HighWaterMark to be
        /// set before it records any value.
        /// </summary>
        public bool TracksTimeStamps { get { return !string.IsNullOrEmpty(HttpReadOptions.HighWaterMarkParam); } }
        public bool TracksDelTimeStamps { get { return false; } }

        /// <summary>
        /// Returns LastHighWatermark whenever tracking is on and at least one result exists. The
        /// contents of the results are not read.
        /// </summary>
        public string GetLastTsPointerFromResult(FetchResult[] allResults)
        {
            string res = null;
            if (TracksTimeStamps && allResults != null && allResults.Length > 0)
            {
                res = LastHighWatermark;
            }
            return res;
        }

        /// <summary>
        /// Watermarks for deletes are not tracked by this source, so this returns null.
        /// </summary>
        public string GetLastDelTsPointerFromResult(FetchResult[] allResults)
        {
            return null;
        }
    }
}
