/*
 * Shows and edits the settings of a Google Drive store and turns them into and out of a JSON
 * connection string. Reading ConnectionString builds the nested HTTP connection from the URI box,
 * the token box, the throttling fields and the shared OAuthSettings object. Writing
 * ConnectionString reverses this by passing the httpConnection part to the HttpConnectionString
 * setter, which fills the boxes back in. OAuthSettings is written by that setter and by the OAuth
 * wizard link, and is read when the connection is built. Each limit check box enables its own
 * fields when it is ticked. ValidateInput checks the URI and both token boxes before the settings
 * are used.
 */
using TelroVan.Management;
using TelroVan.Stores.Controls;
using ZALBEFEN.DataSync.Http;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZALBEFEN.DataSync;
using TelroVan.UI.Management;
using ZALBEFEN.DataSync.Http.OAuth;


namespace TelroVan.UI.Controls.Connection.Stores
{
    /// <summary>
    /// Settings panel for a Google Drive store. It round-trips the endpoint, OAuth tokens,
    /// shared-drive option and throttling limits through a JSON connection string.
    /// </summary>
    public class ucGoogleDriveStore : UserControl, IStoreControl
    {        

        public const string _INTERNAL_NAME_ = "googledrive";
        public const string _FRIENDLY_NAME_ = "Google Drive";

        /// <summary>
        /// These are the IStoreControl names: the display name and the internal key, taken from the
        /// two constants.
        /// </summary>
        public string ComponentName
        { get { return _FRIENDLY_NAME_; } }
        public string InternalName
        { get { return _INTERNAL_NAME_; } }

        #region Read/Write Properties
        private DataSyncStore _syncStore { get; set; }
        public DataSyncStore SyncStore
        {
            get { return _syncStore;  }
            set { _syncStore = value; }
        }
        #endregion
        private CheckBox checkBoxSharedDrives;
        private Label label3;
        private Panel panelThrottling;
        private NumericUpDown numericUpDownKBUnits;
        private NumericUpDown numericUpDownCallUnits;
        private CheckBox checkBoxKBRateBursting;
        private CheckBox checkBoxCallRateBursting;
        private TextBox textBoxMaxKB;
        private CheckBox checkBoxKBLimit;
        private ComboBox comboBoxKBWindow;
        private TextBox textBoxMaxCalls;
        private CheckBox checkBoxCallsLimit;
        private ComboBox comboBoxCallsWindow;
        private LinkLabel linkLabelOAuthToken;
        private Label label1;
        private Button buttonShowHide1;
        private TextBox textBoxToken;
        private TextBox textBoxRefreshToken;
        private Button buttonShowHide2;
        private Label label2;
        private TextBox textBoxURI;
        private System.ComponentModel.IContainer components = null;
        public ucGoogleDriveStore()
        {
            InitializeComponent();            
        }
        
