/*
 * Builds a passthrough messaging consumer from a source messaging connection, a queue name,
 * header, metadata and grouping options, a target writer and a sync folder, and saves them as one
 * job. The constructor places three user controls into the designer's empty panels and then runs
 * the connection handler once so the queue section matches the starting connection. Each change to
 * the source connection resolves a messaging connection and a read operation. Job,
 * BuildMessagingOptions and the queue dropdown then read both of those. OK validates, builds the
 * reader and writer definitions and saves them together; the Advanced Editor hands the same
 * definitions to a fuller form.
 */
using System;
using System.IO;
using System.Linq;

using System.Windows.Forms;

namespace TelroVan.UI.Job
{
    public partial class FormQuickSyncConsumer : Form
    {
        private ucConnectionString _connection { get; set; }
        private ZALBEFEN.DataSync.AgentStatusResult _agentStatus { get; set; }
        private ucTarget _target { get; set; }
        private ZALBEFEN.DataSync.DataSyncStore _syncStore { get; set; }
        private ucSyncFolder ucSyncFolder1 = null;      

        public FormQuickSyncConsumer(ZALBEFEN.DataSync.DataSyncStore syncStore)
        {
            InitializeComponent();

            // Agent status is fetched once here and shared with the target control and with the
            // Advanced Editor form.
            _agentStatus = syncStore.GetAgentStatus(10);
            _syncStore = syncStore;

            // The folder control fills the output path panel and is limited to direct sync
            // options; both Job and JobWriter copy its path.
            ucSyncFolder1 = new ucSyncFolder(syncStore);
            this.panelOutputPath.Controls.Add(ucSyncFolder1);
            ucSyncFolder1.Dock = DockStyle.Fill;
            ucSyncFolder1.SetDirectSyncOptionsOnly();

            // Only messaging connections are offered. Its text-changed event drives the queue
            // label, header checkbox and grouping panel.
            _connection = new ucConnectionString(syncStore, false, ConnectionTypeFilter.Messaging);
            this.panelConnection.Controls.Add(_connection);
            _connection.OnLoginTextChanged += new OnTextChangedDelegate(_connection_OnLoginTextChanged);

            _target = new ucTarget(syncStore, _agentStatus);
            _target.SetConnectionTypes(ConnectionTypeFilter.Messaging);
            _target.HideExtraOptions();
            _target.OnConnectionChanged += _target_OnConnectionChanged;

            // Passthrough mode on the target matches the Passthrough processing option that
            // BuildMessagingOptions sets on the reader side.
            _target.RawMessagePassthrough = true;
            _target.Dock = DockStyle.Fill;
            this.panelTarget.Controls.Add(_target);

            // Any failure while loading the default sync path is swallowed, so the folder control
            // keeps its own default. A null setting yields null through the conditional access.
            try
            {
                var defs = new DataZenSyncSettings();
                ucSyncFolder1.SyncFolderSettings = (defs.Settings.DefaultSyncPath)?.ToString();
            }
            catch { }

            // Called with null arguments so the queue controls reflect the initial connection
            // before the form is shown.
            _connection_OnLoginTextChanged(this, null);

            ApplyLicense();
        }

        /// <summary>
        /// Stays null until a non-empty connection string has been resolved; the queue dropdown
        /// does nothing while it is null.
        /// </summary>
        private ZALBEFEN.DataSync.Targets.Messaging.IMessagingConnection SelectedMessagingConnection { get; set; } 

