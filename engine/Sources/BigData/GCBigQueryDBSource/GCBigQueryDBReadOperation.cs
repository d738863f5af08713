/*
 * Runs the configured select command as a BigQuery job and copies its result into a DataTable
 * whose columns come from the result schema. Rows are read in pages of 1000; the next page's token
 * is left in LastContinuationToken and HasMoreRecords. The job is kept in _lastJob, so a Read
 * given that token resumes paging on the same job instead of rerunning the query.
 * BuildTableFromSchema maps BigQuery type names to .NET column types and can also be called on its
 * own.
 */
namespace ZALBEFEN.DataSync.Sources.BigData.GCBigQueryDBSource
{
    using Google.Apis.Bigquery.v2.Data;
    using Google.Cloud.BigQuery.V2;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading;
    using ZALBEFEN.DataSync.Http;
    using ZALBEFEN.DataSync.Targets.BigData.GCBigQueryTable;
    using ZALBEFEN.DataSync.ScriptBuilder;
    using ZALBEFEN.DataSync.Shared;

    public class GCBigQueryDBReadOperation : IBigDataReadOperation
    {
        public event OnTokenBearerChangeDelegate OnTokenBearerChange;
        public BigDataReadOptions Options { get; private set; }
        public GCBigQueryTableConnection Connection { get; private set; }
        public CancellationTokenSource Token { get; set; } = null;
        public object LastContinuationToken { get; set; }
        public bool HasMoreRecords { get; set; }
        /// <summary>
        /// Job from the most recent Read; reused only when a continuation token is passed in.
        /// </summary>
        private BigQueryJob _lastJob = null;
        bool IBigDataReadOperation.HideDBName { get { return true; } }
        bool IBigDataReadOperation.HideTableName { get { return true; } }

        public GCBigQueryDBReadOperation(BigDataReadOptions options, GCBigQueryTableConnection connection)
        {
            this.Options = options;
            this.Connection = connection;
            this.Options.ResultDataType = ResultDataTypeEnum.JSON;
        }

        public int LastContentByteCount { get; set; }

