/*
 * Lets a user edit RabbitMQ connection settings and passes them to the rest of the program as one
 * JSON string through the IMessagingControl members. The ConnectionString getter reads every field
 * into JSON, and its setter fills the fields back from such JSON. ValidateInput throws when a
 * required field is empty.
 */
using System;
using System.Windows.Forms;
using TelroVan.Controls.Connection.Messaging;
using TelroVan.Management;

namespace TelroVan.Messaging.Controls
{
    public partial class ucRabbitMQ : UserControl, IMessagingControl
    {
        /// <summary>
        /// _INTERNAL_NAME_ is written as the JSON "type" value and _FRIENDLY_NAME_ as
        /// "friendlyName"; they are also returned by InternalName and ComponentName.
        /// </summary>
        public const string _INTERNAL_NAME_ = "rabbitmq";
        public const string _FRIENDLY_NAME_ = "RabbitMQ";

        public ucRabbitMQ()
        {
            InitializeComponent();
        }

        #region Component Interface

        public string ComponentName
        {
            get { return _FRIENDLY_NAME_; }
        }
        public string InternalName
        {
            get { return _INTERNAL_NAME_; }
        }

        public string ConnectionString
        {
            get 
            {
                // hostName and server both take the host box text, so the two keys always match.
                // Checkbox states are written as JSON booleans.
                var o = new
                {
                    type = _INTERNAL_NAME_,
                    friendlyName = _FRIENDLY_NAME_,
                    hostName = textBoxRabbitHostName.Text,
                    server = textBoxRabbitHostName.Text,
                    exchange = textBoxRabbitMQExchange.Text,
                    exchangeType = comboBoxRabbitMQExchangeType.Text,
                    queueName = textBoxRabbitMQQueueName.Text,
                    userId = textBoxRabbitMQUserId.Text,
                    password = textBoxRabbitMQPassword.Text,
                    DLX = textBoxRabbitMQDLX.Text,
                    DLXR = textBoxRabbitMQDLXR.Text,
                    Durable = checkBoxDurable.Checked,
                    AutoDelete = checkBoxAutoDelete.Checked,
                    Exclusive = checkBoxExclusive.Checked
                };
                string r = Newtonsoft.Json.JsonConvert.SerializeObject(o);
                return r;
            }
            set
            {
                // The six text keys are expected in the JSON; DLX and DLXR may be absent, and then
                // their boxes are cleared.
                dynamic o = Newtonsoft.Json.JsonConvert.DeserializeObject(value);
                textBoxRabbitHostName.Text = o.hostName.ToString();
                textBoxRabbitMQExchange.Text = o.exchange.ToString();
                comboBoxRabbitMQExchangeType.Text = o.exchangeType.ToString();
                textBoxRabbitMQQueueName.Text = o.queueName.ToString();
                textBoxRabbitMQUserId.Text = o.userId.ToString();
                textBoxRabbitMQPassword.Text = o.password.ToString();
                textBoxRabbitMQDLX.Text = o.DLX == null ? null : o.DLX.ToString();
                textBoxRabbitMQDLXR.Text = o.DLXR == null ? null : o.DLXR.ToString();
                // A missing or non-boolean flag stops the remaining assignments, and the later
                // checkboxes keep their previous state. For example, if Durable fails, AutoDelete
                // and Exclusive are left unchanged.
                try
                {
                    checkBoxDurable.Checked = o.Durable;
                    checkBoxAutoDelete.Checked = o.AutoDelete;
                    checkBoxExclusive.Checked = o.Exclusive;
                }
                catch { }
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            Controls.SetEnabled(readOnly);
        }

        public void ValidateInput()
        {
            // Either a host name or a queue name is enough, and text made only of spaces counts as
            // empty. The first failing check throws, so each call reports one message.
            if ((this.textBoxRabbitHostName.Text.Trim().Length == 0) && (this.textBoxRabbitMQQueueName.Text.Trim().Length == 0))
                throw new Exception("Please provide a host name or queue name where RabbitMQ is running.");

            if (this.textBoxRabbitMQUserId.Text.Trim().Length == 0)
                throw new Exception("Please provide a user id.");

            if (this.textBoxRabbitMQPassword.Text.Trim().Length == 0)
                throw new Exception("Please provide a password.");
        }
        #endregion

        private void buttonShowHide_Click(object sender, EventArgs e)
        {
            try
            {
                // '\0' shows the password as plain text and '*' masks it again; this button does
                // not change the routing key box, which also uses '*'.
                if (textBoxRabbitMQPassword.PasswordChar == '*')
                    textBoxRabbitMQPassword.PasswordChar = '\0';
                else
                    textBoxRabbitMQPassword.PasswordChar = '*';
            }
            catch { }
        }
    }
}
