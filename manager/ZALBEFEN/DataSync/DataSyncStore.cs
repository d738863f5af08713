/*
 * Wraps the HTTP endpoints of one remote agent: starting, stopping and upgrading it, saving and
 * running jobs, reading status, output, history and audit logs, and managing stage settings and
 * connection strings. Most methods block on a request through the shared HttpClient, deserialize
 * the JSON reply with Newtonsoft.Json, and throw on a failing status. Connection strings are
 * cached in two places: a full list that expires five seconds after it is fetched, and a per-key
 * dictionary of light entries. Saving or deleting a connection string clears both caches.
 */
using ZALBEFEN.DataSync.Security;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Client for one remote agent. Ordinary calls go through an HttpClient shared by every
    /// instance with the same agent URL and key. Status polling in the async GetAgentStatus uses a
    /// separate client owned by this instance.
    /// </summary>
    public class DataSyncStore
    {
        /// <summary>
        /// Serializes building and registering shared clients in the constructor; the dictionary
        /// below is only written while this lock is held.
        /// </summary>
        static readonly object lock_httpclient = new object();
        /// <summary>
        /// Keyed by agent URL and key. The first instance created for them fixes that client's
        /// timeout, and later instances for the same URL and key reuse it as is.
        /// </summary>
        static Dictionary<string, HttpClient> _httpClient = new Dictionary<string, HttpClient>();

        /// <summary>
        /// Built on the first call to the async GetAgentStatus and kept for the rest of this
        /// instance's life, so the timeout passed on that first call is the one every later status
        /// poll uses.
        /// </summary>
        HttpClient _httpClientStatus = null;
        object _httpClientStatusLock = new object();

        /// <summary>
        /// timeoutSec only takes effect when this call is the one that builds the shared client; a
        /// null token selects Windows credentials rather than a Token header.
        /// </summary>
        public DataSyncStore(string agentUrl, double timeoutSec = 5, string token = null)
        {
            // ServicePointManager is process-wide, so every construction resets the connection
            // limit for all HTTP endpoints the process talks to, not just this agent.
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;

            _agentUrl = agentUrl;
            _token = token;

            // Only the first instance for a URL and key builds a client; every later instance picks
            // it up through ThisHttpClient.
            if (!_httpClient.ContainsKey(agentUrl + "|" + token))
            {
                lock (lock_httpclient)
                {
                    HttpClient hc = null;
                    // The handler and client are created while the process's current Windows
                    // identity is impersonated and execution-context flow is suppressed; both are
                    // undone when the using blocks close.
                    using (System.Security.Principal.WindowsImpersonationContext impersonationContext = System.Security.Principal.WindowsIdentity.GetCurrent().Impersonate())
                        using (System.Threading.AsyncFlowControl asyncFlowControl = System.Threading.ExecutionContext.SuppressFlow())
                        {
                            // Without a token the handler sends the current Windows credentials
                            // and pre-authenticates; with a token both are off and the
                            // Authorization header set below carries the identity instead.
                            hc = new HttpClient(new HttpClientHandler() { UseDefaultCredentials = (token == null), PreAuthenticate = (token == null) });
                            hc.BaseAddress = new Uri(_agentUrl);
                            hc.Timeout = TimeSpan.FromSeconds(timeoutSec);
                        };
                    // Set on the default headers, so every request made through this shared
                    // client, by any instance with the same key, carries "Token <token>".
                    if (token != null)
                        hc.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Token", token);

                    // A null token concatenates as an empty string, so agent "agentA" with no
                    // token is stored under "agentA|", and with token "t1" under "agentA|t1".
                    _httpClient.Add(agentUrl + "|" + token, hc);
                }
            }
        }
        /// <summary>
        /// Rebuilds the same key the constructor used; the entry exists because the constructor
        /// adds it before returning.
        /// </summary>
        public HttpClient ThisHttpClient
        {
            get { return _httpClient[_agentUrl + "|" + _token]; }
        }
        public string Token
        {
            get { return _token; }
        }
        /// <summary>
        /// Posts with no body; on a failing status the exception comes from GetErrorMsg, which
        /// throws itself.
        /// </summary>
        public void StopAgent()
        {
            try
            {
                string Path = "/stop";
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path,null)).GetAwaiter().GetResult();

                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }
        /// <summary>
        /// The file name is URL-encoded and forceApply becomes restart=1 or 0, so file "a b.zip"
        /// with forceApply true gives "/upgrade?file=a+b.zip&amp;restart=1".
        /// </summary>
        public void Upgrade(string file, bool forceApply)
        {
            try
            {
                string Path = "/upgrade?file={0}&restart={1}";
                Path = string.Format(Path, WebUtility.UrlEncode(file), forceApply ? "1" : "0");
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path, null)).GetAwaiter().GetResult();

                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }
        /// <summary>
        /// Posts with no body, mirroring StopAgent.
        /// </summary>
        public void StartAgent()
        {
            try
            {
                string Path = "/start";
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path,null)).GetAwaiter().GetResult();

                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }

        /// <summary>
        /// A failing status returns an empty list instead of throwing; only transport failures and
        /// JSON errors propagate. The guid is appended to the query as given.
        /// </summary>
        public List<OutputMessage> GetOutput(string guid, bool includeDebug = false,double timeoutSec = 5)
        {
            List<OutputMessage> lst = new List<OutputMessage>();

            try
            {
                string Path = "/job/output?guid=" + guid + "&debug=" + (includeDebug ? "1" : "0");
                HttpResponseMessage response =  (ThisHttpClient.GetAsync(Path)).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    //lets read the get..
                    string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                    lst  = JsonConvert.DeserializeObject<List<OutputMessage>>(Data);
                }
            }
            catch { throw; }

            return lst;

        }
        /// <summary>
        /// Returns all outputs since a timestamp in milliseconds since 1/1/1970
        /// </summary>
        /// <param name="since"></param>
        /// <param name="timeoutSec"></param>
        /// <returns></returns>
        public object[] GetOutputSince(long since, double timeoutSec = 5)
        {
            // Unlike GetOutput, a failing status leaves the result null rather than an empty
            // array.
            object[] lst = null;

            try
            {
                string Path = "/output?since=" + since.ToString();
                HttpResponseMessage response = (ThisHttpClient.GetAsync(Path)).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    //lets read the get..
                    string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                    // Deserializing to object[] yields Newtonsoft JSON tokens for each element,
                    // not typed messages.
                    lst  = JsonConvert.DeserializeObject<object[]>(Data);
                }
            }
            catch { throw; }

            return lst;
        }


        /// <summary>
        /// A failing status returns the empty list created above; exceptions from the request or
        /// deserialization are rethrown.
        /// </summary>
        public List<object> GetJobPacks(double timeoutSec)
        {
            List<object> lst = new List<object>();

            try
            {
                string Path = "/jobpack";
                HttpResponseMessage response = (ThisHttpClient.GetAsync(Path)).GetAwaiter().GetResult();

                if (response.IsSuccessStatusCode)
                {
                    //lets read the get..
                    string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                    lst = JsonConvert.DeserializeObject<List<object>>(Data);
                }
            }
            catch (Exception e) { throw e; }

            return lst;
        }

        /// <summary>
        /// The license text is sent as a plain-text string body, not JSON.
        /// </summary>
        public void AddJobPack(string license)
        {
            try
            {
                string Path = "/jobpack";
                HttpContent content = new StringContent(license);
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path, content)).GetAwaiter().GetResult();

                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }

        /// <summary>
        /// Never throws for request failures: a faulted request, an exception in the continuation,
        /// or a rethrown error all end up in result.Exception, and HttpResponse is set whenever a
        /// response arrives.
        /// </summary>
        public async Task<AgentStatusResult> GetAgentStatus(double timeoutSec, CancellationToken token)
        {
            AgentStatusResult result = new AgentStatusResult();
            AgentStatus agentStatus = new AgentStatus();

            try
            {
                string uri = "/status";
                HttpResponseMessage msg = null;

                // The lock makes concurrent first calls on the same instance build only one status
                // client.
                lock (_httpClientStatusLock)
                {
                    if (_httpClientStatus == null)
                    {
                        var myHandler = new HttpClientHandler();
                        // Unlike the shared client, this handler sets no PreAuthenticate.
                        myHandler.UseDefaultCredentials = _token == null;
                        _httpClientStatus = new HttpClient(myHandler) { BaseAddress = new Uri(_agentUrl), Timeout = TimeSpan.FromSeconds(timeoutSec) };
                        if (_token != null)
                            _httpClientStatus.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Token", _token);
                    }
                }
                // Cancelling the token cancels every pending request on this instance's status
                // client, including polls started by other calls; a registration is added on each
                // call.
                token.Register(()=> { _httpClientStatus.CancelPendingRequests(); });
                // A faulted request skips the body and stores its exception in the result.
                await _httpClientStatus.GetAsync(uri).ContinueWith((a) =>
                {
                    // A cancelled or timed-out request is not faulted, so it reaches this branch
                    // and a.Result throws; that exception surfaces through the await and is stored
                    // by the catch below.
                    if (!a.IsFaulted)
                    {
                        msg = a.Result;
                        result.HttpResponse = msg;

                        if (msg.IsSuccessStatusCode)
                        {
                            //lets read the get..
                            // Blocks the continuation until the body has been read.
                            agentStatus = JsonConvert.DeserializeObject<AgentStatus>(msg.Content.ReadAsStringAsync().Result);
                            result.Status = agentStatus;
                        }
                    }
                    else
                    {
                        // A faulted task reports an AggregateException; its first inner exception
                        // is stored when present so callers see the underlying error.
                        result.Exception = a.Exception.InnerException ?? a.Exception;
                    }
                }); ;
            }
            catch (Exception ex)
            {
                result.Exception = ex;
            }

            return result;


        }
        /// <summary>
        /// Resolves to the synchronous overload with a five-second argument.
        /// </summary>
        public AgentStatusResult GetAgentStatus() { return GetAgentStatus(5); }

        /// <summary>
        /// Uses the shared client and blocks; errors are captured in result.Exception rather than
        /// thrown, and Status is assigned only when the status code indicates success.
        /// </summary>
        public AgentStatusResult GetAgentStatus(double timeoutSec)
        {
            AgentStatusResult result = new AgentStatusResult();
            AgentStatus agentStatus = new AgentStatus();

            try
            {
                string Path = "/status";
                HttpResponseMessage response = (ThisHttpClient.GetAsync(Path)).GetAwaiter().GetResult();
                result.HttpResponse = response;

                if (response.IsSuccessStatusCode)
                {
                    //lets read the get..
                    string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                    agentStatus = JsonConvert.DeserializeObject<AgentStatus>(Data);
                    result.Status = agentStatus;
                }
            }
            catch (Exception ex)
            {
                result.Exception = ex;
            }

            return result;

        }


        /// <summary>
        /// Sends an HTTP DELETE with the guid in the query string.
        /// </summary>
        public void DeleteJob(string guid)
        {
            try
            {
                string Path = "/job?guid=" + guid;
                HttpResponseMessage response = (ThisHttpClient.DeleteAsync(Path)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }


        /// <summary>
        /// updateJob selects PUT for an existing job and POST for a new one; the job is sent as
        /// UTF-8 JSON.
        /// </summary>
        public void SaveJob(JobCreation job, bool updateJob = false)
        {
            try
            {
                string Path = "/job";
                string obJ = Newtonsoft.Json.JsonConvert.SerializeObject(job);
                HttpContent content = new StringContent(obJ, System.Text.Encoding.UTF8, "application/json");
                HttpResponseMessage response = updateJob ? (ThisHttpClient.PutAsync(Path, content)).GetAwaiter().GetResult() :
                    (ThisHttpClient.PostAsync(Path, content)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
                string Response = response.Content.ReadAsStringAsync().Result;
                // After a success status the body must be empty or "ok" in any case; "OK" passes,
                // while a body such as "duplicate name" throws "Operation failed: duplicate name".
                if (Response?.Length > 0 && Response.ToLower() != "ok")
                {
                    throw new Exception("Operation failed: " + Response);
                }

            }
            catch { throw; }
        }

        /// <summary>
        /// On a success status this returns ReasonPhrase; on a failing one it always throws,
        /// preferring a "msg" property from a JSON body, so callers' own throw statements are not
        /// the exception that escapes.
        /// </summary>
        string GetErrorMsg(HttpResponseMessage msg)
        {
            string ret = msg.ReasonPhrase;
            if (!msg.IsSuccessStatusCode)
            {
                //see if we have more feedback returned by the web service
                try
                {
                    // Any failure to read or parse the body, or to bind "msg" on a non-object JSON
                    // value, is swallowed and ReasonPhrase is kept.
                    string Json = (msg.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                    dynamic resp = (Newtonsoft.Json.JsonConvert.DeserializeObject(Json));
                    // A missing "msg" property reads as null through the dynamic JSON object, so
                    // the reason phrase stays. A body {"msg":"job not found"} gives "Operation
                    // failed: job not found".
                    ret = resp.msg ?? ret;
                }
                catch { }
                throw new Exception("Operation failed: " + ret);
            }
            return ret;

        }

        /// <summary>
        /// The settings are serialized to JSON and passed through Encryption.EncryptBase64 before
        /// posting; GetStageConfig applies DecryptBase64 to read them back.
        /// </summary>
        public void SaveStageConfig(EnzoDSSettings settings)
        {
            try
            {
                string obJ = Newtonsoft.Json.JsonConvert.SerializeObject(settings);
                string Encr = Encryption.EncryptBase64(obJ, null, null);

                string Path = "/stagecfg";
                HttpContent content = new StringContent(Encr);
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path, content)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception("Operation failed: " + GetErrorMsg(response));
                }
            }
            catch { throw; }
        }
        /// <summary>
        /// Posts with no body; failure handling matches StopAgent.
        /// </summary>
        public void Restart()
        {
            try
            {

                string Path = "/restart";
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path,null)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }

        /// <summary>
        /// Requires exactly 200 OK, not any 2xx status, and reports only ReasonPhrase on failure.
        /// The reply is returned as an untyped Newtonsoft JSON token.
        /// </summary>
        public object GetLicenseInfo(string license)
        {
            object ret = null;

            try
            {
                string Path = "/licenseinfo";
                HttpContent content = new StringContent(license);
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path, content)).GetAwaiter().GetResult();
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);
                string Data = response.Content.ReadAsStringAsync().Result;
                ret = JsonConvert.DeserializeObject<object>(Data);
            }
            catch { throw; }
            return ret;
        }

        /// <summary>
        /// Reverses SaveStageConfig: the body is passed to DecryptBase64 and the result is
        /// deserialized into settings. A non-200 status throws before any decryption.
        /// </summary>
        public EnzoDSSettings GetStageConfig(double timeoutSec )
        {
            EnzoDSSettings ret = null;

            try
            {
                string Path = "/stagecfg";
                HttpResponseMessage response = (ThisHttpClient.GetAsync(Path)).GetAwaiter().GetResult();
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);
                string Data = response.Content.ReadAsStringAsync().Result;
                string Decr = Encryption.DecryptBase64(Data, null, null);
                ret = JsonConvert.DeserializeObject<EnzoDSSettings>(Decr);
            }
            catch { throw; }
            return ret;
        }

        /// <summary>
        /// The active flag is sent as 1 or 0 in the query string.
        /// </summary>
        public void SetActive(string guid, bool active)
        {
            try
            {
                string Path = "/job/active?guid=" + guid + "&active=" + (active ? "1" : "0");
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path,null)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }
        /// <summary>
        /// Starts the job immediately with no resync, replay, recreate or test-run options.
        /// </summary>
        public void StartJobNow(string guid) { StartJobNow(guid, false); }

        /// <summary>
        /// Optional parameters add query fields only when set, except recreate, which is always
        /// sent. For guid "g1", initialize true and replayFromExecId "e5" the path is
        /// "/job/startnow?guid=g1&amp;resync=1&amp;replayfrom=e5&amp;recreate=0".
        /// </summary>
        public void StartJobNow(string guid,bool initialize, string replayFromExecId = null, string replayExecId = null, bool recreateTarget = false, bool isTestRun = false)
        {
            try
            {
                string Path = "/job/startnow?guid=" + guid;
                if (initialize)
                {
                    // Reached only when initialize is true, so resync is always sent as 1.
                    Path = Path + "&resync=" + (initialize ? "1" : "0");
                }
                if (!String.IsNullOrEmpty(replayFromExecId))
                {
                    Path = Path + "&replayfrom=" + replayFromExecId;
                }
                if(!String.IsNullOrEmpty(replayExecId))
                {
                    Path = Path + "&replayexecid=" + replayExecId;
                }
                if (isTestRun)
                {
                    Path += "&testrun=1";
                }
                Path = Path + "&recreate=" + (recreateTarget ? "1" : "0");
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path,null)).GetAwaiter().GetResult(); 
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }
        /// <summary>
        /// Posts with no body; the guid is appended to the query unencoded.
        /// </summary>
        public void StopJobNow(string guid)
        {
            try
            {
                string Path = "/job/stopprocessing?guid=" + guid;
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path,null)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }
        /// <summary>
        /// val is omitted entirely when null; type and val are appended as given, without URL
        /// encoding.
        /// </summary>
        public void SetTsPointer(string guid, string type, string val)
        {
            try
            {
                string Path = "/job/settspointer?guid=" + guid + "&type=" + type;
                if (val != null)
                {
                    Path = Path + "&val=" + val;
                }
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path,null)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
            }
            catch { throw; }
        }
        const string _SYNC_JOBS_TABLE = "jobsourcedefinitions";
        const string _SYNC_EXEC_STATUS_TABLE = "jobsourceexecutions";
        /// <summary>
        /// Set once in the constructor; together they form the key that ThisHttpClient uses to find
        /// the shared client.
        /// </summary>
        string _agentUrl = null;
        string _token = null;

        /// <summary>
        /// Caches are invalidated only after a success status, because a failure throws first: the
        /// light dictionary is dropped and the full list is marked for refetch on its next read.
        /// </summary>
        public void SaveConnectionString(string key, string data)
        {
            try
            {
                string Path = "/connections?key=" + key;
                string Encr = Encryption.EncryptBase64(data, null, null);
                HttpContent content = new StringContent(Encr);
                HttpResponseMessage response = (ThisHttpClient.PostAsync(Path, content)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
                // Uses the same lock on this instance that ResolveConnectionStringLight holds
                // while it reads and fills the dictionary.
                lock (this)
                    _cachedConnectionStringLight = null;
                lock (_fullConnectionStringsLock)
                    _forceConnectionStringFullRefresh = true;
            }
            catch { throw; }
        }
        /// <summary>
        /// Same invalidation as SaveConnectionString, applied after a successful delete.
        /// </summary>
        public void DeleteConnectionString(string key)
        {
            try
            {
                string Path = "/connections?key=" + key;
                HttpResponseMessage response = (ThisHttpClient.DeleteAsync(Path)).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) throw new Exception("Operation failed: " + GetErrorMsg(response));
                lock (this)
                    _cachedConnectionStringLight = null;
                lock (_fullConnectionStringsLock)
                    _forceConnectionStringFullRefresh = true;
            }
            catch { throw; }
        }

        /// <summary>
        /// Each read of this property makes a request; any status other than 200 OK throws.
        /// </summary>
        public JobInfoPackageSummary[] JobsInfoSummary
        {
            get
            {
                JobInfoPackageSummary[] lst = null;
                try
                {
                    HttpResponseMessage response = (ThisHttpClient.GetAsync("/jobssummary")).GetAwaiter().GetResult();
                    if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                        throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);

                    //lets read the get..
                    string Data = response.Content.ReadAsStringAsync().Result;
                    lst = JsonConvert.DeserializeObject<JobInfoPackageSummary[]>(Data);
                }
                catch { throw; }
                // ToArray hands callers a copy of the deserialized array.
                return lst.ToArray();
            }
        }

        /// <summary>
        /// Same request-per-read pattern as JobsInfoSummary, returning full job packages.
        /// </summary>
        public JobInfoPackage[] JobsInfo
        {
            get
            {
                JobInfoPackage[] lst = null;
                try
                {
                    HttpResponseMessage response = (ThisHttpClient.GetAsync("/jobsinfo")).GetAwaiter().GetResult();
                    if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                        throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);

                    //lets read the get..
                    string Data = response.Content.ReadAsStringAsync().Result;
                    lst = JsonConvert.DeserializeObject<JobInfoPackage[]>(Data);
                }
                catch { throw; }
                return lst.ToArray();
            }
        }
        /// <summary>
        /// Uses the same endpoint as JobsInfo filtered by guid; an empty or null array yields null,
        /// and only the first element is returned otherwise.
        /// </summary>
        public JobInfoPackage GetJobInfo(string guid)
        {
            JobInfoPackage[] lst = null;
            try
            {
                HttpResponseMessage response = (ThisHttpClient.GetAsync("/jobsinfo?guid=" + guid)).GetAwaiter().GetResult();
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);

                //lets read the get..
                string Data = response.Content.ReadAsStringAsync().Result;
                lst = JsonConvert.DeserializeObject<JobInfoPackage[]>(Data);
            }
            catch { throw; }

            return lst != null && lst.Length != 0 ? lst[0] : null;
        }

        /// <summary>
        /// Starts from an empty array, but a non-200 status throws rather than returning it.
        /// </summary>
        public JobReaderDefinition[] JobReaders
        {
            get
            {
                JobReaderDefinition[] lst = new JobReaderDefinition[0];
                try
                {
                    HttpResponseMessage response = (ThisHttpClient.GetAsync("/jobs?type=reader")).GetAwaiter().GetResult();
                    if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                        throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);
                    //lets read the get..
                    string Data = response.Content.ReadAsStringAsync().Result;
                    lst = JsonConvert.DeserializeObject<JobReaderDefinition[]>(Data);
                }
                catch { throw; }
                return lst.ToArray();
            }
        }

        /// <summary>
        /// Same as JobReaders, requesting writer definitions.
        /// </summary>
        public JobWriterDefinition[] JobWriters
        {
            get
            {
                JobWriterDefinition[] lst = new JobWriterDefinition[0];
                try
                {
                    HttpResponseMessage response = (ThisHttpClient.GetAsync("/jobs?type=writer")).GetAwaiter().GetResult();
                    if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                        throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);
                    //lets read the get..
                    string Data = response.Content.ReadAsStringAsync().Result;
                    lst = JsonConvert.DeserializeObject<JobWriterDefinition[]>(Data);
                }
                catch { throw; }
                return lst.ToArray();
            }
        }


        /// <summary>
        /// Text with neither ',' nor ';' is treated as a key: "prod" is looked up, while
        /// "Server=x;Database=y" is returned unchanged. An unknown key is also returned unchanged,
        /// and a decryption failure returns null.
        /// </summary>
        public string ResolveConnectionString(string cs)
        {
            string res = cs;
            if (!cs.Contains(",") && !cs.Contains(";"))
                //it's a key, achtung: key must not contain ; or ,
            {
                // The lookup may be answered from the five-second full-list cache instead of a
                // request.
                var dummy = GetConnectionStrings(cs);

                if (dummy != null && dummy.Length == 1 && dummy[0] != null)
                {
                    string data = dummy[0].Data;
                    dynamic da = JsonConvert.DeserializeObject(data);
                    // Connection and Salt are read from the entry's JSON data and converted to
                    // byte arrays before being passed to Encryption.Decrypt.
                    byte[] short_connection_string = da.Connection;
                    try
                    {
                        res = Encryption.Decrypt(short_connection_string, (byte[])da.Salt, null);
                    }
                    catch
                    {
                        res = null;
                    }
                }
                else
                {
                    // not found...
                }

            }
            return res;
        }

        //used for resolving system types, DO NOT USE for resolving connection strings
        internal CentralConnectionStringLight ResolveConnectionStringLight(string cs)
        {
            CentralConnectionStringLight res = null;
            // Uses a different test from ResolveConnectionString: text with a ',' but no ';', such
            // as "a,b", is wrapped as Key "a,b" without any lookup, leaving TargetSystem empty.
            if (cs.Contains(",") && !cs.Contains(";"))
                //it's already an expanded connection string
            {
                res = new CentralConnectionStringLight() { Key = cs };
            }
            else
            {

                // Holding this lock across the requests below means concurrent callers wait for a
                // single load rather than loading the dictionary twice.
                lock (this)
                {
                    // The dictionary is null on first use and after a save or delete, so it is
                    // filled from the unfiltered connections info; a duplicate key in that reply
                    // would make Add throw.
                    if (_cachedConnectionStringLight == null)
                    {
                        var dummy = GetConnectionStringsInfo();

                        if (dummy != null)
                        {
                            _cachedConnectionStringLight = new Dictionary<string, CentralConnectionStringLight>();
                            foreach (var cc in dummy)
                            {
                                var r = new CentralConnectionStringLight() { Key = cc.Key, TargetSystem = cc.System, DisplayName = cc.ToString() };
                                _cachedConnectionStringLight.Add(cc.Key, r);
                            }
                        }
                        else
                        {
                            // not found...
                        }
                        // Stamped whenever a load is attempted, even if nothing was returned.
                        LastCCSLRefreshDate = DateTime.UtcNow;
                    }

                    if (_cachedConnectionStringLight != null)
                    {
                        // On a miss the agent is asked for that single key; exactly one match is
                        // cached under the key the agent returns, and any other reply leaves the
                        // result null.
                        if (!_cachedConnectionStringLight.ContainsKey(cs))
                        {
                            var dummy = GetConnectionStringsInfo(cs);
                            if (dummy != null && dummy.Length == 1)
                            {
                                var r = new CentralConnectionStringLight() { Key = dummy[0].Key, TargetSystem = dummy[0].System, DisplayName = dummy[0].ToString() };
                                _cachedConnectionStringLight.Add(dummy[0].Key, r);
                                res = r;
                            }
                        }
                        else
                        {
                            res = _cachedConnectionStringLight[cs];
                        }
                    }
                }
            }


            return res;
        }

        /// <summary>
        /// Null means not loaded. SaveConnectionString and DeleteConnectionString clear it, and
        /// ResolveConnectionStringLight rebuilds it on its next call.
        /// </summary>
        internal Dictionary<string, CentralConnectionStringLight> _cachedConnectionStringLight { get; private set; }
        internal DateTime LastCCSLRefreshDate { get; set; }

        /// <summary>
        /// Never cached. The query is built by which arguments are present: connType "sql" alone
        /// gives "/connectionsinfo?type=sql", and with key "k" it gives
        /// "/connectionsinfo?key=k&amp;type=sql".
        /// </summary>
        public CentralConnectionString[] GetConnectionStringsInfo(string key = null, string connType = null)
        {
            CentralConnectionString[] lst = new CentralConnectionString[0];
            try
            {
                string Path = key == null ? "/connectionsinfo" : "/connectionsinfo?key=" + key;
                if (connType != null)
                {
                    Path = Path + (key == null ? "?" : "&") + "type=" + connType;
                }

                HttpResponseMessage response = ThisHttpClient.GetAsync(Path).Result;
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);

                //lets read the get..
                string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                lst = JsonConvert.DeserializeObject<CentralConnectionString[]>(Data);
            }
            catch { throw; }
            return lst.ToArray();
        }


        /// <summary>
        /// Guards the three fields below, which together decide whether GetConnectionStrings may
        /// answer from memory.
        /// </summary>
        object _fullConnectionStringsLock = new object();
        bool _forceConnectionStringFullRefresh = false;
        CentralConnectionString[] _lastFullConnectionStrings = null;
        /// <summary>
        /// Used as a timer: IsCancellationRequested turns true 5000 ms after the source is created,
        /// which marks the cached list as stale.
        /// </summary>
        CancellationTokenSource _fullConnectionsToken = new CancellationTokenSource(5000);
        /// <summary>
        /// Serves from memory while a list exists, no save or delete has forced a refresh, and
        /// fewer than five seconds have passed; otherwise it requests. The request runs outside the
        /// lock, so concurrent callers may each fetch.
        /// </summary>
        public CentralConnectionString[] GetConnectionStrings(string key = null)
        {
            lock (_fullConnectionStringsLock)
            {
                if (_lastFullConnectionStrings != null && !_forceConnectionStringFullRefresh && !_fullConnectionsToken.IsCancellationRequested)
                {
                    // A null key makes the test p.Key == p.Key, returning every entry; key "k"
                    // returns only entries whose Key equals "k".
                    return _lastFullConnectionStrings.Where(p => p.Key == (key ?? p.Key)).ToArray();
                }
            }
            CentralConnectionString[] lst = new CentralConnectionString[0];
            try
            {
                string Path = key == null ? "/connections" : "/connections?key=" + key;


                HttpResponseMessage response = ThisHttpClient.GetAsync(Path).Result;
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);

                //lets read the get..
                string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                lst = JsonConvert.DeserializeObject<CentralConnectionString[]>(Data);

                // Only an unfiltered fetch replaces the snapshot, restarting the five-second
                // window and clearing the force flag; keyed fetches leave the cache as it was.
                if (string.IsNullOrEmpty(key))
                {
                    lock (_fullConnectionStringsLock)
                    {
                        _lastFullConnectionStrings = lst;
                        _fullConnectionsToken = new CancellationTokenSource(5000);
                        _forceConnectionStringFullRefresh = false;
                    }
                }
            }
            catch { throw; }
            return lst.ToArray();
        }


        /// <summary>
        /// limit is sent only when maxCount is positive, and the filter enum maps to a query value.
        /// For guid "g1", maxCount 10, listenerType "x" and Relevant the path is
        /// "/job/history?guid=g1&amp;limit=10&amp;listenerType=x&amp;filter=relevant".
        /// </summary>
        public SyncStatus[] GetReaderExecutionHistory(string guid, string listenerType, int maxCount = 0, HistoryRecordFilter filter = HistoryRecordFilter.SuccessOnly)
        {
            SyncStatus[] lst = new SyncStatus[0];
            try
            {
                string Path = $"/job/history?guid={guid}";
                if (maxCount > 0) Path = Path + "&limit=" + maxCount.ToString();
                Path = Path + "&listenerType=" + listenerType;
                switch (filter)
                {
                    case HistoryRecordFilter.SuccessOnly:
                        Path += "&filter=success";
                        break;
                    case HistoryRecordFilter.Relevant:
                        Path += "&filter=relevant";
                        break;
                    case HistoryRecordFilter.All:
                        Path += "&filter=all";
                        break;
                }
                HttpResponseMessage response = ThisHttpClient.GetAsync(Path).Result;
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);

                //lets read the get..
                string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                lst = JsonConvert.DeserializeObject<SyncStatus[]>(Data);
            }
            catch { throw; }
            return lst.ToArray();
        }

        public OutputMessage[] GetAuditLog(string guid, DateTime dateTime)
        {
            OutputMessage[] lst = new OutputMessage[0];
            try
            {
                // The round-trip "o" format keeps the DateTimeKind: UTC values end in Z, local
                // values carry an offset, and unspecified values carry neither. URL encoding then
                // escapes characters such as ':' and '+'.
                string Path = $"/job/log?guid={guid}&runtime={WebUtility.UrlEncode(dateTime.ToString("o"))}";

                HttpResponseMessage response = ThisHttpClient.GetAsync(Path).Result;
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);

                //lets read the get..
                string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                lst = JsonConvert.DeserializeObject<OutputMessage[]>(Data);
            }
            catch { throw; }
            return lst.ToArray();
        }
        /// <summary>
        /// Looks up the log by execution guid instead of by job guid and run time.
        /// </summary>
        public OutputMessage[] GetAuditLog(string execGuid)
        {
            OutputMessage[] lst = new OutputMessage[0];
            try
            {
                string Path = $"/job/log?execGuid={execGuid}";

                HttpResponseMessage response = ThisHttpClient.GetAsync(Path).Result;
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    throw new Exception("Cannot establish a connection to this agent: " + response.ReasonPhrase);

                //lets read the get..
                string Data = (response.Content.ReadAsStringAsync()).GetAwaiter().GetResult();
                lst = JsonConvert.DeserializeObject<OutputMessage[]>(Data);
            }
            catch { throw; }
            return lst.ToArray();
        }

        /// <summary>
        /// A lightweight entry cached per key, holding the key, the target system, and the display
        /// text taken from the full entry's ToString.
        /// </summary>
        internal class CentralConnectionStringLight
        {
            public string Key { get; set; }
            public string TargetSystem { get; set; }
            public string DisplayName { get; set; }
        }
    }
}
