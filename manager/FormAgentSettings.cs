using System;
using System.Drawing;
using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan
{
    /// <summary>
    /// Stage settings of one agent (GetStageConfig / SaveStageConfig). Saving restarts the agent
    /// so it picks them up.
    /// </summary>
    public class FormAgentSettings : Form
    {
        private Label labelAgent;
        private Label labelServer;
        private TextBox textBoxServer;
        private Label labelDatabase;
        private TextBox textBoxDatabase;
        private Label labelConnectionString;
        private TextBox textBoxConnectionString;
        private Button buttonOK;
        private Button buttonCancel;

        private DataSyncStore _syncStore;
        private EnzoDSSettings _settings;

        public FormAgentSettings(DataSyncStore syncStore, string agentUrl)
        {
            InitializeComponent();
            _syncStore = syncStore;
            labelAgent.Text = "Agent: " + agentUrl;
        }

        private void InitializeComponent()
        {
            this.labelAgent = new Label();
            this.labelServer = new Label();
            this.textBoxServer = new TextBox();
            this.labelDatabase = new Label();
            this.textBoxDatabase = new TextBox();
            this.labelConnectionString = new Label();
            this.textBoxConnectionString = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.labelAgent.Location = new Point(12, 12);
            this.labelAgent.Size = new Size(440, 20);
            AddRow(this.labelServer, "Stage DB server:", this.textBoxServer, "textBoxServer", 40);
            AddRow(this.labelDatabase, "Stage DB name:", this.textBoxDatabase, "textBoxDatabase", 70);
            AddRow(this.labelConnectionString, "Connection string:", this.textBoxConnectionString, "textBoxConnectionString", 100);
            this.buttonOK.Location = new Point(296, 140);
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "Save";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(377, 140);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(464, 177);
            this.Controls.Add(this.labelAgent);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Agent Settings";
            this.Load += new EventHandler(this.FormAgentSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Puts a label and its text box on one row at the given top. The label sits 3 pixels lower
        /// so it lines up with the text in the box.
        /// </summary>
        private void AddRow(Label label, string text, TextBox textBox, string name, int top)
        {
            label.Location = new Point(12, top + 3);
            label.Size = new Size(120, 20);
            label.Text = text;
            textBox.Location = new Point(135, top);
            textBox.Size = new Size(317, 20);
            textBox.Name = name;
            this.Controls.Add(label);
            this.Controls.Add(textBox);
        }

        private void FormAgentSettings_Load(object sender, EventArgs e)
        {
            try
            {
                // A null result becomes an empty settings object, so Save always has a non-null
                // _settings to fill.
                _settings = _syncStore.GetStageConfig(5) ?? new EnzoDSSettings();
                textBoxServer.Text = _settings.StageDatabaseServer;
                textBoxDatabase.Text = _settings.StageDatabaseName;
                textBoxConnectionString.Text = _settings.StageConnectionString;
            }
            catch (Exception ex)
            {
                // Reset on failure too, so buttonOK_Click never dereferences null and can still
                // save what the user types.
                _settings = new EnzoDSSettings();
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                _settings.StageDatabaseServer = textBoxServer.Text.Trim();
                _settings.StageDatabaseName = textBoxDatabase.Text.Trim();
                _settings.StageConnectionString = textBoxConnectionString.Text.Trim();
                _syncStore.SaveStageConfig(_settings);
                // Restart comes after the save so the agent reloads the new values. If either call
                // throws, DialogResult stays unset and the dialog stays open.
                _syncStore.Restart();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }
    }
}
