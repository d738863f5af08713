/*
 * Partial form logic for an HTTP reader job: it validates the capture, paging and key-column
 * selections, opens helper dialogs for headers, payload, functions, templates and pointers, and
 * runs a live preview call. The preview path starts in toolStripButtonRefresh_Click, which
 * optionally lets the user pick one dynamic-parameter row, then calls GetPreviewData.
 * GetPreviewData builds the URI through GetURIToUse and the payload, both with one
 * ExecOptionsToUse instance, then reads through HttpReadOperation, optionally flattens the
 * response with DataColumnParser, and hands the table back for SetDataResult.
 * LastKnownResponsePayload, LastKnownParameterFields and LastKnownSourceFields are shared form
 * state that these steps overwrite on each run.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Dynamic;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;
using ZALBEFEN.DataSync.AlravioFunctions;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.Paging;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities.Data;
using TelroVan.UI.Controls.Other;
using TelroVan.UI.Job.Support;
using TelroVan.UI.Management;
using TelroVan.UI.Management.v2;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Job
{
    public partial class FormNewHTTPReader : Form
    {
        /// <summary>
        /// Paging indices 1 to 3 share the simple panel and 4 uses the token panel; index 3 swaps
        /// the parameter combo for the link-path box, while index 4 leaves the label and both
        /// controls as they were.
        /// </summary>
        private void comboBoxPagingStrategy_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool hasParameters = (LastKnownHTTPParameters != null && LastKnownHTTPParameters.Length > 0);

            panelSimpleHttpPaging.Visible = ((comboBoxPagingStrategy.SelectedIndex == 1) || comboBoxPagingStrategy.SelectedIndex == 2 || comboBoxPagingStrategy.SelectedIndex == 3);
            panelTokenStrategy.Visible = (comboBoxPagingStrategy.SelectedIndex == 4);
            if (comboBoxPagingStrategy.SelectedIndex == 3)
            {
                labelPagingLabel.Text = "Next uri path:";
                comboBoxPagingSimpleParam.Visible = false;
                this.textBoxLinkPath.Visible = true;
            }
            else if (comboBoxPagingStrategy.SelectedIndex != 4)
            {
                labelPagingLabel.Text = "URL Param Name:";
                this.textBoxLinkPath.Visible = false;
                comboBoxPagingSimpleParam.Visible = true;

            }
            this.RefreshWarningsPaging();

        }

        /// <summary>
        /// Returns true for every paging selection, so it never blocks saving.
        /// </summary>
        public bool IsPagingStragegyValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Capture strategies 2 and 3 are rejected while no HTTP parameters are known; every other
        /// index passes.
        /// </summary>
        public bool IsCaptureStrategyValid
        {
            get
            {
                if ((LastKnownHTTPParameters == null || LastKnownHTTPParameters.Length == 0) &&
                    (comboBoxStrategy.SelectedIndex == 2 || comboBoxStrategy.SelectedIndex == 3))
                    return false;

                return true;
            }

        }
        /// <summary>
        /// Strategies 2 and 3 are the same indices that IsCaptureStrategyValid ties to known
        /// parameters.
        /// </summary>
        public bool IsHWMRequired
        {
            get
            {
                return (comboBoxStrategy.SelectedIndex == 2 || comboBoxStrategy.SelectedIndex == 3) ? true : false;
            }
        }

        /// <summary>
        /// Paging 3 needs a non-blank link path and paging 4 a non-blank token value path; 1, 2 and
        /// any other index pass without checks.
        /// </summary>
        public bool IsCaptureSettingsValid
        {
            get
            {
                if (comboBoxPagingStrategy.SelectedIndex == 1 || comboBoxPagingStrategy.SelectedIndex == 2)
                    return true;

                if (comboBoxPagingStrategy.SelectedIndex == 3)
                    return this.textBoxLinkPath.Text.Trim().Length > 0;

                if (comboBoxPagingStrategy.SelectedIndex == 4)
                    return this.textBoxTokenValPath.Text.Trim().Length > 0;

                return true;
            }
        }

        /// <summary>
        /// Each comma-separated key must match a SourceColumns name, ignoring case; empty entries
        /// from doubled commas are dropped, so "Id,,name" checks only "Id" and "name". Entries are
        /// not trimmed one by one, so a space after a comma stays part of the name being matched.
        /// </summary>
        public bool IsKeyColumnsValid
        {
            get
            {
                if (IsKeyColumnsRequired)
                {
                    if (this.textBoxUpsert.Text.Trim() == "")
                        return false;

                    string[] keys = this.textBoxUpsert.Text.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string key in keys)
                    {
                        if (this.SourceColumns.Count(c => c.ColumnName.ToUpper() == key.ToUpper()) == 0)
                            return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Strategies 1 and 3 need key columns; index 3 therefore needs both key columns and a
        /// high-water-mark.
        /// </summary>
        public bool IsKeyColumnsRequired
        {
            get
            {
                if (comboBoxStrategy.SelectedIndex == 1 || comboBoxStrategy.SelectedIndex == 3)
                    return true;

                return false;
            }
        }

        private void textBoxTokenValPath_TextChanged(object sender, EventArgs e)
        {
            RefreshWarningsPaging();
        }

        private void comboBoxHWMParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshWarningsHWM();
        }

        private void comboBoxPagingSimpleParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshWarningsPaging();
        }

        private void comboBoxPagingSimpleParam_TextChanged(object sender, EventArgs e)
        {
            RefreshWarningsPaging();
        }

        private void comboBoxPagingParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshWarningsPaging();
        }

        /// <summary>
        /// Shared by several combo boxes: the back colour turns white while the list is open and
        /// goes back to normal when it closes, and closing also reruns the full warning refresh.
        /// </summary>
        private void comboBoxGENERIC_DropDown(object sender, EventArgs e)
        {
            ((ComboBox)sender).BackColor = COLOR_WHITE;
        }
        private void comboBoxGENERIC_DropDownClosed(object sender, EventArgs e)
        {
            ((ComboBox)sender).BackColor = COLOR_NORMAL;
            RefreshWarnings();
        }

        private void textBoxJobKey_MouseHover(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handling this event keeps the grid from showing its default error dialog for cell values
        /// it cannot display.
        /// </summary>
        private void dataGridViewResult_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                e.Cancel = true;
            }
            catch
            {
                // SWALLOW
            }
        }
        /// <summary>
        /// On OK the read pointer is cleared first, so it keeps a value only when the dialog
        /// reports an override; Cancel leaves the earlier value in place.
        /// </summary>
        private void linkLabelSetInitialValues_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FormEditPointers f = new FormEditPointers("", "", false);
            
            if(f.ShowDialog(this) == DialogResult.OK)
            {
                this.ReadPointer = null;

                if(f.HasReadOverride)
                {
                    this.ReadPointer = f.ReadPointerOverride;
                }
            }
        }
        private string ReadPointer { get; set; }
        private string DeletePointer { get; set; }

        /// <summary>
        /// The template form is created once and kept, so it remembers its state between clicks; it
        /// starts from the current connection and job key. Whatever happens, the status bar goes
        /// back to Ready with the current row count.
        /// </summary>
        private void buttonBuildHTTP_Click(object sender, EventArgs e)
        {
            try
            {
                string firstConnectionString = this._connection.ConnectionString;

                if (_httpTemplateForm == null)
                    _httpTemplateForm = new FormNewFromTemplate(this._syncStore);
                
                _httpTemplateForm.LastSelectedConnectionString = firstConnectionString;
                _httpTemplateForm.JobKeyName = this.textBoxJobKey.Text;

                if (_httpTemplateForm.ShowDialog(this) == DialogResult.OK)
                    ApplyHTTPTemplate();
            }
            catch (System.Exception ee)
            {
                MessageBox.Show(this, ee.Message, "Error");
            }
            finally
            {
                this.toolStripStatusLabelSourceStatus.Text = "Ready";
                this.toolStripStatusLabelSourceTotalCount.Text = "Total Count: " + (this.SourceTable == null ? "0" : this.SourceTable.Rows.Count.ToString());
            }
        }

        /// <summary>
        /// Takes the template form's chosen settings, connection and preview.
        /// </summary>
        void ApplyHTTPTemplate()
        {
            // The order matters: settings first, then the connection, then the preview data, after
            // which the transformation preview is cleared and the high-water-mark and parameter
            // columns are rebuilt from the new result.
            this.Settings = _httpTemplateForm.LastSettings;

            // The connection is replaced only when the template returned a non-empty string that
            // differs from the current one.
            if (!string.IsNullOrEmpty(_httpTemplateForm.LastSelectedConnectionString) && _httpTemplateForm.LastSelectedConnectionString != this._connection.ConnectionString)
                    this._connection.ConnectionString = _httpTemplateForm.LastSelectedConnectionString;

            this.SetDataResult(_httpTemplateForm.LastSourceTable, _httpTemplateForm.LastKnownResponsePayload);
            this.PipelineTable = null;
            this.dataGridViewTxPreview.DataSource = null;
            this.RefreshHighwaterMarkColumns();
            this.RefreshParametersColumns(true);
        }

        private void pictureBoxFunction_Click(object sender, EventArgs e)
        {
            try
            {
                // The function editor gets the current URI and the known parameter fields; on OK
                // its result replaces the whole URI text. Any error is ignored.
                FormAlravioFunction dlg = new FormAlravioFunction(this.textBoxHttpURI.Text, this._syncStore, null, LastKnownParameterFields);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    this.textBoxHttpURI.Text = dlg.Function;
            }
            catch { }
        }
        /// <summary>
        /// The headers text is held in a label and edited only through this dialog; on Cancel or
        /// error it stays as it was.
        /// </summary>
        private void linkLabelUpsertHeaders_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FormHttpHeaders f = new FormHttpHeaders();
                f.HttpHeaders = this.labelUpsertHeaders.Text;

                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    this.labelUpsertHeaders.Text = f.HttpHeaders;
                }
            }
            catch { }
        }

        private void linkLabelBody_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Job.Support.FormHttpPayload f = new Job.Support.FormHttpPayload();
                f.HttpPayload = this.textBoxPayload.Text;


                // When a dynamic-parameter source is set, its query runs so the payload editor can
                // offer its columns; Clone keeps only the schema. If the query fails, a warning
                // appears but the editor still opens without those columns.
                if (this._parameters != null)
                {
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;

                        System.Data.DataTable tableParams = ZALBEFEN.DataSync.DBUtility.GetDataTableFromSQL(this._syncStore.ResolveConnectionString(_parameters.connection), _parameters.data, false);
                        f.DynamicParameters = SourceColumn.Build(tableParams.Clone()).ToArray();
                    }
                    catch
                    {
                        MessageBox.Show(this, "Failed to refresh the list of Dynamic Parameters", "Warning");
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }

                }

                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    this.textBoxPayload.Text = f.HttpPayload;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Null when no connection object exists; HasConnection also treats an empty string as no
        /// connection.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return (this._connection == null) ? null : this._connection.ConnectionString;
            }
        }

        private bool HasConnection
        {
            get
            {
                return !string.IsNullOrEmpty(this.ConnectionString);
            }
        }

        private bool HasURI
        {
            get
            {
                return (this.textBoxHttpURI.Text.Trim().Length > 0);
            }
        }

        /// <summary>
        /// Only POST, PUT and PATCH carry a body, matched without regard to case; GetPreviewData
        /// sends an empty payload for any other verb.
        /// </summary>
        public bool RequiresBody
        {
            get { return new string[] { "POST", "PUT", "PATCH" }.Contains(this.comboBoxUpsertVerb.Text.ToUpper()); }            
        }

        /// <summary>
        /// A null table leaves the earlier field list untouched instead of clearing it.
        /// </summary>
        internal void RefreshLastKnownParametersFromOutput(System.Data.DataTable tableParams)
        {
            if (tableParams != null)
                this.LastKnownParameterFields = SourceColumn.Build(tableParams.Clone()).ToArray();

        }

        public System.Data.DataTable GetPreviewData(int maxRows, System.Data.DataRow dataRowParams = null, ZALBEFEN.DataSync.Sources.Engines.DynamicParameter dynamicParameter = null)
        {

            string cstr = this._syncStore.ResolveConnectionString(this.ConnectionString);

            ZALBEFEN.DataSync.Http.HttpConnection httpConnection = new ZALBEFEN.DataSync.Http.HttpConnection(cstr);

            string payload = this.RequiresBody ? this.textBoxPayload.Text : "";
            

            // The options are read once so the payload and the URI resolve with the same execution
            // date, id and GUID; each read of ExecOptionsToUse makes new ones.
            ZALBEFEN.DataSync.Targets.ScriptExecOptions execOptions = this.ExecOptionsToUse;

            payload = ZALBEFEN.DataSync.Transformation.TxManager.ReplaceParametersWithValues(payload, dataRowParams);
            payload = ZALBEFEN.DataSync.Targets.BaseTargetSystem.ResolveTargetObjectName(payload, execOptions);
            payload = ZALBEFEN.DataSync.AlravioFunctions.FunctionProcessor.EvalFunctions(payload);


            string uri = this.GetURIToUse(execOptions);
            // Parameters are substituted twice, first with the default delimiters and then with
            // single braces, so both placeholder styles are filled from the chosen row.
            uri = ZALBEFEN.DataSync.Transformation.TxManager.ReplaceParametersWithValues(uri, dataRowParams);
            uri = ZALBEFEN.DataSync.Transformation.TxManager.ReplaceParametersWithValues(uri, dataRowParams, "{", "}");

            // Cleared before the request so a failed call does not leave the previous response
            // visible to the request window.
            this.LastKnownResponsePayload = "";

            if (uri.ToLower().Contains("{{@param.") || payload.ToLower().Contains("{{@param."))
            {
                if (uri.ToLower().Contains("{{@param."))
                {
                    this.textBoxHttpURI.BackColor = System.Drawing.Color.Salmon;
                    throw new System.Exception("One or more Dynamic Parameters in URI were not found in source parameter data.");
                }
                else
                    throw new System.Exception("One or more Dynamic Parameters in the HTTP Payload were not found in source parameter data.");
            }

            ZALBEFEN.DataSync.Http.HttpReadOptions options = new ZALBEFEN.DataSync.Http.HttpReadOptions()
            {
                HTTPURI = uri,
                HTTPContentType = this.comboBoxUpsertContentType.Text,
                HTTPHeaders = this.labelUpsertHeaders.Text,
                HTTPPayload = payload,
                HTTPVerb = this.comboBoxUpsertVerb.Text,
                HighWaterMark = "",
                PagingStrategy = ZALBEFEN.DataSync.Http.Paging.HttpPagingStrategy.None,
                IncludeByteOutput = checkBoxIncludeBytes.Checked
            };

            ZALBEFEN.DataSync.Http.HttpReadOperation reader = new ZALBEFEN.DataSync.Http.HttpReadOperation(options, httpConnection);

            // The first cell of the first row is taken as the raw response body for the request
            // window.
            System.Data.DataTable tableResult = reader.Peek(0);

            // REQUEST PAYLOAD FOR REQUEST MODAL WINDOW
            if (tableResult.Rows.Count > 0 && tableResult.Columns.Count > 0)
                this.LastKnownResponsePayload = tableResult.Rows[0][0].ToString();
            

            // A root path makes the first column be parsed as a document into rows; a parse that
            // yields no columns throws with the parser's last document text.
            if (this.comboBoxRootPath.Text.Length > 0)
            {
                                           
                string path = this.comboBoxRootPath.Text;
                string contentCol = tableResult.Columns[0].ColumnName;
                ZALBEFEN.DataSync.Dynamic.DataColumnParser.DataColumnParser dcp = new DataColumnParser();

                System.Data.DataTable temp = dcp.ToDataTable(tableResult, contentCol, path, 0, this.textBoxMessagingContentCol.Text);
                if (temp.Columns.Count == 0)
                    throw new System.Exception("Could not parse the document provided: " + Environment.NewLine + Environment.NewLine + dcp.LastDocument);

                tableResult = temp;
            }

            if(tableResult != null)
            {
                // When the dynamic parameter asks for it, each parameter column is added to the
                // output with the chosen row's value, unless a column of that name already exists.
                if (dataRowParams != null && dataRowParams.Table.Columns.Count > 0 && dynamicParameter != null && dynamicParameter.addParamsToOutput)
                    foreach (System.Data.DataColumn c in dataRowParams.Table.Columns)
                        tableResult.Columns.AddWithDefaultIfNotExists(c, dataRowParams[c.ColumnName]);

                // Built from the form's SourceColumns, not from tableResult.
                LastKnownSourceFields = SourceColumn.Build(this.SourceColumns).ToArray();

                // The row count check is needed because CopyToDataTable throws on an empty
                // sequence; the trimmed result is a new table.
                if (maxRows > 0 && tableResult.Rows.Count > 0)
                    tableResult = tableResult.Rows.Cast<System.Data.DataRow>().Take(maxRows).CopyToDataTable();
            }

            return tableResult;
        }



        /// <summary>
        /// Preview-only options: each read gives a new UTC time, a millisecond Unix-time id and a
        /// new GUID, with the job key fixed to "TEST" and no upsert columns.
        /// </summary>
        public ZALBEFEN.DataSync.Targets.ScriptExecOptions ExecOptionsToUse
        {
            get
            {
                ZALBEFEN.DataSync.Targets.ScriptExecOptions execOptions = new ZALBEFEN.DataSync.Targets.ScriptExecOptions()
                {
                    ExecutionDate = DateTime.UtcNow,
                    ExecutionId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(),
                    Guid = System.Guid.NewGuid().ToString(),
                    JobKey = "TEST",
                    UpsertColumns = ""
                };

                return execOptions;

            }
        }
        /// <summary>
        /// Empty or null parameters are removed before target names and functions are resolved;
        /// dynamic-parameter placeholders are left for GetPreviewData to fill.
        /// </summary>
        public string GetURIToUse(ZALBEFEN.DataSync.Targets.ScriptExecOptions execOptions)
        {
            string uri = this.textBoxHttpURI.Text;

            uri = ZALBEFEN.DataSync.Transformation.TxManager.RemoveEmptyOrNullParams(uri);
         

            uri = ZALBEFEN.DataSync.Targets.BaseTargetSystem.ResolveTargetObjectName(uri, execOptions);
            uri = ZALBEFEN.DataSync.AlravioFunctions.FunctionProcessor.EvalFunctions(uri);

            return uri;
        }


        /// <summary>
        /// Checks the connection and URI first, then runs a preview capped at 100 rows. Any
        /// exception shows its message and clears both the grid and SourceTable; the finally block
        /// always resets the status and clears PipelineTable, so the transformation preview must be
        /// rebuilt.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.HasConnection)
                    throw new System.Exception("Please select an HTTP Connection before calling the endpoint");

                if (!this.HasURI)
                    throw new System.Exception("Please enter an HTTP URI first");

                if (this.HasConnection && this.HasURI)
                {
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    this.toolStripStatusLabelSourceStatus.Text = "Running...";
                    this.toolStripStatusLabelSourceTotalCount.Text = "";
                    this.toolStripStatusLabelSourceStatus.Invalidate();
                    this.toolStripStatusLabelSourceTotalCount.Invalidate();

                    DataRow parameterValues = null;
                    DataTable tableResult;

                    // With a dynamic parameter, an empty source asks whether to go on with no row,
                    // while a non-empty one needs a row picked; cancelling either returns, and the
                    // finally block still runs.
                    if (this.DynamicParameter != null)
                    {

                        DataTable tableParams = ZALBEFEN.DataSync.DBUtility.GetDataTableFromSQL(this._syncStore.ResolveConnectionString(DynamicParameter.connection), DynamicParameter.data, false);
                        if (tableParams.Rows.Count == 0)
                        {
                            if (MessageBox.Show(this, "No records were found from the Dynamic Parameter data souce. Proceed anyway?", "No Parameters", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                                return;
                        }
                        else
                        {
                            FormSelectRow f = new FormSelectRow(tableParams);
                            f.ShowDialog(this);
                            if (f.DialogResult == DialogResult.Cancel)
                                return;

                            parameterValues = f.SelectedRow;
                        }

                        // Parameter fields are refreshed from the query's schema even when it
                        // returned no rows; with no dynamic parameter they are cleared.
                        this.RefreshLastKnownParametersFromOutput(tableParams);

                    }
                    else
                        LastKnownParameterFields = null;

                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    tableResult = this.GetPreviewData(100, parameterValues, this.DynamicParameter);
                    this.SetDataResult(tableResult, this.LastKnownResponsePayload);
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
                this.dataGridViewResult.DataSource = this.SourceTable = null;
            }
            finally
            {
                this.toolStripStatusLabelSourceStatus.Text = "Ready";
                this.toolStripStatusLabelSourceTotalCount.Text = "Total Count: " + (this.SourceTable == null ? "0" : this.SourceTable.Rows.Count.ToString());
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                this.PipelineTable = null;
            }
        }

        /// <summary>
        /// Verb index 0 disables the body and content-type controls; any later index enables them.
        /// </summary>
        private void comboBoxUpsertVerb_SelectedIndexChanged(object sender, EventArgs e)
        {
            linkLabelBody.Enabled = this.comboBoxUpsertVerb.SelectedIndex > 0;
            comboBoxUpsertContentType.Enabled = this.comboBoxUpsertVerb.SelectedIndex > 0;
        }

        /// <summary>
        /// Byte output can be chosen only while no root path is set, since a root path parses the
        /// response into columns.
        /// </summary>
        private void comboBoxRootPath_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.checkBoxIncludeBytes.Enabled = (this.comboBoxRootPath.Text.Length == 0);
        }

        private void comboBoxRootPath_TextChanged(object sender, EventArgs e)
        {
            this.checkBoxIncludeBytes.Enabled = (this.comboBoxRootPath.Text.Length == 0);
        }

        /// <summary>
        /// A URI that does not start with "http" is prefixed with the "uri" value from the
        /// connection's JSON settings, and one host match picks a fixed help page. Any failure is
        /// ignored and help opens with whatever URI was built.
        /// </summary>
        private void buttonOnlineHelp_Click(object sender, EventArgs e)
        {
            string uri = this.textBoxHttpURI.Text;
            string helpPath = null;

            try
            {
                if ((!uri.ToLower().StartsWith("http")) && HasConnection)
                {
                    string cstr2 = this._syncStore.ResolveConnectionString(ConnectionString);
                    var connSettings = JsonConvert.DeserializeObject(cstr2);
                    uri = (((dynamic)connSettings).uri).ToString() + uri;
                    if (uri.ToLower().Contains(".intuit.com"))
                        helpPath = "https://www.vendor.example/docs/datazen-help-quickbooksonline-newreader";
                }
            }
            catch { }

            TelroVan.Management.Extensions.OpenHelp(sender, false, uri, helpPath);
        }

        /// <summary>
        /// Disposes the designer components before the base form's cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
    }
}
