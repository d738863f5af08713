using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroVan.Controls.Connection.Messaging;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Security;
using ZALBEFEN.DataSync.Targets.Messaging;

namespace TelroVan
{
    /// <summary>
    /// Dialog that edits one named messaging connection. The chosen platform's control
    /// (IMessagingControl) supplies the settings; the form adds the "service" the engine selects
    /// the connection type by, tests it and saves it encrypted under the friendly name.
    /// </summary>
    public class FormMessagingConnection : Form
    {
        public Dictionary<string, IMessagingControl> MyControls = new Dictionary<string, IMessagingControl>();

        private DataSyncStore _syncStore = null;
        private IMessagingControl _currentControl = null;

        public FormMessagingConnection(string connectionName = null, DataSyncStore syncStore = null, bool viewOnly = false, string engine = "")
        {
            InitializeComponent();

            _syncStore = syncStore;

            foreach (Type type in Management.Extensions.GetDataZenObjectsByInterface(typeof(IMessagingControl)))
            {
                if (type.IsAbstract)
                    continue;
                IMessagingControl newControl = (IMessagingControl)Activator.CreateInstance(type);
                MyControls.Add(newControl.InternalName, newControl);
            }

            comboBoxService.Items.Clear();
            foreach (IMessagingControl item in MyControls.Values.OrderBy(p => p.ComponentName))
            {
                item.SetReadOnly(viewOnly);
                comboBoxService.Items.Add(item.ComponentName);
            }

            if (!string.IsNullOrEmpty(engine))
                comboBoxService.SelectedIndex = comboBoxService.FindString(engine);

            if (!string.IsNullOrEmpty(connectionName))
            {
                // An existing connection keeps its name and platform.
                textBoxConnectionName.Text = connectionName;
                textBoxConnectionName.Enabled = false;
                panelServiceType.Enabled = false;
            }

            if (viewOnly)
            {
                buttonOK.Visible = false;
                panelServiceType.Enabled = false;
                buttonCancel.Text = "Close";
            }
        }

        internal string ConnectionName
        {
            get { return textBoxConnectionName.Text; }
        }

        /// <summary>
        /// The control's JSON with "service" set to the control's InternalName. Setting it selects
        /// the control named by "service" and hands it the JSON.
        /// </summary>
        internal string ConnectionString
        {
            get
            {
                if (_currentControl == null)
                    return null;
                JObject json = JObject.Parse(_currentControl.ConnectionString);
                json["service"] = _currentControl.InternalName;
                return json.ToString(Formatting.None);
            }
            set
            {
                dynamic json = JsonConvert.DeserializeObject(value);
                string internalName = (string)json.service;
                string name = MyControls.First(p => p.Key == internalName).Value.ComponentName;
                comboBoxService.SelectedIndex = comboBoxService.FindStringExact(name);
                if (_currentControl != null)
                    _currentControl.ConnectionString = value;
            }
        }

        private void ValidateInput()
        {
            if (textBoxConnectionName.Text.Trim().Length == 0)
                throw new Exception("Please provide a friendly name for this connection.");

            if (_currentControl == null)
                throw new Exception("Please select a Messaging Platform before proceeding.");

            _currentControl.ValidateInput();
        }

        private void comboBoxService_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                _currentControl = MyControls.First(p => p.Value.ComponentName == comboBoxService.Text).Value;
                panelControl.Controls.Clear();
                panelControl.Controls.Add((UserControl)_currentControl);
                panelControl.Controls[0].Dock = DockStyle.Fill;
            }
            catch
            {
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                ValidateInput();
                SaveConnection();
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TryConnect();
                MessageBox.Show(this, "Connection to the messaging platform successful.", "Success", MessageBoxButtons.OK);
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

        /// <summary>
        /// Tests the values currently in the form through the engine; throws when the platform
        /// cannot be reached or refuses the credentials.
        /// </summary>
        internal void TryConnect()
        {
            ValidateInput();
            IMessagingConnection conn = MessagingConnectionManager.Get(ConnectionString);
            conn.TryConnection();
        }

        internal void SaveConnection()
        {
            _syncStore.SaveConnectionString(ConnectionName, ConnectionStore);
        }

        /// <summary>
        /// Salt, encrypted connection string, connection type and platform name, as the agent
        /// stores them.
        /// </summary>
        private string ConnectionStore
        {
            get
            {
                byte[] salt = Encryption.GenerateSalt(16);
                byte[] encrypted = Encryption.Encrypt(ConnectionString, salt, null);
                var item = new Tuple<byte[], byte[], string, string>(salt, encrypted, "Messaging", comboBoxService.Text);
                return JsonConvert.SerializeObject(item);
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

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
            this.labelInfo.Text = "Configure a connection to a messaging platform";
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
            this.label2.Text = "Messaging Platform:";
            this.comboBoxService.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxService.Location = new System.Drawing.Point(131, 9);
            this.comboBoxService.Name = "comboBoxService";
            this.comboBoxService.Size = new System.Drawing.Size(220, 21);
            this.comboBoxService.TabIndex = 1;
            this.comboBoxService.SelectedIndexChanged += new EventHandler(this.comboBoxService_SelectedIndexChanged);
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
            // FormMessagingConnection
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
            this.MinimumSize = new System.Drawing.Size(600, 425);
            this.Name = "FormMessagingConnection";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Messaging Connection";
            this.panelConnectionName.ResumeLayout(false);
            this.panelConnectionName.PerformLayout();
            this.panelServiceType.ResumeLayout(false);
            this.panelServiceType.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal Label labelInfo;
        private Panel panelConnectionName;
        private TextBox textBoxConnectionName;
        private Label label5;
        private Panel panelServiceType;
        private ComboBox comboBoxService;
        private Label label2;
        private Panel panelControl;
        private Panel panelBottom;
        internal Button buttonConnect;
        internal Button buttonOK;
        private Button buttonCancel;
    }
}
