using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Tests.Engine.Http;
using Xunit;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Drive.File;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Security;

namespace Tests.Agent
{
    /// <summary>
    /// Jobs run by the agent replacement through the engine, driven through DataSyncStore. The
    /// databases are the loopback MariaDB and PostgreSQL that .ci/services-db.sh starts (env
    /// MARIADB_* and PG_*, defaults as that script prints). Job JSON has the shape the manager's
    /// editors save (FormSyncReader.Job, FormSyncWriter.JobWriter, ucTarget.GetJobWriter).
    /// </summary>
    public class AgentRunTests : IDisposable
    {
        readonly global::Agent.AgentServer _agent;
        readonly DataSyncStore _store;
        readonly string _data, _table;
        const string Token = "run-token";

        static string Env(string name, string dflt) { return Environment.GetEnvironmentVariable(name) ?? dflt; }

        static readonly string MariaDb = Tests.Engine.Connectors.Services.MariaDb;
        static readonly string Postgres = $"Driver={{{Env("PG_ODBC_DRIVER", "PostgreSQL Unicode")}}};Server={Env("PG_HOST", "127.0.0.1")};Port={Env("PG_PORT", "5432")};Database={Env("PG_DATABASE", "telrovan_test")};Uid={Env("PG_USER", "telrovan")};Pwd={Env("PG_PASSWORD", "telrovan")};";

        public AgentRunTests()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            _data = Path.Combine(Path.GetTempPath(), "agent-run-" + Guid.NewGuid().ToString("N"));
            _table = "orders_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            _agent = new global::Agent.AgentServer(url, _data, Token);
            _agent.Start();
            _store = new DataSyncStore(url, 5, Token);
        }

        public void Dispose()
        {
            _agent.Stop();
            try { Sql(MariaDb, $"DROP TABLE IF EXISTS {_table}"); } catch { }
            try { Sql(Postgres, $"DROP TABLE IF EXISTS {_table}"); } catch { }
            try { Directory.Delete(_data, true); } catch { }
        }

        #region helpers

        static void Sql(string cs, string sql, params object[] values)
        {
            using (var c = new OdbcConnection(cs))
            {
                c.Open();
                var cmd = new OdbcCommand(sql, c);
                foreach (var v in values) cmd.Parameters.AddWithValue("p" + cmd.Parameters.Count, v);
                cmd.ExecuteNonQuery();
            }
        }

        static string Rows(string cs, string table)
        {
            using (var c = new OdbcConnection(cs))
            {
                c.Open();
                var dt = new DataTable();
                new OdbcDataAdapter($"SELECT id, name, updated FROM {table} ORDER BY id", c).Fill(dt);
                return string.Join("|", dt.Rows.Cast<DataRow>().Select(r => $"{r[0]},{r[1]},{Convert.ToDateTime(r[2]):yyyy-MM-dd HH:mm:ss}"));
            }
        }

        /// <summary>As the connection editors save it: EncryptBase64 of (salt, cipher, type, system).</summary>
        void SaveConnection(string key, string cs, string type, string system)
        {
            byte[] salt = Encryption.GenerateSalt(16);
            _store.SaveConnectionString(key, JsonConvert.SerializeObject(Tuple.Create(salt, Encryption.Encrypt(cs, salt, null), type, system)));
        }

