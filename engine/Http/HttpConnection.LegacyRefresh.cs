/*
 * Builds an OAuth refresh-token request, sends it, and turns the JSON reply into a
 * BearerTokenResult. By default the request is a form-encoded POST to the token URL carrying
 * grant_type, refresh_token, client_id and an optional client_secret. A refreshToken_behavior
 * object inside the OAuth config can replace the body, URL, method and content type, add a query
 * string, or switch to Basic authentication. Each override is read in its own try block, so a
 * missing or badly typed field keeps the default.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography.Pkcs;

using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync.Http {
    public partial class HttpConnection {
        /// <summary>
        /// Returns null when there is no refresh token to send; otherwise it returns a result whose
        /// Success stays false unless the reply passes the checks further down.
        /// </summary>
        internal static BearerTokenResult RefreshBearerToken_OLD(OAuthSettings settings) {
            if (string.IsNullOrEmpty(settings.RefreshToken)) return null;

            // Because Success starts false, a non-2xx or non-JSON reply comes back as this object
            // holding only the response details.
            BearerTokenResult r = new BearerTokenResult() { Success = false };

            // Sends with no authentication unless the config's authorization setting replaces this
            // connection with a Basic one.
            HttpConnection conn = new HttpConnection() { AuthMode = "None" };

            List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

            headers.Add(new KeyValuePair<string, string>("User-Agent", "DataZen"));

            string data = "grant_type=refresh_token";
            // Example: a refresh token "a b" is sent as refresh_token=a%20b; a null Client_Value
            // still sends an empty client_id=.
            data += "&refresh_token=" + Uri.EscapeDataString(settings.RefreshToken);
            data += "&client_id=" + Uri.EscapeDataString(settings.Client_Value ?? "");

            if (!string.IsNullOrEmpty(settings.ClientSecret))
                data += "&client_secret=" + Uri.EscapeDataString(settings.ClientSecret);

            #region Get Config Parameters for Bearer Token Request (if exists)
            // These hold the URL, method, content type, query-encode flag and extra query string,
            // and the overrides below may change them.
            string u = settings.OAuthTokenURL;
            string m = "POST";
            string c = "application/x-www-form-urlencoded";
            bool q = false;
            string p = "";

            dynamic config = null;

            // Round-tripping an anonymous object through JSON yields a JObject whose members
            // dynamic access can read. If OAuthConfig is null, GetType throws, config stays null
            // and every override is skipped.
            try { // convert anonymous type to string and stringified object back to dynamic
                if (DynamicExtensions.IsAnonymousType((Type)settings.OAuthConfig.GetType())) {
                    string config_string = JsonConvert.SerializeObject(settings.OAuthConfig);
                    config = JsonConvert.DeserializeObject<JObject>(config_string);
                }
                else config = settings.OAuthConfig;
            } catch { }

            // Need to check for any custom config settings in oauthconfig
            try {
                if (config != null) {
                    // A JObject returns null for an absent member under dynamic access, so each
                    // null check simply skips that override.
                    if (config.refreshToken_behavior != null) {
                        // check for custom settings for Bearer Token Request Data parameters or uri or query
                        // data (body)
                        try {
                            // A payload replaces the whole default body, so the refresh token and
                            // client fields are sent only if the payload references them for
                            // expansion.
                            if (config.refreshToken_behavior.payload != null) {
                                string body = config.refreshToken_behavior.payload;
                                data = body;
                                string grant_type = (string)config.refreshToken_behavior.grant_type ?? "refresh_token";
                                data = PerformParameterReplacement(data, settings, grant_type, null); // expand references
                            }
                        } catch {}
                        // uri (overwrite current)
                        try {
                            if (config.refreshToken_behavior.uri != null) {
                                string uri = config.refreshToken_behavior.uri;
                                if (!string.IsNullOrEmpty(uri))
                                    u = uri;
                            }
                        } catch { }
                        // query (append)
                        try {
                            if (config.refreshToken_behavior.query != null) {
                                string query = config.refreshToken_behavior.query;
                                if (!string.IsNullOrEmpty(query))
                                    p = query;
                            }
                        } catch { }
                        // method
                        try {
                            if (config.refreshToken_behavior.method != null) {
                                string method = config.refreshToken_behavior.method;
                                if (!string.IsNullOrEmpty(method))
                                    m = method;
                            }
                        } catch { }
                        // contenttype
                        try {
                            if (config.refreshToken_behavior.contentType != null) {
                                string contenttype = config.refreshToken_behavior.contentType;
                                if (!string.IsNullOrEmpty(contenttype)) c = contenttype;
                            }
                        } catch { }
                        // query_encode
                        try {
                            if (config.refreshToken_behavior.query_encode != null) {
                                // A value that cannot convert to bool throws here and is
                                // swallowed, leaving q false.
                                q = config.refreshToken_behavior.query_encode;
                            }
                        } catch { }

                        try {
                            if (config.refreshToken_behavior.authorization != null) {
                                string at = config.refreshToken_behavior.authorization;
                                // Only "basic", in any letter case, switches the connection, using
                                // the client value and secret as Basic credentials.
                                if (at.ToLower() == "basic") {
                                    conn = new HttpConnection() { 
                                        AuthMode = "Basic", 
                                        KeyName = settings.Client_Value, 
                                        Secret = settings.ClientSecret, 
                                        EncodePwd64 = true
                                    };  
                                }
                            }
                        } catch { }
                    }
                }
            } catch {}
            #endregion

            // sat ops
            if (data.Contains("{") && data.Contains("}"))
                data = PerformParameterReplacement(data, settings, "refresh_token", null);

            string q_encoded = p;
            // The query is URL-encoded only when query_encode is true; otherwise it is appended
            // exactly as configured.
            if (p.Trim().Length > 0 & q) {
                q_encoded = EncodeQueryString(p);
            }

            if (q_encoded.Trim().Length > 0) {
                u += u.Contains("?") ? "&" : "?";
                u += q_encoded;
            }

            var conn_op = new HttpOperation(conn);
            // The headers are passed as a JSON-serialized list of key/value pairs that holds only
            // the User-Agent entry.
            conn_op.ExecSend(data, m, u, c, JsonConvert.SerializeObject(headers), null, 10, true, true);

            // Status, reason and body are copied whatever the outcome, so callers can inspect a
            // failed refresh.
            string s = r.LastResponseString = conn_op.LastResponseString;
            r.LastReasonPhrase = conn_op.LastReasonPhrase;
            r.LastStatusCode = conn_op.LastStatusCode;

            // A 200 reply whose body does not begin with "{" (an HTML page, for instance) still
            // counts as failure.
            if (r.LastStatusCode >= 200 && r.LastStatusCode < 300 && s.StartsWith("{")) {
                r.Success = true;

                // Keeps the current refresh token unless the reply supplies a new one.
                r.RefreshToken = settings.RefreshToken;
                
                dynamic o = Newtonsoft.Json.Linq.JObject.Parse(s);
                // Falls back to a nested data object only when the root has no access_token.
                if (o.access_token == null && o.data != null) {
                    o = o.data;
                }
                if (o.access_token != null) {
                    r.Token = o.access_token.ToString();
                }
                if (o.refresh_token!= null) {
                    r.RefreshToken = o.refresh_token.ToString();
                }
                if (o.expires_in != null) {
                    try {
                        // expires_in is accepted as a number or a numeric string, so "3600"
                        // becomes 3600. An unparsable value leaves ExpiresIn at its default.
                        r.ExpiresIn = (long)long.Parse(o.expires_in.ToString());
                    } catch {}
                }
                if (o.scope != null) {
                    r.Scope = o.scope.ToString();
                }
                if (o.token_type != null) {
                    r.TokenType = o.token_type.ToString();
                }
            }

            return r;
        }
    }    
}
