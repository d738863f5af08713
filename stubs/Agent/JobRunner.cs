using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quartz;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using ZALBEFEN.DataSync.Sources.Messaging;
using ZALBEFEN.DataSync.Sources.Messaging.Storage;
using ZALBEFEN.DataSync.Targets.Messaging;
using ZALBEFEN.Utilities.Data;
using ZALBEFEN.DataSync.SyncFile;
using ZALBEFEN.DataSync.Targets;

namespace Agent
{
    /// <summary>
    /// Runs jobs through the engine: on startnow, on their cron schedule (Quartz, seconds first;
    /// "" means manual), and stops them on stopprocessing. One run per job at a time. An active
    /// queue consumer keeps a listener on its queue and runs when the listener holds a batch.
    /// </summary>
    public class JobRunner
    {
        readonly AgentServer _agent;
        readonly ConcurrentDictionary<string, CancellationTokenSource> _runs = new ConcurrentDictionary<string, CancellationTokenSource>();
        readonly ConcurrentDictionary<string, DateTimeOffset?> _nextFire = new ConcurrentDictionary<string, DateTimeOffset?>();
        // Consumer guid and settings (an edit starts a new listener) to its queue listener.
        readonly ConcurrentDictionary<string, IMessagingReadOperation> _consumers = new ConcurrentDictionary<string, IMessagingReadOperation>();
        readonly ConcurrentDictionary<string, DateTime> _consumerRetry = new ConcurrentDictionary<string, DateTime>();
        Timer _timer;

        public JobRunner(AgentServer agent)
        {
            _agent = agent;
        }

        AgentStore Store { get { return _agent.Store; } }

        class RunOptions
        {
            public bool Resync, Recreate, TestRun;
            public string ReplayFrom, ReplayExecId;
        }

        #region start, stop, schedule

        public void StartScheduler()
        {
            _timer = new Timer(_ => Tick(), null, 1000, 1000);
        }

        public void StopAll()
        {
            _timer?.Dispose();
            foreach (var c in _runs.Values) c.Cancel();
            lock (_consumers) foreach (var k in _consumers.Keys.ToList()) StopConsumer(k);
        }

        public bool IsRunning(string guid) { return _runs.ContainsKey(guid); }

        /// <summary>
        /// Starts cron jobs whose time has come, while the agent runs.
        /// </summary>
        void Tick()
        {
            Consumers();
            if (!_agent.Running) return;
            List<Tuple<string, string, bool>> jobs;
            lock (Store.Lock)
                jobs = Store.Readers.Select(p => Tuple.Create(p.Guid, p.CronSchedule, p.Active))
                    .Concat(Store.Writers.Where(p => !p.JobKey.StartsWith("__")).Select(p => Tuple.Create(p.Guid, p.CronSchedule, p.Active))).ToList();
            var now = DateTimeOffset.UtcNow;
            foreach (var j in jobs)
            {
                // Keyed by guid and schedule, so an edited schedule starts afresh.
                string key = j.Item1 + "|" + j.Item2;
                if (!j.Item3 || string.IsNullOrWhiteSpace(j.Item2)) { _nextFire.TryRemove(key, out _); continue; }
                try
                {
                    var next = _nextFire.GetOrAdd(key, _ => new CronExpression(j.Item2).GetNextValidTimeAfter(now));
                    if (next.HasValue && next.Value <= now)
                    {
                        _nextFire[key] = new CronExpression(j.Item2).GetNextValidTimeAfter(now);
                        if (!IsRunning(j.Item1)) Start(j.Item1, new RunOptions());
                    }
                }
                catch (Exception ex)
                {
                    _nextFire[key] = null;
                    Store.AddOutput(j.Item1, null, MessageLevel.Error, "Invalid schedule '" + j.Item2 + "': " + ex.Message, false);
                }
            }
        }

