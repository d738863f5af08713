/*
 * Defines the job list's column layout and per-job menu permissions for the main form, plus
 * helpers that reset the displays, show or hide panels from the selected agent's state, test jobs
 * against the current filter text, and keep the filter dropdown in step with the job tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan
{
	public partial class FormMain : Form
	{
		public class JobDisplaySettings
		{
			/// <summary>
			/// These three arrays are parallel: index i pairs a header label, a field name and a
			/// width, so they must stay the same length.
			/// </summary>
			public string[] DisplayColumns = new string[] { "Name", "Status", "System", "Last Run On", "Schedule", "Path", "Last Error", "Guid" };
			public string[] DisplayFields = new string[] { "JobKey", "Status", "SystemName", "LastRunOn", "Schedule", "Path", "LastError", "Guid" };
			public int[] DefaultWidth = new int[] { 150, 90, 150, 120, 120, 150, 200, 110 };

			public ColumnHeader[] AllColumns
			{
				get
				{
					// Each read builds new headers, e.g. index 3 gives "Last Run On", width 120,
					// Tag "LastRunOn".
					List<ColumnHeader> colHeaders = new List<ColumnHeader>();
					for (int i = 0; i < DisplayColumns.Length; i++)
					{
						ColumnHeader c = new ColumnHeader { Text = DisplayColumns[i], Width = DefaultWidth[i],Tag= DisplayFields[i] };
						colHeaders.Add(c);
					} 
					return colHeaders.ToArray();
				}
			}
		}

		public class JobMenuOptions
		{
			public bool CanStop { get; set; }
			public bool CanEnable { get; set; }
			public bool CanDisable { get; set; }
			public bool CanRun { get; set; }
			public bool CanReplay { get; set; }
			public bool CanResync { get; set; }
			public bool CanSendTestRecord { get; set; }
			public bool CanCreateFromSourceJob { get; set; }
			public bool CanEditPointers { get; set; }
		}

		#region Private Methods
		/// <summary>
		/// Clear down all the displays
		/// </summary>
		void ClearDisplays()
		{
			listViewJobs.Items.Clear();
			textBoxOutput.Clear();

			toolStripJobs.Enabled = false;
			panelErrorMessage.Visible = false;
			panelLicenseExpired.Visible = false;
			bindingSource.DataSource = null;
			bindingSourceStats.DataSource = null;
		}

		private void UpdatePanelVisibilities()
		{
			// The message panel shows only when the agent has no error and is not running.
			panelMessage.Visible = !SelectedAgent.HasError && !SelectedAgent.RunningStatus;
			
			RefreshMenuStatus();
			
			labelLicenseErrorMsg.Text = "";// default

			panelLicenseExpired.Visible = !SelectedAgent.IsLicenseActive;
			// An inactive license both shows the expiry panel and disables the job list.
			listViewJobs.Enabled = SelectedAgent.IsLicenseActive;
			if (!SelectedAgent.IsLicenseActive)
			{
				if (SelectedAgent.IsLicenseEvaluation)
					labelLicenseErrorMsg.Text = "Your license has expired. Please contact us at support@vendor.example for assistance.";
				else
					labelLicenseErrorMsg.Text = "Your license has expired or is invalid. Please contact us at support@vendor.example for assistance.";


			}


			if (SelectedAgent.HasError)
			{
				labelErrorMessage.Text = "ERROR: " + SelectedAgent.LastErrorMessage;
			}

			
		}

		/// <summary>
		/// Returns true when any field matches the filter. Text fields are lowercased before
		/// Contains, Guid is compared exactly, null Tags, system names and Path count as empty, and
		/// an empty filter matches every job.
		/// </summary>
		private bool IsFilteredOut(ZALBEFEN.DataSync.JobInfoPackageSummary p)
		{
			string filter = CurrentFilter;

			return ((p.Tags ?? "").ToLower().Contains(filter)
						|| p.Guid == filter
						|| p.JobKey.ToLower().Contains(filter) 
						|| (p.SourceSystemName ?? "").ToLower().Contains(filter)
						|| (p.TargetSystemName ?? "").ToLower().Contains(filter)
						|| p.Status.ToLower().Contains(filter) 
						|| (p.Path ?? "").ToLower().Contains(filter));
		}

		void RefreshFilterOptions()
		{
			// A differing count forces a rebuild without comparing contents.
			bool refresh = (toolStripComboBoxFilter.Items.Count != _jobTags.Count);
			if (!refresh)
			{
				// counts are the same - check full content
				List<string> itemList = new List<string>();
				foreach (string item in toolStripComboBoxFilter.Items)
					itemList.Add(item.ToLower());
				// This comparison is order-sensitive and lowercases only the dropdown items, so
				// the same tags in a new order also trigger a rebuild.
				refresh = !_jobTags.SequenceEqual(itemList);
			}

			if (refresh)
			{
				toolStripComboBoxFilter.Items.Clear();
				toolStripComboBoxFilter.Items.AddRange(_jobTags.ToArray());
			}
		}
		#endregion
	}
}
