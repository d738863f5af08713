/*
 * Runs the interactive step of an OAuth 2.0 authorization-code exchange. The Get OAuth Token click
 * builds an authorization URL from the parameter-name and value text boxes, restarts a local
 * HttpListener on the redirect URL and hands the URL to the shell so a browser opens it.
 * StartListen, on its own thread, waits for one request on that listener, reads the code or error
 * from its query string and marshals the result onto the UI thread with Invoke, filling
 * textBoxAccessToken. The Get Bearer Token click then sends that code through
 * HttpConnection.RefreshBearerToken. myListener, _listenerThread and the cached _randomPort are
 * the state these methods share.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.OAuth;
using Newtonsoft.Json;
using System.Threading;

namespace TelroVan.UI.Controls.Connection
{
    public partial class ucOAuth2 : UserControl
    {
        private void buttonGetOAuthToken_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks run in order, and the first empty field throws, so the catch below shows
                // one message and nothing is sent or started; the scope value itself may be empty,
                // only its parameter name is required.
                if (textBoxClientIdParam.Text.Trim().Length == 0)
                    throw new Exception("A Client Id parameter name is required.");

                if (textBoxClientId.Text.Trim().Length == 0)
                    throw new Exception("A Client Id value is required.");

                if (textBoxRedirectParam.Text.Trim().Length == 0)
                    throw new Exception("A Redirect parameter name is required.");

                if (textBoxRedirect.Text.Trim().Length == 0)
                    throw new Exception("A Redirect URI value is required.");

                if (textBoxCodeParam.Text.Trim().Length == 0)
                    throw new Exception("A Response Type parameter name is required.");

                if (textBoxCode.Text.Trim().Length == 0)
                    throw new Exception("A Response Type value is required.");

                if (textBoxScopeParam.Text.Trim().Length == 0)
                    throw new Exception("A Scope parameter name is required.");

                if (textBoxOAuthServiceURL.Text.Trim().Length == 0)
                    throw new Exception("Please select or enter the OAuth URL for the REST service you are trying to access.");

                string url = textBoxOAuthServiceURL.Text.Trim();

                if (!url.ToLower().Contains(textBoxClientIdParam.Text.ToLower().Trim() + "=") && textBoxClientId.Text.Trim().Length > 0)
                    url += (url.Contains("?") ? "&" : "?") + textBoxClientIdParam.Text.Trim() + "=" + textBoxClientId.Text.Trim();

                if (!url.ToLower().Contains(textBoxRedirectParam.Text.ToLower().Trim() + "=") && GetRedirectURL().Length > 0)
                    url += (url.Contains("?") ? "&" : "?") + textBoxRedirectParam.Text.Trim() + "=" + GetRedirectURL();

                if (!url.ToLower().Contains(textBoxCodeParam.Text.ToLower().Trim() + "=") && textBoxCode.Text.Trim().Length > 0)
                    url += (url.Contains("?") ? "&" : "?") + textBoxCodeParam.Text.Trim() + "=" + textBoxCode.Text.Trim();

                if (!url.ToLower().Contains(textBoxScopeParam.Text.ToLower().Trim() + "=") && textBoxScope.Text.Trim().Length > 0)
                    url += (url.Contains("?") ? "&" : "?") + textBoxScopeParam.Text.Trim() + "=" + textBoxScope.Text.Trim();

                // The finished URL then passes through HttpConnection.PerformParameterReplacement
                // with the current OAuthSettings and the response type value.
                url = HttpConnection.PerformParameterReplacement(url, OAuthSettings, textBoxCode.Text);

                // Stopping first matters because StartLocalWebServer keeps an existing listener
                // that is still listening, so without it the old listener and old prefix would
                // stay in place.
                StopLocalWebServer();
                StartLocalWebServer();

                // With UseShellExecute the URL opens in whatever the shell has registered for it;
                // the returned process is not used.
                var chromePSI = new ProcessStartInfo { FileName = url, UseShellExecute = true };
                var newChrome = Process.Start(chromePSI);

                Cursor.Current = Cursors.WaitCursor;
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Stops the listener if it is listening, closes it and clears the field so the next
        /// StartLocalWebServer call builds a fresh one. Any error while stopping is swallowed, and
        /// the listening label is hidden either way.
        /// </summary>
        public void StopLocalWebServer()
        {
            try
            {
                if (myListener != null)
                {
                    if (myListener.IsListening)
                        myListener.Stop();
                    myListener.Close();
                    myListener = null;
                }
            }
            catch 
            {
            }
            finally
            {
                labelListeningOn.Visible = false;
            }
        }

        /// <summary>
        /// Creates a separate listener, not stored in myListener, registers each given prefix,
        /// starts it and begins an asynchronous wait that completes into ListenerCallback.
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

        /// <summary>
        /// Returns 80 when the redirect URI ends with "/". Otherwise a port from 5000 to 9999 is
        /// drawn once and cached in _randomPort, where zero means not chosen yet, so repeated calls
        /// and GetRedirectURL agree.
        /// </summary>
        public int RandomPort
        {
            get
            {
                if (textBoxRedirect.Text.Trim().Trim().EndsWith("/"))
                    return 80;

                if (_randomPort == 0)
                {
                    _randomPort = _random.Next(5000, 10000);
                }
                return _randomPort;
            }
        }

        public void StartLocalWebServer()
        {
            // Old success and error labels are cleared before each new attempt.
            labelCodeErr.Visible = false;
            labelCodeSuccess.Visible = false;

            try
            {
                if (myListener == null || !myListener.IsListening)
                {
                    myListener = new System.Net.HttpListener();

                    string url = GetRedirectURL();
                    url += url.EndsWith("/") ? "" : "/";

                    myListener.Prefixes.Add(url);
                    myListener.Start();
                    labelListeningOn.Text = "Listening on: " + url;
                    labelListeningOn.Visible = true;
                    // StartListen blocks until a request arrives, so it runs on its own thread to
                    // keep the UI responsive.
                    _listenerThread = new Thread(new ThreadStart(StartListen));
                    _listenerThread.Start();
                }
            }
            catch (Exception e)
            {
                // A failure to open the listener is only written to the console, with RandomPort
                // in the message; the UI shows no error, and the code must then be entered by
                // hand.
                Console.WriteLine(String.Format("An Exception Occurred while opening an HTTP listener on port :{0}. You may need to copy/paste the code received manually. {1}",
                    RandomPort, e.Message));
            }
        }

        /// <summary>
        /// Handles exactly one request. A "code" query value wins over "error", and when neither is
        /// present a generic error is reported.
        /// </summary>
        public void StartListen()
        {
            try
            {
                HttpListenerContext context = myListener.GetContextAsync().GetAwaiter().GetResult();
                if (context == null)
                    return;

                using (HttpListenerResponse response = context.Response)
                {
                    string code = null;
                    string error = null;
                    if (context.Request.QueryString.AllKeys.Contains("code"))
                    {
                        code = context.Request.QueryString.Get("code").ToString();
                    }
                    else if (context.Request.QueryString.AllKeys.Contains("error"))
                    {
                        error = context.Request.QueryString.Get("error").ToString();
                    }
                    else
                    {
                        error = "Failed to obtain OAuth 2.0 code.";
                    }

                    // Controls belong to the UI thread, so the results are applied through Invoke;
                    // setting textBoxAccessToken also fires its TextChanged handler.
                    Invoke(new Action(() =>
                    {
                        labelListeningOn.Visible = false;
                        textBoxAccessToken.Text = code ?? "";
                        if (code != null)
                        {
                            labelCodeErr.Visible = false;
                            labelCodeSuccess.Visible = true;
                        }
                        if (error != null)
                        {
                            labelCodeErr.Text = "ERROR: " + error;
                            labelCodeErr.Visible = true;
                        }
                        // Brings the parent form back to the front after the browser redirect.
                        ParentForm.Activate();
                    }));

                    // then return a status 200 to the browser
                    response.StatusCode = 200;// Status 200 is a http status code that denotes a success response
                }
            }
            catch 
            {
                // Invoke itself can throw, for example once the control's handle is gone, so its
                // failure is also ignored.
                try
                {
                    Invoke(new Action(() =>
                    {
                    }));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Exchanges the code held in textBoxAccessToken for tokens using OAuthSettings. A null
        /// result shows nothing, and a failed result turns its LastResponseString into the
        /// displayed error.
        /// </summary>
        private void buttonGetBearerToken_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxBearerURL.Text.Trim().Length == 0)
                    throw new Exception("Please set the URL to use to obtain the OAuth Bearer Token.");

                BearerTokenResult result = HttpConnection.RefreshBearerToken(OAuthSettings, textBoxAccessToken.Text);

                if (result != null)
                {
                    if (result.Success)
                    {
                        textBoxBearerToken.Text = result.Token;
                        textBoxRefreshToken.Text = result.RefreshToken;
                        MessageBox.Show(this, "The OAuth Bearer Token endpoint was called successfully and tokens were retrieved.", "Success");
                    }
                    else
                        throw new Exception(result.LastResponseString);
                }

                Cursor.Current = Cursors.WaitCursor;
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void textBoxAccessToken_TextChanged(object sender, EventArgs e)
        {
            UpdateBody();
        }

        private void textBoxRedirectParam_TextChanged(object sender, EventArgs e)
        {
            UpdateBody();
        }

        private string GetRedirectURL()
        {
            int port = RandomPort;
            string url = textBoxRedirect.Text.Trim();
            if (!url.Trim().EndsWith("/"))
                url = url.Trim() + ":" + port.ToString();

            return url;
        }

        private void UpdateBody()
        {
            try
            {

            }
            catch 
            {
            }
        }

        /// <summary>
        /// Plain auto-properties holding scope and token request settings; none of the methods
        /// above read them.
        /// </summary>
        public bool IsScopeOptional { get; set; }
        public string ScopeDelimiter { get; set; }
        public string[] AvailableScopes { get; set; }
        public string ScopeHttpRef { get; set; }
        public bool LockScopeSelection { get; set; }
        public string TokenGrantType { get; set; }
        public string TokenHTTPMethod { get; set; }
        public string TokenAuthMethod { get; set; }
        public string TokenPayload { get; set; }
        public string TokenQueryParams { get; set; }
        public bool TokenQueryEncode { get; set; }
        public bool TokenPayloadEncode { get; set; }
    }
}
