using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Security;

namespace Agent
{
    /// <summary>
    /// The HTTP service behind DataSyncStore: an HttpListener on one URL answering its routes.
    /// With a token every request must carry "Authorization: Token &lt;token&gt;"; without one,
    /// requests are accepted as they come.
    /// </summary>
    public class AgentServer
    {
        readonly HttpListener _listener = new HttpListener();
        readonly string _token;
        readonly string _licenseFile;
        public AgentStore Store { get; private set; }
        public JobRunner Runner { get; private set; }
        public bool Running { get; set; }
        public string Url { get; private set; }

        /// <param name="url">Prefix to listen on, e.g. http://127.0.0.1:9560/</param>
        /// <param name="dataFolder">Folder of the JSON stores.</param>
        /// <param name="token">Token the manager must send, or null.</param>
        /// <param name="licenseFile">Licence file served by /status, or null for none.</param>
        public AgentServer(string url, string dataFolder, string token = null, string licenseFile = null)
        {
            Url = url.EndsWith("/") ? url : url + "/";
            _token = string.IsNullOrEmpty(token) ? null : token;
            _licenseFile = licenseFile;
            Store = new AgentStore(System.IO.Path.GetFullPath(dataFolder));
            Runner = new JobRunner(this);
            Running = true;
            _listener.Prefixes.Add(Url);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(() => Listen());
            Runner.StartScheduler();
        }

        public void Stop()
        {
            Runner.StopAll();
            try { _listener.Stop(); _listener.Close(); } catch { }
        }

