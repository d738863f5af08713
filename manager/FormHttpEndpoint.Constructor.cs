/*
 * Builds the HTTP endpoint dialog: it keeps the sync store and view-only flag, sets default
 * selections, and, when a spec object is passed, copies its settings into the controls. The URI,
 * connection-test switch and authentication come from CurrentServiceSpec, read after ServiceSpec
 * is assigned. The help link and rate limits are read straight from the raw spec. Spec values are
 * bound dynamically, so any member that is missing or has the wrong type throws. The catch blocks
 * swallow that error, leaving the remaining controls at their defaults.
 */
using System;
using System.Windows.Forms;

using TelroVan.Management;
using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.DataSync;

using ZALBEFEN.APISpec;

namespace TelroVan
{
    public partial class FormHttpEndpoint : Form
    {
        public FormHttpEndpoint(
            bool showNameField = false, string connectionName = null, 
            DataSyncStore syncStore = null, bool viewOnly = false, dynamic spec = null)
        {
            InitializeComponent();
            this._syncStore = syncStore;
            this._viewOnly = viewOnly;
            // Index 0 is the starting choice for each combo box. The auth mode stays at 0 when the
            // spec has no mode or an unrecognised one.
            this.comboBoxAuthMode.SelectedIndex = 0;
            this.comboBoxCallsWindow.SelectedIndex = 0;
            this.comboBoxKBWindow.SelectedIndex = 0;
            this.panelConnectionName.Visible = showNameField;
            // The name is prefilled and locked only when the field is shown and a non-empty name
            // is given. A shown field with no name stays editable.
            if (showNameField && !string.IsNullOrEmpty(connectionName))
            {
                this.textBoxConnectionName.Text = connectionName;
                this.textBoxConnectionName.Enabled = false;
            }
            if (viewOnly)
            {
                this.Controls.SetEnabled(viewOnly, false);
                // With OK hidden, the renamed Cancel button is the only way to leave the dialog.
                this.buttonOK.Visible = false;
                this.buttonCancel.Text = "Close";
            }

            if(spec != null)
            {
                ServiceSpec = spec;
                var _spec = CurrentServiceSpec;
                try
                {
                    if (_spec != null)
                    {
                        this.textBoxURI.Text = _spec.uri;
                        // Only an explicit false disables testing. A missing canTestConnection
                        // leaves the button enabled.
                        if (_spec.canTestConnection != null && !(bool)_spec.canTestConnection)
                            this.buttonConnect.Enabled = false;
                        // An empty link string leaves the help button hidden. The Tag keeps the
                        // link text for later use.
                        if (spec.helpLink != null && spec.helpLink.ToString().Length > 0)
                        {
                            this.buttonHelp.Tag = spec.helpLink.ToString();
                            this.buttonHelp.Visible = true;
                        }
                        //Authentication
                        if(_spec.auth != null)
                        {
                            if (_spec.auth.mode != null)
                            {
                                string authMode = _spec.auth.mode;
                                // Lowercasing makes matching case-insensitive, so "Bearer" selects
                                // index 3. The mapping is apikey to 1, basic to 2, bearer to 3,
                                // token to 4 and session to 5.
                                switch(authMode.ToLower())
                                {
                                    case "apikey":
                                        this.comboBoxAuthMode.SelectedIndex = 1;
                                        this.textBoxParamName.Text = _spec.auth.userId;
                                        break;
                                    case "basic":
                                        this.comboBoxAuthMode.SelectedIndex = 2;
                                        this.textBoxParamName.Text = _spec.auth.userId;
                                        break;
                                    case "bearer":
                                        this.comboBoxAuthMode.SelectedIndex = 3;
                                        try
                                        {
                                            // The first OAuth settings document whose key matches
                                            // oauthKey is wrapped in a new OAuthSettings, and the
                                            // selection is frozen. If nothing matches,
                                            // OAuthSettings is left unset. A failure here is
                                            // swallowed inside this case, so bearer stays
                                            // selected.
                                            string authKey = _spec.auth.oauthKey;
                                            if (authKey != null)
                                            {
                                                var settings = ZALBEFEN.APISpec.AllComponents.Get(ZALBEFEN.APISpec.AllComponents.DocumentType.OAuthSettings, false, false);
                                                foreach (var setting in settings)
                                                {
                                                    if (setting.key.ToString() == authKey)
                                                    {
                                                        OAuthSettings = new ZALBEFEN.DataSync.Http.OAuth.OAuthSettings();
                                                        OAuthSettings.OAuthConfig = setting;
                                                        FreezeOAuthSelection = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                        break;
                                    case "token":
                                        this.comboBoxAuthMode.SelectedIndex = 4;
                                        break;
                                    case "session":
                                        this.comboBoxAuthMode.SelectedIndex = 5;
                                        break;
                                }

                                //Request Options
                                if (_spec.auth.sendAsQuery != null)
                                    this.checkBoxSendAsQueryString.Checked = (bool)_spec.auth.sendAsQuery;
                                // Like sendAsQuery above, this is applied only when auth.mode is
                                // present, whatever its value.
                                if (_spec.auth.base64Encode != null)
                                    this.checkBoxBase64.Checked = (bool)_spec.auth.base64Encode;
                            }
                        }
                    }

                    //API Limits
                    if (spec.limits != null)
                    {
                        // Call and KB limits have separate try blocks, so a bad callRate entry
                        // does not stop kbRate from loading. The enabled flag is read first. When
                        // it is false, value, units, window and bursting are never read.
                        try
                        {
                            this.checkBoxCallsLimit.Checked = spec.limits.callRate.enabled;
                            if (this.checkBoxCallsLimit.Checked)
                            {
                                this.textBoxMaxCalls.Text = spec.limits.callRate.value;
                                // NumericUpDown.Value rejects a number outside the control's
                                // Minimum and Maximum with an exception. That stops this block, so
                                // the window and bursting settings are not loaded.
                                this.numericUpDownCallUnits.Value = spec.limits.callRate.units;
                                this.comboBoxCallsWindow.Text = spec.limits.callRate.window;
                                this.checkBoxCallRateBursting.Checked = spec.limits.callRate.bursting;
                            }
                        }
                        catch { }
                        try
                        {
                            // This repeats the call-rate steps for the kilobyte limit, with the
                            // same skip-when-disabled rule and the same loss of later fields on a
                            // failed assignment.
                            this.checkBoxKBLimit.Checked = spec.limits.kbRate.enabled;
                            if (this.checkBoxKBLimit.Checked)
                            {
                                this.textBoxMaxKB.Text = spec.limits.kbRate.value;
                                this.numericUpDownKBUnits.Value = spec.limits.kbRate.units;
                                this.comboBoxKBWindow.Text = spec.limits.kbRate.window;
                                this.checkBoxKBRateBursting.Checked = spec.limits.kbRate.bursting;
                            }
                        }
                        catch { }
                    }
                }
                catch { }
            }
        }
    }
}
