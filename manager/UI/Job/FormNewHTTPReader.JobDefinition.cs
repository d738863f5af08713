/*
 * Builds the HTTP reader's job definition from the form's current control values each time the Job
 * property is read. One cached definition is reused: its fields are overwritten and its pointers
 * and run time are cleared. The shared Settings object is filled with a paging strategy and
 * high-water-mark fields, then packed with triggers and other options into JsonData.
 */
using ZALBEFEN.DataSync.Http.Paging;
using System;
using System.Windows.Forms;

namespace TelroVan.UI.Job
{
    public partial class FormNewHTTPReader : Form
    {
        internal ZALBEFEN.DataSync.JobReaderDefinition Job
        {
            get
            {
                // Created only on first read; later reads return the same instance, so caller
                // edits to the fields set here are replaced on the next read.
                if (_job == null) _job = new ZALBEFEN.DataSync.JobReaderDefinition() { CreatedOn = DateTime.UtcNow };
                _job.Active = true;
                string a = ReadPointer ?? "";
                // The pointer is kept only when the high-water-mark panel is enabled and the
                // pointer is non-empty; a null ReadPointer becomes "" and so clears LastTsPointer.
                if (panelHWM.Enabled && a.Length > 0)
                {
                    _job.LastTsPointer = a;
                }
                else _job.LastTsPointer = "";
                _job.LastTsDelPointer = null;
                _job.LastRunTime = null;
                // Reset on every read, even when the object was just created above.
                _job.CreatedOn = DateTime.UtcNow;
                _job.ConnectionString = _connection.ConnectionString;
                // "Manual" in any letter case, such as "MANUAL", gives an empty schedule; any
                // other text is stored as typed.
                _job.CronSchedule = (comboBoxCron.Text.ToLower() == "manual") ? "" : comboBoxCron.Text;
                _job.Initialize = false;
                _job.JobKey = textBoxJobKey.Text;
                _job.Path = ucSyncFolder1.SyncFolderSettings;
                _job.SqlRead = "";

                // These fixed values feed SyncStrategy and the JsonData object below, so the job
                // is always FULL sync with no bulk size or plugin.
                int bulkCnt = 0;
                string pluginName = "";
                string pluginArguments = "";
                string sync = "FULL";
                _job.SyncStrategy = sync;
                _job.JsonData = null;
                // Parsed from JSON text only when present; otherwise PipelineDef keeps whatever
                // the cached definition already held.
                if (PipelineDefinition != null)
                    _job.PipelineDef = Newtonsoft.Json.JsonConvert.DeserializeObject(PipelineDefinition);

                // The selected index is cast straight to the enum, so the combo box items must
                // follow the enum's value order.
                Settings.PagingStrategy = (HttpPagingStrategy)comboBoxPagingStrategy.SelectedIndex;

                switch (comboBoxPagingStrategy.SelectedIndex)
                {
                    case (int)HttpPagingStrategy.SimpleOffset:
                        Settings.OffsetStrategy = new HttpSimpleOffsetStrategy()
                        {
                            URLCountParam = null,
                            URLOffsetParam = comboBoxPagingSimpleParam.Text,
                        };
                        break;
                    case (int)HttpPagingStrategy.SimplePage:
                        Settings.OffsetStrategy = new HttpSimplePageStrategy()
                        {
                            URLCountParam = null,
                            URLPageParam = comboBoxPagingSimpleParam.Text,
                        };
                        break;
                    case (int)HttpPagingStrategy.URL:
                        Settings.OffsetStrategy = new HttpSimpleLinkStrategy()
                        {
                            URLPagePath = textBoxLinkPath.Text,
                        };
                        break;

                    case (int)HttpPagingStrategy.Token:
                        Settings.OffsetStrategy = new HttpTokenPagingStrategy()
                        {
                            TokenPath = textBoxTokenValPath.Text,
                            QueryParamName = comboBoxPagingParam.Text,
                        };
                        break;

                    // Reached for any other index, including -1 when nothing is selected, leaving
                    // no offset strategy.
                    default:
                        Settings.OffsetStrategy = null;
                        break;

                }

                // Both fields are cleared when the panel is disabled so values from an earlier
                // selection are not saved.
                if (panelHWM.Enabled)
                {
                    Settings.HighWaterMark = comboBoxHWM.Text;
                    Settings.HighWaterMarkParam = comboBoxHWMParam.Text;
                }
                else
                {
                    Settings.HighWaterMark = "";
                    Settings.HighWaterMarkParam = "";
                }

                // SendersTag is set only in DirectMode, prefixing the job key: key "orders" gives
                // "__orders". Triggers are copied to an array at the time of this read.
                dynamic j = new
                {
                    UpdateReadPointerOnExecute = true,
                    UpdateDelPointerOnExecute = true,
                    ExtraStoredProcParamsRead = "",
                    CheckBOMinCSV = false,
                    PreReadBufferRecords = 0,
                    SendersTag = DirectMode ? "__" + textBoxJobKey.Text : null,
                    ExecuteTimeoutSeconds = numericUpDownExecTimeout.Value,
                    DedupOnRead = true,
                    BulkInsertSize = bulkCnt,
                    PluginName = pluginName,
                    PluginArguments = pluginArguments,
                    PluginArgumentsList = (object)null,
                    Encoding = (object)null,
                    DBReadWritePointers = (object)null,
                    HttpSourceSettings = Settings,
                    GraphSpecSettings = (object)null,
                    Triggers = _triggers.Triggers.ToArray(),
                    TriggersEnabled = _triggers.TriggersEnabled,
                    SourceCDCSettings = SourceCDCSettings,
                    DynamicParameter = DynamicParameter,
                };

                _job.JsonData = j;
                _job.Tags = textBoxTags.Text;
                // Upsert columns are stored only when key columns are required; otherwise they are
                // cleared.
                if (IsKeyColumnsRequired)
                    _job.UpsertColumns = textBoxUpsert.Text;
                else
                    _job.UpsertColumns = "";
                _job.TimestampCol = "";
                _job.PropagateDelete = false;

                return _job;
            }
        }
    }
}
