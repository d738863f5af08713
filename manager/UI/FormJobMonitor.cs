/*
 * Shows one sync job in its own window and lets the user act on it. The Load handler resolves the
 * job's reader and writer definitions. A Windows Forms timer then drives RefreshNow, which works
 * on the UI thread: it first sets toolbar availability from the current _jobInfo, then fetches the
 * summary and the full package from the DataSyncStore again, repaints the status label, prepends
 * new output messages and rebuilds the last-run grid. _jobInfo is the shared state: every action
 * handler reads its Guid, and a refresh that no longer finds the job sets it to null and stops the
 * timer. Toolbar actions either call the store directly or open the editor, replay and history
 * windows.
 */
using ZALBEFEN.DataSync;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.IO;

namespace TelroVan.UI
{

    /// <summary>
    /// Monitor window for a single job. A timer polls the sync store to refresh the status label,
    /// the coloured output log, the last-run figures and which toolbar actions are enabled.
    /// </summary>
    public class FormJobMonitor : Form
    {


        /// <summary>
        /// The only data source for this window; every refresh and every action goes through it. It
        /// is assigned only in the constructor.
        /// </summary>
        private DataSyncStore _syncStore = null;

        /// <summary>
        /// Starts as the caller's summary and is replaced on each refresh. Once it becomes null,
        /// handlers that read it fall into their catch blocks, and EditJob and DuplicateJob do
        /// nothing.
        /// </summary>
        private JobInfoPackageSummary _jobInfo = null;
        /// <summary>
        /// Both definitions are resolved once in Load. The edit and duplicate actions look them up
        /// again instead of reading these fields, so they see the store's current definitions.
        /// </summary>
        private JobReaderDefinition _jobReader = null;
        private JobWriterDefinition _jobWriter = null;

        /// <summary>
        /// Sits between the grid and the dictionary rebuilt on each refresh. Only its DataSource
        /// changes; the instance itself stays for the form's lifetime.
        /// </summary>
        private BindingSource bindingSourceStats = new BindingSource();


        /// <summary>
        /// The jobInfo passed in only supplies the Guid. Each refresh replaces it with a fresh
        /// summary from the store.
        /// </summary>
        public FormJobMonitor(DataSyncStore syncStore, JobInfoPackageSummary jobInfo)
        {
            // Builds the controls and enables timerRefresh at a 1000 ms interval, so polling
            // starts without any further call.
            InitializeComponent();

            _syncStore = syncStore;
            // Stored unchanged; the first UpdateStatsData replaces it with the store's summary for
            // the same Guid.
            _jobInfo = jobInfo;
        }

        private void FormJobMonitor_Load(object sender, EventArgs e)
        {
            // A failure here, for example a null jobInfo, is swallowed. The name label then stays
            // blank, and the grid is still bound later by the first refresh.
            try
            {
                // The stats panel starts collapsed. This matches the collapsed icon the designer
                // assigns to pictureBoxOpenClose.
                this.splitContainer1.Panel2Collapsed = true;

                // FirstOrDefault leaves the field null when no reader has this Guid, as happens
                // for a writer-only job.
                _jobReader = _syncStore.JobReaders.FirstOrDefault(p => { return p.Guid == _jobInfo.Guid; });
                // The key switches to TargetGuid only in direct mode; otherwise the reader and the
                // writer are matched on the job's own Guid.
                _jobWriter = _syncStore.JobWriters.FirstOrDefault(p => { return p.Guid == (_jobInfo.IsDirectMode ? _jobInfo.TargetGuid : _jobInfo.Guid); });

                this.dgvLastStats.DataSource = bindingSourceStats;
                // Set only once, so a later change to JobKey in the store does not reach the
                // header.
                this.labelName.Text = _jobInfo.JobKey;


            }
            catch { }

        }

        /// <summary>
        /// Holds no interval value. It changes from -1 to 0 on the first tick and is not read
        /// anywhere else.
        /// </summary>
        private int _refreshSpeed = -1;
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            // This try covers only the synchronous part of RefreshNow; the refresh work itself is
            // queued to a task.
            try
            {
                // -1 marks the first tick. The designer interval of 1000 ms delays only the first
                // refresh; every later tick uses 2000 ms.
                if (_refreshSpeed == -1)
                {
                    _refreshSpeed = 0;
                    this.timerRefresh.Interval = 2000;
                }

                // A refresh is queued on every tick, whether or not the previous one has finished.
                // Because Invoke runs each batch on the UI thread, overlapping refreshes execute
                // one after another rather than at the same time.
                RefreshNow();

            }
            catch { }
        }
        /// <summary>
        /// Returns as soon as the task is queued. The outer try guards only Task.Run itself.
        /// </summary>
        private void RefreshNow ()
        {
            try
            {
                // The task only marshals straight back to the UI thread with Invoke, so all
                // refresh work runs on the UI thread. The task is not awaited, and its exceptions
                // are swallowed.
                Task action = Task.Run(() =>
                {
                    try
                    {
                        
                        // RefreshMenubar runs before UpdateStatsData. So the toolbar reflects the
                        // summary fetched on the previous refresh, because _jobInfo is only
                        // replaced inside UpdateStatsData.
                        this.Invoke(new Action(() => { 
                            // SelectedJobOptions dereferences _jobInfo. Once _jobInfo is null, the
                            // exception stays inside RefreshMenubar's own try, so UpdateStatsData
                            // still runs.
                            RefreshMenubar(); 
                            // UpdateStatsData() has no try of its own. An exception here skips the
                            // two indicator lines below, is rethrown by Invoke into the task, and
                            // lands in the empty catch.
                            UpdateStatsData();
                            this.toolStripLabelRefreshStatus.Visible = true;
                            this.toolStripLabelRefreshStatus.Invalidate();
                        }));

                    }
                    catch { }
                    finally
                    {
                        // The refresh indicator is hidden even when the refresh throws. It is
                        // shown and hidden within the same tick.
                        this.Invoke(new Action(() => {
                            this.toolStripLabelRefreshStatus.Visible = false;
                            this.toolStripLabelRefreshStatus.Invalidate();
                        }));
                    }
                    
                
                });
            }
            catch { }
        }

