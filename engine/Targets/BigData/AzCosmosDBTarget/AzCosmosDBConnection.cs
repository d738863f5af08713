/*
 * Holds the settings for a Cosmos DB target and opens clients against it. Load fills the
 * connection string, database, container name and optional throttling limits from JSON. The
 * endpoint shown to users and the account name are both read from the AccountEndpoint key of the
 * connection string. GetConnection and TryConnection each build a new CosmosClient. GetDatabases
 * and GetTables page through feed iterators and block on each page.
 */
using ZALBEFEN.DataSync.Throttling;
using Microsoft.Azure.Cosmos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace ZALBEFEN.DataSync.Targets.BigData.AzCosmosDBTarget
{
    public class AzCosmosDBConnection : BaseBigDataConnection, IBigDataConnection
    {
        #region Properties

        public string ConnectionString { get; set; }

        public string AccountName
        {
            // Worked out again from ConnectionString on every read, so it always matches the
            // current string.
            get { return GetAccountNameFromCS(ConnectionString); }
        }

        public static string GetAccountNameFromCS(string connectionString)
        {
            string acctName = "";

            try
            {
                string endpoint = GetEndpointFromCS(connectionString);
                if ((endpoint?.Length ?? 0) > 0 && endpoint.StartsWith("https://") && endpoint.Contains("."))
                {
                    string[] parts = endpoint.Substring(8).Split('.');
                    acctName = parts[0];
                }
            }
            catch { }

            return acctName;
        }

        /// <summary>
        /// Reads the string as key=value pairs. Blank input returns an empty string, and any parse
        /// exception is swallowed, so the result stays empty.
        /// </summary>
        public static string GetEndpointFromCS(string connectionString)
        {
            string endpoint = "";

            try
            {
                if (string.IsNullOrEmpty(connectionString) || connectionString.Trim().Length == 0)
                    return endpoint;

                DbConnectionStringBuilder builder = new DbConnectionStringBuilder() { ConnectionString = connectionString };
                endpoint = builder["AccountEndpoint"]?.ToString();
            }
            catch { }

            return endpoint;
        }

        /// <summary>
        /// Builds the object directly rather than from JSON, so the throttling settings stay unset.
        /// </summary>
        public static AzCosmosDBConnection GetConnectionObject(string connectionString, string database, string table)
        {
            AzCosmosDBConnection conn = new AzCosmosDBConnection();
            conn.displayName = ServiceDisplay;
            conn.service = ServiceKey;
            conn.displayConnectionString = GetEndpointFromCS(connectionString);

            conn.ConnectionString = connectionString;
            conn.DatabaseName = database;
            conn.TableName = table;

            return conn;
        }

        public List<string> GetDatabases()
        {
            List<string> rList = new List<string>();

            // Each call creates its own client through GetConnection.
            CosmosClient client = GetConnection();

            using (FeedIterator<DatabaseProperties> dbIterator = client.GetDatabaseQueryIterator<DatabaseProperties>())
            {
                while (dbIterator.HasMoreResults)
                {
                    // .Result blocks until each page arrives, and every page's ids are added in
                    // order.
                    foreach (DatabaseProperties dbProperties in dbIterator.ReadNextAsync().Result)
                    {
                        rList.Add(dbProperties.Id);
                    }
                }
            }

            return rList;
        }

        public List<string> GetTables(string database)
        {
            List<string> rList = new List<string>();

            CosmosClient client = GetConnection();

            // The database is read by name when the container query runs.
            Database azDatabase = client.GetDatabase(database);
            using (FeedIterator<ContainerProperties> containerIterator = azDatabase.GetContainerQueryIterator<ContainerProperties>())
            {
                while (containerIterator.HasMoreResults)
                {
                    foreach (ContainerProperties containerProperties in containerIterator.ReadNextAsync().Result)
                    {
                        rList.Add(containerProperties.Id);
                    }
                }
            }

            return rList;
        }

        public string TableName { get; set; }
        public string DatabaseName { get; set; }

        public string service { get; set; }
        public string displayName { get; set; }
        public string displayConnectionString { get; set; }

        public static string ServiceKey
        {
            get { return "azcosmosdb"; }
        }

        public static string ServiceDisplay
        {
            get { return "CosmosDB"; }
        }

        #endregion

        #region Constructors

        public AzCosmosDBConnection() { }

        public AzCosmosDBConnection(string connectionString)
        {
            Load(connectionString);
        }

        /// <summary>
        /// Serializes the object to JSON so it goes through the same Load path as a string. It must
        /// therefore expose ConnectionString and TableName.
        /// </summary>
        public AzCosmosDBConnection(object connectionString)
        {
            Load(JsonConvert.SerializeObject(connectionString));
        }

        #endregion

        #region Methods

        public void Load()
        {

        }

        /// <summary>
        /// ConnectionString and TableName must be present, because ToString is called on them
        /// without a null check. DatabaseName may be absent and then becomes null. The throttling
        /// sections are cast to JObject, so when present they must be JSON objects.
        /// </summary>
        public void Load(string connectionString)
        {
            dynamic source = JsonConvert.DeserializeObject(connectionString);

            this.service = ServiceKey;
            this.displayName = ServiceDisplay;
            this.displayConnectionString = GetEndpointFromCS(source.ConnectionString.ToString());

            this.ConnectionString = source.ConnectionString.ToString();
            this.DatabaseName = source.DatabaseName?.ToString();
            this.TableName = source.TableName.ToString();

            if (source.ThrottlingMaxCalls != null)
                this.ThrottlingMaxCalls = ((JObject)source.ThrottlingMaxCalls).ToObject<ThrottlingSettings>();

            if (source.ThrottlingMaxKB != null)
                this.ThrottlingMaxKB = ((JObject)source.ThrottlingMaxKB).ToObject<ThrottlingSettings>();
        }

        public void TryConnection()
        {
            CosmosClient client = new CosmosClient(ConnectionString);
            // The account read proves the credentials and endpoint work and its result is not
            // used. A failure surfaces through .Result as an exception.
            AccountProperties acctProps = client.ReadAccountAsync().Result;
        }

        public CosmosClient GetConnection()
        {
            // A new client is returned on every call, and the caller owns it.
            CosmosClient client = new CosmosClient(ConnectionString);
            return client;
        }

        #endregion
    }
}
