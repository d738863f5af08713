// Stand-in for the Google BigQuery client (Google.Cloud.BigQuery.V2): BigQueryClientBuilder, BigQueryClient and the
// option classes, as the engine calls them. BaseUri names the folder where the stand-in keeps its tables when it
// is a local path or a file: URI; otherwise they are kept under <temp>/BigQueryStandIn.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Api.Gax;
using Google.Apis.Bigquery.v2.Data;

namespace Google.Cloud.BigQuery.V2
{
    public enum WriteDisposition { WriteAppend = 0, WriteTruncate = 1, WriteIfEmpty = 2 }

    public sealed class ListDatasetsOptions { public int? PageSize { get; set; } }
    public sealed class QueryOptions { public bool? UseQueryCache { get; set; } }
    public sealed class GetQueryResultsOptions { public string PageToken { get; set; } public int? PageSize { get; set; } }
    public sealed class GetJobOptions { }
    public sealed class UploadParquetOptions { public WriteDisposition? WriteDisposition { get; set; } public bool? AllowUnknownFields { get; set; } }

    public sealed class BigQueryClientBuilder
    {
        public string ProjectId { get; set; }
        public string JsonCredentials { get; set; }
        public string BaseUri { get; set; }

        public BigQueryClient Build()
        {
            string folder = null;
            // JsonCredentials is never read, unlike the real builder, which authenticates with it.
            if (!string.IsNullOrEmpty(BaseUri) && Uri.TryCreate(BaseUri, UriKind.Absolute, out Uri uri) && uri.IsFile) folder = uri.LocalPath;
            else if (!string.IsNullOrEmpty(BaseUri) && Path.IsPathRooted(BaseUri) && !BaseUri.Contains("://")) folder = BaseUri;
            folder = folder ?? Path.Combine(Path.GetTempPath(), "BigQueryStandIn");
            Directory.CreateDirectory(folder);
            return new BigQueryClient(ProjectId, new TableStore(folder));
        }
    }

    public class BigQueryClient
    {
        internal static readonly ConcurrentDictionary<string, BigQueryJob> Jobs = new ConcurrentDictionary<string, BigQueryJob>();
        internal TableStore Store { get; }
        public string ProjectId { get; }

        internal BigQueryClient(string projectId, TableStore store)
        {
            ProjectId = projectId;
            Store = store;
        }

        public BigQueryDataset GetDataset(string datasetId) => GetDataset(ProjectId, datasetId);

        public BigQueryDataset GetDataset(string projectId, string datasetId)
        {
            if (!Store.DatasetExists(projectId, datasetId)) throw TableStore.NotFound($"Dataset {projectId}:{datasetId}");
            return new BigQueryDataset(this, new DatasetReference { ProjectId = projectId, DatasetId = datasetId });
        }

        public BigQueryDataset CreateDataset(string projectId, string datasetId)
        {
            if (Store.DatasetExists(projectId, datasetId)) throw TableStore.Conflict($"Dataset {projectId}:{datasetId}");
            Directory.CreateDirectory(Store.DatasetPath(projectId, datasetId));
            return GetDataset(projectId, datasetId);
        }

        public IEnumerable<BigQueryDataset> ListDatasets(string projectId, ListDatasetsOptions options = null) =>
            Store.Datasets(projectId).Select(d => new BigQueryDataset(this, new DatasetReference { ProjectId = projectId, DatasetId = d })).ToList();

        public BigQueryTable GetTable(string projectId, string datasetId, string tableId)
        {
            var reference = new TableReference { ProjectId = projectId, DatasetId = datasetId, TableId = tableId };
            return new BigQueryTable(this, reference, Store.Load(projectId, datasetId, tableId).Schema);
        }

        public BigQueryTable CreateTable(TableReference tableReference, TableSchema schema)
        {
            if (!Store.DatasetExists(tableReference.ProjectId, tableReference.DatasetId)) throw TableStore.NotFound($"Dataset {tableReference.ProjectId}:{tableReference.DatasetId}");
            if (Store.TableExists(tableReference.ProjectId, tableReference.DatasetId, tableReference.TableId))
                throw TableStore.Conflict($"Table {tableReference.ProjectId}:{tableReference.DatasetId}.{tableReference.TableId}");
            Store.Save(tableReference.ProjectId, tableReference.DatasetId, tableReference.TableId, new StoredTable { Schema = schema });
            return new BigQueryTable(this, tableReference, schema);
        }

        /// <summary>Runs the query at once; the job holds its result, or its error.</summary>
        public BigQueryJob CreateQueryJob(string sql, IEnumerable<object> parameters, QueryOptions options = null)
        {
            // The parameters and options are ignored and the SQL runs at once, unlike the real
            // client, which sends both with a job that runs on the service.
            var job = NewJob();
            try { job.Result = Store.Query(ProjectId, sql); }
            catch (Exception ex) { job.Fail(ex.Message); }
            return job;
        }

        public BigQueryResults GetQueryResults(JobReference jobReference, GetQueryResultsOptions options = null)
        {
            if (!Jobs.TryGetValue(jobReference.JobId, out BigQueryJob job)) throw TableStore.NotFound("Job " + jobReference.JobId);
            job.ThrowOnAnyError();
            int start = string.IsNullOrEmpty(options?.PageToken) ? 0 : int.Parse(options.PageToken);
            return new BigQueryResults(job.Result.Schema, job.Result.Rows, start);
        }

        public Task<BigQueryJob> PollJobUntilCompletedAsync(string jobId, GetJobOptions options = null, PollSettings pollSettings = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Poll settings are ignored and the job returns at once, unlike the real client, which
            // polls until completion.
            if (!Jobs.TryGetValue(jobId, out BigQueryJob job)) throw TableStore.NotFound("Job " + jobId);
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(job);
        }

        internal BigQueryJob NewJob()
        {
            var job = new BigQueryJob(new JobReference { ProjectId = ProjectId, JobId = "job_" + Guid.NewGuid().ToString("N") });
            Jobs[job.Reference.JobId] = job;
            return job;
        }
    }
}
