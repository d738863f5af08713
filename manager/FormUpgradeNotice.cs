using System;
using System.Drawing;
using System.Windows.Forms;
using TelroVan.Upgrade;

namespace TelroVan
{
    /// <summary>
    /// Manager upgrade: shows this version, the latest one offered and what changed; Upgrade runs
    /// the updater (UpgradeManager.Upgrade), which closes the manager.
    /// </summary>
    public class FormUpgradeNotice : Form
    {
        private Label labelStatus;
        private TextBox textBoxDescription;
        private Button buttonUpgrade;
        private Button buttonClose;

        /// <summary>
        /// Created with the form, outside the Load try block, so anything its constructor throws
        /// reaches whoever creates the form.
        /// </summary>
        private UpgradeManager _updater = new UpgradeManager();

        public FormUpgradeNotice()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelStatus = new Label();
            this.textBoxDescription = new TextBox();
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
            this.Controls.Add(this.buttonUpgrade);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Check for Upgrades";
            this.Load += new EventHandler(this.FormUpgradeNotice_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void FormUpgradeNotice_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                bool available = _updater.UpgradeAvailable;
                // last.Version is read only in the available branch.
                var last = _updater.LastUpdateAvailable;
                labelStatus.Text = "Current version: " + _updater.CurrentVersion + Environment.NewLine
                    + (available ? "Version " + last.Version + " is available." : "You have the latest version.");
                if (available)
                    textBoxDescription.Text = _updater.CummulativeDescription;
                // Left disabled when no upgrade exists or the catch below runs.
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
                // Runs before Upgrade because Upgrade closes the manager, so Upgrade must stay the
                // last step.
                _updater.UpgradeAlravioUpgradeMgrIfNeeded();
                _updater.Upgrade();
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }
    }
}
