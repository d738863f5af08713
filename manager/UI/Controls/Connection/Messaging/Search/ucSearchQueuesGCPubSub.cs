using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.Messaging.Search
{
    /// <summary>
    /// Lists the topics and subscriptions of a Google Pub/Sub connection (GCPubSubConnection).
    /// </summary>
    public class ucSearchQueuesGCPubSub : UserControl, ISearchQueue
    {
        /// <summary>
        /// No search options: the dialog hides its options panel and searches on open.
        /// </summary>
        public bool NoUIOptions { get { return true; } }

        public bool AutoSearch { get { return true; } }

        dynamic _connection = null;

        public ucSearchQueuesGCPubSub(dynamic connection)
        {
            InitializeComponent();
            // The connection is late-bound, so GetTopics and GetSubscriptions are resolved only
            // when Search runs.
            _connection = connection;
        }

        /// <summary>
        /// Topics come first, then subscriptions, and the Type column tells apart a topic and a
        /// subscription with the same name.
        /// </summary>
        public DataTable Search()
        {
            DataTable ret = new DataTable();
            ret.Columns.Add("Name");
            ret.Columns.Add("Type");
            // The result must convert to List<string> or the assignment throws; any error from the
            // connection reaches the caller.
            List<string> topics = _connection.GetTopics();
            foreach (string topic in topics)
                ret.Rows.Add(new object[] { topic, "Topic" });
            List<string> subscriptions = _connection.GetSubscriptions();
            foreach (string subscription in subscriptions)
                ret.Rows.Add(new object[] { subscription, "Subscription" });
            return ret;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ucSearchQueuesGCPubSub";
            this.Size = new Size(171, 122);
            this.ResumeLayout(false);
        }
    }
}
