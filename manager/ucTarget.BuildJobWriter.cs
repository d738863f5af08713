/*
 * Builds a writer job definition from the control's current settings and returns it. A single
 * cached instance is reused across calls, so each call overwrites and returns the same object.
 * When the control is not in update mode, the run-history fields are cleared and a new creation
 * time is stamped; in update mode they are kept. The target name, keys, scripts and a
 * per-connection-type options object are then filled from the UI state.
 */
using System;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using System.Dynamic;
using Newtonsoft.Json;

namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
        public JobWriterDefinition GetJobWriter(string jobKey)
        {
            // Created only on the first call; later calls reuse and modify this same instance.
            if(_jobWriter == null) _jobWriter = new JobWriterDefinition();
            _jobWriter.Active = true;
            // Only new definitions lose their run history, so an update keeps the previous
            // LastRunTime, LastSchemaHash and LastExecutionId.
            if (!_isUpdate)
            {                
                _jobWriter.LastRunTime = null;
                _jobWriter.LastSchemaHash = null;
                _jobWriter.LastExecutionId = null;
                _jobWriter.CreatedOn = DateTime.UtcNow;
            }

            // The default target name is the upper-cased enum name, e.g. ConnectionTypes.Messaging
            // gives "MESSAGING". For DB it is replaced below.
            _jobWriter.TargetSystem = Enum.GetName(typeof(ConnectionTypes), ConnectionType).ToUpper();
            if (ConnectionType == ConnectionTypes.DB)
            {
                switch (SelectedTargetSystem)
                {
                    case 0:
                        _jobWriter.TargetSystem = "SQLServer";
                        break;
                    case 1:
                        _jobWriter.TargetSystem = "SQLServerCustom";
                        break;
                    case 2:
                        _jobWriter.TargetSystem = "ODBC";
                        break;
                    default:
                        // An index outside 0–2 throws after Active and the history fields were
                        // already set, leaving the cached definition partly updated.
                        throw (new Exception("Feature is not implemented"));
                }
            }
            _jobWriter.ConnectionString = ConnectionString;
            _jobWriter.CronSchedule = "";
            _jobWriter.JobKey = jobKey;
            _jobWriter.SourceJobKey = jobKey;
            // Only DB targets carry a target object; every other type stores null.
            _jobWriter.TargetObject = ConnectionType == ConnectionTypes.DB ? TargetObject : null;
            _jobWriter.InitialExecutionId = "";
            _jobWriter.JsonData = null;
            _jobWriter.UpsertColumns = UpsertColumns;
            _jobWriter.PropagateDelete = PropagateDelete;

            // The options object gets different properties per connection type. A type not matched
            // below gets an empty object.
            dynamic exo = new ExpandoObject();
            if (ConnectionType == ConnectionTypes.DB)
            {
                exo.ExecTimeout = ExecutionTimeout;
                exo.BatchCount = BatchCount;
                exo.InitScript = labelInitScript.Text;
                exo.FinalScript = labelFinalScript.Text;
                // Each of the three schema-drift flags tests a different combo index, so at most
                // one is true. Index 0 sets none of them, and all are false unless the
                // high-performance box is checked.
                exo.AutoAdjustTargetSchema = checkBoxHighPerformance.Checked && comboBoxSchemaDrifting.SelectedIndex == 3;
                exo.AutoAdjustNewColumns = checkBoxHighPerformance.Checked && comboBoxSchemaDrifting.SelectedIndex == 1;
                exo.AutoAdjustExistingColumns = checkBoxHighPerformance.Checked && comboBoxSchemaDrifting.SelectedIndex == 2;
                exo.AutoAddTrackingDateFields = checkBoxHighPerformance.Checked && checkBoxAutoAddTackingDateFields.Checked;
            }

            else if (ConnectionType == ConnectionTypes.HTTP)
            {
                exo.ExecTimeout = ExecutionTimeout;
                exo.BatchCount = BatchCount;
                exo.HttpUpsertSettings = this.OptionsUpsert;
                exo.HttpDeleteSettings = this.OptionsDelete;
            }


            else if (ConnectionType == ConnectionTypes.Messaging)
            {
                exo.ExecTimeout = ExecutionTimeout;
                exo.BatchCount = BatchCount;
                exo.MessagingUpsertSettings = OptionsUpsert;
                exo.MessagingDeleteSettings = OptionsDelete;
                exo.IsPassthroughMessaging = false;
            }

            else if (ConnectionType == ConnectionTypes.BigData)
            {
                exo.ExecTimeout = ExecutionTimeout;
                exo.BatchCount = BatchCount;
                exo.BigDataUpsertSettings = OptionsUpsert;
                exo.BigDataDeleteSettings = OptionsDelete;
                exo.IsPassthrough = false;
            }
            else if (ConnectionType == ConnectionTypes.Drive)
            {
                exo.ExecTimeout = ExecutionTimeout;
                exo.BatchCount = BatchCount;
                exo.TargetFileOptions = TargetFileOptions;
            }
            _jobWriter.Options = exo;
            _jobWriter.PipelineDef = null;

            // Target system 0 on DB stores empty scripts. Otherwise the upsert script is copied,
            // and the delete script is copied only when deletes are propagated, e.g.
            // PropagateDelete false gives "".
            if (ConnectionType == ConnectionTypes.DB && SelectedTargetSystem == 0)
            {
                _jobWriter.UpsertScript = "";
                _jobWriter.DeleteScript = "";
            }
            else
            {
                _jobWriter.UpsertScript = UpsertScript;
                _jobWriter.DeleteScript = PropagateDelete ? DeleteScript : "";
            }
            return _jobWriter;
        }
    }
}
