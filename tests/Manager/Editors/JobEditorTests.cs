using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using TelroVan;
using Xunit;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Security;
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync.Targets.BigData.GCBigQueryTable;
using ZALBEFEN.Utilities.Data;

namespace Tests.Manager.Editors
{
    /// <summary>
    /// Each job editor saved through its own OK handler to the agent replacement, and refusing an
    /// empty job name with its own message.
    /// </summary>
    public class JobEditorTests : IDisposable
    {
        readonly global::Agent.AgentServer _agent;
        readonly string _data;
        readonly DataSyncStore _store;

        /// <summary>
        /// The DDL test needs the MariaDB service this connection string points to.
        /// </summary>
        static readonly string MariaDb = Tests.Engine.Connectors.Services.MariaDb;

        public JobEditorTests()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            _data = Path.Combine(Path.GetTempPath(), "editor-test-" + Guid.NewGuid().ToString("N"));
            // Readers take "csv" as their source and "sync" as their job folder.
            Directory.CreateDirectory(Path.Combine(_data, "csv"));
            Directory.CreateDirectory(Path.Combine(_data, "sync"));
            File.WriteAllText(Path.Combine(_data, "csv", "a.csv"), "id,amount\n1,10.5\n");
            File.WriteAllText(Path.Combine(_data, "csv", "b.csv"), "id,amount\n2,5\n");
            // Agent data sits in a subfolder, apart from the csv and sync folders.
            _agent = new global::Agent.AgentServer(url, Path.Combine(_data, "agent"), null);
            _agent.Start();
            _store = new DataSyncStore(url);
            // Saved up front so the editors' connection lists offer these keys.
            SaveConnection("csv", "Drive", "Local Path", "{\"service\":\"localpath\",\"localpath\":\"" + Path.Combine(_data, "csv") + "\"}");
            SaveConnection("api", "HTTP", "http://127.0.0.1:1/", "{\"uri\":\"http://127.0.0.1:1/\"}");
            SaveConnection("rabbit", "Messaging", "RabbitMQ", "{\"service\":\"rabbitmq\",\"hostName\":\"127.0.0.1\",\"exchange\":\"\",\"exchangeType\":\"direct\",\"queueName\":\"orders\",\"userId\":\"guest\",\"password\":\"guest\"}");
        }

        public void Dispose()
        {
            _agent.Stop();
            try { Directory.Delete(_data, true); } catch { }
        }

        // The agent keeps connections as the connection dialogs store them.
        void SaveConnection(string key, string type, string system, string cs)
        {
            // Each connection gets a fresh 16-byte salt. The JSON tuple is salt, encrypted string,
            // type, system, in that order.
            byte[] salt = Encryption.GenerateSalt(16);
            _store.SaveConnectionString(key, JsonConvert.SerializeObject(Tuple.Create(salt, Encryption.Encrypt(cs, salt, null), type, system)));
        }

