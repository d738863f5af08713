/*
 * Holds the script-related options of the ucTarget control. Two link labels open a SQL script
 * builder seeded with the label's current text and copy the result back only when the dialog
 * returns OK. A picture box opens a function picker that fills the target-object combo box.
 * GetCurrentScriptExecOptions takes a snapshot of the UI state and the job writer's identifiers,
 * and ResolveTargetObject passes that snapshot to BaseTargetSystem to resolve a target name.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Targets;
using TelroVan.UI.Controls.Other;
using TelroVan.UI.Management;
using Newtonsoft.Json;
using Quartz.Util;
using System;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class ucTarget : System.Windows.Forms.UserControl, IParentTarget
    {
        internal Control CurrentDriveControl { get; set; }
        /// <summary>
        /// The cast yields null while CurrentDriveControl is null, and it throws if the assigned
        /// control does not implement ITargetControl.
        /// </summary>
        internal TelroVan.Controls.Target.ITargetControl ICurrentDriveControl { get { return (TelroVan.Controls.Target.ITargetControl)CurrentDriveControl; } }
        internal TelroVan.Controls.Target.ITargetControl ICurrentTargetUpsertControl { get { return (TelroVan.Controls.Target.ITargetControl)CurrentTargetUpsertControl; } }
        internal TelroVan.Controls.Target.ITargetControl ICurrentTargetDeleteControl { get { return (TelroVan.Controls.Target.ITargetControl)CurrentTargetDeleteControl; } }
        internal Control CurrentTargetUpsertControl { get; set; }
        internal Control CurrentTargetDeleteControl { get; set; }

        //
        // Events
        //
        private void linkLabelInitScript_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any exception from building or showing the dialog is swallowed, and the label keeps
            // its previous text.
            try
            {
                FormBuildSQLScript frmInitScript = new FormBuildSQLScript(FormBuildSQLScript.SQLScriptKind.Initialization);
                frmInitScript.SQLScript = labelInitScript.Text;

                var result = frmInitScript.ShowDialog(this);
                // Only OK writes the script back, so cancelling leaves labelInitScript unchanged.
                if (result == DialogResult.OK)
                {
                    labelInitScript.Text = frmInitScript.SQLScript;
                }
            }
            catch { }
        }
        private void linkLabelCompletionScript_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FormBuildSQLScript frmFinalScript = new FormBuildSQLScript(FormBuildSQLScript.SQLScriptKind.Finalization);
                frmFinalScript.SQLScript = labelFinalScript.Text;

                var result = frmFinalScript.ShowDialog(this);
                // Same flow as the initialization script, but it targets labelFinalScript and uses
                // the Finalization kind.
                if (result == DialogResult.OK)
                {
                    labelFinalScript.Text = frmFinalScript.SQLScript;
                }
            }
            catch { }
        }

        private void comboBoxTargetObject_TextChanged(object sender, EventArgs e)
        {
            try
            {
            }
            catch { }
        }

        //
        // Internal methods
        //

        public bool DriftingAutoAdjustColumns { get; set; } = false;
        public bool DriftingAutoAdjustDataTypes { get; set; } = false;
        public bool AutoAddTrackingDates { get; set; } = false; // auto-add (true) update-in and insert-in

        private ScriptExecOptions GetCurrentScriptExecOptions()
        {
            // Each timestamp comes from its own UtcNow read, so ExecutionId and SourceExecutionId
            // can differ by a millisecond; a read of 1700000000123 ms gives "1700000000123".
            ScriptExecOptions sso = new ScriptExecOptions() { ExecutionDate = DateTime.UtcNow, ExecutionId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(), SourceExecutionId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() };

            // With a job writer, Guid and JobKey come from it, so repeated calls within one job
            // share them. Without one, each call gets a fresh Guid and an empty JobKey.
            sso.Guid = _jobWriter == null ? Guid.NewGuid().ToString() : _jobWriter.Guid; // to support unique-value functions within single job
            sso.JobKey = _jobWriter == null ? String.Empty : _jobWriter.JobKey; // to support unique-value functions within single job
            sso.TargetObject = comboBoxTargetObject.Text;
            sso.UpsertColumns = _upsertColumns;

            // schema-drifting
            sso.AutoAdjustTargetSchema = checkBoxHighPerformance.Checked && comboBoxSchemaDrifting.SelectedIndex == 3;
            sso.AutoAdjustNewColumns = checkBoxHighPerformance.Checked && comboBoxSchemaDrifting.SelectedIndex == 2;
            sso.AutoAdjustExistingColumns = checkBoxHighPerformance.Checked && comboBoxSchemaDrifting.SelectedIndex == 1;

            // auto-create tracking date fields (update-in and insert-in)
            sso.AutoAddTrackingDateFields = checkBoxHighPerformance.Checked && checkBoxAutoAddTackingDateFields.Checked;

            return sso;
        }

        private string ResolveTargetObject(string targetObject)
        {
            ScriptExecOptions sso = GetCurrentScriptExecOptions();
            // A fresh snapshot is built on every call, so resolution sees the current UI values.
            // Connection items and the remaining arguments are passed as null and false.
            string resolvedTargetObject = BaseTargetSystem.ResolveTargetObjectName(targetObject, sso, null/*ConnectionItems*/, null, false, false);
            return resolvedTargetObject;
        }

        private void pictureBoxFunctionFileName_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker starts from the combo's current text, and the dynamic-parameters and
                // schema nodes are removed before it is shown.
                FormAlravioFunction frmEnzoFunctions = new FormAlravioFunction(comboBoxTargetObject.Text, _syncStore, null, null, ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                frmEnzoFunctions.RemoveDynamicParametersNode();
                frmEnzoFunctions.RemoveSchemaNode();

                var result = frmEnzoFunctions.ShowDialog(this);
                if (result == DialogResult.OK) comboBoxTargetObject.Text = frmEnzoFunctions.Function;
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's component container is released only on explicit disposal, while
            // base.Dispose always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
