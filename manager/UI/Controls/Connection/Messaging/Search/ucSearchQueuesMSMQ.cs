using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.DataSync.Targets.Messaging.MSMQ;
namespace TelroVan.UI.Controls.Connection.Messaging.Search
{
    /// <summary>
    /// Lists the private and public MSMQ queues of this machine.
    /// </summary>
    public class ucSearchQueuesMSMQ : UserControl, ISearchQueue
    {
        /// <summary>
        /// No search options: the dialog hides its options panel and searches on open.
        /// </summary>
        public bool NoUIOptions { get { return true; } }

        public bool AutoSearch { get { return true; } }

        public ucSearchQueuesMSMQ()
        {
            InitializeComponent();
        }

        public DataTable Search()
        {
            DataTable ret = new DataTable();
            ret.Columns.Add("Queue Name");
            ret.Columns.Add("Queue Path");
            // Private queues of this machine, then public ones (listed only on a domain).
            MSMQConnection conn = new MSMQConnection();
            List<System.Messaging.MessageQueue> queues = new List<System.Messaging.MessageQueue>(conn.GetPrivateQueues());
            queues.AddRange(conn.GetPublicQueues());
            foreach (var queue in queues)
                ret.Rows.Add(new object[] { queue.QueueName, queue.Path });
            return ret;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ucSearchQueuesMSMQ";
            this.Size = new Size(171, 122);
            this.ResumeLayout(false);
        }
    }
}