        /// <summary>A reader as FormSyncReader.Job builds it (strategy Full).</summary>
        JobReaderDefinition Reader(string key, string conn, string sql, string tsCol, string upsert, object sqlSettings = null, object driveSettings = null, object httpSettings = null, bool direct = false, object[] triggers = null, object dynamicParameter = null)
        {
            return new JobReaderDefinition
            {
                CreatedOn = DateTime.UtcNow, Active = true, ConnectionString = conn, CronSchedule = "", Initialize = false, JobKey = key,
                Path = _data, SqlRead = sql, SyncStrategy = "Full", PipelineDef = null, Tags = "", UpsertColumns = upsert, TimestampCol = tsCol, PropagateDelete = false,
                JsonData = new
                {
                    AuditLogEnabled = true, KeepChangeLogFiles = true, EncryptionFile = "", BypassTopN = false, TopNOverride = 0,
                    CustomDbMonitoringThroughKeystore = direct ? "__" + key : null, ExecutionTimeout = 60, BypassSchemaDetection = true,
                    DeletedRecordsMethod = 0, DeletedRecordsSQL = (string)null, CDCTokenDeletedField = "",
                    MessagingSourceSettings = (object)null, DriveSourceSettings = driveSettings, SQLSourceSettings = sqlSettings,
                    HttpSourceSettings = httpSettings, BigDataSourceSettings = (object)null,
                    JobTriggers = triggers ?? new object[0], JobTriggersEnabled = triggers != null, CDCSettings = (object)null, DynamicParameter = dynamicParameter
                }
            };
        }

        /// <summary>A writer as ucTarget.GetJobWriter and FormSyncWriter.JobWriter build it.</summary>
        JobWriterDefinition Writer(string key, string source, string targetSystem, string conn, string upsertScript, dynamic options)
        {
            options.AuditLogEnabled = true;
            options.ErrorHandling = null;
            return new JobWriterDefinition
            {
                Active = true, CreatedOn = DateTime.UtcNow, TargetSystem = targetSystem, ConnectionString = conn, CronSchedule = "", JobKey = key,
                SourceJobKey = source, TargetObject = targetSystem == "DRIVE" ? null : _table, InitialExecutionId = "", JsonData = null, UpsertColumns = "id",
                PropagateDelete = false, Options = options, PipelineDef = null, UpsertScript = upsertScript, DeleteScript = "", Path = _data
            };
        }

        /// <summary>The "__" writer FormSyncReader.JobWriter saves with a direct reader.</summary>
        JobWriterDefinition Direct(string readerKey, string targetSystem, string conn, string upsertScript, dynamic options)
        {
            return Writer("__" + readerKey, readerKey, targetSystem, conn, upsertScript, options);
        }

        /// <summary>ucTarget's options for a file target, TargetFileOptions as ucDriveOptions fills it.</summary>
        static dynamic FileOptions(string folder)
        {
            ITargetFileOperation f = TargetFileOptions.Get("CSV");
            f.ContainerName = folder; f.DistributionFieldName = ""; f.FileName = "out.csv"; f.UseRuntimeDate = false;
            f.UseShadowCopy = false; f.ShadowCopyTTL = 0; f.ShadowCopyFrequency = ""; f.SingleRecordPerFile = false; f.RootNodeName = ""; f.ElementNodeName = "";
            dynamic o = new ExpandoObject();
            o.ExecTimeout = 60; o.BatchCount = 100; o.TargetFileOptions = f;
            return o;
        }

        static dynamic DbOptions()
        {
            dynamic o = new ExpandoObject();
            o.ExecTimeout = 60; o.BatchCount = 100; o.InitScript = ""; o.FinalScript = "";
            o.AutoAdjustTargetSchema = false; o.AutoAdjustNewColumns = false; o.AutoAdjustExistingColumns = false; o.AutoAddTrackingDateFields = false;
            return o;
        }

        string PgUpsert { get { return $"INSERT INTO {_table} (id, name, updated) VALUES ({{{{id}}}}, '{{{{name}}}}', '{{{{updated}}}}') ON CONFLICT (id) DO UPDATE SET name = EXCLUDED.name, updated = EXCLUDED.updated"; } }

        /// <summary>Starts the job and waits until its run has added a history row.</summary>
        SyncStatus Run(string guid, string listenerType = "reader", int seconds = 60)
        {
            int before = _store.GetReaderExecutionHistory(guid, listenerType, 0, HistoryRecordFilter.All).Length;
            _store.StartJobNow(guid);
            return Wait(guid, listenerType, before, seconds);
        }

