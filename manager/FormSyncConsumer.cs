/*
 * Builds a Windows Forms dialog that defines a job reading from a messaging queue or topic and,
 * optionally, a writer job that sends the processed data to a target. Both constructors create the
 * child controls (sync folder, messaging connection picker, error handling editor, target picker)
 * and place them in their panels. The edit constructor also loads an existing reader definition
 * and writer. When the source connection changes, the connection string is resolved and a
 * messaging connection and reader are looked up, and the reader's capabilities decide which
 * header, group and partition fields can be used. When the target connection changes, the sync
 * folder options and the change-log checkbox follow DirectMode. JobWriter turns the target
 * settings and form fields into a writer definition, and SetFieldsIfRunning locks editing while
 * the job is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.IO.Compression;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets.Messaging;
using System.Text.RegularExpressions;
using ZALBEFEN.DataSync.Sources.Messaging;

namespace TelroVan
{
    public partial class FormSyncConsumer : Form
    {
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.Panel panelJobName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxJobKey;
        private System.Windows.Forms.Label labelJobKeyInfo;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel panelConnection;
        private System.Windows.Forms.Label labelSourceDB;
        private System.Windows.Forms.Panel panelSourceCmd;
        private System.Windows.Forms.Panel panelLicenseInfo1;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Panel panelSourceMessaging;
        private System.Windows.Forms.TextBox textBoxMessagingSampleMessage;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox comboBoxSourceMessagingFormat;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.DataGridView dataGridViewPreview;
        private System.Windows.Forms.Panel panelSourcePreview;
        private System.Windows.Forms.LinkLabel linkLabelPreview;
        private System.Windows.Forms.LinkLabel linkLabelPeek;
        private System.Windows.Forms.NumericUpDown numMaxRows;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPageTarget;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.NumericUpDown numericUpDownMessagingBatchCount;
        private System.Windows.Forms.CheckBox checkBoxMessagingBatchCount;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.NumericUpDown numericUpDownMessagingFlush;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Panel panelAutoFlush;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelDataProcessing;
        private System.Windows.Forms.Panel panelLicenseInfo3;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.DataGridView dataGridViewTxPreview;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelStatus;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelTotalCount;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelFilteredCount;
        private System.Windows.Forms.Label labelProcessingMessage;
        private System.Windows.Forms.CheckBox checkBoxAuditLog;
        private System.Windows.Forms.Panel panelOutputPath;
        private System.Windows.Forms.Panel panelTxCol2Table;
        private System.Windows.Forms.TextBox textBoxMessagingContentCol;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox textBoxMessagingSchema;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.LinkLabel linkLabelMessagingBuild;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox textBoxTxColRootPath;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxHeaders;
        private System.Windows.Forms.TextBox textBoxMetadata;
        private System.Windows.Forms.CheckBox checkBoxIncludeHeaders;
        private System.Windows.Forms.CheckBox checkBoxIncludeMetadata;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelQueueDisplay;
        private System.Windows.Forms.LinkLabel linkLabelPickColumns;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxUpsert;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panelMessageGroupName;
        private System.Windows.Forms.TextBox textBoxMessageGroupName;
        private System.Windows.Forms.Label labelMessageGroupName;
        private System.Windows.Forms.TextBox textBoxPartitionKeys;
        private System.Windows.Forms.Label labelPartitionKeys;
        private System.Windows.Forms.LinkLabel linkLabelPickMetadata;
        private System.Windows.Forms.Panel panelIncludeExtras;
        private System.Windows.Forms.Panel panelAdvSettings;
        private System.Windows.Forms.Panel panelRunning;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel panelStopButton;
        private System.Windows.Forms.Button buttonDisableJob;
        private System.Windows.Forms.Panel panelErrorHandling;
        private System.Windows.Forms.ComboBox comboBoxQueueName;
        private System.Windows.Forms.CheckBox checkBoxKeepChangeLogFiles;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopyAsJson;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxTags;
        private System.Windows.Forms.Label label11;

        private System.ComponentModel.IContainer components = null;

        private DataSyncStore _syncStore { get; set; }
        private AgentStatusResult _agentStatus { get; set; }
        private ucTarget _target { get; set; }

        /// <summary>
        /// Order matters: JobWriter marks the writer as passthrough only when SelectedIndex is 0,
        /// so the "Passthrough" entry must stay first.
        /// </summary>
        private string[] _messageProcessingOptions = new string[] { "Passthrough", "Message to DataSet", "Payload to DataSet" };

        /// <summary>
        /// Entries line up by position with _messageProcessingOptions, one help text per processing
        /// choice.
        /// </summary>
        private string[] _helpProcessingMessages = new string[] { "Use Passthrough to forward messages to another queue without parsing", "Use Message to DataSet to convert a message into a data row for further processing", "Use Payload to DataSet to dynamically convert a XML/JSON payload into rows and columns" };

        private ZALBEFEN.DataSync.JobReaderDefinition _job = null;
        private bool _isUpdate = false;
        private TelroVan.Transformation.ProcessingPipeline _pipeline { get; set; }

        /// <summary>
        /// Typed as dynamic so it can carry the settings object. The getter reads Settings from the
        /// first control in panelErrorHandling and returns null if the panel is empty. The setter
        /// ignores anything that is not a WriterFailureHandlingOptions, including null. It casts
        /// Controls[0] without a count check, so it relies on both constructors adding the error
        /// handling control before a writer is assigned.
        /// </summary>
        private dynamic _writerFailureOptions
        {
            get
            {
                return panelErrorHandling.Controls.Count > 0 ? ((TelroVan.UI.Controls.Job.ucTargetErrorHandling)panelErrorHandling.Controls[0]).Settings : null;
            }
            set
            {
                if (value is BriteVio.Common.WriterFailureHandlingOptions)
                {
                    var h = (TelroVan.UI.Controls.Job.ucTargetErrorHandling)panelErrorHandling.Controls[0];
                    h.Settings = (BriteVio.Common.WriterFailureHandlingOptions)value;
                }
            }
        }
        private ucConnectionString _connection { get; set; }

        private ucSyncFolder ucSyncFolder1 = null;

        private DataTable SourceTable { get; set; }

        private DataTable PipelineTable { get; set; }

        private List<DataColumn> _columns = new List<DataColumn>();

        /// <summary>
        /// True when there is no target control or the target has a connection type other than
        /// None. For example, a target set to None gives false, so JobWriter returns null and the
        /// keep-change-log checkbox is disabled.
        /// </summary>
        internal bool DirectMode
        {
            get
            {
                return _target == null || _target.ConnectionType != ConnectionTypes.None;
            }
        }

        /// <summary>
        /// Constructor for a brand-new consumer with no existing job or writer; the connection
        /// picker is created with false for its second argument, unlike the edit constructor.
        /// </summary>
        public FormSyncConsumer(ZALBEFEN.DataSync.DataSyncStore syncStore, AgentStatusResult agentStatus = null)
        {

            InitializeComponent();

            // Agent status is fetched from the store only when the caller did not supply one.
            _agentStatus = agentStatus ?? syncStore.GetAgentStatus(10d);

            ucSyncFolder1 = new ucSyncFolder(syncStore);
            panelOutputPath.Controls.Add(ucSyncFolder1);
            ucSyncFolder1.Dock = DockStyle.Fill;

            _connection = new ucConnectionString(syncStore, false, ConnectionTypeFilter.Messaging);
            panelConnection.Controls.Add(_connection);

            panelErrorHandling.Controls.Add(new TelroVan.UI.Controls.Job.ucTargetErrorHandling());

            _syncStore = syncStore;

            AddProcessingPipeline();

            _target = new ucTarget(syncStore, _agentStatus);
            _target.SetConnectionTypes(ConnectionTypeFilter.All);

            // The handler is attached before the target is added to the tab page, so later
            // connection changes re-sync the folder options.
            _target.OnConnectionChanged += _target_OnConnectionChanged;
            _target.Dock = DockStyle.Fill;
            tabPageTarget.Controls.Add(_target);

            _connection.OnLoginTextChanged += _connection_OnLoginTextChanged;
            // Invoked once by hand, with null event args (which the handler does not read), so the
            // source panels and labels match the connection's initial state.
            _connection_OnLoginTextChanged(this, null);

            comboBoxSourceMessagingFormat.Items.Clear();
            foreach (string o in _messageProcessingOptions) comboBoxSourceMessagingFormat.Items.Add(o);

            // Passthrough is the default processing choice for a new consumer.
            comboBoxSourceMessagingFormat.SelectedIndex = 0;

            // Direct-only sync options are the starting state; _target_OnConnectionChanged
            // switches to all options once the target is set to None.
            ucSyncFolder1.SetDirectSyncOptionsOnly();


            // Seeds the output folder from the default sync path in the settings; a null path
            // yields null through ?., and any exception while reading the settings is swallowed,
            // leaving the folder setting unchanged.
            try {
                var ci = new DataZenSyncSettings();
                ucSyncFolder1.SyncFolderSettings  = ci.Settings.DefaultSyncPath?.ToString();
            } catch { }

            ApplyLicense();
        }

        /// <summary>
        /// A target with no connection type enables every sync folder option, and any real target
        /// connection restricts it to direct options. The keep-change-log checkbox then follows
        /// DirectMode. Exceptions are swallowed so a partly built form does not fail here.
        /// </summary>
        private void _target_OnConnectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (_target.ConnectionType == ConnectionTypes.None)
                {
                    ucSyncFolder1.SetAllSyncOptions();
                }
                else
                {
                    ucSyncFolder1.SetDirectSyncOptionsOnly();
                }
                checkBoxKeepChangeLogFiles.Enabled = DirectMode;
            }
            catch { }
        }

        /// <summary>
        /// Shared add/edit constructor: isAdd false means an existing job is being edited, and
        /// !isAdd is passed on to the connection picker.
        /// </summary>
        public FormSyncConsumer(ZALBEFEN.DataSync.DataSyncStore syncStore, ZALBEFEN.DataSync.JobReaderDefinition job, JobWriterDefinition writer = null, bool isAdd = false, AgentStatusResult agentStatus = null)
        {

            InitializeComponent();

            _agentStatus = agentStatus ?? syncStore.GetAgentStatus(10d);

            ucSyncFolder1 = new ucSyncFolder(syncStore);
            panelOutputPath.Controls.Add(ucSyncFolder1);
            ucSyncFolder1.Dock = DockStyle.Fill;

            _connection = new ucConnectionString(syncStore, !isAdd, ConnectionTypeFilter.Messaging);

            panelConnection.Controls.Add(_connection);

            panelErrorHandling.Controls.Add(new TelroVan.UI.Controls.Job.ucTargetErrorHandling());

            // A supplied writer means the job writes directly, so only direct sync options are
            // offered from the start.
            if (writer != null) ucSyncFolder1.SetDirectSyncOptionsOnly();

            _target = new ucTarget(true, syncStore, _agentStatus);
            _target.SetConnectionTypes(ConnectionTypeFilter.All);
            _target.OnConnectionChanged += _target_OnConnectionChanged;
            _target.Dock = DockStyle.Fill;
            tabPageTarget.Controls.Add(_target);

            _syncStore = syncStore;
            // _isUpdate is the inverse of isAdd and drives the window title.
            _isUpdate = !isAdd;

            if (_isUpdate) this.Text = "Edit Sync Consumer";

            comboBoxSourceMessagingFormat.Items.Clear();
            foreach (string o in _messageProcessingOptions) comboBoxSourceMessagingFormat.Items.Add(o);
            comboBoxSourceMessagingFormat.SelectedIndex = 0;

            AddProcessingPipeline();

            // Job is assigned only after the processing combo is filled and the pipeline is added,
            // and before JobWriter, so the loaded values land on controls that already exist.
            Job = job;

            if (writer != null) JobWriter = writer;

            // When editing, the key is locked, since the writer's key and SourceJobKey in
            // JobWriter are derived from it. When adding, the box is prefilled from the given
            // job's key, or left empty if there is none.
            if (!isAdd)
            {
                textBoxJobKey.Enabled = false;
                labelJobKeyInfo.Visible = false;
            }
            else
            {
                textBoxJobKey.Text = job == null ? "" : job.JobKey;
            }

            _connection.OnLoginTextChanged += _connection_OnLoginTextChanged;
            _connection_OnLoginTextChanged(this, null);
            // The change handlers are run by hand after loading, so the dependent controls reflect
            // the loaded job.
            checkBoxIncludeMetadata_CheckedChanged(this, null);
            checkBoxIncludeHeaders_CheckedChanged(this, null);


            // Set explicitly after JobWriter may have changed the target, so the checkbox matches
            // the final target state.
            checkBoxKeepChangeLogFiles.Enabled = DirectMode;
            ApplyLicense();
            // For a new job the && short-circuits, so Job.Active is read only when editing.
            SetFieldsIfRunning(!isAdd && Job.Active);
        }

        /// <summary>
        /// A chained assignment enables all the editing panels, the target and the OK button when
        /// the job is not active, and disables them when it is. The stop button and running notice
        /// are shown only while the job is active. Failures are ignored.
        /// </summary>
        private void SetFieldsIfRunning(bool active)
        {
            try
            {
                panelSourceMessaging.Enabled =
                panelConnection.Enabled =
                panelOutputPath.Enabled =
                textBoxUpsert.Enabled =
                linkLabelPickColumns.Enabled =
                panelDataProcessing.Enabled =
                panelAdvSettings.Enabled =
                _target.Enabled = buttonOK.Enabled = !active;

                panelStopButton.Visible = panelRunning.Visible = active;
            }
            catch { }
        }

        /// <summary>
        /// Clears the preview and queue list, then shows the source panels only when a connection
        /// type is chosen. The queue label, header controls and group panel are reset to their
        /// defaults first. With an empty connection string only these defaults remain. Otherwise
        /// the string is resolved through the store, and the connection and reader managers supply
        /// the reader whose flags set each control. For example, a reader with HasHeaders false
        /// disables both header controls.
        /// </summary>
        private void _connection_OnLoginTextChanged(object sender, System.EventArgs e)
        {
            try
            {
                dataGridViewPreview.DataSource = null;
                comboBoxQueueName.Items.Clear();
                panelSourceMessaging.Visible =
                panelSourceCmd.Visible =
                panelPreview.Visible =
                    _connection.SelectedConnectionType != ConnectionTypes.None;
                ApplyLicense();

                string cs = _connection.ConnectionString;

                labelQueueDisplay.Text = "Queue/Topic Name:";
                checkBoxIncludeHeaders.Enabled = true;
                textBoxHeaders.Enabled = true;
                panelMessageGroupName.Enabled = true;

                if (String.IsNullOrEmpty(cs) == false)
                {
                    string cs1 = _syncStore.ResolveConnectionString(cs);

                    SelectedMessagingConnection = MessagingConnectionManager.Get(cs1);
                    var reader = MessagingReadOperationManager.Get(SelectedMessagingConnection, null);
                    SelectedMessagingReader = reader;
                    labelQueueDisplay.Text = reader.QueueDisplayName;
                    checkBoxIncludeHeaders.Enabled = textBoxHeaders.Enabled = reader.HasHeaders;

                    panelMessageGroupName.Enabled = reader.UsesGroupId;
                    labelMessageGroupName.Text = reader.UsesGroupId ? reader.GroupDisplayName : "Message Group Name:";

                    labelPartitionKeys.Visible = textBoxPartitionKeys.Visible = reader.UsesPartitionKeys;

                }


            }
            catch { }
        }

        /// <summary>
        /// Set by _connection_OnLoginTextChanged each time a non-empty connection string resolves.
        /// </summary>
        private IMessagingConnection SelectedMessagingConnection { get; set; }
        internal IMessagingReadOperation SelectedMessagingReader { get; set; }

        /// <summary>
        /// Returns null when the target has no connection, meaning no separate writer. Otherwise it
        /// asks the target for a writer keyed "__" plus the job key, so "orders" gives "__orders".
        /// It links the writer back through SourceJobKey, clears the cron schedule, copies the
        /// folder, audit and error handling settings, and sets the passthrough flag from the
        /// processing choice.
        /// </summary>
        internal JobWriterDefinition JobWriter
        {
            get
            {
                if (!DirectMode) return null;

                JobWriterDefinition writer = _target.GetJobWriter("__" + textBoxJobKey.Text);
                writer.CronSchedule = "";
                writer.SourceJobKey = textBoxJobKey.Text;
                writer.Path = ucSyncFolder1.SyncFolderSettings;
                writer.Options.AuditLogEnabled = checkBoxAuditLog.Checked;
                writer.Options.ErrorHandling = _writerFailureOptions;
                writer.Options.IsPassthroughMessaging = comboBoxSourceMessagingFormat.SelectedIndex == 0;
                writer.JsonData = null;
                return writer;
            }
            // A null value is ignored. Otherwise the writer is passed to the target, and its error
            // handling options are applied only when the writer has Options.
            set
            {
                if (value != null)
                {
                    _target.SetJobWriter(value);
                    if (value.Options != null) _writerFailureOptions = value.Options.ErrorHandling;
                }
            }
        }
    }
}