        public string TableNameToUse
        {
            get
            {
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

        /// <summary>
        /// Returns null for a null schema. Type names match case-insensitively: integer kinds
        /// become long, the NUMERIC and BIGNUMERIC families decimal, FLOAT double, and DATE,
        /// DATETIME, TIME and TIMESTAMP DateTime. A field of any other type is left out unless
        /// addUnsupported is true, in which case it keeps DataColumn's default string type.
        /// </summary>
        public static DataTable BuildTableFromSchema(TableSchema schema, bool addUnsupported = false)
        {
            //Schema::reference: https://cloud.google.com/bigquery/docs/schemas

            DataTable outTable = null;
            if (schema != null)
            {
                outTable = new DataTable();
                foreach (TableFieldSchema column in schema.Fields)
                {
                    DataColumn col = new DataColumn(column.Name);
                    switch (column.Type.ToUpper())
                    {
                        //strings
                        case "STRING":
                            {
                                col.DataType = typeof(string);
                                // MaxLength is clamped to the int range, so 3000000000 becomes
                                // 2147483647.
                                if (column.MaxLength.HasValue) col.MaxLength = (column.MaxLength >= int.MaxValue ? int.MaxValue : Convert.ToInt32(column.MaxLength.Value));
                                break;
                            }
                        case "BYTES":
                            {
                                col.DataType = typeof(byte[]);
                                if (column.MaxLength.HasValue) col.MaxLength = (column.MaxLength >= int.MaxValue ? int.MaxValue : Convert.ToInt32(column.MaxLength.Value));
                                break;
                            }
                        //integers
                        case "INTEGER":
                        case "INT64":
                        case "INT":
                        case "SMALLINT":
                        case "TINYINT":
                        case "BYTEINT":
                            {
                                col.DataType = typeof(long);
                                break;
                            }
                        //booleans
                        case "BOOL":
                        case "BOOLEAN":
                            {
                                col.DataType = typeof(bool);
                                break;
                            }
                        //dates
                        case "DATE":
                            {
                                col.DataType = typeof(DateTime);
                                break;
                            }
                        case "DATETIME":
                            {
                                col.DataType = typeof(DateTime);
                                break;
                            }
                        case "TIME":
                            {
                                col.DataType = typeof(DateTime);
                                break;
                            }
                        case "TIMESTAMP":
                            {
                                col.DataType = typeof(DateTime);
                                // Only TIMESTAMP is marked UTC; the other date kinds keep the
                                // column's default DateTime mode.
                                col.DateTimeMode = DataSetDateTime.Utc;
                                break;
                            }
                        //decimals
                        case "BIGNUMERIC":
                        case "BIGDECIMAL":
                            {
                                col.DataType = typeof(decimal);
                                break;
                            }
                        case "NUMERIC":
                        case "DECIMAL":
                            {
                                col.DataType = typeof(decimal);
                                break;
                            }
                        //floats
                        case "FLOAT":
                        case "FLOAT64":
                            {
                                col.DataType = typeof(double);
                                break;
                            }
                        case "INTERVAL":
                            {
                                col.DataType = typeof(float);
                                break;
                            }
                        default:
                            {
                                // continue here skips the rest of the loop body, so the field gets
                                // no column; Read passes true, so column positions line up with
                                // row field positions.
                                if (!addUnsupported) continue;
                                break;
                            }
                    }

                    // Only a missing mode or NULLABLE allows nulls; any other mode makes the
                    // column non-nullable.
                    col.AllowDBNull = (column.Mode == null || column.Mode == "NULLABLE");
                    outTable.Columns.Add(col);
                }
            }
            return outTable;
        }

        public DataTable Peek(int count = 1, int timeout = 15)
        {
            return this.Read(count, timeout, true);
        }

        public DataTable Read(int count = 0, int timeout = 300, bool previewData = false, string continuationToken = null)
        {
            // A new source replaces a missing or cancelled one.
            if (Token == null || Token.IsCancellationRequested) Token = new CancellationTokenSource();

            DataTable outTable = null;
            BigQueryClient pConn = Connection.GetQueryTableConnection();
            string query = Options.SelectCommand;
            long totalReadCount = 0;
            // Without a continuation token, each Read starts at the first page of a fresh job; with
            // one, it resumes the previous call's job at that page.
            this.LastContinuationToken = continuationToken;
            this.HasMoreRecords = false;
            const int PAGESIZE = 1000;

            // A new job, with the query cache off so results are recomputed, starts whenever no
            // token is given or no earlier job is kept; a token with no kept job is then applied
            // to the new job.
            BigQueryJob job = continuationToken != null && _lastJob != null ? _lastJob : pConn.CreateQueryJob(query, null, new QueryOptions { UseQueryCache = false });
            // Blocks until the job finishes and throws if it reports any error; the finished job
            // is kept for the next token-based call.
            _lastJob = job = job.PollUntilCompleted().ThrowOnAnyError();

            // Example: Read() with count 0 and Peek(5000) both use 1000, so a default read returns
            // at most one page of 1000 rows and leaves a token for the rest, while a non-preview
            // count of 2500 reads across pages.
            if (count == 0 || (previewData && count > PAGESIZE)) count = PAGESIZE;

            // Each pass asks for results from the current page token, which the previous pass
            // advanced.
            while (true)
            {
                //materialize result set to get schema
                BigQueryResults result = pConn.GetQueryResults(job.Reference, new GetQueryResultsOptions { PageToken = (string)this.LastContinuationToken, PageSize = PAGESIZE });

                //create new datatable and add metadata
                if (outTable == null)
                {
                    // Built once, from the first page; addUnsupported true keeps every schema
                    // field, so row[i] matches column i.
                    outTable = BuildTableFromSchema(result.Schema, true);
                }

                // Without a schema the table stays null and Read returns null.
                if (outTable != null)
                {
                    int colCount = outTable.Columns.Count;

                    // A null next-page token marks the last page; the token is saved before rows
                    // are copied, so the caller resumes after this page.
                    BigQueryPage page = result.ReadPage(PAGESIZE);

                    HasMoreRecords = (page.NextPageToken != null);
                    this.LastContinuationToken = page.NextPageToken;

                    foreach (BigQueryRow row in page.Rows)
                    {
                        try
                        {
                            DataRow irow = outTable.NewRow();
                            for (int i = 0; i < colCount; i++)
                            {
                                try
                                {
                                    // Copies by position; a value the column can't take is left
                                    // null, and the column is made nullable so the row can still
                                    // be added.
                                    irow[i] = row[i];
                                }
                                catch
                                {
                                    outTable.Columns[i].AllowDBNull = true;
                                }
                            }
                            // A row whose Add fails is skipped by the outer catch and not counted.
                            outTable.Rows.Add(irow);
                            totalReadCount++;
                            if (totalReadCount == count)
                            {
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                    // The loop stops once count rows are read, after one page when previewing, or
                    // after the last page.
                    if (count > 0 && totalReadCount == count)
                    {
                        //we read max count
                        break;
                    }
                    else if (previewData)
                    {
                        //peeking and not aggregating
                        break;
                    }
                    else if (!HasMoreRecords)
                    {
                        //We've read all pages. No need to keep going.
                        break;
                    }
                }
                else
                {
                    //no schema = nothing to do
                    break;
                }
            }

            return outTable;
        }
    }
}