        /// <summary>
        /// Keeps a listener (the engine's read operation for the connection's service) on the
        /// queue of each active consumer while the agent runs; it fills the job's BatchDataQueue,
        /// and a run starts once that holds a batch (MessagingBatchCount messages, or fewer after
        /// MessagingFlushTTL seconds). Inactive, deleted or edited consumers lose their listener.
        /// </summary>
        void Consumers()
        {
            if (!Monitor.TryEnter(_consumers)) return;
            try
            {
                var active = new List<Tuple<JobReaderDefinition, string>>();
                lock (Store.Lock)
                    if (_agent.Running)
                        foreach (var r in Store.Readers.Where(p => p.Active && _agent.SourceType(p) == "MESSAGING"))
                            active.Add(Tuple.Create(r, r.ConnectionString + JsonConvert.SerializeObject(r.JsonData)));
                foreach (var k in _consumers.Keys.Where(k => !active.Any(p => p.Item1.Guid + "|" + p.Item2 == k)).ToList())
                    StopConsumer(k);
                foreach (var a in active)
                {
                    var r = a.Item1;
                    string key = r.Guid + "|" + a.Item2;
                    IMessagingReadOperation c;
                    if (_consumers.TryGetValue(key, out c) && !c.ReinitializeConnection)
                    {
                        if (c.ReadyToProcess && !IsRunning(r.Guid)) Start(r.Guid, new RunOptions());
                        continue;
                    }
                    if (c != null) StopConsumer(key);
                    DateTime retry;
                    if (_consumerRetry.TryGetValue(key, out retry) && retry > DateTime.UtcNow) continue;
                    try
                    {
                        IMessagingReadOperation op = MessagingReadOperationManager.Get(MessagingConnectionManager.Get(_agent.ResolveConnection(r.ConnectionString).Item1),
                            (MessagingOptions)MessagingOptions.GetFromJsonData(Json(r.JsonData) ?? new JObject()));
                        op.StartRead(new BatchDataQueue(r.JobKey), new CancellationTokenSource());
                        _consumers[key] = op;
                        _consumerRetry.TryRemove(key, out _);
                        Store.AddOutput(r.Guid, null, MessageLevel.Info, "Consumer " + r.JobKey + " listening", false);
                    }
                    catch (Exception ex)
                    {
                        _consumerRetry[key] = DateTime.UtcNow.AddSeconds(30);
                        Store.AddOutput(r.Guid, null, MessageLevel.Error, "Consumer " + r.JobKey + " cannot listen: " + ex.Message, false);
                    }
                }
            }
            finally { Monitor.Exit(_consumers); }
        }

        void StopConsumer(string key)
        {
            IMessagingReadOperation c;
            if (_consumers.TryRemove(key, out c))
                try { c.StopRead(); } catch { }
        }

        /// <summary>
        /// Starts a run in the background and returns at once.
        /// </summary>
        public void StartNow(string guid, bool resync, string replayFrom, string replayExecId, bool recreate, bool testRun)
        {
            lock (Store.Lock)
                if (!Store.Readers.Any(p => p.Guid == guid) && !Store.Writers.Any(p => p.Guid == guid))
                    throw new Exception("Job not found: " + guid);
            if (!Start(guid, new RunOptions { Resync = resync, ReplayFrom = replayFrom, ReplayExecId = replayExecId, Recreate = recreate, TestRun = testRun }))
                throw new Exception("The job is already running.");
        }

        bool Start(string guid, RunOptions opts)
        {
            var cts = new CancellationTokenSource();
            if (!_runs.TryAdd(guid, cts)) return false;
            JobReaderDefinition r; JobWriterDefinition w;
            lock (Store.Lock)
            {
                r = Store.Readers.FirstOrDefault(p => p.Guid == guid);
                w = Store.Writers.FirstOrDefault(p => p.Guid == guid);
                if (r != null) r.Status = "running";
                if (w != null) w.Status = "running";
                Store.SaveJobs();
            }
            Task.Run(() =>
            {
                try
                {
                    if (r != null) RunReader(r, opts, cts);
                    else if (w != null) RunWriter(w, opts, cts);
                }
                catch (Exception ex)
                {
                    Store.AddOutput(guid, null, MessageLevel.Error, ex.Message, false);
                }
                finally
                {
                    lock (Store.Lock)
                    {
                        if (r != null) r.Status = "ready";
                        if (w != null) w.Status = "ready";
                        Store.SaveJobs();
                    }
                    _runs.TryRemove(guid, out _);
                }
            });
            return true;
        }