        /// <summary>
        /// This is shared state. The HttpConnectionString setter replaces it, the wizard replaces
        /// it after an OK result, and the getter passes it on as the oAuth argument, so the built
        /// connection carries whatever was set last.
        /// </summary>
        internal OAuthSettings OAuthSettings { get; set; }
        internal object HttpConnectionString
        {
            get
            {
                // Empty max-rate text becomes 0, and "100" becomes 100.0; text that is not a
                // number makes double.Parse throw. A window combo with no selection (-1) is sent
                // as index 0. Bursting is sent only when the window is not index 0: with "Minute"
                // and the box ticked it is true, and with "Second" it is false whatever the box
                // shows.
                object _json = HttpConnection.BuildConnection(
                    "", 
                    "HTTP", "Bearer", "", textBoxToken.Text, textBoxURI.Text, 
                    false, false, checkBoxCallsLimit.Checked,
                    textBoxMaxCalls.Text.Trim().Length == 0 ? 0 : double.Parse(textBoxMaxCalls.Text.Trim()),
                    Math.Max(0, comboBoxCallsWindow.SelectedIndex), Convert.ToInt32(numericUpDownCallUnits.Value), comboBoxCallsWindow.SelectedIndex != 0 && checkBoxCallRateBursting.Checked,
                    checkBoxKBLimit.Checked,
                    textBoxMaxKB.Text.Trim().Length == 0 ? 0 : double.Parse(textBoxMaxKB.Text.Trim()),
                    Math.Max(0, comboBoxKBWindow.SelectedIndex), Convert.ToInt32(numericUpDownKBUnits.Value), comboBoxKBWindow.SelectedIndex != 0 && checkBoxKBRateBursting.Checked,
                    false, 
                    oAuth: this.OAuthSettings);

                return _json;
            }
            set
            {
                // The value arrives as a parsed JSON token from the ConnectionString setter. It is
                // turned back into JSON text because HttpConnection is built from a string.
                HttpConnection _conn = new HttpConnection(JsonConvert.SerializeObject(value));
                // The token box is what the getter passes as the secret, so a saved token returns
                // to the same box.
                textBoxToken.Text = _conn.Secret;

                // Without OAuth settings the refresh token box keeps whatever text it already had.
                if (_conn.OAuthSettings != null)
                    textBoxRefreshToken.Text = _conn.OAuthSettings.RefreshToken;

                // This is assigned even when null, so loading a connection without OAuth drops any
                // settings that were held before.
                this.OAuthSettings = _conn.OAuthSettings;


                //Throttling
                if (_conn.ThrottlingCallsLimit != null)
                {
                    // Setting Checked raises CheckedChanged, which enables the limit fields before
                    // they are filled.
                    checkBoxCallsLimit.Checked = true;
                    // ToString here and double.Parse in the getter both use the current culture,
                    // so a rate written and read on the same machine comes back unchanged.
                    textBoxMaxCalls.Text = _conn.ThrottlingCallsLimit.MaxRate.ToString();
                    // The stored window value is used directly as the combo index, so it must fall
                    // within the four items.
                    comboBoxCallsWindow.SelectedIndex = (int)_conn.ThrottlingCallsLimit.RateWindow;
                    checkBoxCallRateBursting.Checked = _conn.ThrottlingCallsLimit.AllowBursting;
                    // NumericUpDown throws when Value is outside 1..60, so a stored Units value
                    // outside that range fails the load.
                    numericUpDownCallUnits.Value = _conn.ThrottlingCallsLimit.Units;                    
                }
                // The KB block follows the same rules as the calls block: the window must be an
                // index from 0 to 3, and Units must lie between 1 and 60.
                if (_conn.ThrottlingKBLimit != null)
                {
                    checkBoxKBLimit.Checked = true;
                    textBoxMaxKB.Text = _conn.ThrottlingKBLimit.MaxRate.ToString();
                    comboBoxKBWindow.SelectedIndex = (int)_conn.ThrottlingKBLimit.RateWindow;
                    checkBoxKBRateBursting.Checked = _conn.ThrottlingKBLimit.AllowBursting;
                    numericUpDownKBUnits.Value = _conn.ThrottlingKBLimit.Units;
                }
            }
        }        

        #region Interface Implementation
        /// <summary>
        /// name holds the internal name, and both friendlyName and storeType hold the friendly
        /// name.
        /// </summary>
        public String ConnectionString
        {
            get
            {
                {
                    // HttpConnectionString is evaluated inside this call, so a parse failure in
                    // the max-rate boxes is thrown from this getter.
                    return JsonConvert.SerializeObject
                    (new
                    {
                        name = _INTERNAL_NAME_,
                        friendlyName = _FRIENDLY_NAME_,
                        storeType = _FRIENDLY_NAME_,
                        httpConnection = this.HttpConnectionString,
                        includeSharedFolders = checkBoxSharedDrives.Checked
                    });
                }

            }
            // includeSharedFolders is read before httpConnection. A missing flag therefore throws
            // before any token or throttling field has changed.
            set
            {
                {
                    // includeSharedFolders must be present. The cast to bool throws when the key
                    // is missing.
                    dynamic json = JsonConvert.DeserializeObject(value);

                    // GroupFolders
                    checkBoxSharedDrives.Checked = (bool)json.includeSharedFolders; 

                    //HTTP Connection
                    this.HttpConnectionString = json.httpConnection;
                }
            }
        }

