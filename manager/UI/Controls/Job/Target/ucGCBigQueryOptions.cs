/*
 * A WinForms control that edits the write options of a Google BigQuery target: project, dataset
 * (container), table, write behavior, create-if-missing flags, column mapping and a
 * selected-column list. The host assigns TargetContainer. Every read of SelectedConnection turns
 * the host's selected connection JSON into a connection object through BigDataConnectionManager.
 * OnConnectionChanged and OnSchemaChanged push that connection and the schema into an embedded
 * ucColumnMapping. The Settings getter builds a fresh options object from the controls, and the
 * setter loads one back. Dataset and table lists are fetched lazily on drop-down and are emptied
 * whenever the project text changes.
 */
#region

using System;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync.Targets.BigData.GCBigQueryTable;
using TelroVan.Controls.Target;
using TelroVan.Management;
using TelroVan.UI.Controls.Other;
using TelroVan.UI.Management;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#endregion

namespace TelroVan.UI.Controls.Job.Target
{
    /// <summary>
    /// UI Control for Google BigQuery Writer Options. When called will pick up the
    /// current writer options of the job from the calling code
    /// (host).
    /// </summary>
    public partial class ucGCBigQueryOptions : UserControl, ITargetControl
    {
        /// <summary>
        /// Child mapping grid created in the constructor and docked into panelColumnMapping; most
        /// handlers reach it, so it must exist before they run.
        /// </summary>
        private ucColumnMapping columnMapping = null;
        private IParentTarget   _targetContainer = null;
        /// <summary>
        /// Dataset text at the moment the table list was last filled; comboBoxTable_DropDown
        /// compares against it to decide whether the cached table list still applies.
        /// </summary>
        private string          _tableListContainer = null;

        #region Constructors and Destructors

        /// <summary>
        /// Simple constructor.
        /// </summary>
        public ucGCBigQueryOptions()
        {
            // Must run first: every following line uses controls that the designer code creates.
            InitializeComponent();

            // Index 0 is the first designer entry, the append option; the same integer index is
            // what Settings stores as TargetWriteOptions.
            comboBoxWriteBehavior.SelectedIndex = 0;

            // Mapping validation rejects invalid characters and names over 300 characters, and the
            // callback lets the grid pull the current Settings through getTargetSettings.
            columnMapping = new ucColumnMapping();
            columnMapping.EnableInvalidCharValidation = true;
            columnMapping.EnableMaxLengthValidation   = true;
            columnMapping.MAX_FIELD_LENGTH            = 300;
            columnMapping.Dock                        = System.Windows.Forms.DockStyle.Fill;
            columnMapping.GetSettingsCallback         = new GetBigDataSettingsDelegate(getTargetSettings);
            panelColumnMapping.Controls.Add(columnMapping);

            // Any mapping edit re-runs the column validation so the red error label stays current.
            columnMapping.OnColumnMappingChanged += ColumnMapping_OnColumnMappingChanged;
        }
        
        private void ColumnMapping_OnColumnMappingChanged()
        {
            UpdateColumnValidationMessage();
        }

        /// <summary>
        /// Setting the project text fires textBoxProjectName_TextChanged, which empties the dataset
        /// and table lists and the mapping's target fields before the new connection is handed to
        /// the grid.
        /// </summary>
        public void OnConnectionChanged()
        {
            try
            {
                if (SelectedConnection != null)
                    textBoxProjectName.Text = ((GCBigQueryTableConnection)SelectedConnection).ProjectId;
                columnMapping.CurrentConnection = SelectedConnection;
            }
            catch
            {
            }
        }

