using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Security;

namespace TelroVan
{
    /// <summary>
    /// Layout and save code shared by the connection dialogs (FormConnect, FormCloudStoreConnection,
    /// FormMessagingConnection): a friendly name, the system or service list, a settings panel that
    /// fills the rest, and Test/OK/Cancel. The connection is saved encrypted under the friendly name.
    /// </summary>
    public abstract class FormConnectionBase : Form
    {
        /// <summary>
        /// SaveConnection dereferences this, so it must be set before OK is pressed while the name
        /// field is shown.
        /// </summary>
        protected DataSyncStore _syncStore = null;
        protected bool _showNameField = true;
        private readonly string _connectionType;
        private readonly string _successMessage;

        /// <param name="connectionType">Connection type saved with the connection (DB, Drive, Messaging).</param>
        /// <param name="successMessage">Shown when Test Connection succeeds.</param>
        protected FormConnectionBase(string connectionType, string successMessage)
        {
            InitializeComponent();
            _connectionType = connectionType;
            _successMessage = successMessage;
        }

        internal string ConnectionName
        {
            get { return textBoxConnectionName.Text; }
        }

        /// <summary>
        /// This string is what gets encrypted on save and what TryConnect is expected to test.
        /// </summary>
        internal abstract string ConnectionString { get; set; }

        /// <summary>
        /// Tests the values currently in the form; throws when the connection fails.
        /// </summary>
        internal abstract void TryConnect();

        protected virtual void ValidateInput()
        {
            // Enforced only when the name field is shown. A name of only spaces fails.
            if (_showNameField && textBoxConnectionName.Text.Trim().Length == 0)
                throw new Exception("Please provide a friendly name for this connection.");
        }

        internal void SaveConnection()
        {
            // ConnectionStore is rebuilt on every read, so each save gets a fresh salt.
            _syncStore.SaveConnectionString(ConnectionName, ConnectionStore);
        }

        /// <summary>
        /// Salt, encrypted connection string, connection type and system or service name, as the
        /// agent stores them.
        /// </summary>
        private string ConnectionStore
        {
            get
            {
                // A new 16-byte salt on every read, so two saves of the same string give different
                // bytes. The salt is stored beside the ciphertext.
                byte[] salt = Encryption.GenerateSalt(16);
                byte[] encrypted = Encryption.Encrypt(ConnectionString, salt, null);
                var item = new Tuple<byte[], byte[], string, string>(salt, encrypted, _connectionType, comboBoxService.Text);
                // A Tuple serializes with keys Item1 to Item4, in the order salt, ciphertext,
                // type, service.
                return JsonConvert.SerializeObject(item);
            }
        }

        protected void buttonConnect_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TryConnect();
                MessageBox.Show(this, _successMessage, "Success", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        protected void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                ValidateInput();
                // Without a name field the dialog only returns the string to its caller.
                if (_showNameField)
                    SaveConnection();
                // Set only after validation and the save succeed, so any failure keeps the dialog
                // open.
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        protected void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Fill panel is added first and the bottom panel last, because docking lays out the
        /// last-added control first. Reordering these adds changes which panel gets the space.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.panelConnectionName = new Panel();
            this.textBoxConnectionName = new TextBox();
            this.label5 = new Label();
            this.panelServiceType = new Panel();
            this.comboBoxService = new ComboBox();
            this.label2 = new Label();
            this.panelControl = new Panel();
            this.panelBottom = new Panel();
            this.buttonConnect = new Button();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.panelConnectionName.SuspendLayout();
            this.panelServiceType.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // labelInfo
            this.labelInfo.AutoSize = true;
            this.labelInfo.Dock = DockStyle.Top;
            this.labelInfo.Padding = new Padding(8, 5, 0, 5);
            this.labelInfo.Name = "labelInfo";
            // panelConnectionName
            this.panelConnectionName.Controls.Add(this.textBoxConnectionName);
            this.panelConnectionName.Controls.Add(this.label5);
            this.panelConnectionName.Dock = DockStyle.Top;
            this.panelConnectionName.Name = "panelConnectionName";
            this.panelConnectionName.Size = new System.Drawing.Size(584, 36);
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 12);
            this.label5.Name = "label5";
            this.label5.Text = "Friendly Name:";
            this.textBoxConnectionName.Location = new System.Drawing.Point(131, 9);
            this.textBoxConnectionName.Name = "textBoxConnectionName";
            this.textBoxConnectionName.Size = new System.Drawing.Size(160, 20);
            this.textBoxConnectionName.TabIndex = 0;
            // panelServiceType
            this.panelServiceType.Controls.Add(this.comboBoxService);
            this.panelServiceType.Controls.Add(this.label2);
            this.panelServiceType.Dock = DockStyle.Top;
            this.panelServiceType.Name = "panelServiceType";
            this.panelServiceType.Size = new System.Drawing.Size(584, 36);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 12);
            this.label2.Name = "label2";
            this.comboBoxService.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxService.Location = new System.Drawing.Point(131, 9);
            this.comboBoxService.Name = "comboBoxService";
            this.comboBoxService.Size = new System.Drawing.Size(220, 21);
            this.comboBoxService.TabIndex = 1;
            // panelControl
            this.panelControl.Dock = DockStyle.Fill;
            this.panelControl.Name = "panelControl";
            // panelBottom
            this.panelBottom.Controls.Add(this.buttonConnect);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(584, 42);
            this.buttonConnect.Location = new System.Drawing.Point(12, 7);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(110, 29);
            this.buttonConnect.Text = "Test Connection";
            this.buttonConnect.Click += new EventHandler(this.buttonConnect_Click);
            this.buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonOK.Location = new System.Drawing.Point(416, 7);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 29);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(497, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 29);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // FormConnectionBase
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.panelServiceType);
            this.Controls.Add(this.panelConnectionName);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.panelBottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.panelConnectionName.ResumeLayout(false);
            this.panelConnectionName.PerformLayout();
            this.panelServiceType.ResumeLayout(false);
            this.panelServiceType.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal Label labelInfo;
        protected Panel panelConnectionName;
        protected TextBox textBoxConnectionName;
        protected Label label5;
        protected Panel panelServiceType;
        protected ComboBox comboBoxService;
        protected Label label2;
        protected Panel panelControl;
        protected Panel panelBottom;
        internal Button buttonConnect;
        internal Button buttonOK;
        protected Button buttonCancel;
    }
}
