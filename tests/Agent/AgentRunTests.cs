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

        static readonly string MariaDb = $"Driver={{{Env("MARIADB_ODBC_DRIVER", "MariaDB Unicode")}}};Server={Env("MARIADB_HOST", "127.0.0.1")};Port={Env("MARIADB_PORT", "3306")};Database={Env("MARIADB_DATABASE", "telrovan_test")};Uid={Env("MARIADB_USER", "telrovan")};Pwd={Env("MARIADB_PASSWORD", "telrovan")};";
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
        JobReaderDefinition Reader(string key, string conn, string sql, string tsCol, string upsert, object sqlSettings = null, object driveSettings = null, object httpSettings = null, bool direct = false)
        {
            return new JobReaderDefinition
            {
                CreatedOn = DateTime.UtcNow, Active = true, ConnectionString = conn, CronSchedule = "", Initialize = false, JobKey = key,
                Path = _data, SqlRead = sql, SyncStrategy = "Full", PipelineDef = null, Tags = "", UpsertColumns = upsert, TimestampCol = tsCol, PropagateDelete = false,
                JsonData = new
                {
                    AuditLogEnabled = true, KeepChangeLogFiles = true, EncryptionFile = "", BypassTopN = false, TopNOverride = 0,
                    CustomDbMonitoringThroughKeystore = direct ? "__" + key : null, ExecutionTimeout = 60, BypassSchemaDetection = sqlSettings == null,
                    DeletedRecordsMethod = 0, DeletedRecordsSQL = (string)null, CDCTokenDeletedField = "",
                    MessagingSourceSettings = (object)null, DriveSourceSettings = driveSettings, SQLSourceSettings = sqlSettings,
                    HttpSourceSettings = httpSettings, BigDataSourceSettings = (object)null,
                    JobTriggers = new object[0], JobTriggersEnabled = false, CDCSettings = (object)null, DynamicParameter = (object)null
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
            for (int i = 0; i < seconds * 5; i++)
            {
                Thread.Sleep(200);
                var rows = _store.GetReaderExecutionHistory(guid, listenerType, 0, HistoryRecordFilter.All);
                if (rows.Length > before && _store.JobsInfoSummary.Single(p => p.Guid == guid).Status == "ready")
                {
                    File.AppendAllText("/tmp/h11-out.txt", string.Join(Environment.NewLine, _store.GetOutput(guid, true).Select(m => m.Level + " " + m.Message)) + "\n-----\n"); // DEBUG-H11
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
    }
}
