/*
 * Windows Forms dialog that defines or edits a sync reader job. It hosts a connection picker, a
 * source control chosen by connection type, a target, error handling options, triggers and a
 * transformation pipeline, each added to its own panel or tab. Changing the connection swaps in
 * the matching source control. That control raises OnDataReady with a preview table, which is kept
 * in SourceTable. Applying the pipeline then runs ProcessPipeline over SourceTable on a background
 * worker, and the result goes to PipelineTable and the second preview grid. _syncStore must be set
 * before AddProcessingPipeline runs, because the pipeline is built from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data;
using ZALBEFEN.Utilities.Data;
using ZALBEFEN;
using BriteVio.Common;
using TelroVan.UI.Management.v2;
using TelroVan.UI;
using System.Runtime.InteropServices;
using TelroVan.Transformation;
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using TelroVan.UI.Controls.Job;
using TelroVan.UI.Controls.Job.Source;
using TelroVan.UI.Job.Support;
using ZALBEFEN.DataSync.Sources.Engines;

namespace TelroVan {
    public partial class FormSyncReader : Form {
        private Label labelInfo;
        private Panel panelBottom;
        private Panel panelCenter;
        private TextBox textBoxJobKey;
        private Label label4;
        private Label labelJobKeyInfo;
        private LinkLabel linkLabelPickColumns;
        private TextBox textBoxUpsert;
        private Label label6;
        private Label label7;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Label labelSourceDB;
        private TabPage tabPage2;
        private Panel panel1;
        private ComboBox comboBoxStrategy;
        private Label label10;
        private CheckBox checkBoxPropagateDelete;
        private Panel panelUpsert;
        private ComboBox comboBoxCron;
        private Label label11;
        private Label labelCron;
        private Label label12;
        private FolderBrowserDialog folderBrowserDialog1;
        private Button buttonOK;
        private Button buttonCancel;
        private DataGridView dataGridViewPreview;
        private Panel panelSourceTop;
        private Panel panelPreview;
        private OpenFileDialog openFileDialog1;
        private TabPage tabPagePGPEncyption;
        private Label label14;
        private LinkLabel linkLabelPickEncFile;
        private TextBox textBoxEncFile;
        private Label label13;
        private Label label24;
        private Label label16;
        private ComboBox comboBoxTimestamp;
        private Label label15;
        private Label labelTsNotSupported;
        private TabPage tabPage4;
        private CheckBox checkBoxBypassTopN;
        private Label label17;
        private NumericUpDown numericUpDownTopN;
        private CheckBox checkBoxTopN;
        private TabPage tabPageTarget;
        private Panel panelOutputPath;
        private ToolTip toolTip1;
        private NumericUpDown numericUpDownExecTimeout;
        private Label label8;
        private Label labelDeleteMethod;
        private CheckBox checkBoxBypassSchemaExtraction;
        private TabPage tabPage3;
        private SplitContainer splitContainer1;
        private Panel panelDataProcessing;
        private DataGridView dataGridViewTxPreview;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelStatus;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel toolStripStatusLabelTotalCount;
        private ToolStripStatusLabel toolStripStatusLabelFilteredCount;
        private Panel panelConnection;
        private CheckBox checkBoxAuditLog;
        private Panel panelSourceCmd;
        private Panel panelLicenseInfo1;
        private PictureBox pictureBox1;
        private Label label25;
        private Panel panelLicenseInfo2;
        private PictureBox pictureBox2;
        private Label label26;
        private Panel panelLicenseInfo3;
        private PictureBox pictureBox3;
        private Label label27;
        private Panel panelLicenseInfo4;
        private PictureBox pictureBox4;
        private Label label28;
        private Panel panelPGPSettings;
        private Panel panelPGPNotAvailable;
        private PictureBox pictureBox5;
        private Label label33;
        private Panel panelErrorHandling;
        private Panel panelSourceControls;
        private TabPage tabPage5;
        private Panel panelTriggersLicense;
        private PictureBox pictureBox6;
        private Label label1;
        private Panel panelTriggers;
        private Button buttonDynamicParameters;
        private CheckBox checkBoxStartOnFiledrop;
        private CheckBox checkBoxKeepChangeLogFiles;
        private LinkLabel linkLabelSetPointers;
        private Panel panelStrategy;
        private Label labelStrategyDescr;
        private Label labelStrategy;
        private Label labelStrategyHdr;
        private PictureBox pictureBoxPerfWarning;
        private Label labelPerfWarning;
        private Panel panel2;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonCopyAsJson;
        private Label label2;
        private TextBox textBoxTags;
        private Label label3;
        private Button buttonHelp;
        private SplitContainer splitContainer2;
        private ToolStrip toolStrip2;
        private ToolStripButton toolStripButtonRefresh;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox toolStripTextBoxMaxRows;

        private ZALBEFEN.DataSync.JobReaderDefinition _job = null;
        ZALBEFEN.DataSync.DataSyncStore _syncStore = null;
        /// <summary>
        /// True only when the job-editing constructor is called with isAdd false. The Load handler
        /// uses it to decide whether the timestamp column can still be changed.
        /// </summary>
        bool _isUpdate = false;

        ucSyncFolder ucSyncFolder1 = null;
        int MAX_COUNT = 1000;
        ucConnectionString _connection = null;
        ucTarget _target { get; set; }
        ProcessingPipeline _pipeline { get; set; }
        /// <summary>
        /// Display labels matched by index to cronValue; both arrays hold 13 entries, so index i
        /// here describes cronValue[i].
        /// </summary>
        public string[] cronDescription = new string[] { "Every minute",
                                                    "Every 5 minutes",
                                                    "Every 10 minutes",
                                                    "Every 15 minutes",
                                                    "Every 30 minutes",
                                                    "Every hour",
                                                    "Every four hours",
                                                    "Every twelve hours",
                                                    "Every day at midnight",
                                                    "Every day at 1am",
                                                    "Every sunday at noon",
                                                    "Every month on the last day of the month, at noon",
                                                    "Every month on the last Friday, at noon" };

        public static string[] cronValue = new string[] { "0 * * ? * *",

                                            "0 */5 * ? * *",

                                            "0 */10 * ? * *",

                                            "0 */15 * ? * *",

                                            "0 */30 * ? * *",

                                            "0 0 */1 ? * *",

                                            "0 0 */4 ? * *",

                                            "0 0 */12 ? * *",

                                            "0 0 0 * * ?",

                                            "0 0 1 * * ?",

                                            "0 0 12 ? * SUN",

                                            "0 0 12 L * ?",

                                            "0 0 12 ? * 6L"};

        /// <summary>
        /// Read from the store in both constructors that receive a store; the parameterless
        /// constructor leaves it null.
        /// </summary>
        ZALBEFEN.DataSync.AgentStatusResult _agentStatus = null;
        private string _lastUpsertVal = "";
        private string _lastTsVal = "";
        private bool _lastDelCheck = false;
        private FormNewFromTemplate _httpTemplateForm = null;
        private System.ComponentModel.IContainer components = null;
        private ucTriggers _triggers { get; set; }
        private DataTable SourceTable { get; set; }
        private string SourceRawData { get; set; }
        private DataTable PipelineTable { get; set; }
        /// <summary>
        /// Routes the writer failure settings to the first control in panelErrorHandling. The
        /// getter returns null when that panel is empty, as it is after the parameterless
        /// constructor. The setter accepts typed options or a JObject, which is converted with
        /// ToObject. Any other value assigns null, and the setter expects the error handling
        /// control to exist already.
        /// </summary>
        private dynamic _writerFailureOptions {
            get {
                return panelErrorHandling.Controls.Count > 0 ? (panelErrorHandling.Controls[0] as TelroVan.UI.Controls.Job.ucTargetErrorHandling).Settings : null;
            }
            set {
                BriteVio.Common.WriterFailureHandlingOptions opt = null;
                if (value is BriteVio.Common.WriterFailureHandlingOptions) {
                    opt = (BriteVio.Common.WriterFailureHandlingOptions)value;
                } else if (value is Newtonsoft.Json.Linq.JObject) {
                    opt = value.ToObject(typeof(BriteVio.Common.WriterFailureHandlingOptions));
                }

                (panelErrorHandling.Controls[0] as TelroVan.UI.Controls.Job.ucTargetErrorHandling).Settings = opt;
            }
        }

        /// <summary>
        /// True when there is no target control yet, or when the target has a real connection type;
        /// only the None type gives false. It controls whether change log files can be kept.
        /// </summary>
        internal bool DirectMode {
            get {
                return _target == null || _target.ConnectionType != ConnectionTypes.None;
            }
        }

        /// <summary>
        /// Builds the designer layout only. _syncStore is still null here, so the folder control
        /// gets a null store, and no connection, target, pipeline or trigger controls are added.
        /// </summary>
        public FormSyncReader() {
            InitializeComponent();
            ucSyncFolder1 = new ucSyncFolder(_syncStore);
            
            checkBoxKeepChangeLogFiles.Enabled = DirectMode;
        }

        /// <summary>
        /// Opens a dialog for a new job with the connection picker limited to connectionType. For
        /// HTTP, the HTTP source control is created and shown straight away instead of waiting for
        /// a connection change.
        /// </summary>
        public FormSyncReader(ZALBEFEN.DataSync.DataSyncStore syncStore, ConnectionTypeFilter connectionType) {
            InitializeComponent();

            _agentStatus = syncStore.GetAgentStatus();

            //info panel
            ucSyncFolder1 = new ucSyncFolder(syncStore);
            panelOutputPath.Controls.Add(ucSyncFolder1);
            ucSyncFolder1.Dock = DockStyle.Fill;

            _connection = new ucConnectionString(syncStore, false, connectionType);
            panelConnection.Controls.Add(_connection);

            panelErrorHandling.Controls.Add(new TelroVan.UI.Controls.Job.ucTargetErrorHandling());

            _target = new ucTarget(syncStore, null);
            _target.SetConnectionTypes(ConnectionTypeFilter.All);
            _target.Dock = DockStyle.Fill;
            _target.OnConnectionChanged += _target_OnConnectionChanged;
            tabPageTarget.Controls.Add(_target);

            // Must be assigned before AddProcessingPipeline and the HTTP branch below, because
            // both read _syncStore rather than the parameter.
            _syncStore = syncStore;
            AddProcessingPipeline();


            _triggers = new ucTriggers(syncStore, null);
            _triggers.Dock = DockStyle.Fill;
            panelTriggers.Controls.Add(_triggers);

            // Settings failures are ignored, so the folder control keeps its own default path.
            try {
                DataZenSyncSettings set = new DataZenSyncSettings();
                ucSyncFolder1.SyncFolderSettings = set.Settings.DefaultSyncPath?.ToString();
            } catch {
            }


            //job tab
            _connection.OnLoginTextChanged += new OnTextChangedDelegate(_connection_OnLoginTextChanged);
            // Invoked once by hand so the source panels, the DB-only options and the preview match
            // the initial connection before the user changes anything.
            _connection_OnLoginTextChanged(this, null);

            checkBoxKeepChangeLogFiles.Enabled = DirectMode;

            //Blank Sync
            if (connectionType == ConnectionTypeFilter.HTTP) {
                //HTTP
                TelroVan.UI.Controls.Job.Source.ISourceControl newControl;
                // The enum value's name is the lookup key for JobSourceManager.
                string key = ConnectionTypes.HTTP.ToString();
                newControl = TelroVan.UI.Controls.Job.Source.JobSourceManager.GetControl(key) as TelroVan.UI.Controls.Job.Source.ISourceControl;
                newControl.SyncStore = _syncStore;
                newControl.OnSchemaDirty += UcSource_OnSchemaDirty;
                newControl.OnDataReady += UcSource_OnDataReady;
                newControl.InitializeUI();
                panelSourceControls.Controls.Add(newControl as Control);
                (newControl as Control).Visible = true;
                (newControl as Control).Dock = DockStyle.Fill;
                (newControl as Control).BringToFront();

                // Leaves 60 pixels beyond the source control's minimum height for the command area
                // in the upper split panel.
                splitContainer2.Panel1MinSize = (panelSourceControls.MinimumSize.Height + 60);

                panelSourceCmd.Visible = true;
                panelSourceControls.Visible = true;
            }

            ApplyLicense();
        }

        /// <summary>
        /// Opens a dialog for adding (isAdd true) or editing an existing reader job. When editing,
        /// the key, strategy, upsert columns and delete method are locked. A non-null writer
        /// disables the PGP settings, the same way a real target connection does in
        /// _target_OnConnectionChanged.
        /// </summary>
        public FormSyncReader(ZALBEFEN.DataSync.DataSyncStore syncStore, ZALBEFEN.DataSync.JobReaderDefinition job, ZALBEFEN.DataSync.JobWriterDefinition writer = null, bool isAdd = false) {
            InitializeComponent();            
            _agentStatus = syncStore.GetAgentStatus();

            //info panel
            ucSyncFolder1 = new ucSyncFolder(syncStore);
            panelOutputPath.Controls.Add(ucSyncFolder1);
            ucSyncFolder1.Dock = DockStyle.Fill;

            // The second argument switches the connection control into its edit behaviour for
            // existing jobs; adding a job gets the add behaviour.
            _connection = new ucConnectionString(syncStore, !isAdd, ConnectionTypeFilter.DB | ConnectionTypeFilter.HTTP | ConnectionTypeFilter.Drive | ConnectionTypeFilter.BigData);
            panelConnection.Controls.Add(_connection);

            panelErrorHandling.Controls.Add(new TelroVan.UI.Controls.Job.ucTargetErrorHandling());

            panelPGPSettings.Enabled = writer == null;
            panelPGPNotAvailable.Visible = writer != null;
            _target = new ucTarget(true, syncStore, null);
            _target.SetConnectionTypes(ConnectionTypeFilter.All);
            _target.Dock = DockStyle.Fill;
            _target.OnConnectionChanged += _target_OnConnectionChanged;
            tabPageTarget.Controls.Add(_target);

            if (writer != null)
                JobWriter = writer;

            _syncStore = syncStore;
            _isUpdate = !isAdd;

            if (_isUpdate) {
                this.Text = "Edit Sync Reader";
            }
            AddProcessingPipeline();

            // Only an existing job passes its Guid for its triggers; a new job passes null.
            _triggers = new ucTriggers(syncStore, isAdd ? null : job.Guid);
            _triggers.Dock = DockStyle.Fill;
            panelTriggers.Controls.Add(_triggers);

            if (!isAdd) {
                textBoxJobKey.Enabled = false;
                comboBoxStrategy.Enabled = false;
                textBoxUpsert.Enabled = false;                
                linkLabelPickColumns.Enabled = false;
                labelJobKeyInfo.Visible = false;
                labelDeleteMethod.Enabled = false;
            } else {
                textBoxJobKey.Text = "";
                textBoxUpsert.Enabled = true;
            }

            // Runs the schedule handler once so the controls that depend on the cron selection
            // reflect its starting state.
            comboBoxCron_SelectedIndexChanged(this.comboBoxCron, null);

            //job tab
            _connection.OnLoginTextChanged += new OnTextChangedDelegate(_connection_OnLoginTextChanged);
            // Runs before Job is assigned, so the source control events are already subscribed by
            // then.
            _connection_OnLoginTextChanged(this, null);

            this.Job = job;

            checkBoxKeepChangeLogFiles.Enabled = DirectMode;

            // SelectedSourceSystem can be null when no connection type is chosen; the max-rows box
            // is then left as the designer set it.
            if (this.SelectedSourceSystem != null) {
                toolStripTextBoxMaxRows.Enabled = this.SelectedSourceSystem.CanApplyMaxCount;
            }

            ApplyLicense();
        }

        /// <summary>
        /// Fills the strategy and schedule lists, with "Manual" at index 0. Any failure is
        /// swallowed, so a broken list leaves the form usable.
        /// </summary>
        private void FormSyncReader_Load(object sender, EventArgs e) {

            try {
                comboBoxStrategy.SelectedIndex = 0;
                // Items are added here instead of in a constructor, so a cron value set on the
                // combo earlier shows up as text, and index 0 is only forced when that text is
                // empty.
                comboBoxCron.Items.Add("Manual");
                comboBoxCron.Items.AddRange(cronValue);

                if (comboBoxCron.Text.Length == 0)
                    comboBoxCron.SelectedIndex = 0;

                dataGridViewPreview.DataError += DataGridViewPreview_DataError;
                try {
                    // Same as !_isUpdate || SourceCDCSettings == null: the timestamp column stays
                    // editable unless an existing job reads through CDC. The inner try covers a
                    // null SelectedSourceSystem, which would throw inside SourceCDCSettings.
                    comboBoxTimestamp.Enabled = !_isUpdate || (_isUpdate && SourceCDCSettings == null);
                } catch {
                }
                UpdateStrategyInfo();
            } catch {
            }
        }

        /// <summary>
        /// PGP encryption is offered only when the target has no connection, i.e. when output goes
        /// to the sync folder. Otherwise the "not available" notice is shown.
        /// </summary>
        private void _target_OnConnectionChanged(object sender, EventArgs e) {
            try {
                panelPGPSettings.Enabled = _target.ConnectionType == ConnectionTypes.None;
                panelPGPNotAvailable.Visible = _target.ConnectionType != ConnectionTypes.None;
                checkBoxKeepChangeLogFiles.Enabled = DirectMode;
            } catch {
            }
        }

        private void ApplyLicense() {
        }

        /// <summary>
        /// Runs on every connection change and once from each store-based constructor. It clears
        /// the preview and enables the top-N and schema bypass options only for DB connections. It
        /// then reuses the selected source control, or creates one from JobSourceManager, and
        /// passes it the current connection string.
        /// </summary>
        private void _connection_OnLoginTextChanged(object sender, EventArgs e) {
            try {
                panelPreview.Enabled = true;
                dataGridViewPreview.DataSource = null;

                checkBoxBypassTopN.Enabled = _connection.SelectedConnectionType == ConnectionTypes.DB;

                checkBoxTopN.Enabled = _connection.SelectedConnectionType == ConnectionTypes.DB;
                numericUpDownTopN.Enabled = _connection.SelectedConnectionType == ConnectionTypes.DB;
                checkBoxBypassSchemaExtraction.Enabled = _connection.SelectedConnectionType == ConnectionTypes.DB;

                labelDeleteMethod.Visible = _connection.SelectedConnectionType == ConnectionTypes.DB;
                

                string key;
                int height = 0;
                if (_connection.SelectedConnectionType != ConnectionTypes.None) {
                    TelroVan.UI.Controls.Job.Source.ISourceControl newControl;

                    // For example, ConnectionTypes.DB gives the key "DB".
                    key = Enum.GetName(typeof(ConnectionTypes), _connection.SelectedConnectionType);

                    newControl = SelectedSourceSystem;
                    // A new control is created and subscribed only when none is selected, so
                    // events are not attached twice when the connection string changes.
                    if (newControl == null) {
                        newControl = TelroVan.UI.Controls.Job.Source.JobSourceManager.GetControl(key) as TelroVan.UI.Controls.Job.Source.ISourceControl;
                        newControl.SyncStore = _syncStore;
                        newControl.OnSchemaDirty += UcSource_OnSchemaDirty;
                        newControl.OnDataReady += UcSource_OnDataReady;

                        this.SelectedSourceControl = newControl as Control;
                    }
                    
                    newControl.ConnectionString = _connection.ConnectionString;
                    newControl.InitializeUI();

                    height = TelroVan.UI.Controls.Job.Source.JobSourceManager.GetControl(key).Height;
                    // Hides every hosted source control; only SelectedSourceControl is made
                    // visible again below.
                    foreach (Control c in panelSourceControls.Controls) {
                        c.Visible = false;
                    }
                }

                // The zero value of the enum means no connection type is chosen, and all three
                // source panels are hidden.
                panelSourceCmd.Visible = ((int)_connection.SelectedConnectionType) != 0;
                panelPreview.Visible = ((int)_connection.SelectedConnectionType) != 0;
                panelSourceControls.Visible = ((int)_connection.SelectedConnectionType) != 0;

                panelSourceTop.AutoSize = true;
                if (SelectedSourceControl != null) {
                    SelectedSourceControl.Visible = true;
                    // Called with null arguments so the handler reads the max-count and SELECT
                    // capabilities from the selected source itself.
                    UcSource_OnSchemaDirty(null, null);
                    // Sets both the minimum and the current splitter position to the source
                    // panel's preferred height plus 60, so the source controls are never squeezed.
                    splitContainer2.Panel1MinSize = panelSourceControls.PreferredSize.Height + 60;
                    splitContainer2.SplitterDistance = panelSourceControls.PreferredSize.Height + 60;
                }
                buttonDynamicParameters.Enabled = SelectedSourceSystem != null && SelectedSourceSystem.SupportsDynamicParameters;
                // Passes the form's current dynamic parameters to the source so its previews use
                // them.
                if (SelectedSourceSystem != null)
                    SelectedSourceSystem.SetDynamicParameters(this.DynamicParameter);

                UpdateStrategyInfo();
                ApplyLicense();
            } catch {
            }
        }

        /// <summary>
        /// Receives preview data from the source control. The grid shows the whole table.
        /// SourceTable gets at most MaxCount rows when the source supports a max count: for
        /// example, MaxCount 100 and 250 rows shows 250 but keeps the first 100 for the pipeline.
        /// PipelineTable is cleared because it came from the previous source data.
        /// </summary>
        private void UcSource_OnDataReady(DataTable table, string rawData) {
            try {
                this.SourceRawData = rawData;
                dataGridViewPreview.DataSource = table.ToSafeTableForDisplay();
                dataGridViewPreview.Visible = table.Columns.Count > 0;
                if (table != null && SelectedSourceSystem.CanApplyMaxCount && MaxCount > 0 && table.Rows.Count > MaxCount) {
                    // CopyToDataTable builds a new table with the same columns from the first
                    // MaxCount rows.
                    table = table.Rows.Cast<DataRow>().Take(MaxCount).CopyToDataTable();
                }
                SourceTable = table;
                PipelineTable = null;
            } catch {
            }
        }
        /// <summary>
        /// Arguments given by the source take priority; null arguments fall back to the selected
        /// source's own CanApplyMaxCount and IsSourceSELECT. A timestamp column can be chosen only
        /// for SELECT sources, and the "not supported" label shows otherwise.
        /// </summary>
        private void UcSource_OnSchemaDirty(bool? canApplyMaxCount, bool? isSourceSELECT) {
            try {
                toolStripTextBoxMaxRows.Enabled = canApplyMaxCount.HasValue ? canApplyMaxCount.Value : SelectedSourceSystem.CanApplyMaxCount;
                {
                    labelTsNotSupported.Visible = isSourceSELECT.HasValue ? !isSourceSELECT.Value : !SelectedSourceSystem.IsSourceSELECT;
                    comboBoxTimestamp.Enabled = isSourceSELECT.HasValue ? isSourceSELECT.Value : SelectedSourceSystem.IsSourceSELECT;
                }
            } catch {
            }
        }

        /// <summary>
        /// Non-null only when the selected source uses CDC replication. It throws when no source is
        /// selected, which callers catch.
        /// </summary>
        ZALBEFEN.DataSync.Sources.Engines.CDC.CDCSourceSettings SourceCDCSettings {
            get {
                return (ZALBEFEN.DataSync.Sources.Engines.CDC.CDCSourceSettings)(SelectedSourceSystem.IsCDCReplication ? SelectedSourceSystem.CDCSettings : null);
            }
        }

        // Transformations
        private void AddProcessingPipeline() {
            _pipeline = new ProcessingPipeline(_syncStore);
            _pipeline.Dock = DockStyle.Fill;
            _pipeline.OnApplyChanges += _pipeline_OnApplyChanges;
            _pipeline.OnGetColumns += _pipeline_OnGetColumns;
            panelDataProcessing.Controls.Clear();
            panelDataProcessing.Controls.Add(_pipeline);
        }

        /// <summary>
        /// Gives the pipeline editor its input columns. After a preview it builds them from the
        /// source's current SourceColumns; otherwise it uses the last known source fields. If
        /// neither is available it warns and returns null, as it also does after any error.
        /// </summary>
        private List<ZALBEFEN.Utilities.Data.SourceColumn> _pipeline_OnGetColumns() {
            try {
                if (this.SourceTable == null && SelectedSourceSystem?.LastKnownSourceFields == null) {
                    MessageBox.Show(this, "Please run/preview the SQL command before performing this operation.", "Warning");
                    return null;
                }

                if (this.SourceTable != null)
                    return ZALBEFEN.Utilities.Data.SourceColumn.Build(this.SelectedSourceSystem.SourceColumns);

                return SelectedSourceSystem.LastKnownSourceFields.ToList();
            } catch (Exception ex) {
                MessageBox.Show(this, ex.Message, "Error");
                return null;
            }
        }

        /// <summary>
        /// Runs the transformation pipeline over SourceTable without blocking the form. Only setup
        /// runs here; the processing happens in DoWork, and the wait dialog's token lets the user
        /// cancel it.
        /// </summary>
        private void _pipeline_OnApplyChanges(object control) {
            FormPleaseWait formWait = null;
            int newCount = 0;

            try {
                // Without a preview there is no data to transform, so the method stops before
                // changing the status or grid.
                if (this.SourceTable == null) {
                    MessageBox.Show(this, "Please run the Preview or Peek operation on the Source System before performing this operation.", "Warning");
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;

                dataGridViewTxPreview.DataSource = null;
                dataGridViewTxPreview.Refresh();
                toolStripStatusLabelStatus.Text = "Refreshing...";
                this.statusStrip1.Refresh();

                // Connections are built on the UI thread before the worker starts, and the worker
                // closure captures them.
                var pipelineConnections = _pipeline.BuildPipelineConnections(_syncStore);

                var tokenSource = new System.Threading.CancellationTokenSource();
                // The wait dialog shares tokenSource, so the token passed to ProcessPipeline sees
                // any cancellation it makes.
                formWait = new FormPleaseWait(tokenSource, 2);
                formWait.Show(this);
                // Centres the wait dialog over this form.
                formWait.Left = this.Left + this.Width / 2 - formWait.Width / 2;
                formWait.Top = this.Top + this.Height / 2 - formWait.Height / 2;

                var worker = new BackgroundWorker();
                worker.ProgressChanged += (ps, pe) => {
                };
                // Raised after DoWork, back on the thread that created the worker here, so it can
                // update the grid and status strip. newCount is captured by both lambdas: DoWork
                // writes it through out, and this handler reads it for the "Filtered Out" count.
                worker.RunWorkerCompleted += (ps, pe) => {
                    formWait?.Close();
                    Cursor.Current = Cursors.Default;
                    this.toolStripStatusLabelStatus.Text = "Ready";
                    this.dataGridViewTxPreview.DataSource = PipelineTable?.ToSafeTableForDisplay();
                    this.toolStripStatusLabelTotalCount.Text = $"Records: {(PipelineTable?.Rows.Count ?? 0)}";
                    this.toolStripStatusLabelFilteredCount.Text = $"Filtered Out: {newCount}";
                    // Exceptions thrown in DoWork do not reach the catch below; they arrive here
                    // as pe.Error.
                    if (pe.Error != null) {
                        MessageBox.Show(this, pe.Error.Message, "Error");
                    }
                };
                worker.DoWork += (ps, pe) => {
                    //process the source dataset thru pipeline
                    PipelineTable = _pipeline.ProcessPipeline(this.SourceTable, pipelineConnections, null, ps as BackgroundWorker, tokenSource.Token, out newCount);
                };
                worker.WorkerReportsProgress = true;
                worker.RunWorkerAsync();

            } catch (Exception ex) {
                MessageBox.Show(this, ex.Message, "Error");
                if (formWait != null && formWait.Visible) {
                    formWait.Close();
                }
            }
        }
    }
}
