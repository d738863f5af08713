/*
 * Edits the write options for a CosmosDB target: account, database, container, partition key path,
 * and either a column-mapping grid with an 'id' rule or a custom JSON document template. The
 * Settings getter reads every control into a new AzCosmosDBTableOptions, and the setter takes a
 * JSON string, a typed options object or a JObject and writes its values back into the controls.
 * SelectedConnection is looked up again from TargetContainer on each read and is null while no
 * container is set, so connection-dependent code waits for the host to assign TargetContainer. The
 * embedded ucColumnMapping reads Settings back through getTargetSettings, and both its change
 * event and edits to the selected-columns box refresh the naming-error label.
 */
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync.Targets.BigData.AzCosmosDBTarget;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using ZALBEFEN.DataSync.Targets;
using TelroVan.Management;
using ZALBEFEN.DataSync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroVan.UI.Controls.Job.Target
{
    public partial class ucAzCosmosDBOptions : UserControl, TelroVan.Controls.Target.ITargetControl
    {

        /// <summary>
        /// Mapping grid built once in the constructor and docked inside panelColumnMapping; all
        /// mapping reads and writes in this control go through this field.
        /// </summary>
        ucColumnMapping columnMapping = null;

        public ucAzCosmosDBOptions()
        {
            // InitializeComponent must run first, because SetAlravioFunctions adds into
            // panelHTTPUpsertAlravioFunctions and the index assignment below needs the combo's
            // items.
            InitializeComponent();
            SetAlravioFunctions();
            // Moving from no selection to index 0 raises comboBoxIdField_SelectedIndexChanged,
            // which hides panelColumnIdField for the default option.
            comboBoxIdFieldOption.SelectedIndex = 0;
            columnMapping = new ucColumnMapping();
            columnMapping.EnableJsonFieldRuleValidation = true;
            columnMapping.Dock = DockStyle.Fill;
            // Lets the grid pull the current options on demand; it receives null while no
            // connection is selected.
            columnMapping.GetSettingsCallback = new GetBigDataSettingsDelegate(getTargetSettings);
            panelColumnMapping.Controls.Add(columnMapping);
            columnMapping.OnColumnMappingChanged += new OnColumnMappingChangedDelegate(ColumnMapping_OnColumnMappingChanged);
        }

        /// <summary>
        /// Keeps the naming-error label in step with the grid whenever its mapping changes.
        /// </summary>
        private void ColumnMapping_OnColumnMappingChanged()
        {
            UpdateColumnValidationMessage();
        }

        #region ITargetControl Implementation

        /// <summary>
        /// The cast expects an AzCosmosDBConnection; with any other type it throws, the empty catch
        /// swallows it, and the grid keeps its previous connection.
        /// </summary>
        public void OnConnectionChanged()
        {
            try
			{
				if (SelectedConnection != null)
					textBoxProjectName.Text = ((AzCosmosDBConnection)SelectedConnection).AccountName;
				columnMapping.CurrentConnection = SelectedConnection;
			}
			catch { }
        }

        public ucColumnMapping ColumnMapping { get; private set; }

        /// <summary>
        /// Rebuilds the function browser's schema node, hands the schema, source rows and
        /// connection to the grid, and refills the id-column list.
        /// </summary>
        public void OnSchemaChanged()
		{
			try
			{
                comboBoxIdColumn.Items.Clear();
                // This panel holds only the single ucAlravioFunctions added from the constructor,
                // so Controls[0] is that control.
                if (panelHTTPUpsertAlravioFunctions.Controls.Count > 0)
                {
                    TelroVan.UI.Controls.Other.ucAlravioFunctions c = (TelroVan.UI.Controls.Other.ucAlravioFunctions)panelHTTPUpsertAlravioFunctions.Controls[0];
                    if (TargetContainer?.SchemaTable != null)
                    {
                        c.RefreshSchemaNode(TargetContainer.SchemaTable.ToArray());
                    }
                    else
                    {
                        // Passing null clears the schema node when no schema is available.
                        c.RefreshSchemaNode(null);
                    }
                }
                columnMapping.SchemaTable = TargetContainer?.SchemaTable;
                columnMapping.SourceTable = TargetContainer?.SourceTable;
                columnMapping.CurrentConnection = SelectedConnection;


                if (TargetContainer?.SchemaTable != null) 
                {
                    foreach (ZALBEFEN.Utilities.Data.SourceColumn c in TargetContainer?.SchemaTable)
                    {
                        // Only columns whose lowercased type is in the list below are offered; for
                        // example "Int64" becomes "int64" and is kept, "Double" is dropped, and a
                        // null type gives null, which matches nothing.
                        string ty = c.DataType?.ToLower();
                        // comboBoxIdColumn_DropDown clears and refills this list without a type
                        // filter, so this filtered list lasts only until the combo is first
                        // opened.
                        if (new string[] { "string", "datetime", "timestamp", "datetimeoffset", "guid", "int32", "int64", "int", "long" }.Contains(ty))
                            comboBoxIdColumn.Items.Add(c.ColumnName);
                    }
                }
            }
			catch { }
        }

        public string ConnectionString { get; set; }

        public DataSyncStore SyncStore { get; set; }

        public string TargetType { get { return "azcosmosdb"; } }

        /// <summary>
        /// Delete mode changes nothing in this control.
        /// </summary>
        public void SetDeleteMode(bool isDeleteMode)
        {
        }

        private IParentTarget _targetContainer = null;
        /// <summary>
        /// Assigning a container refreshes only the account box; schema-driven lists change only
        /// through OnSchemaChanged.
        /// </summary>
        public IParentTarget TargetContainer
        {
            get
            {
                return _targetContainer;
            }
            set
            {
                _targetContainer = value;
                if (SelectedConnection != null)
                {
                    textBoxProjectName.Text = ((AzCosmosDBConnection)SelectedConnection).AccountName;
                }
            }
        }

        /// <summary>
        /// Adapter that matches the grid's GetBigDataSettingsDelegate; it returns a new options
        /// object on each call.
        /// </summary>
        private IBigDataTargetOptions getTargetSettings()
        {
            return Settings;
        }

        internal IBigDataConnection SelectedConnection
        {
            get
            {
                if (TargetContainer == null) return null;
                // The container's SelectedConnection must be a JObject; its JSON text is the key
                // handed to BigDataConnectionManager.Get on every read.
                string conn = ((JObject)TargetContainer.SelectedConnection).ToString();
                return BigDataConnectionManager.Get(conn);
            }
        }

        #endregion

        #region New

        public void RefreshUpsertColumns(string upsertColumns)
        {
        }

        #endregion

        #region Options Implementation

        public bool SupportsBatch => true;

        /// <summary>
        /// Both the maximum and the default batch size are MAX_BATCH_COUNT, read from a new
        /// AzCosmosDBTableOperation on each access.
        /// </summary>
        public int MaxBatchValue
        {
            get
            {
                var op = new AzCosmosDBTableOperation();
                return op.MAX_BATCH_COUNT;
            }
        }

        public int DefaultBatchValue
        {
            get
            {
                var op = new AzCosmosDBTableOperation();
                return op.MAX_BATCH_COUNT;
            }
        }

        public bool SupportsExecTimeout => true;

        public int DefaultExecTimeout => 30;

        private object OriginalSettings { get; set; } = null;

        /// <summary>
        /// The NumericUpDown accepts 0 to 86400 seconds and throws ArgumentOutOfRangeException for
        /// values outside that range; it is hidden but still stores the value.
        /// </summary>
        public int ExecTimeout
        {
            get
            {
                return Convert.ToInt32(numericUpDownExecTimeoutDrive.Value);
            }
            set
            {
                numericUpDownExecTimeoutDrive.Value = value;
            }
        }

        public dynamic Settings
        {
            get
            {
                if (SelectedConnection == null)
                    return null;

                // The empty options come from the connection's service and are cast to the
                // CosmosDB type, so the connection must produce AzCosmosDBTableOptions.
                AzCosmosDBTableOptions opt = (AzCosmosDBTableOptions)BigDataOptionsManager.GetEmpty(SelectedConnection.service);
 
                opt.Project = ((AzCosmosDBConnection)SelectedConnection).AccountName;
                // The combo labelled "Database" fills opt.Container and the one labelled
                // "Container" fills opt.Table.
                opt.Container = comboBoxContainer.Text;
                opt.Table = comboBoxTable.Text;
                opt.CreateTableIfNeeded = checkBoxCreateTableIfNeeded.Checked;
                opt.CreateDatabaseIfNeeded = checkBoxCreateDataSetIfNeeded.Checked;
                opt.KeyFieldName = textBoxKeyField.Text;
                opt.DocumentTemplate = richTextBoxUpsertBody.Text;
                opt.SourceColumnIdField = comboBoxIdColumn.Text;
                // Stored as an index: 0 keeps the source 'id', 1 uses a Guid, and 2 takes it from
                // the column or function in SourceColumnIdField.
                opt.ColumnIdFieldOption = comboBoxIdFieldOption.SelectedIndex;
                opt.UsesCustomDocumentTemplate = checkBoxBuildCustomJson.Checked;
                opt.ColumnsMapping = columnMapping.ColumnMapping;
                opt.SelectedColumns = textBoxSelectColumns.Text.Trim();

                return opt;
            }
            set
            {
                dynamic v = value;
                // A string is treated as serialized options; any other non-null value must be
                // AzCosmosDBTableOptions or a JObject, and null leaves the controls unchanged.
                if (value is string)
                {
                    // An empty string returns early and keeps whatever the controls already show.
                    if (value?.Length == 0)
                        return;
                    v = JsonConvert.DeserializeObject<AzCosmosDBTableOptions>(value.ToString());
                }

				if (v != null)
				{
					AzCosmosDBTableOptions r = (v is AzCosmosDBTableOptions) ? (AzCosmosDBTableOptions)v : ((JObject)v).ToObject<AzCosmosDBTableOptions>();

					// The last loaded options are kept alongside the editable controls.
					OriginalSettings = r;
					textBoxProjectName.Text = r.Project;
					comboBoxContainer.Text = r.Container;
					comboBoxTable.Text = r.Table;
					checkBoxCreateTableIfNeeded.Checked = r.CreateTableIfNeeded;
					checkBoxCreateDataSetIfNeeded.Checked = r.CreateDatabaseIfNeeded;
					this.textBoxKeyField.Text = r.KeyFieldName;
					this.richTextBoxUpsertBody.Text = r.DocumentTemplate;
                    this.checkBoxBuildCustomJson.Checked = r.UsesCustomDocumentTemplate;
                    // Resetting to 0 hides the id-column panel before its text is restored; the
                    // stored index then reshows it only when it is 2, and it must lie within 0 to
                    // 2.
                    this.comboBoxIdFieldOption.SelectedIndex = 0;
					this.comboBoxIdColumn.Text = r.SourceColumnIdField?.ToString();
                    this.comboBoxIdFieldOption.SelectedIndex = r.ColumnIdFieldOption;
                    this.columnMapping.ColumnMapping = r.ColumnsMapping;
                    this.textBoxSelectColumns.Text = r.SelectedColumns ?? "";
                }
            }
        }

        #endregion

        #region Methods and Events

        /// <summary>
        /// Asks the grid to check the trimmed selected-column list; a non-empty result gets the
        /// prefix, and an empty one clears the label. The null check covers calls made before the
        /// constructor creates the grid.
        /// </summary>
        private void UpdateColumnValidationMessage()
        {
            try
            {
                if (columnMapping != null)
                {
                    string msg = columnMapping.ValidateColumns(textBoxSelectColumns.Text.Trim());
                    if (msg.Length > 0)
                        msg = "Fields with naming errors: " + msg;
                    labelColumnErrMsg.Text = msg;
                }
            }
            catch { }
        }

        /// <summary>
        /// Without a connection nothing is checked. Otherwise each name must come from the
        /// connection or its combo; for example, DatabaseName "" together with a database box of "
        /// " throws the first exception.
        /// </summary>
        public void ValidateSettings()
        {
            AzCosmosDBConnection c = (AzCosmosDBConnection)SelectedConnection;
            if (c == null)
                return;

            if (c.DatabaseName.Trim().Length == 0 && comboBoxContainer.Text.Trim().Length == 0)
            {
                throw new Exception("Please provide a CosmosDB Database name for this call. It is a required value if the connection string doesn't have this setting specified.");
            }
            if (c.TableName.Trim().Length == 0 && comboBoxTable.Text.Trim().Length == 0)
            {
                throw new Exception("Please provide a CosmosDB Container name for this call. It is a required value if the connection string doesn't have this setting specified.");
            }
        }


        /// <summary>
        /// Fills the list only while it is empty, so the first drop-down loads it and later ones
        /// reuse it; the finally block restores the cursor on the early return as well.
        /// </summary>
        private void comboBoxContainer_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (SelectedConnection != null)
                {
                    if (((ComboBox)sender).Items.Count > 0) return;
                    ((ComboBox)sender).Fill(SelectedConnection, TelroVan.Management.Extensions.BigDataEnum.WriterContainer);
                }
            }
            catch { }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void comboBoxTable_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (SelectedConnection != null)
                {
                    if (((ComboBox)sender).Items.Count > 0) return;
                    ((ComboBox)sender).Fill(SelectedConnection, TelroVan.Management.Extensions.BigDataEnum.WriterTable);
                }
            }
            catch { }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Clearing the container list whenever the database text or selection changes makes the
        /// next container drop-down call Fill again.
        /// </summary>
        private void comboBoxContainer_TextChanged(object sender, EventArgs e)
        {
            comboBoxTable.Items.Clear();
        }

        private void comboBoxContainer_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxTable.Items.Clear();
        }

        private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void comboBoxTable_TextChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Needs an inferred schema. On OK, the generated document replaces the current selection
        /// in the template, and the caret moves to the end of the selection.
        /// </summary>
        private void linkLabelGenerateHttpPayload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (TargetContainer.SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }

                    FormBuildDocument frm = new FormBuildDocument(TargetContainer.SchemaTable);
                frm.ShowDialog(this);
                if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                        richTextBoxUpsertBody.SelectedText = frm.Document;
                        richTextBoxUpsertBody.SelectionStart = richTextBoxUpsertBody.SelectionStart + richTextBoxUpsertBody.SelectionLength;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        private void SetAlravioFunctions()
        {
            SetAlravioFunctionForControl(panelHTTPUpsertAlravioFunctions, richTextBoxUpsertBody, TelroVan.UI.Controls.Other.ucAlravioFunctions.RuntimeDisplayOptions.Full);
        }

        /// <summary>
        /// Builds a function browser without the dynamic parameters node; each chosen expression
        /// replaces the text box selection, and focus returns to the box. OnSchemaChanged later
        /// finds this control as the panel's first child.
        /// </summary>
        private void SetAlravioFunctionForControl(Panel alravioPanel, RichTextBox textBox, Controls.Other.ucAlravioFunctions.RuntimeDisplayOptions options)
        {
            TelroVan.UI.Controls.Other.ucAlravioFunctions c = new TelroVan.UI.Controls.Other.ucAlravioFunctions();
            c.InitializeFunctions(options);
            c.RemoveDynamicParametersNode();
            c.OnExpressionSelected += (string expression) =>
            {
                textBox.SelectedText = expression;
                textBox.Focus();
            };
            c.Dock = DockStyle.Fill;
            alravioPanel.Controls.Add(c);
        }
        
        /// <summary>
        /// Opens the function dialog seeded with the database text and no schema; on OK the
        /// returned expression replaces that text.
        /// </summary>
        private void pictureBoxFunctionDataset_Click(object sender, EventArgs e)
        {
            try
            {
                TelroVan.UI.Management.FormAlravioFunction f = new TelroVan.UI.Management.FormAlravioFunction(comboBoxContainer.Text, this.SyncStore, null, null, TelroVan.UI.Controls.Other.ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                f.RemoveSchemaNode();
                if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    comboBoxContainer.Text = f.Function;
                }
            }
            catch { }
        }

        private void pictureBoxFunctionTable_Click(object sender, EventArgs e)
        {
            try
            {
                TelroVan.UI.Management.FormAlravioFunction f = new TelroVan.UI.Management.FormAlravioFunction(comboBoxTable.Text, this.SyncStore, null, null, TelroVan.UI.Controls.Other.ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                f.RemoveSchemaNode();
                if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    comboBoxTable.Text = f.Function;
                }
            }
            catch { }
        }

        private void comboBoxIdColumn_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The column panel appears only for option 2, "from another column".
        /// </summary>
        private void comboBoxIdField_SelectedIndexChanged(object sender, EventArgs e)
        {
            panelColumnIdField.Visible = comboBoxIdFieldOption.SelectedIndex == 2;
        }

        /// <summary>
        /// Unlike the database and container dialogs, this one receives the schema columns so the
        /// id can be built from source fields.
        /// </summary>
        private void pictureBoxFunctionIdField_Click(object sender, EventArgs e)
        {
            try
            {
                TelroVan.UI.Management.FormAlravioFunction f = new TelroVan.UI.Management.FormAlravioFunction(comboBoxIdColumn.Text, this.SyncStore, TargetContainer.SchemaTable?.ToArray(), null, TelroVan.UI.Controls.Other.ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                f.RemoveSchemaNode();
                if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    comboBoxIdColumn.Text = f.Function;
                }
            }
            catch { }
        }

        /// <summary>
        /// Exactly one of the template tab and the partition-key/mapping panel is visible at a
        /// time.
        /// </summary>
        private void checkBoxBuildCustomJson_CheckedChanged(object sender, EventArgs e)
        {
            tabControlHttp.Visible = checkBoxBuildCustomJson.Checked;
            panelPartitionKeyBehavior.Visible = !checkBoxBuildCustomJson.Checked;
        }

        /// <summary>
        /// Rebuilds the list on every open: with no mapping it offers every schema column name of
        /// any type, otherwise the value of each mapping entry.
        /// </summary>
        private void comboBoxIdColumn_DropDown(object sender, EventArgs e)
        {
            try
            {
                comboBoxIdColumn.Items.Clear();

                if (columnMapping.ColumnMapping == null || columnMapping.ColumnMapping.Count == 0)
                {
                    //use all fields
                    if (_targetContainer != null && _targetContainer.SchemaTable != null)
                    {
                        foreach (var c in _targetContainer.SchemaTable)
                        {
                            comboBoxIdColumn.Items.Add(c.ColumnName);
                        }
                    }
                }
                else
                {
                    //User only configurable ones.
                    foreach (KeyValuePair<string, string> kvp in columnMapping.ColumnMapping)
                    {
                        comboBoxIdColumn.Items.Add(kvp.Value);
                    }
                }
            }
            catch { }
        }

        private void linkLabelPreviewHttpUpsert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A preview needs both a schema and at least one source row.
                if (TargetContainer.SchemaTable == null || TargetContainer.SchemaTable.Count == 0 || TargetContainer.SourceTable == null || TargetContainer.SourceTable.Rows.Count == 0)
                {
                    MessageBox.Show(this, "Please load or refresh the source data to use this feature.", "Warning");
                    return;
                }

                // The preview is built from the current control values, not from OriginalSettings,
                // and any failure is swallowed without a message.
                dynamic options = Settings;
                IBigDataOperation opp = BigDataOperationManager.Get(SelectedConnection, options, CancellationToken.None);
                dynamic json;
                opp.BuildPayloadToSend(TargetContainer.SourceTable, options, 0, 100, null, null, CancellationToken.None, true, out json);
                var frm = new FormPreviewExecute(TargetContainer.SourceTable, json);
                frm.ShowDialog(this);
            }
            catch { }
        }


        /// <summary>
        /// Opens the column picker over the schema for textBoxSelectColumns; any text change it
        /// makes revalidates through textBoxSelectColumns_TextChanged.
        /// </summary>
        private void linkLabelPick_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                this.PickColumns(textBoxSelectColumns, TargetContainer?.SchemaTable);
            }
            catch { }
        }

        private void textBoxSelectColumns_TextChanged(object sender, EventArgs e)
        {
            UpdateColumnValidationMessage();
        }
        #endregion
    }
}
