/*
 * Holds the settings for one HTTP connection: endpoint, key and secret credentials, auth mode,
 * OAuth, JWT and session-auth options, token state and throttling limits. Two rate-limiting
 * engines are built lazily from the call-count and kilobyte throttling settings. Each engine is
 * created on its first read and then cached for the life of the instance.
 */
using ZALBEFEN.DataSync.Http.JWT;
using ZALBEFEN.DataSync.Http.OAuth;
using ZALBEFEN.DataSync.Throttling;
using System;

namespace ZALBEFEN.DataSync.Http
{
    public partial class HttpConnection
    {
        /// <summary>
        /// Each time there is a new token is attached we send a notification
        /// </summary>
        public event OnTokenBearerChangeDelegate OnTokenBearerChange;

        /// <summary>
        /// Each time there is a new token is attached we send a notification
        /// </summary>
        public event OnTokenBearerChangeDelegate2 OnTokenBearerChange2;

        public string Key { get; set; }
        public string URI { get; set; }
        public string AuthMode { get; set; }

        /// <summary>
        /// username
        /// </summary>
        public string KeyName { get; set; }

        /// <summary>
        /// password
        /// </summary>
        public string Secret { get; set; }

        public string RefreshToken { get; set; }

        public OAuth.BearerTokenResult FullTokenResult { get; set; }

        public bool CallTokenForRefresh { get; set; }

        public bool SendKeyAsQueryString { get; set; }

        public bool EncodePwd64 { get; set; }

        public OAuthSettings OAuthSettings { get; set; }

        public ThrottlingSettings ThrottlingCallsLimit { get; set; }

        public ThrottlingSettings ThrottlingKBLimit { get; set; }

        /// <summary>
        /// Returns null while ThrottlingCallsLimit is unset. Otherwise the first read builds an
        /// engine from its MaxRate, RateWindow, Units and AllowBursting, and every later read
        /// returns that same cached engine. Changing ThrottlingCallsLimit after that first read
        /// does not rebuild the engine.
        /// </summary>
        public RateLimitingEngine ThrottlingEngineCallsLimit
        {
            get
            {
                if (ThrottlingCallsLimit == null)
                    return (null);

                // The null check and the creation both run under a lock on this instance, so two
                // threads reading at the same time get one shared engine and not two separate
                // counters.
                lock (this)
                {
                    if (_throttlingEngineCallsLimit == null)
                    {
                        _throttlingEngineCallsLimit = new RateLimitingEngine(ThrottlingCallsLimit.MaxRate,
                                                                             ThrottlingCallsLimit.RateWindow,
                                                                             ThrottlingCallsLimit.Units,
                                                                             ThrottlingCallsLimit.AllowBursting);
                    }
                }

                return (_throttlingEngineCallsLimit);
            }
        }

        /// <summary>
        /// Works like ThrottlingEngineCallsLimit, but builds from ThrottlingKBLimit and caches its
        /// engine in a separate field, so the two limits are counted independently.
        /// </summary>
        public RateLimitingEngine ThrottlingEngineKBLimit
        {
            get
            {
                if (ThrottlingKBLimit == null)
                    return (null);

                lock (this)
                {
                    if (_throttlingEngineKBLimit == null)
                    {
                        _throttlingEngineKBLimit = new RateLimitingEngine(ThrottlingKBLimit.MaxRate,
                                                                          ThrottlingKBLimit.RateWindow,
                                                                          ThrottlingKBLimit.Units,
                                                                          ThrottlingKBLimit.AllowBursting);
                    }
                }

                return (_throttlingEngineKBLimit);
            }

        }

        public JWTConfig JWTConfig { get; set; }

        public HTTPResponseAuth HTTPResponseAuth { get; set; }

        public HTTPSessionAuth HTTPSessionAuth { get; set; }

        public HTTPSessionAuth HTTPSessionLogout { get; set; }

        /// <summary>
        /// Both cache fields stay null until the matching getter is read while its settings are
        /// present.
        /// </summary>
        private RateLimitingEngine _throttlingEngineCallsLimit = null;
        private RateLimitingEngine _throttlingEngineKBLimit = null;

        /// <summary>
        /// Every name here is a header that .NET types as a content header rather than a request
        /// header.
        /// </summary>
        private string[] _contentHeaders = new string[] { "Content-Range", "Content-Type", "Content-Length", "Content-Disposition", "Allow", "Last-Modified", "Expires", "Content-Location" };
    }
}
