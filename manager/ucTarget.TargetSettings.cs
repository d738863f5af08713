/*
 * Configures the target side of a sync job in a WinForms user control. A hosted connection picker
 * drives everything else. When its login text changes, the handler resolves the connection,
 * refreshes UI options, raises OnConnectionChanged, and tells the current drive, upsert and delete
 * option controls to reload connection and schema state. Setting SchemaTable pushes columns into
 * four function pickers, and setting UpsertColumns pushes key columns to the child controls. Link
 * and button handlers check that a connection, target object and schema exist, then generate,
 * preview or describe SQL and HTTP payloads through a script builder chosen from the resolved
 * connection.
 */
using ZALBEFEN.DataSync;
using ScriptBuilder = ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;
using BriteVio;
using TelroVan.UI.Controls.Other;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {

        /// <summary>
        /// Builds one function picker, removes its dynamic-parameters node, and docks it to fill
        /// the given panel. Choosing an expression replaces the paired text box's selection, or
        /// inserts at the caret when nothing is selected, and then gives the box focus. The picker
        /// becomes the panel's child, so SchemaTable later reaches it as Controls[0]. Adding
        /// another control to these panels first would make that cast target a different control.
        /// </summary>
        private void SetAlravioFunctionForControl(Panel alravioPanel, RichTextBox textBox, ucAlravioFunctions.RuntimeDisplayOptions options)
        {
            var uc = new ucAlravioFunctions();
            uc.InitializeFunctions(options);
            uc.RemoveDynamicParametersNode();
            uc.OnExpressionSelected += (expression) =>
            {
                textBox.SelectedText = expression;
                textBox.Focus();
            };
            uc.Dock = DockStyle.Fill;
            alravioPanel.Controls.Add(uc);
        }

        /// <summary>
        /// Gives each of the four editors its own picker panel: SQL upsert and delete scripts, and
        /// HTTP upsert and delete bodies. All four use the Full display option.
        /// </summary>
        private void SetAlravioFunctions()
        {
            SetAlravioFunctionForControl(panelSQLUpsertAlravioFunctions, richTextBoxUpsertScript, ucAlravioFunctions.RuntimeDisplayOptions.Full);
            SetAlravioFunctionForControl(panelSQLDeleteAlravioFunctions, richTextBoxDeleteScript, ucAlravioFunctions.RuntimeDisplayOptions.Full);
            SetAlravioFunctionForControl(panelHTTPUpsertAlravioFunctions, richTextBoxUpsertBody, ucAlravioFunctions.RuntimeDisplayOptions.Full);
            SetAlravioFunctionForControl(panelHTTPDeleteAlravioFunctions, richTextBoxDeleteBody, ucAlravioFunctions.RuntimeDisplayOptions.Full);
        }

        public void HideExtraOptions()
        {
            panelExtraOptions.Visible = false;
        }
        /// <summary>
        /// Replaces the connection picker with one restricted to the given types and carries the
        /// current connection string over. The string is read before the panel is cleared and
        /// written back only after the new picker is wired and added. The handler is then called
        /// directly, so target objects, the resolved connection and the child controls refresh for
        /// the carried-over string. No-target selection is allowed when the filter includes
        /// ShowNoTargetOption or All. Unlike the constructor, the new picker receives the stored
        /// update mode.
        /// </summary>
        public void SetConnectionTypes(ConnectionTypeFilter connectionTypes)
        {
            string csOld = _connection.ConnectionString;
            panelConnection.Controls.Clear();
            _connection = new ucConnectionString(_syncStore, _isUpdate, connectionTypes);
            AllowNoTargetSelection = connectionTypes.HasFlag(ConnectionTypeFilter.ShowNoTargetOption) || connectionTypes.HasFlag(ConnectionTypeFilter.All);
            _connection.OnLoginTextChanged += new OnTextChangedDelegate(_connection_OnLoginTextChanged);
            panelConnection.Controls.Add(_connection);
            _connection.ConnectionString = csOld;
            _connection_OnLoginTextChanged(null, null);
        }
        /// <summary>
        /// In create mode the target-system combo starts at index 0 and stays editable. In update
        /// mode the combo and the high-performance box are disabled. Agent status falls back to a
        /// query of the store when none is passed in. The first picker is built with update mode
        /// false and offers DB, HTTP, Messaging, Drive and BigData connections; SetConnectionTypes
        /// can replace it later.
        /// </summary>
        public ucTarget(bool isUpdateMode, DataSyncStore syncStore, AgentStatusResult agentStatus = null)
        {
            InitializeComponent();
            _syncStore = syncStore;
            _agentStatus = agentStatus ?? syncStore.GetAgentStatus(10);
            _isUpdate = isUpdateMode;
            if (!isUpdateMode)
                comboBoxTargetSystem.SelectedIndex = 0;
            comboBoxTargetSystem.Enabled = !isUpdateMode;
            checkBoxHighPerformance.Enabled = !isUpdateMode;
            _connection = new ucConnectionString(syncStore, false, ConnectionTypeFilter.DB | ConnectionTypeFilter.HTTP | ConnectionTypeFilter.Messaging | ConnectionTypeFilter.Drive | ConnectionTypeFilter.BigData);
            _connection.OnLoginTextChanged += new OnTextChangedDelegate(_connection_OnLoginTextChanged);
            panelConnection.Controls.Add(_connection);
            tabControlDB.Dock = DockStyle.Fill;
            // The pickers are created before OnSchemaChanged is wired, so later SchemaTable
            // assignments find a picker in each of the four panels.
            SetAlravioFunctions();
            OnSchemaChanged += UcTarget_OnSchemaChanged;
            ApplyLicense();
        }

        private void ApplyLicense()
        {

        }
        /// <summary>
        /// Tells each child options control that exists to reload its schema-dependent state, in
        /// this order: drive, upsert, delete. Exceptions are swallowed, so a throw from one child
        /// also skips the children after it.
        /// </summary>
        private void UcTarget_OnSchemaChanged()
        {
            try
            {
                if (CurrentDriveControl != null) ICurrentDriveControl.OnSchemaChanged();
                if (CurrentTargetUpsertControl != null) ICurrentTargetUpsertControl.OnSchemaChanged();
                if (CurrentTargetDeleteControl != null) ICurrentTargetDeleteControl.OnSchemaChanged();
            }
            catch { }
        }
        /// <summary>
        /// Pushes the comma-separated key column list to each child control that exists, in the
        /// same order as schema changes. An exception ends the pass silently.
        /// </summary>
        private void RefreshUpsertColumns()
        {
            try
            {
                if (CurrentDriveControl != null) ICurrentDriveControl.RefreshUpsertColumns(UpsertColumns);
                if (ICurrentTargetUpsertControl != null) ICurrentTargetUpsertControl.RefreshUpsertColumns(UpsertColumns);
                if (ICurrentTargetDeleteControl != null) ICurrentTargetDeleteControl.RefreshUpsertColumns(UpsertColumns);
            }
            catch { }
        }

        public bool IsMsgConsumerSource { get; set; }
        public bool IsPassthrough { get; set; }
        /// <summary>
        /// Reads the general timeout box directly. ExecutionTimeout differs: for Drive connections
        /// it defers to the drive control.
        /// </summary>
        public int ExecTimeout
        {
            get
            {
                return Convert.ToInt32(numericUpDownExecTimeout.Value);
            }

        }
        /// <summary>
        /// Drive connections always report 1000 and ignore writes. With no picker the type counts
        /// as None, and the numeric box is used.
        /// </summary>
        public int BatchCount
        {
            get
            {
                switch (_connection == null ? ConnectionTypes.None : _connection.SelectedConnectionType)
                {
                    case ConnectionTypes.Drive:
                        return 1000;
                }
                return Convert.ToInt32(numericUpDownBatch.Value);
            }
            set
            {
                switch (_connection == null ? ConnectionTypes.None : _connection.SelectedConnectionType)
                {
                    case ConnectionTypes.Drive:
                        return;
                }

                // NumericUpDown throws when the value is outside its Minimum/Maximum, and the
                // exception is swallowed here. For example, a value below the box's minimum leaves
                // the previous count in place.
                try
                {

                    numericUpDownBatch.Value = value;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Read-only view of the same backing field as UpsertColumns. Reading it does not refresh
        /// the child controls.
        /// </summary>
        public string UpserColumns
        {
            get { return _upsertColumns; }
        }

        /// <summary>
        /// Runs when the picker's login text changes, and directly from SetConnectionTypes. When
        /// the connection key is empty, SelectedConnection keeps its previous value. After
        /// resolving, it refreshes UI options, notifies listeners, and has the child controls
        /// reload connection and schema state. The outer catch means any failure, a JSON parse
        /// error included, silently skips all remaining steps.
        /// </summary>
        private void _connection_OnLoginTextChanged(object sender, EventArgs e)
        {
            try
            {
                // The existing entries belong to the previous connection. The drop-down refills
                // the list on its next open.
                comboBoxTargetObject.Items.Clear();
                SelectedConnectionKey = _connection.ConnectionString;

                if (!string.IsNullOrEmpty(_connection.ConnectionString))
                {
                    // The store maps the stored key to connection text. A resolved value starting
                    // with '{' is parsed as JSON through Newtonsoft into a dynamic object; any
                    // other value is kept as a plain string.
                    string cs = _syncStore.ResolveConnectionString(_connection.ConnectionString);
                    if (cs.StartsWith("{"))
                        SelectedConnection = Newtonsoft.Json.JsonConvert.DeserializeObject(cs);
                    else
                        SelectedConnection = cs;
                }

                UpdateUIOptions(false);
                ApplyLicense();
                // Raised with the original sender and args, which are both null when
                // SetConnectionTypes calls this handler.
                OnConnectionChanged?.Invoke(sender, e);
                try
                {
                    if (CurrentDriveControl != null) ICurrentDriveControl.OnConnectionChanged();
                    if (CurrentTargetUpsertControl != null) ICurrentTargetUpsertControl.OnConnectionChanged();
                    if (CurrentTargetDeleteControl != null) ICurrentTargetDeleteControl.OnConnectionChanged();
                }
                catch { }

                UcTarget_OnSchemaChanged();//RE-LOAD SCHEMA colmuns for the connection
            }
            catch { }
        }
        /// <summary>
        /// Index into the target-system combo. The handlers in this control treat 0 as SQL, 1 as
        /// HTTP and 2 as Drive.
        /// </summary>
        public int SelectedTargetSystem
        {
            get { return comboBoxTargetSystem.SelectedIndex; }
            set { comboBoxTargetSystem.SelectedIndex = value; }
        }

        internal string ConnectionString
        {
            get { return _connection.ConnectionString; }
            set
            {
                _connection.ConnectionString = value;
                ApplyLicense();
            }
        }
        internal ConnectionTypes ConnectionType
        {
            get
            {
                return _connection.SelectedConnectionType;
            }
            set
            {
            }
        }
        /// <summary>
        /// Uses the combo's free text, so a name typed by hand is kept even if it is not in the
        /// drop-down list.
        /// </summary>
        internal string TargetObject
        {
            get { return comboBoxTargetObject.Text; }
            set { comboBoxTargetObject.Text = value; }
        }
        /// <summary>
        /// DB connections read and write the SQL script editor; every other connection type, None
        /// included, uses the HTTP body editor. The editor is chosen at each access. A value set
        /// before the connection type changes therefore stays in the other editor.
        /// </summary>
        internal string UpsertScript
        {
            get { return _connection.SelectedConnectionType == ConnectionTypes.DB ? richTextBoxUpsertScript.Text : richTextBoxUpsertBody.Text; }
            set { (_connection.SelectedConnectionType == ConnectionTypes.DB ? richTextBoxUpsertScript : richTextBoxUpsertBody).Text = value; }
        }
        /// <summary>
        /// Same routing as UpsertScript, applied to the two delete editors.
        /// </summary>
        internal string DeleteScript
        {
            get { return _connection.SelectedConnectionType == ConnectionTypes.DB ? richTextBoxDeleteScript.Text : richTextBoxDeleteBody.Text; }
            set { (_connection.SelectedConnectionType == ConnectionTypes.DB ? richTextBoxDeleteScript : richTextBoxDeleteBody).Text = value; }
        }
        /// <summary>
        /// The getter returns null when no upsert options control is loaded. The setter first calls
        /// SetTargetOptions(false) to build one. It assigns the value only if a control then
        /// exists; otherwise the value is dropped without notice.
        /// </summary>
        internal object OptionsUpsert
        {
            get
            {
                return ICurrentTargetUpsertControl == null ? null : ICurrentTargetUpsertControl.Settings;
            }
            set
            {
                if (ICurrentTargetUpsertControl == null)
                    SetTargetOptions(false);
                if (ICurrentTargetUpsertControl != null)
                    ICurrentTargetUpsertControl.Settings = value;
            }
        }
        /// <summary>
        /// Returns null in raw message passthrough mode, even when a delete control holds settings.
        /// The setter follows the same create-then-assign order as OptionsUpsert.
        /// </summary>
        internal object OptionsDelete
        {
            get
            {
                if (RawMessagePassthrough)
                    return null;
                return ICurrentTargetDeleteControl == null ? null : ICurrentTargetDeleteControl.Settings;
            }
            set
            {
                if (ICurrentTargetDeleteControl == null)
                    SetTargetOptions(false);
                if (ICurrentTargetDeleteControl != null)
                    ICurrentTargetDeleteControl.Settings = value;
            }
        }
        /// <summary>
        /// Passes straight through to the drive options control's Settings in both directions.
        /// </summary>
        internal object TargetFileOptions
        {
            get
            {
                return ICurrentDriveControl.Settings;
            }
            set
            {
                ICurrentDriveControl.Settings = value;
            }
        }
        /// <summary>
        /// For Drive connections the timeout is stored in the drive control; every other type, and
        /// a missing picker, uses the numeric box. Unlike BatchCount, the setter does not catch an
        /// out-of-range value, so NumericUpDown's exception reaches the caller.
        /// </summary>
        internal int ExecutionTimeout
        {
            get
            {
                switch (_connection == null ? ConnectionTypes.None : _connection.SelectedConnectionType)
                {
                    case ConnectionTypes.Drive:
                        return Convert.ToInt32(ICurrentDriveControl.ExecTimeout);
                }
                return Convert.ToInt32(numericUpDownExecTimeout.Value);
            }
            set
            {
                switch (_connection == null ? ConnectionTypes.None : _connection.SelectedConnectionType)
                {
                    case ConnectionTypes.Drive:
                        ICurrentDriveControl.ExecTimeout = value;
                        return;
                }
                numericUpDownExecTimeout.Value = value;
            }
        }

        /// <summary>
        /// Each assignment first refreshes the schema node of all four pickers with an array copy
        /// of the columns; null clears the node. Failures in that step are ignored. The change
        /// event fires only when the reference differs. Reassigning the same list after editing it
        /// in place therefore updates the pickers but does not notify the child controls.
        /// </summary>
        public List<SourceColumn> SchemaTable
        {
            get { return _schemaTable; }
            set
            {
                try
                {
                    ((ucAlravioFunctions)panelSQLUpsertAlravioFunctions.Controls[0]).RefreshSchemaNode(value == null ? null : value.ToArray());
                    ((ucAlravioFunctions)panelSQLDeleteAlravioFunctions.Controls[0]).RefreshSchemaNode(value == null ? null : value.ToArray());
                    ((ucAlravioFunctions)panelHTTPUpsertAlravioFunctions.Controls[0]).RefreshSchemaNode(value == null ? null : value.ToArray());
                    ((ucAlravioFunctions)panelHTTPDeleteAlravioFunctions.Controls[0]).RefreshSchemaNode(value == null ? null : value.ToArray());
                }
                catch { }
                if (_schemaTable != value)
                {
                    _schemaTable = value;
                    OnSchemaChanged?.Invoke();
                }
            }
        }
        /// <summary>
        /// Sample rows handed to the preview dialog along with the schema.
        /// </summary>
        public DataTable SourceTable { get; set; }

        /// <summary>
        /// Comma-separated key column names. Builders receive the value split on ',' with no
        /// trimming, so "Id, Code" becomes "Id" and " Code". Every assignment, even an unchanged
        /// value, pushes the columns to the child controls again.
        /// </summary>
        public string UpsertColumns
        {
            get { return _upsertColumns; }
            set
            {
                _upsertColumns = value;
                RefreshUpsertColumns();
            }
        }
        /// <summary>
        /// Controls whether delete scripts are generated, and feeds the delete preconditions in the
        /// link handlers.
        /// </summary>
        public bool PropagateDelete { get; set; }


        /// <summary>
        /// The custom scripts panel is shown for any target after SQL (index &gt; 0). The
        /// script-for engine combo resets to its first entry for SQL and HTTP. SQL forces high
        /// performance on; HTTP and Drive force it off. Those writes run
        /// checkBoxHighPerformance_CheckedChanged, and the Checked guards stop the two handlers
        /// from looping. For example, unchecking the box while on SQL moves the combo to HTTP, and
        /// this handler then finds the box already unchecked and stops.
        /// </summary>
        private void comboBoxTargetSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                panelCustomScripts.Visible = comboBoxTargetSystem.SelectedIndex > 0;
                if (!(comboBoxTargetSystem.SelectedIndex > 1))
                    comboBoxScriptFor.SelectedIndex = 0;
                comboBoxTargetObject.Items.Clear();
                checkBoxHighPerformance.Enabled = true;
                if (comboBoxTargetSystem.SelectedIndex == 0) //SQL
                {
                    if (!checkBoxHighPerformance.Checked)
                        checkBoxHighPerformance.Checked = true;
                }
                else if (comboBoxTargetSystem.SelectedIndex == 1)//HTTP
                {
                    if (checkBoxHighPerformance.Checked)
                        checkBoxHighPerformance.Checked = false;
                }
                else if (comboBoxTargetSystem.SelectedIndex == 2)//Drive
                {
                    if (checkBoxHighPerformance.Checked)
                        checkBoxHighPerformance.Checked = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the target object list by running the builder's table-list query against the
        /// resolved connection. Each row's first column is wrapped in the builder's object marks. A
        /// second column, when present, is added after a dot. For example, with marks [ and ], a
        /// row (dbo, Orders) becomes [dbo].[Orders]. Columns after the second are not used.
        /// </summary>
        private void comboBoxTargetObject_DropDown(object sender, EventArgs e)
        {
            try
            {
                if (_connection.ConnectionString.Trim().Length == 0)
                {
                    MessageBox.Show(this, "Please enter a connection string before selecting a target object.", "Warning");
                    return;
                }

                ScriptBuilder.SourceSystemType targetType = ScriptBuilder.SqlBuilderManager.GuessSystemFromConnection(_syncStore.ResolveConnectionString(_connection.ConnectionString));
                ScriptBuilder.IScriptBuilder regen = new ScriptBuilder.SqlBuilderManager(targetType, SchemaTable, UpsertColumns?.Split(',').ToArray()).ScriptBuilder;
                if (regen != null)
                {
                    // The wait cursor is set only once a builder exists. The finally block
                    // restores the default cursor on every path, the early return included.
                    Cursor.Current = Cursors.WaitCursor;
                    string query = regen.SQL_GET_TABLE_LIST;
                    var dt = DBUtility.GetDataTableFromSQL(_syncStore.ResolveConnectionString(_connection.ConnectionString), query);
                    foreach (DataRow row in dt.Rows)
                    {
                        string item = regen.OBJECT_MARK_LEFT + row[0].ToString() + regen.OBJECT_MARK_RIGHT;
                        if (row.ItemArray.Length > 1)
                            item += "." + regen.OBJECT_MARK_LEFT + row[1].ToString() + regen.OBJECT_MARK_RIGHT;
                        comboBoxTargetObject.Items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shared by the upsert and delete generate links; a sender Name containing "delete" in any
        /// case selects the delete path. Checks run in order: schema present, target object
        /// entered, and for delete both key columns and PropagateDelete. Last, the user must
        /// confirm before non-empty script text is overwritten.
        /// </summary>
        private void linkLabelGenerateScript_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File  or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }
                if (comboBoxTargetObject.Text.Trim().Length == 0)
                {
                    MessageBox.Show(this, "Please specify a target object.", "Warning");
                    return;
                }
                // UpsertColumns is trimmed here, so a null value throws, and the catch shows that
                // as an error message.
                if (((LinkLabel)sender).Name.ToLower().Contains("delete") && (UpsertColumns.Trim().Length == 0 || !PropagateDelete))
                {
                    MessageBox.Show(this, "Please specify Upsert columns and check the Propagate Delete options (Replication Settings tab) before generating the Delete script.", "Warning");
                    return;
                }
                if ((!((LinkLabel)sender).Name.ToLower().Contains("delete") && richTextBoxUpsertScript.Text.Trim().Length > 0)
                    || (((LinkLabel)sender).Name.ToLower().Contains("delete") && richTextBoxDeleteScript.Text.Trim().Length > 0))
                {
                    if (MessageBox.Show(this, "You are about to replace the existing content. Proceed?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }
                ScriptBuilder.SourceSystemType targetType = ScriptBuilder.SqlBuilderManager.GuessSystemFromConnection(_syncStore.ResolveConnectionString(_connection.ConnectionString));
                // When the connection does not reveal an engine, the script-for combo chooses it:
                // 0 is SQL Server, 1 MySQL, 2 Oracle. Any other selected index leaves the type as
                // Generic. If the manager then yields no builder, nothing is generated.
                if (targetType == ScriptBuilder.SourceSystemType.Generic)
                {
                    if (comboBoxScriptFor.SelectedIndex == -1)
                    {
                        MessageBox.Show(this, "Select a database engine type before continuing", "Information");
                        return;
                    }
                    if (comboBoxScriptFor.SelectedIndex == 0)
                        targetType = ScriptBuilder.SourceSystemType.SQLServer;
                    else if (comboBoxScriptFor.SelectedIndex == 1)
                        targetType = ScriptBuilder.SourceSystemType.MySQL;
                    else if (comboBoxScriptFor.SelectedIndex == 2)
                        targetType = ScriptBuilder.SourceSystemType.Oracle;
                }
                ScriptBuilder.IScriptBuilder regen = new ScriptBuilder.SqlBuilderManager(targetType, SchemaTable, UpsertColumns?.Split(',').ToArray()).ScriptBuilder;
                if (regen != null)
                {
                    if (((LinkLabel)sender).Name.ToLower().Contains("delete"))
                        RegenerateDeleteScriptIfRequired(regen);
                    else
                        RegenerateUpsertScript(regen);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        /// <summary>
        /// Split2 receives '.' and the first characters of the builder's left and right object
        /// marks, with '[' and ']' used when the builder has none. Two tokens map to database and
        /// table; three map to schema, database and table. Any other count sends the full combo
        /// text as the table, with empty schema and database.
        /// </summary>
        private void RegenerateUpsertScript(ScriptBuilder.IScriptBuilder builder)
        {
            string schema = "";
            string database = "";
            string table = comboBoxTargetObject.Text;
            var tokens = comboBoxTargetObject.Text.Split2('.', (builder.OBJECT_MARK_LEFT ?? "[")[0], (builder.OBJECT_MARK_RIGHT ?? "]")[0]);
            if (tokens.Length == 2)
            {
                database = tokens[0];
                table = tokens[1];
            }
            else if (tokens.Length == 3)
            {
                schema = tokens[0];
                database = tokens[1];
                table = tokens[2];
            }
            richTextBoxUpsertScript.Text = builder.BuildUpsertCommand(schema, database, table);
        }
        /// <summary>
        /// Uses the same token mapping as RegenerateUpsertScript but writes the delete editor. It
        /// does nothing unless PropagateDelete is set, which the caller also checks before calling.
        /// </summary>
        private void RegenerateDeleteScriptIfRequired(ScriptBuilder.IScriptBuilder builder)
        {
            if (PropagateDelete)
            {
                string schema = "";
                string database = "";
                string table = comboBoxTargetObject.Text;
                var tokens = comboBoxTargetObject.Text.Split2('.', (builder.OBJECT_MARK_LEFT ?? "[")[0], (builder.OBJECT_MARK_RIGHT ?? "]")[0]);
                if (tokens.Length == 2)
                {
                    database = tokens[0];
                    table = tokens[1];
                }
                else if (tokens.Length == 3)
                {
                    schema = tokens[0];
                    database = tokens[1];
                    table = tokens[2];
                }
                richTextBoxDeleteScript.Text = builder.BuildDeleteCommand(schema, database, table);
            }
        }



        /// <summary>
        /// Serves both preview links and picks the delete path by the sender's name. It requires a
        /// schema, the delete prerequisites and non-empty script text. The builder is only checked
        /// for null; the script itself comes from the editor. There is no script-for fallback here,
        /// so the builder is based only on the engine detected from the connection.
        /// </summary>
        private void linkLabelPreviewUpsert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }
                if (((LinkLabel)sender).Name.ToLower().Contains("delete") && (UpsertColumns.Trim().Length == 0 || !PropagateDelete))
                {
                    MessageBox.Show(this, "Please specify Upsert columns and check the Propagate Delete options (Replication Settings tab) before generating the Delete script.", "Warning");
                    return;
                }
                if ((!((LinkLabel)sender).Name.ToLower().Contains("delete") && richTextBoxUpsertScript.Text.Trim().Length == 0)
                    || (((LinkLabel)sender).Name.ToLower().Contains("delete") && richTextBoxDeleteScript.Text.Trim().Length == 0))
                {
                    MessageBox.Show(this, "Please enter or generate a SQL script before proceeding.", "Warning");
                    return;
                }
                ScriptBuilder.SourceSystemType targetType = ScriptBuilder.SqlBuilderManager.GuessSystemFromConnection(_syncStore.ResolveConnectionString(_connection.ConnectionString));
                ScriptBuilder.IScriptBuilder regen = new ScriptBuilder.SqlBuilderManager(targetType, SchemaTable, UpsertColumns?.Split(',').ToArray()).ScriptBuilder;
                if (regen != null)
                {
                    string script = "";
                    if (((LinkLabel)sender).Name.ToLower().Contains("delete"))
                        script = richTextBoxDeleteScript.Text;
                    else
                        script = richTextBoxUpsertScript.Text;
                    if (String.IsNullOrEmpty(script.Trim()))
                    {
                        MessageBox.Show(this, "Please specify a script before continuing", "Information");
                        return;
                    }
                    // The target object goes through ResolveTargetObject here, while the DDL
                    // dialog receives the raw combo text.
                    var frm = new FormPreviewExecute(_syncStore.ResolveConnectionString(_connection.ConnectionString),
                                                ResolveTargetObject(comboBoxTargetObject.Text),
                                                SchemaTable,
                                                UpsertColumns,
                                                script,
                                                SourceTable);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }


        /// <summary>
        /// Throws an Exception with a user-facing message at the first problem found. An empty
        /// connection string is accepted only when no-target selection is allowed and the picker
        /// type is None. A DB connection with the SQL target system needs a target object.
        /// Messaging and BigData hand validation to the upsert and delete controls, and Drive hands
        /// it to the drive control. Other types get no further checks here.
        /// </summary>
        public void ValidateSettings()
        {

            if (AllowNoTargetSelection && _connection.SelectedConnectionType == ConnectionTypes.None)
            {
            }
            else
            {
                if (_connection.ConnectionString.Trim().Length == 0)
                    throw new Exception("Please select a connection to the target system");
            }
            if (_connection.SelectedConnectionType == ConnectionTypes.DB && comboBoxTargetSystem.SelectedIndex == 0)
            {
                if (comboBoxTargetObject.Text.Trim().Length == 0)
                    throw new Exception("Please enter or select a target object/table");
            }

            if (_connection.SelectedConnectionType == ConnectionTypes.Messaging || _connection.SelectedConnectionType == ConnectionTypes.BigData)
            {
                if (CurrentTargetUpsertControl != null)
                    ICurrentTargetUpsertControl.ValidateSettings();
                if (CurrentTargetDeleteControl != null)
                    ICurrentTargetDeleteControl.ValidateSettings();
            }
            else if (_connection.SelectedConnectionType == ConnectionTypes.Drive)
            {
                if (CurrentDriveControl != null)
                    ICurrentDriveControl.ValidateSettings();
            }
        }

        /// <summary>
        /// Opens the DDL builder after checking the connection, the target object and the schema,
        /// in that order. With no job writer, a new GUID and an empty job key are passed instead.
        /// </summary>
        private void buttonDDLScript_Click(object sender, EventArgs e)
        {
            try
            {
                if (_connection.ConnectionString.Trim().Length == 0)
                {
                    MessageBox.Show(this, "Please enter a connection string before viewing the DDL script.", "Warning");
                    return;
                }
                if (comboBoxTargetObject.Text.Trim().Length == 0)
                {
                    MessageBox.Show(this, "Please enter/select a target table before viewing the DDL script.", "Warning");
                    return;
                }
                if (SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }
                FormBuildDDL frm = new FormBuildDDL(_syncStore.ResolveConnectionString(_connection.ConnectionString),
                                                comboBoxTargetObject.Text,
                                                SchemaTable,
                                                UpsertColumns,
                                                _jobWriter == null ? Guid.NewGuid().ToString() : _jobWriter.Guid,
                                                _jobWriter == null ? "" : _jobWriter.JobKey);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Keeps the checkbox and the target-system combo in step: checking it moves HTTP to SQL,
        /// and unchecking it moves SQL to HTTP. Drive (index 2) is left unchanged either way. The
        /// schema drifting combo and the date-field checkbox are enabled only while the box is
        /// checked.
        /// </summary>
        private void checkBoxHighPerformance_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxHighPerformance.Checked)
            {
                if (comboBoxTargetSystem.SelectedIndex == 1) //HTTP
                    comboBoxTargetSystem.SelectedIndex = 0;
            }
            else
            {
                if (comboBoxTargetSystem.SelectedIndex == 0) //SQL
                    comboBoxTargetSystem.SelectedIndex = 1;
            }
            comboBoxSchemaDrifting.Enabled = checkBoxHighPerformance.Checked;
            checkBoxAutoAddTackingDateFields.Enabled = checkBoxHighPerformance.Checked;
        }

        /// <summary>
        /// Builds a document from the schema in a dialog. On OK it inserts the document into the
        /// SQL upsert script editor, not the HTTP upsert body, replacing any selected text.
        /// </summary>
        private void linkLabelInsertJson_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }

                FormBuildDocument frm = new FormBuildDocument(SchemaTable);
                frm.ShowDialog(this);
                if (frm.DialogResult == DialogResult.OK)
                {
                    richTextBoxUpsertScript.SelectedText = frm.Document;
                    richTextBoxUpsertScript.SelectionStart += richTextBoxUpsertScript.SelectionLength;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        private void panelCustomScripts_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Same document dialog, but on OK the result goes into the HTTP delete body editor at its
        /// caret or selection.
        /// </summary>
        private void linkLabelGenerateDeleteHttpPayload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }
                FormBuildDocument frm = new FormBuildDocument(SchemaTable);
                frm.ShowDialog(this);
                if (frm.DialogResult == DialogResult.OK)
                {
                    richTextBoxDeleteBody.SelectedText = frm.Document;
                    richTextBoxDeleteBody.SelectionStart += richTextBoxDeleteBody.SelectionLength;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }
    }
}
