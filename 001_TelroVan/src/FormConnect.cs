using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Security;

namespace TelroVan
{
    /// <summary>
    /// Dialog that edits one named database connection: a friendly name, the database system and
    /// its connection string. ODBC strings (Driver= or DSN=) are opened through ODBC, any other
    /// through SqlClient. The result is saved encrypted under the friendly name.
    /// </summary>
    public class FormConnect : Form
    {
        private DataSyncStore _syncStore = null;
        private bool _showNameField = false;

        public FormConnect(bool showNameField = false, string connectionName = null, DataSyncStore syncStore = null, bool viewOnly = false)
        {
            InitializeComponent();
            _syncStore = syncStore;
            _showNameField = showNameField;
            panelConnectionName.Visible = showNameField;
            if (showNameField && !string.IsNullOrEmpty(connectionName))
            {
                textBoxConnectionName.Text = connectionName;
                textBoxConnectionName.Enabled = false;
            }
            if (viewOnly)
            {
                textBoxConnectionString.ReadOnly = true;
                comboBoxSystemType.Enabled = false;
                buttonOK.Visible = false;
                buttonCancel.Text = "Close";
            }
        }

        internal string ParentText
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        internal string ConnectionName
        {
            get { return textBoxConnectionName.Text; }
        }

        /// <summary>
        /// Name of the database system as listed (SQL Server, Enzo Server, MySQL, Oracle, Teradata,
        /// ODBC); stored with the connection for display.
        /// </summary>
        internal string SystemType
        {
            get { return comboBoxSystemType.Text; }
            set { comboBoxSystemType.SelectedIndex = comboBoxSystemType.FindStringExact(value); }
        }

        internal string ConnectionString
        {
            get { return textBoxConnectionString.Text.Trim(); }
            set
            {
                textBoxConnectionString.Text = value;
                // An ODBC string without a chosen system is shown as ODBC, anything else as SQL
                // Server, so a loaded connection always has a system.
                if (comboBoxSystemType.SelectedIndex < 0 && !string.IsNullOrEmpty(value))
                    SystemType = IsOdbc(value) ? "ODBC" : "SQL Server";
            }
        }

        internal void DisableSystemType()
        {
            comboBoxSystemType.Enabled = false;
        }

        internal static bool IsOdbc(string connectionString)
        {
            string cs = connectionString.ToLower().Replace(" ", "");
            return cs.StartsWith("driver=") || cs.Contains(";driver=") || cs.StartsWith("dsn=") || cs.Contains(";dsn=");
        }

        private void ValidateInput()
        {
            if (_showNameField && textBoxConnectionName.Text.Trim().Length == 0)
                throw new Exception("Please provide a friendly name for this connection.");
            if (comboBoxSystemType.SelectedIndex < 0)
                throw new Exception("Please select the database system.");
            if (ConnectionString.Length == 0)
                throw new Exception("Please provide a connection string.");
        }

        /// <summary>
        /// Opens and closes a connection with the typed string; the driver's error (for example a
        /// refused login) is thrown as is.
        /// </summary>
        internal void TryConnect()
        {
            ValidateInput();
            using (DbConnection conn = IsOdbc(ConnectionString) ? (DbConnection)new OdbcConnection(ConnectionString) : new SqlConnection(ConnectionString))
            {
                conn.Open();
                conn.Close();
            }
        }

        internal void SaveConnection()
        {
            _syncStore.SaveConnectionString(ConnectionName, ConnectionStore);
        }

        private string ConnectionStore
        {
            get
            {
                byte[] salt = Encryption.GenerateSalt(16);
                byte[] encrypted = Encryption.Encrypt(ConnectionString, salt, null);
                var item = new Tuple<byte[], byte[], string, string>(salt, encrypted, "DB", comboBoxSystemType.Text);
                return JsonConvert.SerializeObject(item);
            }
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TryConnect();
                MessageBox.Show(this, "Connection to the database successful.", "Success", MessageBoxButtons.OK);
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

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                ValidateInput();
                // Without a name field the dialog only returns the string to its caller.
                if (_showNameField)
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
            this.panelSystemType = new Panel();
            this.comboBoxSystemType = new ComboBox();
            this.label2 = new Label();
            this.panelConnectionString = new Panel();
            this.textBoxConnectionString = new TextBox();
            this.label3 = new Label();
            this.panelBottom = new Panel();
            this.buttonConnect = new Button();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.panelConnectionName.SuspendLayout();
            this.panelSystemType.SuspendLayout();
            this.panelConnectionString.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // labelInfo
            this.labelInfo.AutoSize = true;
            this.labelInfo.Dock = DockStyle.Top;
            this.labelInfo.Padding = new Padding(8, 5, 0, 5);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Text = "Enter connection string settings below and click OK";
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
            // panelSystemType
            this.panelSystemType.Controls.Add(this.comboBoxSystemType);
            this.panelSystemType.Controls.Add(this.label2);
            this.panelSystemType.Dock = DockStyle.Top;
            this.panelSystemType.Name = "panelSystemType";
            this.panelSystemType.Size = new System.Drawing.Size(584, 36);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 12);
            this.label2.Name = "label2";
            this.label2.Text = "Database System:";
            this.comboBoxSystemType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSystemType.Items.AddRange(new object[] { "SQL Server", "Enzo Server", "MySQL", "Oracle", "Teradata", "ODBC" });
            this.comboBoxSystemType.Location = new System.Drawing.Point(131, 9);
            this.comboBoxSystemType.Name = "comboBoxSystemType";
            this.comboBoxSystemType.Size = new System.Drawing.Size(220, 21);
            this.comboBoxSystemType.TabIndex = 1;
            // panelConnectionString
            this.panelConnectionString.Controls.Add(this.textBoxConnectionString);
            this.panelConnectionString.Controls.Add(this.label3);
            this.panelConnectionString.Dock = DockStyle.Fill;
            this.panelConnectionString.Name = "panelConnectionString";
            this.panelConnectionString.Padding = new Padding(10, 24, 10, 6);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 6);
            this.label3.Name = "label3";
            this.label3.Text = "Connection String:";
            this.textBoxConnectionString.Dock = DockStyle.Fill;
            this.textBoxConnectionString.Multiline = true;
            this.textBoxConnectionString.Name = "textBoxConnectionString";
            this.textBoxConnectionString.TabIndex = 2;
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
            // FormConnect
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 300);
            this.Controls.Add(this.panelConnectionString);
            this.Controls.Add(this.panelSystemType);
            this.Controls.Add(this.panelConnectionName);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.panelBottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConnect";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Database Connection";
            this.panelConnectionName.ResumeLayout(false);
            this.panelConnectionName.PerformLayout();
            this.panelSystemType.ResumeLayout(false);
            this.panelSystemType.PerformLayout();
            this.panelConnectionString.ResumeLayout(false);
            this.panelConnectionString.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal Label labelInfo;
        private Panel panelConnectionName;
        private TextBox textBoxConnectionName;
        private Label label5;
        private Panel panelSystemType;
        private ComboBox comboBoxSystemType;
        private Label label2;
        private Panel panelConnectionString;
        private TextBox textBoxConnectionString;
        private Label label3;
        private Panel panelBottom;
        internal Button buttonConnect;
        internal Button buttonOK;
        private Button buttonCancel;
    }
}