        /// <summary>
        /// Makes two store calls per refresh: JobsInfoSummary for the summary and GetJobInfo for
        /// the package. The status colouring mixes the two, taking Active from the package and
        /// Success, ErrorMessage and IsQueueingSource from the summary.
        /// </summary>
        private void UpdateStatsData()
        {
            // A null array throws inside FirstOrDefault. The exception reaches RefreshNow's catch,
            // and nothing on screen changes for that tick.
            JobInfoPackageSummary[] jobs = _syncStore.JobsInfoSummary;
            // The summary is looked up again by Guid. If the job no longer exists, _jobInfo
            // becomes null and the branch below stops polling for good.
            _jobInfo = jobs.FirstOrDefault(p => { return p.Guid == _jobInfo.Guid; });

            if (_jobInfo == null)
            {
                // Nothing in this window enables the timer again. The label therefore stays NOT
                // FOUND even if the job reappears, and the log and grid stop updating.
                this.timerRefresh.Enabled = false;
                this.labelStatus.Text = "NOT FOUND";
                this.labelStatus.BackColor = Color.DarkGray;
            }
            else
            {

                // A null package throws at info.Active below. That tick then updates neither the
                // label nor the grid.
                JobInfoPackage info = _syncStore.GetJobInfo(_jobInfo.Guid);

                // The status label is only rewritten for active jobs. An inactive job keeps
                // whatever text and colour were last shown.
                if (info.Active)
                {
                    // The reader's status takes precedence. The writer's status is used only when
                    // the package has no reader.
                    string status = info.JobReader != null ? info.JobReader.Status : info.JobWriter.Status;
                    // Worked case: Success=false with ErrorMessage="timeout" gives false, so a
                    // status other than running paints LightSalmon. Success=true gives true
                    // whatever the message says.
                    bool jobSuccessful = true;

                    // A job counts as successful unless Success is false and an error message is
                    // present. For example, Success=false with ErrorMessage="" is still treated as
                    // successful.
                    jobSuccessful = _jobInfo.Success || (_jobInfo.Success || String.IsNullOrEmpty(_jobInfo.ErrorMessage));

                    // An active queueing source that reports "ready" is shown as "listening"
                    // instead.
                    if (status == "ready" && _jobInfo.IsQueueingSource && _jobInfo.Active)
                        status = "listening";

                    // A null status throws here, ending the refresh before UpdateStatsData(info)
                    // can rebuild the log and grid. A "ready" queueing source is shown as
                    // LISTENING.
                    this.labelStatus.Text = status.ToUpper();
                    // This comparison is case-sensitive, so only the exact lower-case "running"
                    // gets the running colour. SelectedJobOptions, by contrast, lower-cases the
                    // status first.
                    if (status == "running")
                        this.labelStatus.BackColor = Color.LightSeaGreen;
                    else
                    {
                        // Colours: running is LightSeaGreen, a failed active job is LightSalmon,
                        // and otherwise White. BackColor is reassigned only when it differs from
                        // the target.
                        if (!jobSuccessful && info.Active)
                            this.labelStatus.BackColor = Color.LightSalmon;
                        else if ((info.Active && this.labelStatus.BackColor != Color.White) || (!info.Active && this.labelStatus.BackColor != Color.LightGray))
                        {
                            // info.Active is always true here, because the enclosing block runs
                            // only for active jobs. The else therefore picks White.
                            if (info.Active && !jobSuccessful && this.labelStatus.BackColor != Color.LightSalmon)
                                this.labelStatus.BackColor = Color.LightSalmon;
                            else
                                this.labelStatus.BackColor = info.Active ? Color.White : Color.LightGray;
                        }
                    }

                }

                // Runs for inactive jobs too, so the log and the grid keep updating while the
                // status label stays frozen.
                UpdateStatsData(info);
            }


        }
        /// <summary>
        /// Rebuilds the last-run grid from a name/value dictionary. An OutputMessage refresh
        /// happens first, so the log updates even if the grid step throws.
        /// </summary>
        private void UpdateStatsData(JobInfoPackage info)
        {
            // Any exception is swallowed here, and the next tick tries again with a freshly built
            // dictionary.
            try
            {
                // UpdateOutputWindow swallows its own errors, so a failure in the log does not
                // stop the grid rebuild below.
                UpdateOutputWindow(info.Guid);
                // Needed because the columns are cleared next. Without auto-generation, the rebind
                // would leave the grid with no columns, and Columns[0] below would throw.
                this.dgvLastStats.AutoGenerateColumns = true;
                // Columns are cleared and regenerated on every refresh. This drops the two
                // designer columns in favour of the ones generated from the bound data.
                this.dgvLastStats.Columns.Clear();

                // Dictionary.Add throws on a duplicate key, so every label added below must be
                // distinct. A duplicate would land in the catch and skip the rebind.
                Dictionary<string, object> statsRow = new Dictionary<string, object>();

                // Row counts: a non-direct run gives 10 rows, and a direct run gives 10, or 13
                // when DirectLastStatus exists. That is 5 shared rows plus 5 mode rows plus 3
                // target rows.
                if (info.LastStatus !=null)
                {
                    // Formatted with the current culture and shown as stored; this code applies no
                    // time-zone conversion.
                    statsRow.Add("Date/Time (UTC)", info.LastStatus.CreatedOn.ToString());
                    statsRow.Add("Execution Id", info.LastStatus.ExecutionId);
                    // ?? turns a missing ExecGuid into an empty cell instead of a null value.
                    statsRow.Add("Execution UID", info.LastStatus.ExecGuid??"");
                    // Success is left blank when the status row has no JobKey.
                    statsRow.Add("Success", info.LastStatus.JobKey == null ? "" : info.LastStatus.Success.ToString());
                    statsRow.Add("Package File", info.LastStatus.PackageFile);

                    // In direct mode, LastStatus holds the source side of the run and
                    // DirectLastStatus holds the target side. The target rows appear only when a
                    // target status exists.
                    if (info.IsDirectMode)
                    {
                        // In direct mode the labels do not depend on JobType, because this side
                        // always reports the reading half of the run.
                        statsRow.Add("Records Read",info.LastStatus.RecordCount);
                        statsRow.Add("Records Deleted", info.LastStatus.DeleteCount);
                        statsRow.Add("Records Available", info.LastStatus.RecordsAvailable);

                        statsRow.Add("Source Execution Time",info.LastStatus.ElapsedSQLTime);
                        statsRow.Add("Map Reduce Time", info.LastStatus.ElapsedMapRecudeTime);

                        if (info.DirectLastStatus != null)
                        {
                            statsRow.Add("Target Upserted Records", info.DirectLastStatus.RecordCount);
                            statsRow.Add("Target Deleted Records", info.DirectLastStatus.DeleteCount);
                            statsRow.Add("Target Execution Time",info.DirectLastStatus.ElapsedSQLTime);
                        }
                            
                    }
                    else
                    {
                        // Labels depend on job type. Readers show "Records Read" and "Records
                        // Deleted"; writers show "Records Written" and "Deleted Records".
                        statsRow.Add(info.JobType == JobType.JobReader ? "Records Read" : "Records Written",info.LastStatus.RecordCount);
                        statsRow.Add(info.JobType == JobType.JobReader ? "Records Deleted" : "Deleted Records", info.LastStatus.DeleteCount);
                        // The order in which rows are added is the row order shown in the grid.
                        statsRow.Add("Records Available", info.LastStatus.RecordsAvailable);
                        statsRow.Add("Execution Time",info.LastStatus.ElapsedSQLTime);
                        statsRow.Add("Map Reduce Time", info.LastStatus.ElapsedMapRecudeTime);
                    }
                }
                else
                {
                    // With no run recorded, placeholder rows keep the grid's shape: blank text and
                    // zero counts.
                    statsRow.Add("Date/Time (UTC)", "");
                    statsRow.Add("Execution Id", "");
                    statsRow.Add("Execution UID", "");
                    statsRow.Add("Success", "");
                    statsRow.Add("Package File", "");
                    // The placeholder set also has ten rows, but its time row is labelled Read
                    // Time and it has no target rows. The grid's labels therefore change once a
                    // first run is recorded.
                    statsRow.Add(info.JobType == JobType.JobReader ? "Records Read" : "Records Written", 0);
                    statsRow.Add(info.JobType == JobType.JobReader ? "Records Deleted" : "Deleted Records",0);
                    statsRow.Add("Records Available", 0);
                    statsRow.Add("Read Time",0);
                    statsRow.Add("Map Reduce Time", 0);
                }

                


                // A dictionary bound through the BindingSource yields one row per KeyValuePair.
                // That is why exactly two columns exist below: the key and the value.
                bindingSourceStats.DataSource = statsRow;
                // Mono's grid rebinds only when its own DataSource is set anew.
                dgvLastStats.DataSource = null;
                // Pointing the grid back at the same BindingSource generates the key and value
                // columns again, because AutoGenerateColumns was set above.
                dgvLastStats.DataSource = bindingSourceStats;

                // Index 0 is the label column, kept frozen; index 1 is the value column and fills
                // the remaining width. Both indexes rely on the rebind above having produced two
                // columns.
                this.dgvLastStats.Columns[0].Frozen = true;
                // If the binding produced fewer than two columns, this throws, and the catch
                // leaves the grid bound but without the frozen and fill settings.
                this.dgvLastStats.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            }
            catch { }
        }

