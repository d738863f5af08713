using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using TelroVan;
using Tests.Engine.Http;
using Xunit;
using ZALBEFEN.APISpec;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Security;

namespace Tests.Manager.JobList
{
    /// <summary>
    /// The job list's own jobs, driven through FormMain's methods (or the dialog they open) and
    /// checked through DataSyncStore against the agent replacement. The jobs are CSV folder
    /// readers and a writer of their packages. Without a licence the job toolbar is closed, so
    /// each path begins behind that gate.
    /// </summary>
    public class JobListTests : IDisposable
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly global::Agent.AgentServer _agent;
        readonly DataSyncStore _store;
        readonly string _data;
        readonly FormMain _main;
        readonly string _orders, _stock, _writer;
        string _table;

        static readonly string MariaDb = Tests.Engine.Connectors.Services.MariaDb;

        /// <summary>
        /// Each test gets its own agent and a CSV folder with a two-row file. It holds two readers
        /// of that folder and a writer of the orders reader's packages.
        /// </summary>
        public JobListTests()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            _data = Path.Combine(Path.GetTempPath(), "joblist-" + Guid.NewGuid().ToString("N"));
            string csv = Path.Combine(_data, "in");
            Directory.CreateDirectory(csv);
            // A header and two rows, so a full read reports 2 records.
            File.WriteAllText(Path.Combine(csv, "orders.csv"), "id,name,qty\n1,apple,3\n2,pear,5\n");
            _agent = new global::Agent.AgentServer(url, Path.Combine(_data, "agent"), null);
            _agent.Start();
            _store = new DataSyncStore(url);

            // A stored connection is a tuple of the salt, the connection JSON encrypted with it, a
            // kind and a display name.
            byte[] salt = Encryption.GenerateSalt(16);
            string cs = JsonConvert.SerializeObject(new { service = "localpath", localpath = csv });
            _store.SaveConnectionString("csvfolder", JsonConvert.SerializeObject(Tuple.Create(salt, Encryption.Encrypt(cs, salt, null), "DRIVE", "Local Path")));
            var jd = new { AuditLogEnabled = true, DriveSourceSettings = new { DriveFileFormat = "csv", DriveFilePattern = "*.csv", DriveFileContainer = csv, ExtendedOptions = new { ColumnDelimiters = ",", HasHeaderRow = true } } }; // as ucDriveSource saves CSV options
            string sync = Path.Combine(_data, "sync");
            // Tag "Sales" is shown as group "sales"; the writer has no tags and goes to
            // "(general)".
            _store.SaveJob(new JobCreation { JobReader = new JobReaderDefinition { JobKey = "csv_orders", Tags = "Sales", Active = true, ConnectionString = "csvfolder", CronSchedule = "", Path = sync, UpsertColumns = "id", JsonData = jd } });
            _store.SaveJob(new JobCreation { JobReader = new JobReaderDefinition { JobKey = "csv_stock", Tags = "stock", Active = true, ConnectionString = "csvfolder", CronSchedule = "", Path = sync, UpsertColumns = "id", JsonData = jd } });
            _store.SaveJob(new JobCreation { JobWriter = new JobWriterDefinition { JobKey = "csv_orders_out", SourceJobKey = "csv_orders", Active = true, TargetSystem = "drive", ConnectionString = "csvfolder", TargetObject = "orders_out", CronSchedule = "", Path = sync, UpsertColumns = "id", Options = new { TargetFileOptions = new { SystemType = "csv", ContainerName = Path.Combine(_data, "out"), FileName = "orders.csv" } } } });
            var jobs = _store.JobsInfoSummary;
            // Single throws if a key were saved twice.
            _orders = jobs.Single(p => p.JobKey == "csv_orders").Guid;
            _stock = jobs.Single(p => p.JobKey == "csv_stock").Guid;
            _writer = jobs.Single(p => p.JobKey == "csv_orders_out").Guid;

