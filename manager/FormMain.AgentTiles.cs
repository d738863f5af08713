/*
 * Manages the main form's agent tiles and the job details shown for the selected agent.
 * RefreshAgents reads the registered agents from settings and reconciles the tiles on a background
 * task, marshaling panel and dictionary changes to the UI thread. Clicking a tile makes it the
 * selected agent, points _syncStore at its store and reloads the job list through RefreshJobsSafe.
 * Selecting a job in the list fills the properties, the stats grid and the output box from
 * _syncStore, and job selection drives which toolbar and menu actions are enabled. Shared state is
 * _syncAgents, keyed by agent URL, plus _syncStore, SelectedAgent and labelSelectedGuid, which
 * later calls read to decide what to show.
 */
using ZALBEFEN.DataSync;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Looks up the full package for a summary in the current store and passes it to the
        /// package overload; a null summary does nothing.
        /// </summary>
        void UpdateStatsData(JobInfoPackageSummary info)
        {
            if (info != null)
            {
                JobInfoPackage ji = _syncStore.GetJobInfo(info.Guid);
                UpdateStatsData(ji);
            }
        }
        void UpdateStatsData(JobInfoPackage info)
        {
            try
            {
                if (info.Guid == labelSelectedGuid.Text)
                {
                    // The output box is refreshed for the same job before the stats are rebuilt.
                    UpdateJobOutputWindow(info.Guid);
                    dgvLastStats.AutoGenerateColumns = true;
                    dgvLastStats.Columns.Clear();
                    Dictionary<string, object> statsList = new Dictionary<string, object>();
                    if (info.LastStatus != null)
                    {
                        statsList.Add("Date/Time (UTC)", info.LastStatus.CreatedOn.ToString());
                        statsList.Add("Execution Id", info.LastStatus.ExecutionId);
                        statsList.Add("Execution UID", info.LastStatus.ExecGuid ?? "");
                        // Success is left blank when the status has no JobKey, so a status without
                        // a job key does not show a misleading False.
                        statsList.Add("Success", info.LastStatus.JobKey == null ? "" : info.LastStatus.Success.ToString());
                        statsList.Add("Package File", info.LastStatus.PackageFile);
                        // Direct-mode jobs report the source-side counts from LastStatus and, when
                        // present, the target-side counts from DirectLastStatus in the same grid.
                        if (info.IsDirectMode)
                        {
                            statsList.Add("Records Read", info.LastStatus.RecordCount);
                            statsList.Add("Records Deleted", info.LastStatus.DeleteCount);
                            statsList.Add("Records Available", info.LastStatus.RecordsAvailable);
                            statsList.Add("Source Execution Time", info.LastStatus.ElapsedSQLTime);
                            statsList.Add("Map Reduce Time", info.LastStatus.ElapsedMapRecudeTime);
                            if (info.DirectLastStatus != null)
                            {
                                statsList.Add("Target Upserted Records", info.DirectLastStatus.RecordCount);
                                statsList.Add("Target Deleted Records", info.DirectLastStatus.DeleteCount);
                                statsList.Add("Target Execution Time", info.DirectLastStatus.ElapsedSQLTime);
                            }
                        }
                        else
                        {
                            // Outside direct mode, the labels depend on job type: a reader shows
                            // "Records Read" and a writer shows "Records Written", with the values
                            // taken from the same fields.
                            statsList.Add(info.JobType == JobType.JobReader ? "Records Read" : "Records Written", info.LastStatus.RecordCount);
                            statsList.Add(info.JobType == JobType.JobReader ? "Records Deleted" : "Deleted Records", info.LastStatus.DeleteCount);
                            statsList.Add("Records Available", info.LastStatus.RecordsAvailable);
                            statsList.Add("Execution Time", info.LastStatus.ElapsedSQLTime);
                            statsList.Add("Map Reduce Time", info.LastStatus.ElapsedMapRecudeTime);
                        }
                    }
                    else
                    {
                        // With no last status, the same rows are shown with empty strings and
                        // zeros, so the grid keeps its layout for a job that has never run.
                        statsList.Add("Date/Time (UTC)", "");
                        statsList.Add("Execution Id", "");
                        statsList.Add("Execution UID","");
                        statsList.Add("Success", "");
                        statsList.Add("Package File", "");
                        statsList.Add(info.JobType == JobType.JobReader ? "Records Read" : "Records Written", 0);
                        statsList.Add(info.JobType == JobType.JobReader ? "Records Deleted" : "Deleted Records", 0);
                        statsList.Add("Records Available", 0);
                        statsList.Add("Read Time", 0);
                        statsList.Add("Map Reduce Time", 0);
                    }

                    bindingSourceStats.DataSource = statsList; 
                    // Mono's grid rebinds only when its own DataSource is set anew.
                    dgvLastStats.DataSource = null;
                    dgvLastStats.DataSource = bindingSourceStats;

                    dgvLastStats.Columns[0].Frozen = true;
                    dgvLastStats.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Computes which job actions apply to the current selection. For exactly one job, each
        /// flag comes from that job's Active state, type, mode and a case-insensitive "running"
        /// status. For several jobs, only enable and disable are allowed. With no selection, the
        /// JobMenuOptions object is returned as freshly constructed.
        /// </summary>
        JobMenuOptions SelectedJobOptions
        {
            get
            {
                JobMenuOptions result = new JobMenuOptions();
                bool anyselection = SelectedJobCount > 0;
                if (SelectedJobCount == 1)
                {
                    bool isRunning = SelectedJobPackage.Status?.ToLower() == "running";

                    result.CanDisable = SelectedJobPackage.Active;
                    result.CanEnable = !SelectedJobPackage.Active;
                    // Replay is allowed for an active, idle writer or for an active, idle reader
                    // in direct mode.
                    result.CanReplay = SelectedJobPackage.Active && !isRunning && (SelectedJobPackage.JobType == JobType.JobWriter || (SelectedJobPackage.JobType == JobType.JobReader && SelectedJobPackage.IsDirectMode));
                    // Resync and Run both exclude queueing sources; Resync is also limited to
                    // readers.
                    result.CanResync = SelectedJobPackage.Active && !isRunning && SelectedJobPackage.JobType == JobType.JobReader && !SelectedJobPackage.IsQueueingSource;
                    result.CanRun = SelectedJobPackage.Active && !isRunning && !SelectedJobPackage.IsQueueingSource;
                    result.CanSendTestRecord = SelectedJobPackage.Active && SelectedJobPackage.JobType == JobType.JobReader && SelectedJobPackage.IsDBSource;
                    result.CanStop = isRunning;
                    result.CanCreateFromSourceJob = SelectedJobPackage.JobType == JobType.JobReader;
                    string source = null;
                    if (SelectedJobPackage != null && SelectedJobPackage.JobType == JobType.JobReader)
                    {
                        source = SelectedJobPackage.SourceSystemName;
                    }
                    // Pointers can be edited on a reader that has a timestamp column or tracks the
                    // last timestamp, or whose source system is Kafka or Azure Event Hub (compared
                    // in lower case). For example, an idle reader with TimestampCol "ModifiedOn"
                    // qualifies, and a writer never does.
                    result.CanEditPointers = SelectedJobPackage.JobType == JobType.JobReader && ((SelectedJobPackage.TimestampCol?.Length > 0 || SelectedJobPackage.TrackLastTs) || (source?.ToLower() == "kafka" || source?.ToLower() == "azure event hub"));
                }
                else if (SelectedJobCount > 1)
                {
                    result.CanDisable = true;
                    result.CanEnable = true;
                    result.CanReplay = false;
                    result.CanResync = false;
                    result.CanRun = false;
                    result.CanSendTestRecord = false;
                    result.CanStop = false;
                    result.CanCreateFromSourceJob = false;
                    result.CanEditPointers = false;
                }
                return result;
            }
        }
        /// <summary>
        /// The first selected job, or null when nothing is selected.
        /// </summary>
        JobInfoPackageSummary SelectedJobPackage
        {
            get
            {
                return SelectedJobPackages == null || SelectedJobPackages.Count() == 0 ? null : SelectedJobPackages[0];
            }
        }

        int SelectedJobCount
        {
            get
            {
                return SelectedJobPackages == null ? 0 : SelectedJobPackages.Count();
            }
        }
        /// <summary>
        /// Builds the selection from the Tag of each selected list item, which holds its
        /// JobInfoPackageSummary. It returns an empty array when there is no store or no selection.
        /// </summary>
        JobInfoPackageSummary[] SelectedJobPackages
        {
            get
            {
                List<JobInfoPackageSummary> result = new List<JobInfoPackageSummary>();
                if (_syncStore != null && listViewJobs.SelectedItems.Count > 0)
                {
                    foreach (ListViewItem li in listViewJobs.SelectedItems)
                        result.Add((JobInfoPackageSummary)li.Tag);
                }

                return result?.ToArray();
            }
        }

        /// <summary>
        /// Wraps RefreshAgents so that errors from it are swallowed for callers such as the tile
        /// click handler.
        /// </summary>
        private void RefreshUI()
        {
            try
            {
                RefreshAgents();
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Reconciles the agent tiles with the agents registered in settings. Each entry is either
        /// a URL or "url|apikey". The work runs on a background task, and _refreshAgentsRunning
        /// makes a call return at once while a previous pass is still in progress. The flag is
        /// cleared in the task's finally block, so a failing pass does not block later refreshes.
        /// </summary>
        void RefreshAgents()
        {
            try
            {
                DataZenSyncSettings settings = new DataZenSyncSettings();
                
                if (settings.Settings.SyncAgents != null)
                {
                    if (_refreshAgentsRunning) return;// quick exit if refresh is busy
                    lock (_syncAgents)
                    {
                        _refreshAgentsRunning = true;
                        Task.Run(() =>
                        {
                            try
                            {
                                List<string> agentguids = new List<string>();
                                foreach (string registeredagent in settings.Settings.SyncAgents)
                                {
                                    string agentUri = registeredagent.Contains("|") ? registeredagent.Split('|')[0] : registeredagent;
                                    string apikey = (registeredagent.Contains("|") ? registeredagent.Split('|')[1] : null);
                                    // Every registered URI is collected so the removal loop below
                                    // can find tiles whose agent is no longer in settings.
                                    agentguids.Add(agentUri);
                                    if (_syncAgents.ContainsKey(agentUri))
                                    {
                                        this.Invoke((Action)(() =>
                                        {
                                            // A key registered anew for a shown agent gives its tile a client with that key.
                                            if (_syncAgents[agentUri].Store.Token != apikey)
                                            {
                                                // The new store uses the same arguments as for a
                                                // newly added tile.
                                                _syncAgents[agentUri].Store = new DataSyncStore(agentUri, 5, apikey);
                                                // If the tile whose store was replaced is the
                                                // selected one, _syncStore is repointed so job calls
                                                // use the new client.
                                                if (SelectedAgent == _syncAgents[agentUri])
                                                    _syncStore = _syncAgents[agentUri].Store;
                                            }
                                            _syncAgents[agentUri].RefreshStatus();
                                        }));
                                    } else
                                    {
                                        // The control is built and its configuration read on the
                                        // worker thread. Only adding it to the panel is marshaled
                                        // to the UI thread.
                                        ucAgent control = new ucAgent();
                                        // Each tile owns its store. Selecting the tile copies this
                                        // reference into _syncStore.
                                        control.Store = new DataSyncStore(agentUri, 5, apikey);
                                        control.AgentURL = agentUri;
                                        control.Click += UcAgent_Click;
                                        control.OnStartProcessing += UcAgent_OnStartProcessing;
                                        control.OnStopProcessing += UcAgent_OnStopProcessing;
                                        control.OnUnregisterAgent += UcAgent_OnUnregisterAgent;
                                        // UpdateConfigurationStatus runs here, before the
                                        // UI-thread step, and its result decides below whether the
                                        // settings dialog opens for an agent that is not yet
                                        // configured.
                                        bool reachable = control.UpdateConfigurationStatus();

                                        this.Invoke((Action)(() =>
                                        {
                                            // do this in main thread
                                            control.Dock = DockStyle.Top; // Mono's flow layout gives Fill-docked tiles no width
                                            panelAgents.Controls.Add(control);
                                            _syncAgents.Add(agentUri, control);

                                            //If the agent is reachable but not configured yet, open agent settings too
                                            if (reachable && !control.IsConfigured)
                                            {
                                                // The settings dialog is modal and opens from inside
                                                // Invoke, so the background pass waits until it
                                                // closes before handling the next agent.
                                                FormAgentSettings frm = new FormAgentSettings(control.Store, control.AgentURL);
                                                if (frm.ShowDialog(this) == DialogResult.OK)
                                                {
                                                    // re-configured now . refresh status
                                                    control.RefreshStatus();
                                                }
                                            }
                                        }));
                                    }
                                }
                                
                                // check any agent that is not in the tool. They could have been unregistered.
                                for (int i = panelAgents.Controls.Count - 1; i >= 0; i--)
                                {
                                    // The loop runs backwards so that RemoveAt(i) does not shift
                                    // the indices still to be visited. The lambda captures i,
                                    // which works because Invoke blocks until the removal has run
                                    // on the UI thread.
                                    ucAgent c = (ucAgent)panelAgents.Controls[i];

                                        if (!agentguids.Contains(c.AgentURL))
                                        {
                                            this.Invoke((Action)(() =>
                                            {
                                                // Stop refreshing and remove the unregistered agent
                                                c.StopRefreshThread();
                                                panelAgents.Controls.RemoveAt(i);
                                            }));

                                            // Clear unregistered agent the Dictionary
                                            _syncAgents.Remove(c.AgentURL);
                                        }
                                    
                                }
                                

                            }
                            finally
                            {
                                _refreshAgentsRunning = false;
                            }
                        });
                    }
                }

            }
            catch
            {

            }
            finally
            {
            }
        }

        /// <summary>
        /// Removes an agent from the saved settings after a Yes/No confirmation, then lets
        /// RefreshAgents remove its tile. The entries are matched on GetDataSyncUrl rather than on
        /// the raw stored string.
        /// </summary>
        private void UcAgent_OnUnregisterAgent(string url)
        {
            try
            {
                if (MessageBox.Show(this, "You are about to unregister this agent. Jobs will not be deleted and will continue to run if enabled. Proceed?", "Unregister Agent", MessageBoxButtons.YesNo) == DialogResult.No) return;//closing dialog
                lock (_syncAgents)
                {
                    DataZenSyncSettings settings = new DataZenSyncSettings();

                    if (settings.Settings.SyncAgents.Select(x=>x.GetDataSyncUrl()).Contains(url))
                    {
                        // Captured before the settings change. It is true when no agent is
                        // selected or the selected agent is the one being removed, and in either
                        // case the job screen is reset below.
                        bool selcheck = SelectedAgent == null || SelectedAgent.AgentURL == url;
                        settings.Settings.SyncAgents.RemoveAll(x => x.GetDataSyncUrl() == url); // compare without the api key stored in settings
                        settings.Save();
                        // Starts the background reconciliation, which removes the tile now missing
                        // from settings; the job screen is cleared here without waiting for that
                        // pass.
                        RefreshAgents();
                        if (selcheck)
                        {
                            // - clear the job screen
                            _allJobs = new List<string>();
                            // Clearing _syncStore stops store-based calls such as RefreshJobsSafe
                            // and UpdateJobOutputWindow from using the removed agent.
                            _syncStore = null;
                            SelectedAgent = null;
                            toolStripStatusLabelConnected.Text = "Not Connected";
                            this.agentSettingsToolStripMenuItem.Enabled = false;
                            this.centralConnectionStringsToolStripMenuItem.Enabled = false;
                            this.newConnectionToolStripMenuItem.Enabled = false;
                            richTextBoxFullOutput.Text = "";
                            LastOutputMessageAll = null;
                            ClearDisplays();
                            RefreshMenuStatus();
                            if (listViewJobs != null)
                                listViewJobs.Items.Clear();
                        }
                    }
                }

            }
            catch
            {

            }
        }

        private bool UcAgent_OnStopProcessing(string url)
        {
            try
            {

            }
            catch
            {

            }
            return true;
        }

        private bool UcAgent_OnStartProcessing(string url)
        {
            try
            {

            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// Makes the clicked tile the selected agent. It deselects every other tile, clears the job
        /// views and refreshes the agent tiles. Jobs are reloaded only when the agent reports
        /// RunningStatus.
        /// </summary>
        private void UcAgent_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                ucAgent selected = (ucAgent)sender;
                SelectedAgent = selected;
                // _syncStore is switched before the job views are cleared, so any job refresh that
                // starts afterward reads from the new agent.
                _syncStore = selected.Store;
                lock (_syncAgents)
                {
                    foreach (KeyValuePair<string, ucAgent> ma in _syncAgents)
                    {
                        if (ma.Value.AgentURL == selected.AgentURL)
                        {
                            continue;
                        }
                        ma.Value.IsSelected = false;
                    }
                    // The status label reads "Not Connected" during the switch and is set to the
                    // agent URL further down.
                    toolStripStatusLabelConnected.Text = "Not Connected";
                }
                // Waits up to 5000 ms for _refreshLock before clearing the list, tags and filter.
                // If the lock is not obtained, the job toolbar is only disabled and the old list
                // items stay until the next refresh.
                if (Monitor.TryEnter(_refreshLock, 5000))
                {
                    try
                    {
                        listViewJobs.Items.Clear();
                        textBoxOutput.Clear();
                        _jobTags.Clear();
                        toolStripComboBoxFilter.Text = "";
                        _allJobs = new List<string>();
                        DisableJobToolStrip();
                    }
                    finally
                    {
                        Monitor.Exit(_refreshLock);
                    }

                } else
                {
                    DisableJobToolStrip();
                }

                RefreshUI();
                // SelectedAgent is flagged only after the other tiles were cleared, so exactly
                // this tile ends up marked.
                SelectedAgent.IsSelected = true;
                toolStripStatusLabelConnected.Text = SelectedAgent.AgentURL;
                RefreshMenuStatus();
                UpdatePanelVisibilities();
                this.agentSettingsToolStripMenuItem.Enabled = true;
                this.centralConnectionStringsToolStripMenuItem.Enabled = true;
                this.newConnectionToolStripMenuItem.Enabled = true;
                richTextBoxFullOutput.Text = "";
                LastOutputMessageAll = null;
                try
                {
                    toolStripButtonUpgrade.Visible = false;
                }
                catch
                {
                }
                try
                {
                    if (SelectedAgent.RunningStatus)
                        RefreshJobsSafe(1000);
                }
                catch
                {

                }

                
            }
            catch
            {

            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }



        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }


        private void connectionSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Read by RefreshJobsSafe when its task starts, so a filter change made later applies on
        /// the next refresh.
        /// </summary>
        string CurrentFilter { get; set; }

        /// <summary>
        /// Runs RefreshJobs on a background task guarded by the _lockJobs semaphore. A caller that
        /// cannot get it within timeoutms skips this refresh. The actual refresh is invoked on the
        /// list view's thread, and because Invoke blocks, the semaphore stays held until
        /// RefreshJobs returns.
        /// </summary>
        private void RefreshJobsSafe(int timeoutms)
        {
            // only 1 thread is allowed to run the job refresh.
            Task.Run(() =>
            {
                string filter = CurrentFilter;
                if (_syncStore != null)
                {
                    WaitHandle wh = null;
                    try
                    {
                        if (_lockJobs.Wait(timeoutms))
                        {
                            // wh is set only after Wait succeeds, so the finally block releases
                            // the semaphore only when this task acquired it.
                            wh = _lockJobs.AvailableWaitHandle;
                            listViewJobs.Invoke((MethodInvoker)(() =>
                            {
                                RefreshJobs(filter, ShowRunningJobsOnly);
                            }));
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (wh != null) _lockJobs.Release();
                    }
                }
            });
        }
        private void registerSyncAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The tile chosen by the last click, or null; _syncStore is expected to follow its Store.
        /// </summary>
        ucAgent SelectedAgent { get; set; }
        private void registerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FormConnectAgent f = new FormConnectAgent();
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // After the dialog closes with OK, the agent list is reconciled again with the
                    // settings.
                    RefreshAgents();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        private void toolStripButtonStop_Click(object sender, EventArgs e)
        {
            StopJob();
        }

        private void toolStripButtonDeleteJob_Click(object sender, EventArgs e)
        {
            DeleteJob();
        }

        private void toolStripButtonHistory_Click(object sender, EventArgs e)
        {
            ShowHistory();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                AboutBox ab = new AboutBox();
                ab.ShowDialog(this);
            }
            catch
            {

            }
            finally
            {

            }
        }



        private void linkLabelEnableProcessing_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Asks the selected tile to restart processing on its agent; with no selected
                // agent the call fails into the empty catch.
                SelectedAgent.RestartProcessing();
            }
            catch
            {

            }
        }

        private void unregisterSelectedAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedAgent == null)
                {
                    MessageBox.Show(this, "Please select an agent first.", "Information");
                    return;
                }

                // Goes through the same confirmed unregister path as the tile's own unregister
                // event.
                UcAgent_OnUnregisterAgent(SelectedAgent.AgentURL);
            }
            catch
            {

            }
        }

        private void toolStripButtonEditJob_Click(object sender, EventArgs e)
        {
            EditJob();
        }

        /// <summary>
        /// Updates the job toolbar and the reader and writer menus from the license and the current
        /// selection. The reader and writer menus need a license that accepts a source or a target
        /// and is not limited to direct jobs. Actions that open one job need exactly one selected
        /// item, and Monitor accepts several. With no selection, the job toolbar is disabled.
        /// </summary>
        private void RefreshMenubar()
        {
            try
            {
                int c = listViewJobs.SelectedItems.Count;
                ListViewItem li = listViewJobs.SelectedItems.Count == 0 ? null : listViewJobs.SelectedItems[0];
                dataSyncReaderToolStripMenuItem.Enabled = SelectedAgent.DataZenLicense != null && SelectedAgent.DataZenLicense.AcceptSource && !SelectedAgent.DataZenLicense.DirectJobsOnly;
                dataSyncWriterToolStripMenuItem.Enabled = SelectedAgent.DataZenLicense != null && SelectedAgent.DataZenLicense.AcceptTarget && !SelectedAgent.DataZenLicense.DirectJobsOnly;
                if (li != null)
                {
                    toolStripButtonDeleteJob.Enabled = true;
                    toolStripButtonStop.Enabled = SelectedJobOptions.CanStop;
                    toolStripButtonEditJob.Enabled = c == 1;
                    toolStripButtonDuplicate.Enabled = c == 1;
                    toolStripButtonHistory.Enabled = c == 1;
                    toolStripButtonMonitor.Enabled = c > 0;
                    toolStripButtonEnable.Enabled = SelectedJobOptions.CanEnable;
                    toolStripButtonDisable.Enabled = SelectedJobOptions.CanDisable;
                    dataSyncWriterFromSelectedReaderToolStripMenuItem.Enabled = SelectedJobOptions.CanCreateFromSourceJob; // current job is a source,can create target
                    toolStripDropDownButtonRun.Enabled = SelectedJobOptions.CanRun;
                    reinitializeDataFullSyncToolStripMenuItem.Enabled = SelectedJobOptions.CanResync;
                    replayToolStripMenuItemReplay.Enabled = SelectedJobOptions.CanReplay;
                    string source = null;
                    if (SelectedJobPackage != null && SelectedJobPackage.JobType == JobType.JobReader)
                    {
                        source = SelectedJobPackage.SourceSystemName;
                    }
                    // Uses the same rule as CanEditPointers and also requires a single selection;
                    // for example, two selected readers with timestamp columns leave the button
                    // disabled.
                    buttonEditPointers.Enabled = c == 1 && SelectedJobPackage.JobType == JobType.JobReader && ((SelectedJobPackage.TimestampCol?.Length>0 || SelectedJobPackage.TrackLastTs) || (source?.ToLower() == "kafka" || source?.ToLower() == "azure event hub"));
                }
                else
                {
                    DisableJobToolStrip();
                }
            } catch
            {

            }
        }

        /// <summary>
        /// On selection, it stores the job Guid in labelSelectedGuid and loads properties and stats
        /// from the store. A null argument reuses the Guid already in the label. Deselection clears
        /// the output box. The menubar is refreshed in every case.
        /// </summary>
        private void listViewJobs_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                if (e == null || e.IsSelected)
                {
                    // labelSelectedGuid is what UpdateStatsData compares against, so it is set
                    // before the stats are loaded.
                    string guid = e == null ? labelSelectedGuid.Text : ((JobInfoPackageSummary)e.Item.Tag).Guid;
                    labelSelectedGuid.Text = guid;
                    JobInfoPackage jip = _syncStore.GetJobInfo(guid);
                    // The package carries either a reader or a writer definition. The reader is
                    // tried first, and the result is passed dynamically to UpdateJobProperties.
                    dynamic jobinfo = jip.JobReader;
                    if (jobinfo == null) jobinfo = jip.JobWriter;

                    // Properties and stats are updated in separate try blocks, so a failure in one
                    // does not stop the other.
                    try
                    {
                        UpdateJobProperties(jobinfo);
                    }
                    catch
                    {

                    }
                    try
                    {
                        UpdateStatsData(jip);
                    }
                    catch
                    {

                    }

                }
                else
                {
                    textBoxOutput.Text = "";
                }

                RefreshMenubar();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Adds new output lines for the given job to the top of the output box, colored by level:
        /// white, yellow for warnings and coral for errors. LastOutputMessage remembers the last
        /// line inserted, so repeated polls do not add the same message twice.
        /// </summary>
        void UpdateJobOutputWindow(string guid)
        {
            try
            {
                if (_syncStore != null)
                {
                    // An empty box, or output last shown for a different job, resets the tracking
                    // so the next poll refills the box from scratch.
                    if (textBoxOutput.Text == "") LastOutputMessage = null;
                    if (LastOutputMessage != null && LastOutputMessage.Guid != guid)
                    {
                        LastOutputMessage = null;
                        textBoxOutput.Text = "";
                    }
                    // When the debug panel is hidden, the reset above still happens but nothing is
                    // fetched.
                    if (!IsDebugVisible) return;
                    // Debug-level output is requested only when the split button's Tag is "DEBUG".
                    List<OutputMessage> ret = _syncStore.GetOutput(guid, toolStripSplitButtonSetting.Tag?.ToString() == "DEBUG",5);
                    Color color = Color.White;
                    Color warning = Color.Yellow;
                    Color error = Color.Coral;
                    foreach (OutputMessage m in ret)
                    {

                        // Messages not newer than the last inserted one are skipped. Example: if
                        // the last line shown is from 10:00:05 and the poll returns 10:00:03,
                        // 10:00:05 and 10:00:07, only 10:00:07 is added.
                        if (LastOutputMessage != null && LastOutputMessage.DateAdded >= m.DateAdded)
                        {
                            continue;
                        }

                        Color res = color;
                        if (m.Level == MessageLevel.Error) res = error;
                        else if (m.Level == MessageLevel.Warning) res = warning;

                        string txt = m.DateAdded.ToString() + ": " + m.Message + Environment.NewLine;
                        // Putting the caret at position 0 before setting the color and text makes
                        // each message appear above earlier ones, with its own color.
                        textBoxOutput.Select(0, 0);
                        textBoxOutput.SelectionColor = res;
                        textBoxOutput.SelectedText = txt;
                        textBoxOutput.Select(0, 0);
                        LastOutputMessage = m;
                    }
                }
                else
                {
                    // Without a store, the box and the tracking are cleared.
                    LastOutputMessage = null;
                    textBoxOutput.Text = "";
                }

            }
            catch
            {

            }
        }
    }
}
