using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using TelroVan.Controls.Connection.Messaging;
using TelroVan.Management;
using TelroVan.UI.Controls.Connection.Messaging.Search;
using ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub;

namespace TelroVan.Messaging.Controls
{
    /// <summary>
    /// Google Pub/Sub settings panel: the keys GCPubSubConnection.Load reads; Json is the
    /// service account key.
    /// </summary>
    public partial class ucGCPubSub : UserControl, IMessagingControl
    {
        public const string _INTERNAL_NAME_ = "gcpubsub";
        public const string _FRIENDLY_NAME_ = "Google Pub/Sub";

        public ucGCPubSub()
        {
            InitializeComponent();
        }

        public string ComponentName { get { return _FRIENDLY_NAME_; } }
        public string InternalName { get { return _INTERNAL_NAME_; } }

        public string ConnectionString
        {
            get
            {
                // These key names must match the reads in the setter. SubscriptionName and Json
                // are capitalized, and lookups on the parsed object are case-sensitive.
                return JsonConvert.SerializeObject(new
                {
                    serviceEndpoint = textBoxServiceEndpoint.Text,
                    projectId = textBoxProjectId.Text,
                    topicName = textBoxTopicName.Text,
                    SubscriptionName = textBoxSubscriptionName.Text,
                    Json = textBoxJson.Text
                });
            }
            set
            {
                // The boxes are filled in this order. If a key is missing, ToString on its null
                // value throws, and the boxes filled before it keep their new text.
                dynamic o = JsonConvert.DeserializeObject(value);
                textBoxServiceEndpoint.Text = o.serviceEndpoint.ToString();
                textBoxProjectId.Text = o.projectId.ToString();
                textBoxTopicName.Text = o.topicName.ToString();
                // Only SubscriptionName may be absent; if it is, the box is left empty.
                textBoxSubscriptionName.Text = (o.SubscriptionName ?? "").ToString();
                textBoxJson.Text = o.Json.ToString();
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            Controls.SetEnabled(readOnly);
        }

        public void ValidateInput()
        {
            // Topic and subscription are not required here. Only the endpoint, project id and key
            // block saving.
            if (textBoxServiceEndpoint.Text.Trim().Length == 0)
                throw new Exception("Please provide the Google Pub/Sub service endpoint.");
            if (textBoxProjectId.Text.Trim().Length == 0)
                throw new Exception("Please provide the Google Cloud project id.");
            if (textBoxJson.Text.Trim().Length == 0)
                throw new Exception("Please provide the service account key (JSON).");
        }

        private void buttonSearchQueues_Click(object sender, EventArgs e)
        {
            try
            {
                // Lists the project's topics and the typed topic's subscriptions; the pick becomes
                // the topic.
                FormSearchQueues frm = new FormSearchQueues(SearchOptionEnum.GCPubSub, new GCPubSubConnection(ConnectionString));
                frm.ShowDialog(this);
                // A null pick leaves the typed topic as it was.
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