        /// <summary>
        /// Enable or disable fields on the control
        /// </summary>
        /// <param name="readOnly"></param>
        public void SetReadOnly(bool readOnly)
        {
            // Enable controls which are not read-only and not tagged as READONLY
            this.Controls.SetEnabled(readOnly, false);
        }
     
        /// <summary>
        /// Throws with a user-facing message on the first missing field. Whitespace-only text
        /// counts as empty.
        /// </summary>
        public void ValidateInput()
        {
            // Endpoint
            if (textBoxURI.Text.Trim().Length == 0)
                throw (new Exception("Please enter an endpoint URI for the Google Drive service."));

            // Token
            if (textBoxToken.Text.Trim().Length == 0)
                throw (new Exception("Please enter or generate an OAuth 2.0 Token."));
            // The checks run in the order URI, token, refresh token. When the URI and the token
            // are both blank, only the URI message is shown.
            if (textBoxRefreshToken.Text.Trim().Length == 0)
                throw (new Exception("Please enter or generate an OAuth 2.0 Refresh Token."));

        }
        #endregion

        /// <summary>
        /// This handler runs when the user clicks the box and also when the HttpConnectionString
        /// setter sets Checked, so a loaded limit can be edited at once. It does not change the
        /// bursting box.
        /// </summary>
        private void checkBoxCallsLimit_CheckedChanged(object sender, EventArgs e)
        {
            textBoxMaxCalls.Enabled = checkBoxCallsLimit.Checked;
            comboBoxCallsWindow.Enabled = checkBoxCallsLimit.Checked;
            numericUpDownCallUnits.Enabled = checkBoxCallsLimit.Checked;
        }
        /// <summary>
        /// This mirrors the calls handler for the KB fields and also runs when a KB limit is
        /// loaded.
        /// </summary>
        private void checkBoxKBLimit_CheckedChanged(object sender, EventArgs e)
        {
            textBoxMaxKB.Enabled = checkBoxKBLimit.Checked;
            comboBoxKBWindow.Enabled = checkBoxKBLimit.Checked;
            numericUpDownKBUnits.Enabled = checkBoxKBLimit.Checked;
        }
       
