/*
 * Main window of the manager: it holds the controls for the job list, the agents panel, the
 * property and last-stats grids, the output panes and the menus, plus the state used while
 * refreshing them. On load it first copies registered agent entries from the older per-user
 * settings into the newer settings store. It then builds the job list view at run time, shows the
 * form and refreshes it. When online, it loads the dynamic menu and checks whether a manager
 * upgrade is available. Offline mode, chosen through the constructor that takes a bypass flag,
 * skips both of those steps and disables their menu items. If no agents are registered after all
 * this, a welcome dialog lets the user create or register one.
 */
using ZALBEFEN;
using ZALBEFEN.DataSync;
using TelroVan.UI;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;
using System.Messaging;
using TelroVan.Upgrade;
using System.Security.Policy;

#pragma warning disable CS4014

namespace TelroVan
{
    public partial class FormMain : Form
    {
        #region Controls

        /// <summary>
        /// Replaced during load by a new TelroVan.UI.ListViewJobs instance that is added to the
        /// jobs tab; its event handlers, image list and columns are attached to that instance
        /// there.
        /// </summary>
        private ListView listViewJobs;
        private Panel panel1;
        private MenuStrip menuStrip1;
        private MenuStrip menuStrip2;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Timer timerRefresh;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Panel panelProperties;
        private Panel panelPropertiesHeader;
        private Label labelPropTitle;
        private DataGridView dgvProperties;
        private DataGridViewTextBoxColumn PropertyName;
        private DataGridViewTextBoxColumn PropertyValue;
        private Panel panelAgents;
        private ImageList imageList;
        private ImageList imageList2;
        private Label labelSelectedGuid;
        private Panel panelLastStats;
        private Panel panel3;
        private Label labelLastExecTitle;
        private DataGridView dgvLastStats;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private SplitContainer splitContainer3;
        private ToolStripMenuItem syncAgentToolStripMenuItem;
        private ToolStripMenuItem registerToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStrip toolStripJobs;
        private ToolStripButton toolStripButtonDeleteJob;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonHistory;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem registerDataZenToolStripMenuItem;
        private Panel panelErrorMessage;
        private Label labelErrorMessage;
        private ToolStripMenuItem unregisterSelectedAgentToolStripMenuItem;
        private ToolStripButton toolStripButtonEditJob;
        private Panel panelJobsGrid;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ImageList imageListReadWrite;
        private ColumnHeader columnHeader5;
        private ToolStripButton toolStripButtonDisable;
        private ToolStripButton toolStripButtonEnable;
        private ToolStripDropDownButton toolStripDropDownButtonRun;
        private ToolStripMenuItem runJobNowDeltaSyncToolStripMenuItem;
        private ToolStripMenuItem reinitializeDataFullSyncToolStripMenuItem;
        private ToolStripDropDownButton toolStripDropDownButtonNew;
        private ToolStripMenuItem dataSyncReaderToolStripMenuItem;
        private ToolStripMenuItem dataSyncWriterToolStripMenuItem;
        private ToolStripMenuItem configurationToolStripMenuItem;
        private ToolStripMenuItem agentSettingsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private Panel panelMessage;
        private LinkLabel linkLabelEnableProcessing;
        private Label label4;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem dataSyncWriterFromSelectedReaderToolStripMenuItem;
        private ContextMenuStrip contextMenuStripJob;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem newSyncReaderToolStripMenuItem;
        private ToolStripMenuItem newSyncWriterToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem newSyncWriterFromSelectedReaderToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem runToolStripMenuItem;
        private ToolStripMenuItem reinitializeToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem historyToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem enableToolStripMenuItem;
        private ToolStripMenuItem disableToolStripMenuItem;
        private ToolStripMenuItem checkForUpgradesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem9;
        private Panel panelManagerUpgrade;
        private LinkLabel linkLabelCheckManagerUpdates;
        private Label label2;
        private ColumnHeader columnHeader6;
        private ToolStripButton toolStripButtonUpgrade;
        private ToolStripMenuItem checkForDataSyncUpgradesToolStripMenuItem;
        private ToolStripMenuItem directDataSyncJobToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem newDirectDataSyncToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem11;
        private Panel panelOutput;
        private SplitContainer splitContainerJobs;
        private RichTextBox textBoxOutput;
        private ToolStrip toolStripDebug;
        private ToolStripButton toolStripButtonShowHide;
        private ColumnHeader columnHeader7;
        private ToolStripMenuItem stopToolStripMenuItem;
        private ToolStripButton toolStripButtonStop;
        private ToolStripButton toolStripButtonExportLog;
        private SaveFileDialog saveFileDialogExport;
        private Button buttonEditPointers;
        private ToolStripMenuItem duplicateToolStripMenuItem;
        private ToolStripButton toolStripButtonDuplicate;
        private ToolStripMenuItem centralConnectionStringsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem createAndRegisterNewAgentToolStripMenuItem;
        private ToolStripMenuItem messagingConsumerToolStripMenuItem;
        private ToolStripMenuItem messagingConsumerToolStripMenuItem1;
        private Panel panelLicenseExpired;
        private Label labelLicenseErrorMsg;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem refreshSpeedToolStripMenuItem;
        private ToolStripMenuItem manualToolStripMenuItem;
        private ToolStripMenuItem slowToolStripMenuItem;
        private ToolStripMenuItem fastToolStripMenuItem;
        private ToolStripMenuItem refreshNowToolStripMenuItem;
        private ToolStripLabel toolStripLabelRefreshStatus;
        private ToolStripSplitButton toolStripSplitButtonSetting;
        private ToolStripMenuItem summaryOutputToolStripMenuItem;
        private ToolStripMenuItem debugOutputToolStripMenuItem;
        private Panel panelLeftPadding;
        private PictureBox pictureBoxOpenClose;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem sendTestDataToolStripMenuItem;
        private ToolStripMenuItem newPassthroughConsumerToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem applyJobPackLicenseToolStripMenuItem;
        private ToolStripMenuItem replayToolStripMenuItem;
        private ToolStripMenuItem replayToolStripMenuItemReplay;
        private ToolStripMenuItem newHTTPDataSourceToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripComboBox toolStripComboBoxFilter;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem monitorToolStripMenuItem;
        private ToolStripButton toolStripButtonMonitor;
        private TabControl tabControlJobs;
        private TabPage tabPageJobsList;
        private TabPage tabPage2;
        private RichTextBox richTextBoxFullOutput;
        private ToolStripMenuItem newDatabaseReaderToolStripMenuItem;
        private ToolStripMenuItem newFileReaderToolStripMenuItem;
        private ToolStripMenuItem newBigDataReaderToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem showAgentsPanelToolStripMenuItem;
        private ToolStripMenuItem propertiesPanelToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelConnected;
        private ToolStripMenuItem editPointersToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem runningJobsOnlyToolStripMenuItem;
        private ToolStripMenuItem newConnectionToolStripMenuItem;
        private ToolStripMenuItem hTTPSEndpointToolStripMenuItem;
        private ToolStripMenuItem newGenericHTTPSConnectionToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripMenuItem messagingPlatformToolStripMenuItem;
        private ToolStripMenuItem newGenericMessagingConnectionToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem newAWSSQSConnectionToolStripMenuItem;
        private ToolStripMenuItem newAzureEventHubConnectionToolStripMenuItem;
        private ToolStripMenuItem newAzureServiceBusConnectionToolStripMenuItem;
        private ToolStripMenuItem newGCConnectionToolStripMenuItem;
        private ToolStripMenuItem newKafkaConnectionToolStripMenuItem;
        private ToolStripMenuItem newMSMQConnectionToolStripMenuItem;
        private ToolStripMenuItem newRabbitMQConnectionToolStripMenuItem;
        private ToolStripMenuItem databaseConnectionToolStripMenuItem;
        private ToolStripMenuItem newGenericDatabaseConnectionToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripMenuItem newEnzoServerConnectionToolStripMenuItem;
        private ToolStripMenuItem newSQLServerConnectionToolStripMenuItem;
        private ToolStripMenuItem newMySQLConnectionToolStripMenuItem;
        private ToolStripMenuItem newOracleConnectionToolStripMenuItem;
        private ToolStripMenuItem newTeradataConnectionToolStripMenuItem;
        private ToolStripMenuItem newODBCConnectionToolStripMenuItem;
        private ToolStripMenuItem driveConnectionToolStripMenuItem;
        private ToolStripMenuItem newGenericDriveConnectionToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripMenuItem newAWSS3ConnectionToolStripMenuItem;
        private ToolStripMenuItem newAzureStorageConnectionToolStripMenuItem;
        private ToolStripMenuItem newGoogleDriveConnectionToolStripMenuItem;
        private ToolStripMenuItem newLocalDriveConnectionToolStripMenuItem;
        private ToolStripMenuItem newFTPConnectionToolStripMenuItem;
        private ToolStripMenuItem bigDataConnectionsToolStripMenuItem;
        private ToolStripMenuItem newGenericBigDataConnectionToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripMenuItem newAzureCosmosDBConnectionToolStripMenuItem;
        private ToolStripMenuItem newGCBigQueryConnectionToolStripMenuItem;
        private ToolStripMenuItem refreshHTTPSMenuOptionsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;

