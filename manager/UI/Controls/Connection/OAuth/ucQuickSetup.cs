/*
 * Runs the first page of an OAuth setup wizard, where the user either picks a preset from a
 * reloadable list of OAuthDisplay entries or builds a custom setup with an optional client-flow
 * authorization URL. The Settings setter copies incoming settings, finds the matching preset and
 * restores the URL box. The getter rebuilds the shared _settings object from the current mode,
 * selection and URL text on every read. SelectedOAuthSettings is the state that the combo handler,
 * UpdateAuthURIPanel and both Settings accessors share, while the radio, checkbox and combo
 * handlers switch which panels are enabled. GetNextControl passes the result to a ucOAuthUserFlow
 * page, and SetOAuthSettings and FreezeOAuthSelection let a caller pin a preset by key.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Drawing;
using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.DataSync;
using TelroVan.Management;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public class ucQuickSetup : UserControl, IOAuthControl
    {
        private Label label1;
        private ComboBox comboBoxPrefill;
        private RadioButton radioButtonUseSetting;
        private RadioButton radioButtonCustom;
        private LinkLabel linkLabelRefresh;
        private Panel panelCustom;
        private CheckBox checkBoxUserFlow;
        private Label label2;
        private Label label3;
        private TextBox textBoxAuthURL;
        private Panel panelAuthURL;
        private Label labelInfo;
        private PictureBox pictureBoxBearerTokenURIParameters;
        /// <summary>
        /// Index 0 matches IsFirstPage being true and GetPrevControl returning null.
        /// </summary>
        public int Index { get { return 0; } }

        /// <summary>
        /// Null until the first Settings read or write. The getter uses this null state to tell a
        /// fresh object apart from one that already holds a config.
        /// </summary>
        OAuthSettings _settings = null;


        /// <summary>
        /// The getter works from the controls as they are when it is read, so its result depends on
        /// the mode and URL text at that moment. Only the preset branch of the getter catches
        /// exceptions. In the custom branch, an exception thrown by the config access propagates to
        /// the caller.
        /// </summary>
        public OAuthSettings Settings
        {
            get
            {
                bool _isnew = _settings == null;
                if (_settings == null) _settings = new OAuthSettings();
                if (radioButtonUseSetting.Checked == false)
                {
                    // The first read in custom mode starts from the blank template in
                    // GetEmptySettings.
                    if (_isnew) _settings.OAuthConfig = GetEmptySettings().Settings;
                    else
                    {
                        // Switching to custom after a preset keeps the preset's other config
                        // values but drops its key and name, so the result is no longer tied to
                        // the list entry.
                        _settings.OAuthConfig.key = null;
                        _settings.OAuthConfig.name = null;
                    }
                    if (checkBoxUserFlow.Checked)
                    {
                        // Surrounding spaces are removed, so " abc " is stored as "abc" in both
                        // fields.
                        _settings.OAuthConfig.authorizeUrl = textBoxAuthURL.Text.Trim();
                        _settings.OAuthURL = textBoxAuthURL.Text.Trim();
                    }
                    else
                    {
                        // Without client flow, both URL fields become empty strings.
                        _settings.OAuthConfig.authorizeUrl = "";
                        _settings.OAuthURL = "";
                    }
                }
                else
                {
                    // If the dynamic access fails, _settings keeps whatever it held before this
                    // read. With no selection in preset mode, it is returned unchanged.
                    try
                    {
                        if (SelectedOAuthSettings != null)
                        {

                            // Deserializing as object yields a JObject copy, so the authorizeUrl
                            // assignment below changes only this copy and not the Settings of the
                            // combo item.
                            _settings.OAuthConfig = JsonConvert.DeserializeObject<object>(JsonConvert.SerializeObject(SelectedOAuthSettings.Settings));
                            // Both URL fields are written together and always hold the same
                            // trimmed text. Here an empty box gives null rather than the empty
                            // string used in custom mode.
                            if (textBoxAuthURL.Text.Trim().Length > 0)
                            {
                                _settings.OAuthURL = _settings.OAuthConfig.authorizeUrl = textBoxAuthURL.Text.Trim();
                            }
                            else
                            {
                                _settings.OAuthURL = _settings.OAuthConfig.authorizeUrl = null;
                            }

                        }
                    }
                    catch { }

                }
                // The same instance is returned on every read and is changed by each read, so
                // callers share it with this control.
                return _settings;
            }
            set
            {
                // A null value leaves both the stored settings and the controls as they were.
                if (value is null) return;
                // The JSON round trip gives the control its own copy, so later edits here do not
                // change the caller's object.
                var json = JsonConvert.SerializeObject(value);
                _settings = JsonConvert.DeserializeObject<OAuthSettings>(json);
                {
                    try
                    {
                        dynamic settings = null;
                        try
                        {
                            // Anonymous-type configs are turned into a JObject before they are
                            // passed to OAuthDisplay.Load.
                            if (((Type)_settings.OAuthConfig.GetType()).IsAnonymousType())
                            {
                                string jsonString = JsonConvert.SerializeObject(_settings.OAuthConfig);
                                settings = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(jsonString);
                            }
                            else settings = _settings.OAuthConfig;
                        }
                        catch { }
                        // _settings already holds the copy here, so the getter can still build on
                        // it even when conversion fails and the controls are not updated.
                        if (settings != null)
                        {
                            try
                            {
                                // SelectedOAuthSettings is set before the combo selection so that
                                // the SelectedIndexChanged handler sees the same key and does not
                                // blank the URL box.
                                SelectedOAuthSettings = OAuthDisplay.Load(settings);

                                if (SelectedOAuthSettings != null && !string.IsNullOrEmpty(SelectedOAuthSettings.DisplayName))
                                {
                                    // FindString matches the first item that starts with the name,
                                    // ignoring case, so a name that is a prefix of another can
                                    // select the earlier item. If nothing matches, the selection
                                    // is left as it was.
                                    int idx = comboBoxPrefill.FindString(SelectedOAuthSettings.DisplayName);
                                    if (idx >= 0) comboBoxPrefill.SelectedIndex = idx;
                                }
                                else
                                {
                                    // A config without a display name is shown as custom, and a
                                    // stored URL implies client flow.
                                    radioButtonCustom.Checked = true;
                                    if (!string.IsNullOrEmpty(_settings.OAuthURL))
                                    {
                                        checkBoxUserFlow.Checked = true;
                                    }
                                }
                                // This runs after the selection, so the stored URL overrides the
                                // default that the selection handler filled in.
                                if (!string.IsNullOrEmpty(_settings.OAuthURL))
                                {
                                    textBoxAuthURL.Text = _settings.OAuthURL;
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }
        }

        public bool IsFirstPage { get { return true; } }
        public bool IsLastPage { get { return false; } }
        /// <summary>
        /// An empty string means valid. Preset mode needs a selection. Custom mode needs a URL only
        /// when client flow is checked.
        /// </summary>
        public string InvalidMessage
        {
            get
            {
                // A blank message stands for valid, and each branch sets at most one message.
                string _msg = "";
                if (radioButtonUseSetting.Checked)
                {
                    if (comboBoxPrefill.SelectedIndex == -1)
                        _msg = "Please select a configuration setting or choose Customize OAuth Settings";
                }
                else
                {
                    if ((radioButtonCustom.Checked) && (checkBoxUserFlow.Checked) && (textBoxAuthURL.Text.Trim().Length == 0))
                        _msg = "Please specify an OAuth Authorization URI for the service you are trying to connect to. If the service doesn't require OAuth Client Flow Authorization, uncheck the OAuth Client Flow option.";
                }
                return _msg;
            }
        }

        /// <summary>
        /// InvalidMessage always returns a string in the code here, so this is true exactly when
        /// the message is empty. For example, preset mode with SelectedIndex -1 gives a message and
        /// therefore false.
        /// </summary>
        public bool IsValid { get { return InvalidMessage?.Length == 0; } }

        public string LastAccessToken { get; set; }
        public bool IsDZFromAppStore { get; set; }

        public ucQuickSetup()
        {
            // The designer sets the preset radio checked before it wires up that radio's handler,
            // so the handler does not run here. The starting state is therefore preset mode with
            // the custom and URL panels disabled, as the designer values set them.
            InitializeComponent();

            // A failed reload leaves the list empty, but the page still opens.
            try
            {
                OAuthListInfo.Reload();
                LoadList();
            }
            catch { }

        }

        /// <summary>
        /// The handler does not look at Checked, so it applies the custom-mode state whenever this
        /// radio changes, whether it was checked or unchecked. UpdateAuthURIPanel then recomputes
        /// the URL panel for the new mode.
        /// </summary>
        private void radioButtonCustom_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxPrefill.Enabled = false;
            panelCustom.Enabled = true;
            linkLabelRefresh.Enabled = false;
            UpdateAuthURIPanel();
        }

        /// <summary>
        /// This mirrors the custom handler: it enables the combo box and the refresh link, disables
        /// the custom panel, and recomputes the URL panel.
        /// </summary>
        private void radioButtonUseSetting_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxPrefill.Enabled = true;
            panelCustom.Enabled = false;
            linkLabelRefresh.Enabled = true;
            UpdateAuthURIPanel();
        }

        private void linkLabelRefresh_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Items are cleared first, so a failed reload leaves an empty list rather than
                // stale entries.
                comboBoxPrefill.Items.Clear();
                OAuthListInfo.Reload();
                LoadList();
            }
            catch { }
        }
        private void LoadList()
        {
            try
            {
                // When the list is null, the current items are kept.
                if (OAuthListInfo.OAuthList != null)
                {
                    comboBoxPrefill.Items.Clear();
                    List<OAuthDisplay> _list = new List<OAuthDisplay>();
                    foreach (var sp in OAuthListInfo.OAuthList)
                    {
                        // Each raw entry from OAuthListInfo.OAuthList is turned into an
                        // OAuthDisplay. These objects become the combo items that
                        // SelectedOAuthSettings later points at.
                        OAuthDisplay opl_value = OAuthDisplay.Load(sp);
                        // Null and hidden entries are skipped, and the rest are sorted by display
                        // name.
                        if ((opl_value == null) || (opl_value.Hidden)) continue;
                        _list.Add(opl_value);
                    }
                    // OrderBy is stable, so entries with equal display names keep their list
                    // order.
                    comboBoxPrefill.Items.AddRange(_list.OrderBy(p => p.DisplayName).ToArray());
                }
            }
            catch { }
        }
        public IOAuthControl GetNextControl()
        {
            // A new page is built on each call, so the next page does not carry state over from an
            // earlier call.
            ucOAuthUserFlow ctl = new ucOAuthUserFlow();
            // The next page receives the instance that the Settings getter returns, not a copy.
            ctl.Settings = Settings;
            return ctl;
        }

        /// <summary>
        /// Null here means there is no page before this one.
        /// </summary>
        public IOAuthControl GetPrevControl()
        {
            return null;
        }

        private void comboBoxPrefill_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The URL box is cleared and the selection replaced only when the key changes, so
                // reselecting the same entry keeps a typed override. A null SelectedItem makes the
                // dynamic Key access throw, and the catch leaves everything as it was.
                bool blankit = SelectedOAuthSettings == null;
                if (!blankit)
                {
                    // Both sides are dynamic, so the comparison is bound at run time. For two
                    // strings this compares their text, not their references.
                    blankit = (SelectedOAuthSettings.Key != ((dynamic)comboBoxPrefill.SelectedItem).Key);
                }
                if (blankit)
                {
                    textBoxAuthURL.Text = "";
                    // From here SelectedOAuthSettings is the combo item itself. This is why the
                    // getter copies its Settings through JSON before changing anything.
                    SelectedOAuthSettings = comboBoxPrefill.SelectedItem;
                }
                UpdateAuthURIPanel();
            }
            catch { }
        }

        /// <summary>
        /// Recomputes three things from the mode, the selection and the default URI: whether the
        /// URL panel is enabled, the info label text, and, for presets, the text of the URL box.
        /// </summary>
        private void UpdateAuthURIPanel()
        {
            try
            {
                OAuthServiceSpec spec = null;
                string defaultURI = "";
                try
                {
                    // The default URI comes from the service spec of the selected item's config
                    // (or the current _settings config when nothing is selected), with the
                    // selected item's authorizeUrl as a fallback. A null _settings or
                    // spec just leaves it empty.
                    if (SelectedOAuthSettings != null) spec = OAuthServiceSpec.Get(((OAuthDisplay)SelectedOAuthSettings).Settings, false);
                    else spec = OAuthServiceSpec.Get(_settings.OAuthConfig, false);
                    defaultURI = spec.Service_AuthorizeURI;
                }
                catch { }
                // With no selection, the member access through the cast throws and the catch
                // disables the URL panel.
                if (string.IsNullOrEmpty(defaultURI) &&
                    (!string.IsNullOrEmpty((string)((OAuthDisplay)SelectedOAuthSettings).Settings.authorizeUrl)))
                {
                    defaultURI = ((OAuthDisplay)SelectedOAuthSettings).Settings.authorizeUrl;
                }

                // Custom mode always enables the panel. Preset mode enables it only when a default
                // URI exists.
                panelAuthURL.Enabled = radioButtonCustom.Checked || 
                    ((comboBoxPrefill.SelectedIndex >= 0) && (!string.IsNullOrEmpty(defaultURI)));

                if (comboBoxPrefill.SelectedIndex >= 0)
                {

                    // The label is reset only when an item is selected. With no selection, the
                    // previous info text stays on screen.
                    labelInfo.Text = "";
                    if (!string.IsNullOrEmpty((string)((OAuthDisplay)SelectedOAuthSettings).Settings.info))
                    {
                        labelInfo.Text = ((OAuthDisplay)SelectedOAuthSettings).Settings.info;
                    }
                }
                if (radioButtonUseSetting.Checked && comboBoxPrefill.SelectedIndex >= 0)
                {
                    // Only an empty box is filled, so a typed override survives.
                    if (textBoxAuthURL.Text.Length == 0)
                        textBoxAuthURL.Text = defaultURI;
                }
            }
            catch
            {
                panelAuthURL.Enabled = false;
            }
        }

        /// <summary>
        /// Returns an OAuthDisplay that wraps a blank config template. The Settings getter reads
        /// only its Settings member, and only on the first read in custom mode.
        /// </summary>
        private dynamic GetEmptySettings()
        {
            // The display is created empty, and only its Settings is filled below.
            OAuthDisplay display = new OAuthDisplay();
            dynamic defSettings = new
            {
                key = "",
                version = "2.0",
                hidden = false,
                displayName = (string)null,
                icon = (string)null,
                iconURI = "",
                info = "",
                infoURI = (string)null,
                remarks = (string)null,
                parentKey = (string)null,
                enableAuthorizeRefreshToken = false,
                authenticationHandler = new
                {
                    type = (string)null,
                    allow = true,
                },
                tokenURIParamaters = new
                {
                    allow = true,
                    delimiter = " ",
                    prefix = "",
                    strip = new string[0],
                },
                token = new
                {
                    encoding = "password",
                    contentType = "application/x-www-form-urlencoded",
                    method = "POST",
                    useCurrentAccessToken = false,
                    accessToken = "none",
                    grantType = "",
                    scope = "",
                },
                refreshToken = new
                {
                    allow = false,
                    interval = "0",
                    uri = "",
                    method = "POST",
                    accessToken = "none",
                    grantType = "refresh_token",
                    contentType = "application/x-www-form-urlencoded",
                    refreshToken = "",
                    clientId = "",
                },
                authorizeUrl = (string)null,
            };
            // Round-tripping through JSON as object turns the read-only anonymous type into a
            // JObject, so the Settings getter can later assign key, name and authorizeUrl on it.
            string json = JsonConvert.SerializeObject(defSettings);
            object settings = JsonConvert.DeserializeObject<object>(json);

            // The returned display never goes into the combo list, so it does not affect
            // SelectedOAuthSettings.
            display.Settings = settings;
            return display;
        }
        /// <summary>
        /// Holds the chosen OAuthDisplay, which is either a combo item or one built by
        /// OAuthDisplay.Load in the setter. Null means nothing has been chosen. It is declared
        /// dynamic, so member access on it is resolved at run time and fails by throwing.
        /// </summary>
        internal dynamic SelectedOAuthSettings { get { return _selectedOAuthSettings; } set { _selectedOAuthSettings = value; } }

        private void checkBoxUserFlow_CheckedChanged(object sender, EventArgs e)
        {
            // This enables the panel from the checkbox alone, regardless of the mode rules in
            // UpdateAuthURIPanel.
            panelAuthURL.Enabled = checkBoxUserFlow.Checked;
        }

        private void textBoxAuthURL_TextChanged(object sender, EventArgs e)
        {

        }

        private dynamic _selectedOAuthSettings = null;


        /// <summary>
        /// Selects the combo item whose Key equals settingKey. When freeze is true, the combo box
        /// is also disabled. The custom radio is disabled whenever a match is found, regardless of
        /// freeze.
        /// </summary>
        public void SetOAuthSettings(string settingKey, bool freeze = false)
        {
            try
            {
                int idx = -1;
                // Items come from LoadList and are all OAuthDisplay objects, so the cast holds.
                // The first matching key wins.
                for (int i = 0; i < comboBoxPrefill.Items.Count; i++)
                {
                    // This matches on Key, not on display name. An unknown key changes nothing.
                    if (((OAuthDisplay)comboBoxPrefill.Items[i]).Key == settingKey)
                    {
                        idx = i;
                        break;
                    }
                }
                if (idx >= 0)
                {
                    // A found key forces preset mode and disables the custom option.
                    radioButtonUseSetting.Checked = true;
                    radioButtonCustom.Enabled = false;
                    // This fires the combo handler. If the key differs from the current
                    // SelectedOAuthSettings, the handler clears the URL box and replaces the
                    // selection, then updates the URL panel.
                    comboBoxPrefill.SelectedIndex = idx;
                    comboBoxPrefill.Enabled = !freeze;
                }
            }
            catch { }
        }

        /// <summary>
        /// Disables the combo box, the custom radio and the URL box. The mode, the checkbox and the
        /// stored settings are left unchanged, so Settings still reads whatever the controls
        /// already hold.
        /// </summary>
        public void FreezeOAuthSelection()
        {
            comboBoxPrefill.Enabled = false;
            radioButtonCustom.Enabled = false;
            textBoxAuthURL.Enabled = false;
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxPrefill = new System.Windows.Forms.ComboBox();
            this.radioButtonUseSetting = new System.Windows.Forms.RadioButton();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.linkLabelRefresh = new System.Windows.Forms.LinkLabel();
            this.panelCustom = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxUserFlow = new System.Windows.Forms.CheckBox();
            this.panelAuthURL = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxAuthURL = new System.Windows.Forms.TextBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBoxBearerTokenURIParameters = new System.Windows.Forms.PictureBox();
            this.panelCustom.SuspendLayout();
            this.panelAuthURL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBearerTokenURIParameters)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(47, 39);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(507, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "If the OAuth service is in the list below, you can select it to pre-configure mos" +
    "t settings.";
            // 
            // comboBoxPrefill
            // 
            this.comboBoxPrefill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.comboBoxPrefill.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrefill.FormattingEnabled = true;
            this.comboBoxPrefill.Location = new System.Drawing.Point(71, 114);
            this.comboBoxPrefill.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxPrefill.Name = "comboBoxPrefill";
            this.comboBoxPrefill.Size = new System.Drawing.Size(560, 24);
            this.comboBoxPrefill.TabIndex = 1;
            this.comboBoxPrefill.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrefill_SelectedIndexChanged);
            // 
            // radioButtonUseSetting
            // 
            this.radioButtonUseSetting.AutoSize = true;
            this.radioButtonUseSetting.Checked = true;
            this.radioButtonUseSetting.Location = new System.Drawing.Point(51, 84);
            this.radioButtonUseSetting.Margin = new System.Windows.Forms.Padding(4);
            this.radioButtonUseSetting.Name = "radioButtonUseSetting";
            this.radioButtonUseSetting.Size = new System.Drawing.Size(233, 20);
            this.radioButtonUseSetting.TabIndex = 2;
            this.radioButtonUseSetting.TabStop = true;
            this.radioButtonUseSetting.Text = "Use a pre-configured OAuth setting";
            this.radioButtonUseSetting.UseVisualStyleBackColor = true;
            this.radioButtonUseSetting.CheckedChanged += new System.EventHandler(this.radioButtonUseSetting_CheckedChanged);
            // 
            // radioButtonCustom
            // 
            this.radioButtonCustom.AutoSize = true;
            this.radioButtonCustom.Location = new System.Drawing.Point(51, 197);
            this.radioButtonCustom.Margin = new System.Windows.Forms.Padding(4);
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.Size = new System.Drawing.Size(178, 20);
            this.radioButtonCustom.TabIndex = 3;
            this.radioButtonCustom.Text = "Customize OAuth Settings";
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            this.radioButtonCustom.CheckedChanged += new System.EventHandler(this.radioButtonCustom_CheckedChanged);
            // 
            // linkLabelRefresh
            // 
            this.linkLabelRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelRefresh.AutoSize = true;
            this.linkLabelRefresh.Location = new System.Drawing.Point(652, 121);
            this.linkLabelRefresh.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkLabelRefresh.Name = "linkLabelRefresh";
            this.linkLabelRefresh.Size = new System.Drawing.Size(58, 16);
            this.linkLabelRefresh.TabIndex = 4;
            this.linkLabelRefresh.TabStop = true;
            this.linkLabelRefresh.Text = "refresh...";
            this.linkLabelRefresh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRefresh_LinkClicked);
            // 
            // panelCustom
            // 
            this.panelCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelCustom.Controls.Add(this.label2);
            this.panelCustom.Controls.Add(this.checkBoxUserFlow);
            this.panelCustom.Enabled = false;
            this.panelCustom.Location = new System.Drawing.Point(51, 226);
            this.panelCustom.Margin = new System.Windows.Forms.Padding(4);
            this.panelCustom.Name = "panelCustom";
            this.panelCustom.Size = new System.Drawing.Size(655, 90);
            this.panelCustom.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.label2.Location = new System.Drawing.Point(48, 39);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(592, 41);
            this.label2.TabIndex = 1;
            this.label2.Text = "Use this option when the service requires you to approve an application to access" +
    " data on your behalf.";
            // 
            // checkBoxUserFlow
            // 
            this.checkBoxUserFlow.AutoSize = true;
            this.checkBoxUserFlow.Location = new System.Drawing.Point(20, 15);
            this.checkBoxUserFlow.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxUserFlow.Name = "checkBoxUserFlow";
            this.checkBoxUserFlow.Size = new System.Drawing.Size(296, 20);
            this.checkBoxUserFlow.TabIndex = 0;
            this.checkBoxUserFlow.Text = "The service requires Client Flow Authorization";
            this.checkBoxUserFlow.UseVisualStyleBackColor = true;
            this.checkBoxUserFlow.CheckedChanged += new System.EventHandler(this.checkBoxUserFlow_CheckedChanged);
            // 
            // panelAuthURL
            // 
            this.panelAuthURL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelAuthURL.Controls.Add(this.pictureBoxBearerTokenURIParameters);
            this.panelAuthURL.Controls.Add(this.label3);
            this.panelAuthURL.Controls.Add(this.textBoxAuthURL);
            this.panelAuthURL.Enabled = false;
            this.panelAuthURL.Location = new System.Drawing.Point(51, 348);
            this.panelAuthURL.Margin = new System.Windows.Forms.Padding(4);
            this.panelAuthURL.Name = "panelAuthURL";
            this.panelAuthURL.Size = new System.Drawing.Size(655, 100);
            this.panelAuthURL.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 17);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(491, 22);
            this.label3.TabIndex = 3;
            this.label3.Text = "Enter/Override the Client-Flow Authorization URL here:";
            // 
            // textBoxAuthURL
            // 
            this.textBoxAuthURL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.textBoxAuthURL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxAuthURL.Location = new System.Drawing.Point(8, 44);
            this.textBoxAuthURL.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxAuthURL.Name = "textBoxAuthURL";
            this.textBoxAuthURL.Size = new System.Drawing.Size(597, 22);
            this.textBoxAuthURL.TabIndex = 2;
            this.textBoxAuthURL.TextChanged += new System.EventHandler(this.textBoxAuthURL_TextChanged);
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelInfo.Location = new System.Drawing.Point(71, 153);
            this.labelInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(635, 41);
            this.labelInfo.TabIndex = 6;
            // 
            // pictureBoxBearerTokenURIParameters
            // 
            this.pictureBoxBearerTokenURIParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxBearerTokenURIParameters.Location = new System.Drawing.Point(613, 44);
            this.pictureBoxBearerTokenURIParameters.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxBearerTokenURIParameters.Name = "pictureBoxBearerTokenURIParameters";
            this.pictureBoxBearerTokenURIParameters.Size = new System.Drawing.Size(23, 21);
            this.pictureBoxBearerTokenURIParameters.TabIndex = 114;
            this.pictureBoxBearerTokenURIParameters.TabStop = false;
            this.pictureBoxBearerTokenURIParameters.Tag = "panelURIParameters";
            this.pictureBoxBearerTokenURIParameters.Visible = false;
            // 
            // ucQuickSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelAuthURL);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.panelCustom);
            this.Controls.Add(this.linkLabelRefresh);
            this.Controls.Add(this.radioButtonCustom);
            this.Controls.Add(this.radioButtonUseSetting);
            this.Controls.Add(this.comboBoxPrefill);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ucQuickSetup";
            this.Size = new System.Drawing.Size(769, 469);
            this.panelCustom.ResumeLayout(false);
            this.panelCustom.PerformLayout();
            this.panelAuthURL.ResumeLayout(false);
            this.panelAuthURL.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBearerTokenURIParameters)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// This explicit interface member forwards to the control's own Name.
        /// </summary>
        string IOAuthControl.Name { get => this.Name; set => this.Name = value; }
    }
}
