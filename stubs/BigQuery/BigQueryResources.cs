// Stand-in for the Google BigQuery client (Google.Cloud.BigQuery.V2): datasets, tables, jobs and result pages,
// as the engine calls them. A Parquet upload is loaded into the kept table through the Parquet stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Bigquery.v2.Data;
using Newtonsoft.Json.Linq;

namespace Google.Cloud.BigQuery.V2
{
    public sealed class BigQueryDataset
    {
        readonly BigQueryClient _client;
        internal BigQueryDataset(BigQueryClient client, DatasetReference reference) { _client = client; Reference = reference; }
        public DatasetReference Reference { get; }

        public IEnumerable<BigQueryTable> ListTables() =>
            _client.Store.Tables(Reference.ProjectId, Reference.DatasetId).Select(t => _client.GetTable(Reference.ProjectId, Reference.DatasetId, t)).ToList();
    }

    public sealed class BigQueryTable
    {
        readonly BigQueryClient _client;
        internal BigQueryTable(BigQueryClient client, TableReference reference, TableSchema schema) { _client = client; Reference = reference; Schema = schema; }
        public TableReference Reference { get; }
        public TableSchema Schema { get; }

        /// <summary>Loads the rows of a Parquet file into the table, matching columns to fields by name.</summary>
        public BigQueryJob UploadParquet(Stream input, UploadParquetOptions options = null)
        {
            BigQueryJob job = _client.NewJob();
            try
            {
                // A missing table throws a 404 here at once. A real load job defaults to
                // create-if-needed and would create the table from the Parquet schema.
                StoredTable stored = _client.Store.Load(Reference.ProjectId, Reference.DatasetId, Reference.TableId);
                var disposition = options?.WriteDisposition ?? WriteDisposition.WriteAppend;
                if (disposition == WriteDisposition.WriteIfEmpty && stored.Rows.Count > 0) throw new InvalidOperationException("Table is not empty: " + Reference.TableId);
                if (disposition == WriteDisposition.WriteTruncate) stored.Rows.Clear();

                var fields = stored.Schema.Fields;
                using (var memory = new MemoryStream())
                {
                    input.CopyTo(memory);
                    using (var reader = new Parquet.ParquetReader(memory))
                    {
                        var dataFields = reader.Schema.GetDataFields();
                        var unknown = dataFields.Where(d => !fields.Any(f => string.Equals(f.Name, d.Name, StringComparison.OrdinalIgnoreCase))).Select(d => d.Name).ToList();
                        if (unknown.Count > 0 && options?.AllowUnknownFields != true) throw new InvalidOperationException("No such field: " + string.Join(", ", unknown));
                        for (int g = 0; g < reader.RowGroupCount; g++)
                        {
                            using (var group = reader.OpenRowGroupReader(g))
                            {
                                var columns = dataFields.Where(d => !unknown.Contains(d.Name)).Select(group.ReadColumn).ToList();
                                int rows = columns.Count == 0 ? 0 : columns[0].Data.Length;
                                for (int r = 0; r < rows; r++)
                                {
                                    var row = new JToken[fields.Count];
                                    foreach (var column in columns)
                                    {
                                        int i = fields.IndexOf(fields.First(f => string.Equals(f.Name, column.Field.Name, StringComparison.OrdinalIgnoreCase)));
                                        object v = column.Data.GetValue(r);
                                        if (v is DateTimeOffset dto) v = dto.UtcDateTime;
                                        row[i] = v == null ? JValue.CreateNull() : JToken.FromObject(v);
                                    }
                                    stored.Rows.Add(row);
                                }
                            }
                        }
                    }
                }
                _client.Store.Save(Reference.ProjectId, Reference.DatasetId, Reference.TableId, stored);
            }
            catch (Exception ex) when (!(ex is GoogleApiException))
            {
                job.Fail(ex.Message);
            }
            return job;
        }
    }

    public sealed class BigQueryJob
    {
        internal BigQueryJob(JobReference reference)
        {
            Reference = reference;
            Status = new JobStatus { State = "DONE" };
        }

        public JobReference Reference { get; }
        public JobStatus Status { get; }
        internal (TableSchema Schema, List<object[]> Rows) Result { get; set; }

        internal void Fail(string message)
        {
            Status.ErrorResult = new ErrorProto { Message = message, Reason = "invalid" };
            Status.Errors = new List<ErrorProto> { Status.ErrorResult };
        }

        /// <summary>The stand-in runs each job when it is created, so it is complete already.</summary>
        public BigQueryJob PollUntilCompleted() => this;

        public BigQueryJob ThrowOnAnyError()
        {
            if (Status.ErrorResult != null)
                throw new GoogleApiException("bigquery", Status.ErrorResult.Message) { Error = new Google.Apis.Requests.RequestError { Code = 400, Message = Status.ErrorResult.Message } };
            return this;
        }
    }

    public sealed class BigQueryResults
    {
        readonly List<object[]> _rows;
        readonly int _start;
        internal BigQueryResults(TableSchema schema, List<object[]> rows, int start) { Schema = schema; _rows = rows; _start = start; }
        public TableSchema Schema { get; }

        public BigQueryPage ReadPage(int pageSize)
        {
            var rows = _rows.Skip(_start).Take(pageSize).Select(r => new BigQueryRow(r)).ToList();
            int next = _start + rows.Count;
            return new BigQueryPage(rows, next < _rows.Count ? next.ToString() : null);
        }
    }

    public sealed class BigQueryPage
    {
        internal BigQueryPage(IList<BigQueryRow> rows, string nextPageToken) { Rows = rows; NextPageToken = nextPageToken; }
        public IList<BigQueryRow> Rows { get; }
        public string NextPageToken { get; }
    }

    public sealed class BigQueryRow
    {
        readonly object[] _values;
        internal BigQueryRow(object[] values) { _values = values; }
        public object this[int index] => _values[index];
    }
}
