/*
 * Builds and previews an HTTP reader job, and shows how its response data will look after the
 * processing pipeline. Given a DataSyncStore, InitializeForm creates the connection, sync-folder,
 * target, trigger and pipeline controls. Without one, the form keeps only its designer-built
 * controls. SetDataResult receives a fetched table and raw payload, shows both, and repopulates
 * the high-water-mark and parameter combo boxes. The pipeline control calls back for source
 * columns and for an Apply that runs the transformations over SourceTable on a BackgroundWorker.
 * Its output goes into PipelineTable and the transformation preview grid.
 */
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using TelroVan.Transformation;
using ZALBEFEN.DataSync.Transformation;
using System.ComponentModel;
using System.Runtime;
using System.Threading;
using TelroVan.UI.Job.Support;
using ZALBEFEN.DataSync.Sources.Engines;
using TelroVan;
using TelroVan.UI.Controls;

namespace TelroVan.UI.Job
{
    public partial class FormNewHTTPReader : Form
    {
        private Panel panelBottom;
        private Button buttonDynamicParameters;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelJobName;
        private TextBox textBoxJobKey;
        private Label labelJobKeyInfo;
        private Panel panelConnection;
        private Label labelSourceDB;
        private LinkLabel linkLabelPickColumns;
        private Label label7;
        private TextBox textBoxUpsert;
        private ComboBox comboBoxCron;
        private Label label11;
        private Panel panelOutputPath;
        private Label labelCron;
        private Label label1;
        private ComboBox comboBoxStrategy;
        private Label labelStrategy;
        private Panel panelKeyCols;
        private Panel panelHWM;
        private Label labelHWMField;
        private Label label8;
        private ComboBox comboBoxHWM;
        private ComboBox comboBoxHWMParam;
        private Panel panelPaging;
        private Panel panelTokenStrategy;
        private TextBox textBoxTokenValPath;
        private Label labelParamValuePath;
        private Label labelParamName;
        internal ComboBox comboBoxPagingStrategy;
        private Label label3;
        private Label label5;
        private PictureBox pictureBoxFunction;
        private PictureBox pictureBoxServiceIcon;
        private TextBox textBoxHttpURI;
        private ComboBox comboBoxPagingParam;
        private Panel panelSimpleHttpPaging;
        private ComboBox comboBoxPagingSimpleParam;
        private Label labelPagingLabel;
        private TextBox textBoxLinkPath;
        private Panel panelHelp;
        private DataGridView dataGridViewResult;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private RichTextBox richTextBoxRawResponse;
        private Panel panelData;
        private LinkLabel linkLabelSetInitialValues;
        private Button buttonBuildHTTP;
        private TabPage tabPage3;
        private SplitContainer splitContainer1;
        private Panel panelDataProcessing;
        private Panel panelLicenseInfo3;
        private PictureBox pictureBox3;
        private Label label27;
        private DataGridView dataGridViewTxPreview;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelStatus;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel toolStripStatusLabelTotalCount;
        private ToolStripStatusLabel toolStripStatusLabelFilteredCount;
        private SplitContainer splitContainer;
        private Panel panelJob;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonRefresh;
        private StatusStrip statusStrip2;
        private ToolStripStatusLabel toolStripStatusLabelSourceStatus;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabelSourceTotalCount;
        internal ComboBox comboBoxUpsertVerb;
        private Label label6;
        internal ComboBox comboBoxUpsertContentType;
        private TabPage tabPage4;
        private ComboBox comboBoxRootPath;
        private Label label2;
        private LinkLabel linkLabelBody;
        private LinkLabel linkLabelUpsertHeaders;
        internal Label labelUpsertHeaders;
        private TextBox textBoxPayload;
        private TextBox textBoxMessagingContentCol;
        private TabPage tabPage5;
        private Label label9;
        private TextBox textBoxTags;
        private Label label4;
        private NumericUpDown numericUpDownExecTimeout;
        private Label label10;
        private ToolTip toolTip1;
        private CheckBox checkBoxIncludeBytes;
        internal Button buttonOnlineHelp;


        ucTarget _target
        {
            get;
            set;
        }

        ProcessingPipeline _pipeline
        {
            get;
            set;
        }


        TelroVan.UI.Controls.Job.ucTriggers _triggers
        {
            get;
            set;
        }