        /// <summary>
        /// Cancels the job's run.
        /// </summary>
        public void StopNow(string guid, bool mustExist = true)
        {
            lock (Store.Lock)
                if (mustExist && !Store.Readers.Any(p => p.Guid == guid) && !Store.Writers.Any(p => p.Guid == guid))
                    throw new Exception("Job not found: " + guid);
            CancellationTokenSource cts;
            if (_runs.TryGetValue(guid, out cts))
            {
                cts.Cancel();
                Store.AddOutput(guid, null, MessageLevel.Warning, "Stop requested.", false);
            }
        }

        #endregion

        #region helpers

        static JObject Json(object o)
        {
            if (o is JValue v) o = v.Value;
            if (o == null) return null;
            if (o is JObject j) return j;
            if (o is string s) { s = s.Trim(); return s.StartsWith("{") ? JObject.Parse(s) : null; }
            return JObject.FromObject(o);
        }

        static string PipelineJson(object def)
        {
            if (def == null) return null;
            if (def is JValue v) def = v.Value;
            if (def is string s) return string.IsNullOrWhiteSpace(s) ? null : s;
            return JsonConvert.SerializeObject(def);
        }

        static bool Flag(JObject j, string name)
        {
            var t = j?[name];
            return t != null && t.Type == JTokenType.Boolean && (bool)t;
        }

        static int Int(JObject j, string name, int dflt)
        {
            var t = j?[name];
            int n;
            return t != null && int.TryParse(t.ToString(), out n) ? n : dflt;
        }

        /// <summary>
        /// Opens the connections the pipeline names (@conn( or an external transformation), as
        /// ProcessingPipeline.BuildPipelineConnections does in the manager.
        /// </summary>
        List<ConnectionItem> PipelineConnections(string pipelineJson)
        {
            var list = new List<ConnectionItem>();
            if (pipelineJson == null) return list;
            string s = pipelineJson.ToLower();
            if (!s.Contains("@conn(") && !s.Contains("externaltransformation")) return list;
            List<string> keys;
            lock (Store.Lock) keys = Store.Connections.Select(p => p.Key).ToList();
            OnTokenBearerChangeDelegate onToken = (key, token) =>
            {
                try { ((HttpConnection)list.FirstOrDefault(p => p.Key == key).Connection).Secret = token; } catch { }
            };
            foreach (var k in keys)
            {
                var c = ConnectionManager.Get(_agent.ResolveConnection(k).Item1, k, onToken, null);
                if (c != null) list.Add(c);
            }
            return list;
        }

        /// <summary>
        /// The sync folder of a job; a drive folder's connection key is resolved.
        /// </summary>
        SyncFilePathInfo SyncFolder(string path)
        {
            var info = new SyncFilePathInfo(path);
            if (info.SyncFilePathType == SyncFilePathType.Drive)
                info.ResolvedDriveConnectionString = _agent.ResolveConnection(info.DriveConnectionString).Item1;
            else if (!string.IsNullOrEmpty(info.Path))
                Directory.CreateDirectory(info.Path);
            return info;
        }

        static SyncStrategy Strategy(string s)
        {
            switch ((s ?? "").ToLower())
            {
                case "full": case "initialize": return SyncStrategy.Full;
                case "cdc": return SyncStrategy.CDC;
                case "window": return SyncStrategy.Window;
                default: return SyncStrategy.Standard;
            }
        }

        #endregion

        #region reader

