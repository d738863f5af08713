/*
 * A WinForms control that shows one remote agent, addressed by AgentURL, and keeps its display in
 * step with the agent's reported status. The constructor starts a polling thread that calls
 * RefreshStatus about every five seconds. Each refresh asks Store for the status on a Task, then
 * uses Invoke to update the labels, icons, license details, HasError and RunningStatus on the UI
 * thread. The toolbar buttons pause or resume the agent through Store after the owner's handlers
 * agree, or ask the owner to unregister it. RefreshLockObject and _refreshAgentRunning keep
 * refreshes from overlapping.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using ZALBEFEN.DataSync;
using ZALBEFEN.License;

namespace TelroVan
{
    public partial class ucAgent : System.Windows.Forms.UserControl
    {
        string _agentUrl = null;
        /// <summary>
        /// The pause and resume handlers get AgentURL and return a bool that decides whether the
        /// action goes ahead; with no subscriber the action goes ahead. The unregister handler's
        /// result is not used.
        /// </summary>
        public event StopProcessingDelegate OnStopProcessing;
        public event StartProcessingDelegate OnStartProcessing;
        public event UnregisterDelegate OnUnregisterAgent;
        /// <summary>
        /// Written only through RunningStatus, which also sets the colour, status text and which
        /// button shows.
        /// </summary>
        bool _running = false;
        /// <summary>
        /// True when the last status reported a non-empty StageDatabaseServer; a failed refresh
        /// resets it to false.
        /// </summary>
        bool _isConfigured = false;

        public ucAgent()
        {
            InitializeComponent();
            // The lock object has to exist before StartStatusRefresh, because the thread it starts
            // calls RefreshStatus, which locks on it.
            this.RefreshLockObject = new object();
            StartStatusRefresh();
        }

        public string AgentURL
        {
            get { return _agentUrl; }
            // Stores the URL and also shows it in the name label.
            set {this.labelAgentName.Text= _agentUrl = value ; }
        }
        
        

        /// <summary>
        /// Status calls and start/stop requests all go through this; assign it before the control
        /// is shown or its buttons are used.
        /// </summary>
        public DataSyncStore Store { get; set; }

        public void SetBackColor()
        {
            // Running and selected gives LightCyan, running and not selected gives white, stopped
            // with an error gives Goldenrod, stopped without one gives gray; selection only
            // changes the colour while running.
            this.BackColor = RunningStatus ? (this.IsSelected ? Color.LightCyan : Color.White) : (HasError ? Color.Goldenrod : Color.Gray);
            this.Refresh();
            
        }

        bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            set {
                _isSelected = value;
                SetBackColor();
                // The selected control also gets a single-line border.
                this.BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None;
            }
        }


        /// <summary>
        /// Set HasError before this: the stopped branch reads it for the status text and to decide
        /// whether Run is offered.
        /// </summary>
        public bool RunningStatus
        {
            get { return _running; }
            set {
                _running = value;
                if (value)
                {
                    this.SetBackColor();
                    this.labelStatus.Text = "RUNNING";
                    this.toolStripButtonRun.Visible = false;
                    this.toolStripButtonPause.Visible = true;
                }
                else
                {
                    this.SetBackColor();
                    if (this.HasError)
                        this.labelStatus.Text = "ERROR";
                    else
                     this.labelStatus.Text = "STOPPED";
                    this.toolStripButtonPause.Visible = false;
                    // After an error only the remove button stays usable; Run comes back once a
                    // refresh clears HasError.
                    this.toolStripButtonRun.Visible = !this.HasError;
                }

                this.pictureBoxAgent.Image = _running ? Properties.Resources.ProcessOk_16x : Properties.Resources.Process_16x;
                
            }
        }

        /// <summary>
        /// Disables the control and shows a wait cursor while StopAgent runs on the UI thread. An
        /// exception is swallowed and leaves RunningStatus as it was. The finally block restores
        /// the cursor and enables the control even when the handler vetoed.
        /// </summary>
        private void toolStripButtonPause_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnStopProcessing == null || OnStopProcessing(this.AgentURL))
                {
                    this.Enabled = false;
                    Cursor.Current = Cursors.WaitCursor;
                    this.Store.StopAgent();
                    this.RunningStatus = false;
                }
            }
            catch { }
            finally {
                Cursor.Current = Cursors.Default;
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Mirrors the pause handler: it asks OnStartProcessing, then calls StartAgent and marks
        /// the control running.
        /// </summary>
        private void toolStripButtonRun_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnStartProcessing == null || OnStartProcessing(this.AgentURL))
                {
                    this.Enabled = false;
                    Cursor.Current = Cursors.WaitCursor;
                    this.Store.StartAgent();
                    this.RunningStatus = true;
                }
            }
            catch { }
            finally
            {
                Cursor.Current = Cursors.Default;
                this.Enabled = true;
            }
        }
                
        /// <summary>
        /// Goes through the Run click path, so the OnStartProcessing veto still applies.
        /// </summary>
        public void RestartProcessing()
        {
            try
            {
                this.toolStripButtonRun_Click(this, null);
            }
            catch { }
        }




        /// <summary>
        /// Set true after the first status update finishes on the UI thread, on either the success
        /// or the error branch.
        /// </summary>
        public bool IsReady { get; set; }
        object RefreshLockObject { get; set; }

        /// <summary>
        /// True while a status Task is running; a refresh that finds it set returns at once instead
        /// of stacking another request.
        /// </summary>
        bool _refreshAgentRunning = false;

        CancellationTokenSource _cts = null;
        private CancellationToken RefreshCancellationToken = CancellationToken.None;
        Thread RefreshStatusThread = null;

        /// <summary>
        /// Only signals cancellation. The loop sees it at its next pass, after the current
        /// five-second wait, and the token is also passed to the status call in progress.
        /// </summary>
        public void StopRefreshThread()
        {
            try
            {
                if (_cts != null && RefreshStatusThread != null)
                    _cts.Cancel();
            }
            catch { }
        }

        /// <summary>
        /// Each call replaces _cts and the token field, and the loop reads that field on every
        /// pass.
        /// </summary>
        public void StartStatusRefresh()
        {
            _cts = new CancellationTokenSource();
            this.RefreshCancellationToken = _cts.Token;

            // This is a foreground thread. Before the handle exists it waits about 200 ms per pass
            // and exits once no forms are open, so it does not keep the process running after the
            // UI closes. If the handle is later destroyed it falls back to the same check.
            RefreshStatusThread = new Thread(new ThreadStart(() => {
                while (true)
                {
                    try
                    {
                        
                        if (this.IsHandleCreated)
                        {
                            if (_cts != null && RefreshCancellationToken.IsCancellationRequested)
                                return;
                            this.RefreshStatus(RefreshCancellationToken);
                            Task.Delay(5000).Wait();
                        }
                        else
                        {
                            Task.Delay(100).Wait();
                            if (Application.OpenForms.Count == 0)
                                return;
                            Task.Delay(100).Wait();
                        }
                    }catch(System.Threading.ThreadAbortException)
                    {
                        return;
                    }
                    catch
                    {
                        // Any other failure waits five seconds and tries again, so one bad refresh
                        // does not end polling.
                        Task.Delay(5000).Wait();
                    }
                }
            }));
            RefreshStatusThread.Start();
        }

        /// <summary>
        /// Overload with no cancellation, for callers outside the polling loop.
        /// </summary>
        public void RefreshStatus() { RefreshStatus(CancellationToken.None); }
        /// <summary>
        /// Waits up to one second for the lock. If the lock is busy or a request is already in
        /// flight, it returns and does nothing. Otherwise it sets the flag and starts a Task. The
        /// lock is released as soon as the Task starts, and the flag covers the rest of the
        /// request.
        /// </summary>
        public void RefreshStatus(CancellationToken token)
        {
            bool lockTaken = false;
            try
            {
                if (!this.IsHandleCreated)
                    return;
                if (System.Threading.Monitor.TryEnter(this.RefreshLockObject, new TimeSpan(0, 0, 1)))
                {
                    lockTaken = true;
                    if (_refreshAgentRunning)
                        return; //we're still refreshing the data-sync-agent status. Come back later.

                    _refreshAgentRunning = true;
                    Task t = new Task(new Action( () => {
                        try
                        {
                            // The blocking wait runs inside the Task, so neither the UI thread nor
                            // the polling thread waits on the network call.
                            var status = Store.GetAgentStatus(10,token).GetAwaiter().GetResult();
                            // Invoke is synchronous, so _refreshAgentRunning stays set until the
                            // UI update has finished.
                            this.Invoke(new Action(() => {
                                var version = status.Status?.Version;
                                if (version != null)
                                {
                                    var sversion = version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString() + "." + version.Revision.ToString();
                                    this.labelVersion.Text = sversion;
                                }



                                if (status.HttpResponse != null && status.HttpResponse.IsSuccessStatusCode && status.Status != null)
                                {
                                    // HasError is cleared before RunningStatus is set, so a
                                    // stopped agent reads STOPPED and offers Run.
                                    this.HasError = false;
                                    this.LastErrorMessage = "";
                                    // LicenseFile must be set before the IsLicense* properties
                                    // below, since each one parses it.
                                    this.LicenseFile = status.Status.LicenseFile;
                                    this.RunningStatus = status.Status.Running;
                                    this.DataZenLicense = status.Status.DataZenLicense;
                                    string newEdition = "";
                                    // A null server makes the comparison null > 0, which is false,
                                    // so the agent counts as not configured.
                                    _isConfigured = (status.Status.StageDatabaseServer?.Length > 0);

                                    if (_isConfigured)
                                    {
                                        var desc = status.Status.StageDatabaseServer;
                                        // Server "db1" with name "stage" shows "db1 -> stage"; an
                                        // empty name shows just "db1".
                                        if (status.Status.StageDatabaseName?.Length > 0)
                                            desc += " -> " + status.Status.StageDatabaseName; 
                                        this.labelStagingDB.Text = desc;
                                    }
                                    else
                                    {
                                        this.labelStagingDB.Text = "Not yet configured";
                                    }

                                    // Without license data the edition text starts empty and the
                                    // source and target icons keep their previous visibility.
                                    // MaxJobs of 0 or less is shown as "unlimited".
                                    if (status.Status.DataZenLicense != null)
                                    {
                                        this.pictureBoxSource.Visible = status.Status.DataZenLicense.AcceptSource;
                                        this.pictureBoxTarget.Visible = status.Status.DataZenLicense.AcceptTarget;
                                        newEdition = status.Status.DataZenLicense.Edition + " Edition";
                                        this.toolTip1.SetToolTip(this.labelEdition, "Max Jobs: " + (status.Status.DataZenLicense.MaxJobs > 0 ? status.Status.DataZenLicense.MaxJobs.ToString() : "unlimited"));
                                    }

                                    if (this.IsLicenseActive)
                                    {
                                        this.pictureBoxLicense.Image = this.IsLicenseEvaluation ? Properties.Resources.CertificateWarning_16x : Properties.Resources.Certificate_16x;
                                        if (this.IsLicenseEvaluation)
                                        {
                                            this.toolTip1.SetToolTip(this.pictureBoxLicense, "Evaluation license key: " + this.EvalDaysLeft.ToString() + " days left");
                                            // With 12 evaluation days left the edition text ends
                                            // in " (days left: 12)".
                                            newEdition += " (days left: " + this.EvalDaysLeft.ToString() + ")";
                                        }
                                        else
                                        {
                                            this.toolTip1.SetToolTip(this.pictureBoxLicense, "License key is valid");
                                        }
                                    }
                                    else
                                    {
                                        // Reached when no license file is present or it does not
                                        // parse, as well as for an invalid or inactive key.
                                        this.pictureBoxLicense.Image = Properties.Resources.CertificateError_16x;
                                        newEdition += " (expired)";
                                        this.toolTip1.SetToolTip(this.pictureBoxLicense, "License key has expired or is invalid");
                                    }

                                    this.labelEdition.Text = newEdition;
                                    this.panelInfo.Visible = true;
                                }
                                else
                                {
                                    // Error branch: HasError is set before RunningStatus, so the
                                    // status reads ERROR and Run is hidden. The message comes from
                                    // the HTTP reason, then the exception, then a generic text; a
                                    // Forbidden reply gets a fixed access message while the label
                                    // still shows the reason phrase.
                                    this.panelInfo.Visible = false;
                                    this.HasError = true;
                                    this.RunningStatus = false;
                                    _isConfigured = false;
                                    this.DataZenLicense = null;
                                    if (status.HttpResponse != null)
                                    {
                                        if (status.HttpResponse.StatusCode == System.Net.HttpStatusCode.Forbidden)
                                        {
                                            this.labelStagingDB.Text = "ERR: " + status.HttpResponse.ReasonPhrase;
                                            this.LastErrorMessage = "Forbidden - you do not have access to this Enzo Sync Agent.";
                                        }
                                        else
                                        {
                                            this.labelStagingDB.Text = "ERR: " + status.HttpResponse.ReasonPhrase;
                                            this.LastErrorMessage = status.HttpResponse.ReasonPhrase;
                                        }
                                    }
                                    else if (status.Exception != null)
                                    {
                                        this.labelStagingDB.Text = "EX: " + status.Exception.Message;
                                        this.LastErrorMessage = status.Exception.Message;
                                    }
                                    else
                                    {
                                        this.labelStagingDB.Text = "UNKNOWN ERROR";
                                        this.LastErrorMessage = "An unknown error has occurred.";
                                    }
                                }
                                this.IsReady = true;
                            })); 


                        }
                        finally { _refreshAgentRunning = false; }
                    }));
                    t.Start();
                }
            }
            catch (Exception ex) {
                this.LastErrorMessage = ex.Message;
                this.HasError = true;
            }
            finally {
                // Exit only runs if TryEnter succeeded, because releasing a lock that is not held
                // throws.
                if (lockTaken)
                    System.Threading.Monitor.Exit(this.RefreshLockObject);
            }

        }



        private string _licenseFile = "";
        /// <summary>
        /// Replaced on each successful refresh and cleared on a failed one.
        /// </summary>
        public DataZenLicense DataZenLicense { get; private set; }

        public string LicenseFile
        {
            get { return _licenseFile; }
            private set{ _licenseFile = value; }
        }

        public bool IsLicenseActive
        {
            // Needs a parsed license that is both valid and active.
            get { return (this.AgentEnzoLicense != null) && (this.AgentEnzoLicense.IsValid && this.AgentEnzoLicense.IsActive); }
        }

        public bool IsLicenseEvaluation
        {
            get { return this.AgentEnzoLicense != null && (this.AgentEnzoLicense.IsEvaluation); }
        }

        public int EvalDaysLeft
        {
            // Returns -1 when there is no license or it is not an evaluation.
            get { return (!(this.AgentEnzoLicense != null && (this.AgentEnzoLicense.IsEvaluation))? -1: this.AgentEnzoLicense.DaysLeft); }
        }

        /// <summary>
        /// Parses the stored license file again and checks, case-insensitively, whether its
        /// Products text contains "syncsource".
        /// </summary>
        public bool IsSyncSource
        {
            get
            {
                if (this.AgentEnzoLicense != null)
                {
                    EnzoLicenseManager.LicenseFileInfo fi = EnzoLicenseManager.LicenseFileInfo.Parse(_licenseFile);
                    return fi.Products.ToLower().Contains("syncsource");
                }
                return false;
            }
        }

        public bool IsSyncTarget
        {
            get
            {
                if (this.AgentEnzoLicense != null)
                {
                    EnzoLicenseManager.LicenseFileInfo fi = EnzoLicenseManager.LicenseFileInfo.Parse(_licenseFile);
                    return fi.Products.ToLower().Contains("synctarget");
                }
                return false;
            }
        }
        

        /// <summary>
        /// Builds a new license object from LicenseFile's key on every read, so each IsLicense*
        /// call parses again. Returns null for an empty file or any parse or construction error.
        /// The product name is fixed.
        /// </summary>
        public EnzoLicense AgentEnzoLicense
        {
            get
            {
                EnzoLicense result = null;
                try
                {
                    if (this.LicenseFile?.Length > 0)
                    {
                        EnzoLicenseManager.LicenseFileInfo fi = EnzoLicenseManager.LicenseFileInfo.Parse(this.LicenseFile);
                        result = new EnzoLicense(fi.LicenseKey);
                        result.Product = "BriteVio";
                        
                    }
                }
                catch { }

                return result;
            }
        }

        public string LastErrorMessage { get; set; }
        
        public bool IsConfigured
        {
            get { return _isConfigured; }
        }

        /// <summary>
        /// Asks the agent for its status now and updates IsConfigured from its stage settings;
        /// an unreachable agent leaves it as it was. Returns whether the agent answered.
        /// </summary>
        public bool UpdateConfigurationStatus()
        {
            try
            {
                // Runs on the calling thread and outside RefreshLockObject, so it can run
                // alongside a background refresh.
                var status = Store.GetAgentStatus();
                if (status.Status != null)
                    _isConfigured = (status.Status.StageDatabaseServer?.Length > 0);
                return status.Status != null;
            }
            catch { }
            return false;
        }


        /// <summary>
        /// Read by SetBackColor and RunningStatus to choose the colour, the status text and whether
        /// Run is offered.
        /// </summary>
        public bool HasError { get; set; }
        
        

        /// <summary>
        /// Only notifies the owner; the control neither unregisters the agent nor removes itself.
        /// </summary>
        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnUnregisterAgent != null)                
                    this.OnUnregisterAgent(this.AgentURL);                                    
            }
            catch { }
        }

        private void ucAgent_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Child labels and the status icon send their clicks here, so the owner gets a single
        /// Click event whichever part is clicked.
        /// </summary>
        private void ControlOnClick(object sender, EventArgs e)
        {
            base.OnClick(e);
        }
    }
}
