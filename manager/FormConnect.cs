using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan
{
    /// <summary>
    /// Dialog that edits one named database connection: a friendly name, the database system and
    /// its connection string. ODBC strings (Driver= or DSN=) are opened through ODBC, any other
    /// through SqlClient. The result is saved encrypted under the friendly name.
    /// </summary>
    public class FormConnect : FormConnectionBase
    {
        public FormConnect(bool showNameField = false, string connectionName = null, DataSyncStore syncStore = null, bool viewOnly = false)
            : base("DB", "Connection to the database successful.")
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
                comboBoxService.Enabled = false;
                buttonOK.Visible = false;
                buttonCancel.Text = "Close";
            }
        }

        internal string ParentText
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Name of the database system as listed (SQL Server, Enzo Server, MySQL, Oracle, Teradata,
        /// ODBC); stored with the connection for display.
        /// </summary>
        internal string SystemType
        {
            get { return comboBoxService.Text; }
            set { comboBoxService.SelectedIndex = comboBoxService.FindStringExact(value); }
        }

        internal override string ConnectionString
        {
            get { return textBoxConnectionString.Text.Trim(); }
            set
            {
                textBoxConnectionString.Text = value;
                // An ODBC string without a chosen system is shown as ODBC, anything else as SQL
                // Server, so a loaded connection always has a system.
                if (comboBoxService.SelectedIndex < 0 && !string.IsNullOrEmpty(value))
                    SystemType = IsOdbc(value) ? "ODBC" : "SQL Server";
            }
        }

        internal void DisableSystemType()
        {
            comboBoxService.Enabled = false;
        }

        internal static bool IsOdbc(string connectionString)
        {
            string cs = connectionString.ToLower().Replace(" ", "");
            return cs.StartsWith("driver=") || cs.Contains(";driver=") || cs.StartsWith("dsn=") || cs.Contains(";dsn=");
        }

        protected override void ValidateInput()
        {
            base.ValidateInput();
            if (comboBoxService.SelectedIndex < 0)
                throw new Exception("Please select the database system.");
            if (ConnectionString.Length == 0)
                throw new Exception("Please provide a connection string.");
        }

        /// <summary>
        /// Opens and closes a connection with the typed string; the driver's error (for example a
        /// refused login) is thrown as is.
        /// </summary>
        internal override void TryConnect()
        {
            ValidateInput();
            using (DbConnection conn = IsOdbc(ConnectionString) ? (DbConnection)new OdbcConnection(ConnectionString) : new SqlConnection(ConnectionString))
            {
                conn.Open();
                conn.Close();
            }
        }

        private void InitializeComponent()
        {
            this.textBoxConnectionString = new TextBox();
            this.label3 = new Label();
            this.labelInfo.Text = "Enter connection string settings below and click OK";
            this.label2.Text = "Database System:";
            this.comboBoxService.Items.AddRange(new object[] { "SQL Server", "Enzo Server", "MySQL", "Oracle", "Teradata", "ODBC" });
            // panelControl holds the connection string
            this.panelControl.Controls.Add(this.textBoxConnectionString);
            this.panelControl.Controls.Add(this.label3);
            this.panelControl.Padding = new Padding(10, 24, 10, 6);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 6);
            this.label3.Name = "label3";
            this.label3.Text = "Connection String:";
            this.textBoxConnectionString.Dock = DockStyle.Fill;
            this.textBoxConnectionString.Multiline = true;
            this.textBoxConnectionString.Name = "textBoxConnectionString";
            this.textBoxConnectionString.TabIndex = 2;
            // FormConnect
            this.ClientSize = new System.Drawing.Size(584, 300);
            this.Name = "FormConnect";
            this.Text = "Database Connection";
        }

        private TextBox textBoxConnectionString;
        private Label label3;
    }
}
