/*
 * Requests an OAuth bearer token and maps the JSON reply onto a BearerTokenResult. It reads the
 * token_behavior block from the OAuth config to choose the HTTP method, grant type and client
 * authentication. It then fills the saved query string and payload through
 * PerformParameterReplacement, optionally URL-encodes each value, and sends them through an
 * HttpOperation bound to the chosen connection. The result stays null unless the reply text begins
 * with "{".
 */
using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.Utilities.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace ZALBEFEN.DataSync.Http
{

    public partial class HttpConnection
    {
        /// <summary>
        /// The optional code is handed to parameter replacement for both the query string and the
        /// payload, alongside the resolved grant type.
        /// </summary>
        internal static BearerTokenResult GetBearerToken_OLD(OAuthSettings settings, string code = null) {
            BearerTokenResult result = null;
            string queryParams = settings.SavedQueryParams;
            string payload = settings.SavedPayload;
            string tokenAuthType = "none";
            string tokenMethod = "POST";
            string grant_type = "authorization_code";
            string contentType = "application/x-www-form-urlencoded";

            // HttpConnection defaults and overridable properties and their defaults
            HttpConnection http = new HttpConnection() {
                AuthMode = "None"
            };

            string baseURL = settings.OAuthTokenURL;

            // --------------------------------------------------
            // DETERMINE THE TOKEN RELATED SETTINGS
            // --------------------------------------------------
            // Get token_behavior block, so we can figure out how to build the token request _default|basic
            dynamic tb = null;
            try {
                // Anonymous config objects are round-tripped through JSON into a JObject, so the
                // dynamic token_behavior lookups below read JSON properties; any other config
                // object is used as is.
                if (((Type)settings.OAuthConfig.GetType()).IsAnonymousType()) {
                    string tbStr = JsonConvert.SerializeObject(settings.OAuthConfig);
                    tb = JsonConvert.DeserializeObject<JObject>(tbStr);
                } else {
                    tb = settings.OAuthConfig;
                }
            }
            catch { }
            // Any failure while reading the block leaves the defaults in place: POST,
            // authorization_code and no client authentication.
            try {
                if (tb != null && tb?.token_behavior != null) {
                    try {
                        tokenMethod = tb.token_behavior.method ?? tokenMethod;
                    }
                    catch { }
                    try {
                        // Unlike method and grant_type, this has no fallback, so a missing value
                        // becomes null and the check below treats it as not Basic.
                        tokenAuthType = tb.token_behavior.authorization;
                    }
                    catch { }
                    try {
                        grant_type = tb.token_behavior.grant_type ?? grant_type;
                    }
                    catch { }
                }
            }
            catch { }

            // OK We have the authentication scheme specified
            // Basic = We just pass this
            if ((tokenAuthType ?? "").ToLower() == "basic") {
                // Basic replaces the default no-auth connection, sending the client value and
                // secret as credentials; any other authorization value keeps the unauthenticated
                // connection.
                http = new HttpConnection() {
                    AuthMode = "Basic",
                    KeyName = settings.Client_Value,
                    Secret = settings.ClientSecret,
                    EncodePwd64 = true
                };
            }

            HttpOperation httpOp = new HttpOperation(http);

            // --------------------------------------------------
            // BUILD THE REQUEST AT THIS POINT
            // --------------------------------------------------
            // Make the call for the access Token:
            List<KeyValuePair<string, string>> reqHeaders = new List<KeyValuePair<string, string>>();
            reqHeaders.Add(new KeyValuePair<string, string>("User-Agent", "DataZen"));

            queryParams = PerformParameterReplacement(queryParams, settings, grant_type, code);
            payload = PerformParameterReplacement(payload, settings, grant_type, code);

            // Append query params based upon configured setting, whether we're to encode them or not
            if (queryParams?.Length > 0 && settings.TokenQueryEncode) {
                string modifiedQP = "";
                // Only the text after the first '=' is encoded and the name is kept, so "a=b=c"
                // becomes "a=b%3Dc"; pieces without '=' are copied unchanged.
                foreach (string p in queryParams.Split('&')) {
                    if (p.Contains("=")) {
                        string paramName = p.Split('=')[0];
                        string paramVal = p.Contains("=") ? p.Substring(p.IndexOf('=') + 1) : "";

                        paramVal = WebUtility.UrlEncode(paramVal);
                        modifiedQP += (modifiedQP.Length > 0 ? "&" : "") + paramName + "=" + paramVal;
                    } else {
                        modifiedQP += (modifiedQP.Length > 0 ? "&" : "") + p;
                    }
                }

                // Joins with '&' when the token URL already carries a query string, otherwise
                // starts one with '?'.
                baseURL += baseURL.Contains("?") ? "&" : "?";
                baseURL += modifiedQP;
            } else if (queryParams?.Length > 0) {
                // No Encoding
                baseURL += baseURL.Contains("?") ? "&" : "?";
                baseURL += queryParams;
            }

            //// URL ENCODE IF NECESSARY

            payload = payload ?? "";
            // Payload values are encoded the same way as query values, and a null payload has
            // already become an empty string, so the send always receives a string.
            if (payload?.Length > 0 && settings.TokenPayloadEncode) {
                // Encode individual parameters before adding the finalized paylaod
                string modifiedP = "";
                foreach (string p in payload.Split('&')) {
                    if (p.Contains("=")) {
                        string paramName = p.Split('=')[0];
                        string paramVal = p.Contains("=") ? p.Substring(p.IndexOf('=') + 1) : "";

                        paramVal = WebUtility.UrlEncode(paramVal);
                        modifiedP += (modifiedP.Length > 0 ? "&" : "") + paramName + "=" + paramVal;
                    } else {
                        modifiedP += (modifiedP.Length > 0 ? "&" : "") + p;
                    }
                }
                payload = modifiedP;

            }

            // Send it
            httpOp.ExecSend(payload, tokenMethod, baseURL, contentType, JsonConvert.SerializeObject(reqHeaders), "200,201,202,203,204", 10, true, true);

            // The reply is read from the operation after the send; the accepted statuses passed to
            // the send are 200 through 204.
            string response = httpOp.LastResponseString;

            // Only text starting with "{" is parsed; an array, leading whitespace or a plain-text
            // reply leaves the result null.
            if (response.StartsWith("{")) {
                result = new BearerTokenResult();
                dynamic json = JObject.Parse(response);
                // When the top level has no access_token but has a data object, the token fields
                // are read from that object instead.
                if (json.access_token == null && json.data != null)
                    json = json.data;

                if (json?.access_token != null)
                    result.Token = json.access_token.ToString();

                if (json?.refresh_token != null)
                    result.RefreshToken = json.refresh_token.ToString();

                // expires_in is parsed from its string form, so both 3600 and "3600" work; an
                // unparsable value leaves ExpiresIn unset.
                try {
                    if (json?.expires_in != null)
                        result.ExpiresIn = long.Parse(json.expires_in.ToString());
                } catch { }
                if (json?.token_type != null)
                    result.TokenType = json.token_type.ToString();
                if (json?.scope != null)
                    result.Scope = json.scope.ToString();
            }

            // A parsed reply without access_token still returns a result whose Token is unset, so
            // callers must check Token as well as null.
            return result;
        }

    }
}
