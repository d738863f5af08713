using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Scope picker of the OAuth pages: the service's available scopes as a checked list, plus
    /// scopes typed in by hand unless the selection is locked to the listed ones. The link opens
    /// the service's scope documentation.
    /// </summary>
    public class FormManageScopes : Form
    {
        private bool _lockSelection = false;

        public FormManageScopes()
        {
            InitializeComponent();
        }

        public void SetScopes(string[] availableScopes, string httpRef, bool lockSelection)
        {
            checkedListBoxScopes.Items.Clear();
            // Duplicates are dropped so that IndexOf in CheckScope finds one entry per scope. A
            // null array gives an empty list.
            foreach (string scope in (availableScopes ?? new string[0]).Distinct())
                checkedListBoxScopes.Items.Add(scope);
            linkLabelHelp.Tag = httpRef;
            linkLabelHelp.Visible = !string.IsNullOrEmpty(httpRef);
            // CheckScope reads this flag, so call SetScopes before assigning SelectedScopes.
            _lockSelection = lockSelection;
            panelAdd.Visible = !lockSelection;
        }

        /// <summary>
        /// The checked scopes. Setting it checks the given scopes; one not listed is added unless
        /// the selection is locked.
        /// </summary>
        public string[] SelectedScopes
        {
            get { return checkedListBoxScopes.CheckedItems.Cast<object>().Select(p => p.ToString()).ToArray(); }
            set
            {
                // Everything is unchecked first, so assigning replaces the selection rather than
                // adding to it.
                for (int i = 0; i < checkedListBoxScopes.Items.Count; i++)
                    checkedListBoxScopes.SetItemChecked(i, false);
                foreach (string scope in value ?? new string[0])
                    CheckScope(scope);
            }
        }

        private void CheckScope(string scope)
        {
            // The match is exact and case-sensitive. When the selection is locked, an unlisted
            // scope stays -1 and is silently skipped.
            int idx = checkedListBoxScopes.Items.IndexOf(scope);
            if (idx < 0 && !_lockSelection)
                idx = checkedListBoxScopes.Items.Add(scope);
            if (idx >= 0)
                checkedListBoxScopes.SetItemChecked(idx, true);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Scopes may be separated by spaces or commas. "a, b" gives two scopes because empty
            // entries are removed.
            foreach (string scope in textBoxScope.Text.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                CheckScope(scope);
            textBoxScope.Text = "";
        }

        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Tag holds the httpRef given to SetScopes. A failure to open it is swallowed so
                // the dialog stays usable.
                if (linkLabelHelp.Tag != null)
                    Process.Start(linkLabelHelp.Tag.ToString());
            }
            catch { }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The designer gives OK no DialogResult, so the handler sets it.
            this.DialogResult = DialogResult.OK;
            Close();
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
            this.checkedListBoxScopes = new CheckedListBox();
            this.panelAdd = new Panel();
            this.textBoxScope = new TextBox();
            this.buttonAdd = new Button();
            this.panelBottom = new Panel();
            this.linkLabelHelp = new LinkLabel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.panelAdd.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // checkedListBoxScopes
            this.checkedListBoxScopes.CheckOnClick = true;
            this.checkedListBoxScopes.Dock = DockStyle.Fill;
            this.checkedListBoxScopes.Name = "checkedListBoxScopes";
            // panelAdd
            this.panelAdd.Controls.Add(this.textBoxScope);
            this.panelAdd.Controls.Add(this.buttonAdd);
            this.panelAdd.Dock = DockStyle.Top;
            this.panelAdd.Name = "panelAdd";
            this.panelAdd.Size = new System.Drawing.Size(384, 32);
            this.textBoxScope.Location = new System.Drawing.Point(6, 6);
            this.textBoxScope.Name = "textBoxScope";
            this.textBoxScope.Size = new System.Drawing.Size(290, 20);
            this.buttonAdd.Location = new System.Drawing.Point(302, 4);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // panelBottom
            this.panelBottom.Controls.Add(this.linkLabelHelp);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(384, 42);
            this.linkLabelHelp.AutoSize = true;
            this.linkLabelHelp.Location = new System.Drawing.Point(8, 15);
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.Text = "scope documentation";
            this.linkLabelHelp.Visible = false;
            this.linkLabelHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelHelp_LinkClicked);
            this.buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonOK.Location = new System.Drawing.Point(216, 7);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 29);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 29);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // FormManageScopes
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 361);
            this.Controls.Add(this.checkedListBoxScopes);
            this.Controls.Add(this.panelAdd);
            this.Controls.Add(this.panelBottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormManageScopes";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Scopes";
            this.panelAdd.ResumeLayout(false);
            this.panelAdd.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
        }

        private CheckedListBox checkedListBoxScopes;
        private Panel panelAdd;
        private TextBox textBoxScope;
        private Button buttonAdd;
        private Panel panelBottom;
        private LinkLabel linkLabelHelp;
        private Button buttonOK;
        private Button buttonCancel;
    }
}
