/*
 * Switches the HTTP endpoint form between a registered marketplace OAuth app and manual key-based
 * authentication, and handles disconnecting. RefreshUIForMarketplace decides which controls are
 * visible or enabled from IsMarketplaceApp and HasOAuthToken. The form load, URI edits and
 * disconnect all call it, so the UI is recomputed after each of these events. The disconnect URL
 * is stored in the link label's Tag during a refresh and read back when the link is clicked.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.APISpec;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.OAuth;

namespace TelroVan
{
	public partial class FormHttpEndpoint : Form
	{
		private void FormHttpEndpoint_Load(object sender, EventArgs e)
		{
			// The connect button is raised above any controls that overlap it before visibility is
			// applied.
			buttonMarketConnect.BringToFront();
			this.RefreshUIForMarketplace();
		}

		/// <summary>
		/// True only when every object in the settings chain exists and the marketplace settings
		/// say the app is registered, so a null at any level yields false instead of throwing.
		/// </summary>
		private bool IsMarketplaceApp
		{
			get
			{
				return this.OAuthSettings != null
							 && this.OAuthSettings.OAuthConfig != null
							 && this.OAuthSettings.OAuthConfig.marketPlaceSettings != null
							 && this.OAuthSettings.OAuthConfig.marketPlaceSettings.isRegistered;
			}
		}

		private bool HasOAuthToken
		{
			get
			{
				return this.OAuthSettings != null && !string.IsNullOrEmpty(OAuthSettings.BearerToken);
			}
		}

		private bool AreImagesLoaded { get; set; } = false;


		private void RefreshUIForMarketplace()
		{
			this.textBoxParamKey.Visible = this.buttonShowHide1.Visible =
				 this.labelKeyValue.Visible = this.textBoxParamName.Visible =
				  this.labelKeyName.Visible = this.checkBoxBase64.Visible =
				  this.checkBoxSendAsQueryString.Visible = !this.IsMarketplaceApp;

			// The token links appear only for the auth mode at index 3 outside marketplace mode.
			bool showOAuthTokenLinks = this.comboBoxAuthMode.SelectedIndex == 3 && !this.IsMarketplaceApp;
			this.linkLabelCopyRefreshOAuth.Visible = showOAuthTokenLinks;
			this.linkLabelOAuthToken.Visible = showOAuthTokenLinks;

			if (this.IsMarketplaceApp)
			{
				this.comboBoxAuthMode.Enabled = false;

				// Logos are fetched once per form. The flag is set afterwards even if loading
				// failed, so later refreshes do not refetch or retry.
				if (!AreImagesLoaded)
				{
					try
					{
						string logo = this.OAuthSettings.OAuthConfig.logo.url;

						if (!string.IsNullOrEmpty(logo))
						{
							pictureBoxSvcLogo.Load(logo);
							this.pictureBoxSvcLogo.Visible = true;
						}
					}
					catch
					{
					}

					try
					{
						string logo = this.OAuthSettings.OAuthConfig.logo.connectUrl;

						if (!string.IsNullOrEmpty(logo))
						{
							// A temporary PictureBox downloads the image from the URL so that its
							// bitmap can be put on the button.
							PictureBox pictureBox = new PictureBox();

							pictureBox.Load(logo);
							this.buttonMarketConnect.Image = pictureBox.Image;

							this.buttonMarketConnect.Visible = true;
						}
					}
					catch
					{

					}
				}

				this.AreImagesLoaded = true;

				this.linkLabelDisconnect.Enabled = true;

				string disconnectURL = OAuthSettings.OAuthConfig.disconnectURL;
				this.linkLabelDisconnect.Tag = disconnectURL;
				// Exactly one of these two controls is visible. For example, with a token but a
				// null disconnect URL, the connect button shows and the disconnect link is hidden.
				this.buttonMarketConnect.Visible = !this.HasOAuthToken || disconnectURL == null;
				this.linkLabelDisconnect.Visible = this.HasOAuthToken && disconnectURL != null;

				// Marketplace apps are forced into mode index 3, and the combo box was disabled
				// above so the user cannot change it.
				if (this.comboBoxAuthMode.SelectedIndex != 3 && this.IsMarketplaceApp)
				{
					this.comboBoxAuthMode.SelectedIndex = 3;
				}
			}
			else
			{
				this.comboBoxAuthMode.Enabled = true;
				this.linkLabelDisconnect.Visible = false;
				this.buttonMarketConnect.Visible = false;
				this.pictureBoxSvcLogo.Visible = false;
			}
		}

		private void textBoxURI_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.textBoxURI.Text.Length == 0)
				{
					this.pictureBoxUrlError.Visible = false;
				}
				else
				{
					bool hasError = (this.textBoxURI.Text.Contains("<") && this.textBoxURI.Text.Contains(">")) || (this.textBoxURI.Text.Contains("{") && this.textBoxURI.Text.Contains("}"));

					this.pictureBoxUrlError.Visible = hasError;

					if (hasError)
					{
						this.toolTip1.SetToolTip(this.pictureBoxUrlError, "Please replace the parameter in the URI");

						var urlToken = this.textBoxURI.Text.FindNextToken("{", "}");

						// The tooltip names the brace token first and falls back to the
						// angle-bracket token when that one comes back empty.
						if (string.IsNullOrEmpty(urlToken))
							urlToken = this.textBoxURI.Text.FindNextToken("<", ">");

						string msg = "Please replace the '" + urlToken + "' parameter in the URI.";

						this.toolTip1.SetToolTip(this.pictureBoxUrlError, msg);
					}
				}
			}
			catch
			{
			}
			finally
			{
				this.RefreshUIForMarketplace();
			}
		}


		private void buttonConnect_Click(object sender, EventArgs e)
		{
			this.TryConnect();
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.buttonHelp.Tag != null && this.buttonHelp.Tag.ToString().ToLower().StartsWith("https://www.vendor-help.example/"))
					Process.Start(this.buttonHelp.Tag.ToString());
			}
			catch
			{

			}
		}

		private void buttonQBOAuth_Click(object sender, EventArgs e)
		{
			this.StartOAuthFlow();
		}


		private void linkLabelDisconnect_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				try
				{
					string serviceName = this.OAuthSettings.OAuthConfig.serviceName;

					if (string.IsNullOrEmpty(serviceName))
						serviceName = "this service";

					if (MessageBox.Show(this, "You are about to disconnect from " + serviceName + ". Any scheduled jobs using this connection will stop working. Continue?", "Disconnect from " + serviceName + "?", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// This URL is the disconnect URL that RefreshUIForMarketplace stored in
						// the Tag.
						string url = (string)this.linkLabelDisconnect.Tag;

						// The bearer token is escaped and posted as a form-urlencoded body.
						var postVars = "token=" + Uri.EscapeDataString(this.OAuthSettings.BearerToken);

						HttpConnection conn = new HttpConnection(this.ConnectionString);
						HttpOperation oper = new HttpOperation(conn);
						oper.ExecSend(postVars, "post", url, "application/x-www-form-urlencoded", null, null, 10, true, true);

						// The local tokens are cleared once the post completes. A failure to save
						// is then ignored, so the UI still shows the user as disconnected.
						this.OAuthSettings.BearerToken = "";
						this.OAuthSettings.RefreshToken = "";

						try
						{
							this.SaveConnection();
						}
						catch
						{

						}

						MessageBox.Show(this, "You are now disconnected from " + serviceName + ".", "Success", MessageBoxButtons.OK);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error");

					// If anything fails, the tokens are also cleared, so the refresh below brings
					// back the connect button.
					this.OAuthSettings.BearerToken = "";
					this.OAuthSettings.RefreshToken = "";
				}
			}
			finally
			{
				this.RefreshUIForMarketplace();
			}
		}


		protected override void Dispose(bool disposing)
		{
			// The designer-created components are disposed only on an explicit dispose, before the
			// base form releases its own resources.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