        void _connection_OnLoginTextChanged(object sender, EventArgs e)
        {
            // Any exception from resolving the connection or creating the reader is swallowed. The
            // controls keep whatever state was reached by then.
            try
            {
                this.ApplyLicense();
                var selectedConnection = _connection.ConnectionString;

                //reset...
                this.labelQueueDisplay.Text = "Queue/Topic Name:";
                checkBoxIncludeHeaders.Enabled = true;
                panelMessageGroupName.Enabled = true;

                // Clearing the list matters because the dropdown handler only fills an empty list.
                // Without this, queues from the previous connection would remain.
                this.comboBoxQueueName.Items.Clear();

                if (!string.IsNullOrEmpty(selectedConnection))
                {
                    string queueCS = _syncStore.ResolveConnectionString(selectedConnection);

                    this.SelectedMessagingConnection = ZALBEFEN.DataSync.Targets.Messaging.MessagingConnectionManager.Get(queueCS);
                  
                    //create a reader and capture display name
                    var mr = ZALBEFEN.DataSync.Sources.Messaging.MessagingReadOperationManager.Get(SelectedMessagingConnection, null);
                    this.SelectedMessagingReader = mr;

                    // The reader supplies the provider-specific label and decides whether headers
                    // and group names apply.
                    this.labelQueueDisplay.Text = mr.QueueDisplayName;
                    checkBoxIncludeHeaders.Enabled = mr.HasHeaders;
                    panelMessageGroupName.Enabled = mr.UsesGroupId;
                    labelMessageGroupName.Text = mr.UsesGroupId ? mr.GroupDisplayName : "Message Group Name:";
                    labelPartitionKeys.Visible = textBoxPartitionKeys.Visible = mr.UsesPartitionKeys;
                }                
            }
            catch
            {

            }
        }

        private void _target_OnConnectionChanged(object sender, EventArgs e)
        {
            try
            {
            }
            catch
            {

            }
        }

        private void ApplyLicense()
        {
        }

        /// <summary>
        /// Returns null until a messaging reader exists. Otherwise it builds a fresh, active reader
        /// definition with no schedule, no timestamp pointers and a Full strategy.
        /// </summary>
        internal ZALBEFEN.DataSync.JobReaderDefinition Job
        {
            get
            {
                if (SelectedMessagingReader == null)
                    return null;
                
                var rv = new ZALBEFEN.DataSync.JobReaderDefinition();
                rv.CreatedOn = DateTime.UtcNow;

                rv.Active = true;
                rv.LastTsPointer = null;
                rv.LastTsDelPointer = null;
                rv.LastRunTime = null;

                rv.ConnectionString = this._connection.ConnectionString;
                rv.CronSchedule = "";
                rv.Initialize = false;
                rv.JobKey = textBoxJobKey.Text;
                rv.Path = this.ucSyncFolder1.SyncFolderSettings;
                rv.SqlRead = "";
                rv.SyncStrategy = "Full";

                rv.JsonData = null;
                rv.PipelineDef = null;
                // IdColumnOverride reuses the writer's key. For a job key "Orders" both become
                // "__Orders", which links reader and writer.
                var jsonData = new
                {
                    IncludeDestinationHistory = false,
                    IncludeROWID = true,
                    IdColumnOverride = "__" + this.textBoxJobKey.Text,
                    MessagingOptions = BuildMessagingOptions()
                };

                rv.JsonData = jsonData;

                rv.UpsertColumns = "";
                rv.TimestampCol = "";
                rv.PropagateDelete = false;

                return rv;
            }
        }

        /// <summary>
        /// Returns null when the target has no connection type. Otherwise the writer is keyed "__"
        /// plus the job key, points back through SourceJobKey and shares the reader's sync path.
        /// </summary>
        internal ZALBEFEN.DataSync.JobWriterDefinition JobWriter
        {
            get
            {
                if (_target.ConnectionType == ConnectionTypes.None)
                    return null;

                var rv = _target.GetJobWriter("__" + textBoxJobKey.Text);
                rv.CronSchedule = "";
                rv.SourceJobKey = textBoxJobKey.Text;
                rv.Path = this.ucSyncFolder1.SyncFolderSettings;
                
                rv.Options.AuditLogEnabled = false;
                // Writer failures stop with an error instead of being handled another way.
                rv.Options.ErrorHandling = new BriteVio.Common.WriterFailureHandlingOptions()
                {
                    ActionOnFail = BriteVio.Common.ActionOnFail.FailWithError
                };
                rv.Options.IsPassthroughMessaging = true;
                rv.JsonData = null;

                return rv;
            }
        }

