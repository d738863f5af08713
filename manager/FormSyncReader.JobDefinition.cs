/*
 * Moves a reader job's settings between this form's controls and a JobReaderDefinition through the
 * Job property. The getter reuses or creates the cached _job, clears run pointers for new jobs,
 * then copies connection, schedule, strategy and options onto it and packs source-specific options
 * into an anonymous JsonData object. The setter takes a stored definition, writes its fields back
 * into the controls, and reads JsonData whether it arrives as a JSON string or an object. The
 * _isUpdate flag decides whether the getter resets pointers and whether the setter records the
 * loaded values in the _last* fields.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using TelroVan.UI;
using TelroVan.UI.Controls.Job;
using TelroVan.UI.Controls.Job.Source;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace TelroVan
{
    public partial class FormSyncReader : Form
    {

        internal JobReaderDefinition Job

        {

            get

            {

                // The definition is created lazily and then reused, so every read of Job
                // overwrites fields on the same instance instead of returning a fresh copy.
                if (_job == null)

                    _job = new JobReaderDefinition() { CreatedOn = DateTime.UtcNow };

                _job.Active = true;

                // For a new job the run pointers are cleared and only seeded from the form when
                // the matching option is set. For example, a timestamp column chosen with
                // ReadPointer "100" gives LastTsPointer "100", while an empty timestamp column
                // leaves it null.
                if (!_isUpdate)

                {

                    _job.LastTsPointer = null;

                    _job.LastTsDelPointer = null;

                    _job.LastRunTime = null;

                    _job.CreatedOn = DateTime.UtcNow;

                    var ts = comboBoxTimestamp.Text.Trim();

                    var tsptr = ReadPointer ?? "";

                    var tsdel = DeletePointer ?? "";

                    if (ts.Length > 0 && tsptr.Length > 0)

                    {

                        _job.LastTsPointer = tsptr;

                    }

                    // The delete pointer is kept only when deletes are propagated, so an unchecked
                    // box leaves LastTsDelPointer null even if DeletePointer has a value.
                    if (checkBoxPropagateDelete.Checked && tsdel.Length > 0)

                    {

                        _job.LastTsDelPointer = tsdel;

                    }

                }

                _job.ConnectionString = _connection.ConnectionString;

                // "Manual" in any letter case is stored as an empty schedule, and the setter turns
                // an empty schedule back into "Manual".
                _job.CronSchedule = comboBoxCron.Text.ToLower() == "manual" ? "" : comboBoxCron.Text;

                _job.Initialize = false;

                _job.JobKey = textBoxJobKey.Text;

                _job.Path = ucSyncFolder1.SyncFolderSettings;

                _job.SqlRead = SelectedSourceSystem.SourceSQL;

                bool isDB = _connection.SelectedConnectionType == ConnectionTypes.DB;



                // Only DB connections store the deleted-records method as its integer value; every
                // other connection type stores 0.
                int deleteRecordsIdentification = _connection.SelectedConnectionType == ConnectionTypes.DB ? (int)DeletedRecordsIdentification : 0;



                string deleteSqlField = DeletedRecordsIdentification == DeletedRecordsIdentification.UseCustom_DELETED_ONLY ? this.CDCTokenDeletedField : "";



                // Custom deletion SQL is stored as UTF-8 bytes in Base64 and the setter decodes it
                // the same way. UseDefault stores null.
                string deleteSql = DeletedRecordsIdentification == DeletedRecordsIdentification.UseDefault ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(this.CustomDeletedIdentificationSQL));



                _job.SyncStrategy = comboBoxStrategy.Text;

                _job.JsonData = null;

                // The pipeline text is parsed into an object here, and the setter serializes it
                // back to a string.
                _job.PipelineDef = JsonConvert.DeserializeObject(PipelineDefinition);

                // Each *SourceSettings member is filled only for its matching connection type, so
                // at most one of them is non-null. TopNOverride takes the spinner value only on DB
                // connections with TopN checked and bypass unchecked. For example, checked TopN,
                // no bypass and 500 gives 500, while turning bypass on gives 0. Outside DirectMode
                // KeepChangeLogFiles is always true.
                _job.JsonData = new

                {

                    AuditLogEnabled = checkBoxAuditLog.Checked,

                    KeepChangeLogFiles = DirectMode ? checkBoxKeepChangeLogFiles.Checked : true,

                    EncryptionFile = _target.ConnectionType == ConnectionTypes.Drive ? textBoxEncFile.Text : "",

                    BypassTopN = isDB ? checkBoxBypassTopN.Checked : false,

                    TopNOverride = isDB ? ((!(checkBoxBypassTopN.Checked || !checkBoxTopN.Checked)) ? (Convert.ToInt32(numericUpDownTopN.Value)) : 0) : 0,

                    CustomDbMonitoringThroughKeystore = DirectMode ? ("__" + textBoxJobKey.Text) : null,

                    ExecutionTimeout = Convert.ToInt32(numericUpDownExecTimeout.Value),

                    BypassSchemaDetection = isDB ? checkBoxBypassSchemaExtraction.Checked : true,

                    DeletedRecordsMethod = deleteRecordsIdentification,

                    DeletedRecordsSQL = deleteSql,

                    CDCTokenDeletedField = deleteSqlField,

                    MessagingSourceSettings = _connection.SelectedConnectionType == ConnectionTypes.Messaging ? SelectedSourceSystem.Settings : null,

                    DriveSourceSettings = _connection.SelectedConnectionType == ConnectionTypes.Drive ? SelectedSourceSystem.Settings : null,

                    SQLSourceSettings = _connection.SelectedConnectionType == ConnectionTypes.DB ? SelectedSourceSystem.Settings : null,

                    HttpSourceSettings = _connection.SelectedConnectionType == ConnectionTypes.HTTP ? SelectedSourceSystem.Settings : null,

                    BigDataSourceSettings = _connection.SelectedConnectionType == ConnectionTypes.BigData ? SelectedSourceSystem.Settings : null,

                    JobTriggers = _triggers.Triggers.ToArray(),

                    JobTriggersEnabled = _triggers.TriggersEnabled,

                    CDCSettings = SourceCDCSettings,

                    DynamicParameter = DynamicParameter

                };

                _job.Tags = textBoxTags.Text;

                // Strategy names are compared case-insensitively. Full, cdc and initialize keep
                // upsert and timestamp settings, window clears them, and any other strategy leaves
                // the earlier values on _job untouched.
                if (comboBoxStrategy.Text.ToLower() == "full" || comboBoxStrategy.Text.ToLower() == "cdc" || comboBoxStrategy.Text.ToLower() == "initialize")

                {

                    _job.UpsertColumns = textBoxUpsert.Text;

                    _job.TimestampCol = SelectedSourceSystem.IsSourceSELECT ? comboBoxTimestamp.Text : "";

                    // Delete propagation needs upsert columns and is never enabled for initialize.
                    // For example, "cdc" with an empty upsert box stores false.
                    if (comboBoxStrategy.Text.ToLower() != "initialize" && _job.UpsertColumns.Trim().Length > 0)

                        _job.PropagateDelete = checkBoxPropagateDelete.Checked;

                    else

                        _job.PropagateDelete = false;

                }

                else if (comboBoxStrategy.Text.ToLower() == "window")

                {

                    _job.UpsertColumns = "";

                    _job.TimestampCol = "";

                    _job.PropagateDelete = false;

                }

                return _job;

            }

            set

            {

                // A null value is ignored and the form is left as it was.
                if (value != null)

                {

                    _job = value;

                    _connection.ConnectionString = _job.ConnectionString;

                    textBoxJobKey.Text = _job.JobKey;

                    if (SelectedSourceSystem != null)

                        SelectedSourceSystem.SourceSQL = _job.SqlRead;

                    comboBoxCron.Text = _job.CronSchedule.Trim() == "" ? "Manual" : _job.CronSchedule;

                    ucSyncFolder1.SyncFolderSettings = _job.Path;

                    // The mode is reset to the default before JsonData is read, so a job without a
                    // valid DeletedRecordsMethod shows the default.
                    DeletedRecordsIdentification = DeletedRecordsIdentification.UseDefault;

                    if (_job.JsonData != null && _job.JsonData.ToString().Length > 0)

                    {

                        // A string is parsed with JsonConvert into a dynamic JSON object, and any
                        // other value is used as it is. Later member reads on settings are
                        // dynamic, so a missing member comes back null or throws depending on how
                        // it is used.
                        dynamic settings = _job.JsonData is string ? JsonConvert.DeserializeObject(_job.JsonData) : _job.JsonData;

                        // A missing ExecutionTimeout puts 0 in the spinner.
                        numericUpDownExecTimeout.Value = settings.ExecutionTimeout ?? 0;



                        if (settings.BypassSchemaDetection != null)

                            checkBoxBypassSchemaExtraction.Checked = (bool)settings.BypassSchemaDetection;



                        // Each empty catch limits a missing or mistyped member to its own block,
                        // so the rest of the settings still load.
                        try

                        {

                            if (settings.CDCSettings != null)

                            {

                                SelectedSourceSystem.CDCSettings = settings.CDCSettings;

                            }

                        }

                        catch { }



                        try

                        {

                            // This mirrors the getter: the TopN count is restored only when bypass
                            // is off and the stored override is positive, otherwise the spinner
                            // keeps its current value.
                            checkBoxBypassTopN.Checked = settings.BypassTopN;

                            if (!checkBoxBypassTopN.Checked)

                            {

                                checkBoxTopN.Checked = settings.TopNOverride > 0;

                                if (settings.TopNOverride > 0)

                                    numericUpDownTopN.Value = settings.TopNOverride;

                            }



                            checkBoxAuditLog.Checked = settings.AuditLogEnabled == null ? false : (bool)settings.AuditLogEnabled;



                        }

                        catch { }



                        try

                        {

                            if (settings.KeepChangeLogFiles != null)

                            {

                                checkBoxKeepChangeLogFiles.Checked = settings.KeepChangeLogFiles;

                            }

                        }

                        catch { }



                        textBoxEncFile.Text = settings.EncryptionFile;



                        // Stored 1 maps to UpdateAndDeleteSQL and 2 to UseCustom_DELETED_ONLY; any
                        // other number keeps the default set above. The token field is kept only
                        // for the deleted-only mode.
                        if (settings.DeletedRecordsMethod != null)

                        {

                            int deletedMethod = 0;

                            if (int.TryParse(settings.DeletedRecordsMethod.ToString(), out deletedMethod))

                            {

                                if (deletedMethod == 1 || deletedMethod == 2)

                                {

                                    if (settings.DeletedRecordsSQL != null)

                                        CustomDeletedIdentificationSQL = Encoding.UTF8.GetString(Convert.FromBase64String(settings.DeletedRecordsSQL.ToString()));

                                    DeletedRecordsIdentification = deletedMethod == 1 ? DeletedRecordsIdentification.UpdateAndDeleteSQL : DeletedRecordsIdentification.UseCustom_DELETED_ONLY;

                                    this.CDCTokenDeletedField = DeletedRecordsIdentification == DeletedRecordsIdentification.UseCustom_DELETED_ONLY ? settings.CDCTokenDeletedField : null;

                                }

                            }



                            // This block sits inside the DeletedRecordsMethod check, so dynamic
                            // parameters are restored only when that member is present.
                            try

                            {

                                if (settings.DynamicParameter != null)

                                {

                                    DynamicParameter = ((JObject)settings.DynamicParameter).ToObject<DynamicParameter>();

                                    if (SelectedSourceSystem != null)

                                        SelectedSourceSystem.SetDynamicParameters(DynamicParameter);

                                }



                            }

                            catch { }

                        }



                        // The source system gets the whole settings object, not just its own
                        // *SourceSettings member.
                        if (SelectedSourceSystem != null)

                            SelectedSourceSystem.Settings = settings;



                        try

                        {

                            // Triggers are copied out of the JSON array into a list of objects,
                            // and a missing member sets the list to null. TriggersEnabled is true
                            // only when the member exists and is true.
                            _triggers.Triggers = settings.JobTriggers == null ? null : ((JArray)settings.JobTriggers).ToArray().ToList<object>();



                            _triggers.TriggersEnabled = settings.JobTriggersEnabled != null && (bool)settings.JobTriggersEnabled;

                        }

                        catch { }



                    }

                    // The label is refreshed after JsonData has been read, so it shows the final
                    // mode, including the default when nothing was stored.
                    this.SetDeletedMethodIdentificationText(DeletedRecordsIdentification);

                    if (_job.PipelineDef != null)

                        PipelineDefinition = JsonConvert.SerializeObject(_job.PipelineDef);



                    textBoxTags.Text = _job.Tags ?? "";



                    // This matches by substring, not by equality: names containing "full" or "cdc"
                    // select index 0 and those containing "window" select index 1. Any other name
                    // leaves the combo box as it was.
                    if (_job.SyncStrategy.ToLower().Contains("full") || _job.SyncStrategy.ToLower().Contains("cdc"))

                    {

                        this.comboBoxStrategy.SelectedIndex = 0;

                        textBoxUpsert.Text = _job.UpsertColumns;

                        comboBoxTimestamp.Text = _job.TimestampCol;

                        // This tests the combo text after index 0 was selected, so it follows the
                        // item at that index and not the stored strategy name.
                        if (comboBoxStrategy.Text.ToLower() != "initialize")

                            checkBoxPropagateDelete.Checked = _job.PropagateDelete;

                    }

                    else if (_job.SyncStrategy.ToLower().Contains("window"))

                    {

                        this.comboBoxStrategy.SelectedIndex = 1;

                        textBoxUpsert.Text = "";

                        comboBoxTimestamp.Text = "";

                        checkBoxPropagateDelete.Checked = false;

                    }

                    // For a new job the loaded upsert, timestamp and delete values are remembered
                    // in the _last* fields.
                    if (!_isUpdate)

                    {

                        _lastUpsertVal = textBoxUpsert.Text;

                        _lastTsVal = comboBoxTimestamp.Text;

                        _lastDelCheck = checkBoxPropagateDelete.Checked;

                    }

                }

            }

        }

    }

}
