using System;
using System.Windows.Forms;
using TelroVan.UI.Connection;
using TelroVan.UI.Controls.Connection.OAuth;
using ZALBEFEN.DataSync.Http.OAuth;

namespace TelroVan.UI.Management
{
    /// <summary>
    /// OAuth setup wizard: shows the pages ucQuickSetup (preset or custom service), ucOAuthUserFlow
    /// (authorization code) and ucBearerToken (tokens) in turn, each built by the page before it.
    /// Next moves on only while the page is valid; Finish on the last page keeps its settings.
    /// </summary>
    public class FormOAuthWizard : Form, IFormOAuth
    {
        private IOAuthControl _current = null;
        private OAuthSettings _settings = null;
        private bool _isDZFromAppStore = false;

        public FormOAuthWizard(bool isDZFromAppStore)
        {
            InitializeComponent();
            // Must be assigned before the first ShowPage, which copies it onto every page it
            // shows.
            _isDZFromAppStore = isDZFromAppStore;
            ShowPage(new ucQuickSetup());
        }

        /// <summary>
        /// Set before showing: handed to the current page. Read after OK: the last page's
        /// settings, tokens included.
        /// </summary>
        public OAuthSettings OAuthSettings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                // With no page yet, or a null value, only the field changes and the page keeps its
                // own settings.
                if (value != null && _current != null)
                    _current.Settings = value;
            }
        }

        public void SetOAuthSettings(string settingKey, bool freeze)
        {
            // Only ucQuickSetup takes a preset; on any other page this call does nothing.
            if (_current is ucQuickSetup)
                ((ucQuickSetup)_current).SetOAuthSettings(settingKey, freeze);
        }

        /// <summary>
        /// Leaves the preset page for the next one, keeping the preset chosen by SetOAuthSettings.
        /// </summary>
        public void SkipFirstStep()
        {
            if (_current != null && _current.IsFirstPage)
                ShowPage(_current.GetNextControl());
        }

        private void ShowPage(IOAuthControl page)
        {
            // A null page leaves the current page shown and the buttons unchanged.
            if (page == null)
                return;
            page.IsDZFromAppStore = _isDZFromAppStore;
            _current = page;
            // Controls.Clear detaches the previous page without disposing it.
            panelPage.Controls.Clear();
            Control ctl = (Control)page;
            ctl.Dock = DockStyle.Fill;
            panelPage.Controls.Add(ctl);
            buttonBack.Enabled = !page.IsFirstPage;
            buttonNext.Text = page.IsLastPage ? "Finish" : "Next >";
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            try
            {
                // An invalid page blocks both moving on and Finish, and leaves OAuthSettings as it
                // was.
                if (!_current.IsValid)
                {
                    MessageBox.Show(this, _current.InvalidMessage, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (_current.IsLastPage)
                {
                    // OAuthSettings picks up the page's settings only here, so Cancel leaves
                    // whatever was set before the wizard was shown.
                    _settings = _current.Settings;
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
                else
                    ShowPage(_current.GetNextControl());
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            try
            {
                ShowPage(_current.GetPrevControl());
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelPage = new Panel();
            this.panelBottom = new Panel();
            this.buttonBack = new Button();
            this.buttonNext = new Button();
            this.buttonCancel = new Button();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // panelPage
            this.panelPage.Dock = DockStyle.Fill;
            this.panelPage.Name = "panelPage";
            // panelBottom
            this.panelBottom.Controls.Add(this.buttonBack);
            this.panelBottom.Controls.Add(this.buttonNext);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(784, 42);
            this.buttonBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonBack.Location = new System.Drawing.Point(535, 7);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(75, 29);
            this.buttonBack.Text = "< Back";
            this.buttonBack.Click += new EventHandler(this.buttonBack_Click);
            this.buttonNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonNext.Location = new System.Drawing.Point(616, 7);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 29);
            this.buttonNext.Text = "Next >";
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(697, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 29);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // FormOAuthWizard
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(784, 521);
            this.Controls.Add(this.panelPage);
            this.Controls.Add(this.panelBottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOAuthWizard";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "OAuth Setup";
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Panel panelPage;
        private Panel panelBottom;
        private Button buttonBack;
        private Button buttonNext;
        private Button buttonCancel;
    }
}
