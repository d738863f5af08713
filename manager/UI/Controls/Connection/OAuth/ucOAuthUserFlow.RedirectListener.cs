/*
 * Captures an OAuth authorization code for this user control, either through a local HTTP listener
 * on the redirect URL or by the user pasting the code or the whole redirect URL into the token
 * box. StartLocalWebServer starts the listener on the UI thread and hands it to a background
 * thread running StartListen. StartListen waits for one request, reads the code or error from the
 * query string, and passes the result back to the UI through Invoke. The other handlers edit
 * scopes in a dialog, pull a code out of a pasted URL, tint empty fields, and toggle masking of
 * the client id.
 */
using ZALBEFEN.DataSync.Http.OAuth;
using TelroVan.UI.Job.Support;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public partial class ucOAuthUserFlow : UserControl, IOAuthControl
    {
        #region web server
        public void StartLocalWebServer()
        {
            // Both result labels are hidden so that a restart does not show the outcome of an
            // earlier attempt.
            labelCodeErr.Visible = false;
            labelCodeSuccess.Visible = false;
            try
            {
                // A new listener is built only when none exists or the old one has stopped, so
                // repeated calls while it is listening do nothing.
                if (myListener == null || !myListener.IsListening)
                {
                    myListener = new HttpListener();

                    string prefix = GetRedirectURL();
                    prefix += prefix.EndsWith("/") ? "" : "/";
                    myListener.Prefixes.Add(prefix);
                    myListener.Start();
                    labelListeningOn.Text = "Listening on: " + prefix;
                    labelListeningOn.Visible = true;

                    // The wait for a request blocks, so it runs on its own thread to keep the UI
                    // responsive.
                    _listenerThread = new Thread(new ThreadStart(StartListen));
                    _listenerThread.Start();
                }
            }
            catch (Exception ex)
            {
                // A failure is only written to the console, and the user can still paste the code
                // by hand.
                Console.WriteLine(String.Format("An Exception Occurred while opening an HTTP listener on port :{0}. You may need to copy/paste the code received manually. {1}", RandomPort, ex.Message));
            }
        }

        public void StartListen()
        {
            try
            {
                // Only this one request is awaited; after it is handled the method returns and the
                // thread ends.
                HttpListenerContext ctx = myListener.GetContextAsync().GetAwaiter().GetResult();    //blocks until inbound request
                if (ctx == null) return;

                using (HttpListenerResponse x = ctx.Response)
                {
                    string code = null;
                    string error = null;
                    // The "code" key is checked before "error", so when both are present the code
                    // wins and error stays null.
                    if (ctx.Request.QueryString.AllKeys.Contains("code"))
                    {
                        code = ctx.Request.QueryString.Get("code").ToString();
                    }
                    else if (ctx.Request.QueryString.AllKeys.Contains("error"))
                    {
                        error = ctx.Request.QueryString.Get("error").ToString();
                    }
                    else
                    {
                        error = "Failed to obtain OAuth Code.";
                    }
                    // Controls may only be changed on the UI thread, and Invoke waits until this
                    // delegate has run before the response is finished.
                    this.Invoke(new Action(() =>
                    {
                        labelListeningOn.Visible = false;
                        // Setting this text raises textBoxAccessToken_TextChanged, which recolours
                        // the field.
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
                        this.ParentForm.Activate();
                    }));
                    // The status is set before the using block disposes the response, so the
                    // browser gets 200 even when an error was reported.
                    x.StatusCode = 200;
                }
            }
            catch
            {
                // Any failure here is swallowed, for example when Invoke throws because the
                // control is already disposed.
                try
                {
                    this.Invoke(new Action(() =>
                    {
                    }));
                }
                catch { }
            }
        }
        #endregion

        #region scopes
        private void buttonScopes_Click(object sender, EventArgs e)
        {
            try
            {
                FormManageScopes fms = new FormManageScopes();
                fms.SetScopes(AvailableScopes, ScopeHttpRef, LockScopeSelection);
                // The current text is split on spaces and commas with empty entries dropped, so
                // "a, b" yields "a" and "b" whatever ScopeDelimiter is.
                fms.SelectedScopes = textBoxScope.Text.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (fms.ShowDialog(this) == DialogResult.OK)
                {
                    //save scopes selected
                    textBoxScope.Text = String.Join(ScopeDelimiter, fms.SelectedScopes);
                }
            }
            catch { }
        }
        #endregion

        private void textBoxAccessToken_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // When the text is a redirect URL, the code is extracted and written back, which
                // re-enters this handler with the bare code.
                if (textBoxAccessToken.Text.StartsWith("http"))
                {
                    //it appears they pasted the url in
                    Uri url = new Uri(textBoxAccessToken.Text);
                    if (url.Query.Contains("code=")) {
                        // For example, the query "?state=x&code=ab%2Fc" gives the parameter
                        // "code=ab%2Fc", whose value unescapes to "ab/c".
                        string codeInUrl = Uri.UnescapeDataString(url.Query.Split('&').First(p => p.Contains("code=")).Split('=')[1]);
                        textBoxAccessToken.Text = codeInUrl;
                        return;
                    }
                }
                // The field is tinted only when it is empty and no bearer token is already stored
                // in the settings.
                bool isOk = _settings.BearerToken != null;
                if (textBoxAccessToken.Text.Trim().Length == 0 && !isOk) textBoxAccessToken.BackColor = System.Drawing.Color.LightSalmon;
                else textBoxAccessToken.BackColor = System.Drawing.Color.White;
            }
            catch { }
        }

        private void textBoxClientId_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (textBoxClientId.Text.Trim().Length == 0) textBoxClientId.BackColor = System.Drawing.Color.LightSalmon;
                else textBoxClientId.BackColor = System.Drawing.Color.White;
            }
            catch { }
        }

        private void buttonShowHideClientId_Click(object sender, EventArgs e)
        {
            try
            {
                // A PasswordChar of '\0' turns masking off, so this alternates between a masked
                // and a plain client id.
                if (textBoxClientId.PasswordChar == '*') textBoxClientId.PasswordChar = '\0';
                else textBoxClientId.PasswordChar = '*';
            }
            catch { }
        }
    }
}
