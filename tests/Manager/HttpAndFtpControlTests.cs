/*
 * Drives real WinForms controls: it shows them on forms, reads private fields and calls private
 * handlers through reflection. It covers the marketplace parameter grid in FormNewFromTemplate,
 * the editors of ucHTTPParameters, and the FTP drive source and store controls against the FTP
 * service described by Services. Message boxes are caught either through JobEditorTests.BoxShownBy
 * or by a timer that finds the open MessageBoxForm, reads its text and closes it. That keeps modal
 * boxes from blocking the handler calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroVan.Stores.Controls;
using TelroVan.UI.Controls.Components;
using TelroVan.UI.Controls.Connection.Stores;
using TelroVan.UI.Controls.Job.Source;
using Tests.Engine.Connectors;
using Xunit;
using ZALBEFEN.APISpec;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;

namespace Tests.Manager
{
    /// <summary>The marketplace's parameter grid and the FTP source and store controls, shown as the user sees them.</summary>
    public class HttpAndFtpControlTests
    {
        static object Field(object o, string name)
        {
            // Finds an instance field of any visibility by name; an unknown name makes GetField
            // return null, so the GetValue call throws.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// The caller disposes the returned form, which also disposes the control placed in it.
        /// </summary>
        static Form Shown(Control c)
        {
            var f = new Form { Width = 1200, Height = 800 };
            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            f.Show();
            return f;
        }

        static ucFTPStore FtpStore(string folder)
        {
            // Fills the store's fields with the shared FTP address and credentials, puts the
            // folder in the container box and turns on passive mode.
            var s = new ucFTPStore();
            ((TextBox)Field(s, "textBoxURI")).Text = Services.FtpUri;
            ((ComboBox)Field(s, "comboBoxContainer")).Text = folder;
            ((TextBox)Field(s, "textBoxUserId")).Text = Services.FtpUser;
            ((TextBox)Field(s, "textBoxPassword")).Text = Services.FtpPassword;
            ((CheckBox)Field(s, "checkBoxPassive")).Checked = true;
            return s;
        }

        [Fact]
        public void MarketPlaceListsARequiredQueryParameterAndPutsItInTheUrl()
        {
            using (var f = new TelroVan.UI.Management.v2.FormNewFromTemplate(null))
            {
                var m = (ucMarketPlace)Field(f, "ucMarketPlace1");
                f.Show();
                m.SelectedComponent = new ucComponent();
                // The call has a required "since" query parameter and an optional "until" with
                // date format.
                var call = HTTPSourceDisplay.Load(JObject.Parse("{\"key\":\"events\",\"serviceSettings\":{\"uri\":\"http://127.0.0.1:1/events\",\"verb\":\"GET\",\"parameters\":[{\"name\":\"since\",\"in\":\"query\",\"required\":true,\"schema\":{\"type\":\"string\"}},{\"name\":\"until\",\"in\":\"query\",\"schema\":{\"type\":\"string\",\"format\":\"date\"}}]}}"));
                var requests = (ComboBox)Field(m, "comboBoxGetRequest");
                requests.Items.Add(call);
                requests.SelectedIndex = 0;
                // Right between Width and the parent's client width means each button has Left of
                // at least 0 and is not cut off on the right.
                foreach (var b in new[] { (Button)Field(f, "buttonOK"), (Button)Field(f, "buttonCancel") })
                    Assert.InRange(b.Right, b.Width, b.Parent.ClientSize.Width);

                // The parameter grid lives inside the first control of panelParameters.
                var grid = (DataGridView)Field(((Panel)Field(m, "panelParameters")).Controls[0], "dataGridViewResult");
                // A short message loop paints the text and date rows, as on screen; the dialog stays open,
                // and a paint with nothing changed leads to no further paint.
                bool open = false;
                int paints = 0, ticks = 0;
                grid.Paint += (s, e) => paints++;
                var loop = new ApplicationContext();
                var tick = new System.Windows.Forms.Timer { Interval = 500 };
                // The first tick records whether the dialog is open, zeroes the count and forces a
                // Refresh; the second tick ends the loop, so the count covers about half a second
                // after that one Refresh.
                tick.Tick += (s, e) =>
                {
                    if (ticks++ > 0) { loop.ExitThread(); return; }
                    open = f.Visible;
                    paints = 0;
                    grid.Refresh();
                };
                tick.Start();
                Application.Run(loop);
                tick.Stop();
                Assert.True(open);
                // Exactly one paint means the grid does not keep repainting itself when nothing
                // has changed.
                Assert.Equal(1, paints);
                Assert.Equal("since", grid[0, 0].Value);

                // With "since" empty, the private OK handler must show this message and leave the
                // dialog open.
                Assert.Equal("Parameter 'since' is required", Editors.JobEditorTests.BoxShownBy(() =>
                    f.GetType().GetMethod("buttonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { f, EventArgs.Empty })));
                Assert.True(f.Visible);

                // Column 3 holds the value; the empty "until" is left out of the URL, and only
                // since is appended.
                grid[3, 0].Value = "2024-01-01";
                Assert.Equal("http://127.0.0.1:1/events?since=2024-01-01", m.GetURIToUse(m.ExecOptionsToUse));
            }
        }

        [Fact]
        public void MarketPlaceTileThatNeedsAnUpgradeShowsTheNoticeAndQuickSetup()
        {
            using (var f = new TelroVan.UI.Management.v2.FormNewFromTemplate(null))
            {
                var m = (ucMarketPlace)Field(f, "ucMarketPlace1");
                f.Show();
                var tile = new ucComponent(JObject.Parse("{\"key\":\"items\",\"display\":\"Items\",\"description\":\"\",\"version\":\"9\",\"licenseLevel\":\"free\",\"iconUri\":\"\"}"));
                // Marks the tile as needing an upgrade before the click handler is invoked for it.
                tile.GetType().GetMethod("SetUpgradeRequired", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tile, new object[] { true });
                // The click must show no message box, and it must reveal both the upgrade notice
                // and the quick-setup panel.
                Assert.Null(Editors.JobEditorTests.BoxShownBy(() =>
                    m.GetType().GetMethod("NewComponent_OnAdapterMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, new object[] { tile })));
                Assert.True(((Panel)Field(m, "panelUpgradeReq")).Visible);
                Assert.True(((Panel)Field(m, "panelQuickSetup")).Visible);
            }
        }

        static ucHTTPParameters ParameterGrid(Form f, int count)
        {
            var p = new ucHTTPParameters();
            // Parameters are named p0, p1 and so on; DoEvents after Show lets the grid lay out and
            // create its per-row editors.
            for (int i = 0; i < count; i++) p.AddParameter(new HTTPParameter("p" + i));
            p.Dock = DockStyle.Fill;
            f.Controls.Add(p);
            f.Show();
            Application.DoEvents();
            return p;
        }

        [Fact]
        public void ParameterGridRefreshedAgainKeepsOneEditorPerRow()
        {
            using (var f = new Form { Width = 600, Height = 300 })
            {
                var p = ParameterGrid(f, 3);
                var grid = (DataGridView)Field(p, "dataGridViewResult");
                int editors = grid.Controls.OfType<TextBox>().Count();
                p.RefreshUI();
                Application.DoEvents();
                // A second RefreshUI must leave the TextBox count unchanged rather than adding
                // another set.
                Assert.Equal(editors, grid.Controls.OfType<TextBox>().Count());
            }
        }

        [Fact]
        public void ParameterGridScrolledHidesTheEditorsOfRowsThatLeftTheView()
        {
            using (var f = new Form { Width = 600, Height = 300 })
            {
                // Thirty rows in a 300-pixel form is more than fits, so moving to row 29 scrolls
                // row 0 out of view.
                var grid = (DataGridView)Field(ParameterGrid(f, 30), "dataGridViewResult");
                grid[3, 0].Value = "first";
                Application.DoEvents();
                grid.CurrentCell = grid[0, 29];
                Application.DoEvents();
                Assert.False(grid.Rows[0].Displayed);
                // The editor that showed row 0's "first" value must not stay visible after its row
                // has left the view.
                Assert.DoesNotContain(grid.Controls.OfType<TextBox>(), t => t.Visible && t.Text == "first");
            }
        }

        [Fact]
        public void FtpSourceShowsTheConnectionsUriAndAnotherConnectionDropsIt()
        {
            // The store address points at port 1, which is not expected to answer.
            var source = new ucDriveSource { SyncStore = new DataSyncStore("http://127.0.0.1:1/") };
            using (Shown(source))
            {
                source.ConnectionString = FtpStore("in").ConnectionString;
                // The path box shows the FTP URI with the store's "in" folder appended.
                Assert.Equal(Services.FtpUri + "in", ((ComboBox)Field(source, "comboBoxPath")).Text);
                var local = new ucLocalPathStore();
                ((TextBox)Field(local, "textBoxLocalPath")).Text = Path.GetTempPath();
                source.ConnectionString = local.ConnectionString;
                // Switching to a local-path connection must clear the FTP path from the box.
                Assert.Equal("", ((ComboBox)Field(source, "comboBoxPath")).Text);
            }
        }

        [Fact]
        public void FtpCreateIfNeededMakesTheTypedFolderOnce()
        {
            string folder = Services.Unique("mk");
            var store = FtpStore(folder);
            using (Shown(store))
            {
                string text = null;
                // Polls every 200 ms for the message box, keeps its text and closes it, so the
                // handler invoked below can return.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
                    if (box == null) return;
                    text = (string)Field(box, "msgbox_text");
                    box.Close();
                };
                timer.Start();
                // The handler is called with null event args.
                try { store.GetType().GetMethod("linkLabelCreateIfNeeded_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(store, new object[] { store, null }); }
                finally { timer.Stop(); }

                Assert.Equal("The folder was successfully created", text);
                // Opens a fresh connection to the FTP root with the same settings, so the check
                // does not go through the control.
                var root = (ConnectionFTP)DriveManager.Get(JsonConvert.SerializeObject(new { service = "ftp", uri = Services.FtpUri, userId = Services.FtpUser, password = Services.FtpPassword, passive = true, ignoreSSLErrors = false }), CancellationToken.None);
                Assert.True(root.ContainerExists(folder));
                // Listing containers with the new folder as the second argument returns nothing,
                // so only the one folder was made.
                Assert.Empty(root.GetContainers(null, folder));
            }
        }
    }
}