        internal System.Data.DataTable SourceTable
        {
            get;
            set;
        }

        private System.Data.DataTable PipelineTable
        {
            get;
            set;
        }

        public ZALBEFEN.DataSync.Sources.Engines.DynamicParameter DynamicParameter
        {
            get;
            set;
        }

        /// <summary>
        /// True when there is no target or its connection type is anything other than AgentOnly;
        /// false only for an AgentOnly target.
        /// </summary>
        internal bool DirectMode
        {
            get
            {
                if (_target == null) return true;

                if (_target.ConnectionType == ConnectionTypes.AgentOnly)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Raw text of the most recent response, stored as received by SetDataResult even when it
        /// is not valid JSON.
        /// </summary>
        internal string LastKnownResponsePayload
        {
            get;
            set;
        }

        /// <summary>
        /// Fill the paging and high-water-mark parameter combo boxes when RefreshParametersColumns
        /// runs; null leaves those lists empty.
        /// </summary>
        public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownHTTPParameters
        {
            get;
            set;
        }

        public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownParameterFields
        {
            get;
            set;
        }
        /// <summary>
        /// Fallback column list for the pipeline when no SourceTable is loaded, used by
        /// _pipeline_OnGetColumns.
        /// </summary>
        public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownSourceFields
        {
            get;
            set;
        }

        /// <summary>
        /// Clone copies only the schema into a new DataTable, so the returned columns belong to
        /// that clone and changing them does not touch SourceTable; null when no table is loaded.
        /// </summary>
        internal List<System.Data.DataColumn> SourceColumns
        {
            get
            {
                if (SourceTable == null)
                    return null;

                return SourceTable.Clone().Columns.Cast<System.Data.DataColumn>().ToList();
            }
        }
        /// <summary>
        /// Back colours for input states; InitializeForm resets the paging, high-water-mark and
        /// strategy combo boxes to COLOR_NORMAL.
        /// </summary>
        private Color COLOR_VALID = Color.AliceBlue;
        private Color COLOR_WARNING = Color.LightCoral;
        private Color COLOR_NORMAL = Color.Gainsboro;
        private Color COLOR_WHITE = Color.White;

        /// <summary>
        /// Set only by the DataSyncStore constructor; the parameterless constructor leaves it
        /// false.
        /// </summary>
        private bool _createOnOK = false;
        private JobReaderDefinition _job = null;
        private DataSyncStore _syncStore = null;
        private ucSyncFolder ucSyncFolder1 = null;


        ucConnectionString _connection = null;

        /// <summary>
        /// Human-readable labels that line up by index with cronValue, so cronDescription[1] "Every
        /// 5 minutes" describes cronValue[1].
        /// </summary>
        public string[] cronDescription =
            new string[] {
            "Every minute",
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
            "Every month on the last Friday, at noon",
            };

        public string[] cronValue =
            new string[] {
            "0 * * ? * *",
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
            "0 0 12 ? * 6L",
            };

        AgentStatusResult _agentStatus = null;



        DynamicParameter _parameters = null;

        TelroVan.UI.Management.v2.FormNewFromTemplate _httpTemplateForm = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer-only construction with no store: InitializeForm is not called, so the
        /// connection, target, trigger and pipeline controls are never created.
        /// </summary>
        public FormNewHTTPReader()
        {
            InitializeComponent();

            ucSyncFolder1 = new ucSyncFolder(_syncStore);

            
        }

        /// <summary>
        /// Must run after InitializeComponent because it sets properties on designer controls.
        /// Everything store-dependent is created only when _syncStore is set.
        /// </summary>
        void InitializeForm()
        {
            comboBoxPagingSimpleParam.BackColor = COLOR_NORMAL;
            comboBoxPagingParam.BackColor = COLOR_NORMAL;
            comboBoxPagingStrategy.BackColor = COLOR_NORMAL;
            comboBoxHWM.BackColor = COLOR_NORMAL;
            comboBoxHWMParam.BackColor = COLOR_NORMAL;
            comboBoxStrategy.BackColor = COLOR_NORMAL;


            // Index 0 is the first designer-defined item in each list.
            comboBoxUpsertVerb.SelectedIndex = 0;
            comboBoxPagingStrategy.SelectedIndex = 0;

            
            if (_syncStore != null)
            {
                
                // Agent status is fetched once here and kept in _agentStatus for the life of the
                // form.
                _agentStatus = _syncStore.GetAgentStatus(10);
                
                // Replaces the placeholder sync folder made in the constructor with one bound to
                // the real store, and hosts it in panelOutputPath.
                ucSyncFolder1 = new ucSyncFolder(_syncStore);
                panelOutputPath.Controls.Add(ucSyncFolder1);
                ucSyncFolder1.Dock = DockStyle.Fill;

                // The source connection picker is limited to HTTP connections, while the target
                // below accepts every connection type.
                _connection = new ucConnectionString(_syncStore, false, ConnectionTypeFilter.HTTP);
                _connection.IsManageConnectionsButtonVisible = true;
                panelConnection.Controls.Add(_connection);


                _target = new ucTarget(_syncStore, null);
                _target.SetConnectionTypes(ConnectionTypeFilter.All);
                _target.Dock = DockStyle.Fill;

                // The handler is attached before any connection is picked, so later target changes
                // reach _target_OnConnectionChanged.
                _target.OnConnectionChanged += _target_OnConnectionChanged;

                // Creates _pipeline; PipelineDefinition and the pipeline callbacks depend on it
                // existing.
                AddProcessingPipeline();

                _triggers = new TelroVan.UI.Controls.Job.ucTriggers(_syncStore, null);
                _triggers.Dock = DockStyle.Fill;

                // Reads the default sync path from settings. Any failure is swallowed and leaves
                // the sync folder at its default value.
                try
                {

                    DataZenSyncSettings dzSettings = new DataZenSyncSettings();
                    string _defaultSyncPath = dzSettings.Settings.DefaultSyncPath?.ToString();
                    ucSyncFolder1.SyncFolderSettings = _defaultSyncPath;
                }
                catch { }


            }
        }
        /// <summary>
        /// Used when the job is created from this form. InitializeForm runs before ApplyLicense so
        /// that the store-bound controls exist first.
        /// </summary>
        public FormNewHTTPReader(DataSyncStore syncStore)
        {
            InitializeComponent();

            _createOnOK = true;

            _syncStore = syncStore;

            InitializeForm();

            ApplyLicense();
        }
        /// <summary>
        /// A new reader from a template form already closed with OK, applied as Build HTTP applies it.
        /// </summary>
        public FormNewHTTPReader(DataSyncStore syncStore, TelroVan.UI.Management.v2.FormNewFromTemplate template) : this(syncStore)
        {
            // Because of the constructor chain, InitializeForm has already built the controls by
            // the time the template is applied.
            _httpTemplateForm = template;
            ApplyHTTPTemplate();
        }
        /// <summary>
        /// Takes a freshly fetched table and its payload. PipelineTable and the transformation grid
        /// are cleared because any earlier pipeline output no longer matches the new source.
        /// </summary>
        void SetDataResult(DataTable sourceTable, string lastPayload)
        {
            SourceTable = sourceTable;

            PipelineTable = null;

            

            this.LastKnownResponsePayload = lastPayload;

            dataGridViewTxPreview.DataSource = null;




            // The payload is parsed and re-serialized with indentation for readability. If parsing
            // throws, the catch shows the text exactly as received.
            try
            {
                dynamic jsonResult = Newtonsoft.Json.JsonConvert.DeserializeObject(lastPayload);
                string _json = Newtonsoft.Json.JsonConvert.SerializeObject(jsonResult, Newtonsoft.Json.Formatting.Indented);
                richTextBoxRawResponse.Text = _json;
            }
            catch
            {
                // Just present in the original wrapping
                richTextBoxRawResponse.Text = lastPayload;
            }



            // The grid is bound to a copy made display-safe, so SourceTable itself stays unchanged
            // for the pipeline.
            if (SourceTable != null)
                dataGridViewResult.DataSource = SourceTable.Copy().ToSafeTableForDisplay();
            else
                dataGridViewResult.DataSource = null;


            // Both combo-box refreshes run after SourceTable and the parameters are in place.
            // reload=true forces the parameter lists to rebuild even when they already hold items.
            RefreshHighwaterMarkColumns();
            RefreshParametersColumns(true);
        }

        /// <summary>
        /// Without reload, a non-empty comboBoxPagingParam means the lists are already built and
        /// nothing changes. Otherwise all three parameter combo boxes are cleared and refilled with
        /// the same names in the same order. Exceptions are swallowed.
        /// </summary>
        void RefreshParametersColumns(bool reload = false)
        {
            try
            {
                if (!reload && comboBoxPagingParam.Items.Count > 0)
                    return;


                comboBoxHWMParam.Items.Clear();

                comboBoxPagingParam.Items.Clear();
                comboBoxPagingSimpleParam.Items.Clear();

                if (this.LastKnownHTTPParameters != null)
                    foreach (ZALBEFEN.Utilities.Data.SourceColumn col in this.LastKnownHTTPParameters)
                    {
                        comboBoxHWMParam.Items.Add(col.ColumnName);
                        comboBoxPagingParam.Items.Add(col.ColumnName);
                        comboBoxPagingSimpleParam.Items.Add(col.ColumnName);
                    }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Always rebuilt from the current SourceTable schema, so after a new fetch the list holds
        /// exactly the new column names, or nothing when no table is loaded.
        /// </summary>
        void RefreshHighwaterMarkColumns()
        {
            try
            {
                comboBoxHWM.Items.Clear();

                if (SourceColumns != null)
                    foreach (System.Data.DataColumn col in SourceColumns)
                        comboBoxHWM.Items.Add(col.ColumnName);
            }
            catch
            {

            }
        }

        private void FormNewQuickReader_Load(object sender, EventArgs e)
        {
            try
            {
                comboBoxCron.Items.Add("Manual");
                comboBoxCron.Items.AddRange(cronValue);

                if (this.comboBoxCron.Text.Length == 0)
                    this.comboBoxCron.SelectedIndex = 0;

                this.comboBoxStrategy.SelectedIndex = 0;

            }
            catch
            {
            }
        }

        private void _target_OnConnectionChanged(object sender, EventArgs e)
        {
            try
            {

            }
            catch
            {
            }
        }

        private void _connection_OnLoginTextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Called at the end of the store constructor, after all controls have been created.
        /// </summary>
        void ApplyLicense()
        {

        }

        /// <summary>
        /// Replaces any existing content of panelDataProcessing with a new pipeline bound to the
        /// store. The two callbacks connect the pipeline to this form's source data.
        /// </summary>
        void AddProcessingPipeline()
        {
            _pipeline = new ProcessingPipeline(_syncStore);
            _pipeline.Dock = DockStyle.Fill;

            this._pipeline.OnApplyChanges += _pipeline_OnApplyChanges;
            this._pipeline.OnGetColumns += _pipeline_OnGetColumns;
            panelDataProcessing.Controls.Clear();
            panelDataProcessing.Controls.Add(_pipeline);
        }

        /// <summary>
        /// The live SourceTable schema takes priority over LastKnownSourceFields. Null goes back to
        /// the pipeline when neither exists, after a warning, or when building the list throws,
        /// after an error message.
        /// </summary>
        List<ZALBEFEN.Utilities.Data.SourceColumn> _pipeline_OnGetColumns()
        {
            try
            {
                if (SourceTable == null && LastKnownSourceFields == null)
                {
                    MessageBox.Show(this, "Please run/preview the SQL command before performing this operation.", "Warning");
                    return null;
                }

                if (SourceTable != null)
                    return ZALBEFEN.Utilities.Data.SourceColumn.Build(this.SourceColumns);
                else
                    return this.LastKnownSourceFields.ToList();
               
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
                return null;
            }
        }

        /// <summary>
        /// Needs a loaded SourceTable. Pipeline connections are built on the UI thread, then
        /// ProcessPipeline runs on a BackgroundWorker. Its result and new-row count come back
        /// through the captured output and newCount locals, which the completion handler reads.
        /// </summary>
        void _pipeline_OnApplyChanges(object control)
        {
            int newCount = 0;

            FormPleaseWait formWait = null;

            try
            {

                if (SourceTable == null)
                {
                    MessageBox.Show(this, "Please run the Preview or Peek operation on the Source System before performing this operation.", "Warning");
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;

                dataGridViewTxPreview.DataSource = null;
                dataGridViewTxPreview.Refresh();

                toolStripStatusLabelStatus.Text = "Refreshing...";

                statusStrip1.Refresh();

                // Built before the worker starts, so a failure here lands in the outer catch and
                // no background work begins.
                var pipelineConnections = _pipeline.BuildPipelineConnections(_syncStore);

                DataTable output = null;

                // The wait form receives the token source, and the same token is passed to
                // ProcessPipeline so the form can signal cancellation.
                var tokenSource = new CancellationTokenSource();
                formWait = new FormPleaseWait(tokenSource, 2);
                formWait.Show(this);
                // Centres the wait form over this form. With Left=100, Width=800 and a wait-form
                // width of 200, it gets 100+400-100 = 400.
                formWait.Left = this.Left + this.Width / 2 - formWait.Width / 2;
                formWait.Top = this.Top + this.Height / 2 - formWait.Height / 2;

                BackgroundWorker worker = new BackgroundWorker();                
                worker.ProgressChanged += (a, b) => { };
                // Runs after DoWork finishes. It sets the status text for cancellation or error,
                // otherwise binds the output, and the finally block always closes the wait form.
                worker.RunWorkerCompleted += (a, b) =>
                {
                    try
                    {
                        if (b.Cancelled)
                        {
                            toolStripStatusLabelStatus.Text = "Execution Canceled.";
                        }
                        else if (b.Error != null)
                        {
                            toolStripStatusLabelStatus.Text = "Execution Errored.";
                            MessageBox.Show(this, b.Error.Message, "Error");
                        }
                        else
                        {
                            if (output == null)
                            {
                                // Thrown inside this try so the catch below reports it and clears
                                // the grid instead of leaving stale rows.
                                throw new Exception("Result not available");
                            }

                            var v2 = output;
                            dataGridViewTxPreview.DataSource = null;
                            dataGridViewTxPreview.Rows.Clear();
                            PipelineTable = v2.ToSafeTableForDisplay();
                            dataGridViewTxPreview.DataSource = PipelineTable;
                            toolStripStatusLabelFilteredCount.Text = dataGridViewTxPreview.RowCount.ToTerseString();
                            // Shows the row count, plus newCount in parentheses only when it is
                            // nonzero.
                            toolStripStatusLabelTotalCount.Text = dataGridViewTxPreview.RowCount.ToTerseString() + ((newCount == 0) ? "" : " (" + newCount.ToTerseString() + ")");

                            toolStripStatusLabelStatus.Text = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message, "Error");
                        dataGridViewTxPreview.DataSource = null;

                        toolStripStatusLabelStatus.Text = "Execution Error";
                    }
                    finally
                    {
                        if (formWait != null && formWait.Visible)
                        {
                            formWait.Close();
                        }
                    }
                };

                // Assigns to captured locals rather than to the form, so no controls are touched
                // from the worker thread.
                worker.DoWork += (a, b) =>
                {
                    output = _pipeline.ProcessPipeline(SourceTable, pipelineConnections, null, a as BackgroundWorker, tokenSource.Token, out newCount);
                };


                worker.WorkerReportsProgress = true;
                worker.RunWorkerAsync();



            }
            catch(Exception ex)
            {
                // Handles failures before the worker starts. It closes the wait form if it was
                // already shown, since the completion handler will never run.
                MessageBox.Show(this, ex.Message, "Error");
                if (formWait != null && formWait.Visible)
                {
                    formWait.Close();
                }
            }
        }

        /// <summary>
        /// Round-trips the pipeline components through TransformationManager as one serialized
        /// definition. Both directions require _pipeline, which exists only when the form was built
        /// with a store.
        /// </summary>
        private string PipelineDefinition
        {
            get
            {
                var components = _pipeline.PipelineComponents;

                var transformation = ZALBEFEN.DataSync.Transformation.TransformationManager.SerializeAll(components);

                return transformation;
            }

            set
            {
                var transformations = ZALBEFEN.DataSync.Transformation.TransformationManager.DeserializeAll(value);

                _pipeline.PipelineComponents = transformations;
            }
        }

        /// <summary>
        /// Always yields null, so this form supplies no CDC settings.
        /// </summary>
        ZALBEFEN.DataSync.Sources.Engines.CDC.CDCSourceSettings SourceCDCSettings
        {            
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Plain stored value; nothing in this form reads or assigns it.
        /// </summary>
        internal ZALBEFEN.DataSync.JobWriterDefinition JobWriter
        {
            get;
            set;
        }
    }
}
