/*
 * Handles the main form's menu and toolbar events. Most handlers open a modal dialog or call a
 * shared helper such as NewReader, RunJob or RefreshJobsSafe, and show exceptions in a message box
 * or discard them. The refresh-speed items and the refresh timer share timerRefresh and
 * _refreshSpeed; RefreshNow does its work on a background task and marshals every control change
 * back through Invoke. Other parts of the form's state are shared the same way: the filter
 * handlers set CurrentFilter, the column sorter sits in lvwColumnSorter, the output mode is stored
 * in toolStripSplitButtonSetting.Tag, and the HTTPS endpoint submenu is rebuilt from a component
 * catalog that is fetched asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using TelroVan.UI.Management;
using ZALBEFEN.APISpec;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelroVan.UI;
using System.Data.Odbc;
using TelroVan.UI.Connection;
using System.Management;
using System.Windows.Forms.DataVisualization.Charting;
using System.Runtime.ConstrainedExecution;
using Quartz.Util;
using Quartz;
using TelroVan;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        #region Menus

        /// <summary>
        /// Opens the connection-strings dialog modally over the shared _syncStore; any exception is
        /// discarded, so a failure to open shows nothing.
        /// </summary>
        private void centralConnectionStringsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FormConnectionStrings frm = new FormConnectionStrings(_syncStore, null);
                frm.ShowDialog(this);
            }
            catch { }
        }
        /// <summary>
        /// Rebuilds the menu bar through RefreshMenubar each time the New drop-down button is
        /// clicked; errors are discarded.
        /// </summary>
        private void toolStripDropDownButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshMenubar();
            }
            catch { }
        }
        private void registerDataZenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                FormRegister dlg = new FormRegister();
                dlg.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// The agent list is reloaded only when the wizard closes with OK; on cancel the list is
        /// left as it was.
        /// </summary>
        private void createAndRegisterNewAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                FormDataServiceWizard dlg = new FormDataServiceWizard();
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    RefreshAgents();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        #endregion

        /// <summary>
        /// A _refreshSpeed of -1 marks the first run. That run checks Slow, sets a 10-second
        /// interval, and sets _refreshSpeed to 0 so later ticks skip this block. The speed menu
        /// handlers also call this method directly, so if one of them runs before the first tick,
        /// this block sets Slow and 10000 ms after that handler has made its own choice.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_refreshSpeed == -1)
                {
                    _refreshSpeed = 0;
                    slowToolStripMenuItem.Checked = true;
                    timerRefresh.Interval = 10000;
                }

                RefreshNow();
            }
            catch { }
        }

        /// <summary>
        /// Starts a task that is not awaited, so callers return at once and a timer tick can start
        /// a new refresh while an earlier one is still running.
        /// </summary>
        void RefreshNow()
        {
            try
            {
                Task t = Task.Run(() =>
                {
                    try
                    {
                        // Invoke blocks this task until the UI thread has shown the status label
                        // and updated the output window, so the label is visible before the job
                        // refresh starts.
                        this.Invoke(new Action(() =>
                        {

                            toolStripLabelRefreshStatus.Visible = true;
                            toolStripLabelRefreshStatus.Invalidate();
                            UpdateOutputWindow();
                        }));
                        // RefreshJobsSafe runs on the background thread and only while the
                        // selected agent is running. If SelectedAgent is null, the
                        // NullReferenceException lands in the empty catch.
                        if (SelectedAgent.RunningStatus)
                            RefreshJobsSafe(1000);

                        if (_refreshAgentsRunning)
                            return;
                    }

                    catch
                    {

                    }
                    finally
                    {

                        // Runs in finally, so the status label is hidden even when the refresh
                        // threw.
                        this.Invoke(new Action(() =>
                        {
                            toolStripLabelRefreshStatus.Visible = false;
                            toolStripLabelRefreshStatus.Invalidate();
                        }));
                    }
                });

            }
            catch { }
        }





        private void refreshNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshNow();
        }

        /// <summary>
        /// The three speed items behave as a radio group: each handler checks its own item and
        /// unchecks the other two. Manual uses 9,999,999 ms (about 2.8 hours) as its interval.
        /// </summary>
        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            timerRefresh.Interval = 9999999;
            manualToolStripMenuItem.Checked = true;
            fastToolStripMenuItem.Checked = slowToolStripMenuItem.Checked = false;
            // Calling the tick handler directly refreshes at once instead of waiting for the new
            // interval.
            timerRefresh_Tick(sender, e);
        }

        private void slowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 10000 ms gives a refresh every 10 seconds.
            timerRefresh.Interval = 10000;
            slowToolStripMenuItem.Checked = true;
            fastToolStripMenuItem.Checked = manualToolStripMenuItem.Checked = false;
            timerRefresh_Tick(sender, e);
        }
        private void fastToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 2000 ms gives a refresh every 2 seconds.
            timerRefresh.Interval = 2000;
            fastToolStripMenuItem.Checked = true;
            slowToolStripMenuItem.Checked = manualToolStripMenuItem.Checked = false;
            timerRefresh_Tick(sender, e);
        }



        /// <summary>
        /// The Tag string "SUMMARY" or "DEBUG" records the chosen output mode. The output box is
        /// cleared and reloaded only when labelSelectedGuid holds a job guid.
        /// </summary>
        private void summaryOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStripSplitButtonSetting.Tag = "SUMMARY";
                toolStripSplitButtonSetting.Image = global::TelroVan.Properties.Resources.Log_16x;
                if (labelSelectedGuid.Text != "")
                {
                    textBoxOutput.Text = "";
                    UpdateJobOutputWindow((labelSelectedGuid.Text));
                }

            }
            catch { }
        }

        private void debugOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStripSplitButtonSetting.Tag = "DEBUG";
                toolStripSplitButtonSetting.Image = global::TelroVan.Properties.Resources.DeveloperMode_16x;
                if (labelSelectedGuid.Text != "")
                {
                    textBoxOutput.Text = "";
                    UpdateJobOutputWindow((labelSelectedGuid.Text));
                }

            }
            catch { }
        }




        /// <summary>
        /// Toggles the menu item's check and reuses its click handler, so the picture box and the
        /// menu item always agree.
        /// </summary>
        private void pictureBoxOpenClose_Click(object sender, EventArgs e)
        {
            propertiesPanelToolStripMenuItem.Checked = !propertiesPanelToolStripMenuItem.Checked;
            propertiesPanelToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Collapsing saves the current splitter position in LastSplitterDistance before moving the
        /// splitter to Width - 5 and fixing it, which leaves a 5-pixel strip. Expanding restores
        /// the saved value. Example: Width 1000 and distance 700 → collapse saves 700 and sets 995;
        /// expand sets 700 again.
        /// </summary>
        void SetPropertiesDisplay(bool expand)
        {


            try
            {
                if (expand)
                {
                    pictureBoxOpenClose.Image = global::TelroVan.Properties.Resources.ExpandRightGroup_16x;
                    splitContainer1.SplitterDistance = LastSplitterDistance;
                    panelLastStats.Visible = true;
                    panelProperties.Visible = true;
                    splitContainer1.IsSplitterFixed = false;


                }
                else
                {
                    pictureBoxOpenClose.Image = global::TelroVan.Properties.Resources.CollapseLeftGroup_16x;
                    // Must come before the next line, or the collapsed position would overwrite
                    // the saved one.
                    LastSplitterDistance = splitContainer1.SplitterDistance;
                    splitContainer1.SplitterDistance = splitContainer1.Width - 5;
                    panelLastStats.Visible = false;
                    panelProperties.Visible = false;
                    splitContainer1.IsSplitterFixed = true;
                }
            }
            catch { }
        }
        /// <summary>
        /// Highlights the toggle while the pointer is over it; MouseLeave puts back LightGray.
        /// </summary>
        private void pictureBoxOpenClose_MouseHover(object sender, EventArgs e)
        {
            pictureBoxOpenClose.BackColor = Color.AliceBlue;
        }

        private void pictureBoxOpenClose_MouseLeave(object sender, EventArgs e)
        {
            pictureBoxOpenClose.BackColor = Color.LightGray;
        }

        /// <summary>
        /// Enter ('\r') is marked handled so the text box does not process it further, then the
        /// jobs are refreshed. Unlike the combo-box filter, this handler does not set
        /// CurrentFilter.
        /// </summary>
        private void toolStripTextBoxFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {
                    e.Handled = true;
                    RefreshJobsSafe(2500);
                }
            }
            catch { }
        }

        #region Functions
        /// <summary>
        /// Acts only when exactly one job is selected and that job is a JobReader. Once the
        /// test-record dialog returns OK, the job is started straight away through _syncStore with
        /// a wait cursor.
        /// </summary>
        private void sendTestDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedJobCount == 1)
                {
                    if (SelectedJobPackage.JobType == JobType.JobReader)
                    {
                        UI.Job.Support.FormSendTestRecord frm = new UI.Job.Support.FormSendTestRecord(SelectedJobPackage);
                        if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                        {
                            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                            _syncStore.StartJobNow(SelectedJobPackage.Guid, false, null, null, false, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }




        #endregion


        private void newPassthroughConsumerToolStripMenuItem_Click(object sender, EventArgs e)
        {

            NewMessageConsumer(true);

        }

        private void applyJobPackLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TelroVan.UI.Management.FormJobPack dlg = new TelroVan.UI.Management.FormJobPack(_syncStore);
                dlg.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Shares RunJob(true, true) with replayToolStripMenuItemReplay_Click.
        /// </summary>
        private void replayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunJob(true, true);
        }

        private void replayToolStripMenuItemReplay_Click(object sender, EventArgs e)
        {
            RunJob(true, true);
        }



        /// <summary>
        /// When the template dialog returns OK, that dialog is passed to a non-modal HTTP reader
        /// form, which stays open after this handler returns.
        /// hTTPReaderFromStandardAPIsToolStripMenuItem_Click does the same.
        /// </summary>
        private void newSyncFromTemplateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                UI.Management.v2.FormNewFromTemplate dlg = new UI.Management.v2.FormNewFromTemplate(_syncStore);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    new UI.Job.FormNewHTTPReader(_syncStore, dlg).Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
        }

        private void hTTPReaderFromStandardAPIsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                UI.Management.v2.FormNewFromTemplate dlg = new UI.Management.v2.FormNewFromTemplate(_syncStore);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    new UI.Job.FormNewHTTPReader(_syncStore, dlg).Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }

        }

        /// <summary>
        /// Each New reader item calls NewReader with its own ConnectionTypeFilter: HTTP here, and
        /// DB, Drive and BigData in the handlers below.
        /// </summary>
        private void newHTTPDataSourceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewReader(true, ConnectionTypeFilter.HTTP);
        }

        #region Filters
        /// <summary>
        /// Enter copies the typed text into CurrentFilter before refreshing, so free text works as
        /// a filter and not only the listed entries.
        /// </summary>
        private void toolStripComboBoxFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {
                    CurrentFilter = toolStripComboBoxFilter.Text;
                    e.Handled = true;
                    RefreshJobsSafe(2500);
                }
            }
            catch { }
        }

        private void toolStripComboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentFilter = toolStripComboBoxFilter.Text;
                RefreshJobsSafe(2500);
            }
            catch { }
        }

        #endregion

        #region Grid Sort


        /// <summary>
        /// A column whose Tag is "lastrunon" in any letter case makes the sorter compare values as
        /// dates. Clicking the same column again flips the order; clicking a new column starts it
        /// ascending. Example: column 2 clicked twice gives ascending, then descending.
        /// </summary>
        private void listViewJobs_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if the clicked column is already the column that is 
            // being sorted.
            try
            {

                if (listViewJobs.Columns[e.Column].Tag != null && listViewJobs.Columns[e.Column].Tag.ToString().ToLower() == "lastrunon")
                    lvwColumnSorter.IsDateTime = true;
                else
                    lvwColumnSorter.IsDateTime = false;

                if (e.Column == lvwColumnSorter.SortColumn)
                {
                    // Reverse the current sort direction for this column.
                    lvwColumnSorter.Order = lvwColumnSorter.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                }
                else
                {
                    // Set the column number that is to be sorted; default to ascending.
                    lvwColumnSorter.SortColumn = e.Column;
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }

                // Perform the sort with these new sort options.
                listViewJobs.ListViewItemSorter = lvwColumnSorter;
                // The sorter is assigned again before Sort so the list uses the options just set.
                listViewJobs.Sort();
            }
            catch
            {

            }
        }

        #endregion

        private void monitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MonitorJobs();
        }

        private void toolStripButtonMonitor_Click(object sender, EventArgs e)
        {
            MonitorJobs();
        }

        /// <summary>
        /// Runs only when SelectedJobPackage is not null, then opens one non-modal monitor window
        /// for each package in SelectedJobPackages and brings it to the front.
        /// </summary>
        void MonitorJobs()
        {
            try
            {
                if (SelectedJobPackage != null)
                {
                    foreach (JobInfoPackageSummary p in SelectedJobPackages)
                    {
                        UI.FormJobMonitor frm = new UI.FormJobMonitor(_syncStore, p);
                        frm.Show();
                        frm.BringToFront();
                    }
                }
            }
            catch
            {

            }
        }

        #region TabControl
        private void tabControlJobs_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshMenuStatus();
        }

        void RefreshMenuStatus()
        {
            try
            {

                // The && chain stops early, so a null SelectedAgent never has its properties read.
                // The jobs toolbar is enabled only for a running, licensed agent while the first
                // tab is showing.
                toolStripJobs.Enabled = SelectedAgent != null && SelectedAgent.RunningStatus && SelectedAgent.IsLicenseActive && tabControlJobs.SelectedIndex == 0;

            }
            catch { }
        }
        #endregion

        private void newDatabaseReaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewReader(true, ConnectionTypeFilter.DB);
        }

        private void newFileReaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewReader(true, ConnectionTypeFilter.Drive);
        }

        private void newBigDataReaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewReader(true, ConnectionTypeFilter.BigData);

        }



        private void showAgentsPanelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                // Unchecking the item collapses the agents panel; checking it shows the panel
                // again.
                splitContainer3.Panel1Collapsed = !showAgentsPanelToolStripMenuItem.Checked;
            }
            catch
            {

            }
        }



        private void propertiesPanelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SetPropertiesDisplay(propertiesPanelToolStripMenuItem.Checked);
            }
            catch
            { }
        }



        private void editPointersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditPointers();
        }


        private void runningJobsOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshJobsSafe(1000);
            }
            catch { }
        }

        /// <summary>
        /// Reads the check state of the running-only menu item, whose click handler refreshes the
        /// job list.
        /// </summary>
        bool ShowRunningJobsOnly
        {
            get
            {
                return runningJobsOnlyToolStripMenuItem.Checked;
            }
        }

        private void configurationToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void hTTPSEndpointToolStripMenuItem_Click(object sender, EventArgs e)
        { }
        /// <summary>
        /// Returns the HTTP component catalog as an object; LoadDynamicMenu casts it to JToken.
        /// </summary>
        private async Task<object> LoadAllHttpConnectionsAsync()
        {

            return await (ZALBEFEN.APISpec.AllComponents.GetHTTPConnectionsAsync());
        }


        private async Task LoadDynamicMenu()
        {
            // Reading loadTask.Result rethrows the load's failure, so a failed catalog request skips
            // the menu rebuild; ReloadHTTPMenu swallows that exception.
            await LoadAllHttpConnectionsAsync().ContinueWith(loadTask =>
            {
                // The continuation is not tied to the UI thread, so it builds the menu items here
                // and marshals only the final AddRange through Invoke.
                JToken catalog = (JToken)loadTask.Result;
                // The catalog's "value" array is kept in the listComponents field.
                listComponents = (JArray)catalog["value"];

                // Entries whose addOnName is null or empty are dropped, and entries with the same
                // addOnName share one group. Example: names "A", "A", "B" give two items, A (with
                // two entries) and B.
                List<IGrouping<string, JToken>> topLevel = listComponents
                   .Where(c => (!string.IsNullOrEmpty((string)c["addOnName"]))).GroupBy(c => ((string)c["addOnName"])).ToList();
                List<ToolStripMenuItem> mainItemList = new List<ToolStripMenuItem>();
                foreach (IGrouping<string, JToken> item in topLevel)
                {
                    ToolStripMenuItem item2 = new ToolStripMenuItem();
                    item2.Text = item.Key;

                    // A new item has no image yet, so every item gets the web-site icon.
                    if (item2.Image == null)
                        item2.Image = ((System.Drawing.Image)(TelroVan.Properties.Resources.PublicWebSite_16x));

                    // The Tag keeps the whole group of components for item2_Click.
                    item2.Tag = item;
                    item2.Text = item.Key;
                    item2.Click += item2_Click;

                    mainItemList.Add(item2);
                }

                this.Invoke(new Action(() =>
                {
                    // Items are added in alphabetical order of their text.
                    hTTPSEndpointToolStripMenuItem.DropDownItems.AddRange(mainItemList.OrderBy(x => x.Text).ToArray());
                }));
            });

        }

        private void hTTPSEndpointToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disables the submenu, removes items from the end down to index 2, and keeps the first
        /// two. Example: five items → indices 4, 3 and 2 are removed. Counting down keeps the
        /// remaining indices valid while removing. The submenu is enabled again in finally, and the
        /// method always returns 0.
        /// </summary>
        private async Task<int> ReloadHTTPMenu()
        {
            try
            {
                this.Invoke(new Action(() =>
                {
                    hTTPSEndpointToolStripMenuItem.Enabled = false;
                    for (int iCount = hTTPSEndpointToolStripMenuItem.DropDownItems.Count - 1; iCount > 1; iCount--)
                        hTTPSEndpointToolStripMenuItem.DropDownItems.RemoveAt(iCount);
                }));
                await LoadDynamicMenu();

            }
            catch { }
            finally
            {
                this.Invoke(new Action(() =>
               {
                   hTTPSEndpointToolStripMenuItem.Enabled = true;
               }));
            }
            return 0;

        }

        /// <summary>
        /// The refresh item stays disabled until the reload finishes, which stops a second click
        /// from starting a reload on top of a running one.
        /// </summary>
        private async void refreshHTTPSMenuOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                refreshHTTPSMenuOptionsToolStripMenuItem.Enabled = false;
                await ReloadHTTPMenu();
            }
            catch { }
            finally
            {
                refreshHTTPSMenuOptionsToolStripMenuItem.Enabled = true;
            }
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PasteJob();
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyJob();
        }

        /// <summary>
        /// Disposes the designer's components container only on an explicit dispose, then hands
        /// over to the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