        private System.ComponentModel.IContainer components = null;

        #endregion Controls

        #region Variables

        /// <summary>
        /// Stays true unless the bypass constructor is called with true. When false, load skips the
        /// dynamic menu and the upgrade check, disables their menu items, and the title gets an
        /// offline suffix.
        /// </summary>
        private bool IS_CONNECTED_ONLINE = true;

        private object _refreshLock = new object();
        /// <summary>
        /// A semaphore with a single slot admits one holder at a time like the lock object above,
        /// but unlike a lock statement it can be awaited across asynchronous calls.
        /// </summary>
        private SemaphoreSlim _lockJobs = new SemaphoreSlim(1, 1);

        private bool _refreshAgentsRunning = false;
        private DataSyncStore _syncStore = null;
        /// <summary>
        /// Binding sources for the properties grid and the last-stats grid; they are attached to
        /// their grids near the end of load, after the first RefreshUI call.
        /// </summary>
        private BindingSource bindingSource = new BindingSource();
        private BindingSource bindingSourceStats = new BindingSource();

        private List<string> _allJobs = new List<string>();
        private int _refreshSpeed = -1;
        private int _lastSplitterDistance = -1;
        /// <summary>
        /// Supplies the column set that load places into the job list view.
        /// </summary>
        private JobDisplaySettings _displaySettings = new JobDisplaySettings();
        private List<string> _jobTags = new List<string>();
        private Dictionary<string, ucAgent> _syncAgents = new Dictionary<string, ucAgent>();