        /// <summary>Waits until the job is ready with more than <paramref name="before"/> history rows; returns the newest.</summary>
        SyncStatus Wait(string guid, string listenerType, int before, int seconds = 60)
        {
            for (int i = 0; i < seconds * 5; i++)
            {
                Thread.Sleep(200);
                var rows = _store.GetReaderExecutionHistory(guid, listenerType, 0, HistoryRecordFilter.All);
                if (rows.Length > before && _store.JobsInfoSummary.Single(p => p.Guid == guid).Status == "ready")
                {
                    if (!rows[0].Success) rows[0].ErrorMessage += Environment.NewLine + string.Join(Environment.NewLine, _store.GetOutput(guid, true).Select(m => m.Message));
                    return rows[0];
                }
            }
            throw new TimeoutException("The run did not end.");
        }

        void SourceTable()
        {
            Sql(MariaDb, $"CREATE TABLE {_table} (id INT PRIMARY KEY, name VARCHAR(50), updated DATETIME)");
            Sql(MariaDb, $"INSERT INTO {_table} VALUES (1, 'ann', '2024-01-01 10:00:00'), (2, 'bob', '2024-01-02 10:00:00'), (3, 'cy', '2024-01-03 10:00:00')");
            Sql(Postgres, $"CREATE TABLE {_table} (id INT PRIMARY KEY, name VARCHAR(50), updated TIMESTAMP)");
        }

        #endregion

        [Fact]
        public void SegregatedDeletesGiveTheirCountAndDeletePointer()
        {
            Sql(MariaDb, $"CREATE TABLE {_table} (id INT PRIMARY KEY, deleted DATETIME)");
            Sql(MariaDb, $"INSERT INTO {_table} VALUES (1, '2024-01-01 10:00:00'), (2, '2024-01-05 10:00:00')");
            var source = new ZALBEFEN.DataSync.Sources.Engines.DBSource(MariaDb, new InMemoryStagingArea("id", false, "job1"), null, $"SELECT id FROM {_table}", true, 30, "id", null,
                DeletedRecordsIdentification.UseCustom_DELETED_ONLY, $"SELECT id, deleted FROM {_table} WHERE deleted > '?'", "deleted");
            source.OnOutput += (job, area, level, message) => { };
            FetchResult result = source.FetchAllIDs(CancellationToken.None);
            Assert.True(result.Success);
            Assert.Equal(2, result.Count);
            Assert.Equal("2024-01-05 10:00:00.000", result.LastTsDelPointer);
        }

        [Fact]
        public void DbReaderThenOdbcWriter_CarryChangesByTimestamp()
        {
            SourceTable();
            SaveConnection("maria", MariaDb, "DB", "ODBC");
            SaveConnection("pg", Postgres, "DB", "ODBC");
            _store.SaveJob(new JobCreation { JobReader = Reader("orders", "maria", $"SELECT id, name, updated FROM {_table}", "updated", "id") });
            _store.SaveJob(new JobCreation { JobWriter = Writer("orders_pg", "orders", "ODBC", "pg", PgUpsert, DbOptions()) });
            string reader = _store.JobReaders.Single().Guid, writer = _store.JobWriters.Single().Guid;

            var row = Run(reader);
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(3, row.RecordCount);
            Assert.True(File.Exists(row.PackageFile));
            Assert.StartsWith("orders_", Path.GetFileName(row.PackageFile));

            row = Run(writer, "writer");
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(Rows(MariaDb, _table), Rows(Postgres, _table));

            Sql(MariaDb, $"UPDATE {_table} SET name = 'bobby', updated = '2024-02-01 10:00:00' WHERE id = 2");
            row = Run(reader);
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(1, row.RecordCount);
            Assert.StartsWith("2024-02-01", _store.JobReaders.Single().LastTsPointer);
            Assert.True(Run(writer, "writer").Success);
            Assert.Equal(Rows(MariaDb, _table), Rows(Postgres, _table));
            Assert.Contains("bobby", Rows(Postgres, _table));
        }
        [Fact]
        public void FailedWriterKeepsItsPackageForTheNextRun()
        {
            SourceTable();
            SaveConnection("maria", MariaDb, "DB", "ODBC");
            SaveConnection("pg", Postgres, "DB", "ODBC");
            _store.SaveJob(new JobCreation { JobReader = Reader("orders", "maria", $"SELECT id, name, updated FROM {_table}", "updated", "id") });
            _store.SaveJob(new JobCreation { JobWriter = Writer("orders_pg", "orders", "ODBC", "pg", $"INSERT INTO {_table} (id) VALUE ({{{{id}}}})", DbOptions()) });
            string reader = _store.JobReaders.Single().Guid;
            var w = _store.JobWriters.Single();
            Assert.True(Run(reader).Success);

            var row = Run(w.Guid, "writer");
            Assert.False(row.Success);
            Assert.Contains("Failed to Upsert data", row.ErrorMessage);
            Assert.True(string.IsNullOrEmpty(_store.JobWriters.Single().LastExecutionId));

            w.UpsertScript = PgUpsert;
            _store.SaveJob(new JobCreation { JobWriter = w }, true);
            Assert.True(Run(w.Guid, "writer").Success);
            Assert.Equal(Rows(MariaDb, _table), Rows(Postgres, _table));
        }

