/*
 * Event handlers for the main form's job toolbar, main menus and job context menu, plus the
 * output-log panel and timestamp-pointer editing. Most handlers pass straight to a few helpers
 * that act on the current selection (SelectedAgent, SelectedJobPackage, SelectedJobPackages)
 * through the shared _syncStore. The helpers show failures in a message box, while many UI
 * handlers drop exceptions silently. Other shared form state includes IS_CONNECTED_ONLINE, which
 * gates upgrade-related menu items, and _lastSplitterDistance together with
 * toolStripButtonShowHide.Tag, which remember the output panel's layout between toggles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using Quartz;
using TelroVan.Upgrade;
using ZALBEFEN;
using BriteVio;
using ZALBEFEN.DataSync;
using Newtonsoft.Json;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Opens a writer form, but only when an agent is selected. With a summary, the full job
        /// package is loaded by its Guid so the writer starts from that source job; without one,
        /// the writer starts empty. The form is shown modeless, so this returns as soon as it is
        /// displayed. Any failure, including the store lookup, is reported in a message box.
        /// </summary>
        private void NewWriter(JobInfoPackageSummary info = null)
        {
            try
            {
                if (this.SelectedAgent != null)
                {
                    FormSyncWriter frm = null;
                    // Job is an existing source job, create a new writer from the information specified
                    if (info != null)  
                    {
                        var jobInfoPackage = _syncStore.GetJobInfo(info.Guid);
                        frm = new FormSyncWriter(_syncStore, jobInfoPackage);
                    }
                    else
                    {
                        frm = new FormSyncWriter(_syncStore, null);
                    }
                    // A newly constructed form is not yet visible, so Show runs; BringToFront then
                    // raises it above the main window.
                    if (!frm.Visible) frm.Show();
                    frm.BringToFront();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Marks every selected package inactive in the store, one Guid at a time. If a call
        /// throws, the loop stops and the error is shown; packages already processed stay disabled.
        /// An empty selection does nothing.
        /// </summary>
        private void DisableJob()
        {
            try
            {
                foreach (var package in this.SelectedJobPackages)
                {
                    _syncStore.SetActive(package.Guid, false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// The confirmation is asked once for the whole selection, not per job. After Yes, a stop
        /// is requested for each Guid in turn, and a failure ends the loop partway through.
        /// </summary>
        private void StopJob()
        {
            try
            {
                if (MessageBox.Show(this, "Are you sure you would like to stop the selected job(s)?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    foreach (var package in this.SelectedJobPackages)
                    {
                        _syncStore.StopJobNow(package.Guid);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Mirror of DisableJob: marks each selected package active, stopping at the first failure.
        /// </summary>
        private void EnableJob()
        {
            try
            {
                foreach (var package in this.SelectedJobPackages)
                {
                    _syncStore.SetActive(package.Guid, true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }
        private void toolStripButtonDisable_Click(object sender, EventArgs e)
        {
            this.DisableJob();
        }
        private void toolStripButtonEnable_Click(object sender, EventArgs e)
        {
            this.EnableJob();
        }
        /// <summary>
        /// The delta-run handlers pass false as the first RunJob argument, and the
        /// reinitialize/full-sync handlers pass true; every handler here passes false as the
        /// second.
        /// </summary>
        private void runJobNowDeltaSyncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RunJob(false, false);
        }
        private void reinitializeDataFullSyncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RunJob(true, false);
        }
        /// <summary>
        /// Creates a reader limited to the DB, Drive and BigData connection types. The direct-sync
        /// handlers further down pass true as the first argument with the same filter.
        /// </summary>
        private void dataSyncReaderToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            this.NewReader(false, ConnectionTypeFilter.DB | ConnectionTypeFilter.Drive | ConnectionTypeFilter.BigData);
        }
        private void dataSyncWriterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.NewWriter();
        }
        private void messagingConsumerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.NewMessageConsumer(false);
        }
        /// <summary>
        /// Opens settings for the selected agent's URL. The agent's status is refreshed only when
        /// the dialog returns OK.
        /// </summary>
        private void agentSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SelectedAgent != null)
                {
                    var frm = new FormAgentSettings(_syncStore, this.SelectedAgent.AgentURL);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        this.SelectedAgent.RefreshStatus();
                    };
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// After the options dialog returns OK, a new settings object is built to re-read the saved
        /// values. The online flag is the inverse of BypassUpgradeChecks. For example,
        /// BypassUpgradeChecks true sets IS_CONNECTED_ONLINE to false, disables both
        /// upgrade-related menu items and appends " (OFFLINE)" to the title.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FormOptions();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Reinitialize settings
                    var settings = new DataZenSyncSettings();
                    IS_CONNECTED_ONLINE = !settings.Settings.BypassUpgradeChecks;
                    this.checkForUpgradesToolStripMenuItem.Enabled = IS_CONNECTED_ONLINE;
                    this.refreshHTTPSMenuOptionsToolStripMenuItem.Enabled = IS_CONNECTED_ONLINE;
                    this.Text = "DATAZEN MANAGER" + (IS_CONNECTED_ONLINE ? "" : " (OFFLINE)");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Any exception from editing on double-click is swallowed without a message.
        /// </summary>
        private void listViewJobs_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.EditJob();
            }
            catch { }
        }
        private void toolStripButtonDuplicate_Click(object sender, EventArgs e)
        {
            this.DuplicateJob();
        }
        private void duplicateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DuplicateJob();
        }
        /// <summary>
        /// Passes the selected package as the source summary. If nothing is selected the value is
        /// null and NewWriter opens an empty writer.
        /// </summary>
        private void dataSyncWriterFromSelectedReaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.NewWriter(this.SelectedJobPackage);
            }
            catch { }
        }
        
        // Context menu options
        private void contextMenuStripJob_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Enabled states are recomputed each time the menu opens, so they follow the current
            // selection. If any property throws, the remaining assignments are skipped and those
            // items keep their previous state. e.Cancel is never set, so the menu still opens.
            try
            {
                bool hasSelection = this.SelectedJobCount > 0;
                // Items that only need something selected depend on the count; the rest depend on
                // per-option flags from SelectedJobOptions.
                this.historyToolStripMenuItem.Enabled = monitorToolStripMenuItem.Enabled = deleteToolStripMenuItem.Enabled = editToolStripMenuItem.Enabled = duplicateToolStripMenuItem.Enabled = copyToolStripMenuItem.Enabled = hasSelection;
                this.newSyncWriterFromSelectedReaderToolStripMenuItem.Enabled = this.SelectedJobOptions.CanCreateFromSourceJob;
                this.enableToolStripMenuItem.Enabled = this.SelectedJobOptions.CanEnable;
                this.disableToolStripMenuItem.Enabled = this.SelectedJobOptions.CanDisable;
                this.runToolStripMenuItem.Enabled = this.SelectedJobOptions.CanRun;
                this.stopToolStripMenuItem.Enabled = this.SelectedJobOptions.CanStop;
                this.sendTestDataToolStripMenuItem.Enabled = this.SelectedJobOptions.CanSendTestRecord;
                this.replayToolStripMenuItem.Enabled = this.SelectedJobOptions.CanReplay;
                this.reinitializeToolStripMenuItem.Enabled = this.SelectedJobOptions.CanResync;
                this.editPointersToolStripMenuItem.Enabled = this.SelectedJobOptions.CanEditPointers;
            }
            catch { }
        }
        /// <summary>
        /// Context-menu twins of the main-menu handlers above; each pair calls the same helper with
        /// the same arguments.
        /// </summary>
        private void messagingConsumerToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.NewMessageConsumer(false);
        }
        private void newSyncReaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.NewReader(false, ConnectionTypeFilter.DB | ConnectionTypeFilter.Drive | ConnectionTypeFilter.BigData);
        }
        private void newSyncWriterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.NewWriter();
        }
        private void newSyncWriterFromSelectedReaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the main-menu version, this call has no try/catch, so an exception here is
            // not caught in this handler.
            this.NewWriter(this.SelectedJobPackage);
        }
        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditJob();
        }
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteJob();
        }
        private void runToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RunJob(false, false);
        }
        private void reinitializeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RunJob(true, false);
        }
        private void historyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowHistory();
        }
       
        private void enableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.EnableJob();
        }
        private void disableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DisableJob();
        }
        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.StopJob();
        }

        // Context menu for jobs list
        private void listViewJobs_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Only a right click opens the menu, and only while an agent is selected. The
                // point is in the list view's client coordinates, so the menu appears where the
                // click happened.
                if (this.SelectedAgent != null)
                    switch (e.Button)
                    {
                        case System.Windows.Forms.MouseButtons.Right:
                            // Show the context menu for the selected job
                            this.contextMenuStripJob.Show(this.listViewJobs, new Point(e.X, e.Y));
                            break;
                    }
            }
            catch { }
        }
                
        private void checkForUpgradesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Shown without an owner window; exceptions from the dialog are dropped.
                FormUpgradeNotice frm = new FormUpgradeNotice();
                frm.ShowDialog();
            }
            catch { }
        }
        
        private void linkLabelCheckManagerUpdates_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The target handler does not read its event args, so passing null is harmless.
            this.checkForUpgradesToolStripMenuItem_Click(sender, null);
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // This runs when the Help menu itself is clicked, before its items are used, so
                // their enabled states reflect the current agent and online flag.
                this.checkForDataSyncUpgradesToolStripMenuItem.Enabled = this.SelectedAgent != null && IS_CONNECTED_ONLINE;
                // The license item is enabled for any license whose edition is not "enterprise",
                // compared case-insensitively. A null Edition gives null != "enterprise", which is
                // true, so the item is enabled.
                this.applyJobPackLicenseToolStripMenuItem.Enabled = this.SelectedAgent != null && SelectedAgent.DataZenLicense != null && SelectedAgent.DataZenLicense.Edition?.ToLower() != "enterprise";
            }
            catch { }
        }

        /// <summary>
        /// After the upgrade dialog closes, the agent is queried again under a wait cursor to
        /// decide whether the toolbar upgrade button stays visible. If that query fails, the button
        /// keeps its current visibility. The finally block restores the cursor on every path.
        /// </summary>
        private void checkForDataSyncUpgradesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SelectedAgent != null)
                {
                    FormUpgradeEnzoDS frm = new FormUpgradeEnzoDS(this.SelectedAgent.AgentURL, this.SelectedAgent.Store.Token);
                    frm.ShowDialog(this);
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        var upgrade = new UpgradeAlravioDSManager(this.SelectedAgent.AgentURL, this.SelectedAgent.Store.Token);
                        this.toolStripButtonUpgrade.Visible = upgrade.UpgradeAvailable;
                    }
                    catch { }
                }
            }
            catch { }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same sequence as the menu handler, started from the toolbar button. The button's
        /// visibility is recomputed from a fresh query after the dialog closes.
        /// </summary>
        private void toolStripButtonUpgrade_Click(object sender, EventArgs e)
        {
            try
            {
                FormUpgradeEnzoDS frm = new FormUpgradeEnzoDS(this.SelectedAgent.AgentURL, this.SelectedAgent.Store.Token);
                frm.ShowDialog(this);
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    var upgrade = new UpgradeAlravioDSManager(this.SelectedAgent.AgentURL, this.SelectedAgent.Store.Token);
                    this.toolStripButtonUpgrade.Visible = upgrade.UpgradeAvailable;
                }
                catch { }
            }
            catch { }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void directDataSyncJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.NewReader(true, ConnectionTypeFilter.DB | ConnectionTypeFilter.Drive | ConnectionTypeFilter.BigData);
        }

        private void newDirectDataSyncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.NewReader(true, ConnectionTypeFilter.DB | ConnectionTypeFilter.Drive | ConnectionTypeFilter.BigData);
        }

        // Hide/Show Debug Output
        private bool IsDebugVisible => toolStripButtonShowHide.Tag != null;

        /// <summary>
        /// Toggles the output log. A non-null Tag on the show/hide button marks the log as shown,
        /// and IsDebugVisible reads that flag. When showing, the last splitter position is
        /// restored. When hiding, the current position is saved, then the splitter is fixed and
        /// pushed to 25 pixels above the bottom, so only a thin strip remains.
        /// </summary>
        private void UpdateOutputDisplayUISize()
        {
            try
            {
                if (this.toolStripButtonShowHide.Tag == null)
                {
                    this.toolStripButtonShowHide.Tag = "1";
                    this.toolStripButtonShowHide.Image = global::TelroVan.Properties.Resources.Download_grey_16x;
                    this.toolStripButtonShowHide.Text = "Hide Output Log";
                    // On the first show there is no saved position, so it defaults to three
                    // quarters of the height. For example, a height of 400 gives 400 - 100 = 300.
                    if (_lastSplitterDistance <= 0) _lastSplitterDistance = this.splitContainerJobs.Height - (this.splitContainerJobs.Height / 4);
                    this.splitContainerJobs.IsSplitterFixed = false;
                    this.splitContainerJobs.SplitterDistance = _lastSplitterDistance;
                }
                else
                {
                    // Saved before collapsing so the next show returns to the user's chosen size.
                    _lastSplitterDistance = this.splitContainerJobs.SplitterDistance;
                    this.toolStripButtonShowHide.Tag = null;
                    this.toolStripButtonShowHide.Image = global::TelroVan.Properties.Resources.Upload_gray_16x;
                    this.toolStripButtonShowHide.Text = "Show Output Log";
                    this.splitContainerJobs.IsSplitterFixed = true;
                    // For example, a height of 400 puts the splitter at 375.
                    this.splitContainerJobs.SplitterDistance = this.splitContainerJobs.Height - 25;
                }
            }
            catch { }
        }
        private void toolStripButtonShowHide_Click(object sender, EventArgs e)
        {
            UpdateOutputDisplayUISize();
        }
        private void toolStripButtonExportLog_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is configured on every export, so its settings do not depend on
                // earlier use.
                this.saveFileDialogExport.Title = "Export Log";
                this.saveFileDialogExport.DefaultExt = "txt";
                this.saveFileDialogExport.CheckPathExists = true;
                this.saveFileDialogExport.CreatePrompt = false;
                // A log that is empty or only whitespace counts as empty, but the text written to
                // the file is untrimmed.
                if (this.textBoxOutput.Text.Trim().Length > 0)
                {
                    if (this.saveFileDialogExport.ShowDialog(this) == DialogResult.OK)
                    {
                        File.WriteAllText(this.saveFileDialogExport.FileName, this.textBoxOutput.Text);
                    }
                }
                else
                {
                    MessageBox.Show(this, "There is no output to export.", "Information");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
        // Lets the user edit the specified pointers.
        private void buttonEditPointers_Click(object sender, EventArgs e)
        {
            this.EditPointers();
        }
        /// <summary>
        /// Works only for a selected reader job on a selected agent; other selections do nothing.
        /// The full job info is loaded so its JSON options can be inspected. The delete-timestamp
        /// pointer is offered only when DeletedRecordsMethod parses as the integer 2 (for example 2
        /// or "2", but not "1"). Otherwise an empty string is passed and that pointer is not
        /// editable. Errors are shown in a message box.
        /// </summary>
        private void EditPointers()
        {
            try
            {
                if (this.SelectedAgent != null && this.SelectedJobPackage != null && this.SelectedJobPackage.JobType == JobType.JobReader)
                {
                    var jobInfo = _syncStore.GetJobInfo(this.SelectedJobPackage.Guid);
                    JobReaderDefinition jobReader = jobInfo.JobReader;
                    bool hasDeleteTimestampPointer = false;
                    var dynamicFilter = jobReader.JsonData;
                    // A null JsonData makes the left side null, the comparison false and the parse
                    // skipped; an empty string is skipped as well.
                    if (dynamicFilter?.ToString().Length > 0)
                    {
                        dynamic fullDynamic = JsonConvert.DeserializeObject(jobReader.JsonData.ToString());
                        if (fullDynamic.DeletedRecordsMethod != null)
                        {
                            int result = 0;
                            if (int.TryParse(fullDynamic.DeletedRecordsMethod.ToString(), out result) && result == 2)
                            {
                                hasDeleteTimestampPointer = true;
                            }
                        }
                    }
                    var frm = new FormEditPointers(jobReader.LastTsPointer, hasDeleteTimestampPointer ? jobReader.LastTsDelPointer : "", hasDeleteTimestampPointer);
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        // Only the pointers the user actually overrode are written, under the keys
                        // "read" and "delete"; an untouched pointer is left as stored.
                        if (frm.HasReadOverride)
                        {
                            _syncStore.SetTsPointer(this.labelSelectedGuid.Text, "read", frm.ReadPointerOverride);
                        }
                        if (frm.HasDeleteOverride)
                        {
                            _syncStore.SetTsPointer(this.labelSelectedGuid.Text, "delete", frm.DeletePointerOverride);
                        }
                        // ReloadTree
                        this.listViewJobs_ItemSelectionChanged(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
    }
}
