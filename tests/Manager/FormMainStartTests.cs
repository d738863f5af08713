using System;
using System.Collections.Generic;
using System.Drawing;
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
using ZALBEFEN.DataSync;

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
        /// <summary>
        /// Each test instance gets its own folder under the temp path, so agent data and settings
        /// from parallel or earlier runs never meet.
        /// </summary>
        readonly string _home = Path.Combine(Path.GetTempPath(), "formmain-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The environment variable and BaseUri are process-wide, so their values before the test
        /// are kept for Dispose to put back.
        /// </summary>
        readonly string _oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string _oldBaseUri = AllComponents.BaseUri;
        readonly List<global::Agent.AgentServer> _agents = new List<global::Agent.AgentServer>();
        FormMain _form;

        /// <summary>
        /// Closes the form and stops every agent this instance started, then restores the shared
        /// state for the next test in the collection.
        /// </summary>
        public void Dispose()
        {
            if (_form != null) { _form.Close(); _form.Dispose(); }
            foreach (var a in _agents) a.Stop();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldDataHome);
            AllComponents.BaseUri = _oldBaseUri;
            // A folder that cannot be deleted is ignored, so cleanup never hides the test's own
            // result.
            try { Directory.Delete(_home, true); } catch { }
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null and the
        /// call throw.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Pumps the message loop every 50 ms for up to 20 seconds and returns false on timeout, so
        /// callers decide what to assert.
        /// </summary>
        static bool PumpUntil(Func<bool> done)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; System.Threading.Thread.Sleep(50))
            {
                Application.DoEvents();
                if (done()) return true;
            }
            return false;
        }

        /// <summary>An agent replacement on a free port, registered in this test's settings.</summary>
        string RegisterAgent(string name, string token = null)
        {
            // Port 0 lets the OS pick a free port; the listener is stopped straight away so the
            // agent can bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            var agent = new global::Agent.AgentServer(url, Path.Combine(_home, name), token);
            agent.Start();
            _agents.Add(agent);
            // Set before registering, so the agent lands in this test's settings and not the
            // user's.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(), url, null);
            return url;
        }

        /// <summary>FormMain (offline) started as Program.Main starts it: the handle first, then shown.</summary>
        FormMain StartForm()
        {
            _form = new FormMain(true);
            // Reading Handle creates the window before Show, the same order as the real start.
            IntPtr handle = _form.Handle;
            _form.Show();
            return _form;
        }

        /// <summary>
        /// Waits until exactly count tiles report ready, then returns every tile on the panel.
        /// </summary>
        ucAgent[] ReadyTiles(int count)
        {
            Panel agents = Field<Panel>(_form, "panelAgents");
            Assert.True(PumpUntil(() => agents.Controls.OfType<ucAgent>().Count(a => a.IsReady) == count), "agent tiles not ready");
            return agents.Controls.OfType<ucAgent>().ToArray();
        }

        /// <summary>
        /// Invokes a private method; a failure inside it surfaces wrapped in
        /// TargetInvocationException.
        /// </summary>
        static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        /// <summary>Runs <paramref name="open"/> and answers Yes to the first dialog it opens that <paramref name="which"/> picks.</summary>
        static Form AnswerDialog(Func<Form, bool> which, Action open)
        {
            // The timer ticks inside the modal loop that open() starts, and setting DialogResult
            // closes that dialog. It stops after the first match, so only one dialog is answered.
            // The wait afterwards covers dialogs that open after open() returns. Returns null if
            // none appeared within 20 seconds.
            Form seen = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && which(x));
                    if (f == null) return;
                    timer.Stop();
                    seen = f;
                    f.DialogResult = DialogResult.Yes;
                };
                timer.Start();
                open();
                PumpUntil(() => seen != null);
            }
            return seen;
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
            // Only the setup document is served; every other path gets 404.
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
                    // Waits for any ready tile, then Single asserts there is exactly one.
                    Assert.True(PumpUntil(() => agents.Controls.OfType<ucAgent>().Any(a => a.IsReady)), "no agent tile");
                    ucAgent tile = agents.Controls.OfType<ucAgent>().Single();
                    Assert.Equal(url, tile.AgentURL);
                    Assert.True(tile.RunningStatus);
                    Assert.Equal("RUNNING", Field<Label>(tile, "labelStatus").Text);

                    // Selecting the agent: without a licence every gate stays closed.
                    form.GetType().GetMethod("UcAgent_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { tile, EventArgs.Empty });
                    // Lets the click's UI updates apply before the gates are read.
                    Application.DoEvents();
                    Assert.False(tile.IsLicenseActive);
                    Assert.True(Field<Panel>(form, "panelLicenseExpired").Visible);
                    Assert.False(Field<ListView>(form, "listViewJobs").Enabled);
                    Assert.False(Field<ToolStrip>(form, "toolStripJobs").Enabled);
                    Assert.False(Field<ToolStripMenuItem>(form, "dataSyncReaderToolStripMenuItem").Enabled);
                    Assert.False(Field<ToolStripMenuItem>(form, "dataSyncWriterToolStripMenuItem").Enabled);
                    // The Help menu's click handler runs first so the licence item's state is set
                    // as when the menu opens.
                    form.GetType().GetMethod("helpToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
                    Assert.False(Field<ToolStripMenuItem>(form, "applyJobPackLicenseToolStripMenuItem").Enabled);

                    ToolStripMenuItem https = Field<ToolStripMenuItem>(form, "hTTPSEndpointToolStripMenuItem");
                    // The catalog menu fills in the background, hence the pump; both catalog
                    // entries share the add-on name the menu shows.
                    Assert.True(PumpUntil(() => https.DropDownItems.Cast<ToolStripItem>().Any(i => i.Text == "Sample APIs")), "catalog menu not loaded");
                }
                finally
                {
                    // This form and agent are locals, not in _form or _agents, so Dispose would
                    // not clean them up.
                    form.Close();
                    form.Dispose();
                    agent.Stop();
                }
            }
        }

        [Fact]
        public void ThreeAgents_GiveTilesOneUnderAnother_EachTakingClicks()
        {
            for (int i = 0; i < 3; i++) RegisterAgent("agent" + i);
            StartForm();
            ucAgent[] tiles = ReadyTiles(3);
            // Three distinct Top values mean the tiles are stacked and none starts at the same
            // height as another.
            Assert.Equal(3, tiles.Select(t => t.Top).Distinct().Count());
            // The control at each tile's centre is the tile itself, so nothing covers it and
            // clicks reach it.
            Assert.All(tiles, t => Assert.Same(t, Field<Panel>(_form, "panelAgents").GetChildAtPoint(new Point(t.Left + t.Width / 2, t.Top + t.Height / 2))));
        }

        [Fact]
        public void UnconfiguredAgent_OpensAgentSettingsAtStart()
        {
            // An empty stage database server is saved before the start, so the agent counts as
            // unconfigured when the form loads.
            new DataSyncStore(RegisterAgent("agent")).SaveStageConfig(new EnzoDSSettings { StageDatabaseServer = "" });
            // The start runs inside AnswerDialog because the settings dialog opens during Load.
            Assert.NotNull(AnswerDialog(f => f is FormAgentSettings, () => StartForm()));
        }

        [Fact]
        public void UnregisterSelectedAgent_LeavesNoAgentSelected()
        {
            RegisterAgent("agent");
            StartForm();
            Call(_form, "UcAgent_Click", ReadyTiles(1)[0], EventArgs.Empty);
            Assert.NotNull(AnswerDialog(f => f.Text == "Unregister Agent", () => Call(_form, "unregisterSelectedAgentToolStripMenuItem_Click", _form, EventArgs.Empty)));
            Assert.Null(typeof(FormMain).GetProperty("SelectedAgent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form));
            Assert.Equal("Not Connected", Field<ToolStripStatusLabel>(_form, "toolStripStatusLabelConnected").Text);
            Assert.False(Field<ToolStripMenuItem>(_form, "agentSettingsToolStripMenuItem").Enabled);
            Assert.False(Field<Panel>(_form, "panelLicenseExpired").Visible);
        }

        [Fact]
        public void ReRegisteringAShownAgentWithItsKey_ReachesItThroughTheTile()
        {
            // The agent expects "k3y", but it is registered again with a wrong key before the
            // start, so the first connection fails.
            string url = RegisterAgent("agent", "k3y");
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(), url, "wrong");
            StartForm();
            ucAgent tile = ReadyTiles(1)[0];
            Call(_form, "UcAgent_Click", tile, EventArgs.Empty);
            Assert.StartsWith("ERR", Field<Label>(tile, "labelStatus").Text);
            // The explicit refresh below must not overlap one the start left running.
            Assert.True(PumpUntil(() => !Field<bool>(_form, "_refreshAgentsRunning"))); // the start's own refreshes are done

            // Same URL, right key. The assertions below expect the existing tile to recover and
            // its store to become the form's store.
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(), url, "k3y");
            Call(_form, "RefreshAgents");
            // On timeout, the failure message is the staging DB label's text.
            Assert.True(PumpUntil(() => Field<Label>(tile, "labelStatus").Text == "RUNNING"), Field<Label>(tile, "labelStagingDB").Text);
            Assert.Same(tile.Store, Field<DataSyncStore>(_form, "_syncStore"));
        }

        [Fact]
        public void HelpRegister_OpensTheRegisterDialog()
        {
            RegisterAgent("agent");
            StartForm();
            // The item is looked up by its control name among the Help menu's items.
            ToolStripItem register = Field<ToolStripMenuItem>(_form, "helpToolStripMenuItem").DropDownItems["registerDataZenToolStripMenuItem"];
            Assert.NotNull(AnswerDialog(f => f is FormRegister, () => register.PerformClick()));
        }
    }
}
