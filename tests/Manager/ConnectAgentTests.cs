using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using TelroVan;
using TelroVan.UI.Management;
using Xunit;
using ZALBEFEN.DataSync;

namespace Tests.Manager
{
    /// <summary>
    /// Registering an agent through FormConnectAgent's own code writes DataZenSyncSettings; the
    /// new-agent wizard starts the agent program and registers it; a corrected key reaches it.
    /// </summary>
    public class ConnectAgentTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own settings file and
        /// agent home, and Dispose removes both.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "settingsmgr-" + Guid.NewGuid().ToString("N") + ".enzo");

        readonly string _home = Path.Combine(Path.GetTempPath(), "connectagent-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (File.Exists(_file)) File.Delete(_file);
            try { Directory.Delete(_home, true); } catch { }
        }

        static string FreeUrl()
        {
            // Port 0 lets the OS choose a free port. The listener is stopped right away so the
            // agent can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            return url;
        }

        [Fact]
        public void RegisterAgent_SavesEntry_AndReplacesTheSameUrl()
        {
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(_file), "http://127.0.0.1:9560/", "key1");
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(_file), "http://127.0.0.1:9561/", null);
            // Registering 9560 again removes its earlier entry and appends the new one, so 9561
            // ends up first. A key is stored after a "|".
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(_file), "http://127.0.0.1:9560/", "key2");

            var agents = new DataZenSyncSettings(_file).Settings.SyncAgents;
            Assert.Equal(new[] { "http://127.0.0.1:9561/", "http://127.0.0.1:9560/|key2" }, agents);
            // GetDataSyncUrl drops the "|key" part and leaves the bare URL.
            Assert.Equal("http://127.0.0.1:9560/", agents[1].GetDataSyncUrl());
        }

        [Fact]
        public void RegisterAgent_RejectsAUrlThatIsNotHttp()
        {
            Assert.ThrowsAny<Exception>(() => FormConnectAgent.RegisterAgent(new DataZenSyncSettings(_file), "ftp://127.0.0.1/", null));
            // A rejected URL must leave no settings file behind.
            Assert.False(File.Exists(_file));
        }

        [Fact]
        public void WrongThenRightKey_ReachesTheAgent()
        {
            string url = FreeUrl();
            var agent = new global::Agent.AgentServer(url, Path.Combine(_home, "agent"), "k3y");
            agent.Start();
            try
            {
                // The same agent answers 403 to a wrong key and succeeds with the right one.
                Assert.Equal(HttpStatusCode.Forbidden, new DataSyncStore(url, 5, "wrong").GetAgentStatus().HttpResponse.StatusCode);
                Assert.True(new DataSyncStore(url, 5, "k3y").GetAgentStatus().HttpResponse.IsSuccessStatusCode);
            }
            finally { agent.Stop(); }
        }

        [Fact]
        public void Wizard_StartsTheAgentFromARelativePath_AndRegistersIt()
        {
            string exe = typeof(global::Agent.AgentServer).Assembly.Location, url = FreeUrl();
            // Both values are process-wide, so they are restored in finally.
            string oldDir = Environment.CurrentDirectory, oldHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            var wizard = new FormDataServiceWizard();
            string error = null;
            // The wizard's error dialog is modal. The timer closes any other visible form so the
            // call returns, and keeps its text for the assertion.
            var timer = new Timer { Interval = 100 }; // an error dialog is closed and its text kept
            timer.Tick += (s, e) => { var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x != wizard); if (f != null) { error = string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)); f.Close(); } };
            try
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
                // The program path is given relative to the parent of the assembly's folder, as
                // "folder/file".
                Environment.CurrentDirectory = Path.GetDirectoryName(Path.GetDirectoryName(exe));
                foreach (var t in new[] { Tuple.Create("textBoxProgram", Path.Combine(Path.GetFileName(Path.GetDirectoryName(exe)), Path.GetFileName(exe))), Tuple.Create("textBoxUrl", url), Tuple.Create("textBoxDataFolder", Path.Combine(_home, "agent")) })
                    ((TextBox)typeof(FormDataServiceWizard).GetField(t.Item1, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard)).Text = t.Item2;
                timer.Start();
                typeof(FormDataServiceWizard).GetMethod("buttonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wizard, new object[] { null, EventArgs.Empty });
                Assert.Null(error);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
                Assert.Contains(url, new DataZenSyncSettings().Settings.SyncAgents);
            }
            finally
            {
                timer.Dispose();
                Environment.CurrentDirectory = oldDir;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldHome);
                // Reads /proc, so cleanup only works on Linux. Any process whose command line
                // mentions this test's home is the agent the wizard started.
                foreach (string proc in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
                    try { if (File.ReadAllText(Path.Combine(proc, "cmdline")).Contains(_home)) System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(proc))).Kill(); } catch { }
            }
        }
    }
}
