using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using RabbitMQ.Client;
using Xunit;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive.File;
using ZALBEFEN.DataSync.Security;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.DataSync.Sources.Messaging;

namespace Tests.Agent
{
    /// <summary>
    /// A queue consumer run by the agent replacement while it is active, on the loopback RabbitMQ
    /// that .ci/services.sh starts (env RABBITMQ_HOST, guest/guest). The job has the shape
    /// FormSyncConsumer.Job and JobWriter save.
    /// </summary>
    public class ConsumerRunTests : IDisposable
    {
        readonly global::Agent.AgentServer _agent;
        readonly DataSyncStore _store;
        readonly string _data, _queue, _key;
        readonly ConnectionFactory _rabbit = new ConnectionFactory { HostName = Environment.GetEnvironmentVariable("RABBITMQ_HOST") ?? "127.0.0.1", UserName = "guest", Password = "guest" };

        public ConsumerRunTests()
        {
            // Binding to port 0 lets the OS pick a free loopback port. The listener is stopped at
            // once so the agent can bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            _data = Path.Combine(Path.GetTempPath(), "agent-consumer-" + Guid.NewGuid().ToString("N"));
            // Random suffixes keep the queue, job key and data folder apart between runs on the
            // shared broker, so messages left from an earlier run are not counted.
            _queue = "orders_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            _key = "consumer" + Guid.NewGuid().ToString("N").Substring(0, 8);
            _agent = new global::Agent.AgentServer(url, _data, null);
            _agent.Start();
            _store = new DataSyncStore(url);
        }

        public void Dispose()
        {
            _agent.Stop();
            // Cleanup errors are swallowed so that a broker that is down or a locked file does not
            // fail a test that has already passed.
            try { using (var c = _rabbit.CreateConnection()) using (var m = c.CreateModel()) m.QueueDelete(_queue); } catch { }
            try { Directory.Delete(_data, true); } catch { }
        }

        void SaveConnection(string key, string cs, string type, string system)
        {
            // A fresh 16-byte salt is used on each save. The stored record is the tuple (salt,
            // ciphertext, type, system).
            byte[] salt = Encryption.GenerateSalt(16);
            _store.SaveConnectionString(key, JsonConvert.SerializeObject(Tuple.Create(salt, Encryption.Encrypt(cs, salt, null), type, system)));
        }

        /// <summary>Publishes to the queue (declared as the consumer declares it) and returns the messages it then holds.</summary>
        uint Publish(string body, IDictionary<string, object> headers = null)
        {
            using (var c = _rabbit.CreateConnection())
            using (var m = c.CreateModel())
            {
                // These arguments (non-durable, non-exclusive, no auto-delete) must match the
                // consumer's own declaration, since RabbitMQ rejects a redeclare with different
                // arguments.
                m.QueueDeclare(_queue, false, false, false, null);
                var props = m.CreateBasicProperties();
                props.Headers = headers;
                // A null body publishes nothing, so Publish(null) only declares the queue and
                // reports its count.
                if (body != null) m.BasicPublish("", _queue, props, Encoding.UTF8.GetBytes(body));
                // The passive declare counts only ready messages, not unacknowledged ones.
                return m.QueueDeclarePassive(_queue).MessageCount;
            }
        }

        /// <summary>Saves the consumer (to a CSV file target) with these options and returns its guid.</summary>
        string SaveConsumer(MessagingOptions options)
        {
            string sync = Path.Combine(_data, "sync"), output = Path.Combine(_data, "out");
            // The connection names the queue "<queue>_default". The consumer still reads _queue
            // because QueueNameOverride in Options replaces this name.
            SaveConnection("rabbit", "{\"service\":\"rabbitmq\",\"hostName\":\"" + _rabbit.HostName + "\",\"exchange\":\"\",\"exchangeType\":\"direct\",\"queueName\":\"" + _queue + "_default\",\"userId\":\"guest\",\"password\":\"guest\"}", "Messaging", "RabbitMQ");
            SaveConnection("files", "{\"service\":\"localpath\"}", "Drive", "Local Path");
            // Declares the queue before the job is saved, so the consumer finds it already there.
            Publish(null);

            var reader = new JobReaderDefinition
            {
                Active = true, CreatedOn = DateTime.UtcNow, ConnectionString = "rabbit", CronSchedule = "", Initialize = false, JobKey = _key, Path = sync,
                SqlRead = "", SyncStrategy = "Full", PipelineDef = JsonConvert.DeserializeObject("[]"), Tags = "", UpsertColumns = "", TimestampCol = "", PropagateDelete = false,
                JsonData = new { AuditLogEnabled = true, KeepChangedLogFiles = true, Sync2SQLServer = true, Sync2SQLServerDataBaseName = "__" + _key, MessagingOptions = options }
            };
            ITargetFileOperation f = TargetFileOptions.Get("CSV");
            f.ContainerName = output; f.DistributionFieldName = ""; f.FileName = "out.csv"; f.UseRuntimeDate = false;
            f.UseShadowCopy = false; f.ShadowCopyTTL = 0; f.ShadowCopyFrequency = ""; f.SingleRecordPerFile = false; f.RootNodeName = ""; f.ElementNodeName = "";
            dynamic o = new ExpandoObject();
            o.ExecTimeout = 60; o.BatchCount = 100; o.TargetFileOptions = f; o.AuditLogEnabled = true; o.ErrorHandling = null; o.IsPassthroughMessaging = false;
            var writer = new JobWriterDefinition
            {
                Active = true, CreatedOn = DateTime.UtcNow, TargetSystem = "DRIVE", ConnectionString = "files", CronSchedule = "", JobKey = "__" + _key, SourceJobKey = _key,
                TargetObject = null, InitialExecutionId = "", JsonData = null, UpsertColumns = "", PropagateDelete = false, Options = o, UpsertScript = null, DeleteScript = "", Path = sync
            };
            _store.SaveJob(new JobCreation { JobReader = reader, JobWriter = writer });
            // Single() depends on each test having its own data folder and therefore exactly one
            // reader.
            return _store.JobReaders.Single().Guid;
        }