        /// <summary>
        /// Any PasswordChar other than '*' counts as visible, so the next click sets it back to
        /// '*'.
        /// </summary>
        private void buttonShowHide1_Click(object sender, EventArgs e)
        {
            try
            {
                // A PasswordChar of '\0' shows the text in plain form, and '*' masks it again.
                if (this.textBoxToken.PasswordChar == '*')
                    this.textBoxToken.PasswordChar = '\0';
                else
                    this.textBoxToken.PasswordChar = '*';
            }
            catch { }
        }
        /// <summary>
        /// This handler does the same toggle for the refresh token box.
        /// </summary>
        private void buttonShowHide2_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.textBoxRefreshToken.PasswordChar == '*')
                    this.textBoxRefreshToken.PasswordChar = '\0';
                else
                    this.textBoxRefreshToken.PasswordChar = '*';
            }
            catch { }
        }

        private void linkLabelOAuthToken_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The wizard is set up for the "google" provider. When settings already exist they
                // are handed in below, so the dialog starts from them.
                TelroVan.UI.Connection.IFormOAuth _oauth = new FormOAuthWizard(false);
                _oauth.SetOAuthSettings("google", true);
                _oauth.SkipFirstStep();

                // For a new Store, or changing site, set this to null
                if (OAuthSettings != null)
                    _oauth.OAuthSettings = this.OAuthSettings;

                // The dialog is modal and owned by this control. The check below reads the
                // wizard's DialogResult property, not the returned value.
                var result = _oauth.ShowDialog(this);
                // The wizard's settings are kept only when it closes with OK and returns settings.
                if (_oauth.DialogResult == DialogResult.OK && _oauth.OAuthSettings != null)
                {
                    this.OAuthSettings = _oauth.OAuthSettings;
                    // If BearerToken is null, token?.ToString() gives null, and null > 0 is false.
                    // In that case the boxes are left alone even though OAuthSettings has been
                    // replaced.
                    var token = _oauth.OAuthSettings.BearerToken;
                    // OAuthSettings is already replaced at this point, but the token boxes change
                    // only when the new bearer token is non-blank.
                    if (token?.ToString().Trim().Length > 0)
                    {
                        this.textBoxToken.Text = this.OAuthSettings.BearerToken;
                        // The refresh box is cleared first, so a refresh token from earlier
                        // settings does not stay next to a new bearer token that came without one.
                        this.textBoxRefreshToken.Text = "";

                        // When the wizard returns no refresh token, the box stays empty after the
                        // clear above. ValidateInput will then reject it until one is entered.
                        if (!String.IsNullOrEmpty(this.OAuthSettings.RefreshToken))
                        {
                            this.textBoxRefreshToken.Text = this.OAuthSettings.RefreshToken;
                        }
                    }
                }
            }
            catch { }
        }

        private void ucGoogleDriveStore_Load(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. The throttling fields start disabled to match their
        /// unticked boxes. The unit spinners allow 1 to 60 and start at 1. Both window combos list
        /// Second, Minute, Hour and Day in that order, which gives indexes 0 to 3 for
        /// HttpConnectionString. Both token boxes start masked with '*'. Most input controls carry
        /// the READONLY tag that SetReadOnly looks for.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxSharedDrives = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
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
            this.linkLabelOAuthToken = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonShowHide1 = new System.Windows.Forms.Button();
            this.textBoxToken = new System.Windows.Forms.TextBox();
            this.textBoxRefreshToken = new System.Windows.Forms.TextBox();
            this.buttonShowHide2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxURI = new System.Windows.Forms.TextBox();
            this.panelThrottling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKBUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCallUnits)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxSharedDrives
            // 
            this.checkBoxSharedDrives.AutoSize = true;
            this.checkBoxSharedDrives.Location = new System.Drawing.Point(21, 102);
            this.checkBoxSharedDrives.Name = "checkBoxSharedDrives";
            this.checkBoxSharedDrives.Size = new System.Drawing.Size(178, 17);
            this.checkBoxSharedDrives.TabIndex = 51;
            this.checkBoxSharedDrives.Tag = "READONLY";
            this.checkBoxSharedDrives.Text = "Enable access to Shared Drives";
            this.checkBoxSharedDrives.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 52;
            this.label3.Text = "Token:";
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
            this.panelThrottling.Location = new System.Drawing.Point(0, 126);
            this.panelThrottling.Name = "panelThrottling";
            this.panelThrottling.Size = new System.Drawing.Size(397, 59);
            this.panelThrottling.TabIndex = 53;
            // 
            // numericUpDownKBUnits
            // 
            this.numericUpDownKBUnits.Enabled = false;
            this.numericUpDownKBUnits.Location = new System.Drawing.Point(195, 29);
            this.numericUpDownKBUnits.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDownKBUnits.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownKBUnits.Name = "numericUpDownKBUnits";
            this.numericUpDownKBUnits.Size = new System.Drawing.Size(57, 20);
            this.numericUpDownKBUnits.TabIndex = 7;
            this.numericUpDownKBUnits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownCallUnits
            // 
            this.numericUpDownCallUnits.Enabled = false;
            this.numericUpDownCallUnits.Location = new System.Drawing.Point(195, 8);
            this.numericUpDownCallUnits.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDownCallUnits.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownCallUnits.Name = "numericUpDownCallUnits";
            this.numericUpDownCallUnits.Size = new System.Drawing.Size(57, 20);
            this.numericUpDownCallUnits.TabIndex = 2;
            this.numericUpDownCallUnits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkBoxKBRateBursting
            // 
            this.checkBoxKBRateBursting.AutoSize = true;
            this.checkBoxKBRateBursting.Enabled = false;
            this.checkBoxKBRateBursting.Location = new System.Drawing.Point(332, 33);
            this.checkBoxKBRateBursting.Name = "checkBoxKBRateBursting";
            this.checkBoxKBRateBursting.Size = new System.Drawing.Size(63, 17);
            this.checkBoxKBRateBursting.TabIndex = 9;
            this.checkBoxKBRateBursting.Tag = "READONLY";
            this.checkBoxKBRateBursting.Text = "bursting";
            this.checkBoxKBRateBursting.UseVisualStyleBackColor = true;
            // 
            // checkBoxCallRateBursting
            // 
            this.checkBoxCallRateBursting.AutoSize = true;
            this.checkBoxCallRateBursting.Enabled = false;
            this.checkBoxCallRateBursting.Location = new System.Drawing.Point(333, 11);
            this.checkBoxCallRateBursting.Name = "checkBoxCallRateBursting";
            this.checkBoxCallRateBursting.Size = new System.Drawing.Size(63, 17);
            this.checkBoxCallRateBursting.TabIndex = 4;
            this.checkBoxCallRateBursting.Tag = "READONLY";
            this.checkBoxCallRateBursting.Text = "bursting";
            this.checkBoxCallRateBursting.UseVisualStyleBackColor = true;
            // 
            // textBoxMaxKB
            // 
            this.textBoxMaxKB.Enabled = false;
            this.textBoxMaxKB.Location = new System.Drawing.Point(112, 29);
            this.textBoxMaxKB.Name = "textBoxMaxKB";
            this.textBoxMaxKB.Size = new System.Drawing.Size(77, 20);
            this.textBoxMaxKB.TabIndex = 6;
            this.textBoxMaxKB.Tag = "READONLY";
            // 
            // checkBoxKBLimit
            // 
            this.checkBoxKBLimit.AutoSize = true;
            this.checkBoxKBLimit.Location = new System.Drawing.Point(8, 31);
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
            this.comboBoxKBWindow.Location = new System.Drawing.Point(258, 30);
            this.comboBoxKBWindow.Name = "comboBoxKBWindow";
            this.comboBoxKBWindow.Size = new System.Drawing.Size(71, 21);
            this.comboBoxKBWindow.TabIndex = 8;
            this.comboBoxKBWindow.Tag = "READONLY";
            // 
            // textBoxMaxCalls
            // 
            this.textBoxMaxCalls.Enabled = false;
            this.textBoxMaxCalls.Location = new System.Drawing.Point(112, 8);
            this.textBoxMaxCalls.Name = "textBoxMaxCalls";
            this.textBoxMaxCalls.Size = new System.Drawing.Size(77, 20);
            this.textBoxMaxCalls.TabIndex = 1;
            this.textBoxMaxCalls.Tag = "READONLY";
            // 
            // checkBoxCallsLimit
            // 
            this.checkBoxCallsLimit.AutoSize = true;
            this.checkBoxCallsLimit.Location = new System.Drawing.Point(8, 10);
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
            this.comboBoxCallsWindow.Location = new System.Drawing.Point(258, 9);
            this.comboBoxCallsWindow.Name = "comboBoxCallsWindow";
            this.comboBoxCallsWindow.Size = new System.Drawing.Size(71, 21);
            this.comboBoxCallsWindow.TabIndex = 3;
            this.comboBoxCallsWindow.Tag = "READONLY";
            // 
            // linkLabelOAuthToken
            // 
            this.linkLabelOAuthToken.AutoSize = true;
            this.linkLabelOAuthToken.Location = new System.Drawing.Point(18, 79);
            this.linkLabelOAuthToken.Name = "linkLabelOAuthToken";
            this.linkLabelOAuthToken.Size = new System.Drawing.Size(114, 13);
            this.linkLabelOAuthToken.TabIndex = 54;
            this.linkLabelOAuthToken.TabStop = true;
            this.linkLabelOAuthToken.Tag = "READONLY";
            this.linkLabelOAuthToken.Text = "Obtain OAuth Token...";
            this.linkLabelOAuthToken.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOAuthToken_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 55;
            this.label1.Text = "Refresh Token:";
            // 
            // buttonShowHide1
            // 
            this.buttonShowHide1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top)));
            this.buttonShowHide1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowHide1.Image = global::TelroVan.Properties.Resources.TextBox_16x;
            this.buttonShowHide1.Location = new System.Drawing.Point(367, 28);
            this.buttonShowHide1.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShowHide1.Name = "buttonShowHide1";
            this.buttonShowHide1.Size = new System.Drawing.Size(21, 21);
            this.buttonShowHide1.TabIndex = 57;
            this.buttonShowHide1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonShowHide1.UseVisualStyleBackColor = true;
            this.buttonShowHide1.Click += new System.EventHandler(this.buttonShowHide1_Click);
            // 
            // textBoxToken
            // 
            this.textBoxToken.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxToken.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxToken.Location = new System.Drawing.Point(112, 29);
            this.textBoxToken.Name = "textBoxToken";
            this.textBoxToken.PasswordChar = '*';
            this.textBoxToken.Size = new System.Drawing.Size(250, 20);
            this.textBoxToken.TabIndex = 56;
            this.textBoxToken.Tag = "READONLY";
            // 
            // textBoxRefreshToken
            // 
            this.textBoxRefreshToken.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRefreshToken.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxRefreshToken.Location = new System.Drawing.Point(112, 51);
            this.textBoxRefreshToken.Name = "textBoxRefreshToken";
            this.textBoxRefreshToken.PasswordChar = '*';
            this.textBoxRefreshToken.Size = new System.Drawing.Size(250, 20);
            this.textBoxRefreshToken.TabIndex = 58;
            this.textBoxRefreshToken.Tag = "READONLY";
            // 
            // buttonShowHide2
            // 
            this.buttonShowHide2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top)));
            this.buttonShowHide2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowHide2.Image = global::TelroVan.Properties.Resources.TextBox_16x;
            this.buttonShowHide2.Location = new System.Drawing.Point(367, 51);
            this.buttonShowHide2.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShowHide2.Name = "buttonShowHide2";
            this.buttonShowHide2.Size = new System.Drawing.Size(21, 21);
            this.buttonShowHide2.TabIndex = 59;
            this.buttonShowHide2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonShowHide2.UseVisualStyleBackColor = true;
            this.buttonShowHide2.Click += new System.EventHandler(this.buttonShowHide2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 60;
            this.label2.Text = "URI:";
            // 
            // textBoxURI
            // 
            this.textBoxURI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxURI.Location = new System.Drawing.Point(112, 8);
            this.textBoxURI.Name = "textBoxURI";
            this.textBoxURI.Size = new System.Drawing.Size(250, 20);
            this.textBoxURI.TabIndex = 62;
            this.textBoxURI.Text = "https://www.googleapis.com/drive/v3";
            // 
            // ucGoogleDriveStore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxURI);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonShowHide2);
            this.Controls.Add(this.textBoxRefreshToken);
            this.Controls.Add(this.buttonShowHide1);
            this.Controls.Add(this.textBoxToken);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabelOAuthToken);
            this.Controls.Add(this.panelThrottling);
            this.Controls.Add(this.checkBoxSharedDrives);
            this.Controls.Add(this.label3);
            this.Name = "ucGoogleDriveStore";
            this.Size = new System.Drawing.Size(397, 185);
            this.Load += new System.EventHandler(this.ucGoogleDriveStore_Load);
            this.panelThrottling.ResumeLayout(false);
            this.panelThrottling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKBUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCallUnits)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
