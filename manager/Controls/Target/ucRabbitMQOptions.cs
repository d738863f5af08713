/*
 * A WinForms user control that edits RabbitMQ message options for a data-sync target and is
 * plugged into the host through ITargetControl. The Settings property carries the data both ways.
 * Reading it copies every control into a new MessagingOptionsRabbitMQ. Writing it accepts a JSON
 * string, a JObject or an options object and fills the controls from it. Most other members return
 * fixed capability values or have empty bodies.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using Newtonsoft.Json;

namespace TelroVan.Controls.Target
{
    public partial class ucRabbitMQOptions : UserControl , ITargetControl
    {
        bool _isDeleteMode = false;

        public ucRabbitMQOptions()
        {
            InitializeComponent();
        }

        public string TargetType { get { return "rabbitmq"; } }

        public string ConnectionString { get;  set; }

        public DataSyncStore SyncStore { get; set; }
        
        public void SetDeleteMode(bool isDeleteMode)
        {
            _isDeleteMode = isDeleteMode;
        }

        public void OnConnectionChanged()
        {
        }

        public IParentTarget TargetContainer { get; set; }


        public void RefreshUpsertColumns(string upsertColumns)
        {
            try
            {
          
            }
            catch {;}
        }
        

        public bool SupportsBatch { get { return true; } }

        /// <summary>
        /// Batch limits reported to the caller: at most 5000, with a default of 100.
        /// </summary>
        public int MaxBatchValue { get { return 5000; } }

        public int DefaultBatchValue { get { return 100; } }

        public bool SupportsExecTimeout { get { return true; } }

        public int DefaultExecTimeout { get { return 5; } }
        public void OnSchemaChanged()
        {
        }

        public int ExecTimeout { get => 0; set { } }

        public object Settings
        { 
            get 
            {
                ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ.MessagingOptionsRabbitMQ settings = new ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ.MessagingOptionsRabbitMQ();
                settings.AppId = textBoxRabbitMQAppId.Text;
                // The expiration box allows 0 to 999999999 (milliseconds, per its label), so the
                // decimal always fits in a long.
                settings.Expiration = Convert.ToInt64(numericUpDownRabbitMQExpiration.Value);
                 settings.MessageId = textBoxRabbitMQMessageId.Text;
                      settings.Persist = checkBoxRabbitMQPersist.Checked;
                    // The designer limits priority to 1 through 9, so the conversion to int cannot
                    // overflow.
                    settings.Priority = Convert.ToInt32(numericUpDownRabbitMQPriority.Value);
                settings.ReplyTo = textBoxRabbitMQReplyTo.Text;
                settings.RoutingKey = textBoxRabbitMQRoutingKey.Text;

                return settings;
            }
            set
            {
                ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ.MessagingOptionsRabbitMQ options = null;

                if (value is string)
                {
                    var jvalue = (string)value;
                    // An empty string leaves options null, so the controls keep their current
                    // values.
                    if (jvalue.Length > 0)
                        options = JsonConvert.DeserializeObject<ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ.MessagingOptionsRabbitMQ>(jvalue);
                }
                else if (value is Newtonsoft.Json.Linq.JObject)
                {
                    Newtonsoft.Json.Linq.JObject jobj = (Newtonsoft.Json.Linq.JObject)value;

                    options = jobj.ToObject<ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ.MessagingOptionsRabbitMQ>();
                }
                else
                {
                    // Any other type is cast directly; a null value stays null and is skipped
                    // below.
                    options = (ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ.MessagingOptionsRabbitMQ)value;
                }

                // The stored values must lie inside the control ranges. For example, a Priority of
                // 0 or 10 makes the NumericUpDown.Value assignment throw
                // ArgumentOutOfRangeException.
                if (options != null)
                {
                    textBoxRabbitMQAppId.Text = options.AppId;
                    numericUpDownRabbitMQExpiration.Value = options.Expiration;
                    textBoxRabbitMQMessageId.Text = options.MessageId;
                    checkBoxRabbitMQPersist.Checked = options.Persist;
                    numericUpDownRabbitMQPriority.Value = options.Priority;
                    textBoxRabbitMQReplyTo.Text = options.ReplyTo;
                    textBoxRabbitMQRoutingKey.Text = options.RoutingKey;
                }
            }
        }

        public void ValidateSettings()
        {
        }
    }
}
