/*
 * Turns HTTP connection settings into JSON-shaped objects and keeps the connection's credential
 * current. BuildConnection shapes raw settings into an anonymous object, and ToString shapes the
 * instance's own properties under mostly the same names and serializes them with Newtonsoft.Json.
 * RefreshTokenIfNeeded takes either a bearer path, which updates OAuthSettings and Secret and
 * raises OnTokenBearerChange2, or a session path, which may build a JWT, posts to the session
 * endpoint and stores the returned token in Secret. The session request fills its URI and payload
 * through PerformParameterReplacement.
 */
using ZALBEFEN.DataSync.Http.JWT;
using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.DataSync.Throttling;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Net;
using System.Text;

namespace ZALBEFEN.DataSync.Http
{
    /// <summary>
    /// The HttpConnection is the established contract config portion for authenticating and making HTTP requests. 
    /// </summary>
    public partial class HttpConnection
    {
        /// <summary>
        /// Returns an unserialized anonymous object; a throttling block appears only when its use
        /// flag is true, so useCallsLimit false yields a null throttlingCallsLimit whatever
        /// maxCallsLimit holds.
        /// </summary>
        public static object BuildConnection(
          string key, string displayName, string authType, string keyName, string keyValue, string uri, bool isQuery,
          bool encodePwd, bool useCallsLimit, double maxCallsLimit, int rateCallsWindowLimit,
          int callsUnits, bool callBursting, bool useKBLimit, double maxSizeLimit, int rateKbWindowLimit, int kbsUnits,
          bool kbBursting, bool callTokenForRefresh, OAuthSettings oAuth, JWTConfig jwt = null, HTTPResponseAuth responseAuth = null,
          HTTPSessionAuth sessionAuth = null, HTTPSessionAuth sessionLogout = null)
        {
            // Both limit objects are built on every call and are attached only when their flag
            // allows it.
            object throttlingCallsLimit =
              new { maxRate = maxCallsLimit, rateWindow = rateCallsWindowLimit, bursting = callBursting, units = callsUnits };
            object throttlingBandLimit =
              new { maxRate = maxSizeLimit, rateWindow = rateKbWindowLimit, bursting = kbBursting, units = kbsUnits };
            // Property names such as keyVal, useQuery and encodePwd64 match the ones ToString
            // emits, and sessionLogout appears only in this shape.
            object conn = new
            {
                type = "HTTP",
                key,
                displayName,
                authType,
                keyName,
                keyVal = keyValue,
                uri,
                useQuery = isQuery,
                encodePwd64 = encodePwd,
                callTokenForRefresh,
                throttlingCallsLimit = useCallsLimit ? throttlingCallsLimit : null,
                throttlingKBLimit = useKBLimit ? throttlingBandLimit : null,
                oauth = oAuth,
                jwt,
                responseAuth,
                sessionAuth,
                sessionLogout

            };
            return conn;
        }

        public override string ToString()
        {
            // Unlike BuildConnection, the limits here carry only maxRate and rateWindow.
            object cl = new { maxRate = ThrottlingCallsLimit?.MaxRate, rateWindow = ThrottlingCallsLimit?.RateWindow };
            object bl = new { maxRate = ThrottlingKBLimit?.MaxRate, rateWindow = ThrottlingKBLimit?.RateWindow };
            // displayName is always the literal "HTTP" here, and Secret is emitted as keyVal.
            object conn = new
            {
                type = "HTTP",
                key = Key,
                displayName = "HTTP",
                authType = AuthMode,
                keyName = KeyName,
                keyVal = Secret,
                uri = URI,
                useQuery = SendKeyAsQueryString,
                encodePwd64 = EncodePwd64,
                callTokenForRefresh = CallTokenForRefresh,
                throttlingCallsLimit = ThrottlingCallsLimit == null ? null : cl,
                throttlingKBLimit = ThrottlingEngineKBLimit == null ? null : bl,
                oauth = OAuthSettings,
                jwt = JWTConfig,
                responseAuth = HTTPResponseAuth,
                sessionAuth = HTTPSessionAuth

            };
            // Null properties, including an absent throttling limit, are written as JSON null
            // because no serializer settings are passed.
            string s = JsonConvert.SerializeObject(conn);
            return s;
        }

