/*
 * The Settings property keeps an OAuth settings object and this control's text boxes in step.
 * Reading it copies the current parameter names and values from the text boxes into the stored
 * object before returning it. Writing it stores the object, fills the text boxes from it, and then
 * reads the dynamic OAuthConfig JSON. That JSON decides which panel shows, the displayed URI and
 * step message, the scope behaviour, and defaults for redirect, scope and response type.
 */
using ZALBEFEN.DataSync.Http.OAuth;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public partial class ucOAuthUserFlow : UserControl, IOAuthControl
    {
        public OAuthSettings Settings
        {
            get
            {
                // When the stored object is null, the getter returns null and reads no text boxes.
                if (_settings != null)
                {
                    _settings.Client_Param = textBoxClientIdParam.Text;
                    _settings.Client_Value = textBoxClientId.Text;

                    _settings.Redirect_Param = textBoxRedirectParam.Text;
                    _settings.Redirect_Value = textBoxRedirect.Text;

                    _settings.ResponseType_Param = textBoxCodeParam.Text;
                    _settings.ResponseType_Value = textBoxCode.Text;

                    _settings.Scope_Param = textBoxScopeParam.Text;
                    _settings.Scope_Value = textBoxScope.Text;
                }
                return _settings;
            }
            set
            {
                // The value is stored before the null check, so assigning null leaves _settings
                // null and then throws.
                _settings = value;

                if (_settings == null)
                    throw new ArgumentNullException("INTERNAL ERROR: settings cannot be null");

                dynamic oauthConfig = _settings.OAuthConfig;

                // Both the config and its member are checked first, because member access on a
                // null dynamic value throws at run time.
                string authorizeUrl = (oauthConfig == null || oauthConfig.authorizeUrl == null) ? null : oauthConfig.authorizeUrl;

                // This branch only hides the details panel and shows the other one. A later
                // assignment that has an authorize URL does not switch them back.
                if (string.IsNullOrEmpty(authorizeUrl))
                {
                    panelDetails.Visible = false;
                    panelNoAuthRequired.Visible = true;
                }

                // A salmon background marks that no bearer token has been obtained yet.
                if (_settings.BearerToken == null)
                    textBoxAccessToken.BackColor = Color.LightSalmon;
                else
                    textBoxAccessToken.BackColor = Color.White;

                // Parameter names replace the text box only when they are non-empty, so a box
                // keeps the name it already holds. Values are always copied, even when null.
                if (_settings.Client_Param?.Length > 0)
                    textBoxClientIdParam.Text = _settings.Client_Param;
                textBoxClientId.Text = _settings.Client_Value;

                if (_settings.Redirect_Param?.Length > 0)
                    textBoxRedirectParam.Text = _settings.Redirect_Param;
                textBoxRedirect.Text = _settings.Redirect_Value;

                if (_settings.ResponseType_Param?.Length > 0)
                    textBoxCodeParam.Text = _settings.ResponseType_Param;
                textBoxCode.Text = _settings.ResponseType_Value;

                if (_settings.Scope_Param?.Length > 0)
                    textBoxScopeParam.Text = _settings.Scope_Param;
                textBoxScope.Text = _settings.Scope_Value;

                if (textBoxRedirect.Text.Trim().Length == 0)
                {
                    if (_settings.OAuthConfig?.redirectURL != null)
                        textBoxRedirect.Text = _settings.OAuthConfig?.redirectURL;
                    else
                        textBoxRedirect.Text = "http://localhost";
                }

                if (oauthConfig != null)
                {
                    if (oauthConfig.step1Message != null)
                    {
                        string step1Message = oauthConfig.step1Message;
                        if (!string.IsNullOrEmpty(step1Message))
                            textBoxStep1Message.Text = step1Message;
                    }

                    // This call runs only after the text boxes above have been filled.
                    labelAuthURL.Text = GetTokenURIToCall();
                    if (labelAuthURL.Text.Trim().Length > 0)
                    {
                        // A WinForms label reads a single ampersand as a mnemonic prefix. For
                        // example, a=1&b=2 becomes a=1&&b=2 and then displays as a=1&b=2.
                        labelAuthURL.Text = labelAuthURL.Text.Replace("&", "&&");
                        labelAuthURL.Text = "URI: " + labelAuthURL.Text;
                        labelAdditionalInfo.Text =
                            "Enter the necessary information and click on Start Client Authentication Flow to obtain an authorization code. You can copy and paste the entire URL response containing the code in the above box if the flow ends with a 404 message.";
                        labelAdditionalInfo.Visible = true;
                    }

                    // When the config has no scope_behavior, the scope button is disabled.
                    if (oauthConfig.scope_behavior != null)
                    {
                        if (oauthConfig.scope_behavior.optional != null)
                        {
                            IsScopeOptional = oauthConfig.scope_behavior.optional;
                        }

                        if (oauthConfig.scope_behavior.delimiter != null)
                        {
                            ScopeDelimiter = oauthConfig.scope_behavior.delimiter.ToString();
                        }

                        if (oauthConfig.scope_behavior.scopes != null)
                        {
                            AvailableScopes = ((JArray)oauthConfig.scope_behavior.scopes).ToObject<string[]>();
                        }

                        if (oauthConfig.scope_behavior.scope_url != null)
                        {
                            // scope_url may be an array or a single value. For an array the first
                            // entry is used, and an empty array leaves ScopeHttpRef unchanged.
                            if (oauthConfig.scope_behavior.scope_url is JArray)
                            {
                                if (((JArray)oauthConfig.scope_behavior.scope_url).Count > 0)
                                    ScopeHttpRef = oauthConfig.scope_behavior.scope_url[0];
                            }
                            else
                                ScopeHttpRef = oauthConfig.scope_behavior.scope_url;
                        }

                        if (oauthConfig.scope_behavior.scope_lockui != null)
                        {
                            LockScopeSelection = oauthConfig.scope_behavior.scope_lockui;
                        }

                        // Default scopes are applied only when there is no token and the scope box
                        // is empty. This keeps scopes that were loaded from the settings.
                        bool initializeScopes = _settings.BearerToken == null && textBoxScope.Text.Length == 0;
                        if (initializeScopes && oauthConfig.scope_behavior.defaultScopes != null)
                            textBoxScope.Text = oauthConfig.scope_behavior.defaultScopes;
                    }
                    else
                        buttonScopes.Enabled = false;

                    // A configured response_type replaces whatever the settings put into
                    // textBoxCode earlier in this setter.
                    if (oauthConfig.authorize_params_ui != null && oauthConfig.authorize_params_ui.response_type != null)
                    {
                        textBoxCode.Text = oauthConfig.authorize_params_ui.response_type.ToString();
                    }
                }
            }
        }
    }
}