        void RunReader(JobReaderDefinition r, RunOptions opts, CancellationTokenSource cts)
        {
            var token = cts.Token;
            var j = Json(r.JsonData) ?? new JObject();
            bool audit = Flag(j, "AuditLogEnabled");
            string execGuid = Guid.NewGuid().ToString();
            Action<MessageLevel, string> log = (level, msg) => Store.AddOutput(r.Guid, execGuid, level, msg, audit);
            var row = new SyncStatus { Guid = r.Guid, JobKey = r.JobKey, ExecGuid = execGuid, ExecStartTime = DateTime.UtcNow };
            SyncStatus directRow = null;
            string package = null;
            var w = _agent.DirectWriter(r);
            bool keepPackage = w == null || Flag(j, "KeepChangeLogFiles") || Flag(j, "KeepChangedLogFiles");
            try
            {
                log(MessageLevel.Info, "Reader " + r.JobKey + " started" + (opts.Resync ? " (resync)" : "") + (opts.TestRun ? " (test run)" : ""));
                var conn = _agent.ResolveConnection(r.ConnectionString);
                if (conn.Item1 == null) throw new Exception("The connection " + r.ConnectionString + " cannot be decrypted.");
                string pipelineJson = PipelineJson(r.PipelineDef);
                var conns = PipelineConnections(pipelineJson);
                var cdcJson = Json(j["CDCSettings"]) ?? Json(j["SourceCDCSettings"]);
                var cdc = cdcJson == null ? null : CDCSourceSettings.Get(cdcJson);
                bool resync = opts.Resync || r.Initialize;

                IStagingArea stg;
                var stage = _agent.StageSettings;
                if (!string.IsNullOrEmpty(stage.StageConnectionString) && conn.Item2 != "MESSAGING")
                    stg = new SQLServerStagingArea(stage.StageConnectionString, stage.StageDatabaseName, r.JobKey, r.UpsertColumns, Strategy(r.SyncStrategy), 1000, false, r.PropagateDelete, resync, false, cdc);
                else
                    stg = new InMemoryStagingArea(r.UpsertColumns, true, r.JobKey, resync, cdc);

                ISourceSystem src = BuildSource(conn.Item1, conn.Item2, stg, r, j, pipelineJson, conns, cdc, resync);
                src.OnOutput += (k, area, level, msg) => log(level, msg);
                if (opts.TestRun) src.MaxFetchCount = 1;
                int topN = Flag(j, "BypassTopN") ? 0 : Int(j, "TopNOverride", 0);
                var results = src.Start(topN, resync || opts.TestRun ? null : r.LastTsPointer, token) ?? new FetchResult[0];
                token.ThrowIfCancellationRequested();

                string execId = src.ExecutionId ?? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
                row.ExecutionId = execId;
                var folder = SyncFolder(r.Path);
                bool drive = folder.SyncFilePathType == SyncFilePathType.Drive;
                string dir = drive ? Path.Combine(Path.GetTempPath(), "agent-" + r.Guid) : folder.Path;
                Directory.CreateDirectory(dir);
                string fileOut = Path.Combine(dir, r.JobKey + "_" + execId + ".eds");
                package = stg.FinalizeStaging(execId, true, true, fileOut, (string)j["EncryptionFile"], src.ExtractDetailedSourceSchema(), src.SourceObject);
                if (package != null) log(MessageLevel.Info, "Package " + Path.GetFileName(package) + " written");
                if (package != null && drive && keepPackage)
                    new TargetSyncDrives(folder, cts, r.Guid).UploadFile(Path.GetFileName(package), package);

                row.RecordCount = results.Sum(p => p.Count);
                row.RecordsAvailable = stg.UpsertCount;
                row.DeleteCount = stg.DeleteCount;
                row.ElapsedSQLTime = results.Sum(p => p.Duration.TotalSeconds);
                row.PackageFile = package;
                row.Success = true;
                if (!opts.TestRun)
                    lock (Store.Lock)
                    {
                        r.LastTsPointer = src.LastHighWatermark ?? r.LastTsPointer;
                        r.LastTsDelPointer = src.LastDelHighWatermark ?? r.LastTsDelPointer;
                    }
                log(MessageLevel.Info, $"Reader {r.JobKey} done: {row.RecordCount} read, {row.RecordsAvailable} changed, {row.DeleteCount} deleted");

                // Direct mode: the writer applies the package right away, its row under the same
                // ExecutionId.
                if (w != null && w.Active && package != null)
                {
                    bool goOn;
                    directRow = Apply(w, package, execId, execGuid, resync, opts.Recreate, log, token, out goOn);
                    row.RecordsDirectWritten = directRow.RecordCount - directRow.DeleteCount;
                    row.RecordsDirectDeleted = directRow.DeleteCount;
                    if (goOn && !opts.TestRun)
                        lock (Store.Lock) w.LastExecutionId = execId;
                }
            }
            catch (Exception ex)
            {
                row.Success = false;
                row.ErrorMessage = token.IsCancellationRequested ? "Stopped" : ex.Message;
                log(MessageLevel.Error, "Reader " + r.JobKey + " failed: " + row.ErrorMessage);
                log(MessageLevel.Debug, ex.ToString());
            }
            finally
            {
                if (package != null && !keepPackage) try { File.Delete(package); } catch { }
                row.ExecStopTime = DateTime.UtcNow;
                row.CreatedOn = row.ExecStopTime;
                row.ExecRunTime = row.ExecStopTime - row.ExecStartTime;
                row.ExecutionId = row.ExecutionId ?? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
                lock (Store.Lock)
                {
                    r.LastRunTime = row.ExecStopTime;
                    if (w != null && directRow != null) w.LastRunTime = row.ExecStopTime;
                }
                Store.AddHistory(row);
                if (directRow != null) Store.AddHistory(directRow);
                if (!opts.TestRun) Trigger(j, row.Success && (directRow == null || directRow.Success));
            }
        }

