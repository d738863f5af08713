/*
 * Maps form state to and from the sync pipeline and a job writer definition. The pipeline's
 * components round-trip through TransformationManager as one serialized string. The writer is read
 * from and stored on _target, and its error handling waits in _writerFailureOptions until the
 * getter writes it back.
 */
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Transformation;
using Quartz.Util;


namespace TelroVan
{
    public partial class FormSyncReader : Form
    {
        private string PipelineDefinition
        {
            get
            {
                var transformations = _pipeline.PipelineComponents;
                return TransformationManager.SerializeAll(transformations);
            }
            set
            {
               var transformations = TransformationManager.DeserializeAll(value);
                _pipeline.PipelineComponents = transformations;
            }
        }


        internal JobWriterDefinition JobWriter
        {
            get
            {
                if(!DirectMode) return null;

                // The writer is looked up under the job key prefixed with "__", so key "Orders"
                // asks _target for "__Orders".
                var writer = _target.GetJobWriter("__" + textBoxJobKey.Text);
                // Choosing "Manual" in any letter case stores an empty cron schedule.
                writer.CronSchedule = comboBoxCron.Text.ToLower() == "manual"
                    ? ""
                    : comboBoxCron.Text;
                writer.SourceJobKey = textBoxJobKey.Text;
                writer.Path = ucSyncFolder1.SyncFolderSettings;
                writer.Options.AuditLogEnabled = checkBoxAuditLog.Checked;
                writer.Options.ErrorHandling = _writerFailureOptions;
                writer.JsonData = null; //clean up any data lefover from the last load job
                return writer;

            }
            set
            {
                // A null value, or a missing _target, leaves everything unchanged.
                if (value == null) return;

                if (_target != null)
                {
                    _target.SetJobWriter(value);
                    if (value.Options != null)
                        _writerFailureOptions = value.Options.ErrorHandling;
                }

            }
        }
    }
}