        [Fact]
        public void DirectJob_ReadsAndWritesInOneRun()
        {
            SourceTable();
            SaveConnection("maria", MariaDb, "DB", "ODBC");
            SaveConnection("pg", Postgres, "DB", "ODBC");
            _store.SaveJob(new JobCreation
            {
                JobReader = Reader("direct", "maria", $"SELECT id, name, updated FROM {_table}", "updated", "id", direct: true),
                JobWriter = Direct("direct", "ODBC", "pg", PgUpsert, DbOptions())
            });
            var job = _store.JobsInfoSummary.Single(p => p.JobKey == "direct");
            Assert.True(job.IsDirectMode);

            var row = Run(job.Guid);
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(Rows(MariaDb, _table), Rows(Postgres, _table));
            var history = _store.GetReaderExecutionHistory(job.Guid, "reader", 0, HistoryRecordFilter.All);
            Assert.Equal(2, history.Length);
            Assert.Single(history.Select(p => p.ExecutionId).Distinct());
            Assert.Contains(history, p => p.JobKey == "__direct" && p.Success && p.RecordCount == 3);
            Assert.Contains(_store.GetOutput(job.Guid, true), m => m.Message.Contains("FetchNextInternal returned 3 records"));
            Assert.NotEmpty(_store.GetAuditLog(history[0].ExecGuid));
        }

        [Fact]
        public void StopEndsALongRun()
        {
            SourceTable();
            SaveConnection("maria", MariaDb, "DB", "ODBC");
            _store.SaveJob(new JobCreation { JobReader = Reader("slow", "maria", $"SELECT id, name, updated FROM {_table} WHERE SLEEP(20) = 0", "updated", "id") });
            string guid = _store.JobReaders.Single().Guid;

            _store.StartJobNow(guid);
            Thread.Sleep(1500);
            Assert.Equal("running", _store.JobsInfoSummary.Single().Status);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            _store.StopJobNow(guid);
            while (_store.JobsInfoSummary.Single().Status != "ready" && watch.Elapsed.TotalSeconds < 60) Thread.Sleep(200);
            Assert.True(watch.Elapsed.TotalSeconds < 15, "stopped after " + watch.Elapsed);
            var row = _store.GetReaderExecutionHistory(guid, "reader", 0, HistoryRecordFilter.All).Single();
            Assert.False(row.Success);
            Assert.Equal("Stopped", row.ErrorMessage);
        }

