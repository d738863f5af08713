/*
 * Turns the selected HTTP call's parameter metadata into an editable request preview and fetches a
 * sample result. ResetUI puts a single ucHTTPParameters control for path and query parameters into
 * panelParameters, fills the header list, and builds a body template with its documentation.
 * LoadData, ValidateParameters and ParametersToUse read that control back at index zero. LoadData
 * passes its values to GetPreviewData, which builds the URI and payload, peeks one unpaged HTTP
 * read, and stores the raw text in LastResultPayload for LoadData to show. The response is then
 * reshaped by root path and recorded as the source columns.
 */
using ZALBEFEN.APISpec;
using ZALBEFEN.DataSync.AlravioFunctions;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.Paging;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities.Data;
using DZOpenAPIControls;
using TelroVan.UI.Controls.Job.Source;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace TelroVan.UI.Controls.Components

{
    public partial class ucMarketPlace : UserControl
    {
        /// <summary>
        /// With connectionChangeOnly set, the whole rebuild is skipped and only the refresh
        /// button's enabled state is recalculated. Every exception is swallowed.
        /// </summary>
        public void ResetUI(bool connectionChangeOnly=false) {
            try {

                // Returning here also leaves the refresh button untouched when no component is
                // selected.
                if (this.SelectedComponent == null) return;

                if (!connectionChangeOnly)
                {
                    HTTPParameter[] pickedParameters = HasURI ? (comboBoxGetRequest.SelectedItem as HTTPSourceDisplay).HTTPParameters : null;
                    // Each flag needs a selected call and a non-empty parameter array. Path and
                    // query parameters go to the parameter control, header parameters to
                    // listViewHeaders, and body parameters to the payload box.
                    bool hasParameters = (HasURI && pickedParameters != null && pickedParameters.Length > 0 && pickedParameters.Count(q => (q.inQuery || q.inPath)) > 0);
                    bool hasParameterHeaders = (HasURI && pickedParameters != null && pickedParameters.Length > 0 && pickedParameters.Count(q => (q.inHeader)) > 0);

                    bool hasParameterBodyPayload = (HasURI && pickedParameters != null && pickedParameters.Length > 0 && pickedParameters.Count(q => (q.inBody)) > 0);

                    // Old parameter controls and the previous call's headers, payload and content
                    // type are cleared first, so nothing carries over between calls.
                    panelParameters.Controls.Clear();
                    panelParameters.Visible = HasURI & hasParameters;
                    panelOptions.Enabled = HasURI;

                    listViewHeaders.Items.Clear();
                    richTextBoxPayload.Text = "";
                    richTextBoxPayloadDocumentation.Text = "";
                    comboBoxUpsertContentType.Text = "";

                    if (hasParameters)
                    {
                        ucHTTPParameters ctrlParameters = new ucHTTPParameters();
                        ctrlParameters.Dock = DockStyle.Fill;
                        foreach (var p in pickedParameters)
                        {
                            if (p.inPath || p.inQuery)
                            {

                                ctrlParameters.AddParameter(p);
                            }
                        }

                        panelParameters.Controls.Add(ctrlParameters);
                        ctrlParameters.RefreshUI();
                        // Both branches leave the settings panel expanded, whether or not
                        // parameters exist.
                        splitContainerSettings.Panel1Collapsed = false;

                    }
                    else
                    {
                        splitContainerSettings.Panel1Collapsed = false;
                    }


                    if (hasParameterHeaders)
                    {

                        var panelHeaders = new ucHTTPParameters();
                        panelHeaders.Dock = DockStyle.Fill;
                        foreach (var p in pickedParameters)
                        {
                            if (p.inHeader)
                            {


                                // Each header row holds the name and a value: the parameter's own
                                // default, else its schema default, else empty. Any failure while
                                // converting leaves the value empty.
                                var listItem = new ListViewItem(p.name);
                                var headerValue = "";
                                try
                                {

                                    if (p.defaultValue != null) headerValue = p.defaultValue.ToString();
                                    else if (p.schema != null && p.schema.defaultValue != null) headerValue = p.schema.defaultValue.ToString();
                                }
                                catch { }

                                listItem.SubItems.Add(headerValue);

                                listViewHeaders.Items.Add(listItem);
                            }

                        }


                    }

                    if (hasParameterBodyPayload)
                    {
                        try
                        {
                                                        
                            // Settings are read dynamically. The content type stays
                            // application/json unless the settings carry serviceSettings, and it
                            // decides the template format below.
                            dynamic config = (this.comboBoxGetRequest.SelectedItem as HTTPSourceDisplay).Settings;
                            string payload = "";
                            string contentType = "application/json";


                            if (config != null && config.serviceSettings != null)
                            {
                                contentType = config.serviceSettings.contentType;
                            }
                            

                            comboBoxUpsertContentType.Text = contentType;
                            richTextBoxPayloadDocumentation.Text = "";

                            // A single body parameter with a default value is shown as-is, with
                            // its line endings converted to Environment.NewLine, and its
                            // description becomes the whole documentation.
                            if (pickedParameters.Count(q => q.inBody) == 1
                                    && pickedParameters.First(q => q.inBody).defaultValue != null)
                            {

                                payload = pickedParameters.First(q => q.inBody).defaultValue.ToString();
                                payload = payload.Replace("\r\n", Environment.NewLine).Replace("\n", Environment.NewLine);

                                if (pickedParameters.First(q => q.inBody).description != null && (pickedParameters.First(q => q.inBody).description.ToString()).Length > 0)
                                    richTextBoxPayloadDocumentation.Text = pickedParameters.First(q => q.inBody).description.ToString();

                            }
                            else
                            {
                                // Otherwise a skeleton is built from the body parameter names. For
                                // example, parameters a and b become "a": null and "b": null
                                // joined by comma-newline for JSON, <a /> and <b /> on separate
                                // lines for XML, and a&b for anything else.
                                foreach (var p in pickedParameters)
                                {
                                    if (p.inBody && p.name != null)
                                    {

                                        string splitter = "&";
                                        string paramEncoded = p.name.ToString();

                                        if (contentType.Contains("json"))
                                        {
                                            paramEncoded = "\"" + paramEncoded + "\": null";
                                            splitter = "," + Environment.NewLine;
                                        }
                                        else if (contentType.Contains("xml"))
                                        {
                                            paramEncoded = "<" + paramEncoded + " />";
                                            splitter = Environment.NewLine;
                                        }

                                        payload = payload + (payload.Length == 0 ? "" : splitter) + paramEncoded;
                                        if (p.description != null && p.description.ToString().Trim().Length > 0)
                                        {

                                            string txOutVal = p.name.ToString();
                                            string formatStyle = p.description.ToString().Trim();
                                            // The length before appending marks where the new
                                            // "name: description" line starts, so only the name
                                            // part gets the bold font.
                                            var beforeLength = richTextBoxPayloadDocumentation.Text.Length;
                                            richTextBoxPayloadDocumentation.AppendText(Convert.ToString(txOutVal + Convert.ToString(": ")) + formatStyle + "\r\n");
                                            richTextBoxPayloadDocumentation.Select(beforeLength, txOutVal.Length);
                                            richTextBoxPayloadDocumentation.SelectionFont = new Font(richTextBoxPayloadDocumentation.Font, FontStyle.Bold);
                                        }
                                    }
                                }

                                // JSON fields are wrapped in braces only when at least one field
                                // was added, so an empty payload stays empty.
                                if (contentType.Contains("json") && payload.Length > 0)
                                {
                                    payload = "{" + Environment.NewLine + payload + Environment.NewLine + "}";

                                }

                            }

                            this.richTextBoxPayload.Text = payload;

                            if (this.richTextBoxPayloadDocumentation.Text == "") this.richTextBoxPayloadDocumentation.Text = "This payload has no associated documentation. Please see the online developer reference provided by the API vendor.";
                            tabControlPayload.SelectedTab = tabControlPayload.TabPages[0];
                            // With no path or query parameters, the second request tab page is
                            // brought forward instead of the empty parameter page.
                            if (!hasParameters)
                            {
                                tabControlRequest.SelectedTab = tabControlRequest.TabPages[1];
                            }
                        }
                        catch { }

                    }
                    else
                    {
                        // Without body parameters the documentation box shows this notice and the
                        // first request tab is selected.
                        richTextBoxPayloadDocumentation.Text = "This call doesn't use a payload or no documentation was found." ;
                        tabControlRequest.SelectedTab = tabControlRequest.TabPages[0];

                    }

                    panelParameters.BringToFront();
                    labelNoParameters.Visible = HasURI && !hasParameters;
                    panelParameters.Visible = HasURI & hasParameters;
                    panelQuickSetup.Visible = true;
                    dataGridViewResult.DataSource = null;
                    richTextBoxRawResponse.Text = "";

                    // Listeners learn whether a call is selected. The grid and raw response were
                    // just cleared, so no preview data is present yet.
                    OnDataReady?.Invoke(HasURI);
                    
                }

                // Runs on every pass, including connection-only changes, so the button needs both
                // a connection string and a selected call.
                buttonRefreshData.Enabled = (HasConnection && HasURI);


            } catch { }

        }

        private bool HasConnection { get { return !string.IsNullOrEmpty(this.ConnectionString); } }
        
        private bool HasURI { get { return comboBoxGetRequest.SelectedIndex >= 0; } }

        /// <summary>
        /// Cancelling stops the grid from rethrowing cell format or parse errors while it shows
        /// preview data.
        /// </summary>
        private void dataGridViewResult_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                e.Cancel = true;
            } catch
            {


            }
        }


        private void linkLabelRefresh_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            

        }


        /// <summary>
        /// Any failure, including the two guard messages, is shown in a message box, clears the
        /// grid and DataSource, and still raises OnDataReady. The cursor is restored in finally.
        /// </summary>
        private void LoadData() {
            try { 
                if (!HasConnection) throw new Exception("Please select an HTTP Connection before calling the endpoint");
                if (!HasURI) throw new Exception("Please choose an HTTP call first");

                if (HasConnection && HasURI)
                {

                    Cursor.Current = Cursors.WaitCursor;

                    DataRow parameters = null;
                    // Parameter values are read only when the panel is visible and holds exactly
                    // one control. Otherwise the request is sent with no parameter row.
                    if (panelParameters.Controls.Count == 1 && panelParameters.Visible )
                    {
                        var ctrlHTTPParams = (ucHTTPParameters)panelParameters.Controls[0];
                        parameters = ctrlHTTPParams.GetParameterValues(true);
                    }

                    // The preview is capped at 100 rows. LastResultPayload was set inside
                    // GetPreviewData, so it is read only after that call.
                    DataTable dataTable = GetPreviewData(100, parameters);
                    richTextBoxRawResponse.Text = LastResultPayload ?? "";


                    // The display-safe table is both bound to the grid and stored as this
                    // control's DataSource.
                    this.dataGridViewResult.DataSource = this.DataSource = dataTable.ToSafeTableForDisplay();
                    OnDataReady?.Invoke(HasURI);

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
                
                this.dataGridViewResult.DataSource = this.DataSource = null;
                OnDataReady?.Invoke(HasURI);

            } finally { 
            
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Every read builds new options: a fresh Guid, an ExecutionId from the current Unix time
        /// in milliseconds, JobKey "TEST", and no upsert columns.
        /// </summary>
        public ScriptExecOptions ExecOptionsToUse
        {
            get
            {
                var execOptions = new ScriptExecOptions()
                {
                    ExecutionDate = DateTime.UtcNow,
                    ExecutionId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(),
                    Guid = Guid.NewGuid().ToString(),
                    JobKey = "TEST",
                    UpsertColumns = ""
                };

                return execOptions;
            }
        }

        /// <summary>
        /// Validation is delegated to the parameter control. The result is null when the panel has
        /// no control.
        /// </summary>
        public string[] ValidateParameters(bool throwOnError) {
            if (panelParameters.Controls.Count > 0)
            {

                var ctrlHTTPParams = (ucHTTPParameters)panelParameters.Controls[0];
               return ctrlHTTPParams.ValidateParameters(throwOnError);
            }
            return null;
        }

            /// <summary>
            /// Unlike LoadData, this ignores panel visibility and reads any control present, asking
            /// GetParameterValues with false rather than true.
            /// </summary>
            public DataRow ParametersToUse {
            get
            {
                System.Data.DataRow parameters = null;
                if (panelParameters.Controls.Count > 0)
                {
                    var ctrlHTTPParams = (ucHTTPParameters)panelParameters.Controls[0];
                    parameters = ctrlHTTPParams.GetParameterValues(false);
                }

                return parameters;
            }
        }

        /// <summary>
        /// Order matters: {name} placeholders are first filled from ParametersToUse, then empty or
        /// null parameters are removed, then target object names are resolved with execOptions, and
        /// functions are evaluated last. For example, /items/{id} with id 5 becomes /items/5 before
        /// the later steps run.
        /// </summary>
        public string GetURIToUse(ScriptExecOptions execOptions)
        {
            var result = TxManager.ReplaceParametersWithValues(this.textBoxHttpURI.Text, this.ParametersToUse, "{", "}");
            result = TxManager.RemoveEmptyOrNullParams(result);
            result = BaseTargetSystem.ResolveTargetObjectName(result, execOptions);
            result = FunctionProcessor.EvalFunctions(result);
            return result;
        }
            

       
        public DataTable GetPreviewData(int maxRows, DataRow dataRowParams = null, DynamicParameter dynamicParameter = null)
        {

            var httpVerb = comboBoxUpsertVerb.Text;
            // An empty verb box falls back to GET.
            if (httpVerb == "") httpVerb = "GET";

            string connStr = ((dynamic)_syncStore).ResolveConnectionString(ConnectionString);
            HttpConnection conn = new HttpConnection(connStr);

            // Only the parameter row's column layout is cloned, so LastKnownHTTPParameters records
            // the parameter names and types, not their values.
            if (dataRowParams != null) LastKnownHTTPParameters = SourceColumn.Build(dataRowParams.Table.Clone()).ToArray();
            // A payload is sent only when RequiresBody is set. It passes through the same name
            // resolution and function evaluation as the URI.
            var httpPayload = RequiresBody ? this.richTextBoxPayload.Text : "";

            var execOptions = ExecOptionsToUse;
            httpPayload = BaseTargetSystem.ResolveTargetObjectName(httpPayload, execOptions);
            httpPayload = FunctionProcessor.EvalFunctions(httpPayload);

            // It is cleared before the request, so an exception from Peek leaves no stale response
            // for LoadData to show.
            LastResultPayload = "";
            var txSettings = new Column2TableTxSettings()
            {
                TxDocumentMsgContentCol = "_raw",
                TxDocumentSourceColumn = "0"
            };
            // With no paging strategy and an empty high-water mark, a single request is made.
            HttpReadOptions options = new HttpReadOptions()
            {
                HTTPURI = GetURIToUse(execOptions),
                HTTPContentType = comboBoxUpsertContentType.Text,
                HTTPHeaders= HttpHeaders,
                HTTPPayload = httpPayload,
                HTTPVerb = httpVerb,
                HighWaterMark = "",
                PagingStrategy = HttpPagingStrategy.None,
                IncludeByteOutput = checkBoxIncludeBytes.Checked
            };
            HttpReadOperation httpRead = new HttpReadOperation(options, conn);
            var ret = httpRead.Peek();


            // The first cell of the first row is the raw response. Text starting with "{" is
            // re-serialized with indentation, and a parse failure keeps the original text.
            if (ret.Rows.Count > 0 && ret.Columns.Count > 0)
            {
                LastResultPayload = ret.Rows[0][0].ToString();

                if (LastResultPayload.StartsWith("{"))
                {
                    try
                    {
                        LastResultPayload = Newtonsoft.Json.JsonConvert.SerializeObject(
                           Newtonsoft.Json.JsonConvert.DeserializeObject(LastResultPayload), Formatting.Indented);

                    }
                    catch { }
                }

            }



            // The table returned by Peek is reshaped using the root path text, and true asks for
            // the root path list to be updated.
            ret = TransformPayloadToResultSet(ret, this.comboBoxRootPath.Text,  true);
            if (ret != null)
            {
                // add parameter values passed to call as retable columns
                if (dataRowParams != null && dataRowParams.Table.Columns.Count > 0 && this.textBoxHttpURI.Text.ToLower().Contains("{")
                    && dynamicParameter != null && dynamicParameter.addParamsToOutput)
                {

                    foreach (DataColumn col in dataRowParams.Table.Columns)
                    {
                        ret.Columns.AddWithDefaultIfNotExists(col, dataRowParams[col.ColumnName]);
                    }

                }

                // The schema is taken before truncation, so SourceColumns and
                // LastKnownSourceFields describe the full result shape.
                SourceColumns = ret.Clone().Columns.Cast<DataColumn>().ToList<DataColumn>();

                LastKnownSourceFields = SourceColumn.Build(SourceColumns).ToArray();

                // A maxRows of zero or less disables the cap. An empty table is skipped because
                // CopyToDataTable throws on an empty sequence. With 250 rows and maxRows 100, 100
                // rows are kept.
                if (maxRows > 0 && ret.Rows.Count > 0) ret = ret.AsEnumerable().Take(maxRows).CopyToDataTable();

            }

            return ret;
        }


        /// <summary>
        /// The raw text is wrapped in a one-row table with a single payload column and passed to
        /// the DataTable overload.
        /// </summary>
        private DataTable TransformPayloadToResultSet(string rawContent, string rootPath, bool updateRootPathList = false)
        {
            DataTable rawDataTable = new DataTable();
            rawDataTable.Columns.Add("payload");
            rawDataTable.Rows.Add(new object[] { rawContent });
            return TransformPayloadToResultSet(rawDataTable, rootPath, updateRootPathList);

        }
    }
 
}
