/*
 * Handles the UI events of the OAuth2 connection control: choosing a preset, editing scopes,
 * masking secrets, switching the secret mode, fetching new tokens and showing hover help panels. A
 * preset chosen in comboBoxPrefill becomes SelectedOAuthSettings, and SetOAuthSettings reaches the
 * same handler by selecting the item whose key matches and can lock the combo. Edits to the client
 * id, secret and user id each call UpdateBody. Every try block except the token refresh swallows
 * exceptions silently.
 */
using TelroVan.UI.Job.Support;
using System;
using System.Drawing;
using System.Windows.Forms;
using TelroVan.UI.Controls.Connection.OAuth;

namespace TelroVan.UI.Controls.Connection
{
    public partial class ucOAuth2 : UserControl
    {
        private void comboBoxPrefill_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // When nothing is selected, the cast yields null. The next line then throws, and
                // the catch leaves labelDevOnly as it was.
                SelectedOAuthSettings = (OAuthDisplay)comboBoxPrefill.SelectedItem;
                labelDevOnly.Visible = SelectedOAuthSettings.IsDevOnly;
            }
            catch { }
        }

        internal void SetOAuthSettings(string settingKey, bool freeze = false)
        {
            /*
             * When called to deserialize a connection or set a pre-defined OAuth connection
             * you can specify if the connection type can be changed or not by the user.
             */
            try
            {
                // The -1 sentinel means that when no key matches, both the selection and the
                // combo's Enabled state stay untouched. Keys are compared with ==, so the match is
                // exact and case-sensitive.
                var selectedIndex = -1;
                for (var i = 0; i < comboBoxPrefill.Items.Count; i++)
                {
                    if (((OAuthDisplay)comboBoxPrefill.Items[i]).Key == settingKey)
                    {
                        selectedIndex = i;
                        break;
                    }
                }

                if (selectedIndex >= 0)
                {
                    // Changing SelectedIndex raises SelectedIndexChanged, which updates
                    // SelectedOAuthSettings. Reselecting the current index raises no event.
                    comboBoxPrefill.SelectedIndex = selectedIndex;
                    comboBoxPrefill.Enabled = !freeze;
                }
            }
            catch { }
        }

        private void buttonScopes_Click(object sender, EventArgs e)
        {
            try
            {
                var manager = new FormManageScopes();
                manager.SetScopes(AvailableScopes, ScopeHttpRef, LockScopeSelection);
                // Both spaces and commas count as separators, so "read, write admin" gives the
                // three scopes read, write and admin.
                manager.SelectedScopes = textBoxScope.Text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (manager.ShowDialog(this) == DialogResult.OK)
                {
                    // The scopes are written back only on OK and are joined with ScopeDelimiter,
                    // so the text box is normalised to that delimiter. Cancelling keeps the typed
                    // text.
                    textBoxScope.Text = string.Join(ScopeDelimiter, manager.SelectedScopes);
                }
            }
            catch { }
        }

        private void textBoxClientId_TextChanged(object sender, EventArgs e)
        {
            UpdateBody();
        }

        private void textBoxSecret_TextChanged(object sender, EventArgs e)
        {
            UpdateBody();
        }

        private void buttonShowHideClientSecret_Click(object sender, EventArgs e)
        {
            try
            {
                // A PasswordChar of '\0' turns masking off and shows the plain text. Any other
                // value is treated as masked and is reset to '*'.
                if (textBoxSecret.PasswordChar == '*')
                    textBoxSecret.PasswordChar = '\0';
                else
                    textBoxSecret.PasswordChar = '*';
            }
            catch { }
        }

        private void buttonShowHideBearer_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxBearerToken.PasswordChar == '*')
                    textBoxBearerToken.PasswordChar = '\0';
                else
                    textBoxBearerToken.PasswordChar = '*';
            }
            catch { }
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // This only toggles masking of the refresh token. buttonRefreshToken_Click is the
                // handler that fetches new tokens.
                if (textBoxRefreshToken.PasswordChar == '*')
                    textBoxRefreshToken.PasswordChar = '\0';
                else
                    textBoxRefreshToken.PasswordChar = '*';
            }
            catch { }
        }

        private void textBoxUserId_TextChanged(object sender, EventArgs e)
        {
            UpdateBody();
        }

        private void buttonRefreshToken_Click(object sender, EventArgs e)
        {
            try
            {
                // At least one of the bearer URL or the refresh URI must be non-blank after
                // trimming. The exception goes to the catch below and is shown to the user.
                if (textBoxBearerURL.Text.Trim().Length == 0 &&
                    textBoxRefreshURI.Text.Trim().Length == 0)
                    throw new Exception("Please set the URL to use to obtain the OAuth Bearer Token or specify a Refresh Token URI.");

                Cursor.Current = Cursors.WaitCursor;

                // OAuthSettings is cast to dynamic, so the RefreshBearerToken overload is resolved
                // at run time. A null result leaves both token boxes unchanged and shows no
                // message.
                ZALBEFEN.DataSync.Http.OAuth.BearerTokenResult results = ZALBEFEN.DataSync.Http.HttpConnection.RefreshBearerToken((dynamic)OAuthSettings);
                if (results != null)
                {
                    textBoxBearerToken.Text = results.Token;
                    textBoxRefreshToken.Text = results.RefreshToken;

                    MessageBox.Show(this, "The OAuth Refresh Token endpoint was called successfully and new tokens were retrieved.", "Success");
                }
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
            finally
            {
                // This runs in finally, so the cursor is restored even when validation throws.
                Cursor.Current = Cursors.Default;
            }
        }

        private void comboBoxSecretMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Any other index, such as -1 with nothing selected, leaves the layout as it is.
                switch (comboBoxSecretMode.SelectedIndex)
                {
                    case 0:
                        textBoxUserId.Enabled = true;
                        // Enabled was just set to true, so the secret box always lands 5 pixels to
                        // the right of the user id box.
                        textBoxSecret.Left = textBoxUserId.Left + (textBoxUserId.Enabled ? textBoxUserId.Width + 5 : 0);
                        break;
                    case 1:
                        textBoxUserId.Enabled = false;
                        textBoxSecret.Left = textBoxUserId.Left;
                        break;
                }
            }
            catch { }
        }

        private void pictureBoxHelpParams_MouseEnter(object sender, EventArgs e)
        {
            ShowHelp(sender);
        }

        private void pictureBoxHelpParams_MouseLeave(object sender, EventArgs e)
        {
            HideHelp(sender);
        }

        private void ShowHelp(object sender)
        {
            try
            {
                // The Tag of the help icon holds the Name of its panel. Controls.Find searches
                // nested controls, and [0] throws when no panel has that name, which is then
                // swallowed.
                var tag = ((Control)sender).Tag.ToString();
                var parent = Controls.Find(tag, true)[0];
                Control childControl = null;
                foreach (Control cli in parent.Controls)
                {
                    if (cli is Label && cli.Parent == parent)
                    {
                        childControl = cli;
                        break;
                    }
                }

                if (childControl != null)
                {
                    // The panel is sized around its first Label plus a 10-pixel margin. A label
                    // 200 wide at Top 8 and 40 high gives a panel of 210 by 58.
                    var width = childControl.Width + 10;
                    var height = childControl.Height + childControl.Top + 10;
                    parent.Size = new Size(width, height);
                    parent.BringToFront();
                    parent.Visible = true;
                }
            }
            catch { }
        }

        private void HideHelp(object sender)
        {
            try
            {
                var tag = ((Control)sender).Tag.ToString();
                var parent = Controls.Find(tag, true)[0];

                parent.Visible = false;
            }
            catch { }
        }

        /// <summary>
        /// Disposes the components container and then lets UserControl release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
