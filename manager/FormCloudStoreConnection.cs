using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroVan.Management;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;
using System.Threading;

namespace TelroVan
{
    /// <summary>
    /// Dialog that edits one named cloud store (drive) connection. The chosen store's control
    /// (IStoreControl) supplies the settings; the form adds the "service" the engine selects
    /// the connection type by, tests it and saves it encrypted under the friendly name.
    /// </summary>
    public class FormCloudStoreConnection : FormConnectionBase
    {
        public Dictionary<string, IStoreControl> MyControls = new Dictionary<string, IStoreControl>();

        private IStoreControl _currentControl = null;

        public FormCloudStoreConnection(string connectionName = null, DataSyncStore syncStore = null, bool viewOnly = false, string engine = "")
            : base("Drive", "Connection to the cloud store successful.")
        {
            this.Name = "FormCloudStoreConnection";
            this.Text = "Cloud Store Connection";
            this.MinimumSize = new System.Drawing.Size(600, 425);
            this.labelInfo.Text = "Configure a connection to a cloud store";
            this.label2.Text = "Cloud Store:";
            this.comboBoxService.SelectedIndexChanged += new EventHandler(this.comboBoxService_SelectedIndexChanged);
            _syncStore = syncStore;

            foreach (Type type in Management.Extensions.GetDataZenObjectsByInterface(typeof(IStoreControl)))
            {
                if (type.IsAbstract)
                    continue;
                IStoreControl newControl = (IStoreControl)Activator.CreateInstance(type);
                newControl.SyncStore = syncStore;
                MyControls.Add(newControl.InternalName, newControl);
            }

            comboBoxService.Items.Clear();
            foreach (IStoreControl item in MyControls.Values.OrderBy(p => p.ComponentName))
            {
                item.SetReadOnly(viewOnly);
                comboBoxService.Items.Add(item.ComponentName);
            }

            if (!string.IsNullOrEmpty(engine))
                comboBoxService.SelectedIndex = comboBoxService.FindString(engine);

            if (!string.IsNullOrEmpty(connectionName))
            {
                // An existing connection keeps its name and store type.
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
                throw new Exception("Please select a Cloud Store before proceeding.");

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
        /// Tests the values currently in the form through the engine; throws when the store
        /// cannot be reached or refuses the credentials.
        /// </summary>
        internal override void TryConnect()
        {
            ValidateInput();
            IDriveConnection conn = DriveManager.Get(ConnectionString, CancellationToken.None);
            conn.TryConnection();
        }
    }
}