        /// <summary>
        /// Refreshes the token for Bearer and JWT flows.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="WebException"></exception>
        /// <exception cref="NullReferenceException"></exception>
        public bool RefreshTokenIfNeeded()
        {
            // This corresponds to the Bearer scenario so we interpret Secret as a Bearer Token
            if (this.AuthMode.ToLower() == "bearer" && OAuthSettings != null &&
              (!string.IsNullOrEmpty(OAuthSettings.RefreshToken) || !string.IsNullOrEmpty(OAuthSettings.OAuthTokenURL)))
            {
                // The bearer path runs only when a refresh token or token URL exists, and the
                // refresh is asked with no second argument.
                BearerTokenResult res = RefreshBearerToken(OAuthSettings, null);
                if (res != null)
                {
                    string token = res.Token;
                    // A blank token, or one equal to the current Secret, changes nothing, and the
                    // method then returns false.
                    if (!string.IsNullOrEmpty(token) && this.Secret != res.Token)
                    {
                        OAuthSettings.BearerToken = token;
                        // The stored refresh token is kept when the response carries none.
                        if (res.RefreshToken != null)
                            OAuthSettings.RefreshToken = res.RefreshToken;
                        this.Secret = token;
                        // Marks that the secret changed, so the new value can be persisted.
                        OAuthSettings.IsSecretDirty = true;
                        // Raise an event here
                        if (!string.IsNullOrEmpty(Key))
                        {
                            // Handler exceptions are swallowed so a successful refresh still
                            // returns true, and no event fires when Key is empty.
                            try { OnTokenBearerChange2?.Invoke(this.Key, res); } catch { }
                        }
                        return true;
                    }
                }
            }
            else if (HTTPSessionAuth != null)
            {
                // Reached whenever the bearer condition fails, including bearer mode with no
                // OAuthSettings, provided session settings exist.
                string jwtToken = null;
                if (JWTConfig != null)
                    jwtToken = JWTConfig.BuildJWTToken(out SecurityToken token2);
                // When JWTConfig is absent, jwtToken stays null and the {jwt} and {code}
                // placeholders become empty.
                string json = this.RefreshSecurityToken(jwtToken);
                if (!string.IsNullOrEmpty(json))
                {
                    // With a ResponseNode, the body must be a JSON object, and only that top-level
                    // property is read.
                    if (HTTPResponseAuth?.ResponseNode != null && !string.IsNullOrEmpty(HTTPResponseAuth.ResponseNode))
                    {
                        JObject roottok = JObject.Parse(json);
                        string theToken = roottok[HTTPResponseAuth.ResponseNode]?.ToString();
                        // A missing node writes a debug line, leaves Secret unchanged and falls
                        // through to return false.
                        if (theToken == null) System.Diagnostics.Debug.WriteLine("UNEXPECTED CONTENT RETURNED BY SESSION ENDPOINT");
                        else
                        {
                            this.Secret = theToken;
                            return true;
                        }
                    }
                    else this.Secret = json;

                }
            }
            // The raw-body branch above also ends here, so it stores the body yet reports false.
            return false;
        }

        /// <summary>
        /// This invokes the SecurityTokenEndpoint of the referenced HTTP Connection to refresh the token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>System.String.</returns>
        public string RefreshSecurityToken(string token)
        {
            // Only checked in debug builds; in release, a null HTTPSessionAuth fails on the next
            // property access.
            Debug.Assert(HTTPSessionAuth != null);
            using (WebClient wc = new WebClient())
            {
                string returned;
                // An empty verb defaults to POST, and an empty content type defaults to form
                // encoding.
                string verb = string.IsNullOrEmpty(HTTPSessionAuth.Verb) ? "POST" : HTTPSessionAuth.Verb;
                string contentType = string.IsNullOrEmpty(HTTPSessionAuth.ContentType) ? "application/x-www-form-urlencoded" : HTTPSessionAuth.ContentType;
                wc.Encoding = Encoding.UTF8;
                wc.Headers[HttpRequestHeader.ContentType] = contentType;
                // Only the session token is substituted here, and the result must be an absolute
                // URI or the Uri constructor throws.
                Uri uri = new Uri(PerformParameterReplacement(HTTPSessionAuth.URI, null, null, token), UriKind.Absolute);
                // The verb comparison ignores case, and GET sends no payload.
                if (verb.ToLower() == "get")
                {
                    returned = wc.DownloadString(uri);
                }
                else
                {
                    // A null payload is sent as an empty body.
                    string payload = PerformParameterReplacement(HTTPSessionAuth.Payload ?? "", null, null, token);
                    returned = wc.UploadString(uri, verb, payload);
                }
                return returned;
            }
        }

        /// <summary>
        /// Performs the parameter replacement.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="grantType">The grant type.</param>
        /// <param name="jwt">The JWT.</param>
        /// <returns>System.String.</returns>
        public static string PerformParameterReplacement(string data, OAuthSettings settings, string grantType, string jwt = null)
        {
            // Null or empty input is returned as given.
            if (data?.Length > 0)
            {
                // Without settings, OAuth placeholders stay in the text untouched.
                if (settings != null)
                {
                    // A null settings value makes Replace remove its placeholder rather than fail.
                    data = data.Replace("{redirect_uri}", settings.Redirect_Value);
                    data = data.Replace("{client_id}", settings.Client_Value);
                    data = data.Replace("{user_name}", settings.UserId);
                    data = data.Replace("{client_secret}", settings.ClientSecret);
                    data = data.Replace("{scope}", settings.Scope_Value);
                    data = data.Replace("{token}", settings.BearerToken);
                    data = data.Replace("{refresh_token}", settings.RefreshToken);
                }
                // {code} and {jwt} both receive the same jwt value, or nothing when it is null.
                data = data.Replace("{code}", jwt ?? "");
                // For example, "grant_type={grant_type}&assertion={jwt}" with grantType "x" and a
                // null jwt becomes "grant_type=x&assertion=". A null grantType removes the
                // placeholder, as happens on the session path.
                data = data.Replace("{grant_type}", grantType);
                data = data.Replace("{jwt}", jwt ?? "");
            }
            return data;
        }
    }
}
