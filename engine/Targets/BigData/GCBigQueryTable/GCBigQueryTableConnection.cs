/*
 * Holds the settings for a Google BigQuery target and builds BigQuery clients from them. Settings
 * come either from a JSON connection string parsed by Load or from the parameters of
 * GetConnectionObject. A dynamic constructor argument is serialized back to JSON and goes through
 * the same Load path. GetDatabases and GetTables each build a new client through
 * GetQueryTableConnection, so ProjectId, ServiceEndpoint and Json must be set before either is
 * called.
 */
using Google.Cloud.BigQuery.V2;
using System.Collections.Generic;
using System.Data.Common;
using ZALBEFEN.DataSync.Throttling;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.Targets.BigData.GCBigQueryTable
{
    public class GCBigQueryTableConnection : BaseBigDataConnection, IBigDataConnection
    {
        public string ServiceEndpoint { get; set; }
        public string ProjectId { get; set; }
        public string DatabaseName { get; set; }
        public string TableName { get; set; }
        public string Json { get; set; }

        public string service { get; set; }
        public string displayName { get; set; }
        public string displayConnectionString { get; set; }

        public static string ServiceKey
        {
            get { return "gcbigquery"; }
        }

        public static string ServiceDisplay
        {
            get { return "Google BigQuery"; }
        }

        public GCBigQueryTableConnection()
        {
        }

        public GCBigQueryTableConnection(string connectionString)
        {
            Load(connectionString);
        }

        public GCBigQueryTableConnection(dynamic connectionString)
        {
            // Serializing the dynamic value to JSON first means string and object inputs share one
            // parsing path.
            Load(Newtonsoft.Json.JsonConvert.SerializeObject(connectionString));
        }

        public void Load()
        {
        }

        public void Load(string connectionString)
        {
            dynamic c = JsonConvert.DeserializeObject(connectionString);
            service = ServiceKey;
            displayName = ServiceDisplay;
            // ServiceEndpoint, ProjectId and Json call ToString without a null check, so they are
            // required. If any of them is missing, Load throws instead of leaving the property
            // null.
            displayConnectionString = (string)c.ServiceEndpoint.ToString();
            ServiceEndpoint = (string)c.ServiceEndpoint.ToString();
            // DatabaseName and TableName use the null-conditional operator, so they are optional
            // and stay null when absent.
            DatabaseName = (string)c.DatabaseName?.ToString();
            TableName = (string)c.TableName?.ToString();
            ProjectId = (string)c.ProjectId.ToString();
            Json = (string)c.Json.ToString();

            // The throttling sections are optional. When present, each must be a JSON object,
            // because it is cast to JObject before being converted.
            if (c.ThrottlingMaxCalls != null)
                ThrottlingMaxCalls = ((JObject)c.ThrottlingMaxCalls).ToObject<ThrottlingSettings>();

            if (c.ThrottlingMaxKB != null)
                ThrottlingMaxKB = ((JObject)c.ThrottlingMaxKB).ToObject<ThrottlingSettings>();
        
        }

        public static GCBigQueryTableConnection GetConnectionObject(string endpoint, string projectId, string dataSetName, string tableName, string json)
        {
            GCBigQueryTableConnection cn = new GCBigQueryTableConnection();
            cn.displayName = ServiceDisplay;
            cn.service = ServiceKey;
            cn.displayConnectionString = endpoint;

            cn.DatabaseName = dataSetName;
            cn.TableName = tableName;

            cn.ServiceEndpoint = endpoint;
            cn.Json = json;
            cn.ProjectId = projectId;

            return cn;
        }


        public List<string> GetDatabases()
        {
            List<string> dsList = new List<string>();

            BigQueryClient client = GetQueryTableConnection();

            // The page size only sets how many datasets each request returns. Enumerating the
            // result fetches the later pages as needed.
            var datasets = client.ListDatasets(ProjectId, new ListDatasetsOptions() { PageSize = 100 });

            foreach(var dataset in datasets)
            {
                // Entries without a Reference are skipped rather than adding a null id.
                if (dataset.Reference != null)
                    dsList.Add(dataset.Reference.DatasetId);
            }

            return dsList;
        }

        public BigQueryClient GetQueryTableConnection()
        {
            BigQueryClientBuilder builder = new BigQueryClientBuilder();

            builder.ProjectId = ProjectId;
            // BaseUri replaces the client's default API endpoint with the configured
            // ServiceEndpoint.
            builder.BaseUri = ServiceEndpoint;
            builder.JsonCredentials = Json;

            return builder.Build();
        }

        public List<string> GetTables(string dataSet)
        {
            List<string> tblList = new List<string>();

            BigQueryClient client = GetQueryTableConnection();

            // The dataset is looked up in the client's default project, which is ProjectId.
            BigQueryDataset ds = client.GetDataset(dataSet);
            var tables = ds.ListTables();

            foreach (var table in tables)
            {
                if (table.Reference != null)
                    tblList.Add(table.Reference.TableId);
            }

            return tblList;
        }

        public void TryConnection()
        {
            // The list is discarded. A bad endpoint, project or credentials shows up as an
            // exception thrown while listing datasets.
            var ds = GetDatabases();
        }
    }
}
