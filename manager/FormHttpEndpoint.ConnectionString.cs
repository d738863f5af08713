/*
 * The ConnectionString property converts between this form's controls and a JSON connection
 * description. The getter reads the controls, builds optional response-token and session-auth
 * objects, passes everything to HttpConnection.BuildConnection and serializes the result with
 * Json.NET. The setter parses the JSON dynamically, selects the auth mode and fills the
 * throttling, session and response-token controls, and it assigns the OAuthSettings, JWTConfig,
 * HTTPSessionAuth and HTTPResponseAuth members. The getter passes OAuthSettings and JWTConfig
 * through unchanged, so whatever the setter loaded for them goes back out on the next read. Any
 * exception in the setter is swallowed, so only the controls filled before the failure keep their
 * new values.
 */
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.JWT;
using ZALBEFEN.DataSync.Http.OAuth;
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Security.Authentication;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace TelroVan
{
    public partial class FormHttpEndpoint : Form
    {
        internal string ConnectionString
        {
            get
            {
                HTTPResponseAuth HTTPResponseAuth = null;
                // Response-token auth is built only when the checkbox is both visible and checked;
                // otherwise null is passed. SendAsHTTPAuthBearer is written as false, and the
                // radio buttons choose between header and query parameter.
                if (checkBoxSecurityToken.Visible && checkBoxSecurityToken.Checked)
                    HTTPResponseAuth = new HTTPResponseAuth
                    {
                        ResponseNode = comboBoxResponseNode.Text,
                        SendAsHTTPAuthBearer = false,
                        SendAsHTTPAuthHeader = this.radioButtonSendAuthHeader.Checked,
                        OverrideHTTPAuthScheme = comboBoxSecurityAuthScheme.Text,
                        SendAsHTTPParameter = this.radioButtonSecurityTokenQuery.Checked,
                        HTTPParameterName = this.comboBoxSecurityHTTPParameter.Text
                    };

                HTTPSessionAuth HTTPSessionAuth = null;
                // Only the text before the first '/' is compared, lowercased. For example,
                // "Session/Login" gives "session", while a mode with no '/' is compared whole.
                if (this.comboBoxAuthMode.Text.Split('/')[0].ToLower() == "session")
                    HTTPSessionAuth = new HTTPSessionAuth
                    {
                        ContentType = comboBoxSessionContentType.Text,
                        Verb = comboBoxSessionVerb.Text,
                        URI = comboBoxSessionURI.Text,
                        Payload = textBoxPayload.Text
                    };

                // The auth type is the mode text lowercased, with spaces removed, up to the first
                // '/'. For example, "API Key" becomes "apikey", which is the value the setter maps
                // back to index 1. Key name and value are sent only when a mode other than index 0
                // is selected, and query-string sending only for index 1. An empty max-rate box
                // becomes 0, but non-numeric text makes double.Parse throw out of this getter. A
                // window index of -1 is clamped to 0, and bursting is dropped whenever the window
                // index is 0.
                object c = HttpConnection.BuildConnection(ConnectionName, "HTTP", 
                    comboBoxAuthMode.Text.ToLower().Replace(" ", "").Split('/')[0],
                    comboBoxAuthMode.SelectedIndex > 0 ? this.textBoxParamName.Text : "",
                    comboBoxAuthMode.SelectedIndex > 0 ? this.textBoxParamKey.Text : "",
                    this.textBoxURI.Text,
                    comboBoxAuthMode.SelectedIndex == 1 ? this.checkBoxSendAsQueryString.Enabled && this.checkBoxSendAsQueryString.Checked : false,
                    checkBoxBase64.Checked && checkBoxBase64.Enabled,
                    checkBoxCallsLimit.Checked, this.textBoxMaxCalls.Text.Trim().Length == 0 ? 0 : double.Parse(this.textBoxMaxCalls.Text.Trim()), Math.Max(0, comboBoxCallsWindow.SelectedIndex), Convert.ToInt32(numericUpDownCallUnits.Value), comboBoxCallsWindow.SelectedIndex != 0 && checkBoxCallRateBursting.Checked,
                    checkBoxKBLimit.Checked, this.textBoxMaxKB.Text.Trim().Length == 0 ? 0 : double.Parse(this.textBoxMaxKB.Text.Trim()), Math.Max(0, comboBoxKBWindow.SelectedIndex), Convert.ToInt32(numericUpDownKBUnits.Value), comboBoxKBWindow.SelectedIndex != 0 && checkBoxKBRateBursting.Checked,
                    true, OAuthSettings, JWTConfig, HTTPResponseAuth, HTTPSessionAuth, null);

                string r = JsonConvert.SerializeObject(c);
                return r;
            }

            set
            {
                try
                {
                    dynamic j = JsonConvert.DeserializeObject(value);
                    textBoxURI.Text = j.uri;
                    // Base64 starts checked, so "none" connections keep it on, and other types
                    // turn it off only through an explicit encodePwd64.
                    checkBoxBase64.Checked = true;
                    switch (j.authType.ToString())
                    {
                        case "none":
                            comboBoxAuthMode.SelectedIndex = 0;
                            break;

                        default:
                            // The indices set here must match the combo box item order and the
                            // getter's index tests. For example, index 1 is the only one that
                            // sends the query-string flag. An unknown type leaves the current
                            // selection as it was.
                            switch (j.authType.ToString())
                            {
                                case "apikey":
                                    comboBoxAuthMode.SelectedIndex = 1;
                                    checkBoxSendAsQueryString.Checked = j.useQuery;
                                    break;

                                case "basic":
                                    comboBoxAuthMode.SelectedIndex = 2;
                                    break;

                                case "bearer":
                                    comboBoxAuthMode.SelectedIndex = 3;
                                    break;

                                case "token":
                                    comboBoxAuthMode.SelectedIndex = 4;
                                    break;

                                case "session":
                                    comboBoxAuthMode.SelectedIndex = 5;
                                    break;
                            }

                            // These are read for every type except "none". If keyName or keyVal is
                            // absent, calling ToString on null throws and the catch skips all
                            // remaining loading.
                            textBoxParamName.Text = j.keyName.ToString();
                            textBoxParamKey.Text = j.keyVal.ToString();

                            if (j.encodePwd64 != null)
                                checkBoxBase64.Checked = j.encodePwd64;
                            break;
                    }

                    // A present throttling object turns the limit on. A missing bursting value
                    // means false, and missing units default to 1.
                    if (j.throttlingCallsLimit != null)
                    {
                        checkBoxCallsLimit.Checked = true;
                        this.textBoxMaxCalls.Text = j.throttlingCallsLimit.maxRate.ToString();
                        // rateWindow is used directly as the combo index, the same index the
                        // getter writes out.
                        comboBoxCallsWindow.SelectedIndex = j.throttlingCallsLimit.rateWindow;
                        checkBoxCallRateBursting.Checked = j.throttlingCallsLimit.bursting == null ? false : (bool)j.throttlingCallsLimit.bursting;
                        numericUpDownCallUnits.Value = j.throttlingCallsLimit.units == null ? 1 : (int)j.throttlingCallsLimit.units;
                    }

                    if (j.throttlingKBLimit != null)
                    {
                        checkBoxKBLimit.Checked = true;
                        this.textBoxMaxKB.Text = j.throttlingKBLimit.maxRate.ToString();
                        comboBoxKBWindow.SelectedIndex = j.throttlingKBLimit.rateWindow;
                        checkBoxKBRateBursting.Checked = j.throttlingKBLimit.bursting == null ? false : (bool)j.throttlingKBLimit.bursting;
                        numericUpDownKBUnits.Value = j.throttlingKBLimit.units == null ? 1 : (int)j.throttlingKBLimit.units;
                    }

                    if (j.oauth != null)
                    {
                        // With OAuth present, both checkboxes are disabled, so the getter then
                        // sends false for query-string and Base64 regardless of their checked
                        // state.
                        OAuthSettings = ((JObject)j.oauth).ToObject<OAuthSettings>();

                        checkBoxSendAsQueryString.Enabled = false;
                        checkBoxBase64.Enabled = false;

                        // The key box tooltip shows either the refresh token or a placeholder; the
                        // copy link appears only when a token exists.
                        string a = "No Refresh Token available";
                        if (!string.IsNullOrEmpty(OAuthSettings.RefreshToken))
                        {
                            a = "Refresh token: " + OAuthSettings.RefreshToken;
                            linkLabelCopyRefreshOAuth.Visible = true;
                            linkLabelCopyRefreshOAuth.Enabled = true;
                        }

                        toolTip1.SetToolTip(this.textBoxParamKey, a);
                    }

                    // Authentication
                    if (j.jwt != null)
                        JWTConfig = ((JObject)j.jwt).ToObject<JWTConfig>();

                    // Session info
                    if (j.sessionAuth != null)
                    {
                        // The getter rebuilds session auth from these controls, not from this
                        // field, and only when the mode text starts with "session".
                        HTTPSessionAuth = ((JObject)j.sessionAuth).ToObject<HTTPSessionAuth>();

                        comboBoxSessionURI.Text = HTTPSessionAuth.URI;
                        comboBoxSessionVerb.Text = HTTPSessionAuth.Verb;
                        comboBoxSessionContentType.Text = HTTPSessionAuth.ContentType;
                        textBoxPayload.Text = HTTPSessionAuth.Payload;
                    }

                    if (j.responseAuth != null)
                    {
                        // Checking the box lets the getter rebuild the response-token object,
                        // provided the checkbox is visible.
                        checkBoxSecurityToken.Checked = true;
                        HTTPResponseAuth = ((JObject)j.responseAuth).ToObject<HTTPResponseAuth>();

                        comboBoxResponseNode.Text = HTTPResponseAuth.ResponseNode;
                        comboBoxSecurityHTTPParameter.Text = HTTPResponseAuth.HTTPParameterName;
                        // A stored bearer flag is shown as header sending with scheme "Bearer".
                        // Because the getter always writes the bearer flag as false, saving again
                        // stores it as a header with an overridden scheme instead.
                        if (HTTPResponseAuth.SendAsHTTPAuthBearer)
                        {
                            radioButtonSendAuthHeader.Checked = true;
                            comboBoxSecurityAuthScheme.Text = "Bearer";
                        }
                        else
                            if (HTTPResponseAuth.SendAsHTTPAuthHeader)
                        {
                            radioButtonSendAuthHeader.Checked = true;
                            comboBoxSecurityAuthScheme.Text = HTTPResponseAuth.OverrideHTTPAuthScheme ?? "";
                        }
                        else
                        {
                            // With neither the bearer nor the header flag set, the token is sent
                            // as the named query parameter.
                            radioButtonSecurityTokenQuery.Checked = true;
                        }
                    }
                }
                catch { }
            }
        }
    }
}
