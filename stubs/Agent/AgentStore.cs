using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using ZALBEFEN.DataSync;

namespace Agent
{
    /// <summary>
    /// One output line with its global position (unix ms, strictly increasing) and its run.
    /// </summary>
    public class OutputEntry
    {
        public long ticks { get; set; }
        public OutputMessage message { get; set; }
        public string ExecGuid { get; set; }
    }

    /// <summary>
    /// A connection as the manager sent it: still encrypted.
    /// </summary>
    public class StoredConnection
    {
        public string Key { get; set; }
        public string ConnectionType { get; set; }
        public string System { get; set; }
        /// <summary>{"Connection":b64,"Salt":b64}</summary>
        public string Data { get; set; }
    }

    /// <summary>
    /// The agent's stores, kept as JSON files in its data folder.
    /// </summary>
    public class AgentStore
    {
        const int MaxOutput = 2000;
        const int MaxAudit = 20000;
        readonly object _lock = new object();
        readonly string _folder;

        public List<JobReaderDefinition> Readers { get; private set; }
        public List<JobWriterDefinition> Writers { get; private set; }
        public List<StoredConnection> Connections { get; private set; }
        public List<SyncStatus> History { get; private set; }
        public List<OutputEntry> Output { get; private set; }
        public List<OutputEntry> Audit { get; private set; }
        public List<string> JobPacks { get; private set; }
        /// <summary>The stage settings as the manager sent them (encrypted), or null.</summary>
        public string StageConfig { get; set; }
        long _lastTicks;

        public AgentStore(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
            Readers = Load<List<JobReaderDefinition>>("readers.json") ?? new List<JobReaderDefinition>();
            Writers = Load<List<JobWriterDefinition>>("writers.json") ?? new List<JobWriterDefinition>();
            Connections = Load<List<StoredConnection>>("connections.json") ?? new List<StoredConnection>();
            History = Load<List<SyncStatus>>("history.json") ?? new List<SyncStatus>();
            Output = Load<List<OutputEntry>>("output.json") ?? new List<OutputEntry>();
            Audit = Load<List<OutputEntry>>("auditlog.json") ?? new List<OutputEntry>();
            JobPacks = Load<List<string>>("jobpacks.json") ?? new List<string>();
            string stage = System.IO.Path.Combine(folder, "stagecfg.txt");
            StageConfig = File.Exists(stage) ? File.ReadAllText(stage) : null;
            _lastTicks = Output.Count > 0 ? Output.Max(p => p.ticks) : 0;
            // A run cut short by a stop of the agent is not running any more.
            foreach (var r in Readers.Where(p => p.Status == "running")) r.Status = "ready";
            foreach (var w in Writers.Where(p => p.Status == "running")) w.Status = "ready";
        }

        public string Folder { get { return _folder; } }
        public object Lock { get { return _lock; } }

        T Load<T>(string name) where T : class
        {
            string file = System.IO.Path.Combine(_folder, name);
            if (!File.Exists(file)) return null;
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
        }

        void Save(string name, object value)
        {
            string file = System.IO.Path.Combine(_folder, name);
            string tmp = file + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(value, Formatting.Indented));
            if (File.Exists(file)) File.Delete(file);
            File.Move(tmp, file);
        }

        public void SaveJobs()
        {
            lock (_lock)
            {
                Save("readers.json", Readers);
                Save("writers.json", Writers);
            }
        }

        public void SaveConnections() { lock (_lock) Save("connections.json", Connections); }
        public void SaveJobPacks() { lock (_lock) Save("jobpacks.json", JobPacks); }

        public void SaveStageConfig(string text)
        {
            lock (_lock)
            {
                StageConfig = text;
                File.WriteAllText(System.IO.Path.Combine(_folder, "stagecfg.txt"), text);
            }
        }

        public void AddHistory(SyncStatus row)
        {
            lock (_lock)
            {
                History.Add(row);
                Save("history.json", History);
            }
        }

        /// <summary>
        /// Adds a message to the job's and the agent-wide output and, when audit is on, to the
        /// run's audit log.
        /// </summary>
        public void AddOutput(string jobGuid, string execGuid, MessageLevel level, string message, bool audit)
        {
            lock (_lock)
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                _lastTicks = Math.Max(now, _lastTicks + 1);
                var e = new OutputEntry
                {
                    ticks = _lastTicks,
                    ExecGuid = execGuid,
                    message = new OutputMessage { Guid = jobGuid, DateAdded = DateTime.UtcNow, Level = level, Message = message }
                };
                Output.Add(e);
                if (Output.Count > MaxOutput) Output.RemoveRange(0, Output.Count - MaxOutput);
                Save("output.json", Output);
                if (audit && execGuid != null)
                {
                    Audit.Add(e);
                    if (Audit.Count > MaxAudit) Audit.RemoveRange(0, Audit.Count - MaxAudit);
                    Save("auditlog.json", Audit);
                }
            }
        }
    }
}