        /// <summary>
        /// Adds new output messages to the top of the log, coloured by level. LastOutputMessage
        /// acts as a high-water mark across refreshes.
        /// </summary>
        private void UpdateOutputWindow(string guid)
        {
            try
            {
                if (_syncStore != null)
                {
                    // The same query runs on every refresh. The DateAdded filter below keeps
                    // messages that are already shown from being inserted twice.
                    List<OutputMessage> messages = _syncStore.GetOutput(guid, true, 5);

                    Color errorColor = Color.White;
                    Color warnColor = Color.Yellow;
                    Color infoColor = Color.Coral;

                    // Worked case: the mark is at 10:00, and the store returns 09:59, 10:00 and
                    // 10:01. Only 10:01 is inserted, and the mark moves to it.
                    foreach (var msg in messages)
                    {
                        // Messages whose DateAdded is not later than the last one shown are
                        // skipped. This also skips a new message that shares the exact timestamp
                        // of the last shown one. The mark advances per message, so the list must
                        // be in ascending time order, or later older entries are dropped.
                        if (this.LastOutputMessage != null && this.LastOutputMessage.DateAdded >= msg.DateAdded)
                            continue;
                        else
                        {
                            // Errors are drawn in Coral, warnings in Yellow, and every other level
                            // in White.
                            Color levelColor = errorColor;
                            if (msg.Level == MessageLevel.Error)
                                levelColor = infoColor;
                            else if (msg.Level == MessageLevel.Warning)
                                levelColor = warnColor;

                            // DateAdded is formatted with the current culture. The trailing
                            // newline makes the next insert at position 0 start on its own line
                            // above this one.
                            string text = msg.DateAdded.ToString() + ": " + msg.Message + Environment.NewLine;
                            // The caret is placed at position 0 before setting SelectionColor, so
                            // the colour applies to the inserted text. Each message is inserted at
                            // the start, so the newest appears at the top.
                            this.textBoxOutput.Select(0, 0);
                            this.textBoxOutput.SelectionColor = levelColor;
                            this.textBoxOutput.SelectedText = text;
                            // Leaves the caret and an empty selection at the top, instead of after
                            // the text just inserted.
                            this.textBoxOutput.Select(0, 0);
                            // The high-water mark moves only when a message is actually inserted.
                            this.LastOutputMessage = msg;
                        }

                    }
                }
                else
                {
                    // Without a store, the log and its high-water mark are reset together. The
                    // next messages will then be shown from scratch.
                    this.LastOutputMessage = null;
                    this.textBoxOutput.Text = "";
                }
            }
            catch { }
        }