        static object Field(object o, string name)
        {
            // Walks base types, since a member may be declared on a base form or control.
            // Properties are tried after fields.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
                var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (p != null) return p.GetValue(o);
            }
            // A renamed member fails loudly here instead of returning null.
            throw new MissingMemberException(name);
        }

        static void Call(object o, string method, params object[] args)
        {
            // Unwrapping lets callers assert on the handler's own exception and message.
            try { o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static void PickConnection(object ucConnection, string key)
        {
            var cb = (ComboBox)Field(ucConnection, "comboBoxConnection");
            // An absent key gives -1, which clears the selection. DoEvents lets the
            // selection-change handlers run before the caller reads dependent controls.
            cb.SelectedIndex = cb.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == key);
            Application.DoEvents();
        }

        // Validation first (it throws where OK would show a box), then the form's own OK.
        static void Save(Form f)
        {
            Call(f, "ValidateSettings");
            Call(f, "buttonOK_Click", f, EventArgs.Empty);
            Assert.Equal(DialogResult.OK, f.DialogResult);
        }

        static string Refused(Form f)
        {
            // Returns the message the validation throws.
            return Assert.ThrowsAny<Exception>(() => Call(f, "ValidateSettings")).Message;
        }

        // The text of the message box the action shows (Mono's box keeps it in msgbox_text), or of
        // the field of another dialog expected instead; the box or dialog is closed.
        internal static string BoxShownBy(Action action, string form = "MessageBoxForm", string field = "msgbox_text")
        {
            string text = null;
            // A WinForms timer ticks on the UI thread, and it reaches the box because a modal box
            // runs its own message loop.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Any message box is also matched, so an unexpected box is closed and its text
                // returned, and the test fails instead of hanging.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == form || x.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                var v = Field(box, box.GetType().Name == form ? field : "msgbox_text");
                // The expected field may hold a string or a control whose Text is read.
                text = v as string ?? ((Control)v).Text;
                box.Close();
            };
            timer.Start();
            // Returns null when no box appeared. The timer is stopped even if the action throws.
            try { action(); } finally { timer.Stop(); }
            return text;
        }

        FormSyncReader CsvReader()
        {
            var f = new FormSyncReader(_store, ConnectionTypeFilter.Drive);
            f.Show();
            PickConnection(Field(f, "_connection"), "csv");
            var src = Field(f, "SelectedSourceControl");
            ((ComboBox)Field(src, "comboBoxSourceFilePattern")).Text = "*.csv";
            ((ComboBox)Field(src, "comboBoxSourceFileFormat")).SelectedIndex = 1;
            ((ComboBox)Field(src, "comboBoxColumnDelimiter")).Text = ",";
            ((CheckBox)Field(src, "checkBoxAddHeaderRow")).Checked = true;
            ((ucSyncFolder)Field(f, "ucSyncFolder1")).SyncFolderSettings = Path.Combine(_data, "sync");
            return f;
        }

        [Fact]
        public void SyncReaderPreviewsCsvFolderAndSavesReader()
        {
            var f = CsvReader();
            // No job key has been entered yet.
            Assert.Equal("Please enter a Job Name", Refused(f));

            // Two files whose amount columns read as double and short merge into one preview.
            Call(f, "previewRefresh");
            var table = (System.Data.DataTable)Field(f, "SourceTable");
            Assert.Equal(2, table.Rows.Count);
            // Comparing as decimal keeps 10.5 and 5 exact whatever column type the merge chose.
            // Rows follow file order: a.csv, then b.csv.
            Assert.Equal(new[] { 10.5m, 5m }, table.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDecimal(r["amount"])));

            ((TextBox)Field(f, "textBoxJobKey")).Text = "csvjob";
            Save(f);

            var saved = _store.JobReaders.Single(j => j.JobKey == "csvjob");
            // ConnectionString holds the connection key, not the connection string.
            Assert.Equal("csv", saved.ConnectionString);
            Assert.Equal(Path.Combine(_data, "sync"), saved.Path);
            Assert.Contains("\"DriveFilePattern\":\"*.csv\"", JsonConvert.SerializeObject(saved.JsonData));
        }

        [Fact]
        public void DuplicatedReaderIsSavedAsANewJob()
        {
            var f = CsvReader();
            ((TextBox)Field(f, "textBoxJobKey")).Text = "csvjob";
            ((CheckBox)Field(f, "checkBoxKeepChangeLogFiles")).Checked = true;
            Save(f);
            var original = _store.JobReaders.Single();

            // The last argument opens the saved reader as a duplicate. The copy must get a new
            // Guid but keep the path and options.
            var d = new FormSyncReader(_store, original, null, true);
            d.Show();
            Assert.True(((CheckBox)Field(d, "checkBoxKeepChangeLogFiles")).Checked);
            ((TextBox)Field(d, "textBoxJobKey")).Text = "csvjob2";
            Save(d);

            var copy = _store.JobReaders.Single(j => j.JobKey == "csvjob2");
            Assert.NotEqual(original.Guid, copy.Guid);
            Assert.Equal(original.Path, copy.Path);
        }

        [Fact]
        public void HttpReaderSavesReader()
        {
            var f = new TelroVan.UI.Job.FormNewHTTPReader(_store);
            f.Show();
            PickConnection(Field(f, "_connection"), "api");
            ((TextBox)Field(f, "textBoxHttpURI")).Text = "cities.json";
            ((ucSyncFolder)Field(f, "ucSyncFolder1")).SyncFolderSettings = Path.Combine(_data, "sync");
            Assert.Equal("Please enter a Job Name", Refused(f));

            ((TextBox)Field(f, "textBoxJobKey")).Text = "cities";
            Save(f);

            var saved = _store.JobReaders.Single(j => j.JobKey == "cities");
            Assert.Equal("api", saved.ConnectionString);
            Assert.Contains("cities.json", JsonConvert.SerializeObject(saved.JsonData));
        }

        [Fact]
        public void WriterFromReaderSavesWriterReadingThatReader()
        {
            var r = CsvReader();
            ((TextBox)Field(r, "textBoxJobKey")).Text = "csvjob";
            Save(r);
            var info = _store.GetJobInfo(_store.JobReaders.Single().Guid);

            var f = new FormSyncWriter(_store, info);
            f.Show();
            ((TextBox)Field(f, "textBoxJobKey")).Text = "";
            // The empty name is refused with a box, and nothing is saved.
            Assert.Equal("Please enter a name for this job.", BoxShownBy(() => Call(f, "buttonOK_Click", f, EventArgs.Empty)));
            Assert.Empty(_store.JobWriters);
            ((TextBox)Field(f, "textBoxJobKey")).Text = "csvjob_writer";
            // A writer needs a target: "(no target)" is not offered.
            Assert.Equal("Please select a connection to the target system", BoxShownBy(() => Call(f, "buttonOK_Click", f, EventArgs.Empty)));
            var target = Field(f, "_target");
            PickConnection(Field(target, "_connection"), "csv");
            ((TextBox)Field(Field(target, "CurrentDriveControl"), "textBoxTargetDriveFileName")).Text = "out.csv";
            // Success shows no box at all, so null is expected.
            Assert.Null(BoxShownBy(() => Call(f, "buttonOK_Click", f, EventArgs.Empty)));
            Assert.Equal(DialogResult.OK, f.DialogResult);

            var saved = _store.JobWriters.Single();
            Assert.Equal("csvjob_writer", saved.JobKey);
            Assert.Equal("csvjob", saved.SourceJobKey);
            Assert.Equal(Path.Combine(_data, "sync"), saved.Path);
            Assert.Equal("csv", saved.ConnectionString);
            Assert.Equal("out.csv", (string)saved.Options.TargetFileOptions.FileName);
            Assert.Equal(",", (string)saved.Options.TargetFileOptions.ExtendedOptions.ColumnDelimiters);

            // The saved drive writer opens for editing with its settings.
            var edit = new FormSyncWriter(_store, saved, false);
            Assert.Equal("out.csv", ((TextBox)Field(Field(Field(edit, "_target"), "CurrentDriveControl"), "textBoxTargetDriveFileName")).Text);
        }

        // The column mapping as the BigQuery target hosts it, on the BigQuery stand-in, with source rows.
        TelroVan.UI.Controls.Job.ucColumnMapping BigQueryMapping()
        {
            var options = BigDataOptionsManager.GetEmpty(GCBigQueryTableConnection.ServiceKey);
            var table = Tests.Engine.Connectors.FileRoundTripTests.Orders();
            var m = new TelroVan.UI.Controls.Job.ucColumnMapping
            {
                CurrentConnection = GCBigQueryTableConnection.GetConnectionObject(Path.Combine(_data, "bq"), "proj", "sales", "orders", "{}"),
                GetSettingsCallback = () => options,
                SourceTable = table,
                SchemaTable = SourceColumn.Build(table.Clone())
            };
            // The control is hosted in a shown form so its handles exist before its buttons run.
            new Form { Controls = { m } }.Show();
            return m;
        }

        [Fact]
        public void ColumnMappingAddsAllSourceColumns()
        {
            var m = BigQueryMapping();
            Call(m, "toolStripButtonAddAllFromSource_Click", m, EventArgs.Empty);
            // SubItems[1] holds the source column name, in Orders() column order.
            Assert.Equal(new[] { "id", "name", "amount" }, ((ListView)Field(m, "listViewHeaders")).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
        }

        [Fact]
        public void BigDataPreviewShowsPayload()
        {
            var m = BigQueryMapping();
            // The preview opens FormPreviewExecute, and its textBoxScript holds the payload.
            string shown = BoxShownBy(() => Call(m, "toolStripButtonPreview_Click", m, EventArgs.Empty), "FormPreviewExecute", "textBoxScript");
            Assert.Contains("\"name\": \"gamma\"", shown);
        }

        [Fact]
        public void BuildDDLKeysTheTableOnUpsertColumns()
        {
            // An 8-hex-character suffix keeps runs from sharing a table. The table is dropped in
            // finally.
            string table = "ddl_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var source = new System.Data.DataTable();
            source.Columns.Add("id", typeof(int));
            source.Columns.Add("name", typeof(string));
            // "id" is the upsert column. A second row with id 1 must fail, which shows the table
            // is keyed on it.
            var f = new FormBuildDDL(MariaDb, table, SourceColumn.Build(source), "id", null, "job");
            try
            {
                Assert.Equal("The script ran successfully.", BoxShownBy(() => Call(f, "buttonExecute_Click", f, EventArgs.Empty)));
                DBUtility.ExecuteSQL(MariaDb, $"INSERT INTO {table} (id, name) VALUES (1, 'a')", 10);
                Assert.ThrowsAny<Exception>(() => DBUtility.ExecuteSQL(MariaDb, $"INSERT INTO {table} (id, name) VALUES (1, 'b')", 10));
            }
            finally { try { DBUtility.ExecuteSQL(MariaDb, "DROP TABLE IF EXISTS " + table, 10); } catch { } }
        }

        [Fact]
        public void ConsumersRefuseEmptyNameAndSave()
        {
            var c = new FormSyncConsumer(_store);
            c.Show();
            PickConnection(Field(c, "_connection"), "rabbit");
            ((ucSyncFolder)Field(c, "ucSyncFolder1")).SyncFolderSettings = Path.Combine(_data, "sync");
            Assert.Equal("Please enter a Job Name", Refused(c));
            ((TextBox)Field(c, "textBoxJobKey")).Text = "orders";
            Save(c);
            Assert.Equal("rabbit", _store.JobReaders.Single(j => j.JobKey == "orders").ConnectionString);

            // The quick consumer is only checked for refusing an empty name; it is not saved.
            var q = new TelroVan.UI.Job.FormQuickSyncConsumer(_store);
            q.Show();
            PickConnection(Field(q, "_connection"), "rabbit");
            ((ucSyncFolder)Field(q, "ucSyncFolder1")).SyncFolderSettings = Path.Combine(_data, "sync");
            Assert.Equal("Please enter a Job Name", Refused(q));
        }
    }
}