        /// <summary>
        /// Dereferences SelectedMessagingReader, so it is only reached through Job after that
        /// property's null check. Batching is off with a count of 1, so each message is handled
        /// alone.
        /// </summary>
        private ZALBEFEN.DataSync.Sources.MessagingOptions BuildMessagingOptions()
        {
            var rv = new ZALBEFEN.DataSync.Sources.MessagingOptions()
            {
                MessageProcessing = ZALBEFEN.DataSync.Sources.Messaging.MessageProcessingOption.Passthrough,
                MessagingBatchEnabled = false,
                MessagingBatchCount = 1,
                MessagingFlushTTL = 0,
                MessagingSampleMsg = "",
                MessagingContentColumn = "",
                RootPath = "",
                MessagingColumns = "",
                IncludeHeaders = this.checkBoxIncludeHeaders.Checked,
                IncludeMetadata = this.checkBoxIncludeMetadata.Checked,
                HeaderFields = "",
                MetadataFields = "",
                QueueNameOverride = this.comboBoxQueueName.Text.ToString(),
                MessagingGroupName = this.SelectedMessagingReader.UsesGroupId ? this.textBoxMessageGroupName.Text : null,
                PartitionKeys = this.SelectedMessagingReader.UsesPartitionKeys ? this.textBoxPartitionKeys.Text : null
            };

            return rv;
        }

        /// <summary>
        /// Set by the connection handler alongside SelectedMessagingConnection.
        /// </summary>
        internal ZALBEFEN.DataSync.Sources.Messaging.IMessagingReadOperation SelectedMessagingReader { get; set; }


        /// <summary>
        /// Passes the current Job, which may be null, and JobWriter to the fuller form. That form
        /// is shown under the same owner, and this dialog is hidden rather than closed. Exceptions
        /// are swallowed and leave this dialog open.
        /// </summary>
        private void buttonAdvancedEditor_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FormSyncConsumer(_syncStore, this.Job, JobWriter, true, _agentStatus);
                frm.Show(this.Owner);
                frm.BringToFront();
                this.Hide();
            }
            catch
            {

            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// ValidateSettings throws with a user-facing message, which the catch shows in a message
        /// box. Nothing is saved in that case and the dialog stays open. The cursor is restored in
        /// the finally block on every path.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                ValidateSettings();

                var jc = new ZALBEFEN.DataSync.JobCreation();
                jc.JobReader = this.Job;
                jc.JobWriter = this.JobWriter;

                _syncStore.SaveJob(jc, false);                

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception xe)
            {
                MessageBox.Show(this, xe.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Checks run in order and the first failure throws: a non-blank name, no invalid file-name
        /// characters (for example "a/b" is rejected), a connection, the sync folder, a unique
        /// name, then the target.
        /// </summary>
        private void ValidateSettings()
        {
            if (this.textBoxJobKey.Text.Trim().Length == 0)
                throw new Exception("Please enter a Job Name");

            char[] invalids = System.IO.Path.GetInvalidFileNameChars();
            string name = this.textBoxJobKey.Text;
            for (int i = 0; i < name.Length; i++)
            {
                if (invalids.Contains(name[i]))
                    throw new Exception("The Job Name is using invalid characters");
            }

            //source connection
            if (_connection.ConnectionString.Trim().Length == 0)
                throw new Exception("Please select a connection string");

            //Sync Folder
            ucSyncFolder1.ValidateSettings(true);

            ZALBEFEN.DataSync.JobReaderDefinition job = null;
            var jobReaders = _syncStore.JobReaders;
            if (jobReaders != null)
            {
                // Matching trims and ignores case, so "Orders " collides with an existing
                // "orders".
                job = jobReaders.FirstOrDefault(p => p.JobKey.Trim().ToLower() == this.textBoxJobKey.Text.Trim().ToLower());
            }

            if (job != null)
            {
                throw new Exception("The job name entered already exists; enter a unique name for this job");
            }

            _target.ValidateSettings();
        }

        /// <summary>
        /// Fills the list lazily, once per connection. It returns early when items exist, so a
        /// refill needs the connection handler to clear the list first.
        /// </summary>
        private void comboBoxQueueName_DropDown(object sender, EventArgs e)
        {
            try
            {
                if (this.SelectedMessagingConnection != null)
                {
                    if (comboBoxQueueName.Items.Count > 0)
                        return;

                    TelroVan.Management.Extensions.Fill(comboBoxQueueName, this.SelectedMessagingConnection, TelroVan.Management.Extensions.PubSubEnum.SubcriptionOperation);
                }
            }
            catch
            {

            }
        }
    }
}
