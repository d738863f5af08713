// Handlers of the "New Connection" menu, for the designer (FormMain.Designer.cs) to wire as
// <item>.Click += new System.EventHandler(this.<handler>):
//   newGenericHTTPSConnectionToolStripMenuItem      -> newGenericHTTPSConnectionToolStripMenuItem_Click
//   newGenericMessagingConnectionToolStripMenuItem  -> newGenericMessagingConnectionToolStripMenuItem_Click
//   newAWSSQSConnectionToolStripMenuItem            -> newAWSSQSConnectionToolStripMenuItem_Click
//   newAzureEventHubConnectionToolStripMenuItem     -> newAzureEventHubConnectionToolStripMenuItem_Click
//   newAzureServiceBusConnectionToolStripMenuItem   -> newAzureServiceBusConnectionToolStripMenuItem_Click
//   newGCConnectionToolStripMenuItem                -> newGCConnectionToolStripMenuItem_Click
//   newKafkaConnectionToolStripMenuItem             -> newKafkaConnectionToolStripMenuItem_Click
//   newMSMQConnectionToolStripMenuItem              -> newMSMQConnectionToolStripMenuItem_Click
//   newRabbitMQConnectionToolStripMenuItem          -> newRabbitMQConnectionToolStripMenuItem_Click
//   newGenericDatabaseConnectionToolStripMenuItem   -> newGenericDatabaseConnectionToolStripMenuItem_Click
//   newEnzoServerConnectionToolStripMenuItem        -> newEnzoServerConnectionToolStripMenuItem_Click
//   newSQLServerConnectionToolStripMenuItem         -> newSQLServerConnectionToolStripMenuItem_Click
//   newMySQLConnectionToolStripMenuItem             -> newMySQLConnectionToolStripMenuItem_Click
//   newOracleConnectionToolStripMenuItem            -> newOracleConnectionToolStripMenuItem_Click
//   newTeradataConnectionToolStripMenuItem          -> newTeradataConnectionToolStripMenuItem_Click
//   newODBCConnectionToolStripMenuItem              -> newODBCConnectionToolStripMenuItem_Click
//   newGenericDriveConnectionToolStripMenuItem      -> newGenericDriveConnectionToolStripMenuItem_Click
//   newAWSS3ConnectionToolStripMenuItem             -> newAWSS3ConnectionToolStripMenuItem_Click
//   newAzureStorageConnectionToolStripMenuItem      -> newAzureStorageConnectionToolStripMenuItem_Click
//   newGoogleDriveConnectionToolStripMenuItem       -> newGoogleDriveConnectionToolStripMenuItem_Click
//   newLocalDriveConnectionToolStripMenuItem        -> newLocalDriveConnectionToolStripMenuItem_Click
//   newFTPConnectionToolStripMenuItem               -> newFTPConnectionToolStripMenuItem_Click
//   newGenericBigDataConnectionToolStripMenuItem    -> newGenericBigDataConnectionToolStripMenuItem_Click
//   newAzureCosmosDBConnectionToolStripMenuItem     -> newAzureCosmosDBConnectionToolStripMenuItem_Click
//   newGCBigQueryConnectionToolStripMenuItem        -> newGCBigQueryConnectionToolStripMenuItem_Click
// (item2_Click and newConnectionItem_Click are attached in code by LoadDynamicMenu and AddHttpConnectionMenuItems.)
using System;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Opens the new-connection dialog of a kind (DB, HTTP, MESSAGING, DRIVE, BIGDATA) with the
        /// system or service preselected; the dialog saves the connection to the agent.
        /// </summary>
        private void NewConnection(string connectionType, string engine)
        {
            try
            {
                // Connections are saved to the selected agent, so nothing opens without one; the
                // exception only feeds DisplayException.
                if (_syncStore == null)
                    throw new Exception("Please select an agent before creating a connection.");
                // The dialog result is ignored; nothing on this form is refreshed after a save.
                FormConnectionStrings.OpenConnectionDialog(this, _syncStore, connectionType, null, engine);
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        /// <summary>
        /// Opens the HTTP/S connection dialog filled from one catalog component (its spec).
        /// </summary>
        private void NewHttpConnection(dynamic spec)
        {
            try
            {
                if (_syncStore == null)
                    throw new Exception("Please select an agent before creating a connection.");
                // spec is passed as given: a catalog component taken from a menu item's Tag.
                FormHttpEndpoint frm = new FormHttpEndpoint(true, null, _syncStore, false, spec);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        /// <summary>
        /// A catalog add-on item: its Tag holds the add-on's components. One component opens its
        /// dialog; several are offered in a menu, each opening its own.
        /// </summary>
        private void item2_Click(object sender, EventArgs e)
        {
            // Tag must hold an IGrouping<string, JToken>; any other Tag makes the cast throw, and
            // nothing here catches it.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            var components = ((IGrouping<string, JToken>)item.Tag).ToList();
            // A single component skips the submenu and opens its dialog at once.
            if (components.Count == 1)
            {
                NewHttpConnection(components[0]);
                return;
            }
            // The submenu is built anew on each click and shown at the mouse pointer, not under
            // the clicked item.
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (JToken c in components)
            {
                // A component without "name" yields a null string, which concatenation treats as
                // empty.
                ToolStripItem sub = menu.Items.Add("New " + (string)c["name"] + " Connection...");
                // newConnectionItem_Click reads the component back from this Tag.
                sub.Tag = c;
                sub.Click += new EventHandler(newConnectionItem_Click);
            }
            menu.Show(Cursor.Position);
        }

        /// <summary>
        /// A catalog component item: its Tag holds the component.
        /// </summary>
        private void newConnectionItem_Click(object sender, EventArgs e)
        {
            // Tag is typed object; it is passed unchanged to the dynamic parameter.
            NewHttpConnection(((ToolStripItem)sender).Tag);
        }

        /// <summary>
        /// An empty engine means the caller preselects no system or service.
        /// </summary>
        private void newGenericHTTPSConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("HTTP", ""); }

        private void newGenericMessagingConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING", ""); }
        /// <summary>
        /// Each engine text is handed on unchanged as the preselected service, the same role a
        /// stored connection's System plays when editing.
        /// </summary>
        private void newAWSSQSConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING", "AWS SQS"); }
        private void newAzureEventHubConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING", "Azure Event Hub"); }
        private void newAzureServiceBusConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING", "Azure Service Bus"); }
        private void newGCConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING", "Google Pub/Sub"); }
        private void newKafkaConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING", "Kafka"); }
        private void newMSMQConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING", "MSMQ"); }
        private void newRabbitMQConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("MESSAGING", "RabbitMQ"); }

        /// <summary>
        /// For DB the engine is assigned to FormConnect.SystemType only when it is not empty.
        /// </summary>
        private void newGenericDatabaseConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DB", ""); }
        private void newEnzoServerConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DB", "Enzo Server"); }
        private void newSQLServerConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DB", "SQL Server"); }
        private void newMySQLConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DB", "MySQL"); }
        private void newOracleConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DB", "Oracle"); }
        private void newTeradataConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DB", "Teradata"); }
        private void newODBCConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DB", "ODBC"); }

        /// <summary>
        /// Drive engines are passed to the drive dialog's constructor as they stand.
        /// </summary>
        private void newGenericDriveConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DRIVE", ""); }
        private void newAWSS3ConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DRIVE", "AWS S3 Bucket"); }
        private void newAzureStorageConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DRIVE", "Azure Blob Container"); }
        private void newGoogleDriveConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DRIVE", "Google Drive"); }
        private void newLocalDriveConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DRIVE", "Local"); }
        private void newFTPConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("DRIVE", "FTP Site"); }

        /// <summary>
        /// Big data engines follow the same rule, passed straight to the big data dialog.
        /// </summary>
        private void newGenericBigDataConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("BIGDATA", ""); }
        private void newAzureCosmosDBConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("BIGDATA", "CosmosDB"); }
        private void newGCBigQueryConnectionToolStripMenuItem_Click(object sender, EventArgs e) { NewConnection("BIGDATA", "Google BigQuery"); }
    }
}