        /// <summary>
        /// Starts the jobs that the reader's enabled triggers (ucTriggers; the HTTP reader editor saves them as
        /// Triggers) name for the outcome of its run: eventId 0 on success, 1 on failure, 2 on either.
        /// </summary>
        void Trigger(JObject j, bool success)
        {
            if (!Flag(j, "JobTriggersEnabled") && !Flag(j, "TriggersEnabled")) return;
            foreach (var t in (j["JobTriggers"] ?? j["Triggers"] ?? new JArray()).OfType<JObject>())
            {
                int e = Int(t, "eventId", 0);
                if (e == 2 || e == (success ? 0 : 1)) Start((string)t["guid"], new RunOptions());
            }
        }

        ISourceSystem BuildSource(string cs, string type, IStagingArea stg, JobReaderDefinition r, JObject j, string pipelineJson, List<ConnectionItem> conns, CDCSourceSettings cdc, bool resync)
        {
            int timeout = Int(j, "ExecutionTimeout", Int(j, "ExecuteTimeoutSeconds", 0));
            switch (type)
            {
                case "DRIVE":
                    return new DriveSource(cs, stg, ReaderDriveOptions.GetFromJsonData(j), r.UpsertColumns, timeout, r.PropagateDelete, pipelineJson, conns);
                case "HTTP":
                    {
                        var hs = j["HttpSourceSettings"] ?? j["WebSourceSettings"] ?? j["HTTPSettings"];
                        var opts = HttpReadOptions.GetFromJsonData(new JObject { ["HttpSourceSettings"] = hs });
                        var so = new ScriptExecOptions { JobKey = r.JobKey, Guid = r.Guid };
                        // The parameter rows come from the parameter's SQL on its connection, as the editor's preview gets them.
                        var dp = j["DynamicParameter"] is JObject d ? d.ToObject<DynamicParameter>() : null;
                        var dt = dp == null ? null : DBUtility.GetDataTableFromSQL(_agent.ResolveConnection(dp.connection).Item1, dp.data, false);
                        return new HttpEndpointSource(cs, stg, opts, r.UpsertColumns, timeout, r.PropagateDelete, pipelineJson, dt, dp, so, conns);
                    }
                case "BIGDATA":
                    return new BigDataSource(cs, BigDataReadOptions.GetFromJsonData(j), stg, r.TimestampCol, new ScriptExecOptions { JobKey = r.JobKey, Guid = r.Guid }, conns, pipelineJson, timeout > 0 ? timeout : 300);
                case "MESSAGING":
                    // Consumes what the job's listener has put in its BatchDataQueue.
                    return new MessagingSource(stg, MessagingOptions.GetFromJsonData(j), new BatchDataQueue(r.JobKey), pipelineJson, conns);
                default:
                    {
                        string delSql = (string)j["DeletedRecordsSQL"];
                        if (!string.IsNullOrEmpty(delSql)) delSql = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(delSql));
                        var c2t = j["SQLSourceSettings"] is JObject sq ? sq.ToObject<Column2TableTxSettings>() : null;
                        var src = new DBSource(cs, stg, null, r.SqlRead, true, timeout, r.UpsertColumns, r.TimestampCol,
                            (DeletedRecordsIdentification)Int(j, "DeletedRecordsMethod", 0), delSql, (string)j["CDCTokenDeletedField"], r.LastTsDelPointer,
                            pipelineJson, c2t, conns, cdc);
                        if (cdc != null) src.UpdateSettingsForCDC(r.LastTsPointer, resync);
                        return src;
                    }
            }
        }

        #endregion

        #region writer

