using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZALBEFEN.DataSync;
using TelroVan.UI.Controls.Components;

namespace TelroVan.UI.Management.v2
{
    /// <summary>
    /// Builds an HTTP reader request from the API marketplace: hosts ucMarketPlace, gives it the
    /// agent's HTTP connections and keeps the imported custom APIs in the user's settings. On OK
    /// the chosen request settings, connection and last preview are kept for the caller.
    /// </summary>
    public class FormNewFromTemplate : Form
    {
        private ucMarketPlace ucMarketPlace1;
        private Panel panelBottom;
        private Button buttonOK;
        private Button buttonCancel;

        private DataSyncStore _syncStore = null;
        private DataZenSyncSettings _userSettings = null;
        private ucConnectionString _connection = null;
        private string _lastSelectedConnectionString = null;

        public FormNewFromTemplate(DataSyncStore syncStore)
        {
            _syncStore = syncStore;
            _userSettings = new DataZenSyncSettings();

            InitializeComponent();

            ucMarketPlace1.OnDataReady += ucMarketPlace1_OnDataReady;
            ucMarketPlace1.OnSaveSettings += ucMarketPlace1_OnSaveSettings;
            ucMarketPlace1.OnGetConnection += ucMarketPlace1_OnGetConnection;
            ucMarketPlace1.OnGetSelectedConnection += () => _connection?.ConnectionString;
            ucMarketPlace1.OnSetSelectedConnection += (connectionString) => { if (_connection != null) _connection.ConnectionString = connectionString; };
        }

        private void InitializeComponent()
        {
            this.ucMarketPlace1 = new ucMarketPlace(_syncStore, _userSettings);
            this.panelBottom = new Panel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            this.ucMarketPlace1.Dock = DockStyle.Fill;
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Size = new Size(1178, 40);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonOK.Location = new Point(1010, 8);
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "OK";
            this.buttonOK.Enabled = false;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(1091, 8);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.ucMarketPlace1);
            this.Controls.Add(this.panelBottom);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(1178, 720);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New HTTP Request from Template";
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The job key the request is meant for; handed on to the marketplace.
        /// </summary>
        public string JobKeyName
        {
            get { return ucMarketPlace1.JobKeyName; }
            set { ucMarketPlace1.JobKeyName = value; }
        }

        /// <summary>
        /// Set by the caller to preselect a connection; after OK, the connection the user chose.
        /// </summary>
        public string LastSelectedConnectionString
        {
            get { return _lastSelectedConnectionString; }
            set
            {
                _lastSelectedConnectionString = value;
                if (_connection != null) _connection.ConnectionString = value;
            }
        }

        /// <summary>
        /// The HttpReadOptions of the chosen request, as of the last OK.
        /// </summary>
        public dynamic LastSettings { get; private set; }

        public DataTable LastSourceTable { get; private set; }

        public string LastKnownResponsePayload { get; private set; }

        private void ucMarketPlace1_OnDataReady(bool ready)
        {
            buttonOK.Enabled = ready;
        }

        /// <summary>
        /// The agent's HTTP connections, narrowed to those whose URI holds the filter values.
        /// </summary>
        private object ucMarketPlace1_OnGetConnection(string[] filter)
        {
            if (_connection == null)
            {
                _connection = new ucConnectionString(_syncStore, false, ConnectionTypeFilter.HTTP);
                _connection.OnLoginTextChanged += (s, e) => ucMarketPlace1.ResetUI(true);
            }
            _connection.RefreshList(filter);
            if (!string.IsNullOrEmpty(_lastSelectedConnectionString))
                _connection.ConnectionString = _lastSelectedConnectionString;
            return _connection;
        }

        /// <summary>
        /// Keeps a custom API in the user's settings under the component's key (the api name when it
        /// has none), replacing an earlier entry of the same key.
        /// </summary>
        private bool ucMarketPlace1_OnSaveSettings(string api, UIComponent component)
        {
            string key = component?.key ?? api;
            if (_userSettings.Settings.CustomAPIs == null)
                _userSettings.Settings.CustomAPIs = new List<KeyValuePair<string, string>>();
            _userSettings.Settings.CustomAPIs.RemoveAll(p => p.Key == key);
            _userSettings.Settings.CustomAPIs.Add(new KeyValuePair<string, string>(key, JsonConvert.SerializeObject(component)));
            _userSettings.Save();
            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                var errors = ucMarketPlace1.ValidateParameters(true);
                if (errors != null && errors.Length > 0) throw new Exception(string.Join(Environment.NewLine, errors));

                LastSettings = ucMarketPlace1.Settings;
                LastSelectedConnectionString = ucMarketPlace1.ConnectionString;
                LastSourceTable = ucMarketPlace1.DataSource;
                LastKnownResponsePayload = ucMarketPlace1.LastResultPayload;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }
    }
}