        /// <summary>
        /// Kept apart from _lastSplitterDistance, which starts at -1; this property starts at 1110
        /// instead.
        /// </summary>
        private int LastSplitterDistance { get; set; } = 1110;

        /// <summary>
        /// Sorter for the job list; the list's ColumnClick event is wired to
        /// listViewJobs_ColumnClick during load.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter = new ListViewColumnSorter();

        #endregion Variables

        #region Form Events

        /// <summary>
        /// Keeps online mode and leaves the window title as it is.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
        }

        public FormMain(bool bypass)
        {
            // Passing true for bypass switches the form to offline mode.
            IS_CONNECTED_ONLINE = !bypass;

            InitializeComponent();

            // The title gets a suffix only when offline; for example, with bypass set to true the
            // title ends in " (OFFLINE)".
            this.Text = "DATAZEN MANAGER" + (IS_CONNECTED_ONLINE ? "" : " (OFFLINE)");
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Any exception not caught by an inner try below ends in a message box, and the rest
            // of load is skipped.
            try
            {

                // single user upgrade  2.0.3
                try
                {
                    // Migration step: agents are copied from the older settings only when the
                    // newer store has an agent list that exists but is empty. A null list skips
                    // this step and is replaced with an empty list later in load.
                    DataZenSyncSettings newSettings = new DataZenSyncSettings();

                    if (newSettings.Settings.SyncAgents != null && newSettings.Settings.SyncAgents.Count == 0)
                    {
                        // upgrade to single user file structure
                        EnzoSyncSettings oldSettings = new EnzoSyncSettings();

                        // If the older settings hold no agents, Upgrade is called so it can pull
                        // them in before the check below.
                        if (oldSettings == null || oldSettings.SyncAgents == null || oldSettings.SyncAgents.Count == 0)
                        {
                            // not populated for this user, try migrating
                            oldSettings.Upgrade();
                        }

                        // Copies only when the older settings now hold agents; otherwise the newer
                        // store stays empty and the welcome dialog later in load opens.
                        if (oldSettings != null && oldSettings.SyncAgents != null && oldSettings.SyncAgents.Count > 0)
                        {
                            // copy 
                            newSettings.Settings.SyncAgents = oldSettings.SyncAgents;
                            // The newer store is saved before the older list is cleared, so a
                            // failure in between leaves the agents in both stores rather than in
                            // neither.
                            newSettings.Save();

                            // reset user config
                            oldSettings.SyncAgents = new List<string>();
                            // Clearing the older list keeps these same entries from being copied
                            // into the newer store again on a later load.
                            oldSettings.Save();
                        }

                    }
                }
                catch { }

                

                // Empties the agents panel before the rest of load rebuilds the UI.
                panelAgents.Controls.Clear();

                try
                {
                    // A new ListViewJobs instance replaces whatever the field held, groups its
                    // items, and is hosted in the jobs tab. If anything in this block throws, the
                    // error is swallowed and load continues with whatever was already set up.
                    listViewJobs = new TelroVan.UI.ListViewJobs();
                    listViewJobs.ShowGroups = true;
                    tabPageJobsList.Controls.Add(listViewJobs);

                    listViewJobs.SmallImageList = imageListReadWrite;

                    // The four handlers are attached here because this instance is created at run
                    // time.
                    listViewJobs.ColumnClick += new ColumnClickEventHandler(listViewJobs_ColumnClick);
                    listViewJobs.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listViewJobs_ItemSelectionChanged);
                    listViewJobs.DoubleClick += new EventHandler(listViewJobs_DoubleClick);
                    listViewJobs.MouseUp += new MouseEventHandler(listViewJobs_MouseUp);

                    // Existing columns are removed first so the list shows only the set from
                    // _displaySettings.
                    listViewJobs.Columns.Clear();
                    listViewJobs.Columns.AddRange(_displaySettings.AllColumns);
                }
                catch
                {
                }

                // Called with false before the form is shown and before any refresh.
                SetPropertiesDisplay(false);

                // Shows the form before RefreshUI and before the welcome dialog further down,
                // which opens with this form as its owner.
                base.Show();

                RefreshUI();
                
                UpdateOutputDisplayUISize();

                // The dynamic menu is loaded only in online mode. Offline, the upgrade-check and
                // HTTPS menu refresh items are disabled instead.
                if(IS_CONNECTED_ONLINE)
                    LoadDynamicMenu();
                else
                {
                    checkForUpgradesToolStripMenuItem.Enabled = false;
                    refreshHTTPSMenuOptionsToolStripMenuItem.Enabled = false;
                }



                // The grids are bound here, after the first RefreshUI call.
                dgvProperties.DataSource = bindingSource;
                dgvLastStats.DataSource = bindingSourceStats;

                // Declared outside the try block but used only inside it.
                TelroVan.Upgrade.UpgradeManager _updater;

                try 
                {
                    // The upgrade panel is set only when online, from UpgradeAvailable. If
                    // creating the manager or reading the flag throws, the panel keeps its prior
                    // visibility.
                    if (IS_CONNECTED_ONLINE)
                    {
                        // check again
                        _updater = new UpgradeManager();

                        panelManagerUpgrade.Visible = _updater.UpgradeAvailable;
                    }   
                }
                catch
                {
                    // ignore;
                }


                // if no agents are registered
                DataZenSyncSettings _settings = new DataZenSyncSettings();
                // Settings are read again here, after the migration above may have saved agents. A
                // null list is replaced with an empty one in memory only; nothing is saved at this
                // point.
                if (_settings.Settings.SyncAgents == null)
                    _settings.Settings.SyncAgents = new List<string>();

                // With no agents, a modal welcome dialog asks what to do next. Creating an agent
                // or registering an existing one calls the matching menu handler with this form as
                // sender and null event arguments; any other choice does nothing more.
                if (_settings.Settings.SyncAgents.Count == 0)
                {
                    // open welcome window
                    FormWelcome win = new FormWelcome();
                    win.ShowDialog(this);

                    if (win.UserSelectedAction == FormWelcome.SelectedAction.CreateAgent)
                    {
                        createAndRegisterNewAgentToolStripMenuItem_Click(this, null);
                    }
                    else if (win.UserSelectedAction == FormWelcome.SelectedAction.RegisterExistingAgent)
                    {
                        registerToolStripMenuItem_Click(this, null);
                    }
                }

            }
            catch (Exception ex)
            {
                // Shows only the exception message, owned by this form; the steps after the
                // failing one do not run.
                MessageBox.Show(this, ex.Message);
            }
            

        }
        
        #endregion Form Events
    }
}
