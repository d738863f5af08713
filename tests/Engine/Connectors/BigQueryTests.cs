using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.DataSync.Sources.BigData;
using ZALBEFEN.DataSync.Sources.BigData.GCBigQueryDBSource;
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync.Targets.BigData.GCBigQueryTable;

namespace Tests.Engine.Connectors
{
    /// <summary>Rows loaded by the BigQuery target operation and read back by the BigQuery read operation
    /// (the BigQuery stand-in keeps its tables in a local folder named by the connection's endpoint).</summary>
    public class BigQueryTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, removed in Dispose, so tables from one run are
        /// not seen by another.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "h3bq-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        [Fact]
        public void TableCreatedLoadedAndQueried()
        {
            // The folder goes in the endpoint position, so the tables are kept under it.
            var connection = GCBigQueryTableConnection.GetConnectionObject(_folder, "proj", "sales", "orders", "{}");
            var options = (GCBigQueryTableOptions)BigDataOptionsManager.GetEmpty(GCBigQueryTableConnection.ServiceKey);
            options.CreateDatabaseIfNeeded = true;
            options.CreateTableIfNeeded = true;
            var op = new GCBigQueryTableOperation(connection, options, CancellationToken.None);
            // Creates the "sales" dataset before any load.
            op.CreateDatabaseIfNotExists();

            DataTable source = FileRoundTripTests.Orders();
            // Builds from offset 0 for up to 100 rows. All 3 rows of Orders fit, so count is 3 and
            // a single Send carries them.
            int count = op.BuildPayloadToSend(source, options, 0, 100, null, null, CancellationToken.None, false, out object payload);
            Assert.Equal(3, count);
            op.Send(payload, 5, true);

            Assert.Equal(new[] { "sales" }, connection.GetDatabases());
            Assert.Equal(new[] { "orders" }, connection.GetTables("sales"));

            // The filter amount > 0 keeps two of the three rows, alpha and beta, ordered by id.
            var read = new GCBigQueryDBReadOperation(new BigDataReadOptions { SelectCommand = "SELECT id, name FROM proj.sales.orders WHERE amount > 0 ORDER BY id" }, connection);
            DataTable rows = read.Read();
            Assert.Equal(new[] { "alpha", "beta" }, rows.Rows.Cast<DataRow>().Select(r => r["name"].ToString()));
            // Integer ids come back as long (Int64).
            Assert.Equal(typeof(long), rows.Columns["id"].DataType);
            Assert.False(read.HasMoreRecords);
        }
    
        [Fact]
        public void OptionsManager_PicksTheTypeFromTheUpsertSectionAndReadsTheSectionAsked()
        {
            string settings = Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                BigDataUpsertSettings = new { SystemType = "gcbigquery", Container = "up", Table = "t1" },
                BigDataDeleteSettings = new { Container = "del", Table = "t2" }
            });
            // The type is taken from BigDataUpsertSettings.SystemType, even for the delete
            // section, which names none. Each mode reads Container from its own section.
            IBigDataTargetOptions upsert = BigDataOptionsManager.Get(settings, BigDataOptionsMode.UpsertOption);
            IBigDataTargetOptions delete = BigDataOptionsManager.Get(settings, BigDataOptionsMode.DeleteOption);
            Assert.IsType<GCBigQueryTableOptions>(upsert);
            Assert.Equal("up", upsert.Container);
            Assert.IsType<GCBigQueryTableOptions>(delete);
            Assert.Equal("del", delete.Container);
            // An unknown SystemType must throw rather than fall back to a default type.
            Assert.ThrowsAny<Exception>(() => BigDataOptionsManager.Get(settings.Replace("gcbigquery", "nosuch"), BigDataOptionsMode.UpsertOption));
        }
    }
}
