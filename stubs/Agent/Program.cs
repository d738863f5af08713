using System;
using System.Threading;

namespace Agent
{
    /// <summary>
    /// Agent.exe --url http://127.0.0.1:9560/ --data &lt;folder&gt; [--token &lt;key&gt;] [--license &lt;file&gt;]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:9560/", data = "agentdata", token = null, license = null;
            for (int i = 0; i < args.Length; i++)
            {
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--url": url = v; i++; break;
                    case "--data": data = v; i++; break;
                    case "--token": token = v; i++; break;
                    case "--license": license = v; i++; break;
                    default:
                        Console.Error.WriteLine("usage: Agent.exe --url http://127.0.0.1:9560/ --data <folder> [--token <key>] [--license <file>]");
                        return 2;
                }
            }
            var agent = new AgentServer(url, data, token, license);
            agent.Start();
            Console.WriteLine("Agent listening on " + agent.Url + ", data in " + agent.Store.Folder);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            agent.Stop();
            return 0;
        }
    }
}
