using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using TelroVan;
using Tests.Engine.Http;
using Xunit;
using ZALBEFEN.APISpec;

namespace Tests.Manager
{
    /// <summary>
    /// FormMain's start (its Load handler) with one registered agent replacement and a local
    /// catalog: the agent's tile appears with its status, the licence gates stay closed without a
    /// licence, and the catalog menu lists the catalog's add-on.
    /// </summary>
    [Collection("SpecStoreBaseUri")] // both set AllComponents.BaseUri
    public class FormMainStartTests : IDisposable
    {
        readonly string _home = Path.Combine(Path.GetTempPath(), "formmain-" + Guid.NewGuid().ToString("N"));
        readonly string _oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string _oldBaseUri = AllComponents.BaseUri;

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldDataHome);
            AllComponents.BaseUri = _oldBaseUri;
            try { Directory.Delete(_home, true); } catch { }
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static bool PumpUntil(Func<bool> done)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; System.Threading.Thread.Sleep(50))
            {
                Application.DoEvents();
                if (done()) return true;
            }
            return false;
        }

        [Fact]
        public void Start_ShowsTheAgentTile_KeepsLicenceGatesClosed_AndListsTheCatalog()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            var agent = new global::Agent.AgentServer(url, Path.Combine(_home, "agent"), null);
            agent.Start();
            string catalog = "{\"value\":[{\"name\":\"Items\",\"addOnName\":\"Sample APIs\",\"devOnly\":false,\"iconUri\":\"\"},"
                           + "{\"name\":\"Items (OAuth)\",\"addOnName\":\"Sample APIs\",\"devOnly\":false,\"iconUri\":\"\"}]}";
            using (var specStore = new LocalHttpServer((req, body) => req.Url.AbsolutePath.EndsWith("_httpsetup.json") ? LocalHttpServer.Reply(200, catalog) : LocalHttpServer.Reply(404, "")))
            {
                // The per-user settings folder, and the catalog, point at this test's own.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
                AllComponents.BaseUri = specStore.BaseUrl + "/httpdefinitions";
                FormConnectAgent.RegisterAgent(new DataZenSyncSettings(), url, null);

                // As Program.Main starts it: the handle first, then shown (Load runs).
                var form = new FormMain(false);
                try
                {
                    IntPtr handle = form.Handle;
                    form.Show();
                    Panel agents = Field<Panel>(form, "panelAgents");
                    Assert.True(PumpUntil(() => agents.Controls.OfType<ucAgent>().Any(a => a.IsReady)), "no agent tile");
                    ucAgent tile = agents.Controls.OfType<ucAgent>().Single();
                    Assert.Equal(url, tile.AgentURL);
                    Assert.True(tile.RunningStatus);
                    Assert.Equal("RUNNING", Field<Label>(tile, "labelStatus").Text);

                    // Selecting the agent: without a licence every gate stays closed.
                    form.GetType().GetMethod("UcAgent_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { tile, EventArgs.Empty });
                    Application.DoEvents();
                    Assert.False(tile.IsLicenseActive);
                    Assert.True(Field<Panel>(form, "panelLicenseExpired").Visible);
                    Assert.False(Field<ListView>(form, "listViewJobs").Enabled);
                    Assert.False(Field<ToolStrip>(form, "toolStripJobs").Enabled);
                    Assert.False(Field<ToolStripMenuItem>(form, "dataSyncReaderToolStripMenuItem").Enabled);
                    Assert.False(Field<ToolStripMenuItem>(form, "dataSyncWriterToolStripMenuItem").Enabled);
                    form.GetType().GetMethod("helpToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
                    Assert.False(Field<ToolStripMenuItem>(form, "applyJobPackLicenseToolStripMenuItem").Enabled);

                    ToolStripMenuItem https = Field<ToolStripMenuItem>(form, "hTTPSEndpointToolStripMenuItem");
                    Assert.True(PumpUntil(() => https.DropDownItems.Cast<ToolStripItem>().Any(i => i.Text == "Sample APIs")), "catalog menu not loaded");
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                    agent.Stop();
                }
            }
        }
    }
}