        void RunWriter(JobWriterDefinition w, RunOptions opts, CancellationTokenSource cts)
        {
            var token = cts.Token;
            string execGuid = Guid.NewGuid().ToString();
            bool audit = Flag(Json(w.Options), "AuditLogEnabled");
            Action<MessageLevel, string> log = (level, msg) => Store.AddOutput(w.Guid, execGuid, level, msg, audit);
            log(MessageLevel.Info, "Writer " + w.JobKey + " started");
            try
            {
                var folder = SyncFolder(w.Path);
                var drives = new TargetSyncDrives(folder, cts, w.Guid);
                if (!string.IsNullOrEmpty(opts.ReplayExecId))
                {
                    string file = drives.GetPackage(w.SourceJobKey, opts.ReplayExecId);
                    if (file == null) throw new Exception("No package for execution " + opts.ReplayExecId);
                    Store.AddHistory(Finish(w, ApplyPackage(w, file, opts.ReplayExecId, execGuid, opts.Resync, opts.Recreate, log, token)));
                    return;
                }
                if (!string.IsNullOrEmpty(opts.ReplayFrom))
                {
                    long from;
                    lock (Store.Lock) w.LastExecutionId = long.TryParse(opts.ReplayFrom, out from) ? (from - 1).ToString() : opts.ReplayFrom;
                }
                bool first = true;
                int count = 0;
                while (!token.IsCancellationRequested)
                {
                    string execId;
                    // With neither an initial nor a last execution, start at the oldest package.
                    string last = string.IsNullOrEmpty(w.LastExecutionId) && string.IsNullOrEmpty(w.InitialExecutionId) ? "0" : w.LastExecutionId;
                    string file = drives.GetNextPackage(w.SourceJobKey, w.InitialExecutionId, last, out execId);
                    if (file == null || execId == null) break;
                    bool goOn;
                    var row = Apply(w, file, execId, execGuid, opts.Resync && first, opts.Recreate && first, log, token, out goOn);
                    Store.AddHistory(Finish(w, row));
                    if (!goOn) break;
                    lock (Store.Lock) w.LastExecutionId = execId;
                    Store.SaveJobs();
                    first = false;
                    if (row.Success) count++;
                }
                log(MessageLevel.Info, "Writer " + w.JobKey + " done: " + count + " package(s) applied");
            }
            catch (Exception ex)
            {
                log(MessageLevel.Error, "Writer " + w.JobKey + " failed: " + ex.Message);
                Store.AddHistory(Finish(w, new SyncStatus { Guid = w.Guid, JobKey = w.JobKey, ExecGuid = execGuid, ExecStartTime = DateTime.UtcNow, ExecutionId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(), ErrorMessage = ex.Message }));
            }
        }

        SyncStatus Finish(JobWriterDefinition w, SyncStatus row)
        {
            lock (Store.Lock) w.LastRunTime = row.ExecStopTime;
            return row;
        }

        /// <summary>
        /// Applies a package with the writer's ErrorHandling (ucTargetErrorHandling): a failed apply is retried
        /// RetryCount times, RetryTTLSeconds apart (doubling each time when exponential); a package that still fails
        /// stops the writer (FailWithError), or is copied to DeadLetterQueuePath (DLQAndContinue) or skipped
        /// (IgnoreAndContinue), and the writer goes on past it.
        /// </summary>
        SyncStatus Apply(JobWriterDefinition w, string file, string execId, string execGuid, bool resync, bool recreate, Action<MessageLevel, string> log, CancellationToken token, out bool goOn)
        {
            var eh = Json(w.Options)?["ErrorHandling"] is JObject e ? e.ToObject<BriteVio.Common.WriterFailureHandlingOptions>() : new BriteVio.Common.WriterFailureHandlingOptions();
            var row = ApplyPackage(w, file, execId, execGuid, resync, recreate, log, token);
            for (int n = 1; !row.Success && n <= eh.RetryCount && !token.IsCancellationRequested; n++)
            {
                int delay = eh.RetryExponential ? eh.RetryTTLSeconds << (n - 1) : eh.RetryTTLSeconds;
                log(MessageLevel.Warning, $"Writer {w.JobKey}: retry {n} of {eh.RetryCount} in {delay} s");
                if (token.WaitHandle.WaitOne(delay * 1000)) break;
                row = ApplyPackage(w, file, execId, execGuid, resync, recreate, log, token);
            }
            goOn = row.Success;
            if (goOn || token.IsCancellationRequested || eh.ActionOnFail == BriteVio.Common.ActionOnFail.FailWithError) return row;
            // The package stays in the sync folder for the reader's other writers; it is named as the reader names it.
            string name = w.SourceJobKey + "_" + execId + ".eds";
            if (eh.ActionOnFail == BriteVio.Common.ActionOnFail.DLQAndContinue)
            {
                Directory.CreateDirectory(eh.DeadLetterQueuePath);
                File.Copy(file, Path.Combine(eh.DeadLetterQueuePath, name), true);
                log(MessageLevel.Warning, "Writer " + w.JobKey + ": " + name + " copied to " + eh.DeadLetterQueuePath);
            }
            else
                log(MessageLevel.Warning, "Writer " + w.JobKey + ": " + name + " skipped");
            goOn = true;
            return row;
        }

