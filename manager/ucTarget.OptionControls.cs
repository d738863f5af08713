/*
 * Rebuilds the target-specific option editors on this control when the connection's target
 * changes. SetTargetOptions parses the resolved connection string as JSON and takes a target name
 * from its service field, falling back to displayName. If the name differs from the current
 * editors' TargetType, or a reload is forced, it drops the current editors and asks
 * TargetControlManager for new upsert and delete editors. It then sizes the batch and timeout
 * inputs from the upsert editor's limits. The upsert editor goes on the upsert tab, or into the
 * messaging panel when RawMessagePassthrough or IsBigDataTarget is set, and the delete editor is
 * added only in the ordinary case.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroVan.Controls.Target;
using System.Net.Http;
using System.ServiceProcess;
using System.Data.Common;
using System.Security.Cryptography;
using Quartz;

namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
        internal void SetTargetOptions(bool forceReload = false)
        {
			var conStr = _syncStore.ResolveConnectionString(_connection.ConnectionString);
			dynamic config = JsonConvert.DeserializeObject(conStr);
			string targetName = config?.service?.ToString().ToLower();
			if (string.IsNullOrEmpty(targetName)) targetName = config?.displayName?.ToString().ToLower();

			var retVal = false;
            // A null config also clears the upsert editor, but no replacement follows because the
            // rebuild below needs a config; retVal records that the editor was dropped.
            if (CurrentTargetUpsertControl != null && (forceReload || config == null || (CurrentTargetUpsertControl as ITargetControl).TargetType != targetName))
            {
                if (tabPageUpsert.Controls.Contains(CurrentTargetUpsertControl)) tabPageUpsert.Controls.Remove(CurrentTargetUpsertControl);
                if (panelTargetMessagingOptions.Controls.Contains(CurrentTargetUpsertControl)) panelTargetMessagingOptions.Controls.Remove(CurrentTargetUpsertControl);
                CurrentTargetUpsertControl = null;
                retVal = true;
            }

            // A forced reload alone does not clear the delete editor here.
            if (CurrentTargetDeleteControl != null && config != null && (CurrentTargetDeleteControl as ITargetControl).TargetType != targetName)
            {
                tabPageDelete.Controls.Remove(CurrentTargetDeleteControl);
                CurrentTargetDeleteControl = null;
            }

            if (config != null && (CurrentTargetUpsertControl == null || retVal))
            {
                // HTTP connections use the "http" editor whatever the service name is.
                CurrentTargetUpsertControl = TargetControlManager.GetControl(_connection.SelectedConnectionType == ConnectionTypes.HTTP ? "http" : config.service?.ToString());
                CurrentTargetDeleteControl = TargetControlManager.GetControl(_connection.SelectedConnectionType == ConnectionTypes.HTTP ? "http" : config.service?.ToString());

			    if (CurrentTargetUpsertControl != null)
			    {
				    panelTargetMessagingOptions.Visible = RawMessagePassthrough || IsBigDataTarget;
				    tabControlHttp.Visible = !(IsBigDataTarget) && !(RawMessagePassthrough);
				    // The maximum is set before the value check, so the batch input stays within
				    // the editor's limit. With a default of 100 and a current value of 500, a
				    // batch-capable editor resets the value to 100.
				    numericUpDownBatch.Maximum = ICurrentTargetUpsertControl.MaxBatchValue;
                    if (ICurrentTargetUpsertControl.SupportsBatch && numericUpDownBatch.Value > ICurrentTargetUpsertControl.DefaultBatchValue) numericUpDownBatch.Value = ICurrentTargetUpsertControl.DefaultBatchValue;
				    // Zero counts as unset, so only then is the editor's default timeout applied
				    // and a value the user entered is kept.
				    if (ICurrentTargetUpsertControl.SupportsExecTimeout && numericUpDownExecTimeout.Value == 0) numericUpDownExecTimeout.Value = ICurrentTargetUpsertControl.DefaultExecTimeout;
				    ICurrentTargetUpsertControl.SetDeleteMode(false);
				    ICurrentTargetUpsertControl.TargetContainer = this;
				    Control ctlContainer;
				    if (!(RawMessagePassthrough) && !(IsBigDataTarget)) ctlContainer = tabPageUpsert;
				    else ctlContainer = panelTargetMessagingOptions;
				    ctlContainer.Controls.Add(CurrentTargetUpsertControl);
				    panelTargetMessagingOptions.Dock = IsBigDataTarget ? DockStyle.Fill : DockStyle.Top;
				    CurrentTargetUpsertControl.Dock = IsBigDataTarget ? DockStyle.Fill : DockStyle.Top;
			    }

			    if (CurrentTargetDeleteControl != null && !(RawMessagePassthrough) && !(IsBigDataTarget))
			    {
				    ICurrentTargetDeleteControl.SetDeleteMode(true);
				    ICurrentTargetDeleteControl.TargetContainer = this;
				    // Any control with the same Name is removed first so the tab never holds two
				    // delete editors.
				    if (tabPageDelete.Controls.ContainsKey(CurrentTargetDeleteControl.Name)) tabPageDelete.Controls.RemoveByKey(CurrentTargetDeleteControl.Name);
				    tabPageDelete.Controls.Add(CurrentTargetDeleteControl);
				    CurrentTargetDeleteControl.Dock = DockStyle.Top;
                }
            }

		}
	}
}