        /// <summary>
        /// Internal, so other classes in this assembly can read or clear it. Setting it to null
        /// makes the next refresh insert every returned message again, on top of the existing text.
        /// </summary>
        internal OutputMessage LastOutputMessage
        {
            get; set;
        }

        private void RefreshMenubar()
        {
            try
            {
                // The designer starts the toolbar disabled, so no action can be used until the
                // first refresh has run.
                this.toolStripJobs.Enabled = true;
                // Export Log, Edit, Duplicate and History stay available in every job state once
                // the toolbar is enabled.
                this.toolStripButton1.Enabled = true;
                this.toolStripButtonEditJob.Enabled = true;
                this.toolStripButtonHistory.Enabled = true;
                this.toolStripButtonDuplicate.Enabled = true;
                // Each SelectedJobOptions read builds a new options object from _jobInfo, so the
                // six flags are computed six times from the same summary.
                this.toolStripButtonStop.Enabled = SelectedJobOptions.CanStop;
                this.toolStripButtonEnable.Enabled = SelectedJobOptions.CanEnable;
                this.toolStripButtonDisable.Enabled = SelectedJobOptions.CanDisable;
                this.toolStripDropDownButtonRun.Enabled = SelectedJobOptions.CanRun;
                this.reinitializeDataFullSyncToolStripMenuItem.Enabled = SelectedJobOptions.CanResync;
                this.replayToolStripMenuItemReplay.Enabled = SelectedJobOptions.CanReplay;

            }
            catch { }

        }

        /// <summary>
        /// Worked case: an active, idle reader that is not a queueing source gets CanDisable,
        /// CanRun and CanResync. It gets CanReplay only in direct mode, and CanStop and CanEnable
        /// are false.
        /// </summary>
        private FormMain.JobMenuOptions SelectedJobOptions
        {
            get
            {
                FormMain.JobMenuOptions options = new FormMain.JobMenuOptions();

                // The status is compared case-insensitively. A null status counts as not running.
                bool jobIsRunning = _jobInfo.Status?.ToLower() == "running";

                // CanDisable and CanEnable are exact opposites, so exactly one of the two buttons
                // is enabled.
                options.CanDisable = _jobInfo.Active;
                options.CanEnable = !_jobInfo.Active;
                // Replay is offered for active, idle writer jobs, and for active, idle reader jobs
                // only in direct mode.
                options.CanReplay = _jobInfo.Active && !jobIsRunning && (_jobInfo.JobType == JobType.JobWriter || (_jobInfo.JobType == JobType.JobReader && _jobInfo.IsDirectMode));
                // Full resync is offered only for active, idle reader jobs that are not queueing
                // sources.
                options.CanResync = _jobInfo.Active && !jobIsRunning && _jobInfo.JobType == JobType.JobReader && !_jobInfo.IsQueueingSource;
                // Queueing sources can never be run manually.
                options.CanRun = _jobInfo.Active && !jobIsRunning && !_jobInfo.IsQueueingSource;
                // CanSendTestRecord also requires a database source. Unlike the run rules, it
                // ignores whether the job is running.
                options.CanSendTestRecord = _jobInfo.Active && _jobInfo.JobType == JobType.JobReader && _jobInfo.IsDBSource;
                // Stop depends only on the running status, not on Active.
                options.CanStop = jobIsRunning;
                options.CanCreateFromSourceJob =  _jobInfo.JobType == JobType.JobReader;

                return options;
            }
        }

        private void toolStripButtonEditJob_Click(object sender, EventArgs e)
        {
            EditJob();
        }

        private void toolStripButtonDuplicate_Click(object sender, EventArgs e)
        {
            DuplicateJob();
        }