            _main = new FormMain(true);
            // Runs before the store is set. It selects a tile only briefly and resets
            // SelectedAgent to null.
            AssertGateClosed();
            Set("_syncStore", _store);
            var handle = Jobs.Handle; // Mono's ListView keeps no selection without a window handle
            Call("RefreshJobs", null, false);
        }

        /// <summary>
        /// Dialogs left open by a failing test are disposed first; then the form, the agent, any
        /// MariaDB table and the data folder go. Failures in the last two are ignored.
        /// </summary>
        public void Dispose()
        {
            foreach (var f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
            _main.Dispose();
            _agent.Stop();
            if (_table != null) try { Sql("DROP TABLE IF EXISTS " + _table); } catch { }
            try { Directory.Delete(_data, true); } catch { }
        }

        #region helpers

        object Get(string name) { return typeof(FormMain).GetField(name, All).GetValue(_main); }
        void Set(string name, object value) { typeof(FormMain).GetField(name, All).SetValue(_main, value); }
        object Call(string name, params object[] args) { return typeof(FormMain).GetMethod(name, All).Invoke(_main, args); }
        ListView Jobs { get { return (ListView)Get("listViewJobs"); } }
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, All).GetValue(o); }

        /// <summary>
        /// A running agent with no licence: FormMain keeps the job toolbar closed.
        /// </summary>
        void AssertGateClosed()
        {
            var tile = new ucAgent { Store = _store, AgentURL = _store.GetType().Name };
            tile.RunningStatus = true;
            typeof(FormMain).GetProperty("SelectedAgent", All).SetValue(_main, tile);
            Call("RefreshMenuStatus");
            Assert.False(((ToolStrip)Get("toolStripJobs")).Enabled);
            Assert.False(tile.IsLicenseActive);
            // Ends the tile's own refresh so it does not outlive this check.
            tile.StopRefreshThread();
            typeof(FormMain).GetProperty("SelectedAgent", All).SetValue(_main, null);
        }

        /// <summary>
        /// Items are keyed by job GUID. guids must not be empty, as the label takes the first one.
        /// </summary>
        void Select(params string[] guids)
        {
            foreach (ListViewItem i in Jobs.Items) i.Selected = guids.Contains(i.Name);
            ((Label)Get("labelSelectedGuid")).Text = guids[0];
        }

        /// <summary>Runs <paramref name="onDialog"/> on the dialog of type T once the action opens it.</summary>
        static void WithDialog<T>(Action open, Action<T> onDialog) where T : Form
        {
            // Relies on open() blocking while the dialog is modal; there is no wait afterwards,
            // and if no dialog opens, onDialog never runs.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault();
                // Forms not yet shown, or never shown, are passed over.
                if (f == null || !f.Visible) return;
                timer.Stop();
                onDialog(f);
            };
            timer.Start();
            open();
            timer.Dispose();
        }

        /// <summary>
        /// Polls every 200 ms for up to 30 seconds until there are count rows and the job is back
        /// to "ready". Callers read rows[0] as the latest run.
        /// </summary>
        SyncStatus[] WaitForHistory(string guid, string type, int count)
        {
            SyncStatus[] rows = new SyncStatus[0];
            for (int i = 0; i < 150 && (rows.Length < count || _store.JobsInfoSummary.Single(p => p.Guid == guid).Status != "ready"); i++)
            {
                Thread.Sleep(200);
                rows = _store.GetReaderExecutionHistory(guid, type, 0, HistoryRecordFilter.All);
            }
            Assert.True(rows.Length >= count, "no run of " + guid);
            return rows;
        }

        static void Sql(string sql)
        {
            using (var c = new OdbcConnection(MariaDb)) { c.Open(); new OdbcCommand(sql, c).ExecuteNonQuery(); }
        }

        /// <summary>A MariaDB reader on a new 3-row table (timestamp column "updated"), as FormSyncReader saves it.</summary>
        string DbReader(string where = "")
        {
            // Eight hex characters from a GUID keep parallel runs apart. Only the last table made
            // is dropped in Dispose.
            _table = "joblist_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Sql($"CREATE TABLE {_table} (id INT PRIMARY KEY, name VARCHAR(50), updated DATETIME)");
            // The latest "updated" is 2024-01-03 10:00, which a full read leaves as the timestamp
            // pointer.
            Sql($"INSERT INTO {_table} VALUES (1, 'ann', '2024-01-01 10:00:00'), (2, 'bob', '2024-01-02 10:00:00'), (3, 'cy', '2024-01-03 10:00:00')");
            byte[] salt = Encryption.GenerateSalt(16);
            _store.SaveConnectionString("maria", JsonConvert.SerializeObject(Tuple.Create(salt, Encryption.Encrypt(MariaDb, salt, null), "DB", "ODBC")));
            // where is appended as given, so it must begin with a space.
            _store.SaveJob(new JobCreation { JobReader = new JobReaderDefinition { JobKey = "db_orders", Active = true, ConnectionString = "maria", CronSchedule = "", Path = Path.Combine(_data, "sync"), SqlRead = $"SELECT id, name, updated FROM {_table}{where}", SyncStrategy = "Full", TimestampCol = "updated", UpsertColumns = "id", JsonData = new { AuditLogEnabled = true } } });
            // Refreshes the list so the new job can be selected.
            Call("RefreshJobs", null, false);
            return _store.JobsInfoSummary.Single(p => p.JobKey == "db_orders").Guid;
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x))); }

        #endregion

        [Fact]
        public void FilterSortAndGroupByTag()
        {
            Assert.Equal(new[] { "csv_orders", "csv_orders_out", "csv_stock" }, Jobs.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(p => p));
            // Group names are the tags in lower case.
            Assert.Equal("sales", Jobs.Items[_orders].Group.Name);
            Assert.Equal("stock", Jobs.Items[_stock].Group.Name);
            Assert.Equal("(general)", Jobs.Items[_writer].Group.Name);
            // Creating the form's handle lets that Invoke run.
            var handle = _main.Handle; // RefreshJobs fills the tag filter through the form's Invoke
            Call("RefreshJobs", null, false);
            Assert.Equal(new[] { "sales", "stock" }, ((ToolStripComboBox)Get("toolStripComboBoxFilter")).Items.Cast<string>());

            // The second click on the same column reverses the order, so csv_stock comes first.
            Call("listViewJobs_ColumnClick", Jobs, new ColumnClickEventArgs(0));
            Call("listViewJobs_ColumnClick", Jobs, new ColumnClickEventArgs(0));
            Jobs.Sort();
            Assert.Equal("csv_stock", Jobs.Items[0].Text);

            // With the cache and items cleared, the filtered refresh rebuilds the list and the
            // filter alone decides what shows.
            Set("_allJobs", new System.Collections.Generic.List<string>());
            Jobs.Items.Clear();
            Call("RefreshJobs", "sales", false);
            Assert.Equal(new[] { "csv_orders" }, Jobs.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void RunNow_ThenPropertiesStatsAndOutput()
        {
            ((DataGridView)Get("dgvProperties")).DataSource = Get("bindingSource"); // as FormMain_Load binds them
            ((DataGridView)Get("dgvLastStats")).DataSource = Get("bindingSourceStats");
            Select(_orders);
            Call("listViewJobs_ItemSelectionChanged", null, null);
            Call("RunJob", false, false);
            var row = WaitForHistory(_orders, "reader", 1)[0];
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(2, row.RecordCount);

            Call("RefreshJobs", null, false); // the list's timed refresh shows the new run's stats beside the definition
            Func<string, string[][]> shown = grid => ((DataGridView)Get(grid)).Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value?.ToString()).Where(v => v != null).ToArray()).ToArray();
            Assert.Contains(shown("dgvProperties"), r => r.SequenceEqual(new[] { "Key Columns", "id" }));
            Assert.Contains(shown("dgvLastStats"), r => r.SequenceEqual(new[] { "Records Read", "2" }));

            Call("UpdateOutputDisplayUISize"); // shows the output pane, as FormMain_Load does
            Call("debugOutputToolStripMenuItem_Click", _main, EventArgs.Empty);
            Assert.Contains("Reader csv_orders done: 2 read", ((RichTextBox)Get("textBoxOutput")).Text);
        }

        [Fact]
        public void DisableThenEnable()
        {
            Select(_orders, _stock);
            Call("DisableJob");
            // Both selected readers are now inactive.
            Assert.All(_store.JobsInfoSummary.Where(p => p.JobType == JobType.JobReader), p => Assert.False(p.Active));
            Call("EnableJob");
            Assert.True(_store.GetJobInfo(_stock).Active);
        }

        [Fact]
        public void Delete_AfterConfirmation()
        {
            Select(_stock);
            // The confirmation is the first visible form; Yes lets the delete go ahead.
            WithDialog<Form>(() => Call("DeleteJob"), f => f.DialogResult = DialogResult.Yes);
            Assert.DoesNotContain(_store.JobsInfoSummary, p => p.Guid == _stock);
        }

        [Fact]
        public void SendTestRecord_RunsOneRecordOfADbReader()
        {
            string db = DbReader();
            Select(_orders);
            // False for the CSV reader, true for the DB reader below.
            Assert.False(((dynamic)typeof(FormMain).GetProperty("SelectedJobOptions", All).GetValue(_main)).CanSendTestRecord); // DB readers only
            Select(db);
            Assert.True(((dynamic)typeof(FormMain).GetProperty("SelectedJobOptions", All).GetValue(_main)).CanSendTestRecord);
            Call("RunJob", false, false);
            Assert.Equal(3, WaitForHistory(db, "reader", 1)[0].RecordCount); // the reader is current
            WithDialog<TelroVan.UI.Job.Support.FormSendTestRecord>(() => Call("sendTestDataToolStripMenuItem_Click", _main, EventArgs.Empty), f => f.DialogResult = DialogResult.OK);
            // The test run reads one record, and the pointer still holds the latest of the three
            // timestamps.
            var row = WaitForHistory(db, "reader", 2)[0];
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(1, row.RecordCount);
            Assert.Contains(_store.GetOutput(db, true), m => m.Message.Contains("(test run)"));
            Assert.StartsWith("2024-01-03", _store.GetJobInfo(db).JobReader.LastTsPointer);
        }

        [Fact]
        public void Reinitialize_ReadsAllRowsAgainAfterConfirmation()
        {
            string db = DbReader();
            Select(db);
            Call("RunJob", false, false);
            Assert.Equal(3, WaitForHistory(db, "reader", 1)[0].RecordCount);
            Assert.StartsWith("2024-01-03", _store.GetJobInfo(db).JobReader.LastTsPointer);
            Call("RunJob", false, false);
            Assert.Equal(0, WaitForHistory(db, "reader", 2)[0].RecordCount); // delta: nothing new

            // True as the first argument asks for confirmation and then reads every row again,
            // whatever the pointer.
            WithDialog<Form>(() => Call("RunJob", true, false), f => f.DialogResult = DialogResult.Yes);
            var row = WaitForHistory(db, "reader", 3)[0];
            Assert.True(row.Success, row.ErrorMessage);
            Assert.Equal(3, row.RecordCount);
            Assert.Contains(_store.GetOutput(db, false), m => m.Message.Contains("(resync)"));
        }

        [Fact]
        public void Stop_EndsARunningJobAfterConfirmation()
        {
            // MariaDB's SLEEP returns 0, so the filter keeps every row but holds the query at
            // least 20 seconds.
            string db = DbReader(" WHERE SLEEP(20) = 0");
            Select(db);
            Call("RunJob", false, false);
            // Waits up to 5 seconds for the job to show as running.
            for (int i = 0; i < 50 && _store.JobsInfoSummary.Single(p => p.Guid == db).Status != "running"; i++) Thread.Sleep(100);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            WithDialog<Form>(() => Call("StopJob"), f => f.DialogResult = DialogResult.Yes);
            var row = WaitForHistory(db, "reader", 1)[0];
            // Under 15 seconds, short of the query's own sleep, so the stop ended the run.
            Assert.True(watch.Elapsed.TotalSeconds < 15, "stopped after " + watch.Elapsed);
            Assert.False(row.Success);
            Assert.Equal("Stopped", row.ErrorMessage);
        }

        [Fact]
        public void ExportLog_WritesTheOutputPane()
        {
            Select(_orders);
            Call("RunJob", false, false);
            WaitForHistory(_orders, "reader", 1);
            Call("listViewJobs_ItemSelectionChanged", null, null);
            Call("UpdateOutputDisplayUISize");
            Call("debugOutputToolStripMenuItem_Click", _main, EventArgs.Empty);

            string file = Path.Combine(_data, "log.txt");
            ((SaveFileDialog)Get("saveFileDialogExport")).FileName = file;
            // "&" marks a mnemonic in button text, so it is removed before comparing.
            WithDialog<Form>(() => Call("toolStripButtonExportLog_Click", _main, EventArgs.Empty), f => Descendants(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick());
            Assert.Contains("Reader csv_orders done: 2 read", File.ReadAllText(file));
        }

        [Fact]
        public void EditPointers_SetsTheReadPointer()
        {
            Select(_orders);
            typeof(FormMain).GetProperty("SelectedAgent", All).SetValue(_main, new ucAgent());
            WithDialog<FormEditPointers>(() => Call("EditPointers"), f =>
            {
                Field<CheckBox>(f, "checkBoxRead").Checked = true;
                // The text is expected back verbatim as the read pointer.
                Field<TextBox>(f, "textBoxRead").Text = "2024-05-06T07:08:09";
                f.DialogResult = DialogResult.OK;
            });
            Assert.Equal("2024-05-06T07:08:09", _store.GetJobInfo(_orders).JobReader.LastTsPointer);
        }

        [Fact]
        public void ReplayOneExecution_AppliesThatPackageAgain()
        {
            Select(_orders);
            Call("RunJob", false, false);
            string execId = WaitForHistory(_orders, "reader", 1)[0].ExecutionId;

            Select(_writer);
            WithDialog<FormReplay>(() => Call("RunJob", true, true), f =>
            {
                Field<RadioButton>(f, "radioButtonReplayOne").Checked = true;
                var list = Field<ListView>(f, "listViewExecutions");
                Assert.Empty(list.Items); // the writer has not run yet
                f.DialogResult = DialogResult.Cancel;
            });
            // A normal writer run first, so there is an execution to replay.
            Call("RunJob", false, false);
            WaitForHistory(_writer, "writer", 1);

            WithDialog<FormReplay>(() => Call("RunJob", true, true), f =>
            {
                Field<RadioButton>(f, "radioButtonReplayOne").Checked = true;
                Field<ListView>(f, "listViewExecutions").Items[0].Selected = true;
                // The OK handler is called rather than setting DialogResult, so the dialog's own
                // handling of the choice runs.
                f.GetType().GetMethod("buttonOK_Click", All).Invoke(f, new object[] { f, EventArgs.Empty });
            });
            var rows = WaitForHistory(_writer, "writer", 2);
            // The replayed run carries the reader execution's ID.
            Assert.Equal(execId, rows[0].ExecutionId);
            Assert.True(rows[0].Success, rows[0].ErrorMessage);
            Assert.Equal(2, rows[0].RecordCount);
            // The row from orders.csv is written out with tabs.
            Assert.Contains("2\tpear\t5", File.ReadAllText(Path.Combine(_data, "out", "orders.csv")));
        }

        [Fact]
        public void History_ShowsRunsAndTheAuditLog()
        {
            Select(_orders);
            Call("RunJob", false, false);
            WaitForHistory(_orders, "reader", 1);

            // The history form is modeless and stays open after the call; DoEvents lets it fill.
            Call("ShowHistory");
            var f = Application.OpenForms.OfType<FormExecHistory>().Single();
            Application.DoEvents();
            var history = Field<ListView>(f, "listViewHistory");
            Assert.Equal(1, history.Items.Count);
            history.Items[0].Selected = true;
            Application.DoEvents();
            Assert.Contains(Field<ListView>(f, "listViewAuditLog").Items.Cast<ListViewItem>(), i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => s.Text.Contains("Reader csv_orders done")));
        }

        [Fact]
        public void Monitor_OpensOnTheSelectedJob()
        {
            Select(_orders);
            Call("MonitorJobs");
            var f = Application.OpenForms.OfType<TelroVan.UI.FormJobMonitor>().Single();
            Assert.Equal("csv_orders", Field<Label>(f, "labelName").Text);

            Action<string> click = name => f.GetType().GetMethod(name, All).Invoke(f, new object[] { f, EventArgs.Empty });
            click("runJobNowDeltaSyncToolStripMenuItem_Click");
            Assert.True(WaitForHistory(_orders, "reader", 1)[0].Success);
            // Type.EmptyTypes picks the parameterless overload.
            f.GetType().GetMethod("UpdateStatsData", All, null, Type.EmptyTypes, null).Invoke(f, null); // the monitor's timed refresh
            Assert.Contains("Reader csv_orders done: 2 read", Field<RichTextBox>(f, "textBoxOutput").Text);
            Assert.Contains(Field<DataGridView>(f, "dgvLastStats").Rows.Cast<DataGridViewRow>(), r => "Records Read".Equals(r.Cells[0].Value) && "2".Equals(r.Cells[1].Value?.ToString()));
            click("toolStripButtonDisable_Click");
            Assert.False(_store.GetJobInfo(_orders).Active);
            click("toolStripButtonEnable_Click");
            Assert.True(_store.GetJobInfo(_orders).Active);
        }

        [Fact]
        public void ReaderFromStandardApi_OpensTheHttpReaderWithTheTemplate_WhichSavesIt()
        {
            string catalog = "[{\"key\":\"items\",\"name\":\"Items\",\"display\":\"Items\",\"description\":\"\",\"version\":\"1\",\"licenseLevel\":\"free\",\"iconUri\":\"\",\"serviceUriContains\":\"127.0.0.1\",\"serviceSettings\":{\"openapi\":\"items_openapi\"}}]";
            string spec = "{\"openapi\":\"3.0.1\",\"info\":{\"title\":\"Items\",\"version\":\"1\"},\"servers\":[{\"url\":\"http://127.0.0.1:1/api\"}],\"paths\":{\"/items.json\":{\"get\":{\"operationId\":\"listItems\",\"responses\":{\"200\":{\"description\":\"ok\"}}}}}}";
            string oldBaseUri = AllComponents.BaseUri;
            using (var web = new LocalHttpServer((req, body) =>
                req.Url.AbsolutePath.EndsWith("_availablecomponents.json") || req.Url.AbsolutePath.EndsWith("_httpquicksetup.json") ? LocalHttpServer.Reply(200, catalog)
                : req.Url.AbsolutePath.EndsWith("/items_openapi.json") ? LocalHttpServer.Reply(200, spec)
                : req.Url.AbsolutePath == "/api/items.json" ? LocalHttpServer.Reply(200, "[{\"id\":1,\"name\":\"apple\"},{\"id\":2,\"name\":\"pear\"}]")
                : LocalHttpServer.Reply(404, "")))
            try
            {
                // The catalog of this test's own spec store, loaded afresh.
                AllComponents.BaseUri = web.BaseUrl + "/httpdefinitions";
                // Both documents are fetched afresh from this test's server rather than from what
                // was loaded before.
                AllComponents.Get(AllComponents.DocumentType.FULL, true);
                AllComponents.Get(AllComponents.DocumentType.Json, true);
                byte[] salt = Encryption.GenerateSalt(16);
                _store.SaveConnectionString("items", JsonConvert.SerializeObject(Tuple.Create(salt, Encryption.Encrypt("{\"displayName\":\"HTTP\",\"authType\":\"none\",\"uri\":\"" + web.BaseUrl + "/api\"}", salt, null), "HTTP", web.BaseUrl + "/api")));

                // The template picked, its request chosen and previewed, then OK.
                WithDialog<TelroVan.UI.Management.v2.FormNewFromTemplate>(() => Call("hTTPReaderFromStandardAPIsToolStripMenuItem_Click", _main, EventArgs.Empty), t =>
                {
                    var market = Field<TelroVan.UI.Controls.Components.ucMarketPlace>(t, "ucMarketPlace1");
                    Action<string, object[]> call = (name, args) => market.GetType().GetMethod(name, All).Invoke(market, args);
                    call("NewComponent_OnAdapterMouseClick", new object[] { Field<Panel>(market, "panelComponents").Controls.Cast<Control>().Single() });
                    var connections = Field<ComboBox>(Field<ucConnectionString>(t, "_connection"), "comboBoxConnection");
                    // Single asserts that "items" is the only stored connection offered.
                    connections.SelectedItem = connections.Items.OfType<CentralConnectionString>().Single();
                    Field<ComboBox>(market, "comboBoxGetRequest").SelectedIndex = 0;
                    // The preview fetches /api/items.json from the local server.
                    call("buttonRefreshData_Click", new object[] { market, EventArgs.Empty });
                    t.GetType().GetMethod("buttonOK_Click", All).Invoke(t, new object[] { t, EventArgs.Empty });
                });

                var f = Application.OpenForms.OfType<TelroVan.UI.Job.FormNewHTTPReader>().Single();
                Assert.Contains("pear", Field<RichTextBox>(f, "richTextBoxRawResponse").Text); // the template's preview
                Field<TextBox>(f, "textBoxJobKey").Text = "items_reader";
                Field<ucSyncFolder>(f, "ucSyncFolder1").SyncFolderSettings = Path.Combine(_data, "sync");
                f.GetType().GetMethod("ValidateSettings", All).Invoke(f, null);
                f.GetType().GetMethod("buttonOK_Click", All).Invoke(f, new object[] { f, EventArgs.Empty });

                var saved = _store.JobReaders.Single(j => j.JobKey == "items_reader");
                Assert.Equal("items", saved.ConnectionString);
                // The request path is kept relative, as in the spec's paths.
                Assert.Contains("\"HTTPURI\":\"/items.json\"", JsonConvert.SerializeObject(saved.JsonData));
            }
            finally { AllComponents.BaseUri = oldBaseUri; }
        }
    }
}
