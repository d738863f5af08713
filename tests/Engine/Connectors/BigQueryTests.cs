/*
 * Loads DataTables through GCBigQueryTableOperation and reads them back with
 * GCBigQueryDBReadOperation, using a connection built over a temporary folder for each test class
 * instance. Load holds the order the write path needs: empty options flagged to create the dataset
 * and table, then CreateDatabaseIfNotExists, then BuildPayloadToSend, then Send. xUnit builds a
 * new instance for each test, so each test gets its own folder, which Dispose deletes. The tests
 * check listing, column types in query results, paging by continuation token, and how the options
 * manager picks a settings section.
 */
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
        /// The "N" Guid format gives 32 hex digits with no dashes, so each instance gets its own
        /// folder name.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "h3bq-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The guard covers a test that never created the folder, and the delete is recursive
            // because loaded tables leave files inside it.
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        GCBigQueryTableConnection Load(string table, DataTable source)
        {
            // The project "proj" and dataset "sales" given here must match the proj.sales.table
            // names that the read queries use.
            var connection = GCBigQueryTableConnection.GetConnectionObject(_folder, "proj", "sales", table, "{}");
            // GetEmpty picks the options type by the service key, and the cast relies on it
            // returning the BigQuery options class.
            var options = (GCBigQueryTableOptions)BigDataOptionsManager.GetEmpty(GCBigQueryTableConnection.ServiceKey);
            options.CreateDatabaseIfNeeded = true;
            options.CreateTableIfNeeded = true;
            var op = new GCBigQueryTableOperation(connection, options, CancellationToken.None);
            op.CreateDatabaseIfNotExists();

            // The returned count is the number of rows put into the payload, which must be every
            // source row; the out payload is what Send uploads.
            int count = op.BuildPayloadToSend(source, options, 0, 0, null, null, CancellationToken.None, false, out object payload);
            Assert.Equal(source.Rows.Count, count);
            op.Send(payload, 5, true);
            return connection;
        }

        [Fact]
        public void TableCreatedLoadedAndQueried()
        {
            var connection = Load("orders", FileRoundTripTests.Orders());

            // A fresh folder holds only the dataset and table that Load created.
            Assert.Equal(new[] { "sales" }, connection.GetDatabases());
            Assert.Equal(new[] { "orders" }, connection.GetTables("sales"));

            // WHERE amount > 0 drops gamma (-3.0), and ORDER BY id leaves alpha then beta.
            var read = new GCBigQueryDBReadOperation(new BigDataReadOptions { SelectCommand = "SELECT id, name, amount FROM proj.sales.orders WHERE amount > 0 ORDER BY id" }, connection);
            DataTable rows = read.Read();
            Assert.Equal(new[] { "alpha", "beta" }, rows.Rows.Cast<DataRow>().Select(r => r["name"].ToString()));
            // The int id column comes back as long, while the double amount column stays double.
            Assert.Equal(typeof(long), rows.Columns["id"].DataType);
            Assert.Equal(typeof(double), rows.Columns["amount"].DataType);
            // All matching rows fit in one read, so no further page is reported.
            Assert.False(read.HasMoreRecords);
        }

        [Fact]
        public void ReadResumesAtTheContinuationToken()
        {
            var source = new DataTable("many");
            source.Columns.Add("id", typeof(long));
            // Ids run from 0 to 2499, so 2500 rows in total.
            for (int i = 0; i < 2500; i++) source.Rows.Add(i);
            var read = new GCBigQueryDBReadOperation(new BigDataReadOptions { SelectCommand = "SELECT id FROM proj.sales.many ORDER BY id" }, Load("many", source));

            // A page of 2000 leaves 500 rows, so HasMoreRecords must be true.
            Assert.Equal(2000, read.Read(2000).Rows.Count);
            Assert.True(read.HasMoreRecords);
            // Passing LastContinuationToken resumes after the first page: the first page held ids
            // 0 to 1999, so the rest starts at 2000 and holds 500 rows.
            DataTable rest = read.Read(2000, 300, false, read.LastContinuationToken.ToString());
            Assert.Equal(500, rest.Rows.Count);
            Assert.Equal(2000L, rest.Rows[0]["id"]);
            Assert.False(read.HasMoreRecords);
        }
    
        [Fact]
        public void OptionsManager_PicksTheTypeFromTheUpsertSectionAndReadsTheSectionAsked()
        {
            // Only the upsert section names a SystemType; the delete section has just a container
            // and a table.
            string settings = Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                BigDataUpsertSettings = new { SystemType = "gcbigquery", Container = "up", Table = "t1" },
                BigDataDeleteSettings = new { Container = "del", Table = "t2" }
            });
            IBigDataTargetOptions upsert = BigDataOptionsManager.Get(settings, BigDataOptionsMode.UpsertOption);
            // The delete options still come back as the BigQuery type, so the type is taken from
            // the upsert section while Container is read from the section that was asked for.
            IBigDataTargetOptions delete = BigDataOptionsManager.Get(settings, BigDataOptionsMode.DeleteOption);
            Assert.IsType<GCBigQueryTableOptions>(upsert);
            Assert.Equal("up", upsert.Container);
            Assert.IsType<GCBigQueryTableOptions>(delete);
            Assert.Equal("del", delete.Container);
            // An unknown SystemType must throw rather than return some default options type.
            Assert.ThrowsAny<Exception>(() => BigDataOptionsManager.Get(settings.Replace("gcbigquery", "nosuch"), BigDataOptionsMode.UpsertOption));
        }
    }
}
