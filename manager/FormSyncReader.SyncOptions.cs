/*
 * Backs the options side of the sync reader dialog, keeping the upsert columns, timestamp column,
 * delete propagation, cron schedule and Top N controls consistent with each other and copying the
 * upsert and delete choices into the active source control and into `_target`. The active source
 * is found by matching the connection type's enum name against the `InternalName` of the controls
 * in `panelSourceControls`, and most handlers go through `SelectedSourceSystem` to reach it. A
 * preview fetches rows into `SourceTable` and clears `PipelineTable`; moving to tab index 5 later
 * hands that data, or the pipeline output, to `_target` together with a schema. Moving between
 * tabs saves and restores the `_last*` fields so that user values survive a trip back to the
 * connection tab, while CDC replication sources overwrite those values from their CDC settings. OK
 * runs `ValidateSettings` and then saves the reader, plus the writer in direct mode, through
 * `_syncStore.SaveJob`.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using ZALBEFEN.DataSync;
using System.Runtime.Serialization.Json;
using Quartz;
using ZALBEFEN.Utilities.Data;
using TelroVan.UI.Job.Support;
using TelroVan.UI.Controls.Job.Source;
using DZOpenAPIControls;
using System.Net.Http;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Sources.Engines.CDC;

namespace TelroVan
{
    public partial class FormSyncReader : Form
    {

        /// <summary>
        /// The upsert panel is enabled only for the first strategy in the list (index 0); choosing
        /// any other strategy disables it.
        /// </summary>
        private void comboBoxStrategy_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                panelUpsert.Enabled = comboBoxStrategy    .SelectedIndex == 0;

            }
            catch
            {

            }
        }

        private void textBoxUpsert_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Delete propagation is offered only when the strategy text is "full" or "cdc"
                // (any case) and the upsert text is not blank; for example "Full" with "Id"
                // enables it, while "Full" with "  " disables it.
                checkBoxPropagateDelete.Enabled = (comboBoxStrategy.Text.ToLower() == "full" || comboBoxStrategy.Text.ToLower() == "cdc") && textBoxUpsert.Text.Trim().Length > 0;

                // The same comma-separated upsert text goes to the target and to the active source
                // control, each only if it exists.
                if (_target != null)
                    _target.UpsertColumns = textBoxUpsert.Text;
                if(SelectedSourceSystem!= null)
                SelectedSourceSystem .UpsertColumns = textBoxUpsert.Text;

                // For a new job the value is kept as a snapshot that
                // `tabControl1_SelectedIndexChanged` restores when tab 1 is shown again; when
                // updating, no snapshot is taken.
                if (!_isUpdate)
                {
                    _lastUpsertVal = textBoxUpsert.Text;
                }
                UpdateStrategyInfo();
            }
            catch  { }
        }

        private void DataGridViewPreview_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                // Cancelling the event stops the grid from raising its own error dialog for cell
                // values it cannot display.
                e.Cancel = true;
                
            }
            catch
            {

                
            }
        }

        /// <summary>
        /// Shows a description of the cron text in `labelCron`. An exact match in `cronValue` shows
        /// the `cronDescription` entry at the same index, so the two arrays must stay aligned.
        /// Otherwise "manual" in any case shows "on demand", text the Quartz `CronExpression`
        /// rejects shows "invalid cron schedule", and any other valid expression shows "custom". An
        /// exception also shows "invalid cron schedule".
        /// </summary>
        private void RefreshCronDescription()
        {
            try
            {
                var index = System.Array.IndexOf(cronValue, comboBoxCron.Text);
                if (index > -1)
                {
                    this.labelCron.Text = cronDescription[index];
                }
                else
                {
                    if (comboBoxCron.Text.ToLower() == "manual")
                    {
                        this.labelCron.Text = "on demand";
                    }
                    else if (!CronExpression.IsValidExpression(comboBoxCron.Text))
                    {
                        this.labelCron.Text = "invalid cron schedule";
                    }
                    else
                    {
                        this.labelCron.Text = "custom";
                    }

                }
            }
            catch
            {
                this.labelCron.Text = "invalid cron schedule";
            }
        }

        private void comboBoxCron_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshCronDescription();
        }

        /// <summary>
        /// Refreshing on key up keeps the label in step with free typing, not only with picks from
        /// the list.
        /// </summary>
        private void comboBoxCron_KeyUp(object sender, KeyEventArgs e)
        {
            this.RefreshCronDescription();
        }

        /// <summary>
        /// Throws at the first failing rule with a message meant for the user, which
        /// `buttonOK_Click` shows. The checks run in this order: job name, connection string,
        /// source control settings, cron text, sync folder, name uniqueness, and then the target in
        /// direct mode.
        /// </summary>
        private void ValidateSettings()
        {
            if (this.textBoxJobKey.Text.Trim().Length == 0) throw new Exception("Please enter a Job Name");

            // A job name containing any invalid file name character is rejected; for example
            // "daily/orders" fails on '/'.
            var invalid = System.IO.Path.GetInvalidFileNameChars();
            var jobKey = this.textBoxJobKey.Text;
            foreach (var c in jobKey) if (invalid.Contains(c)) throw new Exception("The Job Name is using invalid characters");


            if (this._connection.ConnectionString.Trim().Length == 0)
                throw new Exception("Please select a connection string");

            this.SelectedSourceSystem.ValidateSettings();

            if (this.comboBoxCron.Text.Trim().Length == 0) throw new Exception("Please enter a Cron schedule or choose Manual from the list");


            ucSyncFolder1.ValidateSettings(true); //if checked, folder destination must be setup

            // The comparison ignores case, so "Orders" clashes with an existing "orders". The
            // check is skipped when updating, because the job being edited is already in the
            // store, and a null `JobReaders` list passes.
            if (!this._isUpdate && this._syncStore.JobReaders?.FirstOrDefault(x => x.JobKey.ToLower() == this.textBoxJobKey.Text.ToLower()) != null)
                throw new Exception("The job name entered already exists; enter a unique name for this job");

            // The target is validated only in direct mode, because only then is a writer saved
            // along with the reader.
            if (DirectMode)
            {
                this._target.ValidateSettings();
            }
        }

        /// <summary>
        /// Validates, builds a `JobCreation` from `Job` (adding `JobWriter` in direct mode) and
        /// saves it, passing `_isUpdate` so the store can tell an edit from a new job. The dialog
        /// closes with OK only if every step succeeds; any exception is shown and the dialog stays
        /// open for correction.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.ValidateSettings();

                var jc = new JobCreation { JobReader = this.Job };

                if (DirectMode) jc.JobWriter = this.JobWriter;
                
                this._syncStore.SaveJob(jc, this._isUpdate);

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();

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

        private void linkLabelPreview_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.previewRefresh();
        }

        /// <summary>
        /// Fetches preview rows from the active source into the grid and into `SourceTable`. For DB
        /// connections a blank SQL command stops the preview. CDC replication sources run their own
        /// validation first, so if that throws, its message is shown instead of the generic one.
        /// </summary>
        private void previewRefresh()
        {
            try
            {
                if (this._connection.ConnectionString.Trim().Length == 0) throw new Exception("Please enter a connection string before running the SQL command");

                if (_connection.SelectedConnectionType == ConnectionTypes.DB && this.SelectedSourceSystem.SourceSQL.Trim().Length == 0)
                {
                    if (SelectedSourceSystem.IsCDCReplication)
                        SelectedSourceSystem.ValidateSettings();

                    throw new Exception("Please enter an SQL command first");
                }

                this.dataGridViewPreview.DataSource = null; //need this to force a refresh

                System.Data.DataTable dt = null;
                System.Data.DataTable schema = null;

                Cursor.Current = Cursors.WaitCursor;

                DataRow dynamicParameterRow = null;
                // Runs only when the source supports dynamic parameters and one is configured. Its
                // query runs against the resolved connection string. An empty result asks whether
                // to go on without a parameter row, and answering No ends the preview. Otherwise
                // the user picks one row in `FormSelectRow`, and cancelling that dialog ends the
                // preview.
                if (this.SelectedSourceSystem.SupportsDynamicParameters && this.DynamicParameter != null)
                {
                    var dtDynaPara = DBUtility.GetDataTableFromSQL(this._syncStore.ResolveConnectionString(DynamicParameter.connection), this.DynamicParameter.data, false, 60);
                    if (dtDynaPara.Rows.Count == 0)
                    {
                        if (MessageBox.Show(this, "No records were found from the Dynamic Parameter data souce. Proceed anyway?", "No Parameters", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                            return;
                    }
                    else
                    {
                        var f = new FormSelectRow(dtDynaPara);
                        f.ShowDialog(this);
                        if (f.DialogResult == System.Windows.Forms.DialogResult.Cancel) return;

                        dynamicParameterRow = f.SelectedRow;
                    }
                }

                // Set again because modal dialogs may have been shown since the cursor was last
                // changed.
                Cursor.Current = Cursors.WaitCursor;

                // `MaxCount` and the chosen parameter row, which is null when none was picked, are
                // passed to the source.
                dt = this.SelectedSourceSystem.GetPreviewData(this.MaxCount, dynamicParameterRow, this.DynamicParameter);
                schema = this.SelectedSourceSystem.GetDetailedSchema();

                this.dataGridViewPreview.DataSource = dt.ToSafeTableForDisplay(); //prevents dup name exceptions
                // The grid is hidden when the result has no columns.
                this.dataGridViewPreview.Visible = dt.Columns.Count > 0;

                //if using maxCount, only take it from preview view
                if (dt != null && this.SelectedSourceSystem.CanApplyMaxCount && this.MaxCount > 0 && dt.Rows.Count > this.MaxCount)
                    dt = dt.Rows.OfType<DataRow>().Take(this.MaxCount).CopyToDataTable();

                // `SourceTable` receives the trimmed rows; for example, with `MaxCount` 100 and
                // 250 rows returned, the first 100 are kept. Clearing `PipelineTable` marks the
                // pipeline output as stale, and the tab 5 handler uses that to offer rerunning the
                // pipeline.
                this.SourceTable = dt;
                this.PipelineTable = null; //reset the DataPipe output


            }
            catch (System.MissingFieldException ex)
            {
                // A missing field is treated as a warning, and a hint about empty payloads and the
                // Root Path is added below the base message.
                var m = ex.GetBaseException().Message;
                m += Environment.NewLine + Environment.NewLine;
                m += "This warning may happen if the source system/endpoint returned a document without the usual/expected payload or when 0 records were found but a payload was returned nonetheless. ";
                m += "If you are using a column transformation and are expecting data, make sure your Root Path is set correctly.";

                MessageBox.Show(this, m, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
            }
            catch (Exception ex)
            {
                // Other failures show the innermost exception's message.
                MessageBox.Show(this, ex.GetBaseException().Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        private void linkLabelPickColumns_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.PickColumns(this.textBoxUpsert);
        }

        /// <summary>
        /// Resolves the control that serves the current connection type. It returns null when there
        /// is no connection or the type is None. Otherwise the enum name is compared, ignoring
        /// case, with each child's `InternalName`; for example `ConnectionTypes.DB` gives "DB",
        /// which matches "db". Every child is cast to `ISourceControl`, so the panel must hold only
        /// such controls.
        /// </summary>
        internal System.Windows.Forms.Control SelectedSourceControl
        {
            get
            {
                if (this._connection == null || _connection.SelectedConnectionType == ConnectionTypes.None)
                {
                    return null;
                }
                else
                {
                    var label = Enum.GetName(typeof(ConnectionTypes), _connection.SelectedConnectionType);
                    foreach (var ctrl in this.panelSourceControls.Controls)
                    {
                        if (((ISourceControl)ctrl).InternalName.ToLower() == label.ToLower())
                        { 
                            return (System.Windows.Forms.Control) ctrl;
                        }
                    }

                    return null;
                }
            }

            // Hides every child that does not match the current type. The assigned control is
            // added only when no matching child exists yet, so the first control added for a type
            // is reused and later assignments for that type are ignored. The matching control is
            // then shown, docked to fill and brought to the front.
            set
            {
                if (this._connection == null || _connection.SelectedConnectionType == ConnectionTypes.None)
                    return;

                System.Windows.Forms. Control existingCtrl = null;

                var label = Enum.GetName(typeof(ConnectionTypes), _connection.SelectedConnectionType);
                foreach (var ctrl in this.panelSourceControls.Controls)
                {
                    if (((ISourceControl)ctrl).InternalName.ToLower() == label.ToLower())
                    {
                        existingCtrl = (System.Windows.Forms.Control)ctrl;
                    }
                    else
                    {
                        ((System.Windows.Forms.Control)ctrl).Visible = false;
                    }
                }



                if (existingCtrl == null)
                {
                    this.panelSourceControls.Controls.Add(value);
                    existingCtrl = value;
                }

                existingCtrl.Visible = true;
                existingCtrl.Dock = DockStyle.Fill;
                existingCtrl.BringToFront();
            }
        }

        /// <summary>
        /// The same control seen as `ISourceControl`; it is null whenever `SelectedSourceControl`
        /// is null, and each read scans the panel again.
        /// </summary>
        internal ISourceControl SelectedSourceSystem {
            get
            {
                if (this.SelectedSourceControl == null) return null;

                return (ISourceControl)this.SelectedSourceControl;
               
            } 
            
        }

        /// <summary>
        /// Opens the column picker and writes the chosen columns into `textBox` as comma-separated
        /// text. It needs a connection, SQL for DB sources, and a non-null `SourceColumns`, which a
        /// preview provides. It returns the picker's result, or Cancel when there are no columns or
        /// an error occurs.
        /// </summary>
        private DialogResult PickColumns(TextBox textBox, string labelDescription = null, List<DataColumn> columnsToDisplay=null)
        {
            try
            {
                if (this._connection.ConnectionString.Trim().Length == 0) throw new Exception("Please select a connection before continuing");
                if (_connection.SelectedConnectionType == ConnectionTypes.DB && this.SelectedSourceSystem.SourceSQL.Trim().Length == 0) throw new Exception("Please enter an SQL command first");
                if (this.SelectedSourceSystem.SourceColumns == null) throw new Exception("Please execute the Preview operation first");


                var dt = new System.Data.DataTable();

                // With an empty source column list and no explicit columns, a preview fetch runs
                // first. Because the count is read again from `SourceColumns` afterwards, the
                // picker opens only if that fetch fills the list.
                if (this.SelectedSourceSystem.SourceColumns.Count == 0 && columnsToDisplay == null)
                {
                    //auto run
                    Cursor.Current = Cursors.WaitCursor;
                    dt = this.SelectedSourceSystem.GetPreviewData(this.MaxCount);
                    Cursor.Current = Cursors.Default;
                }

                if (((columnsToDisplay ?? this.SelectedSourceSystem.SourceColumns).Count) > 0)
                {
                    var f = new FormPickColumns( columnsToDisplay ?? this.SelectedSourceSystem.SourceColumns);
                    // The current text is split on commas to preselect columns; for example
                    // "Id,Code" preselects Id and Code. On OK the selection is joined back with
                    // commas and no spaces.
                    f.SelectedColumns = textBox.Text.Split(new char[] { ',' });

                    if (!string.IsNullOrEmpty(labelDescription)) f.labelInfo.Text = labelDescription;

                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        textBox.Text = string.Join(",", f.SelectedColumns);
                    }

                    return f.DialogResult;
                }
                else
                    return DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
                return DialogResult.Cancel;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The current text in the box, if not blank, is used as the dialog's starting directory;
        /// otherwise the default PGP path from settings is used, or an empty path when that setting
        /// is null. On OK the full path of the chosen file goes into the box.
        /// </summary>
        private void linkLabelPickEncFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (textBoxEncFile.Text.Trim().Length > 0)
                {
                    var dir = textBoxEncFile.Text;
                    this.openFileDialog1.InitialDirectory = dir;
                }
                else
                {
                    var settings = new DataZenSyncSettings();
                    this.openFileDialog1.InitialDirectory = settings.Settings.DefaultPGPPath ?? "";
                }

                if (this.openFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    textBoxEncFile.Text = this.openFileDialog1.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Fills the timestamp list only while it is empty, so a later preview does not refresh it
        /// unless something clears the items (the CDC branch of the tab handler does). It lists
        /// columns whose type name is DateTime, Int32, Int64 or Byte[] and skips upsert columns.
        /// For example, with Id (Int32), ModifiedOn (DateTime) and Name (String) and upsert "Id",
        /// only ModifiedOn is listed.
        /// </summary>
        private void comboBoxTimestamp_DropDown(object sender, EventArgs e)
        {
            try
            {
                var validDataType = new string[] { "datetime", "int32", "int64", "byte[]" };

                if (this.SelectedSourceSystem.SourceColumns == null || this.SelectedSourceSystem.SourceColumns.Count == 0)
                    MessageBox.Show(this, "Please run/preview the SQL command first", "Information", MessageBoxButtons.OK);
                else
                {
                    if (this.SelectedSourceSystem.SourceColumns.Count > 0 && this.comboBoxTimestamp.Items.Count == 0)
                    {
                        foreach (System.Data.DataColumn c in this.SelectedSourceSystem.SourceColumns)
                        {
                            if (this.textBoxUpsert.Text.ToLower().Split(new char[] { ',' }).Contains(c.ColumnName.ToLower()))
                                continue; //just in case the user selects a col name that is a Upsert field too (PK)

                            if (validDataType.Contains(c.DataType.Name.ToLower()))
                                this.comboBoxTimestamp.Items.Add(c.ColumnName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        private void comboBoxTimestamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
            }
            catch { }
        }

        private void comboBoxTimestamp_TextUpdate(object sender, EventArgs e)
        {
            try
            {
            }
            catch { }
        }

        /// <summary>
        /// Bypassing Top N disables the Top N checkbox, and the row count is editable only when Top
        /// N is checked and not bypassed.
        /// </summary>
        private void checkBoxBypassTopN_CheckedChanged(object sender, EventArgs e)
        {
            this.checkBoxTopN.Enabled = !this.checkBoxBypassTopN.Checked;
            this.numericUpDownTopN.Enabled = !this.checkBoxBypassTopN.Checked && this.checkBoxTopN.Checked;
        }

        private void checkBoxPropagateDelete_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The target is told about delete propagation so that it stays in step with the
                // checkbox.
                if (this._target != null) 
                    this._target.PropagateDelete = checkBoxPropagateDelete.Checked;

                this.labelDeleteMethod.Enabled = this.checkBoxPropagateDelete.Checked;
                // Read and delete pointers can be set only for a new job that has a timestamp
                // column or propagates deletes.
                this.linkLabelSetPointers.Enabled = !_isUpdate &&  //can't operate on existing reader
                    (this.comboBoxTimestamp.Text.Trim().Length > 0 || this.checkBoxPropagateDelete.Checked);


                // Kept as a snapshot for restoring tab 1, and then the strategy summary is
                // refreshed.
                this._lastDelCheck = this.checkBoxPropagateDelete.Checked;
                this.UpdateStrategyInfo();
            }
            catch (Exception ex)
            {
                // Errors are shown only while the form is visible, so failures raised while the
                // form is being set up stay silent.
                if (this.Visible)
                    MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Holds the chosen way of finding deleted records, set by `EditSQLDeleteIdentification`
        /// and displayed through `SetDeletedMethodIdentificationText`.
        /// </summary>
        private DeletedRecordsIdentification DeletedRecordsIdentification { get; set; }
        private string CDCTokenDeletedField { get; set; }
        private string CustomDeletedIdentificationSQL { get; set; }

        /// <summary>
        /// Describes the chosen mode in `labelDeleteMethod`, and its tooltip shows either a note or
        /// the custom SQL. The default mode always disables the label, while the custom modes
        /// enable it only when delete propagation is checked. The deleted-only mode adds the token
        /// field to the tooltip after a blank line. Any other value leaves the label unchanged.
        /// </summary>
        private void SetDeletedMethodIdentificationText(DeletedRecordsIdentification method)
        {
            switch (method)
            {
                case DeletedRecordsIdentification.UseDefault:
                    this.labelDeleteMethod.Text = "the default heuristic method...";
                    this.toolTip1.SetToolTip(this.labelDeleteMethod, "SQL is automatically generated");
                    labelDeleteMethod.Enabled = false;

                    break;
                case DeletedRecordsIdentification.UseCustom_ALLRECORDS:
                    this.labelDeleteMethod.Text = "a custom SQL that returns all records...";
                    this.toolTip1.SetToolTip(this.labelDeleteMethod, CustomDeletedIdentificationSQL);

                    labelDeleteMethod.Enabled = this.checkBoxPropagateDelete.Checked;
                    break;
                case DeletedRecordsIdentification.UseCustom_DELETED_ONLY:
                    this.labelDeleteMethod.Text = "a custom SQL that returns deleted records...";
                    this.toolTip1.SetToolTip(this.labelDeleteMethod, CustomDeletedIdentificationSQL + Environment.NewLine + Environment.NewLine + "Token Field: " + this.CDCTokenDeletedField );

                    labelDeleteMethod.Enabled = this.checkBoxPropagateDelete.Checked;
                    break;
            }


        }

        private void checkBoxTopN_CheckedChanged(object sender, EventArgs e)
        {
            this.numericUpDownTopN.Enabled = this.checkBoxTopN.Checked;
        }

        

        /// <summary>
        /// Opens the delete identification editor seeded with the resolved connection string, the
        /// current mode, the source SQL, the custom SQL, the upsert columns, the timestamp column
        /// and the token field. On OK the mode, custom SQL and token field are all replaced and the
        /// label is refreshed; cancelling keeps the previous values.
        /// </summary>
        private void EditSQLDeleteIdentification()
        {
            try
            {
                var f = new FormEditSQLDeleteIdentification(this._syncStore.ResolveConnectionString( this._connection.ConnectionString),
                    this.DeletedRecordsIdentification,this.SelectedSourceSystem.SourceSQL, this.CustomDeletedIdentificationSQL, this.textBoxUpsert.Text , this.comboBoxTimestamp.Text,
                    this.CDCTokenDeletedField);

                if (f.ShowDialog(this)== DialogResult.OK)
                {
                    this.CustomDeletedIdentificationSQL = f.CustomSQL;
                    this.DeletedRecordsIdentification = f.DeletedIdentificationMode;
                    this.CDCTokenDeletedField = f.CDCTokenField;

                    this.SetDeletedMethodIdentificationText(this.DeletedRecordsIdentification);
                }


            }
            catch (Exception ex)
            {

                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        private void labelDeleteMethod_Click(object sender, EventArgs e)
        {
            EditSQLDeleteIdentification();
        }

        /// <summary>
        /// Only tab indexes 0, 1 and 5 are handled; selecting any other tab does nothing here.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.tabControl1.SelectedIndex == 0 && !_isUpdate) //switched back to Connection
                {
                    // CDC replication values come from CDC settings rather than user input, so
                    // they are not kept as snapshots.
                    if (this.SelectedSourceSystem != null && !this.SelectedSourceSystem.IsCDCReplication)
                    {
                        _lastUpsertVal = textBoxUpsert.Text;
                        _lastTsVal = this.comboBoxTimestamp.Text;
                        _lastDelCheck = this.checkBoxPropagateDelete.Checked;
                    }
                }
                else if (this.tabControl1.SelectedIndex == 1 && _isUpdate) //when updating, lock some of the options
                {
                    if (this.SelectedSourceSystem != null && this.SelectedSourceSystem.IsCDCReplication)
                    {
                        // When an existing CDC reader is edited, the delete setting is taken from
                        // its CDC settings and locked.
                        var cdc = (CDCSourceSettings)this.SelectedSourceSystem.CDCSettings;
                        this.checkBoxPropagateDelete.Checked = cdc.Deletes;
                        this.checkBoxPropagateDelete.Enabled = false;
                        this.labelDeleteMethod.Enabled = false;
                    }
                }
                else if (this.tabControl1.SelectedIndex == 1 && !_isUpdate) //resume state. It also disables NK UpsertColumns
                {
                    if (this.SelectedSourceSystem != null && this.SelectedSourceSystem.IsCDCReplication)
                    {
                        // Cleared so that the next drop-down rebuilds the list.
                        this.comboBoxTimestamp.Items.Clear();

                        try
                        {
                            // The upsert columns are locked to the tracking table's unique
                            // columns, or to empty text when there is no tracking table.
                            this.textBoxUpsert.Enabled = false;
                            this.linkLabelPickColumns.Enabled = false;

                            var cdc = (CDCSourceSettings)this.SelectedSourceSystem.CDCSettings;
                            this.textBoxUpsert.Text = cdc.TrackingTable?.UniqueColumns ?? "";

                            this.comboBoxTimestamp.Text = cdc.TimestampCol; //allows the settings to be saved on Sync Wizard properly
                            this.comboBoxTimestamp.Enabled = false;
                            this.labelTsNotSupported.Visible = false;
                            this.linkLabelSetPointers.Enabled = true;
                            

                            //SOURCE CONTROL HOST TAB
                            this.checkBoxPropagateDelete.Checked = cdc.Deletes;
                            this.checkBoxPropagateDelete.Enabled = false;
                            this.labelDeleteMethod.Enabled = false;


                        }
                        catch { }
                    }
                    else
                    {
                        // Setting these controls raises their change handlers when the values
                        // differ, and those handlers write the same values back into the
                        // snapshots, so restoring them leaves the snapshots as they were.
                        this.comboBoxTimestamp.Text = _lastTsVal;
                        this.textBoxUpsert.Text = _lastUpsertVal;
                        this.checkBoxPropagateDelete.Checked = _lastDelCheck;
                        this.checkBoxPropagateDelete.Enabled = (comboBoxStrategy.Text.ToLower() == "full" || comboBoxStrategy.Text.ToLower() == "cdc") && textBoxUpsert.Text.Trim().Length > 0;
                        textBoxUpsert.Enabled =   !_isUpdate;
                        linkLabelPickColumns.Enabled = !_isUpdate;
                        comboBoxTimestamp.Enabled = true;

                        this.labelDeleteMethod.Enabled = !_isUpdate  && this.checkBoxPropagateDelete.Checked;
                        this.linkLabelSetPointers.Enabled = !_isUpdate && //can't operate on existing reader
                            (this.comboBoxTimestamp.Text.Trim().Length > 0 || this.checkBoxPropagateDelete.Checked);
                    }

                    this.UpdateStrategyInfo();


                }
                else if (this.tabControl1.SelectedIndex == 5) //resend the source and schema when we hit the connection host tab
                {
                    // The target always receives the current upsert and delete choices, and both
                    // of its tables are cleared before being sent again. With no preview yet the
                    // method stops here, so the target keeps no data.
                    this._target.UpsertColumns = this.textBoxUpsert.Text;
                    this._target.PropagateDelete = this.checkBoxPropagateDelete.Checked;

                    //make sure we reset - for some reason cache the old (deleted) records are returned - but that's okay, it doesn't matter if the Delete flag is on or off on the target side
                    this._target.SchemaTable = null;
                    this._target.SourceTable = null;
                    if (this.SourceTable == null) return;

                    // With pipeline components, the user is asked to rerun the pipeline when it
                    // was edited or has not run since the last preview. Otherwise the pipeline
                    // output, or the preview when that output is null, is copied to the target and
                    // its schema is rebuilt from that table's structure.
                    if (this._pipeline.PipelineComponents.Count > 0)
                    {
                        //prevent user overlap changes from the pipeline screen
                        if ((_pipeline.IsDirty || PipelineTable == null)  //if this is turned red, no pipeline EXECUTION has happen
                            && DialogResult.Yes == MessageBox.Show(this, "The Data Pipeline has been modified or needs to be executed to refresh the Schema definition. Would you like to run the Data Pipeline now?", "Run Data Pipeline", MessageBoxButtons.YesNo, MessageBoxIcon.Information))
                        {
                            //fire the execute button
                            this._pipeline_OnApplyChanges(null);

                        }
                        else
                        {
                            //send the source only and move on
                            this._target.SourceTable = (PipelineTable ?? SourceTable).Copy();
                            this._target.SchemaTable = SourceColumn.Build((PipelineTable ?? SourceTable).Clone());//make sure we rebuild the schema

                            //preserve source size info
                            var sourceSchema = this.SelectedSourceSystem.GetDetailedSchema();
                            // Size, default value, uniqueness, nullability, precision, scale and
                            // long flags are copied from the detailed source schema for columns
                            // that match in both name and data type. For example, a String column
                            // Name of size 50 in the source keeps its size of 50 in the target
                            // schema.
                            if (sourceSchema != null)
                            {
                                //load the src schema
                                var srcSchema = SourceColumn.Load(sourceSchema.Rows);
                                foreach (var col in this._target.SchemaTable)
                                {
                                    var src = srcSchema.FirstOrDefault(x => x.ColumnName == col.ColumnName);
                                    if (src != null && src.DataType == col.DataType)
                                    {
                                        try
                                        {
                                            //sometimes the ? shows on the UI because the type/size might not be preserved
                                            col.ColumnSize = src.ColumnSize;
                                            col.DefaultValue = src.DefaultValue;
                                            col.IsUnique = src.IsUnique;
                                            col.AllowDBNull = src.AllowDBNull;
                                            col.NumericPrecision = src.NumericPrecision;
                                            col.NumericScale = src.NumericScale;
                                            col.IsLong = src.IsLong;

                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a pipeline, the preview table itself is handed over rather than
                        // a copy. The schema is loaded from the source's detailed schema when the
                        // source returns one, and otherwise built from the table's structure.
                        this._target.SourceTable = SourceTable;

                        var schema = this.SelectedSourceSystem.GetDetailedSchema();
                        if (schema != null)
                        {
                            var sc = SourceColumn.Load(schema.Rows);   //Preserve User Settings on non-relational sources, else re-create the schema
                            this._target.SchemaTable = sc;
                        }
                        else
                        {
                            this._target.SchemaTable = SourceColumn.Build(this._target.SourceTable.Clone());
                        }
                    }


                }
            }
            catch {  }
        }
        /// <summary>
        /// The parameter source for previews and for the source control; null means no dynamic
        /// parameter is used.
        /// </summary>
        public DynamicParameter DynamicParameter { get; set; }

        private void buttonDynamicParameters_Click(object sender, EventArgs e)
        {
            try
            {
                // The editor works on the current parameter or on a new empty one. On OK the
                // result is stored and passed to the source control; cancelling changes nothing.
                var p = this.DynamicParameter ?? new DynamicParameter(); 
                var f = new FormParameters(this._syncStore, p);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    this.DynamicParameter = f.Parameter;
                    this.SelectedSourceSystem.SetDynamicParameters(this.DynamicParameter);
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        private void numMaxRows_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter starts a preview, and marking the key handled stops any further handling
                // of it. The link handler ignores its event arguments, so passing null is enough.
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    this.linkLabelPreview_LinkClicked(sender, null);
                }
            }
            catch {  }
        }

        private void linkLabelSetPointers_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            // The delete pointer is offered only when delete propagation is checked and
            // `SourceCDCSettings` is null. If reading it throws, the checkbox value alone decides.
            bool hasDelete = this.checkBoxPropagateDelete.Checked;
            try
            {

                hasDelete = hasDelete && this.SourceCDCSettings == null; //CDC replication has no DEL pointers

            }
            catch { }

            // Existing pointers are passed in, with null shown as empty text, and the delete
            // pointer is blanked while propagation is off.
            var f = new FormEditPointers(this.ReadPointer?? "", !this.checkBoxPropagateDelete.Checked ? "" : (this.DeletePointer == null ? "" : this.DeletePointer), hasDelete);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                // Both pointers are reset first, so a pointer without an override in the dialog is
                // cleared rather than kept. Cancelling keeps both pointers.
                this.ReadPointer = null;
                this.DeletePointer = null;

                if (f.HasReadOverride)
                {
                    this.ReadPointer = f.ReadPointerOverride;
                }

                if (f.HasDeleteOverride)
                {
                    this.DeletePointer = f.DeletePointerOverride;
                }

            }

        }

        /// <summary>
        /// Pointer overrides set through `FormEditPointers`; null means no override.
        /// </summary>
        private string ReadPointer { get; set; }
        private string DeletePointer { get; set; }

        private void comboBoxTimestamp_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Applies the same pointer-link rule as the delete checkbox handler, then keeps
                // the text as the timestamp snapshot and refreshes the strategy summary.
                this.linkLabelSetPointers.Enabled = !_isUpdate && //can't operate on existing reader
                    (this.comboBoxTimestamp.Text.Trim().Length > 0 || this.checkBoxPropagateDelete.Checked);

                this._lastTsVal = this.comboBoxTimestamp.Text;
                this.UpdateStrategyInfo();
            }
            catch { }
        }


    }
}
