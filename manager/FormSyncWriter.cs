using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TelroVan.UI.Controls.Job;
using ZALBEFEN.DataSync;
using ZALBEFEN.Utilities.Data;

namespace TelroVan
{
    /// <summary>
    /// Writer job editor: the reader job it reads from, its target (ucTarget), schedule, sync
    /// folder and error handling. OK sends the writer definition to the agent.
    /// </summary>
    public partial class FormSyncWriter : Form
    {
        private DataSyncStore _syncStore;
        private bool _isUpdate;
        private ucTarget _target;
        private ucSyncFolder _syncFolder;
        private ucTargetErrorHandling _errorHandling;
        private TextBox textBoxJobKey;
        private ComboBox comboBoxSourceJob;
        private ComboBox comboBoxCron;
        private CheckBox checkBoxAuditLog;
        private Button buttonRefreshSchema;
        private Button buttonOK;
        private Button buttonCancel;
        private Panel panelTop;
        private Panel panelBottom;

        /// <summary>
        /// New writer; with a job package, it reads from that package's reader job.
        /// </summary>
        public FormSyncWriter(DataSyncStore syncStore, JobInfoPackage sourceJob)
        {
            Init(syncStore, false);
            // A null package, or one without a reader, leaves the form blank.
            if (sourceJob?.JobReader != null)
            {
                comboBoxSourceJob.Text = sourceJob.JobReader.JobKey;
                // The name defaults to the reader's key plus a suffix, e.g. "orders" becomes
                // "orders_writer".
                textBoxJobKey.Text = sourceJob.JobReader.JobKey + "_writer";
                _syncFolder.SyncFolderSettings = sourceJob.JobReader.Path;
                _target.UpsertColumns = sourceJob.JobReader.UpsertColumns;
                _target.PropagateDelete = sourceJob.JobReader.PropagateDelete;
                // Errors are not shown here, so the form opens even when the source cannot be
                // read.
                LoadSourceSchema(false);
            }
        }

        /// <summary>
        /// Edits a writer, or with isAdd duplicates it as a new writer.
        /// </summary>
        public FormSyncWriter(DataSyncStore syncStore, JobWriterDefinition writer, bool isAdd)
        {
            Init(syncStore, !isAdd);
            // A duplicate gets its own Guid; this changes the passed-in writer object as well.
            if (isAdd) writer.Guid = Guid.NewGuid().ToString();
            _target.SetJobWriter(writer);
            textBoxJobKey.Text = writer.JobKey;
            textBoxJobKey.ReadOnly = _isUpdate;
            comboBoxSourceJob.Text = writer.SourceJobKey;
            // An empty schedule shows as "Manual"; JobWriter maps "Manual" back to an empty
            // string.
            comboBoxCron.Text = string.IsNullOrEmpty(writer.CronSchedule) ? "Manual" : writer.CronSchedule;
            _syncFolder.SyncFolderSettings = writer.Path;
            if (writer.Options != null)
            {
                // A missing flag reads as false, and any failure leaves the box unchecked.
                try { checkBoxAuditLog.Checked = (bool)(writer.Options.AuditLogEnabled ?? false); } catch { }
                try
                {
                    var eh = writer.Options.ErrorHandling;
                    if (eh != null)
                        _errorHandling.Settings = eh is BriteVio.Common.WriterFailureHandlingOptions ? (BriteVio.Common.WriterFailureHandlingOptions)eh : eh.ToObject(typeof(BriteVio.Common.WriterFailureHandlingOptions));
                }
                catch { }
            }
        }

        private void Init(DataSyncStore syncStore, bool isUpdate)
        {
            _syncStore = syncStore;
            _isUpdate = isUpdate;
            InitializeComponent();
            // Docking follows z-order: the panels are sent to the back so they take the top and
            // bottom edges first, and the Fill target is brought to the front so it gets the space
            // that is left.
            _target = new ucTarget(isUpdate, syncStore, null) { Dock = DockStyle.Fill };
            _target.SetConnectionTypes(ConnectionTypeFilter.DB | ConnectionTypeFilter.HTTP | ConnectionTypeFilter.Messaging | ConnectionTypeFilter.Drive | ConnectionTypeFilter.BigData);
            _syncFolder = new ucSyncFolder(syncStore) { Dock = DockStyle.Top, Height = 90 };
            _errorHandling = new ucTargetErrorHandling() { Dock = DockStyle.Bottom };
            Controls.Add(_target);
            _target.BringToFront();
            Controls.Add(_syncFolder);
            Controls.Add(_errorHandling);
            panelTop.SendToBack();
            panelBottom.SendToBack();
            comboBoxCron.Items.Add("Manual");
            // "Manual" is added first so that index 0, the default, means no schedule.
            comboBoxCron.Items.AddRange(FormSyncReader.cronValue);
            comboBoxCron.SelectedIndex = 0;
            try
            {
                // Readers whose key starts with "__" are not offered as sources, and a failed read
                // leaves the list empty.
                foreach (var r in syncStore.JobReaders ?? new JobReaderDefinition[0])
                    if (!r.JobKey.StartsWith("__")) comboBoxSourceJob.Items.Add(r.JobKey);
            }
            catch { }
        }

