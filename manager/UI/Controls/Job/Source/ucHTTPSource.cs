/*
 * Windows Forms control that edits, saves and previews the settings of an HTTP read source. The
 * Settings getter packs the control values into an HttpReadOptions, and the setter unpacks either
 * a typed HttpReadOptions or a JObject back into the controls. GetPreviewData fills parameter
 * placeholders in the URI and payload, resolves names and functions, and reads one response with
 * paging off. It can reshape the first column into a table, then records the resulting schema in
 * SourceColumns, LastKnownSourceFields and the high-watermark list. SyncStore must be assigned
 * before connection strings are resolved; edits to the URI, verb, content type or transformation
 * raise OnSchemaDirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.Utilities.Data;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.APISpec;
using TelroVan.UI.Management;
using ZALBEFEN.DataSync.Transformation;
using TelroVan.UI.Job.Support;
using TelroVan.UI.Controls.Other;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Targets;
using Newtonsoft.Json.Linq;
using Paging = ZALBEFEN.DataSync.Http.Paging;
using AlravioFunctions = ZALBEFEN.DataSync.AlravioFunctions;
using DataColumnParser = ZALBEFEN.DataSync.Dynamic.DataColumnParser;

namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucHTTPSource : UserControl, ISourceControl
    {
        #region Public Interface

        /// <summary>
        /// Always true, so the host may call SetDynamicParameters on this source.
        /// </summary>
        public bool SupportsDynamicParameters
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Parameter columns offered in the high-watermark and paging parameter combos; they
        /// round-trip through Settings.
        /// </summary>
        public SourceColumn[] LastKnownHTTPParameters { get; set; }
        /// <summary>
        /// Raised with CanApplyMaxCount and IsSourceSELECT (always false here) whenever an edit may
        /// change the output schema.
        /// </summary>
        public event OnSchemaDirtyDelegate OnSchemaDirty;
        public event OnDataReadyDelegate OnDataReady;
        #endregion

        /// <summary>
        /// Starts as an empty string, not null, so reading ConnectionString before it is assigned
        /// never returns null.
        /// </summary>
        private string _connectionString = "";
        /// <summary>
        /// Last value passed to SetDynamicParameters; the payload editor reruns its query to list
        /// parameter names.
        /// </summary>
        private DynamicParameter _parameters = null;

        #region Constructors and Interface Implementation

        /// <summary>
        /// Setting both indexes to 0 fires the SelectedIndexChanged handlers, so the control starts
        /// with GET (payload link and content type disabled) and no paging panel shown.
        /// </summary>
        public ucHTTPSource()
        {
            InitializeComponent();
            comboBoxUpsertVerb.SelectedIndex = 0;
            comboBoxPagingStrategy.SelectedIndex = 0;

            RefreshHttpListOptions();
        }

        /// <summary>
        /// Written by GetPreviewData and read by the column picker, which skips a fresh preview
        /// call when this array has entries.
        /// </summary>
        public SourceColumn[] LastKnownSourceFields { get; set; }
        /// <summary>
        /// Schema only (no rows) of the parameter table, set from previews, SetDynamicParameters
        /// and saved settings.
        /// </summary>
        public SourceColumn[] LastKnownParameterFields { get; set; }
        public void RefreshHttpListOptions()
        {}

        /// <summary>
        /// Change-data-capture replication is not offered; CDCSettings always reads null and its
        /// setter discards the value.
        /// </summary>
        public bool IsCDCReplication => false;

        public object CDCSettings { get => null; set { } }

        internal object HTTPList
        {
            get
            {
                return AllComponents.Get(AllComponents.DocumentType.HTTPDataSources, false, false);
            }
        }

        /// <summary>
        /// Resolving needs SyncStore; when it is null or resolution fails, the exception is
        /// swallowed and the icon simply stays hidden.
        /// </summary>
        public void RefreshServiceIcon()
        {
            try
            {
                // Hidden first; only pictureBoxServiceIcon_LoadCompleted makes it visible again,
                // after an image load that neither failed nor was cancelled.
                pictureBoxServiceIcon.Visible = false;
                var sConstr = SyncStore.ResolveConnectionString(ConnectionString);
                HttpConnection httpConnection = new HttpConnection(sConstr);

            }
            catch
            {}
        }

        /// <summary>
        /// No detailed schema is offered for this source; callers receive null.
        /// </summary>
        public DataTable GetDetailedSchema()
        {
            return null;
        }

        /// <summary>
        /// Fixed key "http" for this source kind.
        /// </summary>
        public string InternalName => "http";

        /// <summary>
        /// True only while the JSON/XML column transformation is checked.
        /// </summary>
        public bool CanApplyMaxCount { get { return checkBoxTxCol2Table.Checked; } }

        /// <summary>
        /// Assigning the value also refreshes the list options and the service icon, so set
        /// SyncStore first or the icon refresh fails silently.
        /// </summary>
        public string ConnectionString { get
            {
                return _connectionString;
            }
            set 
            {
                _connectionString = value;
                RefreshHttpListOptions();
                RefreshServiceIcon();
            } 
        }

        /// <summary>
        /// HTTP sources have no SQL text; reads give an empty string and writes are ignored.
        /// </summary>
        public string SourceSQL
        {
            get
            {
                return "";
            }
            set
            {
                

            }
        }

        /// <summary>
        /// Always false, and that value is what OnSchemaDirty passes along.
        /// </summary>
        public bool IsSourceSELECT { get { return false; } set
            {} }

        /// <summary>
        /// Passed into the ScriptExecOptions that GetPreviewData builds.
        /// </summary>
        public string UpsertColumns { get; set; }

        public string LastKnownResponsePayload { get; set; }

        public DataTable SourceTable { get; set; }
        /// <summary>
        /// Detached column definitions from the last preview; null until a preview or the column
        /// picker assigns it.
        /// </summary>
        public List<DataColumn> SourceColumns { get; internal set; }

        public void InitializeUI()
        {
            
        }

        /// <summary>
        /// Marks the URI box light green while parameters are set and white when cleared. With
        /// parameters, it runs parameters.data against the resolved parameters.connection (60 is
        /// passed as the last argument) and keeps only the result's columns. A null result leaves
        /// LastKnownParameterFields as it was. Errors go to a message box after _parameters and the
        /// color have already changed.
        /// </summary>
        public void SetDynamicParameters(DynamicParameter parameters)
        {
            try
            {
                _parameters = parameters;
                textBoxHttpURI.BackColor = (parameters == null ? Color.White : Color.LightGreen);
                DataTable tableParams = null;
                if (parameters != null) tableParams = DBUtility.GetDataTableFromSQL(SyncStore.ResolveConnectionString(parameters.connection), parameters.data, false, 60);
                RefreshLastKnownParametersFromOutput(tableParams);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
            
        }

        /// <summary>
        /// Preview without a parameter row, so placeholders must already be absent from the URI and
        /// payload.
        /// </summary>
        public DataTable GetPreviewData(int maxRows)
        {
            return GetPreviewData(maxRows, null, null);
        }

        /// <summary>
        /// Throws when a parameter placeholder is still present after substitution or when the
        /// transformation parses no columns; the caller shows the message.
        /// </summary>
        public DataTable GetPreviewData(int maxRows, DataRow dataRowParams, DynamicParameter dynamicParameter)
        {
            var conString = SyncStore.ResolveConnectionString(ConnectionString);
            HttpConnection httpConnection = new HttpConnection(conString);
            // The URI gets two passes, first {{@param.name}} and then {name}; for example
            // "/items/{{@param.id}}" with id 5 in the row becomes "/items/5". The payload only
            // gets the first form.
            string sURI = TxManager.ReplaceParametersWithValues(textBoxHttpURI.Text, dataRowParams, "{{@param.", "}}");
            sURI = TxManager.ReplaceParametersWithValues(sURI, dataRowParams, "{", "}");
            string sPayload = TxManager.ReplaceParametersWithValues(textBoxPayload.Text, dataRowParams, "{{@param.", "}}");
            // A leftover "{{@param." (matched case-insensitively through ToLower) means a name had
            // no column in the row. The URI is checked first and turns salmon, so that error wins
            // when both hold leftovers.
            if (sURI.ToLower().Contains("{{@param.") || sPayload.ToLower().Contains("{{@param."))
            {
                if (sURI.ToLower().Contains("{{@param."))
                {
                    textBoxHttpURI.BackColor = Color.Salmon;
                    throw new Exception("One or more Dynamic Parameters in URI were not found in source parameter data.");
                }
                else
                    throw new Exception("One or more Dynamic Parameters in the HTTP Payload were not found in source parameter data.");
            }

            // Clone copies only the structure, so this records the parameter column names and
            // types without data.
            if (dataRowParams != null)
                LastKnownParameterFields = SourceColumn.Build(dataRowParams.Table.Clone()).ToArray();
            // Test-run values: JobKey "TEST", the current UTC time, a fresh Guid and the Unix time
            // in milliseconds as ExecutionId.
            var executionSettings =
                new ScriptExecOptions
                {
                    JobKey = "TEST",
                    UpsertColumns = UpsertColumns,
                    ExecutionDate = DateTime.UtcNow,
                    Guid = Guid.NewGuid().ToString(),
                    ExecutionId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString()
                };
            // Target-name tokens are resolved before functions are evaluated, for both URI and
            // payload, in the same order used for each.
            sURI = BaseTargetSystem.ResolveTargetObjectName(sURI, executionSettings, null, null, false, false);
            sURI = AlravioFunctions.FunctionProcessor.EvalFunctions(sURI, null, null, default(CancellationToken), null);
            sPayload = BaseTargetSystem.ResolveTargetObjectName(sPayload, executionSettings, null, null, false, false);
            sPayload = AlravioFunctions.FunctionProcessor.EvalFunctions(sPayload, null, null, default(CancellationToken), null);
            // Paging is forced to None and no OffsetStrategy or HighWaterMarkParam is set, so the
            // preview reads a single response. Headers come from the hidden label that the headers
            // dialog fills.
            HttpReadOptions httpReadOptions = new HttpReadOptions
            {
                HTTPURI = sURI,
                HTTPContentType = comboBoxUpsertContentType.Text,
                HTTPHeaders = labelUpsertHeaders.Text,
                HTTPPayload = sPayload,
                HTTPVerb = comboBoxUpsertVerb.Text,
                HighWaterMark = comboBoxHWM.Text,
                PagingStrategy = Paging.HttpPagingStrategy.None,
                IncludeByteOutput = checkBoxIncludeBytes.Checked
            };

            HttpReadOperation httpOperation = new HttpReadOperation(httpReadOptions, httpConnection);
            var dt = httpOperation.Peek(0, null, null);
            // The transformation reads each document from the first column of the peeked table and
            // replaces the table with the parsed rows.
            if (checkBoxTxCol2Table.Checked && dt.Rows.Count > 0)
            {
                var docRootPath = textBoxTxColRootPath.Text;
                var columnName = dt.Columns[0].ColumnName;
                var par = new DataColumnParser.DataColumnParser();
                var tableTx = par.ToDataTable(dt, columnName, docRootPath, 0, textBoxMessagingContentCol.Text, null);
                // Zero parsed columns is treated as a failure, and the message includes the
                // parser's LastDocument.
                if (tableTx.Columns.Count == 0) throw new Exception("Could not parse the document provided: " + Environment.NewLine + Environment.NewLine + par.LastDocument);
                dt = tableTx;
            }

            if (dt != null)
            {
                // Parameter columns are added with that row's values only when the dynamic
                // parameter asks for them and the row has columns.
                if (dataRowParams != null && dataRowParams.Table.Columns.Count > 0 && dynamicParameter != null && dynamicParameter.addParamsToOutput)
                {
                    foreach (DataColumn c in dataRowParams.Table.Columns)
                        dt.Columns.AddWithDefaultIfNotExists(c, dataRowParams[c.ColumnName]);
                }
                // A non-blank column list keeps only the named columns, plus the payload column
                // when one is named; for example "id,name" with "_raw" keeps id, name and _raw.
                // Names are split on commas without trimming each part.
                if (textBoxSourceColumns.Text.Trim().Length > 0)
                {
                    var cols = textBoxSourceColumns.Text.Trim() + ((textBoxMessagingContentCol.Text.Trim().Length > 0) ? "," + textBoxMessagingContentCol.Text.Trim() : "");
                    dt = TxManager.RemoveColumnsNotIn(dt, cols.Split(','));
                }
                // The schema is captured before rows are trimmed, and from a clone so the stored
                // columns are not tied to the returned table.
                SourceColumns = dt.Clone().Columns.Cast<DataColumn>().ToList();
                comboBoxHWM.Items.Clear();
                foreach (DataColumn c in SourceColumns)
                    comboBoxHWM.Items.Add(c.ColumnName);
                LastKnownSourceFields = SourceColumn.Build(SourceColumns).ToArray();
                // maxRows of 0 or less keeps every row; with 10 rows and maxRows 3, only the first
                // 3 are copied into a new table.
                if (maxRows > 0 && dt.Rows.Count > 0)
                {
                    dt = dt.Rows.Cast<DataRow>().Take(maxRows).CopyToDataTable();
                }
            }
            else
            {
                // With no result, the schema list is emptied so later pickers see no columns.
                SourceColumns = new List<DataColumn>();
                comboBoxHWM.Items.Clear();
            }
            return dt;
        }

        /// <summary>
        /// Snapshot of the current controls as a fresh HttpReadOptions each time it is read.
        /// </summary>
        public object Settings
        {
            get
            {
                HttpReadOptions httpReadOptions = new HttpReadOptions();
                httpReadOptions.HTTPContentType = comboBoxUpsertContentType.Text;
                httpReadOptions.HTTPHeaders = labelUpsertHeaders.Text;
                httpReadOptions.HTTPURI = textBoxHttpURI.Text;
                httpReadOptions.HTTPVerb = comboBoxUpsertVerb.Text;
                httpReadOptions.HTTPPayload = textBoxPayload.Text;
                httpReadOptions.ApplyContentTx = checkBoxTxCol2Table.Checked;
                // The combo index is cast straight to the enum, so the item order in the designer
                // must match the enum values (0 is "None").
                httpReadOptions.PagingStrategy = (Paging.HttpPagingStrategy)comboBoxPagingStrategy.SelectedIndex;
                httpReadOptions.SelectedColumns = textBoxSourceColumns.Text;
                httpReadOptions.HighWaterMark = comboBoxHWM.Text;
                httpReadOptions.HighWaterMarkParam = comboBoxHWMParam.Text;
                httpReadOptions.IncludeByteOutput = checkBoxIncludeBytes.Checked;
                // Indexes 1 to 3 share one text box, read as the offset parameter, the page
                // parameter or the next-link path; index 4 reads the token path and query
                // parameter name; 0 stores no strategy.
                switch (comboBoxPagingStrategy.SelectedIndex)
                {
                    case 1:
                        httpReadOptions.OffsetStrategy = new Paging.HttpSimpleOffsetStrategy { URLCountParam = null, URLOffsetParam = textBoxSimpleHttpPagingURLParam.Text };
                        break;
                    case 2:
                        httpReadOptions.OffsetStrategy = new Paging.HttpSimplePageStrategy { URLCountParam = null, URLPageParam = textBoxSimpleHttpPagingURLParam.Text };
                        break;
                    case 3:
                        httpReadOptions.OffsetStrategy = new Paging.HttpSimpleLinkStrategy { URLPagePath = textBoxSimpleHttpPagingURLParam.Text };
                        break;

                    case 4:
                        httpReadOptions.OffsetStrategy = new Paging.HttpTokenPagingStrategy { TokenPath = textBoxTokenValPath.Text, QueryParamName = comboBoxPagingParam.Text };
                        break;
                    default:
                        httpReadOptions.OffsetStrategy = null;
                        break;
                }
                // Always built, even when the transformation is off; the source column is fixed to
                // "0", the first column, matching the preview.
                httpReadOptions.PayloadTxSettings = new Column2TableTxSettings { TxDocumentSourceColumn = "0", TxDocumentRootPath = textBoxTxColRootPath.Text, TxDocumentMsgContentCol = textBoxMessagingContentCol.Text, TxDocumentMsgSchema = "" };
                httpReadOptions.LastKnownParameterFields = LastKnownParameterFields;
                httpReadOptions.LastKnownSourceFields = LastKnownSourceFields;
                httpReadOptions.LastKnownHTTPParameters = LastKnownHTTPParameters;
                return httpReadOptions;
            }
            // Expects an object exposing HttpSourceSettings, either typed or a JObject such as one
            // left by JSON deserialization. A null value changes nothing. Any failure shows a
            // message box, and controls already filled keep their new values.
            set
            {
                if (value != null) 
                {
                    panelHttpDetails.Dock = DockStyle.Fill;
                    {
                        try
                        {
                            dynamic sourceSettings = value;
                            HttpReadOptions httpSettings = (sourceSettings.HttpSourceSettings is HttpReadOptions) ? sourceSettings.HttpSourceSettings : ((JObject)sourceSettings.HttpSourceSettings).ToObject<HttpReadOptions>();
                            comboBoxUpsertContentType.Text = httpSettings.HTTPContentType;
                            labelUpsertHeaders.Text = httpSettings.HTTPHeaders;
                            textBoxHttpURI.Text = httpSettings.HTTPURI;
                            // On a DropDownList combo, assigning Text selects the matching item,
                            // which fires the verb handlers; content type is set first so the
                            // enable logic runs on a complete state. These assignments, like the
                            // URI text, also raise OnSchemaDirty while loading.
                            comboBoxUpsertVerb.Text = httpSettings.HTTPVerb;
                            textBoxPayload.Text = httpSettings.HTTPPayload;
                            comboBoxHWM.Text = httpSettings.HighWaterMark;
                            // Checking fires CheckedChanged, which shows the transformation panel
                            // and disables byte output before the values below arrive.
                            checkBoxTxCol2Table.Checked = httpSettings.ApplyContentTx;
                            textBoxSourceColumns.Text = httpSettings.SelectedColumns;
                            comboBoxHWMParam.Text = httpSettings.HighWaterMarkParam;
                            checkBoxIncludeBytes.Checked = httpSettings.IncludeByteOutput;
                            // Without transform settings, the root path and payload column boxes
                            // keep their current text, such as the "_raw" default.
                            if (httpSettings.PayloadTxSettings != null)
                            {
                                textBoxTxColRootPath.Text = httpSettings.PayloadTxSettings.TxDocumentRootPath;
                                textBoxMessagingContentCol.Text = httpSettings.PayloadTxSettings.TxDocumentMsgContentCol;
                            }

                            // Selecting the index shows the matching paging panel first; an enum
                            // value outside 0 to 4 throws and ends up in the catch below.
                            comboBoxPagingStrategy.SelectedIndex = (int)httpSettings.PagingStrategy;
                            // OffsetStrategy is used as is when typed, else read as a JObject and
                            // converted to the type that the saved index names.
                            if (httpSettings.OffsetStrategy != null)
                            {
                                switch (comboBoxPagingStrategy.SelectedIndex)
                                {
                                    case 1:
                                        var os = httpSettings.OffsetStrategy as Paging.HttpSimpleOffsetStrategy ?? ((JObject)httpSettings.OffsetStrategy).ToObject<Paging.HttpSimpleOffsetStrategy>();
                                        textBoxSimpleHttpPagingURLParam.Text = os.URLOffsetParam;
                                        break;
                                    case 2:
                                        var pg = httpSettings.OffsetStrategy as Paging.HttpSimplePageStrategy ?? ((JObject)httpSettings.OffsetStrategy).ToObject<Paging.HttpSimplePageStrategy>();
                                        textBoxSimpleHttpPagingURLParam.Text = pg.URLPageParam;
                                        break;
                                    case 3:
                                        var pl = httpSettings.OffsetStrategy as Paging.HttpSimpleLinkStrategy ?? ((JObject)httpSettings.OffsetStrategy).ToObject<Paging.HttpSimpleLinkStrategy>();
                                        textBoxSimpleHttpPagingURLParam.Text = pl.URLPagePath;
                                        break;
                                    case 4:
                                        var tk = httpSettings.OffsetStrategy as Paging.HttpTokenPagingStrategy ?? ((JObject)httpSettings.OffsetStrategy).ToObject<Paging.HttpTokenPagingStrategy>();
                                        textBoxTokenValPath.Text = tk.TokenPath;
                                        comboBoxPagingParam.Text = tk.QueryParamName;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // The three field arrays are restored before the parameter combos are
                            // filled from LastKnownHTTPParameters.
                            LastKnownParameterFields = httpSettings.LastKnownParameterFields;
                            LastKnownSourceFields = httpSettings.LastKnownSourceFields;
                            LastKnownHTTPParameters = httpSettings.LastKnownHTTPParameters;
                            // With reload false, this does nothing if the paging parameter combo
                            // already has items, so loading settings a second time keeps the first
                            // list.
                            RefreshParametersColumns(false);

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(this, ex.Message, "Error");
                        }
                    };
                }
                
            }
        }

        /// <summary>
        /// Fills the three parameter combos with the same column names from
        /// LastKnownHTTPParameters; reload true forces a rebuild, and errors are ignored.
        /// </summary>
        private void RefreshParametersColumns(bool reload = false)
        {
            try
            {
                if (!reload && comboBoxPagingParam.Items.Count > 0)
                    return;
                comboBoxHWMParam.Items.Clear();
                comboBoxPagingParam.Items.Clear();
                comboBoxPagingSimpleParam.Items.Clear();
                if (LastKnownHTTPParameters != null)
                    foreach (var sField in LastKnownHTTPParameters)
                    {
                        comboBoxHWMParam.Items.Add(sField.ColumnName);
                        comboBoxPagingParam.Items.Add(sField.ColumnName);
                        comboBoxPagingSimpleParam.Items.Add(sField.ColumnName);
                    }


            }
            catch
            { }

        }
        public DataSyncStore SyncStore { get; set; }

        /// <summary>
        /// Any verb other than GET, compared case-insensitively, needs a non-blank payload; for
        /// example POST with only spaces throws.
        /// </summary>
        public void ValidateSettings()
        {
            if (comboBoxUpsertVerb.Text.ToLower() != "get" && textBoxPayload.Text.Trim().Length == 0)
            {
                throw new Exception("An HTTP payload is required when issuing a POST, PUT or PATCH request.");
            }
        }
        #endregion

        #region Source UI Events

        /// <summary>
        /// Headers are kept as text in a hidden label, which Settings and GetPreviewData read;
        /// Cancel leaves them unchanged.
        /// </summary>
        private void linkLabelUpsertHeaders_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FormHttpHeaders formHttpHeaders = new FormHttpHeaders();
                formHttpHeaders.HttpHeaders = labelUpsertHeaders.Text;
                if (formHttpHeaders.ShowDialog(this) == DialogResult.OK)
                {
                    labelUpsertHeaders.Text = formHttpHeaders.HttpHeaders;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Shared by the URI, verb and content-type boxes; exceptions thrown by subscribers are
        /// swallowed.
        /// </summary>
        private void comboBoxUpsertVerb_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch { }
        }

        /// <summary>
        /// Byte output is disabled while the transformation is on, and the payload fields are shown
        /// only then.
        /// </summary>
        private void checkBoxTxCol2Table_CheckedChanged(object sender, EventArgs e)
        {
            panelTxCol2Table.Visible = checkBoxTxCol2Table.Checked;
            checkBoxIncludeBytes.Enabled = !checkBoxTxCol2Table.Checked;
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch
            { }
        }

        /// <summary>
        /// The verb list is GET, POST, PUT and PATCH, so every verb except GET enables both the
        /// payload link and the content type.
        /// </summary>
        private void comboBoxUpsertVerb_SelectedIndexChanged(object sender, EventArgs e)
        {
            linkLabelBody.Enabled = comboBoxUpsertVerb.Text.ToUpper() != "GET";
            comboBoxUpsertContentType.Enabled = (comboBoxUpsertVerb.Text.ToUpper() == "POST") || (comboBoxUpsertVerb.Text.ToUpper() == "PUT") || (comboBoxUpsertVerb.Text.ToUpper() == "PATCH");
        }

        /// <summary>
        /// Both paging panels sit at the same position: indexes 1 to 3 show the simple panel, 4 the
        /// token panel, and 0 neither. Index 4 returns early and leaves the label untouched, since
        /// the label sits in the hidden simple panel.
        /// </summary>
        private void comboBoxPagingStrategy_SelectedIndexChanged(object sender, EventArgs e)
        {
            panelSimpleHttpPaging.Visible = comboBoxPagingStrategy.SelectedIndex == 1 || comboBoxPagingStrategy.SelectedIndex == 2 || comboBoxPagingStrategy.SelectedIndex == 3;
            panelTokenStrategy.Visible = comboBoxPagingStrategy.SelectedIndex == 4;
            if (comboBoxPagingStrategy.SelectedIndex == 3)
            {
                labelPagingLabel.Text = "Next uri path:";
            }
            else if (comboBoxPagingStrategy.SelectedIndex == 4)
            {
                return;
            }
            else
            {
                labelPagingLabel.Text = "URL Param Name:";
            }
        }
        #endregion
        #region Other Event Handlers

        /// <summary>
        /// Lets the user choose columns into a comma list in textBox. It returns the dialog result,
        /// or Cancel when there are no columns or an error occurs, and the cursor is reset in all
        /// cases.
        /// </summary>
        private DialogResult PickColumns(TextBox textBox, string labelDescription = null, List<DataColumn> columnsToDisplay = null)
        {
            try
            {
                DataTable dt = new DataTable();
                if ((SourceColumns == null || SourceColumns.Count == 0) && columnsToDisplay == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // GetPreviewData also assigns SourceColumns from the preview table's schema as
                    // part of its work.
                    dt = GetPreviewData(10);
                    if (dt != null)
                    {
                        foreach (DataColumn d in dt.Clone().Columns)
                            SourceColumns.Add(d);
                    }
                    else
                        SourceColumns = new List<DataColumn>();
                    Cursor.Current = Cursors.Default;

                }
                // An explicit column list takes precedence over SourceColumns.
                if ((columnsToDisplay ?? SourceColumns).Count > 0)
                {
                    FormPickColumns formPickColumns = new FormPickColumns(columnsToDisplay ?? SourceColumns);
                    // Preselects the names currently in the box, split on commas.
                    formPickColumns.SelectedColumns = textBox.Text.Split(',');
                    if (!string.IsNullOrEmpty(labelDescription))
                        formPickColumns.labelInfo.Text = labelDescription;
                    formPickColumns.ShowSelectionLinks();
                    if (formPickColumns.ShowDialog(this) == DialogResult.OK)
                    {
                        textBox.Text = string.Join(",", formPickColumns.SelectedColumns);
                    }
                    return formPickColumns.DialogResult;
                }
                else
                    return DialogResult.Cancel;

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
                return DialogResult.Cancel;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Uses the saved LastKnownSourceFields when present; otherwise it previews one row.
        /// Columns are taken only if that row exists, so an empty response ends in the error
        /// message. The explicit list means PickColumns never previews on its own here.
        /// </summary>
        private void linkLabelPickSourceFileColumns_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                try
                {
                    List<DataColumn> dataColumns = new List<DataColumn>();
                    if (LastKnownSourceFields == null || LastKnownSourceFields.Length == 0)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        var conString = this.ConnectionString;
                        conString = SyncStore.ResolveConnectionString(conString);
                        var dt = GetPreviewData(1);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataColumn d in dt.Columns)
                                dataColumns.Add(d);
                        }
                        Cursor.Current = Cursors.Default;
                    }
                    else
                    {
                        dataColumns = SourceColumn.ToDataColumns(LastKnownSourceFields);
                    }

                    if (dataColumns != null && dataColumns.Count > 0)
                    {
                        PickColumns(textBoxSourceColumns, "Select the columns to be replicated. Unselecting all columns means that all columns found dynamically will be replicated.", dataColumns);
                    }
                    else
                    {
                        throw new Exception("Clould not extract columns from the underlying drive/store.");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error",MessageBoxButtons.OK);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }



        #endregion

        /// <summary>
        /// Opens the help page through the shell; any failure is ignored.
        /// </summary>
        private void linkLabelSetupHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string sURL = "https://www.product-docs.example/docs/DZHelp-httpsource";

                System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(sURL);
                sInfo.UseShellExecute = true;
                System.Diagnostics.Process.Start(sInfo);

            }
            catch
            { }
        }

        /// <summary>
        /// Visibility follows the load outcome: shown only when the load was neither cancelled nor
        /// failed. Invoke runs the change on the control's thread.
        /// </summary>
        private void pictureBoxServiceIcon_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled || e.Error != null)
                {
                    this.Invoke(new Action(() =>
                    {
                        pictureBoxServiceIcon.Visible = false;
                    }));
                }
                else
                {
                    this.Invoke(new Action(() =>
                    {
                        pictureBoxServiceIcon.Visible = true;
                    }));
                }
            }
            catch
            { }
        }

        /// <summary>
        /// A null table leaves the fields as they were; Clone keeps only the schema.
        /// </summary>
        internal void RefreshLastKnownParametersFromOutput(DataTable tableParams)
        {
            if (tableParams != null)
                LastKnownParameterFields = SourceColumn.Build(tableParams.Clone()).ToArray();
        }

        /// <summary>
        /// Seeds the function builder with the current URI and parameter fields; OK replaces the
        /// URI text, which raises OnSchemaDirty.
        /// </summary>
        private void pictureBoxFunction_Click(object sender, EventArgs e)
        {
            try
            {
                FormAlravioFunction formAlravioFunction = new FormAlravioFunction(textBoxHttpURI.Text, SyncStore, null, LastKnownParameterFields, ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                if (formAlravioFunction.ShowDialog(this) == DialogResult.OK)
                    textBoxHttpURI.Text = formAlravioFunction.Function;
            }
            catch
            { }
        }

        /// <summary>
        /// Opens the payload editor. When dynamic parameters are set, it reruns their query to list
        /// parameter names; a failure there only warns, and the editor still opens. OK replaces the
        /// payload text.
        /// </summary>
        private void linkLabelBody_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var form = new FormHttpPayload();
                form.HttpPayload = textBoxPayload.Text;
                if (_parameters != null)
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;
                        var tableParams = DBUtility.GetDataTableFromSQL(SyncStore.ResolveConnectionString(_parameters.connection), _parameters.data, false, 60);
                        form.DynamicParameters = SourceColumn.Build(tableParams.Clone()).ToArray();
                    }
                    catch
                    {
                        MessageBox.Show(this, "Failed to refresh the list of Dynamic Parameters", "Warning");
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                };
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxPayload.Text = form.HttpPayload;
                }
            }
            catch
            { }
        }
    }
}
