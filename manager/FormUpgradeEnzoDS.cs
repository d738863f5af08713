using System;
using System.Drawing;
using System.Windows.Forms;
using TelroVan.Upgrade;

namespace TelroVan
{
    /// <summary>
    /// Agent upgrade: shows the agent's version, the latest one offered and what changed since;
    /// Upgrade asks the agent to apply it (UpgradeAlravioDSManager.Upgrade).
    /// </summary>
    public class FormUpgradeEnzoDS : Form
    {
        private Label labelStatus;
        private TextBox textBoxDescription;
        private CheckBox checkBoxForce;
        private Button buttonUpgrade;
        private Button buttonClose;

        private string _agentUrl;
        private string _token;
        private UpgradeAlravioDSManager _upgrade;

        public FormUpgradeEnzoDS(string agentUrl, string token = null)
        {
            InitializeComponent();
            _agentUrl = agentUrl;
            _token = token;
        }

        private void InitializeComponent()
        {
            this.labelStatus = new Label();
            this.textBoxDescription = new TextBox();
            this.checkBoxForce = new CheckBox();
            this.buttonUpgrade = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            this.labelStatus.Location = new Point(12, 9);
            this.labelStatus.Size = new Size(440, 36);
            this.textBoxDescription.Location = new Point(12, 50);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.ScrollBars = ScrollBars.Vertical;
            this.textBoxDescription.Size = new Size(440, 150);
            this.checkBoxForce.Location = new Point(12, 212);
            this.checkBoxForce.Size = new Size(260, 20);
            this.checkBoxForce.Text = "Restart the agent to apply at once";
            this.buttonUpgrade.Enabled = false;
            this.buttonUpgrade.Location = new Point(296, 210);
            this.buttonUpgrade.Size = new Size(75, 25);
            this.buttonUpgrade.Text = "Upgrade";
            this.buttonUpgrade.Click += new EventHandler(this.buttonUpgrade_Click);
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(377, 210);
            this.buttonClose.Size = new Size(75, 25);
            this.buttonClose.Text = "Close";
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(464, 247);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.checkBoxForce);
            this.Controls.Add(this.buttonUpgrade);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Upgrade Agent";
            this.Load += new EventHandler(this.FormUpgradeEnzoDS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void FormUpgradeEnzoDS_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // If this throws, _upgrade stays null, but the Upgrade button keeps its designer
                // default of disabled, so the click handler is never reached with a null manager.
                _upgrade = new UpgradeAlravioDSManager(_agentUrl, _token);
                bool available = _upgrade.UpgradeAvailable;
                string current = _upgrade._version == null ? "unknown" : _upgrade._version.Major + "." + _upgrade._version.Minor + "." + _upgrade._version.Build + "." + _upgrade._version.Revision;
                labelStatus.Text = "Agent " + _agentUrl + " version: " + current + Environment.NewLine
                    + (available ? "An upgrade is available." : _upgrade._version == null ? "The agent's version could not be read." : "The agent is up to date.");
                if (available)
                    textBoxDescription.Text = _upgrade.CummulativeDescription;
                // After any failure in this block the button keeps its disabled state, because the
                // catch leaves it alone.
                buttonUpgrade.Enabled = available;
            }
            catch (Exception ex)
            {
                labelStatus.Text = "The upgrade information could not be read: " + ex.Message;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void buttonUpgrade_Click(object sender, EventArgs e)
        {
            try
            {
                // The checkbox passes whether the agent should restart to apply at once.
                _upgrade.Upgrade(checkBoxForce.Checked);
                MessageBox.Show(this, "The agent has accepted the upgrade.", "Upgrade Agent");
                // Runs only if Upgrade returned without throwing. On failure the dialog stays
                // open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }
    }
}