        private void runJobNowDeltaSyncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // false requests a delta run. For a writer, RunJob starts the job directly without a
            // confirmation.
            RunJob(false);

        }

        private void reinitializeDataFullSyncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // For a writer this opens FormReplay instead of a full sync, because RunJob checks the
            // job type before it checks initialize.
            RunJob(true);
        }

        private void replayToolStripMenuItemReplay_Click(object sender, EventArgs e)
        {
            RunJob(true, true);
        }

        private void toolStripButtonStop_Click(object sender, EventArgs e)
        {
            StopJob();
        }

        private void toolStripButtonHistory_Click(object sender, EventArgs e)
        {
            ShowHistory();
        }

        private void toolStripButtonDisable_Click(object sender, EventArgs e)
        {
            DisableJob();
        }

        private void toolStripButtonEnable_Click(object sender, EventArgs e)
        {
            EnableJob();
        }

        /// <summary>
        /// Only tells the store. The toolbar and the label catch up on the next refresh, up to 2000
        /// ms later.
        /// </summary>
        private void DisableJob ()
        {
            try
            {
                _syncStore.SetActive(_jobInfo.Guid, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        private void StopJob()
        {
            try
            {
                // Answering No does nothing. The Stop button stays as it was until a refresh sees
                // the job stop running.
                if (MessageBox.Show(this, "Are you sure you would like to stop this job?", "Confirm", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    _syncStore.StopJobNow(_jobInfo.Guid);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }

        }

        /// <summary>
        /// Like DisableJob, the visible state changes only after the next refresh.
        /// </summary>
        private void EnableJob()
        {
            try
            {
                _syncStore.SetActive(_jobInfo.Guid, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        /// <summary>
        /// initialize asks for a full sync. For a writer, or when replay is true, initialize opens
        /// the modal replay window instead of starting the job.
        /// </summary>
        private void RunJob(bool initialize, bool replay = false)
        {

            try
            {
                // The replay menu item always takes this branch with initialize=true, so it always
                // ends in FormReplay.
                if (_jobInfo.JobType == JobType.JobWriter || replay)
                {
                    if (initialize)
                    {

                        // Fetches the full package at this moment, because FormReplay takes a
                        // JobInfoPackage rather than the summary held in _jobInfo.
                        JobInfoPackage jobInfo = _syncStore.GetJobInfo(_jobInfo.Guid);
                        FormReplay replayWindow = new FormReplay(jobInfo, _syncStore);
                        // The monitor's timer keeps ticking while the dialog is open, because
                        // ShowDialog runs its own message loop.
                        replayWindow.ShowDialog(this);
                    }
                    else
                    {
                        // The wait cursor covers only the synchronous StartJobNow call; the
                        // finally block resets it.
                        Cursor.Current = Cursors.WaitCursor;
                        _syncStore.StartJobNow(_jobInfo.Guid, false, null, null, false, false);
                    }

                }
                else
                {

                    // A full sync of a reader requires confirmation; answering No returns before
                    // anything starts.
                    if (initialize)
                    {
                        if (System.Windows.Forms.MessageBox.Show(this, "You are about to create a full initialization of the source data. Proceed?", "Confirm", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                            return;
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    // An exception from StartJobNow is swallowed without a message box, unlike in
                    // the enable, disable and stop actions.
                    _syncStore.StartJobNow(_jobInfo.Guid, initialize, null, null, false, false);

                }

            }    
            catch
            {
            }
            finally
            {
                // Restores the cursor on every path, including the early return and any exception.
                Cursor.Current = Cursors.Default;
            }


        }

        private void ShowHistory()
        {
            try
            {
                string readerORwriter = "";
                // Any job type other than JobReader is passed as "writer".
                readerORwriter = _jobInfo.JobType == JobType.JobReader ? "reader" : "writer";

                FormExecHistory form = null;

                // Job-creation links appear for direct jobs that are not queueing sources, for
                // writer jobs, and for CDC sources.
                bool showCreateJobLinks = (IsSelectedDirectJob && !IsSelectedConsumerJob) || IsSelectedWriterJob || _jobInfo.IsCDCSource;

                // In direct mode the same Guid is passed twice, through the other FormExecHistory
                // overload.
                if (_jobInfo.IsDirectMode)
                    form = new FormExecHistory(_jobInfo.Guid, _jobInfo.Guid, readerORwriter, _syncStore, showCreateJobLinks);
                else
                    form = new FormExecHistory(_jobInfo.Guid, readerORwriter, _syncStore, showCreateJobLinks);

                // Non-modal, so each click opens another history window.
                form.Show();
            }
            catch
            { }

               

        }

        /// <summary>
        /// The try/catch around these reads makes the property return false when _jobInfo is null.
        /// </summary>
        private bool IsSelectedConsumerJob
        {
            get
            {
                bool isConsumerjob = false;

                try
                {
                    isConsumerjob = _jobInfo.IsQueueingSource;
                }
                catch { }

                return isConsumerjob;
            }
        }

        /// <summary>
        /// Same null guard as IsSelectedConsumerJob: a null _jobInfo yields false.
        /// </summary>
        private bool IsSelectedDirectJob
        {
            get
            {
                bool isDirectJob = false;

                try
                {
                    isDirectJob = _jobInfo.IsDirectMode;
                }
                catch
                { }

                return isDirectJob;
            }
        }

        /// <summary>
        /// A null _jobInfo yields false here as well, through the catch.
        /// </summary>
        private bool IsSelectedWriterJob
        {
            get
            {
                bool isWriterJob = false;

                try
                {
                    isWriterJob = _jobInfo.JobType == JobType.JobWriter;
                }
                catch
                { }

                return isWriterJob;
            }
        }

        private void EditJob()
        {
            try
            {
                if (_jobInfo != null)
                {

                    // Looked up fresh rather than read from _jobReader and _jobWriter, so an edit
                    // made elsewhere is picked up.
                    JobReaderDefinition reader = _syncStore.JobReaders.FirstOrDefault(p => { return p.Guid == _jobInfo.Guid; });
                    // In direct mode the writer definition is keyed by TargetGuid rather than by
                    // the job's own Guid.
                    JobWriterDefinition writer = _syncStore.JobWriters.FirstOrDefault(p => { return p.Guid == (_jobInfo.IsDirectMode? _jobInfo.TargetGuid :_jobInfo.Guid); });


                    // A direct-mode job can have both definitions. The reader is checked first, so
                    // it opens the reader or consumer form with the target writer attached.
                    if (reader != null)
                    {

                        // dynamic holds either FormSyncConsumer or FormSyncReader. The last
                        // constructor argument is false here for editing, while DuplicateJob
                        // passes true.
                        dynamic legacy = null;
                        bool isConsumer = _jobInfo.IsQueueingSource;

                        if (isConsumer)
                            legacy = new FormSyncConsumer(_syncStore, reader, writer, false);
                        else
                            legacy = new FormSyncReader(_syncStore, reader, writer, false);


                        // Resolved through dynamic binding. Show runs unless the form's
                        // constructor has already made the form visible.
                        if (legacy.Visible == false)
                            legacy.Show();

                    }
                    else if (writer != null)
                    {


                        // A writer-only job opens the writer form in edit mode, with no reader
                        // attached.
                        FormSyncWriter legacy = new FormSyncWriter(_syncStore, writer, false);

                        if (legacy.Visible == false)
                            legacy.Show();
                    }
                    else
                    {
                        // When neither definition exists, a blank consumer form opens instead.
                        FormSyncConsumer legacy = new FormSyncConsumer(_syncStore);

                        if (legacy.Visible == false)
                            legacy.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        /// <summary>
        /// Same lookup as EditJob, but it opens the forms in duplicate mode. When neither
        /// definition exists, nothing happens.
        /// </summary>
        private void DuplicateJob()
        {
            try
            {
                if (_jobInfo != null)
                {

                    JobReaderDefinition reader = _syncStore.JobReaders.FirstOrDefault(p => { return p.Guid == _jobInfo.Guid; });
                    JobWriterDefinition writer = _syncStore.JobWriters.FirstOrDefault(p => { return p.Guid == (_jobInfo.IsDirectMode ? _jobInfo.TargetGuid : _jobInfo.Guid); });

                    // Same priority as in EditJob: the reader comes first, then the writer.
                    if (reader != null)
                    {
                        dynamic legacy =  null;
                        bool isConsumer = _jobInfo.IsQueueingSource;

                        if (isConsumer)
                            legacy = new FormSyncConsumer(_syncStore, reader, writer, true);
                        else
                            legacy = new FormSyncReader(_syncStore, reader, writer, true);

                        if (legacy.Visible == false)
                            legacy.Show();

                    }
                    else if (writer != null)
                    {
                        // true opens the writer form in duplicate mode.
                        FormSyncWriter legacy = new FormSyncWriter(_syncStore, writer, true);

                        if (legacy.Visible == false)
                            legacy.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog settings are applied again on every click, before the dialog is
                // shown.
                this.saveFileDialogExport.Title = "Export Log";
                this.saveFileDialogExport.DefaultExt = "txt";
                this.saveFileDialogExport.CheckPathExists = true;
                // false means choosing a file that does not exist yet creates it without an extra
                // prompt.
                this.saveFileDialogExport.CreatePrompt = false;

                // Export is refused when the log holds only whitespace.
                if (this.textBoxOutput.Text.Trim().Length >0)
                {
                    // Cancelling the dialog writes nothing and shows no message.
                    if (this.saveFileDialogExport.ShowDialog(this) == DialogResult.OK)
                    {
                        // Writes the plain Text, so the colours are not kept. Any existing file at
                        // the chosen path is replaced.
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

        private void pictureBoxOpenClose_Click(object sender, EventArgs e)
        {
            // Collapsing Panel2 gives the whole width to the output log.
            this.splitContainer1.Panel2Collapsed = !this.splitContainer1.Panel2Collapsed;
            // The icon tracks the panel state: CollapseLeftGroup while collapsed, ExpandRightGroup
            // while open.
            this.pictureBoxOpenClose.Image = this.splitContainer1.Panel2Collapsed ? global::TelroVan.Properties.Resources.CollapseLeftGroup_16x : global::TelroVan.Properties.Resources.ExpandRightGroup_16x;
        }

        /// <summary>
        /// Holds timerRefresh, which is registered here in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposing components disposes timerRefresh, so the polling stops with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The toolbar strip starts disabled, and Edit, Duplicate, Run, Stop and
        /// History are also disabled individually. The stats grid starts with two designer columns
        /// that the first refresh replaces, and the timer starts enabled at 1000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelSummary = new System.Windows.Forms.Panel();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.panelDetails = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.textBoxOutput = new System.Windows.Forms.RichTextBox();
            this.panelLeftPadding = new System.Windows.Forms.Panel();
            this.pictureBoxOpenClose = new System.Windows.Forms.PictureBox();
            this.panelLastStats = new System.Windows.Forms.Panel();
            this.dgvLastStats = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelLastExecTitle = new System.Windows.Forms.Label();
            this.panelActions = new System.Windows.Forms.Panel();
            this.toolStripJobs = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonEditJob = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonRun = new System.Windows.Forms.ToolStripDropDownButton();
            this.runJobNowDeltaSyncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reinitializeDataFullSyncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.replayToolStripMenuItemReplay = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHistory = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDisable = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEnable = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelRefreshStatus = new System.Windows.Forms.ToolStripLabel();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialogExport = new System.Windows.Forms.SaveFileDialog();
            this.panelSummary.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.panelDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelLeftPadding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOpenClose)).BeginInit();
            this.panelLastStats.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLastStats)).BeginInit();
            this.panel3.SuspendLayout();
            this.panelActions.SuspendLayout();
            this.toolStripJobs.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSummary
            // 
            this.panelSummary.Controls.Add(this.panelStatus);
            this.panelSummary.Controls.Add(this.labelName);
            this.panelSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSummary.Location = new System.Drawing.Point(0, 0);
            this.panelSummary.Name = "panelSummary";
            this.panelSummary.Size = new System.Drawing.Size(646, 43);
            this.panelSummary.TabIndex = 0;
            // 
            // panelStatus
            // 
            this.panelStatus.BackColor = System.Drawing.Color.White;
            this.panelStatus.Controls.Add(this.labelStatus);
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelStatus.Location = new System.Drawing.Point(540, 0);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(106, 43);
            this.panelStatus.TabIndex = 1;
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStatus.Location = new System.Drawing.Point(0, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(106, 43);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.Text = "READY";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelName.Location = new System.Drawing.Point(12, 13);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(0, 18);
            this.labelName.TabIndex = 0;
            // 
            // panelDetails
            // 
            this.panelDetails.Controls.Add(this.splitContainer1);
            this.panelDetails.Controls.Add(this.panelActions);
            this.panelDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDetails.Location = new System.Drawing.Point(0, 43);
            this.panelDetails.Name = "panelDetails";
            this.panelDetails.Size = new System.Drawing.Size(646, 475);
            this.panelDetails.TabIndex = 1;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 29);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.textBoxOutput);
            this.splitContainer1.Panel1.Controls.Add(this.panelLeftPadding);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelLastStats);
            this.splitContainer1.Size = new System.Drawing.Size(646, 446);
            this.splitContainer1.SplitterDistance = 423;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 4;
            // 
            // textBoxOutput
            // 
            this.textBoxOutput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.textBoxOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxOutput.ForeColor = System.Drawing.Color.White;
            this.textBoxOutput.Location = new System.Drawing.Point(0, 0);
            this.textBoxOutput.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.ReadOnly = true;
            this.textBoxOutput.Size = new System.Drawing.Size(407, 446);
            this.textBoxOutput.TabIndex = 1;
            this.textBoxOutput.Text = "";
            // 
            // panelLeftPadding
            // 
            this.panelLeftPadding.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelLeftPadding.Controls.Add(this.pictureBoxOpenClose);
            this.panelLeftPadding.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelLeftPadding.Location = new System.Drawing.Point(407, 0);
            this.panelLeftPadding.Margin = new System.Windows.Forms.Padding(4);
            this.panelLeftPadding.Name = "panelLeftPadding";
            this.panelLeftPadding.Size = new System.Drawing.Size(16, 446);
            this.panelLeftPadding.TabIndex = 5;
            // 
            // pictureBoxOpenClose
            // 
            this.pictureBoxOpenClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pictureBoxOpenClose.Image = global::TelroVan.Properties.Resources.CollapseLeftGroup_16x;
            this.pictureBoxOpenClose.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxOpenClose.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxOpenClose.Name = "pictureBoxOpenClose";
            this.pictureBoxOpenClose.Size = new System.Drawing.Size(24, 22);
            this.pictureBoxOpenClose.TabIndex = 3;
            this.pictureBoxOpenClose.TabStop = false;
            this.pictureBoxOpenClose.Click += new System.EventHandler(this.pictureBoxOpenClose_Click);
            // 
            // panelLastStats
            // 
            this.panelLastStats.Controls.Add(this.dgvLastStats);
            this.panelLastStats.Controls.Add(this.panel3);
            this.panelLastStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLastStats.Location = new System.Drawing.Point(0, 0);
            this.panelLastStats.Margin = new System.Windows.Forms.Padding(4);
            this.panelLastStats.Name = "panelLastStats";
            this.panelLastStats.Size = new System.Drawing.Size(222, 446);
            this.panelLastStats.TabIndex = 3;
            // 
            // dgvLastStats
            // 
            this.dgvLastStats.AllowUserToAddRows = false;
            this.dgvLastStats.AllowUserToDeleteRows = false;
            this.dgvLastStats.AllowUserToResizeRows = false;
            this.dgvLastStats.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvLastStats.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvLastStats.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLastStats.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvLastStats.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLastStats.ColumnHeadersVisible = false;
            this.dgvLastStats.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLastStats.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvLastStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLastStats.Location = new System.Drawing.Point(0, 34);
            this.dgvLastStats.Margin = new System.Windows.Forms.Padding(4);
            this.dgvLastStats.MultiSelect = false;
            this.dgvLastStats.Name = "dgvLastStats";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLastStats.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvLastStats.RowHeadersVisible = false;
            this.dgvLastStats.ShowEditingIcon = false;
            this.dgvLastStats.Size = new System.Drawing.Size(222, 412);
            this.dgvLastStats.TabIndex = 3;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.Frozen = true;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 5;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Setting";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 5;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Silver;
            this.panel3.Controls.Add(this.labelLastExecTitle);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(222, 34);
            this.panel3.TabIndex = 2;
            // 
            // labelLastExecTitle
            // 
            this.labelLastExecTitle.AutoSize = true;
            this.labelLastExecTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLastExecTitle.Location = new System.Drawing.Point(8, 10);
            this.labelLastExecTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLastExecTitle.Name = "labelLastExecTitle";
            this.labelLastExecTitle.Size = new System.Drawing.Size(147, 13);
            this.labelLastExecTitle.TabIndex = 1;
            this.labelLastExecTitle.Text = "Last Execution (with changes)";
            // 
            // panelActions
            // 
            this.panelActions.Controls.Add(this.toolStripJobs);
            this.panelActions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelActions.Location = new System.Drawing.Point(0, 0);
            this.panelActions.Name = "panelActions";
            this.panelActions.Size = new System.Drawing.Size(646, 29);
            this.panelActions.TabIndex = 0;
            // 
            // toolStripJobs
            // 
            this.toolStripJobs.Enabled = false;
            this.toolStripJobs.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripJobs.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripJobs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonEditJob,
            this.toolStripButtonDuplicate,
            this.toolStripSeparator2,
            this.toolStripDropDownButtonRun,
            this.toolStripButtonStop,
            this.toolStripSeparator3,
            this.toolStripButtonHistory,
            this.toolStripButtonDisable,
            this.toolStripButtonEnable,
            this.toolStripSeparator1,
            this.toolStripButton1,
            this.toolStripLabelRefreshStatus});
            this.toolStripJobs.Location = new System.Drawing.Point(0, 0);
            this.toolStripJobs.Name = "toolStripJobs";
            this.toolStripJobs.Size = new System.Drawing.Size(646, 27);
            this.toolStripJobs.TabIndex = 4;
            this.toolStripJobs.Text = "toolStrip1";
            // 
            // toolStripButtonEditJob
            // 
            this.toolStripButtonEditJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditJob.Enabled = false;
            this.toolStripButtonEditJob.Image = global::TelroVan.Properties.Resources.Edit_16x;
            this.toolStripButtonEditJob.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditJob.Name = "toolStripButtonEditJob";
            this.toolStripButtonEditJob.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonEditJob.Text = "Edit...";
            this.toolStripButtonEditJob.ToolTipText = "Edit selected job";
            this.toolStripButtonEditJob.Click += new System.EventHandler(this.toolStripButtonEditJob_Click);
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDuplicate.Enabled = false;
            this.toolStripButtonDuplicate.Image = global::TelroVan.Properties.Resources.AddQuery_16x;
            this.toolStripButtonDuplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonDuplicate.Text = "Duplicate...";
            this.toolStripButtonDuplicate.ToolTipText = "Duplicate selected job";
            this.toolStripButtonDuplicate.Click += new System.EventHandler(this.toolStripButtonDuplicate_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripDropDownButtonRun
            // 
            this.toolStripDropDownButtonRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonRun.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.runJobNowDeltaSyncToolStripMenuItem,
            this.reinitializeDataFullSyncToolStripMenuItem,
            this.replayToolStripMenuItemReplay});
            this.toolStripDropDownButtonRun.Enabled = false;
            this.toolStripDropDownButtonRun.Image = global::TelroVan.Properties.Resources.Run_16x;
            this.toolStripDropDownButtonRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonRun.Name = "toolStripDropDownButtonRun";
            this.toolStripDropDownButtonRun.Size = new System.Drawing.Size(33, 24);
            this.toolStripDropDownButtonRun.Text = "Run...";
            // 
            // runJobNowDeltaSyncToolStripMenuItem
            // 
            this.runJobNowDeltaSyncToolStripMenuItem.Image = global::TelroVan.Properties.Resources.Run_16x;
            this.runJobNowDeltaSyncToolStripMenuItem.Name = "runJobNowDeltaSyncToolStripMenuItem";
            this.runJobNowDeltaSyncToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.runJobNowDeltaSyncToolStripMenuItem.Text = "Run Job Now (Delta Sync)";
            this.runJobNowDeltaSyncToolStripMenuItem.Click += new System.EventHandler(this.runJobNowDeltaSyncToolStripMenuItem_Click);
            // 
            // reinitializeDataFullSyncToolStripMenuItem
            // 
            this.reinitializeDataFullSyncToolStripMenuItem.Image = global::TelroVan.Properties.Resources.Restart_16x;
            this.reinitializeDataFullSyncToolStripMenuItem.Name = "reinitializeDataFullSyncToolStripMenuItem";
            this.reinitializeDataFullSyncToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.reinitializeDataFullSyncToolStripMenuItem.Text = "Reinitialize Data (Full Sync)";
            this.reinitializeDataFullSyncToolStripMenuItem.Click += new System.EventHandler(this.reinitializeDataFullSyncToolStripMenuItem_Click);
            // 
            // replayToolStripMenuItemReplay
            // 
            this.replayToolStripMenuItemReplay.Image = global::TelroVan.Properties.Resources.StepForward_16x;
            this.replayToolStripMenuItemReplay.Name = "replayToolStripMenuItemReplay";
            this.replayToolStripMenuItemReplay.Size = new System.Drawing.Size(215, 22);
            this.replayToolStripMenuItemReplay.Text = "Replay...";
            this.replayToolStripMenuItemReplay.Click += new System.EventHandler(this.replayToolStripMenuItemReplay_Click);
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStop.Enabled = false;
            this.toolStripButtonStop.Image = global::TelroVan.Properties.Resources.Stop_16x;
            this.toolStripButtonStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonStop.Text = "Stop";
            this.toolStripButtonStop.ToolTipText = "Stop current job execution";
            this.toolStripButtonStop.Click += new System.EventHandler(this.toolStripButtonStop_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButtonHistory
            // 
            this.toolStripButtonHistory.Enabled = false;
            this.toolStripButtonHistory.Image = global::TelroVan.Properties.Resources.History_16x;
            this.toolStripButtonHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHistory.Name = "toolStripButtonHistory";
            this.toolStripButtonHistory.Size = new System.Drawing.Size(78, 24);
            this.toolStripButtonHistory.Text = "History...";
            this.toolStripButtonHistory.ToolTipText = "View execution history and consumption graphs";
            this.toolStripButtonHistory.Click += new System.EventHandler(this.toolStripButtonHistory_Click);
            // 
            // toolStripButtonDisable
            // 
            this.toolStripButtonDisable.Image = global::TelroVan.Properties.Resources.DisableDebugging_16x;
            this.toolStripButtonDisable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDisable.Name = "toolStripButtonDisable";
            this.toolStripButtonDisable.Size = new System.Drawing.Size(69, 24);
            this.toolStripButtonDisable.Text = "Disable";
            this.toolStripButtonDisable.ToolTipText = "Disable selected job(s)";
            this.toolStripButtonDisable.Click += new System.EventHandler(this.toolStripButtonDisable_Click);
            // 
            // toolStripButtonEnable
            // 
            this.toolStripButtonEnable.Image = global::TelroVan.Properties.Resources.EnableDebugging_16x;
            this.toolStripButtonEnable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEnable.Name = "toolStripButtonEnable";
            this.toolStripButtonEnable.Size = new System.Drawing.Size(66, 24);
            this.toolStripButtonEnable.Text = "Enable";
            this.toolStripButtonEnable.ToolTipText = "Enable selected job(s)";
            this.toolStripButtonEnable.Click += new System.EventHandler(this.toolStripButtonEnable_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = global::TelroVan.Properties.Resources.ExportFile_16x;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(97, 24);
            this.toolStripButton1.Text = "Export Log...";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripLabelRefreshStatus
            // 
            this.toolStripLabelRefreshStatus.Image = global::TelroVan.Properties.Resources.RecordDot_redNoHalo_16x;
            this.toolStripLabelRefreshStatus.Name = "toolStripLabelRefreshStatus";
            this.toolStripLabelRefreshStatus.Size = new System.Drawing.Size(20, 24);
            this.toolStripLabelRefreshStatus.Visible = false;
            // 
            // timerRefresh
            // 
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // FormJobMonitor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(646, 518);
            this.Controls.Add(this.panelDetails);
            this.Controls.Add(this.panelSummary);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(600, 250);
            this.Name = "FormJobMonitor";
            this.Text = "Job Monitor";
            this.Load += new System.EventHandler(this.FormJobMonitor_Load);
            this.panelSummary.ResumeLayout(false);
            this.panelSummary.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.panelDetails.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelLeftPadding.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOpenClose)).EndInit();
            this.panelLastStats.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLastStats)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panelActions.ResumeLayout(false);
            this.panelActions.PerformLayout();
            this.toolStripJobs.ResumeLayout(false);
            this.toolStripJobs.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelSummary;
        private System.Windows.Forms.Panel panelDetails;
        private System.Windows.Forms.RichTextBox textBoxOutput;
        private System.Windows.Forms.Panel panelActions;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.ToolStrip toolStripJobs;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditJob;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonRun;
        private System.Windows.Forms.ToolStripMenuItem runJobNowDeltaSyncToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reinitializeDataFullSyncToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem replayToolStripMenuItemReplay;
        private System.Windows.Forms.ToolStripButton toolStripButtonStop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonHistory;
        private System.Windows.Forms.ToolStripButton toolStripButtonDisable;
        private System.Windows.Forms.ToolStripButton toolStripButtonEnable;
        private System.Windows.Forms.Panel panelLastStats;
        /// <summary>
        /// Its designer columns, Name and Setting, are dropped by Columns.Clear on the first
        /// refresh.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvLastStats;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labelLastExecTitle;
        /// <summary>
        /// Ticks on the UI thread; it is disabled for good once the job cannot be found.
        /// </summary>
        private System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelLeftPadding;
        private System.Windows.Forms.PictureBox pictureBoxOpenClose;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// This is the Export Log button, which writes the plain text of the output log.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        /// <summary>
        /// The refresh indicator, shown only while a refresh batch runs on the UI thread.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel toolStripLabelRefreshStatus;
        private System.Windows.Forms.SaveFileDialog saveFileDialogExport;
    }
}