        /// <summary>
        /// Applies one package to the writer's target and returns the writer's history row.
        /// </summary>
        SyncStatus ApplyPackage(JobWriterDefinition w, string file, string execId, string execGuid, bool resync, bool recreate, Action<MessageLevel, string> log, CancellationToken token)
        {
            var row = new SyncStatus { Guid = w.Guid, JobKey = w.JobKey, ExecGuid = execGuid, ExecutionId = execId, ExecStartTime = DateTime.UtcNow, PackageFile = file };
            try
            {
                log(MessageLevel.Info, "Applying " + Path.GetFileName(file) + " to " + w.TargetObject);
                var o = Json(w.Options) ?? new JObject();
                var stg = new InMemoryStagingArea(file, (string)null);
                ScriptExecOptions so;
                try { so = o.ToObject<ScriptExecOptions>() ?? new ScriptExecOptions(); } catch { so = new ScriptExecOptions(); }
                so.JobKey = w.JobKey; so.Guid = w.Guid; so.TargetObject = w.TargetObject; so.UpsertColumns = w.UpsertColumns;
                so.ExecutionId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(); so.SourceExecutionId = execId;
                so.ExecutionDate = DateTime.UtcNow; so.PackageName = Path.GetFileName(file);
                var ops = TargetCustomOperations.Build(w.TargetSystem, so, o, w.UpsertScript, w.DeleteScript, Int(o, "ExecTimeout", 0), Int(o, "BatchCount", 1000));
                string pipelineJson = PipelineJson(w.PipelineDef);
                var target = _agent.ResolveConnection(w.ConnectionString).Item1;
                var tgt = new TargetManager(stg, target, null, w.TargetObject, ops, null, pipelineJson, PipelineConnections(pipelineJson)).TargetSystem;
                tgt.OnOutput += (k, area, level, msg) => log(level, msg);
                long written = 0, deleted = 0;
                stg.OnUpsertDataReady += (k, n, dt) => { token.ThrowIfCancellationRequested(); written += tgt.Merge(k, dt, token); };
                if (w.PropagateDelete)
                    stg.OnDeletedDataReady += (k, n, dt) => { token.ThrowIfCancellationRequested(); deleted += tgt.Delete(k, dt, token); };
                bool firstRun = string.IsNullOrEmpty(w.LastExecutionId);
                if (recreate && tgt is BaseTargetSystem bts) bts.TruncateOrRecreate();
                tgt.InitializeProcessing(token, firstRun, resync);
                stg.ApplyChanges();
                tgt.FinalizeProcessing(token, true, "success");
                row.RecordCount = written + deleted;
                row.DeleteCount = deleted;
                row.RecordsAvailable = stg.UpsertCount + stg.DeleteCount;
                row.Success = true;
                log(MessageLevel.Info, $"Writer {w.JobKey}: {written} written, {deleted} deleted");
            }
            catch (Exception ex)
            {
                row.Success = false;
                row.ErrorMessage = token.IsCancellationRequested ? "Stopped" : ex.Message;
                log(MessageLevel.Error, "Writer " + w.JobKey + " failed: " + row.ErrorMessage);
                log(MessageLevel.Debug, ex.ToString());
            }
            row.ExecStopTime = DateTime.UtcNow;
            row.CreatedOn = row.ExecStopTime;
            row.ExecRunTime = row.ExecStopTime - row.ExecStartTime;
            return row;
        }

        #endregion
    }
}