        private void InitializeComponent()
        {
            panelTop = new Panel { Dock = DockStyle.Top, Height = 70 };
            panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            textBoxJobKey = new TextBox { Left = 110, Top = 8, Width = 250 };
            comboBoxSourceJob = new ComboBox { Left = 480, Top = 8, Width = 250 };
            comboBoxCron = new ComboBox { Left = 110, Top = 38, Width = 250 };
            checkBoxAuditLog = new CheckBox { Left = 480, Top = 38, Width = 150, Text = "Audit log" };
            buttonRefreshSchema = new Button { Left = 740, Top = 7, Width = 110, Text = "Refresh Schema" };
            buttonOK = new Button { Text = "OK", Left = 690, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 770, Top = 8, Width = 75 };
            panelTop.Controls.Add(new Label { Left = 10, Top = 11, Width = 100, Text = "Job Name" });
            panelTop.Controls.Add(new Label { Left = 375, Top = 11, Width = 100, Text = "Source Job" });
            panelTop.Controls.Add(new Label { Left = 10, Top = 41, Width = 100, Text = "Schedule" });
            panelTop.Controls.AddRange(new Control[] { textBoxJobKey, comboBoxSourceJob, comboBoxCron, checkBoxAuditLog, buttonRefreshSchema });
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(panelTop);
            Controls.Add(panelBottom);
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += (s, e) => Close();
            buttonRefreshSchema.Click += (s, e) => LoadSourceSchema(true);
            CancelButton = buttonCancel;
            Text = "Data Sync Writer";
            ClientSize = new System.Drawing.Size(900, 700);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Reads the source job's data (DB readers) so the target gets the source schema and
        /// sample rows for its scripts and previews.
        /// </summary>
        private void LoadSourceSchema(bool showErrors)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                JobReaderDefinition reader = _syncStore.JobReaders?.FirstOrDefault(p => p.JobKey == comboBoxSourceJob.Text);
                // Only a reader with a SQL query can supply the schema.
                if (reader == null || string.IsNullOrEmpty(reader.SqlRead))
                    throw new Exception("The source job has no SQL source to read the schema from.");
                DataTable dt = DBUtility.GetDataTableFromSQL(_syncStore.ResolveConnectionString(reader.ConnectionString), reader.SqlRead, false, 60);
                // The target gets the rows as sample data; Clone gives the schema without rows.
                _target.SourceTable = dt;
                _target.SchemaTable = SourceColumn.Build(dt.Clone());
            }
            catch (Exception ex)
            {
                if (showErrors) MessageBox.Show(this, ex.Message, "Error");
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The writer definition as SaveJob sends it.
        /// </summary>
        internal JobWriterDefinition JobWriter
        {
            get
            {
                JobWriterDefinition writer = _target.GetJobWriter(textBoxJobKey.Text.Trim());
                writer.SourceJobKey = comboBoxSourceJob.Text;
                // "Manual" is matched in any case and saved as an empty schedule.
                writer.CronSchedule = comboBoxCron.Text.ToLower() == "manual" ? "" : comboBoxCron.Text;
                writer.Path = _syncFolder.SyncFolderSettings;
                writer.Options.AuditLogEnabled = checkBoxAuditLog.Checked;
                writer.Options.ErrorHandling = _errorHandling.Settings;
                return writer;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxJobKey.Text.Trim().Length == 0)
                    throw new Exception("Please enter a name for this job.");
                if (comboBoxSourceJob.Text.Trim().Length == 0)
                    throw new Exception("Please select the source job this writer reads from.");
                // The case-insensitive uniqueness check runs only for new jobs; when editing, the
                // key is read-only.
                if (!_isUpdate && _syncStore.JobWriters?.FirstOrDefault(x => x.JobKey.ToLower() == textBoxJobKey.Text.Trim().ToLower()) != null)
                    throw new Exception("The job name entered already exists; enter a unique name for this job");
                // An invalid target throws here, before anything is sent.
                _target.ValidateSettings();
                Cursor = Cursors.WaitCursor;
                _syncStore.SaveJob(new JobCreation { JobWriter = JobWriter }, _isUpdate);
                // DialogResult is set only after SaveJob succeeds, so a failed save keeps the
                // editor open.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
