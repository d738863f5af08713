/*
 * Runs the configured select command against a Cosmos DB container through a stream iterator and
 * returns each document as JSON text in a one-column "data" table. Paging state is left in
 * LastContinuationToken and HasMoreRecords, and a later Read given that token resumes where this
 * one stopped. Database and container names come from the options when set, otherwise from the
 * connection.
 */
namespace ZALBEFEN.DataSync.Sources.BigData.AzCosmosDBSource
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using ZALBEFEN.DataSync.Http;
    using ZALBEFEN.DataSync.Targets.BigData.AzCosmosDBTarget;
    using ZALBEFEN.DataSync.ScriptBuilder;
    using ZALBEFEN.DataSync.Shared;
    using Microsoft.Azure.Cosmos;

    public class AzCosmosDBReadOperation : IBigDataReadOperation
    {
        public event OnTokenBearerChangeDelegate OnTokenBearerChange;
        public BigDataReadOptions Options { get; private set; }
        public AzCosmosDBConnection Connection { get; private set; }
        public CancellationTokenSource Token { get; set; } = null;
        public object LastContinuationToken { get; set; }
        public bool HasMoreRecords { get; set; }

        public AzCosmosDBReadOperation(BigDataReadOptions options, AzCosmosDBConnection connection)
        {
            this.Options = options;
            this.Connection = connection;
            // Sets the result type on the options object passed in, so the caller's instance sees
            // JSON too.
            this.Options.ResultDataType = ResultDataTypeEnum.JSON;
        }

        public int LastContentByteCount { get; set; }

        public string TableNameToUse
        {
            get
            {
                // A non-empty option name, trimmed, wins over the connection's name.
                if (!string.IsNullOrEmpty(this.Options.TableName))
                {
                    return this.Options.TableName.Trim();
                }
                return Connection.TableName;
            }
        }

        public string DatabaseNameToUse
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Options.DatabaseName))
                {
                    return this.Options.DatabaseName.Trim();
                }
                return Connection.DatabaseName;
            }
        }

        bool IBigDataReadOperation.HideDBName { get { return false; } }
        bool IBigDataReadOperation.HideTableName { get { return false; } }

        /// <summary>
        /// Preview read with a 15-second limit that stops after the first page.
        /// </summary>
        public DataTable Peek(int count = 1, int timeout = 15)
        {
            return this.Read(count, timeout, true);
        }

        public DataTable Read(int count = 0, int timeout = 300, bool previewData = false, string continuationToken = null)
        {
            // A new source replaces a missing or cancelled one, so an earlier cancel doesn't abort
            // this read.
            if (Token == null || Token.IsCancellationRequested) Token = new CancellationTokenSource();

            DataTable outTable = new DataTable();
            outTable.Columns.Add("data");
            long totalReadCount = 0;

            CosmosClient conn = Connection.GetConnection();

            Container container = conn.GetContainer(DatabaseNameToUse, TableNameToUse);

            string pkey = Options.PartitionKey;
            if (string.IsNullOrEmpty(pkey)) pkey = "id";

            var refreshTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
            // The linked token ends page reads when the timeout, counted across the whole call,
            // runs out or when Token is cancelled.
            CancellationTokenSource cts1 = CancellationTokenSource.CreateLinkedTokenSource(refreshTokenSource.Token, this.Token.Token);

            Stopwatch sw = new Stopwatch();
            sw.Start();

            string query = Options.SelectCommand;
            var sqlQueryText = new QueryDefinition(query);

            // Cleared first so an empty result leaves no token from a previous call.
            this.LastContinuationToken = null;
            this.HasMoreRecords = false;

            var requestOptions = new QueryRequestOptions();
            // Limits each page to count items; zero keeps the service's default page size.
            if (count > 0) requestOptions.MaxItemCount = count;

            using (FeedIterator resultSetIterator = container.GetItemQueryStreamIterator(sqlQueryText, continuationToken, requestOptions))
            {
                while (resultSetIterator.HasMoreResults)
                {
                    // Blocks on each page; a cancellation surfaces as an exception from here.
                    ResponseMessage pageResponse = resultSetIterator.ReadNextAsync(cts1.Token).Result;

                    if (pageResponse.IsSuccessStatusCode)
                    {
                        LastContinuationToken = pageResponse.ContinuationToken;
                        HasMoreRecords = !string.IsNullOrEmpty(pageResponse.ContinuationToken);

                        using var sr = new StreamReader(pageResponse.Content);

                        using var reader = new Newtonsoft.Json.JsonTextReader(sr);
                        var batch = Newtonsoft.Json.Linq.JObject.Load(reader);
                        // Each response page is a JSON object whose "Documents" array holds the
                        // items; each item is stored as its indented JSON text.
                        foreach (Newtonsoft.Json.Linq.JObject json in batch["Documents"])
                        {
                            string rowData = json.ToString();

                            outTable.Rows.Add(new object[] { rowData });
                            
                            totalReadCount++;
                            // With count 0 this never matches, since the running total is at least
                            // 1 here.
                            if (totalReadCount == count)
                            {
                                break;
                            }
                        }

                        // With count 0 and no preview the loop goes on until the iterator is
                        // exhausted, collecting every page into one table; a page with no
                        // documents doesn't stop it either.
                        if (count > 0 && totalReadCount > 0)
                        {
                            //one whole page of at most count items read, so the continuation token stays exact
                            break;
                        }
                        else if (previewData)
                        {
                            //peeking and not aggregating
                            break;
                        }
                    }
                    else
                    {
                        // Rows already gathered are discarded along with the exception.
                        throw new Exception(pageResponse.ErrorMessage);
                    }
                }
            }
            return outTable;
        }

    }
}
