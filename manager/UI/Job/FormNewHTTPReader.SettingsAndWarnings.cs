/*
 * Moves HTTP reader job settings between the form's controls and an HttpReadOptions object, checks
 * them before a job is saved, and colors inputs whose values fail the form's rules. The Settings
 * setter fills controls from either a typed HttpReadOptions or its JObject form, and the getter
 * builds a fresh HttpReadOptions from the same controls. The paging combo's selected index picks
 * the paging strategy type on both sides. The same validity properties drive both the warning
 * colors and ValidateSettings, which throws on the first rule that fails. The OK handler catches
 * that exception and shows its message, so the dialog stays open until every check passes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.Utilities.Data;
using TelroVan.UI.Job.Support;
using Newtonsoft.Json.Linq;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.Paging;
using System.Text.RegularExpressions;
using Quartz;

namespace TelroVan.UI.Job
{
    public partial class FormNewHTTPReader : Form

    {


        /// <summary>
        /// Setting and then reading this property round-trips the form's state. For example, an
        /// options object with PagingStrategy 2 selects combo index 2, and the getter then builds
        /// an HttpSimplePageStrategy from the same control. This relies on the paging combo's item
        /// order matching the HttpPagingStrategy enum values.
        /// </summary>
        public dynamic Settings
        {
            set
            {
                // A null value leaves every control unchanged. Any exception thrown while loading
                // is swallowed, so controls set before the failing line keep their new values.
                if (value != null)
                {
                    try
                    {


                        // Accepts either a typed HttpReadOptions or a JObject, such as a dynamic
                        // value parsed from JSON, and converts the JObject to HttpReadOptions.
                        HttpReadOptions settings = value is HttpReadOptions ? value : ((JObject)value).ToObject<HttpReadOptions>();

                        comboBoxUpsertContentType.Text = settings.HTTPContentType;
                        labelUpsertHeaders.Text = settings.HTTPHeaders;
                        textBoxHttpURI.Text = settings.HTTPURI;
                        comboBoxUpsertVerb.Text = settings.HTTPVerb;
                        textBoxPayload.Text = settings.HTTPPayload;

                        comboBoxHWM.Text = settings.HighWaterMark;
                        // The root path is blanked first so it stays empty when PayloadTxSettings
                        // is null; the getter reads a blank root path as no payload transform.
                        comboBoxRootPath.Text = "";
                        comboBoxHWMParam.Text = settings.HighWaterMarkParam;
                        checkBoxIncludeBytes.Checked = settings.IncludeByteOutput;

                        if (settings.PayloadTxSettings != null)
                        {
                            comboBoxRootPath.Text = settings.PayloadTxSettings.TxDocumentRootPath;
                        }


                        // The enum value is used directly as the combo index, and the switch below
                        // branches on that same index.
                        comboBoxPagingStrategy.SelectedIndex = (int)settings.PagingStrategy;

                        if (settings.OffsetStrategy != null)
                        {

                            switch (comboBoxPagingStrategy.SelectedIndex)
                            {
                                case 1: //offset-based

                                    // The as/?? pattern uses the strategy as is when it is already
                                    // the typed class, and otherwise treats it as a JObject and
                                    // converts it. The same pattern repeats in each case below.
                                    var offstrat1 = settings.OffsetStrategy as HttpSimpleOffsetStrategy ?? ((JObject)settings.OffsetStrategy).ToObject<HttpSimpleOffsetStrategy>();

                                    comboBoxPagingSimpleParam.Text = offstrat1.URLOffsetParam;

                                    break;

                                case 2: //page-based

                                    var offstrat2 = settings.OffsetStrategy as HttpSimplePageStrategy ?? ((JObject)settings.OffsetStrategy).ToObject<HttpSimplePageStrategy>();

                                    comboBoxPagingSimpleParam.Text = offstrat2.URLPageParam;

                                    break;

                                case 3: // link-based

                                    var offstrat3 = settings.OffsetStrategy as HttpSimpleLinkStrategy ?? ((JObject)settings.OffsetStrategy).ToObject<HttpSimpleLinkStrategy>();

                                    textBoxLinkPath.Text = offstrat3.URLPagePath;

                                    break;


                                case 4: //token/value=based

                                    var offstrat4 = settings.OffsetStrategy as HttpTokenPagingStrategy ?? ((JObject)settings.OffsetStrategy).ToObject<HttpTokenPagingStrategy>();

                                    textBoxTokenValPath.Text = offstrat4.TokenPath;
                                    comboBoxPagingParam.Text = offstrat4.QueryParamName;
                                    break;

                            }

                        }




                        // The last-known parameter and field lists are not shown in any control;
                        // they are held in members and copied back out unchanged by the getter.
                        LastKnownHTTPParameters = settings.LastKnownHTTPParameters;
                        LastKnownParameterFields = settings.LastKnownParameterFields;
                        LastKnownSourceFields = settings.LastKnownSourceFields;

                    }
                    catch
                    {

                    }

                }


            }
            get
            {



                // Builds a new object on every read, so a caller's copy is not affected by later
                // edits to the form.
                HttpReadOptions readerSettings = new HttpReadOptions();


                readerSettings.HTTPContentType = comboBoxUpsertContentType.Text;
                readerSettings.HTTPHeaders = labelUpsertHeaders.Text;
                readerSettings.HTTPURI = textBoxHttpURI.Text;
                readerSettings.HTTPVerb = comboBoxUpsertVerb.Text;
                readerSettings.HTTPPayload = textBoxPayload.Text;

                // A content transform applies only when the root path holds something other than
                // whitespace. For example, "  " gives false, while "data" gives true and also
                // creates PayloadTxSettings below.
                readerSettings.ApplyContentTx = comboBoxRootPath.Text.Trim().Length > 0;

             


                readerSettings.PagingStrategy = (ZALBEFEN.DataSync.Http.Paging.HttpPagingStrategy)comboBoxPagingStrategy.SelectedIndex;

                readerSettings.SelectedColumns = "";
                readerSettings.IncludeByteOutput = checkBoxIncludeBytes.Checked;


                // The high-water-mark fields default to empty and are copied from the controls
                // only when IsHWMRequired is true, so stale combo text is not saved for strategies
                // that do not use it.
                readerSettings.HighWaterMark = "";
                readerSettings.HighWaterMarkParam = "";

                if (IsHWMRequired)
                {
                    readerSettings.HighWaterMark = comboBoxHWM.Text;
                    readerSettings.HighWaterMarkParam = comboBoxHWMParam.Text;

                }


                // Index 0 and any index outside 1 to 4 fall to the default case, which stores no
                // offset strategy.
                switch (comboBoxPagingStrategy.SelectedIndex)
                {

                  

                    case 1:

                        readerSettings.OffsetStrategy = new HttpSimpleOffsetStrategy()
                        {
                            URLCountParam = null,
                            URLOffsetParam = comboBoxPagingSimpleParam.Text
                        };


                        break;

                    case 2:
                        readerSettings.OffsetStrategy = new HttpSimplePageStrategy()
                        {
                            URLCountParam = null,
                            URLPageParam = comboBoxPagingSimpleParam.Text
                        };


                        break;

                    case 3:
                        readerSettings.OffsetStrategy = new HttpSimpleLinkStrategy()
                        {
                            URLPagePath = textBoxLinkPath.Text

                        };
                        break;


                    case 4:
                        readerSettings.OffsetStrategy = new HttpTokenPagingStrategy()
                        {
                            TokenPath = textBoxTokenValPath.Text,
                            QueryParamName = comboBoxPagingParam.Text

                        };
                        break;

                    default:

                        readerSettings.OffsetStrategy = null;

                        break;
                }



                if (comboBoxRootPath.Text.Trim().Length > 0)
                {
                    // The transform reads the document from source column "0" and uses "_raw" as
                    // the message content column. Only the root path comes from the form.
                    readerSettings.PayloadTxSettings = new Column2TableTxSettings()
                    {
                        TxDocumentSourceColumn = "0",
                        TxDocumentRootPath = comboBoxRootPath.Text,
                        TxDocumentMsgContentCol = "_raw",
                        TxDocumentMsgSchema =""
                    };
                }
                else
                {
                    readerSettings.PayloadTxSettings = null;
                }


               
                readerSettings.LastKnownHTTPParameters = LastKnownHTTPParameters;
                readerSettings.LastKnownParameterFields = LastKnownParameterFields;
                readerSettings.LastKnownSourceFields = LastKnownSourceFields;


                

                return readerSettings;




            }
        }

      
        public dynamic Settings_2 { get; set; }

        /// <summary>
        /// Pushes the key column list to the writer target when one exists, then recolors the key
        /// box. Errors are ignored so typing is never interrupted.
        /// </summary>
        private void textBoxUpsert_TextChanged(object sender, EventArgs e)
        {
            try
            {


                if (_target != null)
                    _target.UpsertColumns = textBoxUpsert.Text;

                RefreshWarningsKeys();
                
            }
            catch
            {

            }

        }

        /// <summary>
        /// Describes the schedule in comboBoxCron by position: cronValue and cronDescription are
        /// parallel arrays. For example, text at index 3 of cronValue shows cronDescription[3].
        /// </summary>
        private void RefreshCronDescription()
        {
            try
            {
                int index = Array.IndexOf(cronValue, comboBoxCron.Text);

                if (index >= 0)
                {
                    labelCron.Text = (cronDescription[index]);
                }
                else
                {
                    // "Manual" matches in any letter case, but only when the text is not already
                    // one of the known values.
                    if (comboBoxCron.Text.ToLower() == "manual")
                    {
                        labelCron.Text =("on demand");
                    }
                    else if (!CronExpression.IsValidExpression(comboBoxCron.Text))
                    {
                        labelCron.Text =("invalid cron schedule");
                    }
                    else
                    {
                        labelCron.Text =("custom");
                    }



                }
            }
            catch
            {
                // Any exception during lookup or parsing is reported as an invalid schedule rather
                // than surfacing an error.
                labelCron.Text = ("invalid cron schedule");
            }

        }

        private void comboBoxCron_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshCronDescription();
        }

        private void comboBoxCron_KeyUp(object sender, KeyEventArgs e)
        {
            RefreshCronDescription();
        }

        /// <summary>
        /// Throws an Exception carrying a user-facing message at the first rule that fails, so the
        /// order of the checks sets which message the user sees first.
        /// </summary>
        void ValidateSettings()
        {


            if (textBoxJobKey.Text.Trim().Length == 0)
                throw new Exception("Please enter a Job Name");


            // Rejects any character that Path.GetInvalidFileNameChars returns for the platform.
            // Intersect compares the two sets character by character.
            if (Path.GetInvalidFileNameChars().Intersect(textBoxJobKey.Text).Any())
                throw new Exception("The Job Name is using invalid characters");



            if (comboBoxCron.Text.Trim().Length==0)
                throw new Exception("Please enter a Cron schedule or choose Manual from the list");



           

            // Validation of the sync folder control runs before the paging and capture checks, so
            // its errors are reported first.
            ucSyncFolder1.ValidateSettings(true);


            if (!IsPagingStragegyValid)
                throw new Exception("The selected Paging strategy is not valid because the endpoint doesn't accept URL Parameters");



            if (!IsPagingSettingValid)
                throw new Exception("Please correct the invalid paging setting highlighted");


            if (!IsCaptureStrategyValid)
                throw new Exception("The selected Capture strategy is not valid because the endpoint doesn't accept URL Parameters");



            if (!IsCaptureSettingsValid)
                throw new Exception("The selected Capture strategy requires a URL Parameter to be selected as the next pointer/marker");



            // An empty key list fails only when the capture strategy needs key columns.
            // IsKeyColumnsValid then checks the listed names against the response fields.
            if (IsKeyColumnsRequired && textBoxUpsert.Text.Trim().Length == 0)
                throw new Exception("The Key Columns list is empty; at least one field is required for CDC");




            if (!IsKeyColumnsValid)
                throw new Exception("The Key Columns provided are invalid; one or more fields was not found in the HTTP response");


            if (!IsHWMFieldValid)
                throw new Exception("Please select a High Watermark field value to use as the 'next' value from the current response");


            if (!IsCaptureSettingsValid)
                throw new Exception("Please select the URL parameter to use for the next capture window");



            // Job names must be unique only among readers with source type "http", and the
            // comparison is case-sensitive. When JobReaders is null, the ?. makes the result null
            // and the check passes.
            if (_syncStore.JobReaders?.FirstOrDefault(x => x.JobKey == textBoxJobKey.Text &&
                     x.SourceType == "http" ) != null)

                throw new Exception("The job name entered already exists; enter a unique name for this job");






            // In direct mode the writer target's own validation runs last, after every reader rule
            // has passed.
            if (this.DirectMode)
            {
                _target.ValidateSettings();
            }


        }

        /// <summary>
        /// On success the job is saved only when _createOnOK is set, and the dialog then closes
        /// with OK. Any exception from validation or saving is shown in a message box and leaves
        /// the form open. The finally block restores the cursor on every path.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ValidateSettings();


                if (_createOnOK)
                {



                    JobCreation definition = new JobCreation
                    {
                        JobReader = this.Job
                    };


                    // A writer is attached to the saved job definition only in direct mode;
                    // otherwise only the reader is saved.
                    if (DirectMode)
                        definition.JobWriter = this.JobWriter;


                    _syncStore.SaveJob(definition, false);




                }






                this.DialogResult = DialogResult.OK;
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

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }



        

        /// <summary>
        /// Stores the parameters and tints the URI box light green while parameters are set, or
        /// white when they are cleared with null.
        /// </summary>
        public void SetDynamicParameters(ZALBEFEN.DataSync.Sources.Engines.DynamicParameter parameters)
        {
            
                _parameters = parameters;
                textBoxHttpURI.BackColor = parameters == null ? Color.White : Color.LightGreen;

            
        }
        /// <summary>
        /// Opens the parameter editor on the existing parameters, or on a new empty object when
        /// none exist. After OK, it runs the parameter's SQL against its resolved connection and
        /// passes the result table to RefreshLastKnownParametersFromOutput. Errors from the editor,
        /// the query or the refresh are shown in a message box.
        /// </summary>
        private void buttonDynamicParameters_Click(object sender, EventArgs e)
        {
            try
            {
                var parameters = this.DynamicParameter ?? new ZALBEFEN.DataSync.Sources.Engines.DynamicParameter();

                FormParameters form =
                    new FormParameters(_syncStore, parameters);

                if (form.ShowDialog(this) == DialogResult.OK)
                {

                    this.DynamicParameter = form.Parameter;
                    SetDynamicParameters(this.DynamicParameter);

                    var dt = DBUtility.GetDataTableFromSQL(_syncStore.ResolveConnectionString(this.DynamicParameter.connection),
                        this.DynamicParameter.data);

                    RefreshLastKnownParametersFromOutput(dt);


                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }


        }

        private void linkLabelPickColumns_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            

            PickColumns(textBoxUpsert);

        }



        /// <summary>
        /// Returns Cancel without opening a dialog when there are no source columns, and also when
        /// an exception occurs.
        /// </summary>
        DialogResult PickColumns(TextBox textBox, string labelDescription = null,
            List<DataColumn> columnsToDisplay=null
            
            )
        {
            try
            {


                DataTable source = new DataTable();



                if (this.SourceColumns.Count > 0)
                {

                        FormPickColumns form = new FormPickColumns(this.SourceColumns);


                        // Pre-selects the names currently in the text box. With String.Split, an
                        // empty box gives one empty entry, and "a,b" gives "a" and "b".
                        form.SelectedColumns = textBox.Text.Split(',');

                        if (!string.IsNullOrEmpty(labelDescription))
                            form.labelInfo.Text = (labelDescription);


                        if (form.ShowDialog(this) == DialogResult.OK)
                        {



                            // The text box is rewritten only on OK, as a comma-joined list with no
                            // spaces.
                            textBox.Text = (string.Join(",", form.SelectedColumns));


                        }


                        return form.DialogResult;




                


                }


                return DialogResult.Cancel;

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
                return DialogResult.Cancel;
            }
            finally
            {
                // The key column warning color is recomputed on every exit, whether the picker was
                // used, cancelled or failed.
                Cursor.Current = Cursors.Default;
                RefreshWarningsKeys();
            }



        }


        /// <summary>
        /// Runs the key, high-water-mark and paging refreshes in that order. Each one catches its
        /// own errors, so a failure in one does not skip the others.
        /// </summary>
        void RefreshWarnings()
        {
            try
            {
                RefreshWarningsKeys();
                RefreshWarningsHWM();
                RefreshWarningsPaging();
            }
            catch
            {

            }
        }

        void RefreshWarningsKeys()
        {
            try
            {
                textBoxUpsert.BackColor = IsKeyColumnsValid ? COLOR_VALID : COLOR_WARNING;
                


            }
            catch
            {

            }
        }


        /// <summary>
        /// Passes when no high-water mark is required; otherwise the combo must hold a value other
        /// than whitespace.
        /// </summary>
        bool IsHWMFieldValid
        {
            get
            {
                return !IsHWMRequired || comboBoxHWM.Text.Trim().Length > 0;
            }
        }

        void RefreshWarningsHWM()
        {
            try
            {
                comboBoxHWM.BackColor = IsHWMFieldValid ? COLOR_VALID : COLOR_WARNING;
            }
            catch
            {

            }
        }


        /// <summary>
        /// The strategy combo is colored by whether the endpoint allows the chosen strategy. Only
        /// the detail box for the active strategy is recolored: the link path box uses the full
        /// setting check, and the token path box uses only the value check. Other strategies leave
        /// both boxes' colors as they were.
        /// </summary>
        void RefreshWarningsPaging()
        {
            try
            {
                comboBoxPagingStrategy.BackColor = IsPagingStragegyValid ? COLOR_VALID : COLOR_WARNING;

                if (IsPagingLinkStrategy)
                {
                    textBoxLinkPath.BackColor = IsPagingSettingValid ? COLOR_VALID : COLOR_WARNING;

                }
                else if (IsPagingBookmarkStrategy)
                {

                    textBoxTokenValPath.BackColor = IsPagingSettingValid_VALUE ? COLOR_VALID : COLOR_WARNING;
                }


            }
            catch
            {

            }
        }



        /// <summary>
        /// Index 4 is token/value paging, matching case 4 in Settings.
        /// </summary>
        bool IsPagingBookmarkStrategy
        {
            get
            {
                bool result=comboBoxPagingStrategy.SelectedIndex == 4; 

                
                return result;

            }
        }


        bool IsPagingLinkStrategy
        {
            get
            {
                
                bool result = comboBoxPagingStrategy.SelectedIndex == 3;


                return result;

            }
        }

        /// <summary>
        /// Indexes 1 and 2 are offset-based and page-based paging. Neither needs a JSON path, so
        /// both always pass the parameter check.
        /// </summary>
        bool IsPagingSimple
        {
            get
            {
                bool result = comboBoxPagingStrategy.SelectedIndex == 1 || comboBoxPagingStrategy.SelectedIndex == 2;

               

                return result;
            }

        }

        /// <summary>
        /// Having no paging strategy (index 0) is always valid. Any other strategy must pass both
        /// the parameter check and the value check.
        /// </summary>
        bool IsPagingSettingValid

        {
            get
            {
                if (comboBoxPagingStrategy.SelectedIndex == 0)
                    return true;

                return IsPagingSettingValid_PARAM && IsPagingSettingValid_VALUE;

            }
        }

        bool IsPagingSettingValid_PARAM
        {
            get
            {
                
                if (IsPagingSimple)
                {
                    return true;
                }
                else if (IsPagingLinkStrategy)
                {


                    // For link paging, the link JSON path is valid when the returned message is
                    // null or empty; the ?? treats null as empty.
                    string message = GetInvalidJsonPathMessage(textBoxLinkPath.Text);

                    

                    return (message ?? "").Length == 0;
                }
                else if (IsPagingBookmarkStrategy)
                    { 
                    
                    return true;
                    
                }



                return true;
            }
        }




        private string GetInvalidJsonPathMessage(string rootPath)
        {
            return "";
        }

        bool IsPagingSettingValid_VALUE
        {
            get
            {
               

                // For token paging, the token JSON path is valid when the returned message is
                // empty. Every other strategy passes this check.
                if (IsPagingBookmarkStrategy)
                {
                    string message = GetInvalidJsonPathMessage(textBoxTokenValPath.Text);



                    return message.Length == 0;
                }

                return true;
            }
        }




        /// <summary>
        /// The four capture strategies turn on two panels independently. Key columns are used by
        /// indexes 1 and 3, and the high-water mark by indexes 2 and 3. Any other index leaves the
        /// label and panels unchanged. The HWM warning color is then recomputed for the new
        /// selection.
        /// </summary>
        private void comboBoxStrategy_SelectedIndexChanged(object sender, EventArgs e)
        {

            try
            {

                switch (comboBoxStrategy.SelectedIndex)
                {
                    case 0:

                        labelStrategy.Text =  ("Capture all records, all the time");
                        panelKeyCols.Enabled = false;
                        panelHWM.Enabled = false;
                        
                        break;

                    case 1:
                        labelStrategy.Text =  ("Capture all records then filter on changes");
                        panelKeyCols.Enabled = true;
                        panelHWM.Enabled = false;

                        break;

                    case 2:

                        labelStrategy.Text = ("Capture all records from last known marker");
                        panelKeyCols.Enabled = false;
                        panelHWM.Enabled = true;

                        break;

                    case 3:
                        labelStrategy.Text = ("Capture all records from last known marker then filter on changes");
                        panelKeyCols.Enabled = true;
                        panelHWM.Enabled = true;
                        break;



                }


               RefreshWarningsHWM();


            }
            catch
            {

            }

        }





        

        /// <summary>
        /// Picking a high-water-mark field from the list recolors that combo immediately.
        /// </summary>
        private void comboBoxHWM_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            RefreshWarningsHWM();

        }
    }
}