        [Fact]
        public void DriveReaderOnCsvFolder_ReachesFileTarget()
        {
            string input = Path.Combine(_data, "in"), output = Path.Combine(_data, "out");
            Directory.CreateDirectory(input);
            File.WriteAllText(Path.Combine(input, "a.csv"), "id,name\n1,ann\n2,bob\n");
            File.WriteAllText(Path.Combine(input, "b.csv"), "id,name\n3,cy\n");
            SaveConnection("files", "{\"service\":\"localpath\"}", "Drive", "Local Path");
            var drive = new ReaderDriveOptions
            {
                DriveFileFormat = "CSV", DriveFilePattern = "*.csv", DriveFileContainer = input, DriveSchemaFile = "", DriveSelectedColumns = "",
                DriveUpdatedFilesOnly = false, DriveIncludeSubfolders = false, DriveFolderColumnName = "", DriveAddFolderColumn = false,
                DriveUseRootPath = false, DriveRootPath = "", SingleFileProcessing = false, ArchiveOnSuccess = false, ArchiveFolder = "",
                ExtendedOptions = new ZALBEFEN.DataSync.Dynamic.MessageParser.CSVFlatFileParser.CSVOptions { ColumnDelimiters = ",", HasHeaderRow = true, FieldWidths = "", CommentTokens = new[] { "" }, QuotedIdentifier = false }
            };
            _store.SaveJob(new JobCreation { JobReader = Reader("csv", "files", null, "", "", driveSettings: drive, direct: true), JobWriter = Direct("csv", "DRIVE", "files", null, FileOptions(output)) });
            string guid = _store.JobReaders.Single().Guid;

            var row = Run(guid);
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(3, row.RecordCount);
            string written = string.Join("\n", Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
            // Two columns, as the comma and the header row split them (the file target writes tabs).
            Assert.Equal("id\tname", written.Split('\n')[0].TrimEnd('\r'));
            Assert.Contains("1\tann", written);
            Assert.Contains("3\tcy", written);
        }

        [Fact]
        public void HttpReaderOnLocalServer_ReachesFileTarget()
        {
            string output = Path.Combine(_data, "out");
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(200, "{\"items\":[{\"id\":1,\"name\":\"ann\"},{\"id\":2,\"name\":\"bob\"}]}")))
            {
                object conn = HttpConnection.BuildConnection("api", "HTTP", "none", "", "", server.BaseUrl, false, false,
                    false, 0, 0, 1, false, false, 0, 0, 1, false, true, null);
                SaveConnection("api", JsonConvert.SerializeObject(conn), "HTTP", server.BaseUrl);
                SaveConnection("files", "{\"service\":\"localpath\"}", "Drive", "Local Path");
                var http = new HttpReadOptions
                {
                    HTTPContentType = "application/json", HTTPHeaders = "", HTTPURI = "/orders", HTTPVerb = "GET", HTTPPayload = "", ApplyContentTx = true,
                    PagingStrategy = 0, SelectedColumns = "", HighWaterMark = "", HighWaterMarkParam = "", OffsetStrategy = null,
                    PayloadTxSettings = new ZALBEFEN.Utilities.Data.Column2TableTxSettings { TxDocumentSourceColumn = "0", TxDocumentRootPath = "items", TxDocumentMsgContentCol = "", TxDocumentMsgSchema = "" }
                };
                _store.SaveJob(new JobCreation { JobReader = Reader("web", "api", null, "", "", httpSettings: http, direct: true), JobWriter = Direct("web", "DRIVE", "files", null, FileOptions(output)) });
                string guid = _store.JobReaders.Single().Guid;

                var row = Run(guid);
                Assert.True(row.Success, row.ErrorMessage);
                Assert.Equal("GET /orders", server.Requests.Single());
                string written = string.Join("\n", Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
                Assert.Contains("bob", written);
            }
        }

