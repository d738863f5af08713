/*
 * Tests, authorizes and saves the HTTP/S connection, and keeps the dialog's controls in step with
 * the chosen auth mode and limits. Test, the copy-token link and save all read the
 * ConnectionString getter, which rebuilds JSON from the controls and the OAuthSettings and
 * JWTConfig properties. So whatever the form shows at that moment is what gets tested or stored. A
 * test or the OAuth wizard can write a new bearer token back into OAuthSettings and the key box,
 * and a later save picks that token up. Saving encrypts that JSON with a fresh salt and writes it
 * through _syncStore under ConnectionName.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using TelroVan.UI.Management;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.JWT;
using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.DataSync.Security;

namespace TelroVan
{
    /// <summary>
    /// Test, OAuth and save steps of the HTTP/S connection dialog, and the handlers its designer
    /// part wires.
    /// </summary>
    public partial class FormHttpEndpoint : Form
    {
        /// <summary>
        /// OAuth settings of a Bearer connection (from the spec, the saved connection or the OAuth
        /// wizard); null when the connection uses none.
        /// </summary>
        internal OAuthSettings OAuthSettings { get; set; }

        /// <summary>
        /// Filled by the ConnectionString setter from the "jwt" node, read by the JWT link and
        /// passed unchanged into BuildConnection by the getter.
        /// </summary>
        internal JWTConfig JWTConfig { get; set; }

        /// <summary>
        /// Filled by the setter from "responseAuth". The getter builds its own section from the
        /// controls and does not read this property.
        /// </summary>
        internal HTTPResponseAuth HTTPResponseAuth { get; set; }

        /// <summary>
        /// Filled by the setter from "sessionAuth". As with the response section, the getter
        /// rebuilds the session section from the controls.
        /// </summary>
        internal HTTPSessionAuth HTTPSessionAuth { get; set; }

        /// <summary>
        /// Sends a GET to the endpoint URI with the form's current settings (authentication,
        /// token refresh included) and shows the outcome; a status outside 2xx shows the error.
        /// </summary>
        private void TryConnect()
        {
            try
            {
                // The finally block restores the cursor, so a failed test does not leave the wait
                // cursor showing.
                Cursor.Current = Cursors.WaitCursor;
                TestConnection();
                MessageBox.Show(this, "Connection to the HTTP/S endpoint successful.", "Success", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                // Runs after both success and failure, so the marketplace layout is reapplied
                // whatever the test did.
                RefreshUIForMarketplace();
            }
        }

        internal void TestConnection()
        {
            // TestConnection does not call ValidateInput, so the URI is checked here. A test needs
            // no friendly name.
            if (this.textBoxURI.Text.Trim().Length == 0)
                throw new Exception("Please provide the HTTP Endpoint URI.");
            // Reading ConnectionString can itself throw, for example when a limit box holds
            // non-numeric text. TryConnect's catch then shows that error.
            HttpConnection conn = new HttpConnection(this.ConnectionString);
            HttpOperation oper = new HttpOperation(conn);
            oper.ExecSend("", "get", conn.URI, null, null);
            // A token obtained or refreshed during the call is kept for the save.
            if (conn.OAuthSettings != null && !string.IsNullOrEmpty(conn.OAuthSettings.BearerToken))
            {
                // Only a non-empty bearer token is copied back. A test that yields none leaves the
                // earlier settings and key text as they were.
                this.OAuthSettings = conn.OAuthSettings;
                this.textBoxParamKey.Text = conn.OAuthSettings.BearerToken;
            }
        }

        /// <summary>
        /// Runs the OAuth wizard on the current settings; on OK the obtained bearer token becomes
        /// the connection's secret.
        /// </summary>
        private void StartOAuthFlow()
        {
            try
            {
                // Earlier OAuth settings are handed to the wizard, so a second run starts from the
                // last values rather than blank ones.
                FormOAuthWizard wizard = new FormOAuthWizard(this.IsMarketplaceApp);
                if (this.OAuthSettings != null)
                    wizard.OAuthSettings = this.OAuthSettings;
                if (this.FreezeOAuthSelection)
                    wizard.SkipFirstStep();
                wizard.ShowDialog(this);
                // Cancel, or OK with no settings, leaves OAuthSettings, the key box and the
                // tooltip unchanged.
                if (wizard.DialogResult == DialogResult.OK && wizard.OAuthSettings != null)
                {
                    this.OAuthSettings = wizard.OAuthSettings;
                    this.textBoxParamKey.Text = this.OAuthSettings.BearerToken ?? "";
                    // The getter saves these two flags only while their boxes are enabled, so
                    // disabling them stores both as false for an OAuth connection.
                    this.checkBoxSendAsQueryString.Enabled = false;
                    this.checkBoxBase64.Enabled = false;
                    this.toolTip1.SetToolTip(this.textBoxParamKey, string.IsNullOrEmpty(this.OAuthSettings.RefreshToken) ? "No Refresh Token available" : "Refresh token: " + this.OAuthSettings.RefreshToken);
                }
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
            finally
            {
                RefreshUIForMarketplace();
            }
        }

        internal void SaveConnection()
        {
            // No validation happens here; buttonOK_Click validates before calling it.
            // ConnectionStore is recomputed on each read, so every save encrypts the current form
            // state.
            this._syncStore.SaveConnectionString(this.ConnectionName, this.ConnectionStore);
        }

        /// <summary>
        /// Salt, encrypted connection string, connection type and endpoint URI, as the agent
        /// stores them.
        /// </summary>
        private string ConnectionStore
        {
            get
            {
                // A new 16-byte salt is made on every read, so saving identical settings twice
                // gives different stored text.
                byte[] salt = Encryption.GenerateSalt(16);
                byte[] encrypted = Encryption.Encrypt(this.ConnectionString, salt, null);
                // Json.NET writes this tuple as Item1 to Item4, with both byte arrays as base64
                // strings. The URI stays in plain text beside the encrypted string.
                var item = new Tuple<byte[], byte[], string, string>(salt, encrypted, "HTTP", this.textBoxURI.Text);
                return JsonConvert.SerializeObject(item);
            }
        }

        private void ValidateInput()
        {
            // The friendly name is required only when its panel is shown, which matches when
            // buttonOK_Click saves.
            if (this.panelConnectionName.Visible && this.textBoxConnectionName.Text.Trim().Length == 0)
                throw new Exception("Please provide a friendly name for this connection.");
            if (this.textBoxURI.Text.Trim().Length == 0)
                throw new Exception("Please provide the HTTP Endpoint URI.");
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                ValidateInput();
                // Without a name field the dialog only hands the connection back to its caller.
                if (this.panelConnectionName.Visible)
                    SaveConnection();
                // DialogResult is set before Close so the caller that opened the dialog reads OK.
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
            // Closing through Cancel sets an explicit Cancel result, so the caller does not save.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void comboBoxAuthMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // None (0) needs no key; API Key, Basic, Bearer and Token use the key panel; Session
            // adds the session call and the returned-token options.
            int mode = this.comboBoxAuthMode.SelectedIndex;
            // For example, mode 2 (Basic) shows the key panel with User Id and Password labels,
            // hides the session parts and disables the query-string box.
            this.panelAPIKey.Visible = mode > 0;
            this.panelCustom.Visible = mode == 5;
            this.checkBoxSecurityToken.Visible = mode == 5;
            this.panelSecurityToken.Visible = mode == 5 && this.checkBoxSecurityToken.Checked;
            // Sending the key as a query parameter is offered only for API Key, and not once OAuth
            // settings exist.
            this.checkBoxSendAsQueryString.Enabled = mode == 1 && this.OAuthSettings == null;
            this.linkLabelJWT.Visible = mode == 5;
            switch (mode)
            {
                case 1:
                    this.labelKeyName.Text = "Parameter Name:";
                    this.labelKeyValue.Text = "API Key:";
                    break;
                case 2:
                    this.labelKeyName.Text = "User Id:";
                    this.labelKeyValue.Text = "Password:";
                    break;
                default:
                    this.labelKeyName.Text = "Parameter Name:";
                    this.labelKeyValue.Text = "Token:";
                    break;
            }
            RefreshUIForMarketplace();
        }

        private void checkBoxSecurityToken_CheckedChanged(object sender, EventArgs e)
        {
            // Testing Visible keeps the panel hidden when a checked box is itself hidden by a
            // non-session mode.
            this.panelSecurityToken.Visible = this.checkBoxSecurityToken.Visible && this.checkBoxSecurityToken.Checked;
        }

        private void radioButtonSecurityTokenQuery_CheckedChanged(object sender, EventArgs e)
        {
            // Each radio button enables only its own combo, so the inactive choice cannot be
            // edited.
            this.comboBoxSecurityHTTPParameter.Enabled = this.radioButtonSecurityTokenQuery.Checked;
            this.comboBoxSecurityAuthScheme.Enabled = this.radioButtonSendAuthHeader.Checked;
        }

        private void comboBoxSessionURI_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A listed token endpoint takes a form-encoded POST.
            if (this.comboBoxSessionURI.SelectedIndex >= 0)
            {
                this.comboBoxSessionVerb.Text = "POST";
                this.comboBoxSessionContentType.Text = "application/x-www-form-urlencoded";
            }
        }

        private void checkBoxCallsLimit_CheckedChanged(object sender, EventArgs e)
        {
            // In view-only mode the limit fields keep their state, but the bursting box below is
            // still recomputed.
            if (!_viewOnly)
            {
                this.textBoxMaxCalls.Enabled = this.checkBoxCallsLimit.Checked;
                this.comboBoxCallsWindow.Enabled = this.checkBoxCallsLimit.Checked;
                this.numericUpDownCallUnits.Enabled = this.checkBoxCallsLimit.Checked;
            }
            // Re-running the window handler keeps bursting in step when the limit is switched on
            // or off.
            comboBoxCallsWindow_SelectedIndexChanged(sender, e);
        }

        private void checkBoxKBLimit_CheckedChanged(object sender, EventArgs e)
        {
            if (!_viewOnly)
            {
                this.textBoxMaxKB.Enabled = this.checkBoxKBLimit.Checked;
                this.comboBoxKBWindow.Enabled = this.checkBoxKBLimit.Checked;
                this.numericUpDownKBUnits.Enabled = this.checkBoxKBLimit.Checked;
            }
            comboBoxKBWindow_SelectedIndexChanged(sender, e);
        }

        private void comboBoxCallsWindow_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Bursting is offered only when the limit is on and the window is longer than a second.
            this.checkBoxCallRateBursting.Enabled = this.checkBoxCallsLimit.Checked && this.comboBoxCallsWindow.SelectedIndex > 0;
        }

        private void comboBoxKBWindow_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same rule as for calls. Window index 0 or an unchecked limit disables KB bursting.
            this.checkBoxKBRateBursting.Enabled = this.checkBoxKBLimit.Checked && this.comboBoxKBWindow.SelectedIndex > 0;
        }

        private void buttonShowHide1_Click(object sender, EventArgs e)
        {
            // Toggles between '*' and '\0'. The null character turns masking off, so the key shows
            // in clear text.
            this.textBoxParamKey.PasswordChar = this.textBoxParamKey.PasswordChar == '*' ? '\0' : '*';
        }

        private void buttonShowHidePayload_Click(object sender, EventArgs e)
        {
            this.textBoxPayload.PasswordChar = this.textBoxPayload.PasswordChar == '*' ? '\0' : '*';
        }

        private void linkLabelOAuthToken_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            StartOAuthFlow();
        }

        private void linkLabelCopyToken_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The session token obtained with the current session settings.
                HttpConnection conn = new HttpConnection(this.ConnectionString);
                // The token comes from this refresh call, not from the key box. When it yields an
                // empty secret, the clipboard is left untouched.
                conn.RefreshTokenIfNeeded();
                if (!string.IsNullOrEmpty(conn.Secret))
                    Clipboard.SetText(conn.Secret);
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void linkLabelCopyRefreshOAuth_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With no OAuth settings, the null-conditional gives null and nothing is copied.
            if (!string.IsNullOrEmpty(this.OAuthSettings?.RefreshToken))
                Clipboard.SetText(this.OAuthSettings.RefreshToken);
        }

        private void linkLabelJWT_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The payload box takes the JWT built from the saved JWT settings.
                if (this.JWTConfig == null)
                    throw new Exception("No JWT settings are defined for this connection.");
                // The out token is discarded; only the encoded JWT string goes into the payload
                // box.
                this.textBoxPayload.Text = this.JWTConfig.BuildJWTToken(out Microsoft.IdentityModel.Tokens.SecurityToken token);
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }
    }
}