        /// <summary>
        /// With no TargetContainer the ?. operators pass null schema and source tables to the grid
        /// rather than throwing.
        /// </summary>
        public void OnSchemaChanged()
        {
            try
            {
                columnMapping.SchemaTable    = TargetContainer?.SchemaTable;
                columnMapping.SourceTable    = TargetContainer?.SourceTable;
                columnMapping.CurrentConnection = SelectedConnection;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Bound to the mapping grid's GetSettingsCallback; returns null while no connection
        /// resolves.
        /// </summary>
        private IBigDataTargetOptions getTargetSettings()
        {
            return Settings;
        }

        #endregion

        #region ITargetControl Implementation

        public string ConnectionString { get; set; }

        public DataSyncStore SyncStore { get; set; }

        /// <summary>
        /// A lower cased target type string for the control used to
        /// identify it on the target form.
        /// </summary>
        public string TargetType => "gcbigquery";
        
        public void SetDeleteMode(bool isDeleteMode)
        {

        }

        /// <summary>
        /// The field must be stored before SelectedConnection is read, because that getter resolves
        /// through TargetContainer.
        /// </summary>
        public IParentTarget TargetContainer
        {
            get { return _targetContainer; }
            set
            {
                _targetContainer = value;
                if (SelectedConnection != null)
                {
                    textBoxProjectName.Text = ((GCBigQueryTableConnection)SelectedConnection).ProjectId;
                }
            }
        }
        /// <summary>
        /// Each read performs a new lookup. The host's SelectedConnection must be a JObject,
        /// because the cast throws otherwise. Its JSON text is the key passed to
        /// BigDataConnectionManager.Get.
        /// </summary>
        internal IBigDataConnection SelectedConnection
        {
            get
            {
                if (TargetContainer == null)
                    return null;
                
                string conId = ((JObject)TargetContainer.SelectedConnection).ToString();

                return BigDataConnectionManager.Get(conId);
            }
        }

        /// <summary>
        /// The upsert columns are typically specified on the column 
        /// map page. In order to limit the round trips to the database
        /// we've opted to request that this value be propogated 
        /// down. This method allows that to happen.
        /// </summary>
        /// <param name="upsertColumns"></param>
        public void RefreshUpsertColumns(string upsertColumns)
        {
            try
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// Either asynchronous or batch mode needed if data is too large.
        /// </summary>
        public bool SupportsBatch => true;

        /// <summary>
        /// If supported, what is the max value that can be set?
        /// </summary>
        public int MaxBatchValue
        {
            // A new operation object is built on each read only to read its MAX_BATCH_COUNT.
            get
            {
                GCBigQueryTableOperation dt = new GCBigQueryTableOperation();

                return dt.MAX_BATCH_COUNT;
            }
        }

        /// <summary>
        /// If supported, what is the default value?
        /// </summary>
        public int DefaultBatchValue
        {
            get
            {
                // Returns the same MAX_BATCH_COUNT as MaxBatchValue, so the default equals the
                // maximum.
                GCBigQueryTableOperation dt = new GCBigQueryTableOperation();

                return dt.MAX_BATCH_COUNT;
            }
        }

        /// <summary>
        /// Not all are supported, so this interface will let us know.
        /// </summary>
        public bool SupportsExecTimeout => true;

        public int DefaultExecTimeout => 5;
        
        public int ExecTimeout
        {
            // Convert.ToInt32 rounds the decimal value, and the setter throws
            // ArgumentOutOfRangeException outside the designer range 0 to 86400.
            get { return Convert.ToInt32(numericUpDownExecTimeoutDrive.Value); }
            set { numericUpDownExecTimeoutDrive.Value = value; }
        }

        /// <summary>
        /// Get/Set the settings
        /// </summary>
        public dynamic Settings
        {
            get
            {
                // Without a resolved connection there is no service to build options for, so
                // callers receive null.
                if (SelectedConnection == null)
                    return null;

                // GetEmpty picks an options object by the connection's service. The assignment to
                // GCBigQueryTableOptions is a runtime dynamic conversion and fails if the service
                // yields another type.
                var    dObj = BigDataOptionsManager.GetEmpty(SelectedConnection.service);
                GCBigQueryTableOptions st = dObj;

                // A non-empty textBoxProjectName is used, otherwise the connection's ProjectId.
                st.Project = textBoxProjectName.Text.Trim().Length > 0 ? textBoxProjectName.Text : ((GCBigQueryTableConnection)SelectedConnection).ProjectId;
                st.Container = comboBoxContainer.Text;
                st.Table = comboBoxTable.Text;
                // Stored as the combo index: 0 append, 1 truncate, 2 write-if-empty, in designer
                // order.
                st.TargetWriteOptions = comboBoxWriteBehavior.SelectedIndex;
                st.CreateTableIfNeeded = checkBoxCreateTableIfNeeded.Checked;
                st.CreateDatabaseIfNeeded = checkBoxCreateDataSetIfNeeded.Checked;
                st.ColumnsMapping = columnMapping.ColumnMapping;
                // Trimmed text; per the hint label, an empty value forwards all columns.
                st.SelectedColumns = textBoxSelectColumns.Text.Trim();
                return st;
            }

            set
            {
                // An empty string returns without changing any control. A non-empty string is
                // parsed as GCBigQueryTableOptions JSON.
                if (value is string)
                {
                    if (((string)value).Length > 0)
                    {
                        value = JsonConvert.DeserializeObject<GCBigQueryTableOptions>((string)value);
                    }
                    else
                    {
                        return;
                    }
                }
                // A null value leaves the controls as they are.
                if (value != null)
                {
                    // The JObject round trip turns any object shape, whether deserialized, dynamic
                    // or another options class, into GCBigQueryTableOptions by matching property
                    // names.
                    JObject o = JObject.FromObject(value);
                    var st = o.ToObject<GCBigQueryTableOptions>();
                    OriginalSettings          = st;
                    // The project is set first: its TextChanged handler clears the lists and the
                    // target fields, so it cannot undo the dataset, table and mapping values
                    // assigned after it.
                    textBoxProjectName.Text   = st.Project;
                    comboBoxContainer.Text    = st.Container;
                    comboBoxTable.Text        = st.Table;
                    checkBoxCreateTableIfNeeded.Checked  = st.CreateTableIfNeeded;
                    checkBoxCreateDataSetIfNeeded.Checked = st.CreateDatabaseIfNeeded;
                    // ComboBox throws ArgumentOutOfRangeException if the stored index is outside
                    // -1 to 2.
                    comboBoxWriteBehavior.SelectedIndex  = st.TargetWriteOptions;
                    columnMapping.ColumnMapping = st.ColumnsMapping;
                    // A null list becomes an empty string, meaning all columns.
                    textBoxSelectColumns.Text = st.SelectedColumns ?? "";
                }
            }
        }

        private dynamic OriginalSettings { get; set; }

        /// <summary>
        /// Validate the settings for the UI control
        /// </summary>
        public void ValidateSettings()
        {
            // Each of project, dataset and table must come from the connection or from this
            // control, and the first missing one throws. Example: the connection's DatabaseName is
            // "" and the dataset box holds "  ", so both trim to length 0 and the DataSet message
            // is thrown.
            var conn = (GCBigQueryTableConnection)SelectedConnection;

            if (conn == null)
                return;
            
            if (conn.ProjectId.Trim().Length == 0 && textBoxProjectName.Text.Trim().Length == 0)
            {
                throw new Exception("Please provide a Google BigQuery Project name for this call. It is a required value if the connection string doesn't have this setting specified.");
            }

            if (conn.DatabaseName.Trim().Length == 0 && comboBoxContainer.Text.Trim().Length == 0)
            {
                throw new Exception("Please provide a Google BigQuery DataSet name for this call. It is a required value if the connection string doesn't have this setting specified.");
            }

            if (conn.TableName.Trim().Length == 0 && comboBoxTable.Text.Trim().Length == 0)
            {
                throw new Exception("Please provide a Google BigQuery Table name for this call. It is a required value if the connection string doesn't have this setting specified.");
            }
        }
        #endregion
        /// <summary>
        /// The dataset list is fetched only once. While it holds items the handler returns, until
        /// textBoxProjectName_TextChanged empties it.
        /// </summary>
        private void comboBoxContainer_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Don't bother if we arent ready yet..
                if (SelectedConnection != null)
                {
                    if (comboBoxContainer.Items.Count > 0)
                        return;

                    var re = SelectedConnection;

                    // A typed project overrides ProjectId on the resolved connection before Fill
                    // queries it.
                    if (textBoxProjectName.Text.Trim().Length > 0)
                        ((GCBigQueryTableConnection)re).ProjectId = textBoxProjectName.Text;

                    comboBoxContainer.Fill(re, TelroVan.Management.Extensions.BigDataEnum.WriterContainer);

                    // The table list belonged to the previous dataset list, so it is emptied to
                    // force a refetch on the next table drop-down.
                    comboBoxTable.Items.Clear();
                }

            }
            catch
            {

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The list is refilled when it is empty or when the dataset differs from the one it was
        /// built for. Example: the list was filled for "sales" and the user types "hr", so "hr" !=
        /// "sales", and the list is cleared, refetched and "hr" is recorded.
        /// </summary>
        private void comboBoxTable_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (SelectedConnection != null)
                {
                    // Like the dataset list, this is filled once and refilled only after something
                    // clears it or the dataset changes.
                    if (comboBoxTable.Items.Count > 0 && comboBoxContainer.Text == _tableListContainer)
                        return;

                    comboBoxTable.Items.Clear();

                    var re = SelectedConnection;

                    if (textBoxProjectName.Text.Trim().Length > 0)
                        ((GCBigQueryTableConnection)re).ProjectId = textBoxProjectName.Text;

                    // Project and dataset overrides are written onto the connection so that Fill
                    // lists the tables of the dataset in the box.
                    if (comboBoxContainer.Text.Trim().Length > 0)
                        ((GCBigQueryTableConnection)re).DatabaseName = comboBoxContainer.Text;

                    comboBoxTable.Fill(re, TelroVan.Management.Extensions.BigDataEnum.WriterTable);
                    _tableListContainer = comboBoxContainer.Text;
                }

            }
            catch
            {

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A different table invalidates the target fields the grid holds for the previous one.
        /// </summary>
        private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                columnMapping.ClearTargetFields();
            }
            catch
            {
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs on every project edit, including those made by OnConnectionChanged, the
        /// TargetContainer setter and the Settings setter. Empty lists make the next drop-down
        /// refetch.
        /// </summary>
        private void textBoxProjectName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                comboBoxContainer.Items.Clear();
                comboBoxTable.Items.Clear();
                columnMapping.ClearTargetFields();
            }
            catch
            {
            }
        }

        private void linkLabelAutoMap_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the function editor seeded with the current dataset text, and on OK replaces that
        /// text with the editor's Function result.
        /// </summary>
        private void pictureBoxFunctionDataset_Click(object sender, EventArgs e)
        {
            try
            {
                FormAlravioFunction fm = new FormAlravioFunction(comboBoxContainer.Text, SyncStore, null, null, ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                fm.RemoveSchemaNode();

                if (fm.ShowDialog(this) == DialogResult.OK)
                {
                    comboBoxContainer.Text = fm.Function;
                }
            }
            catch
            {
 
            }
        }

        /// <summary>
        /// Same as the dataset button, but for the table name.
        /// </summary>
        private void pictureBoxFunctionTable_Click(object sender, EventArgs e)
        {
            try
            {
                FormAlravioFunction fm = new FormAlravioFunction(comboBoxTable.Text, SyncStore, null, null, ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                fm.RemoveSchemaNode();

                if (fm.ShowDialog(this) == DialogResult.OK)
                {
                    comboBoxTable.Text = fm.Function;
                }
            }
            catch
            {
 
            }
        }

        private void linkLabelPick_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The schema table may be null when there is no TargetContainer. Any change to the
                // textbox's text runs validation through textBoxSelectColumns_TextChanged.
                TelroVan.Management.Extensions.PickColumns(this, textBoxSelectColumns, TargetContainer?.SchemaTable, null, null);
            }
            catch
            {

            }
        }

        private void textBoxSelectColumns_TextChanged(object sender, EventArgs e)
        {
            UpdateColumnValidationMessage();
        }

        /// <summary>
        /// The trimmed selected-column list goes to the grid's ValidateColumns. A non-empty result
        /// is prefixed and shown in the red label, and an empty result clears the label.
        /// </summary>
        private void UpdateColumnValidationMessage()
        {
            // Validate columns
            try
            {
                if (columnMapping != null)
                {
                    string errMsg = columnMapping.ValidateColumns(textBoxSelectColumns.Text.Trim());
                    if (errMsg.Length > 0)
                        errMsg = "Fields with naming errors: " + errMsg;
                    labelColumnErrMsg.Text = errMsg;
                }
            }
            catch
            {

            }
        }
    }
}
