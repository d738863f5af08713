/*
 * Rebuilds the job list view from the sync store's job summaries, matching rows to jobs by guid.
 * Summaries are filtered first. A row is created for each unseen guid, then every row's group,
 * icon, columns and colour are rewritten, and rows whose guid did not appear in this pass are
 * removed. _allJobs tracks which guids have rows, and _jobTags collects lower-cased tags for the
 * filter options. The agent status check and the filter-option refresh run through Invoke.
 * Connection failures end silently, and other errors go to a message box or the error panel.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.SyncFile;
using TelroVan.Common;
using TelroVan.Controls;
using TelroVan.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// The filter is lower-cased before being passed to each summary's MatchFilter, and
        /// runningOnly keeps only summaries whose status is exactly "running".
        /// </summary>
        private void RefreshJobs(string filter = null, bool runningOnly = false)
        {
            try
            {
                // With no store, or a selected agent that has an error or is unconfigured, the
                // method hides the error panel and leaves the list untouched.
                if (_syncStore == null || (SelectedAgent != null && (SelectedAgent.HasError || !SelectedAgent.IsConfigured)))
                {
                    listViewJobs.Invoke((Action)delegate ()
                    {
                        panelErrorMessage.Visible = false;
                    });

                    return;
                }

                if (SelectedAgent != null)
                {
                    // The configuration status is refreshed on the UI thread, and IsConfigured is
                    // checked again afterwards because that refresh can change it.
                    this.Invoke((Action)(() =>
                    {
                        this.SelectedAgent.UpdateConfigurationStatus();
                    }));

                    if (!SelectedAgent.IsConfigured) return;
                }

                try
                {
                    var jobsInfoSummary = _syncStore.JobsInfoSummary;
                    // A null summary leaves all existing rows as they are.
                    if (jobsInfoSummary == null) return;

                    if (!String.IsNullOrEmpty(filter))
                    {
                        filter = filter.ToLower();
                        jobsInfoSummary = jobsInfoSummary.Where(x => x.MatchFilter(filter)).ToArray();
                    }

                    if (runningOnly)
                    {
                        jobsInfoSummary = jobsInfoSummary.Where(x => x.Status == "running").ToArray();
                    }

                    // Holds every guid handled in this pass. Jobs removed by the filter,
                    // running-only mode or the "__" prefix never reach it, so their rows are
                    // dropped further down.
                    var jobIds = new List<string>();

                    foreach (var js in jobsInfoSummary)
                    {
                        if (js.JobKey.StartsWith("__")) continue;

                        var group = "(general)";
                        try
                        {
                            if (!String.IsNullOrEmpty(js.Tags))
                                group = js.Tags.Split(',')[0].ToLower().Trim();

                            var guid = js.Guid;
                            var jobKey = js.JobKey;
                            bool refreshDetailInfo = false;

                            var lvi = default(ListViewItem);

                            // The guid is recorded before any row work, so a later exception for
                            // this job does not cause its row to be removed.
                            jobIds.Add(guid);

                            if (!_allJobs.Contains(guid))
                            {
                                _allJobs.Add(guid);

                                // A new row starts white if active and light gray if not. It gets
                                // one empty subitem per extra column so that the indexed writes
                                // below stay in range.
                                var newLvi = new ListViewItem(new string[] { jobKey }, -1, Color.Black, js.Active ? Color.White : Color.LightGray, new Font(this.Font.FontFamily, this.Font.Size))
                                {
                                    Name = guid,
                                };

                                for (int i = 0; i < _displaySettings.AllColumns.Length - 1; i++)
                                    newLvi.SubItems.Add("");

                                newLvi.Tag = js;

                                lvi = listViewJobs.Items.Add(newLvi);
                            }
                            // For known guids the row is found by its Name key. If none is found,
                            // lvi stays null and only the detail refresh and tag collection run.
                            if (lvi == null)
                            {
                                if (listViewJobs.Items.ContainsKey(guid))
                                    lvi = listViewJobs.Items[guid];
                            }

                            if (lvi != null)
                            {
                                // Groups are looked up by key, and a missing group is created as
                                // collapsible before the row is assigned to it.
                                if (listViewJobs.Groups[group] == null)
                                {
                                    var newGr = listViewJobs.Groups.Add(group, group);
                                    listViewJobs.SetGroupState(newGr, ListViewGroupState.Collapsible);
                                    lvi.Group = newGr;
                                }
                                else
                                {
                                    var gr = listViewJobs.Groups[group];
                                    lvi.Group = gr;
                                }

                                // Icon choice: writers get 1. Other jobs are checked in order: DB
                                // source (8 for big data, else 7), HTTP 5, drive 6, queueing (9 in
                                // direct mode, else 10), and 8 for anything else.
                                int imageIdx = js.JobType == JobType.JobWriter ? 1 : -1;
                                if (imageIdx == -1)
                                {
                                    if (js.IsDBSource)
                                        if (js.IsBigDataSource)
                                            imageIdx = 8;
                                        else
                                            imageIdx = 7;
                                    else
                                        if (js.IsHttpSource)
                                        imageIdx = 5;
                                    else
                                        if (js.IsDriveSource)
                                        imageIdx = 6;
                                    else
                                        if (js.IsQueueingSource)
                                        imageIdx = js.IsDirectMode ? 9 : 10;
                                    else
                                        imageIdx = 8;
                                }

                                lvi.ImageIndex = imageIdx;

                                int ci = 0;
                                lvi.SubItems[ci++].Text = jobKey;
                                var status = js.Status;

                                // This reads the old status text before it is overwritten below.
                                // The flag is set when the selected job changes from "running" to
                                // "ready".
                                if (status == "ready")
                                    refreshDetailInfo = this.labelSelectedGuid.Text == guid && lvi.SubItems[ci].Text == "running";

                                try
                                {
                                    // An active queueing job that is ready is shown as "listening"
                                    // instead.
                                    if (status == "ready" && js.IsQueueingSource && js.Active)
                                    {
                                        status = "listening";
                                    }
                                }
                                catch { }
                                lvi.SubItems[ci++].Text = status;

                                // System column: writers show the target, direct-mode jobs show
                                // "source->target", and all others show the source.
                                if (js.JobType == ZALBEFEN.DataSync.JobType.JobWriter)
                                {
                                    lvi.SubItems[ci++].Text = js.TargetSystemName;
                                }
                                else
                                {
                                    if (js.IsDirectMode)
                                    {
                                        lvi.SubItems[ci++].Text = $"{js.SourceSystemName}->{js.TargetSystemName}";
                                    }
                                    else
                                    {
                                        lvi.SubItems[ci++].Text = js.SourceSystemName;
                                    }
                                }

                                if (js.LastRunTime > DateTime.MinValue)
                                {
                                    // This assigns rather than combines, so whenever a run time
                                    // exists, the flag depends only on whether its text differs
                                    // from the cell.
                                    refreshDetailInfo = js.LastRunTime.ToString() != lvi.SubItems[ci].Text;
                                    lvi.SubItems[ci++].Text = js.LastRunTime.ToString();
                                }
                                else
                                    lvi.SubItems[ci++].Text = "";

                                lvi.SubItems[ci++].Text = js.CronSchedule;

                                try
                                {
                                    // The path column shows the parsed SyncFilePathInfo text, or
                                    // empty if parsing throws.
                                    var pt = new SyncFilePathInfo(js.Path);
                                    lvi.SubItems[ci++].Text = pt.ToString();
                                }
                                catch
                                {
                                    lvi.SubItems[ci++].Text = "";
                                }

                                var success = true;
                                string errorMessage = "";

                                // A job counts as successful if Success is set or there is no
                                // error message. For example, Success false with ErrorMessage ""
                                // gives true. In direct mode, a non-empty DirectErrorMessage makes
                                // DirectSuccess decide instead, and the message then comes from
                                // DirectErrorMessage when ErrorMessage is "".
                                success = js.Success || String.IsNullOrEmpty(js.ErrorMessage);

                                if (success && js.IsDirectMode && !String.IsNullOrEmpty(js.DirectErrorMessage))
                                    success = js.DirectSuccess;
                                if (!success)
                                {
                                    errorMessage = js.ErrorMessage == "" ? js.DirectErrorMessage : js.ErrorMessage;
                                }


                                lvi.SubItems[ci++].Text = errorMessage;

                                // Colour priority: an active running job is sea green, an active
                                // failed job is salmon, and otherwise the colour is reset to white
                                // or gray only when it differs from the expected one.
                                if (js.Active && status == "running")
                                {
                                    lvi.BackColor = Color.LightSeaGreen;
                                }
                                else
                                if (!success && js.Active)
                                {
                                    lvi.BackColor = Color.LightSalmon;
                                }
                                else
                                if ((js.Active && lvi.BackColor != Color.White) || (!js.Active && lvi.BackColor != Color.LightGray))
                                {
                                    if (js.Active && !success && lvi.BackColor != Color.LightSalmon)
                                        lvi.BackColor = Color.LightSalmon;
                                    else
                                        lvi.BackColor = js.Active ? Color.White : Color.LightGray;
                                }

                                // The guid goes in the last filled column, and Tag is replaced
                                // with the latest summary.
                                lvi.SubItems[ci++].Text = guid;
                                lvi.Tag = js;

                            }
                            if (refreshDetailInfo)
                            {
                                // The selection handler runs again only when the flagged job is
                                // the selected package.
                                if (SelectedJobPackage != null)
                                    if (SelectedJobPackage.Guid == js.Guid)
                                        listViewJobs_ItemSelectionChanged(null, null); // re-reads the selected job's definition and stats
                            }

                        }
                        catch
                        {
                        }
                        // Tags are collected even if the row update above threw. Each tag is
                        // lower-cased but not trimmed, unlike the group name, and duplicates are
                        // skipped.
                        if (js.Tags != null)
                        {
                            foreach (var tag in js.Tags.Split(','))
                            {
                                if (!_jobTags.Contains(tag.ToLower()))
                                    _jobTags.Add(tag.ToLower());
                            }
                        }
                    }

                    // Footers count the items in each group at this point, which is before stale
                    // rows are removed below.
                    foreach (ListViewGroup g in listViewJobs.Groups)
                    {
                        listViewJobs.SetGroupFooter(g, $"Job Count: {g.Items.Count}");
                    }


                    // Items are copied into an array first because removing from
                    // listViewJobs.Items while enumerating it would break the enumeration.
                    ListViewItem[] items = new ListViewItem[listViewJobs.Items.Count];
                    listViewJobs.Items.CopyTo(items, 0);
                    foreach (var item in items)
                    {
                        if (!jobIds.Contains(item.Name))
                        {
                            // The guid also leaves _allJobs, so if the job comes back it is added
                            // again as a new row.
                            _allJobs.Remove(item.Name);
                            listViewJobs.Items.RemoveByKey(item.Name);
                        }
                    }

                    if (SelectedJobPackage != null)
                    {
                        // && binds tighter than ||. Enable is on for one inactive selected job or
                        // any multi-selection, and Disable is the same for one active job.
                        toolStripButtonEnable.Enabled = SelectedJobCount == 1 && !SelectedJobPackage.Active || SelectedJobCount > 1;
                        toolStripButtonDisable.Enabled = SelectedJobCount == 1 && SelectedJobPackage.Active || SelectedJobCount > 1;
                    }
                    else
                    {
                        toolStripButtonEnable.Enabled = false;
                        toolStripButtonDisable.Enabled = false;
                    }



                    listViewJobs.Sort();
                    RefreshMenubar();
                    // The error panel ends visible only when the selected agent reports an error.
                    panelErrorMessage.Visible = SelectedAgent != null && SelectedAgent.HasError;
                }
                finally
                {
                    try
                    {
                        // This sits in finally, so tags are sorted, the filter options filled and
                        // stats refreshed even after the early return for a null summary.
                        _jobTags = _jobTags.OrderBy(x => x).ToList();

                        // The filter options are refreshed on the UI thread. Any failure is
                        // swallowed so the stats update below still runs.
                        this.Invoke((Action)(() =>
                        {
                            RefreshFilterOptions();
                        }));
                    }
                    catch { }

                    try
                    {
                        // SelectedJobPackage may be null here. Exceptions are swallowed so a stats
                        // failure cannot escape the finally block.
                        UpdateStatsData(SelectedJobPackage);
                    }
                    catch { }
                }
            }
            catch (HttpRequestException httpEx)
            {
                // When the innermost exception is a SocketException, such as when the agent cannot
                // be reached, the refresh ends without any message. Other HTTP errors are shown in
                // a dialog.
                if (httpEx.GetBaseException() is SocketException)
                    return;

                MessageBox.Show(this,  httpEx.Message, "Error");
            }
            catch (Exception ex)
            {
                // Any other exception is shown in the error panel instead of a dialog.
                labelErrorMessage.Text = ex.Message;
                panelErrorMessage.Visible = true;
            }


        }


    }
}
