/*
 * Moves an OAuth configuration between this control's text boxes, combo boxes and check boxes
 * through one dynamic property. The getter builds an OAuthSettings object from the current field
 * values. When a token URL is entered, it also attaches a nested anonymous object that describes
 * the token and refresh requests. The setter works the other way: it turns that nested object into
 * a JObject if needed, hands it to OAuthDisplay.Load to choose a prefill entry, copies the plain
 * values back into the fields, and then fills the token and refresh fields from
 * OAuthRefreshInfo.Build. Errors in parsing, prefill and refresh-info building are swallowed, so
 * later fields still load.
 */
using ZALBEFEN.DataSync.Http.OAuth;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

using System.Security.Cryptography;
using System.Net.Http;
using TelroVan.UI.Controls.Connection.OAuth;
using TelroVan.Management;

namespace TelroVan.UI.Controls.Connection
{
    public partial class ucOAuth2 : UserControl
    {
        /// <summary>
        /// The setter reads each member of value by name at run time, so any object with matching
        /// member names can be assigned, not just OAuthSettings.
        /// </summary>
        internal dynamic OAuthSettings
        {
            get
            {
                OAuthSettings config = new OAuthSettings();
                config.Client_Param = textBoxClientIdParam.Text;
                config.Client_Value = textBoxClientId.Text;
                config.ClientSecret = textBoxSecret.Text;
                config.Redirect_Param = textBoxRedirectParam.Text;
                config.Redirect_Value = textBoxRedirect.Text;
                config.ResponseType_Param = textBoxCodeParam.Text;
                config.ResponseType_Value = textBoxCode.Text;
                config.Scope_Param = textBoxScopeParam.Text;
                config.Scope_Value = textBoxScope.Text;
                config.OAuthURL = textBoxOAuthServiceURL.Text;
                config.OAuthTokenURL = textBoxBearerURL.Text;
                config.UserId = textBoxUserId.Text;
                // Fixed to false here whatever the fields hold.
                config.SendAsBasicAuth = false;
                config.BearerToken = textBoxBearerToken.Text;
                config.RefreshToken = textBoxRefreshToken.Text;
                // Uses the untrimmed length, so a box holding only spaces still counts as refresh
                // support, while the refresh behavior below checks the trimmed text.
                config.SupportsTokenRefresh = textBoxRefreshToken.Text.Length > 0;
                config.TokenQueryEncode = checkBoxEncodeQuery.Checked;
                config.TokenPayloadEncode = checkBoxEncodePayload.Checked;
                config.OAuthConfig = null;
                // OAuthConfig stays null when the token URL is blank or only whitespace.
                if (textBoxBearerURL.Text.Trim().Length > 0)
                {
                    // The snake_case member names become JSON keys when the setter serializes this
                    // anonymous object.
                    var tokenGenerate = new { grant_type = textBoxBearerGrant.Text.Trim(), method = comboBoxBearerVerb.Text.Trim(), authorization = comboBoxBearerAuth.Text.Trim(), query = textBoxParams.Text.Trim(), payload = textBoxPayload.Text.Trim(), uri = textBoxBearerURL.Text.Trim(), query_encode = checkBoxEncodeQuery.Checked };
                    // Stays null when there is no refresh token, which leaves
                    // refreshToken_behavior null.
                    dynamic tokenRefresh = null;
                    if (textBoxRefreshToken.Text.Trim().Length > 0)
                    {
                        tokenRefresh = new { grant_type = textBoxRefreshGrant.Text.Trim(), method = comboBoxRefreshVerb.Text.Trim(), authorization = comboBoxRefreshAuth.Text.Trim(), query = textBoxRefreshQuery.Text.Trim(), payload = textBoxRefreshPayload.Text.Trim(), uri = textBoxRefreshURI.Text.Trim(), query_encode = checkBoxRefreshEncodeURI.Checked };
                    }
                    config.OAuthConfig = new { token_behavior = tokenGenerate, refreshToken_behavior = tokenRefresh };
                }
                // Stored untrimmed, and the setter restores them as they were typed.
                config.SavedQueryParams = textBoxParams.Text;
                config.SavedPayload = textBoxPayload.Text;
                return config;
            }
            set
            {
                // A null assignment leaves every field as it is.
                if (value == null)
                    return;
                dynamic parseConfig = null; 
                // Anonymous objects, such as the one the getter builds, are sent through JSON into
                // a JObject, and other objects are passed on as they are. If OAuthConfig is null,
                // the GetType call throws, the catch swallows it, and parseConfig stays null.
                try { if(((Type)value.OAuthConfig.GetType()).IsAnonymousType()){
                    string json = JsonConvert.SerializeObject(value.OAuthConfig);
                    parseConfig = JsonConvert.DeserializeObject<JObject>(json);
                } else
                {
                    parseConfig = value.OAuthConfig;
                }} catch { }
                if (parseConfig != null)
                {
                    try{
                        SelectedOAuthSettings = OAuthDisplay.Load(parseConfig);
                        if (null != SelectedOAuthSettings)
                        {
                            // FindString returns the first item that begins with the display name,
                            // or -1 if none does, in which case the prefill selection is left
                            // alone.
                            int iprovider = comboBoxPrefill.FindString(SelectedOAuthSettings.DisplayName);
                            if (!(iprovider < 0))
                                comboBoxPrefill.SelectedIndex = iprovider;
                        }
                    } catch { }

                }
                textBoxClientIdParam.Text = value.Client_Param;
                textBoxClientId.Text = value.Client_Value;
                textBoxSecret.Text = value.ClientSecret;
                textBoxRedirectParam.Text = value.Redirect_Param;
                textBoxRedirect.Text = value.Redirect_Value;
                textBoxCodeParam.Text = value.ResponseType_Param;
                textBoxCode.Text = value.ResponseType_Value;
                textBoxScopeParam.Text = value.Scope_Param;
                textBoxScope.Text = value.Scope_Value;
                textBoxOAuthServiceURL.Text = value.OAuthURL;
                textBoxBearerURL.Text = value.OAuthTokenURL;
                // A missing user id is shown as an empty box.
                textBoxUserId.Text = value.UserId == null ? "" : value.UserId;
                textBoxBearerToken.Text = value.BearerToken;
                textBoxRefreshToken.Text = value.RefreshToken;
                
                checkBoxEncodePayload.Checked = value.TokenPayloadEncode;
                checkBoxEncodeQuery.Checked = value.TokenQueryEncode;
                // If either saved value is non-empty, both are restored, even if the other is
                // null. Only when both are empty does UpdateBody run.
                if (!string.IsNullOrEmpty(value.SavedQueryParams) || !string.IsNullOrEmpty(value.SavedPayload)){
                    textBoxParams.Text = value.SavedQueryParams;
                    textBoxPayload.Text = value.SavedPayload;
                } else
                {
                    UpdateBody();
                }
                // OAuthRefreshInfo - autopopulate bearer token fields
                OAuthRefreshInfo jsonRaw = null;
                // If Build throws, jsonRaw stays null and both blocks below are skipped.
                try { jsonRaw = OAuthRefreshInfo.Build(value); } catch { }

                // bearer token
                try
                {
                    if (null != jsonRaw && null!= jsonRaw.token_behavior)
                    { 
                        // Each field is overwritten only by a non-null value, so otherwise it
                        // keeps its earlier text. The token URI, query and payload come from the
                        // assignments above instead.
                        if (jsonRaw.token_behavior.grant_type!=null)
                            textBoxBearerGrant.Text = jsonRaw.token_behavior.grant_type;
                        if (jsonRaw.token_behavior.method != null)
                            comboBoxBearerVerb.Text = jsonRaw.token_behavior.method;
                        if (jsonRaw.token_behavior.authorization != null)
                            comboBoxBearerAuth.Text = jsonRaw.token_behavior.authorization;
                    }
                }
                catch { }
                
                // referesh token
                try
                {
                    if (null != jsonRaw && null != jsonRaw.refreshToken_behavior)
                    {
                        if (jsonRaw.refreshToken_behavior.grant_type != null)
                            textBoxRefreshGrant.Text = jsonRaw.refreshToken_behavior.grant_type;
                        if (jsonRaw.refreshToken_behavior.method != null)
                            comboBoxRefreshVerb.Text = jsonRaw.refreshToken_behavior.method;
                        if (jsonRaw.refreshToken_behavior.uri != null)
                            textBoxRefreshURI.Text = jsonRaw.refreshToken_behavior.uri;
                        if (jsonRaw.refreshToken_behavior.payload != null)
                            textBoxRefreshPayload.Text = jsonRaw.refreshToken_behavior.payload;
                        if (jsonRaw.refreshToken_behavior.query != null)
                            textBoxRefreshQuery.Text = jsonRaw.refreshToken_behavior.query;
                        if (jsonRaw.refreshToken_behavior.authorization != null)
                            comboBoxRefreshAuth.Text = jsonRaw.refreshToken_behavior.authorization;
                        // Unlike the text fields, this flag is set whenever a refresh behavior
                        // exists.
                        checkBoxRefreshEncodeURI.Checked = jsonRaw.refreshToken_behavior.query_encode;
                    }
                }
                catch { }
            }
        }
    }
}
