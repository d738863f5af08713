using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using TelroVan.Controls.Connection.Messaging;
using TelroVan.Management;
using TelroVan.UI.Controls.Connection.Messaging.Search;
using ZALBEFEN.DataSync.Targets.Messaging.AzureBus;

namespace TelroVan.Messaging.Controls
{
    /// <summary>
    /// Azure Service Bus settings panel: the keys AzBusConnection.Load reads (busKind is left to
    /// its "dynamic" default).
    /// </summary>
    public partial class ucAzBus : UserControl, IMessagingControl
    {
        public const string _INTERNAL_NAME_ = "azbus";
        public const string _FRIENDLY_NAME_ = "Azure Service Bus";

        public ucAzBus()
        {
            InitializeComponent();
        }

        public string ComponentName { get { return _FRIENDLY_NAME_; } }
        public string InternalName { get { return _INTERNAL_NAME_; } }

        public string ConnectionString
        {
            get
            {
                // The key names must match what AzBusConnection.Load reads, e.g.
                // {"connectionString":"…","defaultQueueName":"orders"}. An empty queue box is
                // stored as "".
                return JsonConvert.SerializeObject(new
                {
                    connectionString = textBoxConnectionString.Text,
                    defaultQueueName = textBoxQueueName.Text
                });
            }
            set
            {
                // Both keys are required: a missing key gives null, and ToString on a null dynamic
                // throws.
                dynamic o = JsonConvert.DeserializeObject(value);
                textBoxConnectionString.Text = o.connectionString.ToString();
                textBoxQueueName.Text = o.defaultQueueName.ToString();
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            Controls.SetEnabled(readOnly);
        }

        public void ValidateInput()
        {
            // Only the connection string is required. The queue name may stay empty, and
            // whitespace alone counts as empty.
            if (textBoxConnectionString.Text.Trim().Length == 0)
                throw new Exception("Please provide an Azure Service Bus connection string.");
        }

        private void buttonSearchQueues_Click(object sender, EventArgs e)
        {
            try
            {
                // Lists the topics and queues of the namespace typed now.
                FormSearchQueues frm = new FormSearchQueues(SearchOptionEnum.AzBus, new AzBusConnection(ConnectionString));
                frm.ShowDialog(this);
                // A cancelled search or a null SelectedName leaves the queue name unchanged.
                if (frm.DialogResult == DialogResult.OK)
                    textBoxQueueName.Text = frm.SelectedName ?? textBoxQueueName.Text;
            }
            catch (Exception err)
            {
                // Errors from building the connection or running the search are shown here, and
                // the fields are left as they were.
                MessageBox.Show(this, err.Message, "Error");
            }
        }
    }
}
