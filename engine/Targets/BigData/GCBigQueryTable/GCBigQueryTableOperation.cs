/*
 * Writes batches of DataTable rows into a Google BigQuery table. Project, dataset and table names
 * come from a per-instance override first, then the options, then the connection.
 * BuildPayloadToSend gets the target shape from GetTargetTableToUse, which reads the remote schema
 * through GetRemoteTableSchema and, when allowed, creates the table through CreateRemoteTable. It
 * then copies a slice of source rows into that shape and hands the filled table to Send. Send
 * drops columns the remote table lacks, writes the rows to a temporary Parquet file, uploads it as
 * a load job, polls until the job finishes and then deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Google.Apis.Bigquery.v2.Data;
using Google.Cloud.BigQuery.V2;
using System.Data.SqlClient;
using ZALBEFEN.Utilities.Data;


namespace ZALBEFEN.DataSync.Targets.BigData.GCBigQueryTable
{
	public class GCBigQueryTableOperation : BaseBigDataWriteOperation, IBigDataOperation
	{
		/// <summary>
		/// BuildPayloadToSend outputs a DataTable, and Send casts its payload back to DataTable.
		/// </summary>
		public Type ExpectedPayloadType { get => typeof(DataTable); }

        /// <summary>
        /// A fixed batch limit of 1000 rows exposed to callers.
        /// </summary>
        public int MAX_BATCH_COUNT
        {
            get
            {
                return 1000;
            }
        }

        /// <summary>
        /// The name properties and every remote call need these two fields; the parameterless
        /// constructor leaves them null.
        /// </summary>
        GCBigQueryTableConnection _connection = null;
        GCBigQueryTableOptions _options = null;


        public GCBigQueryTableOperation() { }

        public GCBigQueryTableOperation(GCBigQueryTableConnection connection, GCBigQueryTableOptions options,CancellationToken token)
        {
            _connection = connection;
            _options = options;
            // _token belongs to the base class; Send links it with its own timeout, so either one
            // can cancel the job poll.
            _token = token;
        }

        /// <summary>
        /// Set through the name properties' setters; a non-null override wins over both the options
        /// and the connection.
        /// </summary>
        string _projectOverride = null;
        string _datasetOverride = null;
        string _tableOverride = null;

		public string DatabaseNameToUse
		{
			get 
			{
				// With no override, an empty Container falls back to the connection's
				// DatabaseName; a Container of "sales" gives "sales".
				return _datasetOverride ?? (string.IsNullOrEmpty(_options.Container) ? _connection.DatabaseName : _options.Container);
            }
			set
            {
                _datasetOverride = value;
            }
		}

		public string TableNameToUse
		{
			get { return _tableOverride ?? (string.IsNullOrEmpty(_options.Table) ? _connection.TableName : _options.Table); }
			set { _tableOverride = value; }
		}

		public string AccountToUse
		{
			get
			{
                return _projectOverride ?? (string.IsNullOrEmpty(_options.Project) ? _connection.ProjectId : _options.Project);
            }
			set
            {
                _projectOverride = value;
            }
		}


        /// <summary>
        /// No per-row message objects are produced here; payloads are whole tables built by
        /// BuildPayloadToSend.
        /// </summary>
        public object BuildMessageObject(string payload, DataRow dr)
        {
            return null;
        }


        /// <summary>
        /// Probes with GetDataset, and only a 404 GoogleApiException leads to CreateDataset; any
        /// other API error propagates. A null name defaults to DatabaseNameToUse.
        /// </summary>
        public void CreateDatabaseIfNotExists(string name = null)
        {
            var client = _connection.GetQueryTableConnection();
            string projectId = AccountToUse;
            name = name ?? DatabaseNameToUse;

            try
            {
                // See if the dataset already exists
                var dataset = client.GetDataset(projectId, name);
            }
            catch (Google.GoogleApiException ex)
            {
                //proceed to create it below if this ex is no such dataset, otherwise rethrow
                if (ex.Error.Code == 404)
                {
                    // The returned dataset is discarded; a failed creation surfaces as an
                    // exception from CreateDataset.
                    var dataset = client.CreateDataset(projectId, name);
                }
                else throw;
            }
        }

        /// <summary>
        /// A null schema means the table is missing; it is created from the source columns only
        /// when CreateTableIfNeeded is set. The shared mapper then returns the table to fill and
        /// sets columnMapping.
        /// </summary>
        public DataTable GetTargetTableToUse(DataTable sourceTable, out Dictionary<string, string> columnMapping)
        {
            columnMapping = null;

            DataTable targetTable = GetRemoteTableSchema();

            //try creating the table only if no ex was raised and the Create option is set.
            if (targetTable == null && _options.CreateTableIfNeeded)
            {
                targetTable = CreateRemoteTable(sourceTable, _options);
            }

            targetTable = DataProcessing.DataOperations.GetMappedTargetTableToUse(sourceTable, _options.ColumnsMapping, targetTable, out columnMapping);

            return targetTable;
        }

        /// <summary>
        /// Does the mapping inline. With no remote schema (null or zero columns) it clones the
        /// source structure and renames columns by a case-insensitive key match. It then builds a
        /// reverse lookup and drops target columns that are missing from the source.
        /// </summary>
        public DataTable GetTargetTableToUse_OLD(DataTable sourceTable, out Dictionary<string, string> columnMapping)
        {
            columnMapping = null;

            DataTable targetTable = GetRemoteTableSchema();

            //try creating the table only if no ex was raised and the Create option is set.
            if (targetTable == null && _options.CreateTableIfNeeded)
            {
                targetTable = CreateRemoteTable(sourceTable, _options);
            }

            //without a remote schema, take the source structure and apply the mapped names
            if (targetTable == null || targetTable.Columns.Count == 0)
            {
                targetTable = sourceTable.Clone();
                if (_options.ColumnsMapping != null)
                {
                    foreach (DataColumn col in targetTable.Columns)
                    {
                        // Example: a mapping of {"CustName":"customer_name"} renames a source
                        // column "custname" to "customer_name"; unmatched columns keep their own
                        // name.
                        var mappedName = _options.ColumnsMapping.Count(p => p.Key.ToLower() == col.ColumnName.ToLower()) == 0 ? null : _options.ColumnsMapping.First(p => p.Key.ToLower() == col.ColumnName.ToLower()).Value;
                        col.ColumnName = mappedName ?? col.ColumnName;
                    }
                }
            }

            //build the reverse lookup and drop the columns missing in the target
            if (_options.ColumnsMapping != null)
            {
                columnMapping = DataProcessing.DataOperations.BuildReverseLookup(targetTable, _options.ColumnsMapping);
                targetTable = targetTable.RemoveMissingColumnsInTarget(sourceTable, columnMapping);
            }

            return targetTable;
        }

        //was a shared method but making them specific to this target to allow for schemaless targets
        public DataTable CreateRemoteTable(DataTable dataTable, IBigDataTargetOptions options)
        {
            DataTable targetTable = null;

            var client = _connection.GetQueryTableConnection();
            string projectId = AccountToUse;
            string datasetId = DatabaseNameToUse;
            string tableid = TableNameToUse;

            // Assigning an empty dictionary changes the caller's options object, so the lookups
            // below need no null checks.
            if (options.ColumnsMapping == null)
                options.ColumnsMapping = new Dictionary<string, string>();

            try
            {
                TableReference tableRef = new TableReference
                {
                    DatasetId = datasetId,
                    ProjectId = projectId,
                    TableId = tableid
                };

                TableSchema schema = new TableSchema();
                var fields = new List<TableFieldSchema>();

                foreach (DataColumn col in dataTable.Columns)
                {
                    //set the column name and check for mapping
                    TableFieldSchema field = new TableFieldSchema
                    {
                        Name = col.ColumnName
                    };

                    if (options.ColumnsMapping.Count(p => p.Key.ToLower() == col.ColumnName.ToLower()) > 0)
                        field.Name = options.ColumnsMapping.First(p => p.Key.ToLower() == col.ColumnName.ToLower()).Value; //set to the mapped column name

                    // Matches on the lowercased CLR type name; for example System.Int32 gives
                    // "int32", System.Byte[] gives "byte[]" and System.DateTimeOffset gives
                    // "datetimeoffset".
                    switch (col.DataType.Name.ToLower())
                    {
                        case "string":
                            field.Type = "STRING";
                            break;
                        case "byte":
                        case "int16":
                        case "int":
                        case "int32":
                        case "int64":
                        case "long":
                            field.Type = "INTEGER";
                            break;
                        case "byte[]":
                            field.Type = "BYTES";
                            break;
                        case "float":
                        case "single":
                        case "double":
                        case "real":
                            field.Type = "FLOAT";
                            break;
                        case "decimal":
                            // Precision 20 with scale 9 leaves at most 11 digits before the
                            // decimal point.
                            field.Type = "NUMERIC";
                            field.Precision = 20;
                            field.Scale = 9;
                            break;
                        case "bool":
                        case "boolean":
                            field.Type = "BOOLEAN";
                            break;
                        case "datetime":
                        case "datetimeoffset":
                            field.Type = "TIMESTAMP";
                            break;
                        // Types such as Guid or TimeSpan fall back to STRING, with a description
                        // that records the original type name.
                        default:
                            field.Type = "STRING";
                            field.Description = "Auto-type mapping unknown. Original type: " + col.DataType.Name;
                            break;
                    }

                    if (field != null)
                    {
                        // Names are compared without case, so if source columns "Id" and "ID" both
                        // reach this point, only the first becomes a field.
                        if (fields.Count(p => p.Name.ToLower() == field.Name.ToLower()) == 0)
                            fields.Add(field);
                    }
                }

                schema.Fields = fields;
                // The created table is discarded; the schema is reloaded below instead.
                var resultTable = client.CreateTable(tableRef, schema);
            }
            catch (Google.GoogleApiException gex)
            {
                // Logs the API message, then rethrows with the original stack.
                System.Diagnostics.Debug.WriteLine(gex.Message);
                throw;
            }

            //refresh the table structure
            targetTable = GetRemoteTableSchema();

            return targetTable;
        }


        /// <summary>
        /// Returns a DataTable built from the remote schema by the BigQuery source reader's
        /// builder, or null when the table is not found (404). Other API errors propagate. Callers
        /// read null as "table missing".
        /// </summary>
        public DataTable GetRemoteTableSchema()
        {
            DataTable targetTable = null;

            var client = _connection.GetQueryTableConnection();
            string projectId = AccountToUse;
            string datasetId = DatabaseNameToUse;
            string tableid = TableNameToUse;

            try
            {
                // See if the table already exists
                var table = client.GetTable(projectId, datasetId, tableid);
                targetTable = Sources.BigData.GCBigQueryDBSource.GCBigQueryDBReadOperation.BuildTableFromSchema(table.Schema, false);
            }
            catch (Google.GoogleApiException ex)
            {
                //proceed to create it below if this ex is no such table, otherwise rethrow
                if (ex.Error.Code == 404)
                    System.Diagnostics.Debug.WriteLine(ex.Message);
                else throw;
            }

            return targetTable;
        }


        /// <summary>
        /// In preview, table creation is switched off on this instance's options, and that stays in
        /// effect for later calls. Rows from start onward, up to batchCount, are copied into new
        /// target rows. Example: 2500 source rows, start 2000 and batchCount 1000 copy 500 rows and
        /// return 500.
        /// </summary>
        public int BuildPayloadToSend(DataTable sourceData,
                                        IBigDataTargetOptions options,
                                        int start, int batchCount,
                                        List<Connections.ConnectionItem> _pipelineConnections,
                                        ExecutionDebugOutputDelegate OnOutput,
                                        CancellationToken token,
                                        bool preview,
                                        out object dataItems)
        {

            //if an operation IS NOT necessary, we can still import as GC will produce the dataset if it doesn't exist, but we won't want that in a preview request
            if (preview)
                this._options.CreateTableIfNeeded = false;


            Dictionary<string, string> ColumnMapping = null;

            //Note: if the table doesn't exist, it will allow the batch to be pulled, transformed and returned, but not written to the target at this time
            //more sophisticated options, files created, large tables created etc, would all be available within the transformed pipeline data
            DataTable _DataTable = GetTargetTableToUse(sourceData, out ColumnMapping);

            int actualBatchSize = 0;
            // Select() returns every row and Skip moves to the batch offset; if batchCount is zero
            // or negative the counter never equals it, so all remaining rows are copied.
            foreach (DataRow dr in sourceData.Select().Skip(start))
            {
                DataRow targetRow = _DataTable.NewRow();
                // The base-class helper fills the new row, using ColumnMapping to pair source and
                // target columns.
                FillTargetRowFromSource(dr, targetRow, ColumnMapping);
                _DataTable.Rows.Add(targetRow);

                actualBatchSize++;
                if (actualBatchSize == batchCount)
                {
                    break;
                }
            } //for

            dataItems = _DataTable;
            return actualBatchSize;
        } //ex


        public Throttling.RateResults Send(object payload, int timeout, bool isFirstCall)
        {
            Throttling.RateResults result = new Throttling.RateResults();

            long payloadSize = 0;
            // A timeout of 0 becomes 5 seconds; it limits the job poll, not the upload.
            if (timeout == 0) timeout = 5;


            Stopwatch watch = new Stopwatch();
            watch.Start();

            var client = _connection.GetQueryTableConnection();
            string projectId = AccountToUse;
            string datasetId = DatabaseNameToUse;
            string tableid = TableNameToUse;

            // The cast throws InvalidCastException if the payload is not a DataTable.
            DataTable targetData = (DataTable)payload;

            // See if the table already exists
            var table = client.GetTable(projectId, datasetId, tableid);

            //filter out the columns that do not exist in the remote table
            if (table.Schema != null)
            {
                // Walks from the last column down, so RemoveAt never shifts a column still to be
                // visited; with 3 columns, index 2 is checked first.
                for (int x = targetData.Columns.Count; x > 0; x--)
                {
                    var c = targetData.Columns[x - 1];

                    // A column is kept only when exactly one remote field matches its name without
                    // case.
                    bool existsInTarget = table.Schema.Fields.Count(p => p.Name.ToLower() == c.ColumnName.ToLower()) == 1;

                    if (!existsInTarget)
                    {
                        targetData.Columns.RemoveAt(x - 1);
                    }
                }
            }

            //api options for parquet format
            var opts = new UploadParquetOptions
            {
                WriteDisposition = isFirstCall ? (WriteDisposition)_options.TargetWriteOptions : WriteDisposition.WriteAppend,
                AllowUnknownFields = true
            };

            //write a temp file for the Parquet file loader
            //https://cloud.google.com/bigquery/docs/exporting-data

            string tempFolder = System.IO.Path.GetTempPath();
            // The Parquet writer's configuration points it at the local temp folder.
            var opts_dynamic = new { service = "localpath", localpath = tempFolder };
            var configJson = Newtonsoft.Json.JsonConvert.SerializeObject(opts_dynamic);

            var parquetTargetFile = new ZALBEFEN.DataSync.Drive.File.ParquetFile.ParquetTargetFile();
            // A GUID name keeps concurrent sends from writing to the same temp file.
            parquetTargetFile.FileName = Guid.NewGuid().ToString() + ".parquet";
            var fullFilePath = System.IO.Path.GetTempPath() + "\\" + parquetTargetFile.FileName;

            Drive.File.ParquetFile.ParquetWriter pqWriter = new Drive.File.ParquetFile.ParquetWriter(configJson, parquetTargetFile);
            pqWriter.Write(targetData, fullFilePath, true);

            // The Parquet file's length in bytes becomes the reported payload size.
            payloadSize = new System.IO.FileInfo(fullFilePath).Length;

            try
            {
                //https://cloud.google.com/bigquery/docs/reference/libraries#client-libraries-usage-csharp
                //now stream it to the remote host
                using (var fileStream = System.IO.File.OpenRead(fullFilePath))
                {
                    // The first call uses the configured write disposition cast from
                    // TargetWriteOptions; later calls append, so later batches of a run add to the
                    // earlier ones.
                    BigQueryJob job = table.UploadParquet(fileStream, opts);

                    // No overall expiry is set. Polls start 250 ms apart, and each delay grows by
                    // a factor of 1.25 up to 5 seconds, so only the token below ends the wait
                    // early.
                    var pollSettings = new Google.Api.Gax.PollSettings(Google.Api.Gax.Expiration.None, TimeSpan.FromMilliseconds(250), 1.25, TimeSpan.FromSeconds(5));
                    var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
                    // The poll is cancelled when the timeout elapses or when the operation's own
                    // token is cancelled, whichever comes first.
                    var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, _token);
                    var result1 = client.PollJobUntilCompletedAsync(job.Reference.JobId,null, pollSettings, linkedToken.Token);
                    // Result blocks this synchronous method; a cancellation or a failure surfaces
                    // wrapped in an AggregateException.
                    var finalJob = result1.Result;
                    
                    //check the result
                    if(finalJob.Status.ErrorResult != null)
                    {
                        // Each job error message is added on its own line after the header text.
                        string errMsg = "Error processing upload job request.";
                        foreach(var e in finalJob.Status.Errors)
                        {
                            errMsg += System.Environment.NewLine + e.Message;
                        }
                        throw new Exception(errMsg);
                    }
                }

                result.TotalsKBSent = payloadSize; //the true original file size of the dataset sent to the remote repository
                // Each Send counts as one call, whatever the number of rows.
                result.TotalCallsMade = 1;

                return result;
            }
            finally
            {
                // Runs in finally, so the temp file is removed whether the upload succeeded or
                // threw; delete failures are swallowed so they do not replace the result or the
                // original exception.
                try
                {
                    
                    if (System.IO.File.Exists(fullFilePath))
                        System.IO.File.Delete(fullFilePath);
                }
                catch
                {
                }
            }


        } //ex
    }
}
