using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using Xunit;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Security;

namespace Tests.Agent
{
    /// <summary>
    /// The agent replacement on a free loopback port, driven through DataSyncStore.
    /// </summary>
    public class AgentApiTests : IDisposable
    {
        readonly global::Agent.AgentServer _agent;
        readonly string _url;
        readonly string _data;
        const string Token = "test-token";

        public AgentApiTests()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            _url = "http://127.0.0.1:" + port + "/";
            _data = Path.Combine(Path.GetTempPath(), "agent-test-" + Guid.NewGuid().ToString("N"));
            _agent = new global::Agent.AgentServer(_url, _data, Token);
            _agent.Start();
        }

        public void Dispose()
        {
            _agent.Stop();
            try { Directory.Delete(_data, true); } catch { }
        }

        [Fact]
        public void JobsPointersAndConnectionsGoThroughTheAgent()
        {
            var store = new DataSyncStore(_url, 5, Token);

            store.SaveJob(new JobCreation { JobReader = new JobReaderDefinition { JobKey = "orders", Active = true, ConnectionString = "src", CronSchedule = "", Path = _data, SqlRead = "SELECT * FROM orders", TimestampCol = "updated", JsonData = new { ExecutionTimeout = 30 } } });
            store.SaveJob(new JobCreation { JobWriter = new JobWriterDefinition { JobKey = "orders_pg", SourceJobKey = "orders", Active = true, TargetSystem = "ODBC", ConnectionString = "dst", Path = _data } });

            var reader = store.JobReaders.Single();
            var writer = store.JobWriters.Single();
            Assert.Equal("orders", reader.JobKey);
            Assert.Equal(30, (int)((dynamic)reader.JsonData).ExecutionTimeout);
            Assert.Equal(2, store.JobsInfoSummary.Length);
            var info = store.GetJobInfo(reader.Guid);
            Assert.Equal(JobType.JobReader, info.JobType);
            Assert.Equal("SELECT * FROM orders", info.JobReader.SqlRead);
            Assert.Equal("orders", store.GetJobInfo(writer.Guid).JobWriter.SourceJobKey);

            store.SetActive(reader.Guid, false);
            Assert.False(store.GetJobInfo(reader.Guid).Active);
            store.SetActive(reader.Guid, true);
            Assert.True(store.JobsInfoSummary.Single(p => p.Guid == reader.Guid).Active);

            store.SetTsPointer(reader.Guid, "read", "2024-01-02T03:04:05");
            store.SetTsPointer(reader.Guid, "delete", "42");
            reader = store.JobReaders.Single();
            Assert.Equal("2024-01-02T03:04:05", reader.LastTsPointer);
            Assert.Equal("42", reader.LastTsDelPointer);
            store.SetTsPointer(reader.Guid, "read", null);
            Assert.Null(store.JobReaders.Single().LastTsPointer);

            byte[] salt = Encryption.GenerateSalt(16);
            string cs = "Driver={MariaDB};Server=127.0.0.1;Database=shop;";
            store.SaveConnectionString("src", JsonConvert.SerializeObject(Tuple.Create(salt, Encryption.Encrypt(cs, salt, null), "DB", "ODBC")));
            Assert.Equal(cs, store.ResolveConnectionString("src"));
            Assert.Equal("DB", store.GetConnectionStrings("src").Single().ConnectionType);
            Assert.True(store.JobsInfoSummary.Single(p => p.Guid == reader.Guid).IsDBSource);

            store.DeleteJob(writer.Guid);
            Assert.Empty(store.JobWriters);

            var ex = Assert.Throws<Exception>(() => store.SetActive("no-such-job", true));
            Assert.Contains("Job not found: no-such-job", ex.Message);
        }

        [Fact]
        public void HttpReaderComesBackAsHttp()
        {
            // FormNewHTTPReader's name check compares the readers whose SourceType is "http".
            var store = new DataSyncStore(_url, 5, Token);
            byte[] salt = Encryption.GenerateSalt(16);
            store.SaveConnectionString("api", JsonConvert.SerializeObject(Tuple.Create(salt, Encryption.Encrypt("{}", salt, null), "HTTP", "http://127.0.0.1/")));
            store.SaveJob(new JobCreation { JobReader = new JobReaderDefinition { JobKey = "web", Active = true, ConnectionString = "api", CronSchedule = "", Path = _data } });
            Assert.Equal("http", store.JobReaders.Single().SourceType);
        }

        [Fact]
        public void ScheduledReaderRunsAndRecordsItsFailure()
        {
            var store = new DataSyncStore(_url, 5, Token);
            store.SaveJob(new JobCreation { JobReader = new JobReaderDefinition { JobKey = "every_second", Active = true, ConnectionString = "no-such-connection", CronSchedule = "* * * ? * *", Path = _data, SqlRead = "SELECT 1" } });
            var guid = store.JobReaders.Single().Guid;

            SyncStatus[] rows = new SyncStatus[0];
            for (int i = 0; i < 100 && rows.Length == 0; i++)
            {
                System.Threading.Thread.Sleep(200);
                rows = store.GetReaderExecutionHistory(guid, "reader", 10, HistoryRecordFilter.All);
            }
            Assert.NotEmpty(rows);
            Assert.False(rows[0].Success);
            Assert.False(string.IsNullOrEmpty(store.JobsInfoSummary.Single().ErrorMessage));
            Assert.Contains(store.GetOutput(guid, true), m => m.Level == MessageLevel.Error);
        }

        [Fact]
        public void WrongTokenIsRefused()
        {
            // Another URL string for the same agent: DataSyncStore keeps one client per URL.
            var store = new DataSyncStore(_url.TrimEnd('/'), 5, "wrong");
            Assert.Throws<Exception>(() => store.JobReaders);
            Assert.Equal(HttpStatusCode.Forbidden, store.GetAgentStatus(5).HttpResponse.StatusCode);
            Assert.NotNull(new DataSyncStore(_url, 5, Token).GetAgentStatus(5).Status);
        }
    }
}