        void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch { break; }
                Task.Run(() => Handle(ctx));
            }
        }

        class AgentException : Exception
        {
            public int Code;
            public AgentException(int code, string msg) : base(msg) { Code = code; }
        }

        static AgentException NotFound(string guid) { return new AgentException(404, "Job not found: " + guid); }
        static AgentException BadRequest(string msg) { return new AgentException(400, msg); }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            try
            {
                if (_token != null)
                {
                    string auth = req.Headers["Authorization"] ?? "";
                    if (!string.Equals(auth.Trim(), "Token " + _token, StringComparison.Ordinal))
                    {
                        Reply(ctx, 403, JsonConvert.SerializeObject(new { msg = "Forbidden: invalid or missing token" }), "application/json");
                        return;
                    }
                }
                // Query values come unencoded: a '+' (as in a round-trip time) stays a '+'.
                var q = System.Web.HttpUtility.ParseQueryString((req.Url.Query ?? "").TrimStart('?').Replace("+", "%2B"));
                string body = null;
                if (req.HasEntityBody)
                    using (var sr = new StreamReader(req.InputStream, req.ContentEncoding ?? Encoding.UTF8))
                        body = sr.ReadToEnd();
                object result = Route(req.HttpMethod.ToUpperInvariant(), req.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant(), q, body);
                if (result is string s)
                    Reply(ctx, 200, s, "text/plain");
                else if (result == null)
                    Reply(ctx, 200, "", "text/plain");
                else
                    Reply(ctx, 200, JsonConvert.SerializeObject(result), "application/json");
            }
            catch (AgentException ae)
            {
                Reply(ctx, ae.Code, JsonConvert.SerializeObject(new { msg = ae.Message }), "application/json");
            }
            catch (Exception ex)
            {
                Reply(ctx, 500, JsonConvert.SerializeObject(new { msg = ex.Message }), "application/json");
            }
        }

        static void Reply(HttpListenerContext ctx, int code, string text, string contentType)
        {
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                ctx.Response.StatusCode = code;
                ctx.Response.ContentType = contentType + "; charset=utf-8";
                ctx.Response.ContentLength64 = data.Length;
                ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.OutputStream.Close();
            }
            catch { }
        }

        object Route(string method, string path, NameValueCollection q, string body)
        {
            switch (method + " " + path)
            {
                case "GET /status": return GetStatus();
                case "POST /start": Running = true; return null;
                case "POST /stop": Running = false; return null;
                case "POST /restart": Runner.StopAll(); Store = new AgentStore(Store.Folder); Runner.StartScheduler(); return null;
                case "POST /upgrade": throw BadRequest("The agent replacement cannot upgrade itself.");
                case "GET /jobssummary": lock (Store.Lock) return JobsSummary();
                case "GET /jobsinfo": lock (Store.Lock) return JobsInfo(q["guid"]);
                case "GET /jobs":
                    lock (Store.Lock)
                    {
                        if (q["type"] == "reader") return Store.Readers.Select(Typed).ToArray();
                        if (q["type"] == "writer") return Store.Writers;
                    }
                    throw BadRequest("type must be reader or writer");
                case "POST /job": SaveJob(body, false); return null;
                case "PUT /job": SaveJob(body, true); return null;
                case "DELETE /job": DeleteJob(q["guid"]); return null;
                case "POST /job/active": SetActive(q["guid"], q["active"] == "1"); return null;
                case "POST /job/startnow":
                    Runner.StartNow(q["guid"], q["resync"] == "1", q["replayfrom"], q["replayexecid"], q["recreate"] == "1", q["testrun"] == "1");
                    return null;
                case "POST /job/stopprocessing": Runner.StopNow(q["guid"]); return null;
                case "POST /job/settspointer": SetTsPointer(q["guid"], q["type"], q["val"]); return null;
                case "GET /job/output": return JobOutput(q["guid"], q["debug"] == "1");
                case "GET /output": return OutputSince(q["since"]);
                case "GET /job/history": return JobHistory(q["guid"], q["limit"], q["listenertype"] ?? q["listenerType"], q["filter"]);
                case "GET /job/log": return AuditLog(q["execGuid"], q["guid"], q["runtime"]);
                case "GET /connections": return GetConnections(q["key"], null);
                case "GET /connectionsinfo": return GetConnections(q["key"], q["type"]).Select(c => new CentralConnectionString { Key = c.Key, System = c.System, ConnectionType = c.ConnectionType }).ToArray();
                case "POST /connections": SaveConnection(q["key"], body); return null;
                case "DELETE /connections": DeleteConnection(q["key"]); return null;
                case "GET /stagecfg": return Store.StageConfig ?? Encryption.EncryptBase64(JsonConvert.SerializeObject(DefaultStage()), null, null);
                case "POST /stagecfg":
                    if (JsonConvert.DeserializeObject<EnzoDSSettings>(Encryption.DecryptBase64(body ?? "", null, null)) == null) throw BadRequest("No stage settings sent.");
                    Store.SaveStageConfig(body);
                    return null;
                case "GET /jobpack": lock (Store.Lock) return Store.JobPacks.ToArray();
                case "POST /jobpack":
                    if (string.IsNullOrWhiteSpace(body)) throw BadRequest("No licence sent.");
                    lock (Store.Lock) Store.JobPacks.Add(body);
                    Store.SaveJobPacks();
                    return null;
                case "POST /licenseinfo": return LicenseInfo(body);
            }
            throw new AgentException(404, "Unknown route: " + method + " " + path);
        }

        #region status and settings

        /// <summary>
        /// Until stage settings are saved the agent's data folder is its stage store.
        /// </summary>
        EnzoDSSettings DefaultStage()
        {
            return new EnzoDSSettings { StageDatabaseServer = Store.Folder, StageDatabaseName = "" };
        }

        /// <summary>The stage settings in force (decrypted), or the default.</summary>
        public EnzoDSSettings StageSettings
        {
            get
            {
                string cfg = Store.StageConfig;
                if (cfg == null) return DefaultStage();
                return JsonConvert.DeserializeObject<EnzoDSSettings>(Encryption.DecryptBase64(cfg, null, null));
            }
        }

        AgentStatus GetStatus()
        {
            var v = Assembly.GetExecutingAssembly().GetName().Version;
            var st = StageSettings;
            string lic = _licenseFile != null ? File.ReadAllText(_licenseFile) : null;
            return new AgentStatus
            {
                Version = new AgentVersion { Major = v.Major, Minor = v.Minor, Build = v.Build, Revision = v.Revision },
                Running = Running,
                LicenseFile = lic,
                DataZenLicense = lic == null ? null : LicenseOf(lic),
                StageDatabaseServer = st.StageDatabaseServer,
                StageDatabaseName = st.StageDatabaseName
            };
        }

        /// <summary>
        /// What the licence file names; the manager checks the key itself.
        /// </summary>
        static DataZenLicense LicenseOf(string licenseFile)
        {
            string l = licenseFile.ToLower();
            string edition = l.Contains(";enterprise") ? "Enterprise" : l.Contains(";advanced") ? "Advanced" : l.Contains(";professional") ? "Professional" : "Standard";
            return new DataZenLicense { Edition = edition, AcceptSource = true, AcceptTarget = true, DirectJobsOnly = false, MaxJobs = 0 };
        }

        object LicenseInfo(string body)
        {
            if (string.IsNullOrWhiteSpace(body)) throw BadRequest("No licence sent.");
            return LicenseOf(body);
        }

        #endregion

        #region jobs

        JobReaderDefinition Reader(string guid) { return Store.Readers.FirstOrDefault(p => p.Guid == guid); }
        JobWriterDefinition Writer(string guid) { return Store.Writers.FirstOrDefault(p => p.Guid == guid); }
        /// <summary>The writer of a direct job: key "__" + the reader's key.</summary>
        public JobWriterDefinition DirectWriter(JobReaderDefinition r)
        {
            return r == null ? null : Store.Writers.FirstOrDefault(p => p.JobKey == "__" + r.JobKey);
        }

        void SaveJob(string body, bool update)
        {
            var job = JsonConvert.DeserializeObject<JobCreation>(body ?? "");
            if (job == null || (job.JobReader == null && job.JobWriter == null)) throw BadRequest("No job sent.");
            lock (Store.Lock)
            {
                if (job.JobReader != null)
                {
                    var r = job.JobReader;
                    if (string.IsNullOrEmpty(r.JobKey)) throw BadRequest("The job key is missing.");
                    if (string.IsNullOrEmpty(r.Guid)) r.Guid = Guid.NewGuid().ToString();
                    var old = Reader(r.Guid);
                    if (old == null && update) old = Store.Readers.FirstOrDefault(p => p.JobKey == r.JobKey);
                    // A new job that carries a used guid (duplicated or pasted in the manager) gets its own.
                    if (old != null && !update) { r.Guid = Guid.NewGuid().ToString(); old = null; }
                    if (Store.Readers.Any(p => p != old && string.Equals(p.JobKey, r.JobKey, StringComparison.OrdinalIgnoreCase)))
                        throw new AgentException(409, "A reader with this key already exists: " + r.JobKey);
                    if (old != null)
                    {
                        r.Guid = old.Guid;
                        r.Status = old.Status;
                        Store.Readers[Store.Readers.IndexOf(old)] = r;
                    }
                    else
                    {
                        r.Status = "ready";
                        Store.Readers.Add(r);
                    }
                }
                if (job.JobWriter != null)
                {
                    var w = job.JobWriter;
                    if (string.IsNullOrEmpty(w.JobKey)) throw BadRequest("The job key is missing.");
                    if (string.IsNullOrEmpty(w.Guid)) w.Guid = Guid.NewGuid().ToString();
                    var old = Writer(w.Guid);
                    if (old == null && update) old = Store.Writers.FirstOrDefault(p => p.JobKey == w.JobKey);
                    // A new job that carries a used guid (duplicated or pasted in the manager) gets its own.
                    if (old != null && !update) { w.Guid = Guid.NewGuid().ToString(); old = null; }
                    if (Store.Writers.Any(p => p != old && string.Equals(p.JobKey, w.JobKey, StringComparison.OrdinalIgnoreCase)))
                        throw new AgentException(409, "A writer with this key already exists: " + w.JobKey);
                    if (old != null)
                    {
                        w.Guid = old.Guid;
                        w.Status = old.Status;
                        Store.Writers[Store.Writers.IndexOf(old)] = w;
                    }
                    else
                    {
                        w.Status = "ready";
                        Store.Writers.Add(w);
                    }
                }
                Store.SaveJobs();
            }
        }

        void DeleteJob(string guid)
        {
            Runner.StopNow(guid, false);
            lock (Store.Lock)
            {
                var r = Reader(guid);
                var w = r != null ? DirectWriter(r) : Writer(guid);
                if (r == null && w == null) throw NotFound(guid);
                if (r != null) Store.Readers.Remove(r);
                if (w != null) Store.Writers.Remove(w);
                Store.SaveJobs();
            }
        }

        void SetActive(string guid, bool active)
        {
            lock (Store.Lock)
            {
                var r = Reader(guid);
                var w = r != null ? DirectWriter(r) : Writer(guid);
                if (r == null && w == null) throw NotFound(guid);
                if (r != null) r.Active = active;
                if (w != null) w.Active = active;
                Store.SaveJobs();
            }
        }

        void SetTsPointer(string guid, string type, string val)
        {
            lock (Store.Lock)
            {
                var r = Reader(guid);
                if (r == null) throw NotFound(guid);
                if (type == "read") r.LastTsPointer = val;
                else if (type == "delete") r.LastTsDelPointer = val;
                else throw BadRequest("type must be read or delete");
                Store.SaveJobs();
            }
        }

        SyncStatus LastRow(string guid)
        {
            return guid == null ? null : Store.History.LastOrDefault(p => p.Guid == guid);
        }

        StoredConnection Connection(string key)
        {
            return key == null ? null : Store.Connections.FirstOrDefault(p => p.Key == key);
        }

        JobInfoPackage[] JobsInfo(string guid)
        {
            var list = new List<JobInfoPackage>();
            foreach (var r in Store.Readers.Where(p => guid == null || p.Guid == guid))
            {
                var w = DirectWriter(r);
                list.Add(new JobInfoPackage
                {
                    Guid = r.Guid, Active = r.Active, JobType = JobType.JobReader, IsDirectMode = w != null,
                    JobReader = Typed(r), JobWriter = w, LastStatus = LastRow(r.Guid), DirectLastStatus = LastRow(w?.Guid)
                });
            }
            foreach (var w in Store.Writers.Where(p => guid == null || p.Guid == guid))
            {
                list.Add(new JobInfoPackage
                {
                    Guid = w.Guid, Active = w.Active, JobType = JobType.JobWriter, IsDirectMode = w.JobKey.StartsWith("__"),
                    JobWriter = w, LastStatus = LastRow(w.Guid)
                });
            }
            return list.ToArray();
        }

        /// <summary>A reader's kind: the type of its connection (unknown means DB).</summary>
        public string SourceType(JobReaderDefinition r)
        {
            var c = Connection(r.ConnectionString);
            if (c != null) return (c.ConnectionType ?? "DB").ToUpper();
            return string.Equals(r.SourceType, "http", StringComparison.OrdinalIgnoreCase) ? "HTTP" : "DB";
        }

        /// <summary>The reader with its kind as the manager reads SourceType: "http", "db", "drive", ...</summary>
        JobReaderDefinition Typed(JobReaderDefinition r)
        {
            r.SourceType = SourceType(r).ToLower();
            return r;
        }

        static JObject Json(object o)
        {
            if (o is JValue v) o = v.Value;
            if (o == null) return null;
            if (o is JObject j) return j;
            if (o is string s) { try { return JObject.Parse(s); } catch { return null; } }
            return JObject.FromObject(o);
        }

        JobInfoPackageSummary[] JobsSummary()
        {
            var list = new List<JobInfoPackageSummary>();
            foreach (var r in Store.Readers)
            {
                var w = DirectWriter(r);
                var last = LastRow(r.Guid);
                var lastW = w != null ? LastRow(w.Guid) : null;
                var jd = Json(r.JsonData);
                var drive = Json(jd?["DriveSourceSettings"]) ?? jd;
                string type = SourceType(r);
                list.Add(new JobInfoPackageSummary
                {
                    Guid = r.Guid, JobKey = r.JobKey, Tags = r.Tags, Path = r.Path, CronSchedule = r.CronSchedule,
                    TargetGuid = w?.Guid,
                    SourceSystemName = Connection(r.ConnectionString)?.System ?? type,
                    TargetSystemName = w == null ? null : (Connection(w.ConnectionString)?.System ?? w.TargetSystem),
                    Active = r.Active, Status = r.Status ?? "ready", JobType = JobType.JobReader,
                    LastRunTime = r.LastRunTime ?? DateTime.MinValue,
                    IsDBSource = type == "DB", IsBigDataSource = type == "BIGDATA", IsHttpSource = type == "HTTP",
                    IsDriveSource = type == "DRIVE", IsQueueingSource = type == "MESSAGING",
                    IsCDCSource = (jd?["CDCSettings"] ?? jd?["SourceCDCSettings"])?.Type > JTokenType.Null,
                    IsDirectMode = w != null,
                    TrackLastTs = !string.IsNullOrEmpty(r.TimestampCol) || (drive?["DriveUpdatedFilesOnly"]?.Type == JTokenType.Boolean && (bool)drive["DriveUpdatedFilesOnly"]),
                    TimestampCol = r.TimestampCol,
                    Success = last?.Success ?? false, ErrorMessage = last?.ErrorMessage,
                    DirectSuccess = lastW?.Success ?? false, DirectErrorMessage = lastW?.ErrorMessage
                });
            }
            foreach (var w in Store.Writers)
            {
                var last = LastRow(w.Guid);
                var src = Store.Readers.FirstOrDefault(p => p.JobKey == w.SourceJobKey);
                list.Add(new JobInfoPackageSummary
                {
                    Guid = w.Guid, JobKey = w.JobKey, Path = w.Path, CronSchedule = w.CronSchedule,
                    SourceSystemName = src == null ? null : (Connection(src.ConnectionString)?.System ?? SourceType(src)),
                    TargetSystemName = Connection(w.ConnectionString)?.System ?? w.TargetSystem,
                    Active = w.Active, Status = w.Status ?? "ready", JobType = JobType.JobWriter,
                    LastRunTime = w.LastRunTime ?? DateTime.MinValue,
                    IsDirectMode = w.JobKey.StartsWith("__"),
                    Success = last?.Success ?? false, ErrorMessage = last?.ErrorMessage
                });
            }
            return list.ToArray();
        }

        #endregion

        #region output, history, audit

        OutputMessage[] JobOutput(string guid, bool debug)
        {
            lock (Store.Lock)
                return Store.Output.Where(p => p.message.Guid == guid && (debug || p.message.Level != MessageLevel.Debug)).Select(p => p.message).ToArray();
        }

        object[] OutputSince(string since)
        {
            long s = 0;
            long.TryParse(since, out s);
            lock (Store.Lock)
                return Store.Output.Where(p => p.ticks > s).Select(p => (object)new { p.ticks, p.message }).ToArray();
        }

        SyncStatus[] JobHistory(string guid, string limit, string listenerType, string filter)
        {
            lock (Store.Lock)
            {
                var ids = new List<string>();
                var r = Store.Readers.FirstOrDefault(p => p.Guid == guid || p.JobKey == guid);
                if (r != null && listenerType != "writer")
                {
                    ids.Add(r.Guid);
                    var w = DirectWriter(r);
                    if (w != null) ids.Add(w.Guid);
                }
                else
                {
                    var w = Store.Writers.FirstOrDefault(p => p.Guid == guid || p.JobKey == guid);
                    if (w != null) ids.Add(w.Guid);
                    else if (r != null) ids.Add(r.Guid);
                }
                IEnumerable<SyncStatus> rows = Store.History.Where(p => ids.Contains(p.Guid));
                if (filter == "success") rows = rows.Where(p => p.Success);
                else if (filter == "relevant") rows = rows.Where(p => !(p.Success && p.RecordsAvailable == 0));
                rows = rows.OrderByDescending(p => p.CreatedOn);
                int n;
                if (int.TryParse(limit, out n) && n > 0) rows = rows.Take(n);
                return rows.ToArray();
            }
        }

        OutputMessage[] AuditLog(string execGuid, string guid, string runtime)
        {
            lock (Store.Lock)
            {
                if (!string.IsNullOrEmpty(execGuid))
                    return Store.Audit.Where(p => p.ExecGuid == execGuid).Select(p => p.message).ToArray();
                DateTime t;
                if (!DateTime.TryParse(runtime, null, System.Globalization.DateTimeStyles.RoundtripKind, out t))
                    throw BadRequest("runtime is not a time: " + runtime);
                var row = Store.History.FirstOrDefault(p => p.Guid == guid && Math.Abs((p.CreatedOn.ToUniversalTime() - t.ToUniversalTime()).TotalSeconds) < 1);
                if (row == null) return new OutputMessage[0];
                return Store.Audit.Where(p => p.message.Guid == guid && p.message.DateAdded >= row.ExecStartTime && p.message.DateAdded <= row.ExecStopTime).Select(p => p.message).ToArray();
            }
        }

        #endregion

        #region connections

        IEnumerable<CentralConnectionString> GetConnections(string key, string type)
        {
            lock (Store.Lock)
                return Store.Connections
                    .Where(p => key == null || p.Key == key)
                    .Where(p => type == null || string.Equals(p.ConnectionType, type, StringComparison.OrdinalIgnoreCase))
                    .Select(p => new CentralConnectionString { Key = p.Key, System = p.System, ConnectionType = p.ConnectionType, Data = p.Data })
                    .ToArray();
        }

        /// <summary>
        /// The body is EncryptBase64 of the JSON of a Tuple (salt, encrypted connection, interface
        /// type, system). It is kept encrypted, as Data = {"Connection","Salt"}.
        /// </summary>
        void SaveConnection(string key, string body)
        {
            if (string.IsNullOrEmpty(key)) throw BadRequest("The connection key is missing.");
            if (key.Contains(",") || key.Contains(";")) throw BadRequest("A connection key may not hold ',' or ';'.");
            var t = JsonConvert.DeserializeObject<Tuple<byte[], byte[], string, string>>(Encryption.DecryptBase64(body ?? "", null, null));
            if (t == null || t.Item1 == null || t.Item2 == null) throw BadRequest("No connection sent.");
            var c = new StoredConnection
            {
                Key = key,
                ConnectionType = string.IsNullOrEmpty(t.Item3) ? "DB" : t.Item3.ToUpper(),
                System = t.Item4,
                Data = JsonConvert.SerializeObject(new { Connection = t.Item2, Salt = t.Item1 })
            };
            lock (Store.Lock)
            {
                Store.Connections.RemoveAll(p => p.Key == key);
                Store.Connections.Add(c);
            }
            Store.SaveConnections();
        }

        void DeleteConnection(string key)
        {
            lock (Store.Lock)
            {
                if (Store.Connections.RemoveAll(p => p.Key == key) == 0) throw new AgentException(404, "Connection not found: " + key);
            }
            Store.SaveConnections();
        }

        /// <summary>
        /// Key to (decrypted connection string, connection type, system); a value that is not a
        /// saved key is returned as given, with type DB.
        /// </summary>
        public Tuple<string, string, string> ResolveConnection(string key)
        {
            StoredConnection c;
            lock (Store.Lock) c = Connection(key);
            if (c == null) return Tuple.Create(key, "DB", (string)null);
            var d = JObject.Parse(c.Data);
            string cs = Encryption.Decrypt((byte[])d["Connection"], (byte[])d["Salt"], null);
            return Tuple.Create(cs, c.ConnectionType, c.System);
        }

        #endregion
    }
}
