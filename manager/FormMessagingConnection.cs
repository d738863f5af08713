using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroVan.Controls.Connection.Messaging;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets.Messaging;

namespace TelroVan
{
    /// <summary>
    /// Dialog that edits one named messaging connection. The chosen platform's control
    /// (IMessagingControl) supplies the settings; the form adds the "service" the engine selects
    /// the connection type by, tests it and saves it encrypted under the friendly name.
    /// </summary>
    public class FormMessagingConnection : FormConnectionBase
    {
        public Dictionary<string, IMessagingControl> MyControls = new Dictionary<string, IMessagingControl>();

        private IMessagingControl _currentControl = null;

        public FormMessagingConnection(string connectionName = null, DataSyncStore syncStore = null, bool viewOnly = false, string engine = "")
            : base("Messaging", "Connection to the messaging platform successful.")
        {
            this.Name = "FormMessagingConnection";
            this.Text = "Messaging Connection";
            this.MinimumSize = new System.Drawing.Size(600, 425);
            this.labelInfo.Text = "Configure a connection to a messaging platform";
            this.label2.Text = "Messaging Platform:";
            this.comboBoxService.SelectedIndexChanged += new EventHandler(this.comboBoxService_SelectedIndexChanged);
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

        /// <summary>
        /// The control's JSON with "service" set to the control's InternalName. Setting it selects
        /// the control named by "service" and hands it the JSON.
        /// </summary>
        internal override string ConnectionString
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

        protected override void ValidateInput()
        {
            base.ValidateInput();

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

        /// <summary>
        /// Tests the values currently in the form through the engine; throws when the platform
        /// cannot be reached or refuses the credentials.
        /// </summary>
        internal override void TryConnect()
        {
            ValidateInput();
            IMessagingConnection conn = MessagingConnectionManager.Get(ConnectionString);
            conn.TryConnection();
        }
    }
}
