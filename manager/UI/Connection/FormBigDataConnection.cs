/*
 * Builds a dialog that creates one instance of each non-abstract type returned for
 * IBigDataControl, keys them by InternalName and lists them by ComponentName. Picking a service
 * docks that instance into panelControl and makes it _currentControl, which every later step
 * reads. ConnectionString joins the control's settings and the two optional throttle settings into
 * one JSON string, and its setter reverses this by selecting the service first and then loading
 * values. OK validates, encrypts that JSON with a fresh salt and saves it through the
 * DataSyncStore, while Try Connection opens a connection from the same unsaved JSON.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Security;
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync.Throttling;
using TelroVan.Management;
using TelroVan.UI.Controls.Connection.BigData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Connection
{
    /// <summary>
    /// Dialog that edits one named BigData/NoSQL connection. The chosen service's control supplies
    /// the endpoint settings, this form adds optional call and KB throttling, and the result is
    /// saved encrypted under the friendly name.
    /// </summary>
    public class FormBigDataConnection : Form
    {
        /// <summary>
        /// One instance per discovered control type, keyed by InternalName, the value read back
        /// from the JSON "service" field. The combo box shows ComponentName instead, so lookups
        /// move between the two keys with First.
        /// </summary>
        public Dictionary<string, IBigDataControl> MyControls = new Dictionary<string, IBigDataControl>();

        /// <summary>
        /// Given by the constructor and used only by SaveConnection; null unless a store was passed
        /// in.
        /// </summary>
        private DataSyncStore _syncStore = null;
        private bool _viewOnly = false;

        /// <summary>
        /// The control now shown in panelControl. It is null until a service is selected, and only
        /// comboBoxService_SelectedIndexChanged assigns it.
        /// </summary>
        private IBigDataControl _currentControl = null;

        /// <summary>
        /// Loads no service controls, so the service list stays empty.
        /// </summary>
        public FormBigDataConnection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each control type is created through its parameterless constructor. Steps run in this
        /// order: fill the list, preselect engine, lock the name and service for an existing
        /// connection, then apply view-only, so a preselected service is already docked before its
        /// panel is disabled.
        /// </summary>
        public FormBigDataConnection(string connectionName = null, DataSyncStore syncStore = null, bool viewOnly = false, string engine = "")
        {
            InitializeComponent();

            _syncStore = syncStore;

            Type interfaceType = typeof(IBigDataControl);
            Type[] controlList = TelroVan.Management.Extensions.GetDataZenObjectsByInterface(interfaceType);

            foreach (Type type in controlList)
            {
                if (type.IsAbstract)
                    continue;

                // dynamic is used to read InternalName off each instance. A duplicate InternalName
                // makes Add throw and aborts the constructor.
                dynamic newControl = Activator.CreateInstance(type);
                MyControls.Add(newControl.InternalName, newControl);
            }

            comboBoxService.Items.Clear();
            // The list shows ComponentName, and later lookups match on that text, so ComponentName
            // should be distinct across controls.
            foreach (IBigDataControl item in MyControls.Values.OrderBy(p => p.ComponentName))
            {
                // Read-only state goes to every instance, not only the one shown, so whichever one
                // is selected later, by the user or by the ConnectionString setter, is already
                // locked.
                item.SetReadOnly(viewOnly);
                comboBoxService.Items.Add(item.ComponentName);
            }

            if (string.IsNullOrEmpty(engine) == false)
            {
                try
                {
                    // FindString is a case-insensitive prefix match and returns -1 when nothing
                    // matches, which leaves no selection. A match fires
                    // comboBoxService_SelectedIndexChanged.
                    comboBoxService.SelectedIndex = comboBoxService.FindString(engine);
                }
                catch
                {

                }
            }

            if (string.IsNullOrEmpty(connectionName) == false)
            {
                textBoxConnectionName.Text = connectionName;
                // An existing connection keeps its name and service type, since it is saved under
                // that name.
                textBoxConnectionName.Enabled = false;
                panelServiceType.Enabled = false;
            }

            // Set after the constructor's own selection, and read by the limit checkbox handlers.
            // In view-only mode, a loaded throttle checks its box but leaves its fields disabled.
            _viewOnly = viewOnly;

            if (viewOnly)
            {
                buttonOK.Visible = false;
                panelServiceType.Enabled = false;
                buttonCancel.Text = "Close";
            }
        }

        /// <summary>
        /// Returns the text untrimmed. ValidateInput only checks the trimmed text for emptiness, so
        /// surrounding spaces stay in the name passed to SaveConnectionString.
        /// </summary>
        internal string ConnectionName
        {
            get
            {
                return textBoxConnectionName.Text;
            }
        }

        /// <summary>
        /// Null when the box is unchecked. Example: text " 250 ", window Minute (index 1), units 5
        /// and bursting checked give MaxRate 250, RateWindow 1, Units 5, AllowBursting true; with
        /// window Second the same inputs give AllowBursting false.
        /// </summary>
        public ThrottlingSettings ThrottlingCallsLimit
        {
            get
            {
                ThrottlingSettings throttle = null;
                if (checkBoxCallsLimit.Checked)
                {
                    throttle = new ThrottlingSettings();
                    // A blank box gives 0. Any other text must parse as a double in the current
                    // culture, or a FormatException reaches the caller.
                    throttle.MaxRate = textBoxMaxCalls.Text.Trim().Length == 0 ? 0 : double.Parse(textBoxMaxCalls.Text.Trim());
                    throttle.RateMode = RateLimitMode.CallsPerWindow;
                    // The window list order (Second, Minute, Hour, Day) is taken as the
                    // RateTimeWindow value by index, and no selection gives Second.
                    throttle.RateWindow = (RateTimeWindow)Math.Max(0, comboBoxCallsWindow.SelectedIndex);
                    throttle.Units = Convert.ToInt32(numericUpDownCallUnits.Value);
                    // Index 0 (Second) always stores bursting as off, matching the disabled
                    // checkbox.
                    throttle.AllowBursting = comboBoxCallsWindow.SelectedIndex == 0 ? false : checkBoxCallRateBursting.Checked;
                }

                return throttle;
            }
            // Order matters: checking the box first fires checkBoxCallsLimit_CheckedChanged, which
            // enables the fields unless view-only, so that when the window index is set next,
            // comboBoxCallsWindow_SelectedIndexChanged sees the limit on and can enable bursting.
            set
            {
                // Cleared first so a null value leaves the limit switched off.
                checkBoxCallsLimit.Checked = false;

                if( value != null)
                {
                    checkBoxCallsLimit.Checked = true;
                    textBoxMaxCalls.Text = value.MaxRate.ToString();
                    // RateWindow must be 0 to 3, the four list entries, or the combo box throws.
                    comboBoxCallsWindow.SelectedIndex = (int)value.RateWindow;
                    // The designer limits this box to 1 through 60, so a stored Units outside that
                    // range makes the assignment throw.
                    numericUpDownCallUnits.Value = value.Units;
                    checkBoxCallRateBursting.Checked = value.AllowBursting;
                }
            }
        }

        /// <summary>
        /// Same mapping and order rules as ThrottlingCallsLimit, read from the KB row and tagged
        /// KBPerWindow.
        /// </summary>
        public ThrottlingSettings ThrottlingKBLimit
        {
            get
            {
                ThrottlingSettings throttle = null;
                if (checkBoxKBLimit.Checked)
                {
                    throttle = new ThrottlingSettings();
                    throttle.MaxRate = textBoxMaxKB.Text.Trim().Length == 0 ? 0 : double.Parse(textBoxMaxKB.Text.Trim());
                    throttle.RateMode = RateLimitMode.KBPerWindow;
                    throttle.RateWindow = (RateTimeWindow)Math.Max(0, comboBoxKBWindow.SelectedIndex);
                    throttle.Units = Convert.ToInt32(numericUpDownKBUnits.Value);
                    throttle.AllowBursting = comboBoxKBWindow.SelectedIndex == 0 ? false : checkBoxKBRateBursting.Checked;
                }

                return throttle;
            }
            set
            {
                checkBoxKBLimit.Checked = false;

                if (value != null)
                {
                    checkBoxKBLimit.Checked = true;
                    textBoxMaxKB.Text = value.MaxRate.ToString();
                    comboBoxKBWindow.SelectedIndex = (int)value.RateWindow;
                    numericUpDownKBUnits.Value = value.Units;
                    checkBoxKBRateBursting.Checked = value.AllowBursting;
                }
            }
        }

        /// <summary>
        /// The getter's output is the shape the setter reads back, with the throttle objects stored
        /// under ThrottlingMaxCalls and ThrottlingMaxKB.
        /// </summary>
        internal string ConnectionString
        {
            get
            {
                var json = _currentControl?.ConnectionString;

                // Throttling is attached to the control's object so it is serialized in the same
                // JSON.
                json.ThrottlingMaxCalls = ThrottlingCallsLimit;
                json.ThrottlingMaxKB = ThrottlingKBLimit;

                return JsonConvert.SerializeObject(json);
            }

            set
            {
                // Without a target type Newtonsoft returns a JObject for a JSON object, so the
                // dynamic member reads below look up properties by name and give null when one is
                // absent.
                dynamic json = JsonConvert.DeserializeObject(value);
                // "service" must hold a registered InternalName. Otherwise First throws.
                string internalName = (string)json.service;
                string name = MyControls.First(p => p.Key == internalName).Value.ComponentName;
                // Setting the index runs comboBoxService_SelectedIndexChanged, which sets
                // _currentControl. The null check below depends on this step coming first.
                comboBoxService.SelectedIndex = comboBoxService.FindString(name);

                if(_currentControl != null)
                {
                    // The whole parsed object, throttle nodes included, is handed to the control.
                    _currentControl.ConnectionString = json;
                    // A missing throttle node leaves that limit as it was.
                    if(json.ThrottlingMaxCalls != null)
                        ThrottlingCallsLimit = ((JObject)json.ThrottlingMaxCalls).ToObject<ThrottlingSettings>();
                    if(json.ThrottlingMaxKB != null)
                        ThrottlingKBLimit = ((JObject)json.ThrottlingMaxKB).ToObject<ThrottlingSettings>();
                }
            }
        }

        /// <summary>
        /// Checks run in order name, service, then the control's own rules, and the first failure
        /// throws a plain Exception whose message buttonOK_Click shows. Name uniqueness is not
        /// checked here.
        /// </summary>
        private void ValidateInput()
        {
            if (textBoxConnectionName.Text.Trim().Length == 0)
                throw new Exception("Please provide a friendly name for this connection.");

            if (comboBoxService.Text.Trim().Length == 0)
                throw new Exception("Please select a BigData/NoSql Service Type before proceeding.");

            if (_currentControl != null)
                _currentControl.ValidateInput();
        }

        /// <summary>
        /// The same instance from MyControls is docked each time, so values typed into one service
        /// stay there when the user switches away and back.
        /// </summary>
        private void comboBoxService_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Any failure here is swallowed, and the throttling panel then stays as it was. It
                // is enabled only once a service control is shown.
                _currentControl = MyControls.First(p => p.Value.ComponentName == comboBoxService.Text).Value;
                panelControl.Controls.Clear();
                panelControl.Controls.Add((UserControl)_currentControl);
                panelControl.Controls[0].Dock = DockStyle.Fill;

                panelThrottling.Enabled = true;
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
                // DialogResult is set only after validation and save succeed. On an exception the
                // message is shown and the dialog stays open.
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

        /// <summary>
        /// Does nothing when no service is selected. The success box appears only if TryConnection
        /// returns without throwing; the cursor is reset in finally on every path.
        /// </summary>
        private void TryConnect()
        {
            try
            {
                if (_currentControl != null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Tests the values currently in the form, which need not be saved yet.
                    IBigDataConnection target = BigDataConnectionManager.Get(ConnectionString);

                    target.TryConnection();

                    MessageBox.Show(this, "Connection to target system successful.", "Success", MessageBoxButtons.OK);
                }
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
        /// Depends on a store having been passed to the constructor. Any exception here reaches
        /// buttonOK_Click, which keeps the dialog open.
        /// </summary>
        private void SaveConnection()
        {
            _syncStore.SaveConnectionString(ConnectionName, ConnectionStore);
        }

        /// <summary>
        /// Builds the stored value: Item1 salt, Item2 ciphertext of ConnectionString, Item3 the
        /// fixed kind "BigData", Item4 the service name as shown in the list. Because the salt is
        /// new each time, saving the same settings twice gives different ciphertext.
        /// </summary>
        private string ConnectionStore
        {
            get
            {
                string myString = ConnectionString;
                string interfaceType = "BigData";
                // A fresh 16-byte salt is made on every save and stored next to the ciphertext.
                byte[] salt = Encryption.GenerateSalt(16);
                byte[] encryptedMyString = Encryption.Encrypt(myString, salt, null);

                // Newtonsoft writes the tuple as Item1..Item4, with the byte arrays as base64. The
                // reading side has to expect this shape.
                Tuple<byte[], byte[], string, string> item = new Tuple<byte[], byte[], string, string>(salt, encryptedMyString, interfaceType, comboBoxService.Text);

                return JsonConvert.SerializeObject(item);
            }
        }

        /// <summary>
        /// In view-only mode the fields keep their disabled state even when a loaded throttle
        /// checks the box. The bursting box is updated only by the window combo handler.
        /// </summary>
        private void checkBoxCallsLimit_CheckedChanged(object sender, EventArgs e)
        {
            if (!_viewOnly)
            {
                textBoxMaxCalls.Enabled = checkBoxCallsLimit.Checked;
                comboBoxCallsWindow.Enabled = checkBoxCallsLimit.Checked;
                numericUpDownCallUnits.Enabled = checkBoxCallsLimit.Checked;
            }
        }

        private void checkBoxKBLimit_CheckedChanged(object sender, EventArgs e)
        {
            if (!_viewOnly)
            {
                textBoxMaxKB.Enabled = checkBoxKBLimit.Checked;
                comboBoxKBWindow.Enabled = checkBoxKBLimit.Checked;
                numericUpDownKBUnits.Enabled = checkBoxKBLimit.Checked;
            }
        }

        private void comboBoxCallsWindow_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Bursting is offered only when the limit is on and the window is longer than a
            // second.
            checkBoxCallRateBursting.Enabled = checkBoxCallsLimit.Checked && comboBoxCallsWindow.SelectedIndex > 0;
        }

        private void comboBoxKBWindow_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkBoxKBRateBursting.Enabled = checkBoxKBLimit.Checked && comboBoxKBWindow.SelectedIndex > 0;
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            TryConnect();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: panels dock top, bottom or fill in the order the controls are added,
        /// the throttling panel and its inputs start disabled, both unit boxes allow 1 to 60, and
        /// the warning panel starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelConnectionName = new System.Windows.Forms.Panel();
            this.textBoxConnectionName = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelServiceType = new System.Windows.Forms.Panel();
            this.comboBoxService = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelControl = new System.Windows.Forms.Panel();
            this.panelLicenseInfo1 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label26 = new System.Windows.Forms.Label();
            this.panelThrottling = new System.Windows.Forms.Panel();
            this.numericUpDownKBUnits = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCallUnits = new System.Windows.Forms.NumericUpDown();
            this.checkBoxKBRateBursting = new System.Windows.Forms.CheckBox();
            this.checkBoxCallRateBursting = new System.Windows.Forms.CheckBox();
            this.textBoxMaxKB = new System.Windows.Forms.TextBox();
            this.checkBoxKBLimit = new System.Windows.Forms.CheckBox();
            this.comboBoxKBWindow = new System.Windows.Forms.ComboBox();
            this.textBoxMaxCalls = new System.Windows.Forms.TextBox();
            this.checkBoxCallsLimit = new System.Windows.Forms.CheckBox();
            this.comboBoxCallsWindow = new System.Windows.Forms.ComboBox();
            this.panelConnectionName.SuspendLayout();
            this.panelServiceType.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelLicenseInfo1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panelThrottling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKBUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCallUnits)).BeginInit();
            this.SuspendLayout();
            // 
            // panelConnectionName
            // 
            this.panelConnectionName.BackColor = System.Drawing.Color.Bisque;
            this.panelConnectionName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelConnectionName.Controls.Add(this.textBoxConnectionName);
            this.panelConnectionName.Controls.Add(this.label10);
            this.panelConnectionName.Controls.Add(this.label5);
            this.panelConnectionName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelConnectionName.Location = new System.Drawing.Point(0, 23);
            this.panelConnectionName.Name = "panelConnectionName";
            this.panelConnectionName.Size = new System.Drawing.Size(584, 36);
            this.panelConnectionName.TabIndex = 35;
            // 
            // textBoxConnectionName
            // 
            this.textBoxConnectionName.Location = new System.Drawing.Point(131, 9);
            this.textBoxConnectionName.Name = "textBoxConnectionName";
            this.textBoxConnectionName.Size = new System.Drawing.Size(160, 20);
            this.textBoxConnectionName.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(297, 13);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(98, 12);
            this.label10.TabIndex = 17;
            this.label10.Text = "(name must be unique)";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Friendly Name:";
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelInfo.Location = new System.Drawing.Point(0, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Padding = new System.Windows.Forms.Padding(8, 5, 0, 5);
            this.labelInfo.Size = new System.Drawing.Size(350, 23);
            this.labelInfo.TabIndex = 34;
            this.labelInfo.Text = "Configure a BigData or NoSql Endpoint storing Json or XML documents";
            // 
            // panelServiceType
            // 
            this.panelServiceType.Controls.Add(this.comboBoxService);
            this.panelServiceType.Controls.Add(this.label2);
            this.panelServiceType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelServiceType.Location = new System.Drawing.Point(0, 59);
            this.panelServiceType.Name = "panelServiceType";
            this.panelServiceType.Size = new System.Drawing.Size(584, 40);
            this.panelServiceType.TabIndex = 36;
            // 
            // comboBoxService
            // 
            this.comboBoxService.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxService.FormattingEnabled = true;
            this.comboBoxService.Location = new System.Drawing.Point(132, 9);
            this.comboBoxService.Name = "comboBoxService";
            this.comboBoxService.Size = new System.Drawing.Size(160, 21);
            this.comboBoxService.TabIndex = 0;
            this.comboBoxService.SelectedIndexChanged += new System.EventHandler(this.comboBoxService_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Service Type:";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonConnect);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 419);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(584, 42);
            this.panelBottom.TabIndex = 37;
            // 
            // buttonConnect
            // 
            this.buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConnect.BackColor = System.Drawing.SystemColors.Control;
            this.buttonConnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonConnect.Image = global::TelroVan.Properties.Resources.NextFrameArrow_16x;
            this.buttonConnect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonConnect.Location = new System.Drawing.Point(12, 7);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(144, 29);
            this.buttonConnect.TabIndex = 55;
            this.buttonConnect.Text = "      Try Connection ...";
            this.buttonConnect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonConnect.UseVisualStyleBackColor = false;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(416, 7);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 29);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(497, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 29);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelControl
            // 
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl.Location = new System.Drawing.Point(0, 99);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(584, 218);
            this.panelControl.TabIndex = 38;
            // 
            // panelLicenseInfo1
            // 
            this.panelLicenseInfo1.Controls.Add(this.pictureBox2);
            this.panelLicenseInfo1.Controls.Add(this.label26);
            this.panelLicenseInfo1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelLicenseInfo1.Location = new System.Drawing.Point(0, 376);
            this.panelLicenseInfo1.Name = "panelLicenseInfo1";
            this.panelLicenseInfo1.Size = new System.Drawing.Size(584, 43);
            this.panelLicenseInfo1.TabIndex = 68;
            this.panelLicenseInfo1.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox2.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
            this.pictureBox2.Location = new System.Drawing.Point(5, 10);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(21, 24);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 50;
            this.pictureBox2.TabStop = false;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.Location = new System.Drawing.Point(30, 16);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(421, 13);
            this.label26.TabIndex = 49;
            this.label26.Text = "BigData/NoSQL endpoints are under development and may only be available as a target";
            // 
            // panelThrottling
            // 
            this.panelThrottling.Controls.Add(this.numericUpDownKBUnits);
            this.panelThrottling.Controls.Add(this.numericUpDownCallUnits);
            this.panelThrottling.Controls.Add(this.checkBoxKBRateBursting);
            this.panelThrottling.Controls.Add(this.checkBoxCallRateBursting);
            this.panelThrottling.Controls.Add(this.textBoxMaxKB);
            this.panelThrottling.Controls.Add(this.checkBoxKBLimit);
            this.panelThrottling.Controls.Add(this.comboBoxKBWindow);
            this.panelThrottling.Controls.Add(this.textBoxMaxCalls);
            this.panelThrottling.Controls.Add(this.checkBoxCallsLimit);
            this.panelThrottling.Controls.Add(this.comboBoxCallsWindow);
            this.panelThrottling.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelThrottling.Enabled = false;
            this.panelThrottling.Location = new System.Drawing.Point(0, 317);
            this.panelThrottling.Name = "panelThrottling";
            this.panelThrottling.Size = new System.Drawing.Size(584, 59);
            this.panelThrottling.TabIndex = 69;
            // 
            // numericUpDownKBUnits
            // 
            this.numericUpDownKBUnits.Enabled = false;
            this.numericUpDownKBUnits.Location = new System.Drawing.Point(226, 29);
            this.numericUpDownKBUnits.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numericUpDownKBUnits.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownKBUnits.Name = "numericUpDownKBUnits";
            this.numericUpDownKBUnits.Size = new System.Drawing.Size(69, 20);
            this.numericUpDownKBUnits.TabIndex = 7;
            this.numericUpDownKBUnits.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownCallUnits
            // 
            this.numericUpDownCallUnits.Enabled = false;
            this.numericUpDownCallUnits.Location = new System.Drawing.Point(226, 8);
            this.numericUpDownCallUnits.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numericUpDownCallUnits.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownCallUnits.Name = "numericUpDownCallUnits";
            this.numericUpDownCallUnits.Size = new System.Drawing.Size(69, 20);
            this.numericUpDownCallUnits.TabIndex = 2;
            this.numericUpDownCallUnits.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // checkBoxKBRateBursting
            // 
            this.checkBoxKBRateBursting.AutoSize = true;
            this.checkBoxKBRateBursting.Enabled = false;
            this.checkBoxKBRateBursting.Location = new System.Drawing.Point(392, 32);
            this.checkBoxKBRateBursting.Name = "checkBoxKBRateBursting";
            this.checkBoxKBRateBursting.Size = new System.Drawing.Size(91, 17);
            this.checkBoxKBRateBursting.TabIndex = 9;
            this.checkBoxKBRateBursting.Text = "Allow bursting";
            this.checkBoxKBRateBursting.UseVisualStyleBackColor = true;
            // 
            // checkBoxCallRateBursting
            // 
            this.checkBoxCallRateBursting.AutoSize = true;
            this.checkBoxCallRateBursting.Enabled = false;
            this.checkBoxCallRateBursting.Location = new System.Drawing.Point(393, 10);
            this.checkBoxCallRateBursting.Name = "checkBoxCallRateBursting";
            this.checkBoxCallRateBursting.Size = new System.Drawing.Size(91, 17);
            this.checkBoxCallRateBursting.TabIndex = 4;
            this.checkBoxCallRateBursting.Text = "Allow bursting";
            this.checkBoxCallRateBursting.UseVisualStyleBackColor = true;
            // 
            // textBoxMaxKB
            // 
            this.textBoxMaxKB.Enabled = false;
            this.textBoxMaxKB.Location = new System.Drawing.Point(122, 29);
            this.textBoxMaxKB.Name = "textBoxMaxKB";
            this.textBoxMaxKB.Size = new System.Drawing.Size(98, 20);
            this.textBoxMaxKB.TabIndex = 6;
            this.textBoxMaxKB.Tag = "READONLY";
            // 
            // checkBoxKBLimit
            // 
            this.checkBoxKBLimit.AutoSize = true;
            this.checkBoxKBLimit.Location = new System.Drawing.Point(12, 31);
            this.checkBoxKBLimit.Name = "checkBoxKBLimit";
            this.checkBoxKBLimit.Size = new System.Drawing.Size(98, 17);
            this.checkBoxKBLimit.TabIndex = 5;
            this.checkBoxKBLimit.Tag = "READONLY";
            this.checkBoxKBLimit.Text = "KB rate limiting:";
            this.checkBoxKBLimit.UseVisualStyleBackColor = true;
            this.checkBoxKBLimit.CheckedChanged += new System.EventHandler(this.checkBoxKBLimit_CheckedChanged);
            // 
            // comboBoxKBWindow
            // 
            this.comboBoxKBWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKBWindow.Enabled = false;
            this.comboBoxKBWindow.FormattingEnabled = true;
            this.comboBoxKBWindow.Items.AddRange(new object[] {
            "Second",
            "Minute",
            "Hour",
            "Day"});
            this.comboBoxKBWindow.Location = new System.Drawing.Point(299, 29);
            this.comboBoxKBWindow.Name = "comboBoxKBWindow";
            this.comboBoxKBWindow.Size = new System.Drawing.Size(87, 21);
            this.comboBoxKBWindow.TabIndex = 8;
            this.comboBoxKBWindow.Tag = "READONLY";
            this.comboBoxKBWindow.SelectedIndexChanged += new System.EventHandler(this.comboBoxKBWindow_SelectedIndexChanged);
            // 
            // textBoxMaxCalls
            // 
            this.textBoxMaxCalls.Enabled = false;
            this.textBoxMaxCalls.Location = new System.Drawing.Point(122, 8);
            this.textBoxMaxCalls.Name = "textBoxMaxCalls";
            this.textBoxMaxCalls.Size = new System.Drawing.Size(98, 20);
            this.textBoxMaxCalls.TabIndex = 1;
            this.textBoxMaxCalls.Tag = "READONLY";
            // 
            // checkBoxCallsLimit
            // 
            this.checkBoxCallsLimit.AutoSize = true;
            this.checkBoxCallsLimit.Location = new System.Drawing.Point(12, 10);
            this.checkBoxCallsLimit.Name = "checkBoxCallsLimit";
            this.checkBoxCallsLimit.Size = new System.Drawing.Size(101, 17);
            this.checkBoxCallsLimit.TabIndex = 0;
            this.checkBoxCallsLimit.Tag = "READONLY";
            this.checkBoxCallsLimit.Text = "Call rate limiting:";
            this.checkBoxCallsLimit.UseVisualStyleBackColor = true;
            this.checkBoxCallsLimit.CheckedChanged += new System.EventHandler(this.checkBoxCallsLimit_CheckedChanged);
            // 
            // comboBoxCallsWindow
            // 
            this.comboBoxCallsWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCallsWindow.Enabled = false;
            this.comboBoxCallsWindow.FormattingEnabled = true;
            this.comboBoxCallsWindow.Items.AddRange(new object[] {
            "Second",
            "Minute",
            "Hour",
            "Day"});
            this.comboBoxCallsWindow.Location = new System.Drawing.Point(299, 8);
            this.comboBoxCallsWindow.Name = "comboBoxCallsWindow";
            this.comboBoxCallsWindow.Size = new System.Drawing.Size(87, 21);
            this.comboBoxCallsWindow.TabIndex = 3;
            this.comboBoxCallsWindow.Tag = "READONLY";
            this.comboBoxCallsWindow.SelectedIndexChanged += new System.EventHandler(this.comboBoxCallsWindow_SelectedIndexChanged);
            // 
            // FormBigDataConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.panelThrottling);
            this.Controls.Add(this.panelLicenseInfo1);
            this.Controls.Add(this.panelServiceType);
            this.Controls.Add(this.panelConnectionName);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.panelBottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 425);
            this.Name = "FormBigDataConnection";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BigData/NoSQL Connection";
            this.panelConnectionName.ResumeLayout(false);
            this.panelConnectionName.PerformLayout();
            this.panelServiceType.ResumeLayout(false);
            this.panelServiceType.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelLicenseInfo1.ResumeLayout(false);
            this.panelLicenseInfo1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panelThrottling.ResumeLayout(false);
            this.panelThrottling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKBUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCallUnits)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// labelInfo, buttonOK and buttonConnect are internal, so code elsewhere in the assembly
        /// can change them; the other controls are reached only through this class.
        /// </summary>
        private System.Windows.Forms.Panel panelConnectionName;
        private System.Windows.Forms.TextBox textBoxConnectionName;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label5;
        internal System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Panel panelServiceType;
        private System.Windows.Forms.ComboBox comboBoxService;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panelBottom;
        internal System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.Panel panelLicenseInfo1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Panel panelThrottling;
        private System.Windows.Forms.NumericUpDown numericUpDownKBUnits;
        private System.Windows.Forms.NumericUpDown numericUpDownCallUnits;
        private System.Windows.Forms.CheckBox checkBoxKBRateBursting;
        private System.Windows.Forms.CheckBox checkBoxCallRateBursting;
        private System.Windows.Forms.TextBox textBoxMaxKB;
        private System.Windows.Forms.CheckBox checkBoxKBLimit;
        private System.Windows.Forms.ComboBox comboBoxKBWindow;
        private System.Windows.Forms.TextBox textBoxMaxCalls;
        private System.Windows.Forms.CheckBox checkBoxCallsLimit;
        private System.Windows.Forms.ComboBox comboBoxCallsWindow;
        internal System.Windows.Forms.Button buttonConnect;
    }
}
