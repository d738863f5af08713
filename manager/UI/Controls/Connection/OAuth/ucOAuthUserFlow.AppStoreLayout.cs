/*
 * Applies the app-store layout once when the control loads: it hides the client-id, auth-URL and
 * token-request controls, rewrites the instructions for pasting a code, and widens the token box.
 * It also shows a logo that is sized and loaded from the dynamic OAuth config.
 */
using System;
using System.Dynamic;
using System.Windows.Forms;

using Newtonsoft.Json;

namespace TelroVan.UI.Controls.Connection.OAuth
{
	public partial class ucOAuthUserFlow : UserControl, IOAuthControl
	{
		private void ucOAuthUserFlow_Load(object sender, EventArgs e)
		{
			if (IsDZFromAppStore && !_loaded)
			{
				this.buttonShowHideClientId.Visible = false;
				this.textBoxClientIdParam.Visible = false;
				this.labelClientId.Visible = false;
				this.textBoxClientId.Visible = false;
				this.panelExtraInfo.Visible = false;
				this.labelInfo.Text = @"Follow the the client-flow authentication screens. Once you have obtained a code, click Next.";
				this.labelAdditionalInfo.Text = @"Paste the authorization code above and click Next to generate your tokens.";
				this.labelAuthURL.Visible = false;
				this.buttonGetOAuthToken.Visible = false;
				labelListeningOn.Visible = false;
				// Computed before the box moves. For example, a width of 300 and a button left of
				// 12 give 312.
				var generateWidth = textBoxAccessToken.Width + buttonGetOAuthToken.Left;
				textBoxAccessToken.Left = labelTitle.Left = buttonGetOAuthToken.Left;
				textBoxAccessToken.Width = generateWidth;
				if(Settings.OAuthConfig.logo != null)
				{
					try
					{
						if(Settings.OAuthConfig.logo.width != null)
						{
							try
							{
								// A missing or non-numeric height throws on the dynamic
								// comparison; the empty catch leaves the size unchanged.
								if(Settings.OAuthConfig.logo.width > 0 && Settings.OAuthConfig.logo.height > 0)
								{
									pictureBoxServiceImg.Size = new System.Drawing.Size(Settings.OAuthConfig.logo.width, Settings.OAuthConfig.logo.height);
								}
							}
							catch { }
						}
						if(Settings.OAuthConfig.logo.url != null && ((string)Settings.OAuthConfig.logo.url).Length > 0)
						{
							pictureBoxServiceImg.Load((string)Settings.OAuthConfig.logo.url);
						}
					}
					catch { }
				}
				// The logo box is shown even if loading failed or no logo is configured.
				this.pictureBoxServiceImg.Visible = true;
				_loaded = true;
			}
		}
	}
}
