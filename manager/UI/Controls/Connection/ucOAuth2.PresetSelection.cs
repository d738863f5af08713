/*
 * Applies an OAuth preset to the connection control. Setting SelectedOAuthSettings first resets
 * every token option, scope option and related control to a default, then overrides only the
 * values that the preset's Settings object supplies. Each field is null-checked on its own, so a
 * preset may leave any of them out. A preset with no authorize URL gets a message panel in place
 * of the first step, and UpdateBody is called only after all values are set.
 */
using System.Windows.Forms;
using System.Net.Http;
using TelroVan.UI.Controls.Connection.OAuth;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace TelroVan.UI.Controls.Connection
{
    public partial class ucOAuth2 : UserControl
    {
        internal OAuthDisplay SelectedOAuthSettings
        {
            get => (OAuthDisplay)_selectedOAuthSettings;
            set
            {
                // Every option is reset here on each assignment, so a value from the previously
                // selected preset never carries over when the new preset omits it.
                _selectedOAuthSettings = value;
                TokenGrantType = "authorization_code";
                buttonScopes.Visible = true;
                buttonScopes.Enabled = true;
                TokenHTTPMethod = "POST";
                TokenAuthMethod = "none";
                TokenPayload = null;
                TokenQueryParams = null;
                ScopeDelimiter = " ";
                IsScopeOptional = true;
                ScopeHttpRef = null;
                LockScopeSelection = false;
                AvailableScopes = new string[] { };
                panelStep1.Visible = false;
                textBoxUserId.Enabled = false;
                // Index 1 goes with a disabled user id box. The same pairing is kept below, where
                // hasUserName picks index 0 or 1.
                comboBoxSecretMode.SelectedIndex = 1;
                TokenQueryEncode = true;
                TokenPayloadEncode = false;
                // A null preset is stored with all the defaults above applied and skips
                // UpdateBody.
                if (value != null)
                {
                    if (value.Settings.authorizeUrl != null)
                        textBoxOAuthServiceURL.Text = value.Settings.authorizeUrl.ToString();

                    if (value.Settings.tokenUrl != null)
                        textBoxBearerURL.Text = value.Settings.tokenUrl.ToString();

                    // response_type is copied only when authorize_params_ui is present. Otherwise
                    // the code box keeps its current text.
                    if (value.Settings.authorize_params_ui != null && value.Settings.authorize_params_ui.response_type != null)
                    {
                        textBoxCode.Text = value.Settings.authorize_params_ui.response_type.ToString();
                    }

                    // Without a scope_behavior block the scopes button stays visible but disabled,
                    // and the scope defaults above remain.
                    if (value.Settings.scope_behavior != null)
                    {
                        if (value.Settings.scope_behavior.optional != null)
                            IsScopeOptional = value.Settings.scope_behavior.optional;

                        if (value.Settings.scope_behavior.delimiter != null)
                            ScopeDelimiter = value.Settings.scope_behavior.delimiter.ToString();

                        // scopes must be a JSON array. It is cast to JArray and each element is
                        // converted to a string.
                        if (value.Settings.scope_behavior.scopes != null)
                            AvailableScopes = ((JArray)value.Settings.scope_behavior.scopes).ToObject<string[]>();

                        if (value.Settings.scope_behavior.scope_url != null)
                            ScopeHttpRef = value.Settings.scope_behavior.scope_url;

                        if (value.Settings.scope_behavior.scope_lockui != null)
                            LockScopeSelection = value.Settings.scope_behavior.scope_lockui;
                    }
                    else
                    {
                        buttonScopes.Enabled = false;
                    }

                    // Each token_behavior field is tested separately, so a partial block keeps the
                    // other defaults. For example, a block with only method "GET" gives grant type
                    // "authorization_code", authorization "none" and HTTP method "GET".
                    if (value.Settings.token_behavior != null && value.Settings.token_behavior.grant_type != null)
                        TokenGrantType = value.Settings.token_behavior.grant_type;

                    if (value.Settings.token_behavior != null && value.Settings.token_behavior.method != null)
                        TokenHTTPMethod = value.Settings.token_behavior.method;

                    if (value.Settings.token_behavior != null && value.Settings.token_behavior.authorization != null)
                        TokenAuthMethod = value.Settings.token_behavior.authorization;

                    if (value.Settings.token_behavior != null && value.Settings.token_behavior.payload != null)
                        TokenPayload = value.Settings.token_behavior.payload;

                    if (value.Settings.token_behavior != null && value.Settings.token_behavior.query != null)
                        TokenQueryParams = value.Settings.token_behavior.query;

                    if (value.Settings.token_behavior != null && value.Settings.token_behavior.query_encode != null)
                        TokenQueryEncode = value.Settings.token_behavior.query_encode;

                    if (value.Settings.token_behavior != null && value.Settings.token_behavior.payload_encode != null)
                        TokenPayloadEncode = value.Settings.token_behavior.payload_encode;

                    if (value.Settings.token_behavior != null && value.Settings.token_behavior.hasUserName != null)
                    {
                        textBoxUserId.Enabled = value.Settings.token_behavior.hasUserName;
                        // The secret mode follows the user id box: 0 when a user name is used,
                        // otherwise 1.
                        comboBoxSecretMode.SelectedIndex = (textBoxUserId.Enabled ? 0 : 1);
                    }

                    // A missing or empty authorize URL means there is no initial token step. The
                    // panel is shown in front with the default message, unless the preset gives a
                    // non-empty step1Message.
                    if (value.Settings.authorizeUrl == null || value.Settings.authorizeUrl.ToString().Length == 0)
                    {
                        panelStep1.Visible = true;
                        panelStep1.BringToFront();
                        string step1Message = "This service does not support or require an initial Access Token.";
                        if (value.Settings.step1Message != null && value.Settings.step1Message.ToString().Length > 0)
                            step1Message = value.Settings.step1Message;
                        textBoxStep1Message.Text = step1Message;
                    }
                    // Called last, after every property and control has taken its final value for
                    // this preset.
                    UpdateBody();
                }
            }
        }
    }
}