        [Fact]
        public void ReaderWithSyncFolderOnS3_FeedsItsWriter()
        {
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", Tests.Engine.Connectors.Services.MotoUrl);
            string bucket = Tests.Engine.Connectors.Services.Unique("agentsync");
            string s3 = JsonConvert.SerializeObject(new { service = "awss3", bucket, accessKey = "test", accessSecret = "test", region = "us-east-1" });
            DriveManager.Get(s3, CancellationToken.None).CreateContainerIfNotExists(bucket);
            SourceTable();
            SaveConnection("maria", MariaDb, "DB", "ODBC");
            SaveConnection("pg", Postgres, "DB", "ODBC");
            SaveConnection("s3", s3, "Drive", "AWS S3");
            // As ucSyncFolder saves a sync folder on a drive.
            string path = JsonConvert.SerializeObject(new { ConnectionString = "s3", SubFolder = bucket, PathType = "drive" });
            var r = Reader("orders", "maria", $"SELECT id, name, updated FROM {_table}", "updated", "id");
            var w = Writer("orders_pg", "orders", "ODBC", "pg", PgUpsert, DbOptions());
            r.Path = w.Path = path;
            _store.SaveJob(new JobCreation { JobReader = r });
            _store.SaveJob(new JobCreation { JobWriter = w });

            var row = Run(_store.JobReaders.Single().Guid);
            Assert.True(row.Success, row.ErrorMessage);
            row = Run(_store.JobWriters.Single().Guid, "writer");
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(Rows(MariaDb, _table), Rows(Postgres, _table));
        }

