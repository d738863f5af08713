using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan
{
    /// <summary>
    /// Registers a running agent by its URL and, when it asks for one, its API key. The entry is
    /// kept in DataZenSyncSettings as "url" or "url|apikey".
    /// </summary>
    public class FormConnectAgent : Form
    {
        private Label labelUrl;
        private TextBox textBoxUrl;
        private Label labelApiKey;
        private TextBox textBoxApiKey;
        private Button buttonOK;
        private Button buttonCancel;

        public FormConnectAgent()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelUrl = new Label();
            this.textBoxUrl = new TextBox();
            this.labelApiKey = new Label();
            this.textBoxApiKey = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.labelUrl.Location = new Point(12, 15);
            this.labelUrl.Size = new Size(90, 20);
            this.labelUrl.Text = "Agent URL:";
            this.textBoxUrl.Location = new Point(105, 12);
            this.textBoxUrl.Size = new Size(300, 20);
            this.textBoxUrl.Name = "textBoxUrl";
            this.labelApiKey.Location = new Point(12, 45);
            this.labelApiKey.Size = new Size(90, 20);
            this.labelApiKey.Text = "API key:";
            this.textBoxApiKey.Location = new Point(105, 42);
            this.textBoxApiKey.Size = new Size(300, 20);
            this.textBoxApiKey.Name = "textBoxApiKey";
            this.textBoxApiKey.UseSystemPasswordChar = true;
            this.buttonOK.Location = new Point(249, 80);
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "Register";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(330, 80);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(420, 117);
            this.Controls.Add(this.labelUrl);
            this.Controls.Add(this.textBoxUrl);
            this.Controls.Add(this.labelApiKey);
            this.Controls.Add(this.textBoxApiKey);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Register an Agent";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                string url = textBoxUrl.Text.Trim();
                string apiKey = textBoxApiKey.Text.Trim();
                CheckUrl(url);
                // The agent's status is checked before it is saved. An empty key is passed as
                // null.
                AgentStatusResult status = new DataSyncStore(url, 5, apiKey.Length > 0 ? apiKey : null).GetAgentStatus();
                if (status.HttpResponse == null || !status.HttpResponse.IsSuccessStatusCode)
                {
                    // The reason falls back from the HTTP reason phrase, to the exception message,
                    // to "no answer".
                    string reason = status.HttpResponse != null ? status.HttpResponse.ReasonPhrase : status.Exception?.Message ?? "no answer";
                    if (MessageBox.Show(this, "The agent did not answer (" + reason + "). Register it anyway?", "Register an Agent", MessageBoxButtons.YesNo) != DialogResult.Yes)
                        return;
                }
                RegisterAgent(new DataZenSyncSettings(), url, apiKey);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        static void CheckUrl(string url)
        {
            Uri uri;
            // Only absolute http or https URLs pass. Relative paths and other schemes throw.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                throw new Exception("Please enter the agent's http:// or https:// URL.");
        }

        /// <summary>
        /// Adds the agent to the settings and saves them. An agent already registered under the
        /// same URL is replaced, so its key can be changed.
        /// </summary>
        public static void RegisterAgent(DataZenSyncSettings settings, string url, string apiKey)
        {
            // Checked again because this public method can be called without the dialog.
            CheckUrl(url);
            // URL u with key k gives "u|k". An empty or null key gives just "u".
            string entry = string.IsNullOrEmpty(apiKey) ? url : url + "|" + apiKey;
            if (settings.Settings.SyncAgents == null)
                settings.Settings.SyncAgents = new List<string>();
            // Removing before adding keeps one entry per URL.
            settings.Settings.SyncAgents.RemoveAll(x => x.GetDataSyncUrl() == url);
            settings.Settings.SyncAgents.Add(entry);
            settings.Save();
        }
    }
}
