/*
 * Maps a sync job definition to and from the form's controls through one property. The getter
 * lazily creates the cached _job, copies control values into it, and pins several fields to fixed
 * values. The setter does the reverse: it stores the given definition and fills the controls from
 * it. Both sides share _job, the _connection object and the PipelineDefinition string. Reading Job
 * after setting it returns the same instance, updated with any edits made in the form.
 */
using ZALBEFEN;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class FormSyncConsumer : Form
    {
        /// <summary>
        /// Every read rewrites fields on the cached _job, so two reads return the same object and
        /// the second overwrites the first's values.
        /// </summary>
        internal JobReaderDefinition Job
        {
            get
            {
                if (_job == null)
                    _job = new JobReaderDefinition() { Active = true, CreatedOn = DateTime.UtcNow };
                // Unless the form is editing an existing job, the run pointers and last run time
                // are cleared and the creation time is reset.
                if (!_isUpdate)
                {
                    _job.LastTsPointer = null;
                    _job.LastTsDelPointer = null;
                    _job.LastRunTime = null;
                    _job.CreatedOn = DateTime.UtcNow;
                }
                _job.ConnectionString = _connection.ConnectionString;
                // These fields are fixed on every read and overwrite whatever the setter loaded,
                // e.g. SyncStrategy is always "Full".
                _job.CronSchedule = "";
                _job.Initialize = false;
                _job.JobKey = textBoxJobKey.Text;
                _job.Path = ucSyncFolder1.SyncFolderSettings;
                _job.SqlRead = "";
                _job.SyncStrategy = "Full";
                _job.JsonData = null;
                _job.PipelineDef = JsonConvert.DeserializeObject(PipelineDefinition);
             
                // In direct mode, the database name is "__" plus the job key, so key "orders"
                // gives "__orders". Outside direct mode it is null, and KeepChangedLogFiles is
                // forced true whatever the checkbox shows.
                dynamic jdata = new
                {
                    AuditLogEnabled = checkBoxAuditLog.Checked,
                    KeepChangedLogFiles = (!DirectMode || checkBoxKeepChangeLogFiles.Checked),
                    Sync2SQLServer = true,
                    Sync2SQLServerDataBaseName = DirectMode ? $"__{textBoxJobKey.Text}" : null,
                    MessagingOptions = BuildMessagingOptions()
                };
                _job.JsonData = jdata;
                _job.Tags = textBoxTags.Text;
                _job.UpsertColumns =textBoxUpsert.Text;
                _job.TimestampCol = "";
                _job.PropagateDelete = false;
                return _job;
            }
            set
            {
                // A null value is ignored, so the cached job and the controls stay as they were.
                if (value != null)
                {
                    _job = value;
                    _connection.ConnectionString = _job.ConnectionString;
                    textBoxJobKey.Text = _job.JobKey;
                    textBoxUpsert.Text = _job.UpsertColumns;
                    ucSyncFolder1.SyncFolderSettings =_job.Path;
                    // JsonData is checked for null and for an empty string form before any of its
                    // members are read.
                    if (_job.JsonData != null && _job.JsonData.ToString().Length > 0)
                    {
                        checkBoxAuditLog.Checked = _job.JsonData.AuditLogEnabled != null && (bool)_job.JsonData.AuditLogEnabled;
                        // MessagingOptions may already be a typed object, as built by the getter,
                        // or a JObject after deserialization; both cases end as MessagingOptions.
                        MessagingOptions mop = (_job.JsonData.MessagingOptions is MessagingOptions) ? _job.JsonData.MessagingOptions : ((JObject)_job.JsonData.MessagingOptions).ToObject<MessagingOptions>();
                        comboBoxSourceMessagingFormat.SelectedIndex = (int)mop.MessageProcessing;
                        checkBoxMessagingBatchCount.Checked = mop.MessagingBatchEnabled;
                        // When batching is off, the count and flush controls keep their previous
                        // values.
                        if (mop.MessagingBatchEnabled)
                        {
                            numericUpDownMessagingBatchCount.Value = mop.MessagingBatchCount;
                            numericUpDownMessagingFlush.Value = mop.MessagingFlushTTL;
                        }
                        textBoxMessagingSampleMessage.Text = mop.MessagingSampleMsg;
                        textBoxMessagingContentCol.Text = mop.MessagingContentColumn;
                        textBoxTxColRootPath.Text = mop.RootPath;
                        checkBoxIncludeHeaders.Checked = mop.IncludeHeaders;
                        checkBoxIncludeMetadata.Checked = mop.IncludeMetadata;
                        textBoxHeaders.Text = mop.HeaderFields;
                        textBoxMetadata.Text = mop.MetadataFields;
                        comboBoxQueueName.Text = mop.QueueNameOverride;
                        textBoxMessageGroupName.Text = mop.MessagingGroupName ?? "";
                        textBoxPartitionKeys.Text = mop.PartitionKeys ?? "";
                        // Any error while reading or converting KeepChangedLogFiles is swallowed
                        // and leaves the checkbox unchanged.
                        try
                        {
                            if (_job.JsonData.KeepChangedLogFiles != null)
                            {
                                checkBoxKeepChangeLogFiles.Checked = _job.JsonData.KeepChangedLogFiles;
                            }
                        }
                        catch { }
                    }
                    // The pipeline round-trips through JSON text: the getter parses
                    // PipelineDefinition and this line serializes it back.
                    if (_job.PipelineDef != null)
                        PipelineDefinition = Newtonsoft.Json.JsonConvert.SerializeObject(_job.PipelineDef);
                    textBoxTags.Text = _job.Tags ?? "";
                }
            }
        }
    }
}
