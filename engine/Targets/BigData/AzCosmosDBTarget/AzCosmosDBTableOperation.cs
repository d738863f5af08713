/*
 * Writes DataTable rows into an Azure Cosmos DB container as JSON documents. BuildPayloadToSend
 * maps a slice of source rows into a target table, creating the container first unless previewing.
 * It then turns each row into a JSON string, either from a document template with functions
 * evaluated or from plain column serialization. Send takes that list of strings, checks each for
 * an "id" and the partition key path, upserts them all concurrently, waits for every task, and
 * reports KB sent and calls made. Database, container and account names resolve from an override
 * first, then options, then the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZALBEFEN.DataSync.DataProcessing;
using ZALBEFEN.DataSync.Throttling;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Azure.Cosmos;
using System.Threading;
using System.Threading.Tasks;

namespace ZALBEFEN.DataSync.Targets.BigData.AzCosmosDBTarget
{
    public class AzCosmosDBTableOperation : BaseBigDataWriteOperation, IBigDataOperation
	{
        public int MAX_BATCH_COUNT { get => 1000; }
        /// <summary>
        /// Send casts the payload to List&lt;string&gt;, which is what BuildPayloadToSend produces.
        /// </summary>
        public Type ExpectedPayloadType { get => typeof(List<string>); }

        /// <summary>
        /// Set only by the three-argument constructor; with the parameterless one these stay null
        /// and the name getters dereference _options.
        /// </summary>
        private AzCosmosDBConnection _connection = null;
		private AzCosmosDBTableOptions _options = null;

        /// <summary>
        /// A non-null override set through the matching property wins over both options and
        /// connection.
        /// </summary>
        private string _projectOverride = null;
        private string _datasetOverride = null;
        private string _tableOverride = null;

        public AzCosmosDBTableOperation() { }

		public AzCosmosDBTableOperation(AzCosmosDBConnection connection, AzCosmosDBTableOptions options, CancellationToken token)
		{
			_connection = connection;
			_options = options;
			_token = token;
		}

        public string DatabaseNameToUse 
        { 
            get 
                { 
                    // The database name is taken from the options' Container field; e.g. with no
                    // override and an empty Container, the connection's DatabaseName is used.
                    return _datasetOverride ?? (string.IsNullOrEmpty(_options.Container) ? _connection.DatabaseName : _options.Container); 
                } 
            set 
                { 
                    _datasetOverride = value; 
                } 
        }

        public string TableNameToUse 
        { 
            get 
                { 
                    return _tableOverride ?? (string.IsNullOrEmpty(_options.Table) ? _connection.TableName : _options.Table); 
                } 
            set 
                { 
                    _tableOverride = value; 
                } 
        }

        public string AccountToUse 
        { 
            get 
                { 
                    return _projectOverride ?? (string.IsNullOrEmpty(_options.Project) ? _connection.AccountName : _options.Project); 
                } 
            set 
                { 
                    _projectOverride = value; 
                } 
        }

        public object BuildMessageObject(string payload, DataRow dr)
        {
            return null;
        }

        /// <summary>
        /// Blocks on the async call; a null argument falls back to DatabaseNameToUse.
        /// </summary>
        public void CreateDatabaseIfNotExists(string databaseName = null)
        {
            CosmosClient clsCosmosClient = _connection.GetConnection();
            var databaseResponse = clsCosmosClient.CreateDatabaseIfNotExistsAsync(databaseName ?? DatabaseNameToUse).Result;
        }

        /// <summary>
        /// Creates the container named by TableNameToUse, using the options' key field as the
        /// partition key path, and always returns null so that mapping in GetTargetTableToUse has
        /// no destination schema to use.
        /// </summary>
        public DataTable CreateRemoteTable(DataTable table, IBigDataTargetOptions options)
		{
            if (options != null)
            {
                CosmosClient clsCosmosClient = _connection.GetConnection();

                string containerId = TableNameToUse;
                string partitionKey = options.KeyFieldName;
                // Cosmos partition key paths must start with a slash: "Title" becomes "/Title",
                // while "/a/b" stays as is.
                if (!partitionKey.StartsWith(@"/")) partitionKey = @"/" + partitionKey;

                var containerResponse = clsCosmosClient.GetDatabase(DatabaseNameToUse)
                                               .CreateContainerIfNotExistsAsync(
                                                    id: containerId,
                                                    partitionKeyPath: partitionKey
                                               ).Result;
            }

            return null;
		}

        public DataTable GetRemoteTableSchema()
        {
            return null;
        }

        public DataTable GetTargetTableToUse(DataTable sourceTable, out Dictionary<string, string> columnMapping)
		{
            return GetTargetTableToUse(sourceTable, out columnMapping, createTargetTable: true);
        }

        public DataTable GetTargetTableToUse(DataTable sourceTable, out Dictionary<string, string> columnMapping, bool createTargetTable)
        {
            //
            // In our case we need to execute the mapping with the destination table, if returned, or else the original table.
            // Doing this will allow preparing the original data to the extent allowed by the backend (no schema definition supported)
            //
            DataTable destinationTable = null;
            // In preview mode no container call is made and a null destination is passed to the
            // mapping.
            if (createTargetTable)
                destinationTable = CreateRemoteTable(sourceTable, _options);

            destinationTable = DataOperations.GetMappedTargetTableToUse(sourceTable, _options.ColumnsMapping, destinationTable, out columnMapping);

            return destinationTable;
        }

        public RateResults Send(object payload, int timeout, bool isFirstCall)
        {

            RateResults outputData = new RateResults();

            double serializedPayloadSizeKB = 0;

            // Example: 250 documents give 5 * 250 / 100 = 12 seconds with integer division; 100 or
            // fewer keep 5 seconds.
            if (timeout == 0)
            {
                timeout = 5; //5 seconds is default timeout for now

                if (((List<string>)payload).Count > 100) timeout = (5 * ((List<string>)payload).Count) / 100;
            }

            CosmosClient clsCosmosClient = _connection.GetConnection();
            Container _container = clsCosmosClient.GetContainer(DatabaseNameToUse, TableNameToUse);

            // The linked token cancels the upserts on either the timeout or the operation's own
            // cancellation token.
            var ctsTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
            var cts = CancellationTokenSource.CreateLinkedTokenSource(new CancellationToken[] { ctsTimeout.Token, _token });

            // Defined the JSON key for the partitioning key field specified in options
            // We expect it to be in X.Y.Z format (e.g. /this/is.right)
            string partKey = _options.KeyFieldName.Replace("/", ".");   
            // Worked trace: "/a/b" becomes ".a.b" and then "$.a.b"; "Title" becomes ".Title" and
            // then "$.Title", a JSONPath usable with SelectToken.
            if (!partKey.StartsWith(@".")) partKey = @"." + partKey;    // if not specified from root (e.g. /Title) -> assumes it is at the root object: ".Title"
            if (!partKey.StartsWith(@"$")) partKey = @"$" + partKey;    // now we add the rooting char according to format

            try
            {
                List<Task> tasks = new List<Task>();
                Dictionary<int, string> taskIds = new Dictionary<int, string>();
                Dictionary<int, string> taskIdsErrors = new Dictionary<int, string>();
                foreach (string doc in (System.Collections.IEnumerable)payload)
                {
                    // Size is added before the empty check, so an empty string adds 0 KB and then
                    // throws.
                    serializedPayloadSizeKB += ((double)System.Text.Encoding.UTF8.GetBytes(doc).Length) / 1024.0;

                    if (string.IsNullOrEmpty(doc))
                    {
                        throw new Exception("Empty payload detected -- cannot forward data to CosmosDB");
                    }

                    // The document is parsed twice: the dynamic object is the upsert body, while
                    // the JObject is used only for lookups.
                    dynamic d = JsonConvert.DeserializeObject(doc);

                    var jObject = JObject.Parse(doc);

                    // Looks only for a top-level property named exactly "id", which Cosmos
                    // requires on every item.
                    var idToken = jObject.SelectToken("id");
                    if (idToken == null) throw new Exception("Cannot save to CosmosDB table. 'id' property not found in document. This field is case-sensitive.");

                    var token = jObject.SelectToken(partKey);
                    if (token == null) throw new Exception("Cannot save to CosmosDB table. PartitionKey path not found: " + _options.KeyFieldName + " in document.");

                    dynamic partKeyValue = token.ToObject<dynamic>();

                    // A JSON null at the key path converts to null here, so present-but-null keys
                    // are rejected too.
                    if (partKeyValue == null)
                    {
                        throw new Exception("Error setting the Partition Key field: path not found or null value: " + partKey);
                    }

                    // Upsert creates or replaces the item with the same id in that partition; the
                    // key value is passed as its string form, so numeric keys are sent as strings.
                    Task createTask = _container.UpsertItemAsync(
                        item: d,
                        partitionKey: new PartitionKey(partKeyValue.ToString()),
                        requestOptions: new ItemRequestOptions { IndexingDirective = IndexingDirective.Default },
                        cancellationToken: cts.Token);

                    taskIds.Add(createTask.Id, doc);
                    // Keyed by task Id so that a failed task can be reported with its partition
                    // key value.
                    taskIdsErrors.Add(createTask.Id, partKeyValue.ToString());

                    tasks.Add(createTask);
                }

                // Polls for completion instead of waiting on whenAll, so no AggregateException is
                // raised here; each task is inspected below.
                Task whenAll = Task.WhenAll(tasks);
                while (!whenAll.IsCompleted)
                { Task.Delay(10).Wait(); }

                // Tasks are checked in submission order and the first faulted or cancelled one
                // throws, so only one error is reported even if several failed.
                foreach (Task t in tasks)
                {
                    if (t.IsFaulted)
                    {
                        string faultykey = taskIdsErrors[t.Id];
                        string errorMsg = "Failed to save payload in CosmosDB (key: " + faultykey + "): " + ExceptionHandling.GetRootExceptionMsg(t.Exception);
                        throw new Exception(errorMsg);
                    }
                    else if (t.IsCanceled) { throw new Exception("Failed to save payload in CosmosDB: operation was cancelled or timed out."); }
                }

                // Reached only when every upsert completed successfully.
                outputData.TotalsKBSent = serializedPayloadSizeKB;
                outputData.TotalCallsMade = tasks.Count;

                return outputData;
            }
            finally
            {
                clsCosmosClient.Dispose();
            }
        }

        /// <summary>
        /// Returns the number of source rows consumed, which can exceed the number of documents
        /// produced when a row serializes to an empty string.
        /// </summary>
        public int BuildPayloadToSend(DataTable sourceData, IBigDataTargetOptions options, int start, int batchCount, List<ZALBEFEN.DataSync.Connections.ConnectionItem> _pipelineConnections, ExecutionDebugOutputDelegate OnOutput, CancellationToken token, bool preview, out object dataItemsOut)
        {
            List<string> newList = null;
            Dictionary<string, string> colMapping;
            // Preview skips container creation but still applies the column mapping.
            DataTable targetTable = GetTargetTableToUse(sourceData, out colMapping, createTargetTable: (!preview));

            int count = 0;
            // Takes rows from index start onward; count is incremented before the comparison, so a
            // batchCount of 0 or less never matches and every remaining row is taken.
            foreach (DataRow dr in sourceData.Select().Skip(start))
            {
                DataRow targetRow = targetTable.NewRow();

                FillTargetRowFromSource(dr, targetRow, colMapping);

                targetTable.Rows.Add(targetRow);

                count++;
                if (count == batchCount) { break; }
            }

            // With no rows taken, dataItemsOut stays null rather than an empty list.
            if (count > 0)
            {
                // Key column options apply only to column serialization; a custom template is
                // expected to place its own key fields.
                if (options.UsesKeyField && !options.UsesCustomDocumentTemplate)
                    targetTable = ApplyKeyColumnOptions(targetTable, options, _pipelineConnections, token);

                newList = new List<string>();
                DataColumn[] columnArray = BaseTargetSystem.GetColumnArray(targetTable);
                foreach (DataRow dr in targetTable.Rows)
                {
                    string ser = null;

                    if (options.UsesCustomDocumentTemplate)
                    {
                        // The template is filled with this row's column values before any
                        // functions in it are evaluated.
                        ser = BaseTargetSystem.ParseJson(options.DocumentTemplate, columnArray, dr, true, "\\");

                        ser = AlravioFunctions.FunctionProcessor.EvalFunctions(ser, _pipelineConnections, OnOutput, token);

                        // The parse result is discarded and any exception is swallowed, so the
                        // string is kept as is; Send parses each document again.
                        try
                        {
                            // Final check for valid serilized object
                            Newtonsoft.Json.JsonConvert.DeserializeObject(ser);
                        }
                        catch { }
                    }
                    else
                    {
                        // Every column of the target table is serialized, in column order.
                        List<string> colList = columnArray.Select(p => p.ColumnName).ToList();
                        ser = ZALBEFEN.DataSync.Drive.File.Json.JsonWriter.Serialize(dr, colList);
                    }

                    // Null or empty serializations are dropped, so the list can be shorter than
                    // count.
                    if (!string.IsNullOrEmpty(ser)) newList.Add(ser);
                }
            }

            dataItemsOut = newList;

            return count;
        }
    }
}
