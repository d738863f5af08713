/*
 * Implements the authorization-request page of an OAuth setup wizard. It builds the authorization
 * URL from the configured settings and the text boxes, then opens that URL in the default browser,
 * restarting a local web listener first when the redirect points at localhost. GetAccessToken
 * checks settings, calls GetTokenURIToCall, resolves placeholders and rejects any left unresolved.
 * GetTokenURIToCall adds state and custom parameters from a matching service spec, then client id,
 * redirect, code and scope only when absent. GetRedirectURL and RandomPort share the cached
 * _randomPort, so repeated calls yield the same redirect. Navigation passes Settings to
 * ucBearerToken or ucQuickSetup.
 */
using ZALBEFEN.APISpec;
using ZALBEFEN.DataSync.Http.OAuth;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public partial class ucOAuthUserFlow : UserControl, IOAuthControl
    {
        public bool IsFirstPage => false;
        public bool IsLastPage => false;
        public bool IsValid
        {
            get
            {
                // The page counts as valid exactly when InvalidMessage returns an empty string.
                return string.IsNullOrEmpty(InvalidMessage);
            }
        }

        public string InvalidMessage
        {
            get
            {
                string result = "";


                string authorizarionURL = _settings.OAuthConfig?.authorizeUrl;
                // A message is produced only when an authorize URL is configured, the access-token
                // box is blank and no BearerToken exists; in every other case the result stays
                // empty.
                if (_settings.OAuthConfig != null && !string.IsNullOrEmpty(authorizarionURL) && textBoxAccessToken.Text.Trim().Length == 0)
                {
                    if (_settings.BearerToken == null)
                    {
                        result = "Obtaining an Authorization Code is required before proceeding.";
                    }
                }
               
                return result;
            }
        }
        public bool IsDZFromAppStore { get; set; }

        public IOAuthControl GetNextControl()
        {
            var o = new ucBearerToken();
            o.Settings = Settings;
            // Hands the typed access token to the next page so it can be shown or reused there.
            o.LastAccessToken = this.textBoxAccessToken.Text;
            return o;
        }
        public IOAuthControl GetPrevControl()
        {
            var o = new ucQuickSetup();
            o.Settings = Settings;
            return o;
        }

        public bool IsScopeOptional { get; set; }
        public string ScopeDelimiter { get; set; }
        public string[] AvailableScopes { get; set; }
        public string ScopeHttpRef { get; set; }
        public bool LockScopeSelection
        {
            get; set;
        }

        public string GetTokenURIToCall()
        {
            OAuthServiceSpec wellKnown = null;
            //If an API matches the target Auth Endpoint: Explain the settings via configuration file
            string authorizarionURL = _settings.OAuthConfig.authorizeUrl;
            try
            {
                // Any exception from Get is swallowed and leaves wellKnown null, so only the
                // generic parameters further down are appended.
                wellKnown = OAuthServiceSpec.Get(_settings.OAuthConfig, true);
            }
            catch { }
            if (wellKnown != null)
            {
                try
                {
                    // Both "?state=" and "&state=" are checked case-insensitively so an existing
                    // state is not duplicated; the added value is "dz_" followed by the current
                    // Unix time in seconds.
                    if (wellKnown.requiresState && 
                        !authorizarionURL.ToLower().Contains("?state=") && !authorizarionURL.ToLower().Contains("&state=")) 
                        {
                        authorizarionURL += authorizarionURL.Contains("?") ? "&" : "?";
                        authorizarionURL += "state=dz_" + DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    }
                    if (!string.IsNullOrEmpty(wellKnown.customParams))
                    {
                        authorizarionURL += authorizarionURL.Contains("?") ? "&" : "?";
                        string customParams = wellKnown.customParams;
                        // The separator was already appended above, so a leading ? or & is dropped
                        // to avoid doubling it; for example a URL without "?" plus "&a=1" ends in
                        // "?a=1".
                        if (customParams.StartsWith("?") || customParams.StartsWith("&")) customParams = customParams.Substring(1);
                        authorizarionURL += customParams;
                    }

                }
                catch { }

            }

            if (!string.IsNullOrEmpty(authorizarionURL))
            {
                // Each parameter is added only when its value box is non-empty and the URL lacks
                // the lowercase "name=" substring; because the test is a substring match, a name
                // such as "id" also counts as present when "client_id=" already appears.
                if (!authorizarionURL.ToLower().Contains((textBoxClientIdParam.Text.ToLower().Trim() + "=")) && textBoxClientId.Text.Trim().Length > 0)
                {
                    authorizarionURL += (authorizarionURL.Contains("?") ? "&" : "?") + textBoxClientIdParam.Text.Trim() + "=" + textBoxClientId.Text.Trim();
                }
                // GetRedirectURL may append the cached random port here, so this value matches the
                // one the local listener uses.
                if (!authorizarionURL.ToLower().Contains((textBoxRedirectParam.Text.ToLower().Trim() + "=")) && GetRedirectURL().Length > 0)
                {
                    authorizarionURL += (authorizarionURL.Contains("?") ? "&" : "?") + textBoxRedirectParam.Text.Trim() + "=" + GetRedirectURL();
                }
                if (!authorizarionURL.ToLower().Contains((textBoxCodeParam.Text.ToLower().Trim() + "=")) && textBoxCode.Text.Trim().Length > 0)
                {
                    authorizarionURL += (authorizarionURL.Contains("?") ? "&" : "?") + textBoxCodeParam.Text.Trim() + "=" + textBoxCode.Text.Trim();
                }
                if (!authorizarionURL.ToLower().Contains((textBoxScopeParam.Text.ToLower().Trim() + "=")) && textBoxScope.Text.Trim().Length > 0)
                {
                    authorizarionURL += (authorizarionURL.Contains("?") ? "&" : "?") + textBoxScopeParam.Text.Trim() + "=" + textBoxScope.Text.Trim();
                }
            }
            return authorizarionURL;
        }
        private void buttonGetOAuthToken_Click(object sender, EventArgs e)
        {
            GetAccessToken();
        }

        public void GetAccessToken(string clientId = null)
        {
            try
            {
                // An explicit clientId overwrites the text box before the URL is built, so it is
                // what gets appended.
                if (!string.IsNullOrEmpty(clientId)) textBoxClientId.Text = clientId;

                if (GetRedirectURL() != this.textBoxRedirect.Text)
                {
                }
                string authorizarionURL;

                // Precondition: settings, OAuthConfig and a non-blank authorizeUrl must all exist,
                // otherwise the user is told to go back.
                if (_settings == null || _settings.OAuthConfig == null || _settings.OAuthConfig.authorizeUrl == null || ((string)_settings.OAuthConfig.authorizeUrl).Trim().Length == 0)
                {
                    throw new Exception("The OAuth URL used to obtain an OAuth Code wasn't specified. Please go back and enter an Authorization URL for the service you are trying to configure.");
                }

                authorizarionURL = GetTokenURIToCall();
                // After replacement, any remaining {…} or <…> token means a placeholder could not
                // be resolved, so the call is aborted and the full URL is shown.
                authorizarionURL = ZALBEFEN.DataSync.Http.HttpConnection.PerformParameterReplacement(authorizarionURL, this.Settings, this.textBoxCode.Text);
                var token = authorizarionURL.FindNextToken("{", "}");
                if (string.IsNullOrEmpty(token)) token = authorizarionURL.FindNextToken("<", ">");
                if (!string.IsNullOrEmpty(token))
                {
                    throw new Exception("Cannot call the Client Flow endpoint. The URI has an  unknown token: " + token + Environment.NewLine + Environment.NewLine + authorizarionURL);
                }
                // An existing listener is stopped before starting again, so only one listener is
                // active for the redirect.
                if (GetRedirectURL().ToLower().Contains("localhost")) 
                {
                    StopLocalWebServer();
                    StartLocalWebServer();
                }
                // UseShellExecute lets the shell open the URL in the default browser instead of
                // treating it as an executable.
                ProcessStartInfo startInfo = new ProcessStartInfo() { FileName = authorizarionURL, UseShellExecute = true };
                Process process = Process.Start(startInfo);
                Cursor.Current = Cursors.WaitCursor;return;
            }
            catch (Exception e)
            {
                // Both the validation exceptions thrown above and any failure to start the browser
                // or listener are shown to the user here.
                EnzoExceptionHandling.DisplayException(this, e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private bool NeedsRandomPort
        {
            get
            {
                string s = textBoxRedirect.Text.Trim();
                return (s.Length > 0 && !s.Trim().EndsWith("/") && !s.Contains(":"));
            }
        }
        private string GetRedirectURL()
        {
            int port = this.RandomPort;
            string redirectURL = this.textBoxRedirect.Text.Trim();
            // For example "localhost" with a cached port of 7342 becomes "localhost:7342".
            if (NeedsRandomPort) redirectURL = redirectURL.Trim() + ":" + port.ToString();
            return redirectURL;
        }

        public void StopLocalWebServer()
        {
            try
            {
                // The listener is stopped only if it is listening, then closed and cleared; the
                // label is hidden in finally even if stopping throws.
                if (myListener != null)
                {
                    if (myListener.IsListening) myListener.Stop();
                    myListener.Close();
                    myListener = null;
                }
            }
            catch { } finally
            {
                labelListeningOn.Visible = false;
            }
        }
        /// <summary>
        /// Registers every prefix, starts listening and begins an asynchronous wait for one
        /// request, passing the listener itself as the callback state.
        /// </summary>
        public static void NonblockingListener(string[] prefixes)
        {
            HttpListener listener = new HttpListener();
            foreach (string s in prefixes)
            {
                listener.Prefixes.Add(s);
            }

            listener.Start();
            IAsyncResult result = listener.BeginGetContext(new AsyncCallback(ListenerCallback), listener);

        }

        private static void ListenerCallback(IAsyncResult ar)
        {
            
        }
        public int RandomPort
        {
            get
            {
                // A trailing slash short-circuits to 80 without caching; otherwise a port from
                // 5000 to 9999 is chosen once and reused while _randomPort stays nonzero.
                if (textBoxRedirect.Text.Trim().Trim().EndsWith("/")) return 80;
                if (_randomPort == 0)
                {
                     _randomPort = _random.Next(5000, 10000);
                }
                return _randomPort;
            }
        }
    }
}
