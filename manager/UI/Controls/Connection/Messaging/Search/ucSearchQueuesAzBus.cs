using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.Messaging.Search
{
    /// <summary>
    /// Lists the topics and queues of an Azure Service Bus connection (AzBusConnection).
    /// </summary>
    public class ucSearchQueuesAzBus : UserControl, ISearchQueue
    {
        /// <summary>
        /// No search options: the dialog hides its options panel and searches on open.
        /// </summary>
        public bool NoUIOptions { get { return true; } }

        public bool AutoSearch { get { return true; } }

        dynamic _connection = null;

        public ucSearchQueuesAzBus(dynamic connection)
        {
            InitializeComponent();
            _connection = connection;
        }

        public DataTable Search()
        {
            DataTable ret = new DataTable();
            ret.Columns.Add("Name");
            ret.Columns.Add("Published");
            ret.Columns.Add("Type");
            // Mode 1 lists the topics, then the queues of the namespace.
            List<object[]> rows = _connection.Search(1);
            foreach (object[] row in rows)
                ret.Rows.Add(row);
            return ret;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ucSearchQueuesAzBus";
            this.Size = new Size(171, 122);
            this.ResumeLayout(false);
        }
    }
}
