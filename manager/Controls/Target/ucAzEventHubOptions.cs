/*
 * Edits the options of an Azure Event Hub messaging target: the event hub name, message id and
 * correlation id. The Settings getter builds a MessagingOptionsAzEventHub from the current control
 * text, and the setter fills the controls from a JSON string, a JObject or an options object. The
 * event hub list is loaded on drop-down from the connection that TargetContainer currently holds,
 * and OnConnectionChanged clears it so the next drop-down reloads it.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets.Messaging.AzureEventHub;
using TelroVan.Management;
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroVan.Controls.Target
{
    public partial class ucAzEventHubOptions : UserControl, ITargetControl
    {
        public string TargetType => "azeventhub";
        bool _isDeleteMode = false;
        public void SetDeleteMode(bool isDeleteMode)
        {
            _isDeleteMode = isDeleteMode;
        }

        public ucAzEventHubOptions()
        {
            InitializeComponent();
        }

        public string ConnectionString { get; set; }       

        public DataSyncStore SyncStore { get; set; }
        public IParentTarget TargetContainer { get; set; }

        public void RefreshUpsertColumns(string upsertColumns)
        {
            try
            {
            }
            catch { }
        }
        /// <summary>
        /// Clearing the list here is what lets the drop-down handler fill it again for the new
        /// connection.
        /// </summary>
        public void OnConnectionChanged() { comboBoxEventHub.Items.Clear(); }
        public void OnSchemaChanged() { }
        /// <summary>
        /// The getter returns 0 and the setter discards the value.
        /// </summary>
        public int ExecTimeout { get => 0; set { } }

        public bool SupportsBatch => true;

        public int MaxBatchValue => 5000;

        public int DefaultBatchValue => 100;

        public bool SupportsExecTimeout => true;

        public int DefaultExecTimeout => 5;


        public object Settings
        {
            get
            {
                MessagingOptionsAzEventHub opt = new MessagingOptionsAzEventHub();
                opt.EventHubName = comboBoxEventHub.Text;
                opt.CorrelationId = textBoxCorrelationId.Text;
                opt.MessageId = textBoxMessageId.Text;              

                return opt;
            }
            set
            {
                // dynamic lets one variable hold the raw value first and the typed options
                // afterwards.
                dynamic settings = value;
                if (value is string)
                {
                    // An empty string returns without touching the controls.
                    if (settings?.Length == 0)
                        return;
                    settings = JsonConvert.DeserializeObject<MessagingOptionsAzEventHub>(settings);
                }
                else
                {
                    if (value is JObject)
                        settings = settings.ToObject(typeof(MessagingOptionsAzEventHub));
                    else
                        settings = (MessagingOptionsAzEventHub)settings;
                }

                // A null value skips both string and JObject branches, casts to null and is
                // skipped here, so the controls keep their text.
                if (settings != null)
                {
                    comboBoxEventHub.Text = settings.EventHubName;
                    textBoxCorrelationId.Text = settings.CorrelationId;
                    textBoxMessageId.Text = settings.MessageId;                    
                }
            }
        }

        public void ValidateSettings()
        {}

        public ZALBEFEN.DataSync.Targets.Messaging.IMessagingConnection SelectedMessagingConnection
        {
            get
            {
                // TargetContainer must be set before this is read; a JObject is rebuilt into a new
                // AzEventHubConnection from its JSON text on every read, and any other type goes
                // through a direct cast.
                if (TargetContainer.SelectedConnection is JObject)
                {
                    AzEventHubConnection conn = new AzEventHubConnection(((JObject)TargetContainer.SelectedConnection).ToString());
                    return conn;
                }
                else
                    return (AzEventHubConnection)TargetContainer.SelectedConnection;
            }
        }

        private void comboBoxEventHub_DropDown(object sender, EventArgs e)
        {
            // Any failure while loading is swallowed, so the list stays empty and the next
            // drop-down tries again.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (SelectedMessagingConnection != null)
                {
                    // The list is filled only while it is empty; a connection change clears it.
                    if (comboBoxEventHub.Items.Count > 0)
                        return;
                    // The property is read again here, so a JObject connection yields a second
                    // connection object.
                    comboBoxEventHub.Fill(SelectedMessagingConnection, TelroVan.Management.Extensions.PubSubEnum.PublishOperation);
                }
            }
            catch { }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
