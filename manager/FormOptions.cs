using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelroVan
{
    /// <summary>
    /// Application options kept in DataZenSyncSettings: offline mode (no upgrade checks or online
    /// catalog) and the default folders. OK saves them.
    /// </summary>
    public class FormOptions : Form
    {
        private CheckBox checkBoxBypassUpgradeChecks;
        private Label labelSyncPath;
        private TextBox textBoxSyncPath;
        private Label labelPGPPath;
        private TextBox textBoxPGPPath;
        private Label labelDLQPath;
        private TextBox textBoxDLQPath;
        private Label labelOpenAPIFolder;
        private TextBox textBoxOpenAPIFolder;
        private Button buttonOK;
        private Button buttonCancel;

        private DataZenSyncSettings _settings;

        public FormOptions()
        {
            InitializeComponent();
            // Settings are loaded once, here; the boxes show the stored values and OK writes back
            // into this same instance.
            _settings = new DataZenSyncSettings();
            checkBoxBypassUpgradeChecks.Checked = _settings.Settings.BypassUpgradeChecks;
            textBoxSyncPath.Text = _settings.Settings.DefaultSyncPath;
            textBoxPGPPath.Text = _settings.Settings.DefaultPGPPath;
            textBoxDLQPath.Text = _settings.Settings.DefaultDLQPath;
            textBoxOpenAPIFolder.Text = _settings.Settings.DefaultOpenAPIFolder;
        }

        private void InitializeComponent()
        {
            this.checkBoxBypassUpgradeChecks = new CheckBox();
            this.labelSyncPath = new Label();
            this.textBoxSyncPath = new TextBox();
            this.labelPGPPath = new Label();
            this.textBoxPGPPath = new TextBox();
            this.labelDLQPath = new Label();
            this.textBoxDLQPath = new TextBox();
            this.labelOpenAPIFolder = new Label();
            this.textBoxOpenAPIFolder = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.checkBoxBypassUpgradeChecks.Location = new Point(12, 12);
            this.checkBoxBypassUpgradeChecks.Size = new Size(440, 20);
            this.checkBoxBypassUpgradeChecks.Name = "checkBoxBypassUpgradeChecks";
            this.checkBoxBypassUpgradeChecks.Text = "Work offline (no upgrade checks, no online connection catalog)";
            AddRow(this.labelSyncPath, "Default sync path:", this.textBoxSyncPath, "textBoxSyncPath", 45);
            AddRow(this.labelPGPPath, "Default PGP path:", this.textBoxPGPPath, "textBoxPGPPath", 75);
            AddRow(this.labelDLQPath, "Default DLQ path:", this.textBoxDLQPath, "textBoxDLQPath", 105);
            AddRow(this.labelOpenAPIFolder, "OpenAPI folder:", this.textBoxOpenAPIFolder, "textBoxOpenAPIFolder", 135);
            this.buttonOK.Location = new Point(296, 175);
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(377, 175);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(464, 212);
            this.Controls.Add(this.checkBoxBypassUpgradeChecks);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AddRow(Label label, string text, TextBox textBox, string name, int top)
        {
            // The label sits 3 pixels below its text box so the texts line up; a row at 45 puts
            // its label at 48.
            label.Location = new Point(12, top + 3);
            label.Size = new Size(120, 20);
            label.Text = text;
            textBox.Location = new Point(135, top);
            textBox.Size = new Size(317, 20);
            textBox.Name = name;
            this.Controls.Add(label);
            this.Controls.Add(textBox);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                _settings.Settings.BypassUpgradeChecks = checkBoxBypassUpgradeChecks.Checked;
                // Paths are stored trimmed, and a blank box stores an empty path.
                _settings.Settings.DefaultSyncPath = textBoxSyncPath.Text.Trim();
                _settings.Settings.DefaultPGPPath = textBoxPGPPath.Text.Trim();
                _settings.Settings.DefaultDLQPath = textBoxDLQPath.Text.Trim();
                _settings.Settings.DefaultOpenAPIFolder = textBoxOpenAPIFolder.Text.Trim();
                // Save comes before DialogResult, so a failing save shows the error and leaves the
                // dialog open.
                _settings.Save();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }
    }
}
