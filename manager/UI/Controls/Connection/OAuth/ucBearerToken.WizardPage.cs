/*
 * Last page of an OAuth setup wizard, where a bearer token is obtained or refreshed and then
 * checked before saving. The page reports itself as final, offers no next page, and going back
 * builds a user-flow page that shares the same Settings. AutoStartBearerCall fills the secret and
 * info text, shows the service logo and starts a token request, unless an earlier call has already
 * succeeded. The refresh button sends Settings and LastAccessToken to the refresh endpoint and
 * writes the returned tokens into the text boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.DataSync.Http;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public partial class ucBearerToken : UserControl, IOAuthControl
    {
        public string LastAccessToken { get; set; }

        public bool IsFirstPage => false;

        public bool IsLastPage => true;

        /// <summary>
        /// True only when InvalidMessage returns an empty string, which means a token is present.
        /// </summary>
        public bool IsValid { get { return (InvalidMessage?.Length == 0); } }

        public string InvalidMessage
        {
            get
            {
                string ret = "";
                // A token made only of whitespace counts as missing.
                if (textBoxBearerToken.Text.Trim().Length == 0) ret = "A Bearer Token is required before saving this setting.";
                return ret;
            }
        }

        public void AutoStartBearerCall(string password, string infoMessage)
        {
            // Once a token call has succeeded, later calls do nothing, so entered values are not
            // overwritten.
            if (!_tokenCallCompletedSuccessfully)
            {
                textBoxSecret.Text = password;
                labelInfo.Text = infoMessage;
                if (Settings.OAuthConfig.logo != null)
                {
                    // Any logo failure is swallowed so that the token call below still runs.
                    try
                    {
                        if (Settings.OAuthConfig.logo.width != null)
                            pictureBoxServiceImg.Size = new Size(Settings.OAuthConfig.logo.width, Settings.OAuthConfig.logo.height);
                        if (Settings.OAuthConfig.logo.url != null && ((string)Settings.OAuthConfig.logo.url).Length > 0)
                            pictureBoxServiceImg.Load((string)Settings.OAuthConfig.logo.url);
                    }
                    catch
                    {
                    }
                }

                pictureBoxServiceImg.Visible = true;
                // Repaints so the filled fields and the logo show before the token request starts.
                this.Refresh();
                GetBearerToken(true);
            }
        }

        public IOAuthControl GetNextControl()
        {
            return null;
        }

        public IOAuthControl GetPrevControl()
        {
            // The previous page receives the same Settings object.
            IOAuthControl c = new ucOAuthUserFlow { Settings = this.Settings };
            return c;
        }

        public bool IsDZFromAppStore { get; set; } = false;

        private void buttonRefreshToken_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // At least one of the two URIs must be set, or the error message is shown.
                    if (textBoxBearerURL.Text.Trim().Length == 0
                        && textBoxRefreshURI.Text.Trim().Length == 0)
                        throw new Exception("Please set the Bearer Token URI to call or specify a Refresh Token URI.");

                    var brt = HttpConnection.RefreshBearerToken(this.Settings, this.LastAccessToken);
                    // A null result leaves the fields unchanged and shows no message.
                    if (brt != null)
                    {
                        if (brt.Success == false)
                            throw new Exception(brt.LastResponseString ?? "An error has occured.");

                        textBoxBearerToken.Text = brt.Token;
                        textBoxRefreshToken.Text = brt.RefreshToken;

                        MessageBox.Show(this, "The OAuth Refresh Token endpoint was called successfully and new tokens were retrieved.", "Success");
                    }
                    Cursor.Current = Cursors.WaitCursor;
                }
                catch (Exception ex)
                {
                    EnzoExceptionHandling.DisplayException(this, ex);
                }
            }
            finally
            {
                // Resets the cursor on every path, including after errors.
                Cursor.Current = Cursors.Default;
            }
        }

        private void buttonGetBearerToken_Click(object sender, EventArgs e)
        {
            GetBearerToken(false);
        }
    }
}
