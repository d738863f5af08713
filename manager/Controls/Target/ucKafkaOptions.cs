/*
 * WinForms user control that edits the Kafka target options: a topic name and a separator for the
 * key fields. The host supplies the selected connection and the upsert columns through
 * TargetContainer. Settings packs the two combo boxes into a MessagingOptionsKafka object, and its
 * setter accepts a JSON string, a JObject or an options object to fill them. The topic list loads
 * when it first drops down and stays cached until OnConnectionChanged clears it.
 */
using ZALBEFEN.DataSync.Targets.Messaging.Kafka;
using TelroVan.Management;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TelroVan.Controls.Target;
namespace TelroVan.Controls.Target
{
    public partial class ucKafkaOptions : UserControl,ITargetControl
    {
        public ucKafkaOptions()
        {
            InitializeComponent();
        }

        public string ConnectionString { get; set; }
        public ZALBEFEN.DataSync.DataSyncStore SyncStore { get; set; }
        public string TargetType
        {
            get
            {
                return "kafka";
            }
        }

        bool _isDeleteMode = false;
        public void SetDeleteMode(bool isDeleteMode)
        {
            _isDeleteMode= isDeleteMode;
        }

        public IParentTarget TargetContainer { get; set; }
        public void OnConnectionChanged()
        {
            comboBoxQueueName.Items.Clear();
        }

        /// <summary>
        /// The separator is enabled only when upsertColumns splits on commas into more than one
        /// field. For example, "Id,Name" gives 2 and enables it, while "Id" gives 1 and disables
        /// it. A null value makes the lifted comparison false, so the separator is disabled.
        /// </summary>
        public void RefreshUpsertColumns(string upsertColumns)
        {
            try
            {
                comboBoxKafkaKeySeparator.Enabled = upsertColumns?.Split(',').Length > 1;
            }
            catch { }
        }

        public bool SupportsBatch
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Batch limits that the host reads: at most 5000 rows per batch, with a default of 100.
        /// </summary>
        public int MaxBatchValue
        {
            get
            {
                return 5000;
            }
        }

        public int DefaultBatchValue
        {
            get
            {
                return 100;
            }
        }

        public bool SupportsExecTimeout
        {
            get
            {
                return true;
            }
        }

        public int DefaultExecTimeout
        {
            get
            {
                return 5;
            }
        }

        public void OnSchemaChanged()
        {
          
        }

        public int ExecTimeout
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public dynamic Settings
        {
            get
            {
                // Builds a new object on each read. TargetContainer must be set before this, and
                // null upsert columns become an empty string.
                return new MessagingOptionsKafka()
                {                   
                    Headers = null,
                    TopicName=comboBoxQueueName.Text,
                    FieldKey= this.TargetContainer.UpserColumns ?? "",
                    KeyFieldSeparator = comboBoxKafkaKeySeparator.Text
                };
            }
            set
            {
                MessagingOptionsKafka q = null;
                // A null or empty string leaves q null, so the combo boxes keep their current
                // text.
                if (value is string)
                {
                    var settingsAsString = value as string;
                    if (settingsAsString?.Length > 0)
                    {
                        var v = JsonConvert.DeserializeObject<MessagingOptionsKafka>(value);
                        q = v;
                    }
                }
                else if (value is JObject)
                    q = (value as JObject).ToObject<MessagingOptionsKafka>();
                else
                    q = value;

                try
                {                    
                    // Only the topic and the separator are restored; FieldKey and Headers are not
                    // read back into this control.
                    if (q != null)
                    {
                        comboBoxQueueName.Text = q.TopicName;
                        comboBoxKafkaKeySeparator.Text = q.KeyFieldSeparator;
                    }
                }
                catch {
                    //just ignore
                }
            }
        }

        internal KafkaConnection SelectedMessagingConnection
        {
            get
            {                
                // A connection held as a JObject is rebuilt from its JSON text; any other value is
                // cast directly to KafkaConnection.
                if (TargetContainer.SelectedConnection is JObject)                   
                    return new KafkaConnection((TargetContainer.SelectedConnection as JObject).ToString());
                else
                    return (KafkaConnection)TargetContainer.SelectedConnection;              
            }
        }

        public void ValidateSettings()
        {           
        }

        private void comboBoxQueueName_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (SelectedMessagingConnection != null)
                {
                    // Topics already loaded are reused, so the list is not fetched again until
                    // OnConnectionChanged empties it.
                    if (comboBoxQueueName.Items.Count > 0)
                        return;
                    // Fills the list with topics available for publishing on the selected
                    // connection. Any failure is swallowed, and the finally block restores the
                    // cursor.
                    Management.Extensions.Fill(comboBoxQueueName, SelectedMessagingConnection, Management.Extensions.PubSubEnum.PublishOperation);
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
    }
}
