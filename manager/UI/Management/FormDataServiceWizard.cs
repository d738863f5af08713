using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan.UI.Management
{
    /// <summary>
    /// Creates an agent on this machine: starts the agent program with the URL it should answer
    /// on, its data folder and optional API key, waits until it answers, then registers it like
    /// FormConnectAgent does.
    /// </summary>
    public class FormDataServiceWizard : Form
    {
        private Label labelProgram;
        private TextBox textBoxProgram;
        private Button buttonBrowse;
        private Label labelUrl;
        private TextBox textBoxUrl;
        private Label labelDataFolder;
        private TextBox textBoxDataFolder;
        private Label labelApiKey;
        private TextBox textBoxApiKey;
        private Button buttonOK;
        private Button buttonCancel;
        private OpenFileDialog openFileDialogProgram;

        public FormDataServiceWizard()
        {
            InitializeComponent();
            // Defaults only; the user can change both before Create.
            textBoxUrl.Text = "http://127.0.0.1:9560/";
            textBoxDataFolder.Text = Path.Combine(Registration.DataZenAppFolder, "agent");
        }

        private void InitializeComponent()
        {
            this.labelProgram = new Label();
            this.textBoxProgram = new TextBox();
            this.buttonBrowse = new Button();
            this.labelUrl = new Label();
            this.textBoxUrl = new TextBox();
            this.labelDataFolder = new Label();
            this.textBoxDataFolder = new TextBox();
            this.labelApiKey = new Label();
            this.textBoxApiKey = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.openFileDialogProgram = new OpenFileDialog();
            this.SuspendLayout();
            AddRow(this.labelProgram, "Agent program:", this.textBoxProgram, 12, 280);
            this.buttonBrowse.Location = new Point(420, 11);
            this.buttonBrowse.Size = new Size(32, 22);
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            AddRow(this.labelUrl, "Agent URL:", this.textBoxUrl, 42, 317);
            AddRow(this.labelDataFolder, "Data folder:", this.textBoxDataFolder, 72, 317);
            AddRow(this.labelApiKey, "API key (optional):", this.textBoxApiKey, 102, 317);
            this.openFileDialogProgram.Filter = "Agent program (*.exe)|*.exe|All files|*.*";
            this.buttonOK.Location = new Point(296, 140);
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "Create";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(377, 140);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(464, 177);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Create and Register a New Agent";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AddRow(Label label, string text, TextBox textBox, int top, int width)
        {
            label.Location = new Point(12, top + 3);
            label.Size = new Size(120, 20);
            label.Text = text;
            textBox.Location = new Point(135, top);
            textBox.Size = new Size(width, 20);
            this.Controls.Add(label);
            this.Controls.Add(textBox);
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (openFileDialogProgram.ShowDialog(this) == DialogResult.OK)
                textBoxProgram.Text = openFileDialogProgram.FileName;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                string program = textBoxProgram.Text.Trim();
                string url = textBoxUrl.Text.Trim();
                string dataFolder = textBoxDataFolder.Text.Trim();
                string apiKey = textBoxApiKey.Text.Trim();
                // File.Exists is false for an empty box too, so that case gets this message.
                if (!File.Exists(program))
                    throw new Exception("Please select the agent program.");
                // Made absolute so GetDirectoryName yields a real working directory even for a
                // relative path.
                program = Path.GetFullPath(program);
                // Creates missing parent folders and does nothing if the folder exists. An empty
                // path throws and is reported below.
                Directory.CreateDirectory(dataFolder);

                Cursor.Current = Cursors.WaitCursor;
                // Each value is quoted so paths with spaces stay one argument. --token is passed
                // only when an API key is given.
                string args = "--url \"" + url + "\" --data \"" + dataFolder + "\"" + (apiKey.Length > 0 ? " --token \"" + apiKey + "\"" : "");
                // The process is not awaited; it keeps running whether or not the checks below
                // succeed.
                Process.Start(new ProcessStartInfo(program, args) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(program) });

                // The agent needs a moment before it answers; give it up to 15 seconds.
                DataSyncStore store = new DataSyncStore(url, 5, apiKey.Length > 0 ? apiKey : null);
                bool answered = false;
                // Up to 15 attempts with a one-second pause after each failure. The loop ends at
                // the first successful status.
                for (int i = 0; i < 15 && !answered; i++)
                {
                    AgentStatusResult status = store.GetAgentStatus();
                    // No response at all (null) counts as not answering.
                    answered = status.HttpResponse != null && status.HttpResponse.IsSuccessStatusCode;
                    if (!answered) Thread.Sleep(1000);
                }
                // The started agent is left running when it never answers.
                if (!answered)
                    throw new Exception("The agent was started but does not answer on " + url + ".");

                // Registration happens only after the agent has answered.
                FormConnectAgent.RegisterAgent(new DataZenSyncSettings(), url, apiKey);
                // Set only on success; on an error the dialog stays open for corrections.
                this.DialogResult = DialogResult.OK;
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
    }
}