        MessagingOptions Options(MessageProcessingOption processing, bool includeHeaders)
        {
            return new MessagingOptions
            {
                MessageProcessing = processing, MessagingBatchEnabled = false, MessagingBatchCount = 1, MessagingFlushTTL = 0,
                MessagingSampleMsg = "", MessagingContentColumn = "", RootPath = "", MessagingColumns = "", IncludeHeaders = includeHeaders, IncludeMetadata = false,
                HeaderFields = "", MetadataFields = "", QueueNameOverride = _queue /* the queue picked in the editor */, MessagingGroupName = null, PartitionKeys = null
            };
        }

        /// <summary>Waits for the consumer's run and returns what its file target wrote.</summary>
        string RunWritten(string guid)
        {
            string sync = Path.Combine(_data, "sync"), output = Path.Combine(_data, "out");
            SyncStatus row = null;
            // Polls up to 150 × 200 ms, i.e. 30 seconds, for the reader's history row.
            for (int i = 0; i < 150 && row == null; i++)
            {
                Thread.Sleep(200);
                row = _store.GetReaderExecutionHistory(guid, "reader", 0, HistoryRecordFilter.All).FirstOrDefault(p => p.JobKey == _key);
            }
            // On a timeout, the failure message carries the job's output log.
            Assert.True(row != null, string.Join(Environment.NewLine, _store.GetOutput(guid, true).Select(m => m.Message)));
            Assert.True(row.Success, row.ErrorMessage);
            Assert.True(row.RecordCount == 1, string.Join(Environment.NewLine, _store.GetOutput(guid, true).Select(m => m.Message)));
            Assert.True(File.Exists(row.PackageFile));
            // The package must sit under the sync folder that was set as Path on both jobs.
            Assert.StartsWith(sync, row.PackageFile);
            // Every file under the output folder is read, joined by newlines.
            return string.Join("\n", Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
        }

        [Fact]
        public void ActiveConsumerCarriesAMessageToItsPackageAndFileTarget()
        {
            string guid = SaveConsumer(Options(MessageProcessingOption.MessageToDataSet, false));
            Publish("{\"id\":7,\"name\":\"ann\"}");
            Assert.Contains("ann", RunWritten(guid));

            // An inactive consumer leaves its queue alone.
            _store.SetActive(guid, false);
            // Gives the consumer time to stop before the next publish. The second wait gives it
            // time to take the message if it were still running.
            Thread.Sleep(2500);
            Publish("{\"id\":8,\"name\":\"bob\"}");
            Thread.Sleep(2500);
            // One message must remain, bob's, because ann's was consumed before the consumer was
            // deactivated.
            Assert.Equal(1u, Publish(null));
        }

        [Fact]
        public void PayloadToDataSetConsumerParsesThePayloadAndKeepsItsHeader()
        {
            string guid = SaveConsumer(Options(MessageProcessingOption.PayloadToDataSet, true));
            Publish("{\"orderId\":\"A-1\"}", new Dictionary<string, object> { { "tenant", "acme" } });
            string[] lines = RunWritten(guid).Split('\n');
            // Each header becomes a column prefixed "__hdr_", and fields are tab-separated.
            Assert.Equal("orderId\t__hdr_tenant", lines[0].Trim());
            Assert.Equal("A-1\tacme", lines[1].Trim());
        }
    }
}