        [Fact]
        public void HttpReaderWithDynamicParameters_CallsOncePerParameterRow()
        {
            string output = Path.Combine(_data, "out");
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(200, "{\"items\":[{\"id\":" + req.Url.Segments.Last() + "}]}")))
            {
                object conn = HttpConnection.BuildConnection("api", "HTTP", "none", "", "", server.BaseUrl, false, false,
                    false, 0, 0, 1, false, false, 0, 0, 1, false, true, null);
                SaveConnection("api", JsonConvert.SerializeObject(conn), "HTTP", server.BaseUrl);
                SaveConnection("maria", MariaDb, "DB", "ODBC");
                SaveConnection("files", "{\"service\":\"localpath\"}", "Drive", "Local Path");
                var http = new HttpReadOptions
                {
                    HTTPContentType = "application/json", HTTPHeaders = "", HTTPURI = "/orders/{{@param.id}}", HTTPVerb = "GET", HTTPPayload = "", ApplyContentTx = true,
                    PagingStrategy = 0, SelectedColumns = "", HighWaterMark = "", HighWaterMarkParam = "", OffsetStrategy = null,
                    PayloadTxSettings = new ZALBEFEN.Utilities.Data.Column2TableTxSettings { TxDocumentSourceColumn = "0", TxDocumentRootPath = "items", TxDocumentMsgContentCol = "", TxDocumentMsgSchema = "" }
                };
                // As FormParameters gives it.
                var param = new ZALBEFEN.DataSync.Sources.Engines.DynamicParameter { name = "parameters", connection = "maria", data = "SELECT 1 AS id UNION SELECT 2", maxDop = 1 };
                _store.SaveJob(new JobCreation { JobReader = Reader("web", "api", null, "", "", httpSettings: http, direct: true, dynamicParameter: param), JobWriter = Direct("web", "DRIVE", "files", null, FileOptions(output)) });

                var row = Run(_store.JobReaders.Single().Guid);
                Assert.True(row.Success, row.ErrorMessage);
                Assert.Equal(new[] { "GET /orders/1", "GET /orders/2" }, server.Requests.OrderBy(p => p));
                Assert.Equal(2, row.RecordCount);
            }
        }

        [Fact]
        public void ReaderTriggerStartsItsWriterOnSuccess()
        {
            SourceTable();
            SaveConnection("maria", MariaDb, "DB", "ODBC");
            SaveConnection("pg", Postgres, "DB", "ODBC");
            _store.SaveJob(new JobCreation { JobWriter = Writer("orders_pg", "orders", "ODBC", "pg", PgUpsert, DbOptions()) });
            string writer = _store.JobWriters.Single().Guid;
            // As ucTriggers keeps a trigger: the job and the event (0 On Success).
            var trigger = new { guid = writer, jobKey = "orders_pg", eventId = 0, eventName = "On Success" };
            _store.SaveJob(new JobCreation { JobReader = Reader("orders", "maria", $"SELECT id, name, updated FROM {_table}", "updated", "id", triggers: new object[] { trigger }) });

            Assert.True(Run(_store.JobReaders.Single().Guid).Success);
            var row = Wait(writer, "writer", 0);
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(Rows(MariaDb, _table), Rows(Postgres, _table));
        }

        [Theory]
        [InlineData(BriteVio.Common.ActionOnFail.DLQAndContinue)]
        [InlineData(BriteVio.Common.ActionOnFail.IgnoreAndContinue)]
        public void FailingWriterRetriesThenGoesOnAndLeavesThePackageToTheReadersOtherWriter(BriteVio.Common.ActionOnFail action)
        {
            SourceTable();
            SaveConnection("maria", MariaDb, "DB", "ODBC");
            SaveConnection("pg", Postgres, "DB", "ODBC");
            string dlq = Path.Combine(_data, "dlq");
            _store.SaveJob(new JobCreation { JobReader = Reader("orders", "maria", $"SELECT id, name, updated FROM {_table}", "updated", "id") });
            var w = Writer("orders_bad", "orders", "ODBC", "pg", $"INSERT INTO {_table} (id) VALUE ({{{{id}}}})", DbOptions());
            // As ucTargetErrorHandling gives it: one retry a second later, then the change log to the DLQ or skipped.
            w.Options.ErrorHandling = new BriteVio.Common.WriterFailureHandlingOptions { ActionOnFail = action, RetryCount = 1, RetryTTLSeconds = 1, DeadLetterQueuePath = dlq };
            _store.SaveJob(new JobCreation { JobWriter = w });
            _store.SaveJob(new JobCreation { JobWriter = Writer("orders_pg", "orders", "ODBC", "pg", PgUpsert, DbOptions()) });
            var package = Run(_store.JobReaders.Single().Guid).PackageFile;
            string bad = _store.JobWriters.Single(p => p.JobKey == "orders_bad").Guid, good = _store.JobWriters.Single(p => p.JobKey == "orders_pg").Guid;

            Assert.False(Run(bad, "writer").Success);
            Assert.Contains(_store.GetOutput(bad, true), m => m.Message.Contains("retry 1 of 1"));
            Assert.Contains(_store.GetOutput(bad, true), m => m.Message.EndsWith("done: 0 package(s) applied"));
            Assert.Equal(action == BriteVio.Common.ActionOnFail.DLQAndContinue, File.Exists(Path.Combine(dlq, Path.GetFileName(package))));
            Assert.False(string.IsNullOrEmpty(_store.JobWriters.Single(p => p.Guid == bad).LastExecutionId));
            Assert.True(Run(good, "writer").Success);
            Assert.Equal(Rows(MariaDb, _table), Rows(Postgres, _table));
        }

        [Fact]
        public void HttpWriter_JoinsBaseUrlAndUriWithOneSlash()
        {
            SourceTable();
            SaveConnection("maria", MariaDb, "DB", "ODBC");
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(200, "{}")))
            {
                object conn = HttpConnection.BuildConnection("sink", "HTTP", "none", "", "", server.BaseUrl + "/", false, false,
                    false, 0, 0, 1, false, false, 0, 0, 1, false, true, null);
                SaveConnection("sink", JsonConvert.SerializeObject(conn), "HTTP", server.BaseUrl);
                var send = new ZALBEFEN.DataSync.Targets.HttpOptions { HTTPURI = "/sink", HTTPVerb = "POST", HTTPContentType = "application/json", HTTPHeaders = "" };
                dynamic o = new ExpandoObject();
                o.ExecTimeout = 60; o.BatchCount = 100; o.HttpUpsertSettings = send; o.HttpDeleteSettings = send;
                _store.SaveJob(new JobCreation
                {
                    JobReader = Reader("orders", "maria", $"SELECT id, name, updated FROM {_table}", "updated", "id", direct: true),
                    JobWriter = Direct("orders", "HTTP", "sink", "{\"id\":{{id}}}", o)
                });

                var row = Run(_store.JobReaders.Single().Guid);
                Assert.True(row.Success, row.ErrorMessage);
                Assert.NotEmpty(server.Requests);
                Assert.All(server.Requests, p => Assert.Equal("POST /sink", p));
            }
        }
    }
}
