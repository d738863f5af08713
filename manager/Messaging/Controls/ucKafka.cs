using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using TelroVan.Controls.Connection.Messaging;
using TelroVan.Management;
using TelroVan.UI.Controls.Connection.Messaging.Search;
using ZALBEFEN.DataSync.Targets.Messaging.Kafka;

namespace TelroVan.Messaging.Controls
{
    /// <summary>
    /// Kafka settings panel: the keys KafkaConnection.Load reads.
    /// </summary>
    public partial class ucKafka : UserControl, IMessagingControl
    {
        public const string _INTERNAL_NAME_ = "kafka";
        public const string _FRIENDLY_NAME_ = "Kafka";

        public ucKafka()
        {
            InitializeComponent();
            // Both lists start on their first entry (SASL Plaintext, None), so the getter never
            // writes -1 for a new panel.
            comboBoxAuthMode.SelectedIndex = 0;
            comboBoxCompression.SelectedIndex = 0;
        }

        public string ComponentName { get { return _FRIENDLY_NAME_; } }
        public string InternalName { get { return _INTERNAL_NAME_; } }

        public string ConnectionString
        {
            get
            {
                // authMode and compression are the list indexes (SASL plaintext, SASL SSL,
                // plaintext; Confluent's CompressionType). The engine reads mechanism but always
                // uses PLAIN, so it is written as 0.
                return JsonConvert.SerializeObject(new
                {
                    servers = textBoxServers.Text,
                    topicName = textBoxTopicName.Text,
                    userId = textBoxUserId.Text,
                    password = textBoxPassword.Text,
                    authMode = comboBoxAuthMode.SelectedIndex,
                    mechanism = 0,
                    compression = comboBoxCompression.SelectedIndex,
                    maxRetries = (int)numericUpDownMaxRetries.Value,
                    retryDelay = (int)numericUpDownRetryDelay.Value,
                    msgTimeout = (int)numericUpDownTimeout.Value
                });
            }
            set
            {
                // mechanism is never read back, because the getter always writes 0. Fields are set
                // in order, so if one throws, the ones before it keep their new values.
                dynamic o = JsonConvert.DeserializeObject(value);
                textBoxServers.Text = o.servers.ToString();
                textBoxTopicName.Text = o.topicName.ToString();
                textBoxUserId.Text = o.userId.ToString();
                textBoxPassword.Text = o.password.ToString();
                // A stored index past the end of the list (3 auth modes, 5 compression types)
                // throws ArgumentOutOfRangeException. An index of -1 clears the selection.
                comboBoxAuthMode.SelectedIndex = (int)o.authMode;
                comboBoxCompression.SelectedIndex = (int)o.compression;
                // Each value must lie within the control's Minimum and Maximum, or it throws.
                // Retries and delay keep the default range of 0 to 100, and timeout is 0 to 3600,
                // so a stored msgTimeout of 7200 fails here.
                numericUpDownMaxRetries.Value = (int)o.maxRetries;
                numericUpDownRetryDelay.Value = (int)o.retryDelay;
                numericUpDownTimeout.Value = (int)o.msgTimeout;
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            Controls.SetEnabled(readOnly);
        }

        public void ValidateInput()
        {
            // Only the servers are required. User id and password are not checked for any
            // authentication mode.
            if (textBoxServers.Text.Trim().Length == 0)
                throw new Exception("Please provide the Kafka bootstrap servers.");
        }

        private void buttonSearchQueues_Click(object sender, EventArgs e)
        {
            try
            {
                // Lists the topics with the settings typed now.
                FormSearchQueues frm = new FormSearchQueues(SearchOptionEnum.Kafka, new KafkaConnection(ConnectionString));
                frm.ShowDialog(this);
                if (frm.DialogResult == DialogResult.OK)
                    textBoxTopicName.Text = frm.SelectedName ?? textBoxTopicName.Text;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, err.Message, "Error");
            }
        }
    }
}
