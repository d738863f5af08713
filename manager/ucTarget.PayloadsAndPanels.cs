/*
 * Handles the payload and panel side of a target-settings user control. One link handler builds an
 * HTTP payload from SchemaTable in a dialog and inserts it into the upsert body. Two preview
 * handlers check the schema, the upsert columns, the Propagate Delete option and the body text,
 * then open FormPreviewExecute with the connection string resolved through _syncStore.
 * UpdateUIOptions shows or hides the DB, HTTP, messaging, big data and drive panels according to
 * _connection.SelectedConnectionType. Setting RawMessagePassthrough reruns that refresh with
 * forceRefresh set.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.DataSync.Targets;
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
        /// <summary>
        /// Needs an inferred SchemaTable first, because FormBuildDocument builds the document from
        /// its columns; cancelling the dialog leaves the upsert body unchanged.
        /// </summary>
        private void linkLabelGenerateHttpPayload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }

                FormBuildDocument dlg = new FormBuildDocument(SchemaTable);
                dlg.ShowDialog(this);

                if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Setting SelectedText replaces the current selection, or inserts at the caret
                    // when nothing is selected, so the generated document lands where the user was
                    // editing rather than overwriting the whole body.
                    this.richTextBoxUpsertBody.SelectedText = dlg.Document;
                    richTextBoxUpsertBody.SelectionStart += richTextBoxUpsertBody.SelectionLength;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, "Error");
            }
        }

        /// <summary>
        /// Chooses delete or upsert mode by whether the clicked link's Name contains "delete",
        /// ignoring case, so one handler can serve both links; every check below repeats that test
        /// on the sender.
        /// </summary>
        private void linkLabelPreviewHttpUpsert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }
                // A delete preview needs key columns and Propagate Delete turned on; for example,
                // UpsertColumns "Id" with PropagateDelete false stops here with a warning.
                if (((LinkLabel)sender).Name.ToLower().Contains("delete") && (this.UpsertColumns.Trim().Length == 0 || this.PropagateDelete == false))
                {
                    MessageBox.Show(this, "Please specify Upsert columns and check the Propagate Delete options (Replication Settings tab) before generating the Delete script.", "Warning");
                    return;
                }
                // Only the body for the chosen mode must be non-empty; an empty delete body does
                // not block an upsert preview.
                if ((!((LinkLabel)sender).Name.ToLower().Contains("delete") && this.richTextBoxUpsertBody.Text.Trim().Length == 0)
                    || (((LinkLabel)sender).Name.ToLower().Contains("delete") && this.richTextBoxDeleteBody.Text.Trim().Length == 0 )
                    )
                {
                    MessageBox.Show(this, "Please enter or generate a JSON/XML payload before proceeding.", "Warning");
                    return;
                }

              

                string script = null;
                if (((LinkLabel)sender).Name.ToLower().Contains("delete"))
                    script = this.richTextBoxDeleteBody.Text;
                else
                    script = this.richTextBoxUpsertBody.Text;

                if (string.IsNullOrEmpty(script.Trim()))
                {
                    MessageBox.Show(this, "Please specify a script before continuing", "Information");
                    return;
                }

                // The target object name goes through ResolveTargetObject instead of being passed
                // as typed, and the dialog runs modally against the resolved connection string.
                var exec = new FormPreviewExecute(_syncStore.ResolveConnectionString(_connection.ConnectionString), ResolveTargetObject(this.comboBoxTargetObject.Text), this.SchemaTable, this.UpsertColumns,
                    script, this.SourceTable);
                exec.ShowDialog(this);

            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, "Error");
            }
        }
        /// <summary>
        /// Differs from the upsert preview in three ways: an empty body is allowed when the
        /// matching options use the GET verb, a preview only opens when a script builder exists for
        /// the guessed system, and the raw combo text is passed as the target object.
        /// </summary>
        private void linkLabelPreviewHttpDelete_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (SchemaTable == null)
                {
                    MessageBox.Show(this, "Please select a Source Sync File or refresh the Data Source so that the target schema can be inferred.", "Warning");
                    return;
                }
                if (((LinkLabel)sender).Name.ToLower().Contains("delete") && (this.UpsertColumns.Trim().Length == 0 || this.PropagateDelete == false))
                {
                    MessageBox.Show(this, "Please specify Upsert columns and check the Propagate Delete options (Replication Settings tab) before generating the Delete script.", "Warning");
                    return;
                }
                // Options that are not HttpOptions make the cast throw, and the catch block shows
                // that as an error. For example, a delete link with an empty delete body and
                // OptionsDelete.HTTPVerb "GET" passes this check, but the empty-script test
                // further down still stops it.
                if (
                    (!((LinkLabel)sender).Name.ToLower().Contains("delete") && this.richTextBoxUpsertBody.Text.Trim().Length == 0 &&
                    (OptionsUpsert!=null && ((HttpOptions)OptionsUpsert).HTTPVerb!="GET")) ||
                        (((LinkLabel)sender).Name.ToLower().Contains("delete") && this.richTextBoxDeleteBody.Text.Trim().Length == 0 &&
                        (OptionsDelete!=null && ((HttpOptions)OptionsDelete).HTTPVerb!="GET")
                   )
                )
                {
                    MessageBox.Show(this, "Please enter or generate an HTTP Payload before proceeding.", "Warning");
                    return;
                }

                SourceSystemType type = SqlBuilderManager.GuessSystemFromConnection(_syncStore.ResolveConnectionString(_connection.ConnectionString));
                // Splitting "Id,Code" gives ["Id","Code"]; entries are not trimmed, so "Id, Code"
                // yields " Code". When no builder exists for the detected system, the handler ends
                // without any message.
                var builder = new SqlBuilderManager(type, this.SchemaTable, this.UpsertColumns.Split(',').ToArray()).ScriptBuilder;

                if (builder != null)
                {
                    string script = "";
                    if (((LinkLabel)sender).Name.ToLower().Contains("delete"))
                        script = this.richTextBoxDeleteBody.Text;
                    else
                        script = this.richTextBoxUpsertBody.Text;

                    if (string.IsNullOrEmpty(script.Trim()))
                    {
                        MessageBox.Show(this, "Please specify an HTTP body before continuing", "Information");
                        return;
                    }

                    var exec = new FormPreviewExecute(_syncStore.ResolveConnectionString(_connection.ConnectionString), this.comboBoxTargetObject.Text, this.SchemaTable, this.UpsertColumns,
                        script,this.SourceTable);
                    exec.ShowDialog(this);

                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, "Error");
            }
        }
        public object SelectedConnection { get; set; }
        public string SelectedConnectionKey { get; set; }
        /// <summary>
        /// Any exception inside is swallowed, which can leave some panels updated and others not,
        /// with no message to the user. forceRefresh is only passed on to SetTargetOptions.
        /// </summary>
        public void UpdateUIOptions(bool forceRefresh = false)
        {
            try
            {
                //re hide all the containers;
                
                this.labelScriptingEngine.Visible = false;
                this.comboBoxScriptFor.Visible = false;

                // With no connection type selected, exactly one of these two panels shows,
                // depending on AllowNoTargetSelection.
                this.panelNoTarget.Visible = AllowNoTargetSelection && _connection.SelectedConnectionType == ConnectionTypes.None;
                this.panelSelectTargetSystem.Visible = !AllowNoTargetSelection && _connection.SelectedConnectionType == ConnectionTypes.None;
                this.tabControlDB.Visible = _connection.SelectedConnectionType == ConnectionTypes.DB;
                this.panelTargetDBOptions.Visible = _connection.SelectedConnectionType == ConnectionTypes.DB;
                this.labelScriptingEngine.Visible = _connection.SelectedConnectionType == ConnectionTypes.DB;
                this.panelTargetSettings.Visible = _connection.SelectedConnectionType == ConnectionTypes.DB || _connection.SelectedConnectionType == ConnectionTypes.HTTP
                    || _connection.SelectedConnectionType == ConnectionTypes.BigData
                    || _connection.SelectedConnectionType == ConnectionTypes.Messaging;
                // This first pass makes the HTTP tabs visible for every type except Drive, DB and
                // BigData; the branches below then narrow it, for example hiding them again for
                // None.
                this.tabControlHttp.Visible = (_connection.SelectedConnectionType != ConnectionTypes.Drive)
                    && (_connection.SelectedConnectionType != ConnectionTypes.DB) && _connection.SelectedConnectionType != ConnectionTypes.BigData;
                this.panelCustomScripts.Visible = _connection.SelectedConnectionType != ConnectionTypes.Drive;
                // The drive control is created lazily, so it may not exist yet; when it does, its
                // visibility and connection string are refreshed on every call.
                if (CurrentDriveControl != null)
                {
                    CurrentDriveControl.Visible = _connection.SelectedConnectionType == ConnectionTypes.Drive;
                    ICurrentDriveControl.ConnectionString = this.ConnectionString;
                }

                if (_connection.SelectedConnectionType == ConnectionTypes.DB)
                {
                    this.tabControlDB.BringToFront(); //Target sql server connection - need to bring to front the target to SQLBulkCopy that is the fast settings... unless custom script is set?

                    SourceSystemType type = ZALBEFEN.DataSync.ScriptBuilder.SqlBuilderManager.GuessSystemFromConnection(_syncStore.ResolveConnectionString(_connection.ConnectionString));
                    // Index 0 selects SqlBulkCopy and index 1 a generated SQL statement, both for
                    // SQL Server only; every other detected system gets index 2.
                    if (type == SourceSystemType.SQLServer)
                    {
                        if (this.checkBoxHighPerformance.Checked)
                            this.comboBoxTargetSystem.SelectedIndex = 0; //SqlBulkCopy by default (fast)
                        else
                            this.comboBoxTargetSystem.SelectedIndex = 1; //Generated SQL Statement.... (slow)
                    }
                    else
                    {
                        this.comboBoxTargetSystem.SelectedIndex = 2;
                    }

                    // Custom scripts are hidden only on the bulk copy path, for example SQL Server
                    // with high performance checked, which gives index 0.
                    this.panelCustomScripts.Visible = comboBoxTargetSystem.SelectedIndex > 0;
                    this.panelTargetDBOptions.SendToBack(); //send it to back as we only show options fist
                    // The scripting-engine picker appears only when detection falls back to
                    // Generic, so the user can choose the dialect.
                    this.labelScriptingEngine.Visible = this.comboBoxScriptFor.Visible = type == SourceSystemType.Generic; //base - need to guess

                    //in this case, we want to validate DDL statements - tell user if Create Table / Alter statements / replication can happen!
                    if (SchemaTable != null)
                    {
                        // A null UpsertColumns passes a null key array instead of throwing on
                        // Split; the DDL button is enabled only when a builder exists for this
                        // system and schema.
                        var builder = new SqlBuilderManager(type, this.SchemaTable, this.UpsertColumns == null ? null : this.UpsertColumns.Split(',').ToArray()).ScriptBuilder;
                        if (builder == null)
                            this.buttonDDLScript.Enabled = false;
                        else
                            this.buttonDDLScript.Enabled = true;
                    }
                }
                else if (_connection.SelectedConnectionType == ConnectionTypes.HTTP)
                {
                    // Passthrough mode sends raw messages, so the payload editing tabs are hidden.
                    this.tabControlHttp.Visible = !this.RawMessagePassthrough;
                   
                    SetTargetOptions(forceRefresh);
               }
                else if (_connection.SelectedConnectionType == ConnectionTypes.Messaging)
                {
                    this.tabControlHttp.Visible = !this.RawMessagePassthrough;
                    // Messaging and BigData only load target options once a connection string
                    // exists, while HTTP loads them unconditionally.
                    if (!string.IsNullOrEmpty(_connection.ConnectionString))
                    {
                       SetTargetOptions(forceRefresh);
                     
                    }
                }
                else if (_connection.SelectedConnectionType == ConnectionTypes.BigData)
                {
                    if (!string.IsNullOrEmpty(_connection.ConnectionString))
                    {
                        SetTargetOptions(forceRefresh);
                    }
                   
                }
                else if (_connection.SelectedConnectionType == ConnectionTypes.Drive)
                {
                    //DRIVE! Add the control dynamically if it doesn;t exist yet...
                    if (CurrentDriveControl == null)
                    {
                        // Created once and wired to the sync store and this container before it is
                        // added and docked; later calls only toggle its visibility.
                        CurrentDriveControl = TelroVan.Controls.Target.TargetControlManager.GetControl("drive");
                        ICurrentDriveControl.SyncStore = this._syncStore;
                        ICurrentDriveControl.TargetContainer = this;
                        panelTargetContainer.Controls.Add(CurrentDriveControl);
                        CurrentDriveControl.Dock = DockStyle.Fill;
                    }

                    CurrentDriveControl.Visible = true;

                }
                else
                {
                    // Reached for None and any type not handled above, and hides every
                    // target-specific panel.
                    this.labelScriptingEngine.Visible = this.comboBoxScriptFor.Visible = false;
                    this.panelTargetDBOptions.Visible = false;
                    this.tabControlDB.Visible = false;
                    this.tabControlHttp.Visible = false;
                    this.panelCustomScripts.Visible = false;
                }

            }
            catch
            {

            }
        }

        #region Big Data Targets

        /// <summary>
        /// Requires both a selected connection and the BigData type; with a null SelectedConnection
        /// it is false whatever ConnectionType holds.
        /// </summary>
        public Boolean IsBigDataTarget { get { return this.SelectedConnection != null && ConnectionType == ConnectionTypes.BigData; } }

        #endregion

        public bool RawMessagePassthrough
        {
            get { return _rawMessagePassthrough; }
            // Every assignment triggers a full forced UI refresh, even when the value has not
            // changed, so the HTTP tab visibility and target options follow the new mode at once.
            set
            {
                _rawMessagePassthrough = value;
                UpdateUIOptions(true);
            }
        }
    }


}
