/*
 * Turns OAuthSettings into an OAuthRefreshInfo that describes how to request an access token and
 * how to refresh it. Build reads the settings' config object dynamically and derives
 * token_behavior and refreshToken_behavior from its sections through BehaviorManager. When the
 * config has no refresh section but a refresh token exists, Build uses a fixed form-encoded POST
 * refresh request instead. Both behavior types share the request-shape properties declared on
 * behavior.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync.Http.OAuth
{
    public class OAuthRefreshInfo
    {
        public string key { get; set; }
        public string name { get; set; }
        public string display { get; set; }
        public bool supportsTokenRefresh { get; set; }
        public string authorizeUrl { get; set; }
        public string tokenUrl { get; set; }
        public dynamic scope_behavior { get; set; }
        public token_behavior token_behavior { get; set; }
        public refreshToken_behavior refreshToken_behavior { get; set; }
        public dynamic authorize_params_ui { get; set; }


        /// <summary>
		/// Builds the token and refresh-token behaviors used to obtain OAuth access tokens
		/// from the given settings.
		/// </summary>
        public static OAuthRefreshInfo Build(OAuthSettings settings)
        {
            OAuthRefreshInfo info = new OAuthRefreshInfo();
            dynamic oauthConfig = null;

            // Anonymous-type configs are converted to a JObject through JSON so that the dynamic
            // member reads below, such as oauthConfig.token_behavior, give null for an absent
            // section.
            if (settings.OAuthConfig != null && ((Type)settings.OAuthConfig.GetType()).IsAnonymousType())
            {
                string jsonString = JsonConvert.SerializeObject(settings.OAuthConfig);
                oauthConfig = JsonConvert.DeserializeObject<JObject>(jsonString);
            }
            else
            {
                oauthConfig = settings.OAuthConfig;
            }

            info.tokenUrl = settings.OAuthTokenURL;

            info.authorizeUrl = settings.OAuthURL;

            // The client_secret placeholder is appended only for a non-empty ClientSecret, so an
            // empty secret leaves a template that ends at client_id. The same template feeds both
            // the configured and the fallback refresh request.
            string payload = "grant_type={grant_type}&refresh_token={refresh_token}&client_id={client_id}" + (!string.IsNullOrEmpty(settings.ClientSecret) ? "&client_secret={client_secret}" : "");

            // With no config, both behaviors stay null and the result carries only the two URLs.
            if (null != oauthConfig)
            {
                if (oauthConfig.token_behavior != null)
                {
                    // The token request uses the authorization_code grant with the saved query
                    // params and payload. The encode flags are assigned after Build returns, so
                    // the settings' values replace whatever Build set.
                    info.token_behavior = BehaviorManager<token_behavior>.Build(oauthConfig.token_behavior, settings.OAuthTokenURL, "authorization_code", settings.SavedQueryParams, settings.SavedPayload);
                    info.token_behavior.payload_encode = settings.TokenPayloadEncode;
                    info.token_behavior.query_encode = settings.TokenQueryEncode;
                }

                if (oauthConfig.refreshToken_behavior != null)
                {
                    info.refreshToken_behavior = BehaviorManager<refreshToken_behavior>.Build(oauthConfig.refreshToken_behavior, settings.OAuthTokenURL, "refresh_token", null, payload);
                }

                // This fallback applies only when the config has no refresh section and the
                // settings hold a refresh token. Authorization is none here, so client credentials
                // travel only through the payload template.
                if (oauthConfig.refreshToken_behavior == null && settings.RefreshToken != null)
                {
                    info.refreshToken_behavior = new refreshToken_behavior
                    {
                        authorization = "none"
                        ,
                        contentType = "application/x-www-form-urlencoded"
                        ,
                        grant_type = "refresh_token"
                        ,
                        method = "POST"
                        ,
                        payload = payload
                        ,
                        uri = settings.OAuthTokenURL
                    };
                }
            }

            return info;
        }
    }

    public class token_behavior : behavior, ITokenBehavior
    {
        public token_behavior()
            : base()
        {

        }
    }

    public class refreshToken_behavior : behavior, ITokenBehavior
    {
        public refreshToken_behavior()
            : base()
        { }

        public bool refreshBeforeExpiration
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Describes one token HTTP request: the endpoint, method, headers, authorization mode, grant
    /// type, body content type, and the query and payload templates with their encode flags.
    /// </summary>
    public class behavior : ITokenBehavior
    {
        public bool hasUserName { get; set; }
        public string uri { get; set; }
        public string method { get; set; }
        public List<KeyValuePair<string, string>> headers { get; set; }
        public string authorization { get; set; }
        public string grant_type { get; set; }
        public string contentType { get; set; }
        public string query { get; set; }
        public string payload { get; set; }
        public bool query_encode { get; set; }
        public bool payload_encode { get; set; }
        public string accept { get; set; }
        public string userAgent { get; set; }
    }
}
