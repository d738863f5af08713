/*
 * Moves OAuth bearer-token settings between a settings object and this control's text boxes, combo
 * boxes and check boxes. The setter stores the object in the shared _settings field and fills the
 * controls from its flat properties, then from the nested token and refresh behaviour objects in
 * its OAuth config. The getter does the reverse only when _settings is not null: it writes the
 * controls back into that same object and rebuilds both behaviour objects. The setter ends by
 * running the refresh URI change handler.
 */
using ZALBEFEN.DataSync.Http.OAuth;
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.OAuth
{
	public partial class ucBearerToken : UserControl, IOAuthControl
	{
		public OAuthSettings Settings
		{
			get
			{
				if(_settings != null)
				{
					_settings.ClientSecret = textBoxSecret.Text;
					_settings.OAuthTokenURL = textBoxBearerURL.Text;
					// A user id is kept only in secret mode 0; in any other mode it is stored as
					// null, which the setter later shows as an empty box.
					_settings.UserId = (comboBoxSecretMode.SelectedIndex == 0) ? textBoxUserId.Text : null;
					_settings.BearerToken = textBoxBearerToken.Text;
					_settings.RefreshToken = textBoxRefreshToken.Text;
					_settings.TokenPayloadEncode = checkBoxEncodePayload.Checked;
					_settings.TokenQueryEncode = checkBoxEncodeQuery.Checked;
					_settings.SavedPayload = textBoxPayload.Text;
					_settings.SavedQueryParams = textBoxBearerQuery.Text;
					// Refresh support is flagged true every time, whether or not a refresh token
					// was entered.
					_settings.SupportsTokenRefresh = true;
					// hasUserName records the same secret-mode choice used for UserId, so the
					// setter can restore the combo box from it.
					dynamic p = new
					{
						grant_type = textBoxBearerGrant.Text,
						method = comboBoxBearerVerb.Text,
						hasUserName = comboBoxSecretMode.SelectedIndex == 0,
						authorization = comboBoxBearerAuth.Text,
						query = textBoxBearerQuery.Text,
						payload = textBoxPayload.Text,
						query_encode = checkBoxEncodeQuery.Checked,
						payload_encode = checkBoxEncodePayload.Checked,
					};
					// Serializing the anonymous object and deserializing it without a target type
					// turns it into a Newtonsoft JSON object, so the setter can read members such
					// as grant_type from it by name.
					string tokenSett = JsonConvert.SerializeObject(p);
					dynamic obj = JsonConvert.DeserializeObject(tokenSett);
					_settings.OAuthConfig.token_behavior = obj;
					// A refresh token that is empty or only whitespace clears the refresh
					// behaviour to null instead of building one.
					if(textBoxRefreshToken.Text.Trim().Length > 0)
					{
						// force_refresh, expiration_time and content_type are fixed values here;
						// only the other members come from the refresh controls.
						dynamic refreshObj = new
						{
							force_refresh = false,
							expiration_time = "0",
							tokenUrl = textBoxRefreshURI.Text,
							method = comboBoxRefreshVerb.Text,
							authorization = comboBoxRefreshAuth.Text,
							grant_type = textBoxRefreshGrant.Text,
							content_type = "application/x-www-form-urlencoded",
							query = textBoxRefreshQuery.Text,
							payload = textBoxRefreshPayload.Text,
							query_encode = checkBoxRefreshEncodeURI.Checked,
							payload_encode = checkBoxRefreshEncodePayload.Checked
						};
						string refreshSett = JsonConvert.SerializeObject(refreshObj);
						dynamic obj2 = JsonConvert.DeserializeObject(refreshSett);
						_settings.OAuthConfig.refreshToken_behavior = obj2;
					}
					else
					{
						_settings.OAuthConfig.refreshToken_behavior = null;
					}
				}
				return _settings;
			}
			set
			{
				// The field is assigned before the null check, so passing null leaves _settings
				// null and the getter then returns null without reading the controls.
				_settings = value;
				if(_settings == null)
					throw new ArgumentNullException("INTERNAL ERROR: settings cannot be null");
				textBoxSecret.Text = value.ClientSecret;
				textBoxBearerURL.Text = value.OAuthTokenURL;
				textBoxUserId.Text = (value.UserId == null) ? "" : value.UserId;
				textBoxBearerToken.Text = value.BearerToken;
				textBoxRefreshToken.Text = value.RefreshToken;
				checkBoxEncodePayload.Checked = value.TokenPayloadEncode;
				checkBoxEncodeQuery.Checked = value.TokenQueryEncode;

				if(value.OAuthConfig != null)
				{
					// An empty token URL is filled first from the service spec and then, if still
					// empty, from the config's tokenUrl; any error from the spec lookup is
					// ignored.
					if(textBoxBearerURL.Text == "")
					{
						try
						{
							OAuthServiceSpec svcSpec = OAuthServiceSpec.Get(_settings.OAuthConfig, true);
							if(svcSpec != null)
								textBoxBearerURL.Text = svcSpec.Service_TokenURI;
						}
						catch {  }
						if (textBoxBearerURL.Text == "")
							textBoxBearerURL.Text = value.OAuthConfig.tokenUrl;
					}
					if(value.OAuthConfig.token_behavior != null && value.OAuthConfig.token_behavior.grant_type != null)
					{
						textBoxBearerGrant.Text = (String)(value.OAuthConfig.token_behavior.grant_type);
					}
					if(value.OAuthConfig.token_behavior != null && value.OAuthConfig.token_behavior.method != null)
					{
						try
						{
							// The stored method is upper-cased before the exact match, so "post"
							// selects "POST"; an unmatched method falls back to the first verb.
							int i = comboBoxBearerVerb.FindStringExact(((string)(value.OAuthConfig.token_behavior.method)).ToUpper());
							if(i >= 0)
								comboBoxBearerVerb.SelectedIndex = i;
							else
								comboBoxBearerVerb.SelectedIndex = 0;
						}
						catch {  }
					}
					if(value.OAuthConfig.token_behavior != null && value.OAuthConfig.token_behavior.hasUserName != null)
					{
						try
						{
							// true selects secret mode 0, the mode in which the getter keeps
							// UserId.
							if((bool)(value.OAuthConfig.token_behavior.hasUserName))
								comboBoxSecretMode.SelectedIndex = 0;
							else
								comboBoxSecretMode.SelectedIndex = 1;
						}
						catch {  }
					}
					if(value.OAuthConfig.token_behavior != null && value.OAuthConfig.token_behavior.authorization != null)
					{
						try
						{
							string s = (string)(value.OAuthConfig.token_behavior.authorization);
							// "Basic" in any letter case selects index 1; any other value selects
							// index 0.
							if(s.ToLower() == "basic")
								comboBoxBearerAuth.SelectedIndex = 1;
							else
								comboBoxBearerAuth.SelectedIndex = 0;
						}
						catch {  }
					}
					if(value.OAuthConfig.token_behavior != null && value.OAuthConfig.token_behavior.query != null)
					{
						textBoxBearerQuery.Text = (String)(value.OAuthConfig.token_behavior.query);
					}
					if(value.OAuthConfig.token_behavior != null && value.OAuthConfig.token_behavior.payload != null)
					{
						textBoxPayload.Text = (String)(value.OAuthConfig.token_behavior.payload);
					}
					// These check boxes were already set from the flat encode flags, so a readable
					// behaviour value overrides them, and a failed bool cast keeps the earlier
					// value.
					if(value.OAuthConfig.token_behavior != null && value.OAuthConfig.token_behavior.query_encode != null)
					{
						try
						{
							checkBoxEncodeQuery.Checked = (bool)(value.OAuthConfig.token_behavior.query_encode);
						}
						catch {  }
					}
					if(value.OAuthConfig.token_behavior != null && value.OAuthConfig.token_behavior.payload_encode != null)
					{
						try
						{
							checkBoxEncodePayload.Checked = (bool)(value.OAuthConfig.token_behavior.payload_encode);
						}
						catch {  }
					}
				}
				
				if(value.OAuthConfig != null && value.OAuthConfig.refreshToken_behavior != null)
				{
					if(value.OAuthConfig.refreshToken_behavior.grant_type != null)
					{
						textBoxRefreshGrant.Text = (String)(value.OAuthConfig.refreshToken_behavior.grant_type);
					}
					if(value.OAuthConfig.refreshToken_behavior.method != null)
					{
						try
						{
							// Unlike the token verb, an unmatched refresh method leaves the
							// current selection unchanged.
							int i = comboBoxRefreshVerb.FindStringExact(((string)(value.OAuthConfig.refreshToken_behavior.method)).ToUpper());
							if(i >= 0)
								comboBoxRefreshVerb.SelectedIndex = i;
						}
						catch {  }
					}
					if(value.OAuthConfig.refreshToken_behavior.authorization != null)
					{
						try
						{
							string s = (string)(value.OAuthConfig.refreshToken_behavior.authorization);
							if(s.ToLower() == "basic")
								comboBoxRefreshAuth.SelectedIndex = 1;
							else
								comboBoxRefreshAuth.SelectedIndex = 0;
						}
						catch {  }
					}
					if(value.OAuthConfig.refreshToken_behavior.query != null)
					{
						textBoxRefreshQuery.Text = (String)(value.OAuthConfig.refreshToken_behavior.query);
					}
					if(value.OAuthConfig.refreshToken_behavior.payload != null)
					{
						textBoxRefreshPayload.Text = (String)(value.OAuthConfig.refreshToken_behavior.payload);
					}
					if(value.OAuthConfig.refreshToken_behavior.query_encode != null)
					{
						try
						{
							checkBoxRefreshEncodeURI.Checked = (bool)(value.OAuthConfig.refreshToken_behavior.query_encode);
						}
						catch {  }
					}
					if(value.OAuthConfig.refreshToken_behavior.payload_encode != null)
					{
						try
						{
							checkBoxRefreshEncodePayload.Checked = (bool)(value.OAuthConfig.refreshToken_behavior.payload_encode);
						}
						catch {  }
					}
				}
				
				// If either saved value is non-empty, both boxes are overwritten, so an empty
				// saved query or payload blanks a value loaded from the behaviour object.
				if(!String.IsNullOrEmpty(value.SavedQueryParams) || !String.IsNullOrEmpty(value.SavedPayload))
				{
					textBoxBearerQuery.Text = value.SavedQueryParams;
					textBoxPayload.Text = value.SavedPayload;
				}
				// Runs the refresh URI text-changed handler once after loading, with null sender
				// and event args.
				textBoxRefreshURI_TextChanged(null, null);
			}
		}
	}
}
