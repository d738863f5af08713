using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TelroVan.UI.Job.Support;
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync.Targets.Messaging;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.Management
{
    /// <summary>
    /// Helpers shared by the connection panels and job editors.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// What a messaging drop-down lists: where messages are published (topics, hubs, queues)
        /// or what a consumer reads from (subscriptions).
        /// </summary>
        public enum PubSubEnum
        {
            PublishOperation,
            SubcriptionOperation
        }

        /// <summary>
        /// What a big-data drop-down lists: the containers (databases, datasets) or the tables of
        /// the connection's current container.
        /// </summary>
        public enum BigDataEnum
        {
            WriterContainer,
            WriterTable
        }

        const string HelpHttpSource = "https://www.product-docs.example/docs/DZHelp-httpsource";
        const string HelpHttpTarget = "https://www.product-docs.example/docs/DZHelp-httptarget";

        /// <summary>
        /// Replaces the combo's items with the names the messaging service lists.
        /// </summary>
        public static void Fill(this ComboBox comboBox, IMessagingConnection connection, PubSubEnum operation)
        {
            List<string> names = new List<string>();
            if (connection is ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubConnection)
            {
                var pubsub = (ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub.GCPubSubConnection)connection;
                names = operation == PubSubEnum.PublishOperation ? pubsub.GetTopics() : pubsub.GetSubscriptions();
            }
            else if (connection is ZALBEFEN.DataSync.Targets.Messaging.Kafka.KafkaConnection)
                names = ((ZALBEFEN.DataSync.Targets.Messaging.Kafka.KafkaConnection)connection).GetTopics();
            else if (connection is BaseAzureConnection)
                names = ((BaseAzureConnection)connection).Search(operation == PubSubEnum.PublishOperation ? 1 : 0).Select(r => r[0]?.ToString()).ToList();
            else if (connection is ZALBEFEN.DataSync.Targets.Messaging.AWSSQS.AWSSQSConnection)
                names = ((ZALBEFEN.DataSync.Targets.Messaging.AWSSQS.AWSSQSConnection)connection).Search("");
            FillItems(comboBox, names);
        }

        /// <summary>
        /// Replaces the combo's items with the connection's containers, or with the tables of its
        /// DatabaseName.
        /// </summary>
        public static void Fill(this ComboBox comboBox, IBigDataConnection connection, BigDataEnum what)
        {
            List<string> names = what == BigDataEnum.WriterContainer ? connection.GetDatabases() : connection.GetTables(connection.DatabaseName);
            FillItems(comboBox, names);
        }

        static void FillItems(ComboBox comboBox, List<string> names)
        {
            comboBox.Items.Clear();
            foreach (string n in (names ?? new List<string>()).Where(x => !string.IsNullOrEmpty(x)).OrderBy(x => x))
                comboBox.Items.Add(n);
        }

        /// <summary>
        /// Read-only mode of a connection panel: child controls are disabled when readOnly and
        /// enabled otherwise. Controls tagged "READONLY" are left as they are unless
        /// includeTaggedReadOnly.
        /// </summary>
        public static void SetEnabled(this Control.ControlCollection controls, bool readOnly, bool includeTaggedReadOnly = true)
        {
            foreach (Control c in controls)
            {
                if (!includeTaggedReadOnly && (c.Tag as string) == "READONLY") continue;
                c.Enabled = !readOnly;
            }
        }

        /// <summary>
        /// The concrete classes of this program that implement the given interface (the panels
        /// the editors discover by reflection).
        /// </summary>
        public static Type[] GetDataZenObjectsByInterface(this Type interfaceType)
        {
            return typeof(Extensions).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && interfaceType.IsAssignableFrom(t))
                .ToArray();
        }

        public static bool IsAnonymousType(this Type type)
        {
            return type.IsDefined(typeof(CompilerGeneratedAttribute), false)
                && type.IsGenericType
                && type.Name.Contains("AnonymousType");
        }

        /// <summary>
        /// Opens the help page in the browser: helpPath when given, else the HTTP source or
        /// target page. uri is the endpoint the help is asked for.
        /// </summary>
        public static void OpenHelp(object sender, bool isTarget, string uri, string helpPath)
        {
            try
            {
                string page = helpPath ?? (isTarget ? HelpHttpTarget : HelpHttpSource);
                Process.Start(new ProcessStartInfo(page) { UseShellExecute = true });
            }
            catch { }
        }

        /// <summary>
        /// Lets the user pick columns into a comma-separated text box; the list comes from
        /// columnsToDisplay, else from the schema columns. Cancel when there is nothing to pick.
        /// </summary>
        public static DialogResult PickColumns(this Control owner, TextBox textBox, List<SourceColumn> columns, string labelDescription = null, List<DataColumn> columnsToDisplay = null)
        {
            try
            {
                List<DataColumn> list = columnsToDisplay ?? (columns ?? new List<SourceColumn>()).Select(c => new DataColumn(c.ColumnName)).ToList();
                if (list.Count == 0) return DialogResult.Cancel;
                FormPickColumns form = new FormPickColumns(list);
                form.SelectedColumns = textBox.Text.Split(',');
                if (!string.IsNullOrEmpty(labelDescription))
                    form.labelInfo.Text = labelDescription;
                form.ShowSelectionLinks();
                if (form.ShowDialog(owner) == DialogResult.OK)
                    textBox.Text = string.Join(",", form.SelectedColumns);
                return form.DialogResult;
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, "Error");
                return DialogResult.Cancel;
            }
        }
    }
}
