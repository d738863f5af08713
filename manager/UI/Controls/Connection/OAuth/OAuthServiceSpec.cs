/*
 * Fetches an OpenID discovery document named by a dynamic OAuth configuration, caches it per
 * discovery URL, and exposes endpoint URIs and token options. Get is the entry point. It checks
 * the configured URI, then downloads and parses the JSON under a lock on the shared static cache.
 * It returns an instance that pairs the parsed document with the configuration. The properties
 * read from those two objects, and the configuration names which document keys hold the authorize
 * and token URIs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public class OAuthServiceSpec
    {
        /// <summary>
        /// Shared by all instances and keyed by discovery URL; every read and write happens inside
        /// lock (_cache).
        /// </summary>
        private static readonly Dictionary<string, OAuthServiceSpec> _cache = new Dictionary<string, OAuthServiceSpec>();
        /// <summary>
        /// Returns null when the configuration, its openid_spec or a non-empty openid_spec.uri is
        /// missing. With useCached false the entry is removed and fetched again. A cached instance
        /// keeps the configuration passed when it was stored, so a later call with the same URL but
        /// different settings gets the earlier configuration.
        /// </summary>
        public static OAuthServiceSpec Get(dynamic oauthConfig,bool useCached = true)
        {
            OAuthServiceSpec rSpec = null;
            if (oauthConfig == null || oauthConfig.openid_spec == null || oauthConfig.openid_spec.uri == null || string.IsNullOrEmpty(oauthConfig.openid_spec.uri.ToString()))
                return null;
            string discoveryUrl = oauthConfig.openid_spec.uri;
            // The download runs while the lock is held, so concurrent calls wait for each other; a
            // failed download or parse throws out of Get and leaves no entry for that URL.
            lock (_cache)
            {
                if (!_cache.ContainsKey(discoveryUrl) || !useCached)
                {
                    if (_cache.ContainsKey(discoveryUrl))
                        _cache.Remove(discoveryUrl);
                    var web = new WebClient();
                    var tarr = web.DownloadData(new Uri(discoveryUrl));
                    var jsn = Encoding.UTF8.GetString(tarr);
                    dynamic openIDSpec = JsonConvert.DeserializeObject(jsn);
                    rSpec = new OAuthServiceSpec
                    {
                        OpenIDSpec = openIDSpec,
                        OAuthConfig = oauthConfig,
                    };
                    _cache.Add(discoveryUrl, rSpec);
                }
                else
                {
                    rSpec = _cache[discoveryUrl];
                }
            }

            return rSpec;
        }
        public dynamic OAuthConfig { get; private set; }
        public dynamic OpenIDSpec { get; private set; }

        public dynamic openid_uri
        {
            get
            {
                if (OpenIDSpec == null || OpenIDSpec.openid_spec == null)
                    return null;
                return OpenIDSpec.openid_spec.uri;
            }
        }

        public string Service_TokenURI
        {
            get
            {
                if (OpenIDSpec == null)
                    return null;
                if (string.IsNullOrEmpty(openid_tokenPath))
                    return null;
                try
                {
                    // Uses the configured tokenPath as a key into the discovery document, e.g.
                    // tokenPath "token_endpoint" returns that field of the JSON; any failure in
                    // the lookup or string conversion gives null.
                    return OpenIDSpec[openid_tokenPath];
                }
                catch
                {
                    return null;
                }

            }
        }
        public string Service_AuthorizeURI {
            get
            {
                if (OpenIDSpec == null)
                    return null;
                if (string.IsNullOrEmpty(openid_authPath))
                    return null;
                try
                {
                    // Same lookup as the token URI, keyed by authPath from the configuration.
                    return OpenIDSpec[openid_authPath];
                }
                catch
                {
                    return null;
                }
            }
        }
        public string[] Service_Scopes
        {
            get
            {


                return null;
            }
        }

        public string openid_authPath
        {
            get {
                    if (OAuthConfig == null || OAuthConfig.openid_spec == null)
                        return null;
                    string authPath = OAuthConfig.openid_spec.authPath;
                    return authPath;
                }
        }
        public string openid_tokenPath
        {
            get
            {
                    if (OAuthConfig == null || OAuthConfig.openid_spec == null)
                        return null;
                    string tokenPath = OAuthConfig.openid_spec.tokenPath;
                    return tokenPath;
                }
        }
        public string openid_scopePath
        {
            get
            {
                    if (OpenIDSpec == null || OpenIDSpec.openid_spec == null)
                        return null;
                    string scopePath = OpenIDSpec.openid_spec.scopePath;
                    return scopePath;
            }
        }

        public bool requiresState
        {
            get
            {
                    // Gives false when token_options or requiresStateParam is absent; otherwise
                    // the value is converted to bool at runtime.
                    if (OAuthConfig == null || OAuthConfig.token_options == null || OAuthConfig.token_options.requiresStateParam == null)
                        return false;
                    bool reqState = OAuthConfig.token_options.requiresStateParam;
                    return reqState;
            }
        }

        public string customParams
        {
            get
            {
                    // Absent options give an empty string rather than null, so callers can append
                    // the result directly.
                    if (OAuthConfig == null || OAuthConfig.token_options == null || OAuthConfig.token_options.customParams == null)
                        return "";
                    string customParams = OAuthConfig.token_options.customParams;
                    return customParams;
            }
        }
    }
}
