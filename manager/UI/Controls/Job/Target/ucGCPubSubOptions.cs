/*
 * A WinForms control that edits the topic name for a Google Pub/Sub target through an editable
 * combo box. The Settings property round-trips that name. Reading it builds a new options object
 * from the box text. Writing it accepts a JSON string, a JObject or an options object and copies
 * the topic name back into the box. The topic list loads on the first drop-down, using the
 * connection currently selected by TargetContainer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelroVan.Management;

namespace TelroVan.UI.Controls.Job.Target
{
    public class ucGCPubSubOptions : UserControl, TelroVan.Controls.Target.ITargetControl
    {
        public string TargetType => "gcpubsub";
        bool _isDeleteMode = false;
        private ComboBox comboBoxQueueName;
        private Label label19;
        private System.ComponentModel.IContainer components = null;

        public ucGCPubSubOptions()
        {
            InitializeComponent();
        }
        public ZALBEFEN.DataSync.DataSyncStore SyncStore { get; set; }
        public void SetDeleteMode(bool isDeleteMode)
        {
            _isDeleteMode = isDeleteMode;
        }
        public void OnConnectionChanged()
        {
            // The drop-down handler skips loading while items exist, so clearing them here makes
            // the next drop-down reload topics from the new connection.
            comboBoxQueueName.Items.Clear();
        }

        public IParentTarget TargetContainer { get; set; }
        public void RefreshUpsertColumns(string upsertColumns)
        {

        }
        public void OnSchemaChanged()
        {
        }
        public string ConnectionString { get; set; }
        /// <summary>
        /// Reads always return 0 and assignments are discarded.
        /// </summary>
        public int ExecTimeout
        {
            get { return 0; }
            set { }
        }

        public bool SupportsBatch => true;

        public int MaxBatchValue => 100;

        public int DefaultBatchValue => 10;

        public bool SupportsExecTimeout => true;

        public int DefaultExecTimeout => 5;

        public dynamic Settings
        {
            get
            {
                // Only TopicName is set, so each read returns a new object that reflects the box
                // text at that moment.
                var ret = new ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubOptions();
                ret.TopicName = comboBoxQueueName.Text;
                return ret;
            }
            set
            {
                // An empty string returns early and leaves the box unchanged. A non-empty string
                // is parsed as JSON into options.
                if (value is string)
                {
                    if (value?.Length == 0)
                        return;
                    value = Newtonsoft.Json.JsonConvert.DeserializeObject<ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubOptions>(value);
                }
                else if (value is Newtonsoft.Json.Linq.JObject)
                    value = ((Newtonsoft.Json.Linq.JObject)value).ToObject<ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubOptions>();
                else
                    value = (ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubOptions)value;
                // The JSON text "null" deserializes to null, and a null passed directly also stays
                // null, so in both cases the current text is kept.
                if (value != null)
                {
                    comboBoxQueueName.Text = value.TopicName;
                }
            }
        }


        public void ValidateSettings()
        {
        }
        /// <summary>
        /// The container may hold the connection as a JObject or as a typed object, so each read
        /// converts it again into a GCPubSubConnection.
        /// </summary>
        internal ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubConnection SelectedMessagingConnection
        {
            get
            {
                if (TargetContainer.SelectedConnection is Newtonsoft.Json.Linq.JObject)
                    return ((Newtonsoft.Json.Linq.JObject)TargetContainer.SelectedConnection).ToObject<ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubConnection>();
                else
                    return (ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubConnection)TargetContainer.SelectedConnection;
            }
        }
        /// <summary>
        /// Any exception, including a failed load, is swallowed, and the finally block always
        /// restores the cursor.
        /// </summary>
        private void comboBoxQueueName_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.SelectedMessagingConnection != null)
                {
                    if (comboBoxQueueName.Items.Count > 0)
                        return;
                    // Topics are requested from the selected connection for the publish operation.
                    comboBoxQueueName.Fill(this.SelectedMessagingConnection, TelroVan.Management.Extensions.PubSubEnum.PublishOperation);
                }
            }
            catch
            {
            }
            finally
            {
                Cursor.Current = Cursors.Default;

            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.comboBoxQueueName = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxQueueName
            // 
            this.comboBoxQueueName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxQueueName.FormattingEnabled = true;
            this.comboBoxQueueName.Location = new System.Drawing.Point(111, 3);
            this.comboBoxQueueName.MaximumSize = new System.Drawing.Size(300, 0);
            this.comboBoxQueueName.MinimumSize = new System.Drawing.Size(199, 0);
            this.comboBoxQueueName.Name = "comboBoxQueueName";
            this.comboBoxQueueName.Size = new System.Drawing.Size(199, 21);
            this.comboBoxQueueName.TabIndex = 96;
            this.comboBoxQueueName.DropDown += new System.EventHandler(this.comboBoxQueueName_DropDown);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(3, 3);
            this.label19.Name = "label19";
            this.label19.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label19.Size = new System.Drawing.Size(73, 23);
            this.label19.TabIndex = 95;
            this.label19.Text = "Topic Name:";
            // 
            // ucGCPubSubOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.comboBoxQueueName);
            this.Controls.Add(this.label19);
            this.MinimumSize = new System.Drawing.Size(321, 50);
            this.Name = "ucGCPubSubOptions";
            this.Size = new System.Drawing.Size(321, 50);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
