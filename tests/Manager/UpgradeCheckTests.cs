using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Tests.Engine.Http;
using Xunit;

namespace Tests.Manager
{
    /// <summary>
    /// The manager's start-up upgrade check (UpgradeManager) against a download host on this
    /// machine, set through its DownloadsBaseUri setting, and the agent upgrade dialog.
    /// </summary>
    public class UpgradeCheckTests
    {
        /// <summary>
        /// UpgradeManager is not public, so it is looked up by name and reached only through
        /// reflection.
        /// </summary>
        static readonly Type Upgrade = typeof(TelroVan.FormMain).Assembly.GetType("TelroVan.Upgrade.UpgradeManager");

        static object Check(string manifest, string property, out string path)
        {
            string requested = null;
            using (var server = new LocalHttpServer((req, body) => { requested = req.Url.AbsolutePath; return LocalHttpServer.Reply(200, manifest); }))
            {
                var setting = Upgrade.GetProperty("DownloadsBaseUri", BindingFlags.Static | BindingFlags.NonPublic);
                object old = setting.GetValue(null);
                // The trailing slash makes the manager's relative manifest path resolve under the
                // server root, giving "/manifestds2/datasyncmanager.json".
                setting.SetValue(null, server.BaseUrl + "/");
                try
                {
                    // The constructor is non-public, hence the nonPublic flag.
                    object manager = Activator.CreateInstance(Upgrade, true);
                    object result = Upgrade.GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
                    path = requested;
                    return result;
                }
                finally { setting.SetValue(null, old); }
            }
        }

        static string Manifest(int major, string description)
        {
            // The description is concatenated unescaped, so it must not contain quotes or
            // backslashes.
            return "{\"upgrades\":[{\"SystemCode\":\"ENZOMGR\",\"MajorVersion\":" + major + ",\"MinorVersion\":0,\"BuildVersion\":0,\"RevisionVersion\":0,"
                 + "\"ReleasedOn\":\"2024-01-01T00:00:00Z\",\"UpgradeFile\":\"\",\"Description\":\"" + description + "\"}]}";
        }

        [Fact]
        public void NewerRelease_IsOffered_WithItsDescription()
        {
            string path;
            // Major 99 must exceed the assembly's major version for the release to count as newer.
            Assert.True((bool)Check(Manifest(99, "Newer release"), "UpgradeAvailable", out path));
            Assert.Equal("/manifestds2/datasyncmanager.json", path);
            Assert.Contains("Newer release", (string)Check(Manifest(99, "Newer release"), "CummulativeDescription", out path));
        }

        [Fact]
        public void CurrentRelease_OffersNoUpgrade()
        {
            // A release of major.0.0.0 is never newer than the running major.minor.build.revision.
            int major = typeof(TelroVan.FormMain).Assembly.GetName().Version.Major;
            string path;
            Assert.False((bool)Check(Manifest(major, "Current"), "UpgradeAvailable", out path));
        }

        [Fact]
        public void AgentUpgradeDialog_SaysWhenTheAgentCannotBeRead()
        {
            // Port 0 lets the system pick a free port; stopping the listener leaves nothing
            // answering there.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop(); // nothing answers there
            using (var dialog = new TelroVan.FormUpgradeEnzoDS(url))
            {
                // The Load handler is invoked directly so the dialog never has to be shown.
                dialog.GetType().GetMethod("FormUpgradeEnzoDS_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                string status = ((Label)dialog.GetType().GetField("labelStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text;
                Assert.Contains("could not be read", status);
                Assert.DoesNotContain("up to date", status);
            }
        }

        [Fact]
        public void AgentUpgradeDialog_ReadsTheVersionOfAKeyedAgent()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            // The key must match the one passed to the dialog.
            var agent = new global::Agent.AgentServer(url, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "upgrade-" + Guid.NewGuid().ToString("N")), "k3y");
            agent.Start();
            try
            {
                using (var dialog = new TelroVan.FormUpgradeEnzoDS(url, "k3y"))
                {
                    dialog.GetType().GetMethod("FormUpgradeEnzoDS_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                    string status = ((Label)dialog.GetType().GetField("labelStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text;
                    Assert.DoesNotContain("version: unknown", status);
                }
            }
            finally { agent.Stop(); }
        }
    }
}
