/*
 * A WinForms control for editing an AWS SQS connection: service URL, access key, access secret,
 * account ID and default queue name, each in its own text box. The fields leave the control in two
 * forms: a typed connection object and a JSON string. The JSON string can also be assigned back to
 * fill the fields. ValidateInput is meant to run before the values are used. The search button
 * passes the current field values to a queue-picker dialog and writes the chosen name back into
 * the queue box.
 */
using TelroVan.Controls.Connection.Messaging;
using TelroVan.Management;
using TelroVan.UI.Controls.Connection.Messaging.Search;
using Newtonsoft.Json;
using System;
using System.Windows.Forms;
namespace TelroVan.Messaging.Controls
{
    public partial class ucAWSSQS : UserControl, IMessagingControl
    {
       
        public ucAWSSQS()
        {
            InitializeComponent();
        }

        public  const string _INTERNAL_NAME_ = "awssqs";
        public const string _FRIENDLY_NAME_ = "AWS SQS";
        
        public string ComponentName { get { return _FRIENDLY_NAME_; } }
        public string InternalName { get { return _INTERNAL_NAME_; } }
        /// <summary>
        /// Builds a new connection object on every read from the text boxes as they stand, without
        /// trimming. Unsaved edits are included.
        /// </summary>
        public ZALBEFEN.DataSync.Targets.Messaging.AWSSQS.AWSSQSConnection ConnectionObj
        {
            get
            {
                ZALBEFEN.DataSync.Targets.Messaging.AWSSQS.AWSSQSConnection defn = new ZALBEFEN.DataSync.Targets.Messaging.AWSSQS.AWSSQSConnection()
                {
                    ServiceURL = textBoxAWSSQSServiceURL.Text,
                    AccessKey = textBoxAWSSQSAccessKey.Text,
                    AccessSecret = textBoxAWSSQSAccessSecret.Text,
                    AccountID = textBoxAWSSQSAccountID.Text,
                    QueueName = textBoxQueueName.Text
                };
               
                
                return defn;
            }
        }
        public string ConnectionString
        {
            get
            {
                // The service URL is written twice, under Server and serviceUrl. The setter reads
                // back only serviceUrl and the other lower-case keys, so renaming any of those
                // keys breaks loading.
                var temp = new
                {
                    InternalName=_INTERNAL_NAME_,
                    FriendlyName= _FRIENDLY_NAME_,
                    Server = textBoxAWSSQSServiceURL.Text,
                    serviceUrl = textBoxAWSSQSServiceURL.Text,
                    accessKey = textBoxAWSSQSAccessKey.Text,
                    accessSecret = textBoxAWSSQSAccessSecret.Text,
                    accountId = textBoxAWSSQSAccountID.Text,
                    queueName = textBoxQueueName.Text
                };

                var settings = JsonConvert.SerializeObject(temp);
                return settings;
            }
            set
            {
                // serviceUrl, accessKey and accessSecret must be present in the JSON, or calling
                // ToString on the missing value throws. If accountId or queueName is absent, that
                // box is set to empty instead.
                dynamic temp = JsonConvert.DeserializeObject(value);
                textBoxAWSSQSServiceURL.Text = temp.serviceUrl.ToString();
                textBoxAWSSQSAccessKey.Text = temp.accessKey.ToString();
                textBoxAWSSQSAccessSecret.Text = temp.accessSecret.ToString();
                textBoxAWSSQSAccountID.Text = (temp.accountId ?? "").ToString();
                textBoxQueueName.Text = (temp.queueName ?? "").ToString();
            }
        }

        public void ValidateInput()
        {
            // Checks run in field order and only the first blank field is reported.
            // Whitespace-only text counts as blank. The queue name is optional and is not checked.
            if (textBoxAWSSQSServiceURL.Text.Trim().Length == 0)
               throw new Exception("Please provide a AWS SQS Service URL.");
            if (textBoxAWSSQSAccessKey.Text.Trim().Length == 0)
               throw new Exception("Please provide a AWS SQS Access Key.");
            if (textBoxAWSSQSAccessSecret.Text.Trim().Length == 0)
               throw new Exception("Please provide a AWS SQS Access Secret.");
            if (textBoxAWSSQSAccountID.Text.Trim().Length == 0)
               throw new Exception("Please provide your AWS Account ID.");
        }
        public void SetReadOnly(bool readOnly)
        {
            this.Controls.SetEnabled(readOnly);
        }

        private void buttonShowHide1_Click(object sender, EventArgs e)
        {
            try
            {
                // Flips between '*' (masked) and '\0', which shows plain text. Any other mask
                // character is reset to '*'.
                if (textBoxAWSSQSAccessKey.PasswordChar == '*')
                    textBoxAWSSQSAccessKey.PasswordChar = '\0';
                else
                    textBoxAWSSQSAccessKey.PasswordChar = '*';
            }
            catch
            {
            }
        }

        private void buttonShowHide2_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxAWSSQSAccessSecret.PasswordChar == '*')
                    textBoxAWSSQSAccessSecret.PasswordChar = '\0';
                else
                    textBoxAWSSQSAccessSecret.PasswordChar = '*';
            }
            catch
            {
            }
        }

        private void buttonSearchQueues_Click(object sender, EventArgs e)
        {
            try
            {
                
                // The dialog receives a connection built from the current, possibly unvalidated,
                // fields, so the search uses what is typed now.
                FormSearchQueues frm = new FormSearchQueues(SearchOptionEnum.AWSSQS, ConnectionObj);
                frm.ShowDialog(this);
                if (frm.DialogResult == DialogResult.OK)
                {
                    // A null selection leaves the existing queue name unchanged.
                    textBoxQueueName.Text = frm.SelectedName ?? textBoxQueueName.Text;
                }
            }
            catch (Exception err)
            {
                // Errors from building or showing the dialog are shown to the user, not rethrown.
                MessageBox.Show(this, err.Message, "Error");
            }
        }
    }
}
