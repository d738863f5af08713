#pragma warning disable 612, 618
using ZALBEFEN;
using DZOpenAPIControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;
using System.Data.OleDb;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.Paging;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities.Data;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using System.Runtime.CompilerServices;

namespace TelroVan.UI.Controls.Components
{
    public partial class ucMarketPlace
    {
        /// <summary>
        /// Returns the input table unchanged when rootPath is null or blank, when table is null,
        /// when parsing fails inside the try blocks, or when direct parsing yields no columns.
        /// </summary>
        private System.Data.DataTable TransformPayloadToResultSet(System.Data.DataTable table, string rootPath, bool updateRootPathList = false)
        {
            // With a null rootPath the null-conditional makes the comparison false, so null and
            // whitespace-only paths both skip all parsing.
            if (rootPath?.Trim().Length > 0 && table!=null)
            {
                // The document is read from the first column, so the table needs at least one
                // column; this line sits outside any try and would throw to the caller otherwise.
                string contentColumn = table.Columns[0].ColumnName;
                var dcp = new ZALBEFEN.DataSync.Dynamic.DataColumnParser.DataColumnParser();

                // A "?" in the path asks for discovery of sub-array paths rather than a plain
                // parse.
                if (rootPath.Contains("?"))
                {
                    // Query var context
                    try
                    {
                        // Everything after "?" is dropped and one trailing dot is removed, for
                        // example "data.?" becomes "data" and "?" alone becomes "", which is the
                        // document root.
                        rootPath = rootPath.Split('?')[0];
                        if (rootPath.EndsWith("."))
                            rootPath = rootPath.Substring(0, rootPath.Length - 1);

                        // Discovery parses LastResultPayload, not the table argument, so that
                        // property must hold the most recent response for the paths to match.
                        IMessageParser msgParser = MessageParserManager.Get(LastResultPayload);
                        MessageColumnDefinition[] subColumns = msgParser.Parse(LastResultPayload, rootPath);
                        bool foundAdditional = false;
                        if(subColumns!=null && subColumns.Length>0)
                        {
                            if (updateRootPathList)
                            {
                                // Only columns flagged as sub-arrays produce candidate paths;
                                // every other column is skipped.
                                foreach(var col in subColumns)
                                {
                                    if (!col.isSubArray)
                                        continue; // we want to know where there is a set
                                    string newPath = rootPath + (rootPath.Length > 0 ? "." : "");

                                    // Reduces the column path to its first array name, for example
                                    // "[0].orders[0].lines" becomes "orders[0].lines", then
                                    // "orders[0]", then "orders", giving "data.orders" under root
                                    // "data".
                                    string fp = col.fullPath;
                                    if (fp.StartsWith("[0]."))
                                        fp = fp.Substring(4);
                                    if (fp.Contains("."))
                                        fp = fp.Split('.')[0];
                                    fp = fp.Replace("[0]", "");

                                    newPath += fp;
                                    foundAdditional = true;
                                    // FindString matches by case-insensitive prefix, so a path is
                                    // skipped if any existing item starts with it; new paths go to
                                    // index 0, so the last one inserted ends up first.
                                    if (comboBoxRootPath.FindString(newPath) == -1)
                                    {
                                        comboBoxRootPath.Items.Insert(0,newPath);
                                    }
                                }
                            }


                            // foundAdditional can only be true when updateRootPathList is set, so
                            // without that flag this branch always falls to the else below.
                            if (foundAdditional)
                            {
                                
                                try
                                {
                                    // Selecting index 0 makes the parse below use
                                    // comboBoxRootPath.Text instead of rootPath; if nothing new
                                    // was inserted, index 0 is whatever item was already first.
                                    comboBoxRootPath.SelectedIndex = 0;

                                    var dt = dcp.ToDataTable(table, contentColumn, comboBoxRootPath.Text,0, textBoxMessagingContentCol.Text);
                                    if (dt.Columns.Count == 0)
                                        MessageBox.Show(this, "Could not parse the document returned by the endpoint. Check the Root Path value and the RAW HTTP Response.");

                                    // Unlike the plain branch below, the result replaces the table
                                    // even when it has no columns.
                                    table = dt;
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                // Reached when no sub-array path was recorded; the message shown
                                // depends only on updateRootPathList, and an empty subColumns
                                // result shows no message at all.
                                if(updateRootPathList)
                                    MessageBox.Show(this, "Additional Root Path options were added to the list. Change the Root Path to see the data source.");
                                else
                                    MessageBox.Show(this, "Could not parse the document returned by the endpoint. Check the Root Path value and the RAW HTTP Response.");
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // A path without "?" is parsed directly from the first column, with 0 passed
                    // alongside the message content column text.
                    var dt = dcp.ToDataTable(table, contentColumn, rootPath, 0, textBoxMessagingContentCol.Text);
                    if (dt.Columns.Count == 0)
                        MessageBox.Show(this, "Could not parse the document returned by the endpoint. Check the Root Path value and the RAW HTTP Response.");
                    else
                        table = dt;
                }
            }

            return table;
        }


        /// <summary>
        /// Carried unchanged into each HttpReadOptions built by Settings.
        /// </summary>
        public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownSourceFields { get; set; }
        public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownHTTPParameters { get; set; }



        /// <summary>
        /// Set only from within the assembly.
        /// </summary>
        public List<DataColumn> SourceColumns
        {
            get; internal set;
        }

        /// <summary>
        /// Return default settings
        /// </summary>
        public object Settings
        {
            get
            {
                // A fresh object is built on each read, so later form edits never alter a snapshot
                // already taken.
                var newSettings = new ZALBEFEN.DataSync.Http.HttpReadOptions();

                newSettings.HTTPContentType = comboBoxUpsertContentType.Text;
                newSettings.HTTPHeaders = HttpHeaders;
                // Placeholders delimited by "{" and "}" in the URI text are substituted from
                // ParametersToUse before the URI is stored.
                newSettings.HTTPURI = ZALBEFEN.DataSync.Transformation.TxManager.ReplaceParametersWithValues(
                    textBoxHttpURI.Text, ParametersToUse, "{", "}");
                newSettings.HTTPVerb = comboBoxUpsertVerb.Text;
                // The verb is compared in upper case, so "get" or "Get" also sends an empty
                // payload.
                newSettings.HTTPPayload = comboBoxUpsertVerb.Text.ToUpper() == "GET" ? "" : richTextBoxPayload.Text;
                // The content transform is enabled only when a root path is entered.
                newSettings.ApplyContentTx = comboBoxRootPath.Text.Length > 0;
                // Paging, high-water mark, column selection and offset are cleared, so the options
                // always describe one unpaged request.
                newSettings.PagingStrategy = ZALBEFEN.DataSync.Http.Paging.HttpPagingStrategy.NoPaging;
                newSettings.SelectedColumns = "";
                newSettings.HighWaterMark = "";
                newSettings.HighWaterMarkParam = "";
                newSettings.OffsetStrategy = null;

                // Root path and message content column come from the same controls that
                // TransformPayloadToResultSet reads, so the saved transform matches the preview.
                newSettings.PayloadTxSettings = new Column2TableTxSettings { TxDocumentSourceColumn = "0", TxDocumentRootPath = comboBoxRootPath.Text, TxDocumentMsgContentCol = textBoxMessagingContentCol.Text, TxDocumentMsgSchema = "" };
                newSettings.LastKnownHTTPParameters = LastKnownHTTPParameters;
                newSettings.LastKnownParameterFields = null;
                newSettings.LastKnownSourceFields = LastKnownSourceFields;

                return newSettings;
            }
        }

        /// <summary>
        /// A null Tag marks the expanded state: clicking then hides panelOptions and sets Tag to
        /// "", and the next click reverses every step.
        /// </summary>
        private void pictureBoxExpand_Click(object sender, EventArgs e)
        {
            try
            {
                // Moving panelQuickSetup up by 45 pixels and growing it by 45 keeps its bottom
                // edge fixed; both branches use the same amount, so repeated toggles restore the
                // original layout.
                int amount = 45;

                if (pictureBoxExpand.Tag == null)
                {

                    pictureBoxExpand.Image = DZOpenAPIControls.Properties.Resources.ExpandArrow_16x;
                    pictureBoxExpand.Tag = "";
                    panelOptions.Visible = false;

                    panelQuickSetup.Top -= amount;
                    panelQuickSetup.Height += amount;
                }
                else
                {
                    pictureBoxExpand.Image = DZOpenAPIControls.Properties.Resources.Collapse_16x;
                    panelOptions.Visible = true;
                    pictureBoxExpand.Tag = null;
                    panelQuickSetup.Top += amount;
                    panelQuickSetup.Height-=amount;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// With no content, the user picks a file; only that path sets fileToAdd, so content passed
        /// in directly gets a generated key, no duplicate check and no folder save.
        /// </summary>
        private void ImportAPI(string content = null)
        {
            try
            {

                string fileToAdd = null;

                if (string.IsNullOrEmpty(content))
                {
                    if (_userSettings != null && _userSettings.Settings != null && _userSettings.Settings.DefaultOpenAPIFolder != null)
                    {
                        try
                        {
                            // A folder the dialog rejects is ignored, and the dialog opens
                            // wherever it defaults.
                            openFileDialog.InitialDirectory = _userSettings.Settings.DefaultOpenAPIFolder;
                        }
                        catch
                        {
                        }
                    }


                    // Cancelling leaves content empty, so the method ends without doing anything.
                    if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        fileToAdd = openFileDialog.FileName;
                        content = File.ReadAllText(openFileDialog.FileName);
                    }
                }

                if (!string.IsNullOrEmpty(content))
                {
                    // A null result or one without SpecDisplays is turned into an exception, which
                    // the handler at the end displays.
                    var api = ZALBEFEN.APISpec.DZApiManager.GetApi(content,null);
                    if (api == null || api.SpecDisplays == null)
                    {
                        throw new Exception("Failed to import this API. Must be a valid OpenAPI, Yaml, or Postman collection.");
                    }

                    // Defaults stand in for any title, description, version, logo or server the
                    // spec leaves null.
                    string apiDisplay = "Custom API";
                    string apiDescription = "Custom API specification";
                    string apiVersion = "unknown";
                    string serverToLookFor = "";
                    string logo = null;

                    if (api.title != null)
                        apiDisplay = api.title;
                    if (api.description != null)
                        apiDescription = api.description;
                    if (api.version != null)
                        apiVersion = api.version;
                    if(api.logo!=null)
                        logo = api.logo;
                    if (api.server != null)
                        serverToLookFor = api.server;

                    ucComponent existingControl = null;
                    if (!string.IsNullOrEmpty(fileToAdd))
                    {
                        // Controls are looked up by file path through the indexer; answering No
                        // leaves the loaded API untouched.
                        existingControl = this[fileToAdd];
                        if (existingControl != null)
                        {
                            if (MessageBox.Show(this, "This API is already loaded; would you like to reload it?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.No)
                                return;
                        }
                    }

                    // ?? binds looser than +, so the key is the file path when one exists and
                    // otherwise "" + 32 hex digits + ".api".
                    dynamic component = new UIComponent
                    {
                        connectionType = "HTTP",
                        description = apiDescription,
                        devOnly = false,
                        display = apiDisplay,
                        downloadLink = null,
                        history = null,
                        HTTPconnectionKeys = null,
                        iconUri = logo,
                        infoLink = null,
                        isSource = true,
                        isTarget = false,
                        licenseLevel = "Standard",
                        key = fileToAdd ?? "" + System.Guid.NewGuid().ToString().Replace("-", "") + ".api",
                        manufacturer = "Unknown",
                        minDZAgentVersion = "1.0.0.0",
                        minDZUIVersion = "1.0.0.0",
                        name = apiDisplay,
                        releasedOn = "",
                        requiresEnzo = false,
                        serviceUriContains = serverToLookFor,
                        version = apiVersion,
                        isCustom =true
                    };

                    // A reused control is not rebuilt from the new component; only its
                    // CustomHTTPSourceDisplay is replaced below, and only new controls get the
                    // handlers attached.
                    if (existingControl == null)
                    {
                        existingControl = new Controls.Components.ucComponent(component);
                        existingControl.Dock = System.Windows.Forms.DockStyle.Top;
                        existingControl.OnAdapterMouseClick += NewComponent_OnAdapterMouseClick;
                        existingControl.OnAdapterMouseEnter += NewComponent_OnAdapterMouseEnter;
                        existingControl.OnAdapterMouseLeave += NewComponent_OnAdapterMouseLeave;
                        panelComponents.Controls.Add(existingControl);
                    }

                    existingControl.CustomHTTPSourceDisplay = api.SpecDisplays;
                    toolStripButton2.Enabled = true;

                    // Calls the click handler directly so the imported API becomes the selected
                    // one.
                    NewComponent_OnAdapterMouseClick(existingControl);

                    if (!string.IsNullOrEmpty(fileToAdd))
                    {
                        // save folder
                        var newFolder = System.IO.Path.GetDirectoryName(fileToAdd);
                        SaveDirectorySettings(newFolder);
                    }

                    // component is typed dynamic, so key is resolved at runtime; subscribers
                    // receive the key and the full component for saving.
                    OnSaveSettings?.Invoke(component.key, component);
                }
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // ImportAPI catches and displays its own errors; this catch only swallows anything
                // that escapes it.
                this.ImportAPI();
            }
            catch
            {
            }
        }
    }
}
