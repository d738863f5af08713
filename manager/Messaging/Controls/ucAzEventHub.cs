using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using TelroVan.Controls.Connection.Messaging;
using TelroVan.Management;

namespace TelroVan.Messaging.Controls
{
    /// <summary>
    /// Azure Event Hub settings panel: the keys AzEventHubConnection.Load reads. There is no
    /// search for event hubs.
    /// </summary>
    public partial class ucAzEventHub : UserControl, IMessagingControl
    {
        public const string _INTERNAL_NAME_ = "azeventhub";
        public const string _FRIENDLY_NAME_ = "Azure Event Hub";

        public ucAzEventHub()
        {
            InitializeComponent();
        }

        public string ComponentName { get { return _FRIENDLY_NAME_; } }
        public string InternalName { get { return _INTERNAL_NAME_; } }

        public string ConnectionString
        {
            // The decimals are cast to int, so the designer defaults serialize as maxRetries 3 and
            // retryDelay 2.
            get
            {
                // An empty consumer group is read as "$Default".
                return JsonConvert.SerializeObject(new
                {
                    connectionString = textBoxConnectionString.Text,
                    eventHubName = textBoxEventHubName.Text,
                    consumerGroupName = textBoxConsumerGroup.Text,
                    maxRetries = (int)numericUpDownMaxRetries.Value,
                    retryDelay = (int)numericUpDownRetryDelay.Value
                });
            }
            set
            {
                dynamic o = JsonConvert.DeserializeObject(value);
                textBoxConnectionString.Text = o.connectionString.ToString();
                textBoxEventHubName.Text = o.eventHubName.ToString();
                // The consumer group is the only optional key. The others must be present or the
                // setter throws.
                textBoxConsumerGroup.Text = (o.consumerGroupName ?? "").ToString();
                // The designer sets no range, so both boxes keep NumericUpDown's default 0–100. A
                // stored value outside it throws on assignment.
                numericUpDownMaxRetries.Value = (int)o.maxRetries;
                numericUpDownRetryDelay.Value = (int)o.retryDelay;
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            Controls.SetEnabled(readOnly);
        }

        public void ValidateInput()
        {
            // The event hub name and consumer group are not checked here.
            if (textBoxConnectionString.Text.Trim().Length == 0)
                throw new Exception("Please provide an Azure Event Hub connection string.");
        }
    }
}
