/*
 * Lets the user set up an Azure blob container store: a masked connection string and a container
 * name picked from a combo box. The ConnectionString property turns those two fields into a JSON
 * string and reads them back, and the same JSON is passed to the Azure connection classes when
 * listing containers for the drop-down or creating the named container. Every Azure call runs on
 * the UI thread under a wait cursor, and errors are shown in message boxes instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;
using TelroVan.Management;
using Newtonsoft.Json;

namespace TelroVan.Stores.Controls
{
    public partial class ucAzContainerStore : UserControl, IStoreControl
    {
        #region Static Members
        public const String _INTERNAL_NAME_ = "azcontainer";
        public const String _FRIENDLY_NAME_ = "Azure Blob Container";
        #endregion

        #region Constructors
        public ucAzContainerStore()
        {
            InitializeComponent();
            // The designer creates the options panel hidden, so it must be shown here or the
            // control appears empty.
            panelAzureBlobContainerOptions.Visible = true;
        }
        #endregion

        #region IStoreControl
        public string ComponentName
        {
            get => _FRIENDLY_NAME_;
        }

        public string InternalName
        {
            get => _INTERNAL_NAME_;
        }

        public DataSyncStore SyncStore { get; set; }

        public string ConnectionString
        {
            // Both description and container take the combo text, and the internal name fills both
            // typeName and service. For example, the container "logs" gives
            // {"typeName":"azcontainer","service":"azcontainer","typeUI":"Azure Blob
            // Container","description":"logs","container":"logs","connectionString":"..."}.
            get
            {
                // Build connection string
                var connectionObject = new
                {
                    typeName = InternalName,
                    service = InternalName,
                    typeUI = ComponentName,
                    description = comboBoxContainer.Text,
                    container = comboBoxContainer.Text,
                    connectionString = textBoxAzureContainerCS.Text
                };

                string connStr = JsonConvert.SerializeObject(connectionObject);
                return connStr;
            }

            set
            {
                // Parse the existing value into properties
                dynamic obj = JsonConvert.DeserializeObject(value);
                // Only container and connectionString are read back; the other keys are ignored.
                // If either key is missing, the dynamic value is null and the ToString call
                // throws.
                comboBoxContainer.Text = obj.container.ToString();
                textBoxAzureContainerCS.Text = obj.connectionString.ToString();
            }
        }

        public void SetReadOnly(Boolean readOnly)
        {
            this.Controls.SetEnabled(readOnly, false);
        }

        /// <summary>
        /// Only the connection string is checked here; an empty container name passes.
        /// </summary>
        public void ValidateInput()
        {
            // Check that connection string was entered
            if (textBoxAzureContainerCS.Text.Trim().Length == 0)
                throw new Exception($"Please provide an Azure Storage connection string.");
        }
        #endregion

        #region Events
        private void textBoxAzureContainerCS_TextChanged(object sender, EventArgs e)
        {
            // Errors are swallowed so that a half-typed connection string never interrupts typing.
            try
            {
                // Reset UI
                labelInfo.Text = "";

                // Validate input
                String cs = textBoxAzureContainerCS.Text;
                // For "DefaultEndpointsProtocol=https;AccountName=abc;AccountKey=xyz", splitting
                // on ';' yields "AccountName=abc", which matches case-insensitively. Split('=')[1]
                // then gives "abc", and the loop stops at the first match.
                if (cs.Trim().Length > 0)
                {
                    // Get items
                    String[] csItems = cs.Split(';');
                    foreach (var item in csItems)
                    {
                        if (item.ToLower().Contains("accountname="))
                        {
                            String accountName = item.Split('=')[1];
                            labelInfo.Text = accountName;
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        private void buttonShowHide_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // A PasswordChar of '\0' shows the plain text, so each click toggles between
                // masked and visible.
                if (textBoxAzureContainerCS.PasswordChar == '*')
                    textBoxAzureContainerCS.PasswordChar = '\0';
                else
                    textBoxAzureContainerCS.PasswordChar = '*';
            }
            catch { }
        }

        private void comboBoxContainer_DropDown(object sender, EventArgs e)
        {
            try
            {
                // Cleanup UI
                comboBoxContainer.Items.Clear();
                // The list is cleared first, so a failed lookup leaves the drop-down empty rather
                // than showing containers from an earlier connection string.
                Cursor.Current = Cursors.WaitCursor;

                // Get items from Azure
                ConnectionAzContainer conn = new ConnectionAzContainer(this.ConnectionString, System.Threading.CancellationToken.None);
                // The connection is built from the serialized ConnectionString, so it always uses
                // what is currently in the text box.
                List<String> lItems = conn.ListContainers();

                // Update UI
                comboBoxContainer.Items.AddRange(lItems.ToArray());
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void linkLabelCreateIfNeeded_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Check that all necessary values are provided
                if (textBoxAzureContainerCS.Text.Trim().Length == 0) throw new Exception("Please enter an Azure Storage Connection String before proceeding.");
                // Both the connection string and the container name are required before any call
                // to Azure is made.
                if (comboBoxContainer.Text.Trim().Length == 0) throw new Exception("Please enter the name of an Azure Container to create.");

                // Create container
                Cursor.Current = Cursors.WaitCursor;
                // Check if path exists
                IDriveConnection conn = DriveManager.Get(this.ConnectionString, System.Threading.CancellationToken.None);
                // Checking for the container first lets the user be told whether it was created or
                // already existed.
                if (!conn.ContainerExists(comboBoxContainer.Text))
                {
                    conn.CreateContainerIfNotExists(comboBoxContainer.Text);

                    // Show confirmation to user
                    MessageBox.Show(this, "The Azure Container was successfully created", "Information", MessageBoxButtons.OK);
                }
                else
                {
                    // Already exists, no need to create again
                    MessageBox.Show(this, "The Azure Container already exists", "Information", MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                // The cursor is reset in finally so that it is restored after both success and an
                // error message.
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion
    }
}
