using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelroVan
{
    /// <summary>
    /// First-run dialog, shown while no agent is registered: create a new agent or register an
    /// existing one. Closing it selects nothing.
    /// </summary>
    public class FormWelcome : Form
    {
        public enum SelectedAction
        {
            None,
            CreateAgent,
            RegisterExistingAgent
        }

        /// <summary>
        /// Stays None when the dialog is closed with Close or Escape, which return Cancel. Only the
        /// two action buttons set it and return OK.
        /// </summary>
        public SelectedAction UserSelectedAction { get; private set; } = SelectedAction.None;

        private Label labelInfo;
        private Button buttonCreateAgent;
        private Button buttonRegisterAgent;
        private Button buttonClose;

        public FormWelcome()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.buttonCreateAgent = new Button();
            this.buttonRegisterAgent = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            this.labelInfo.Location = new Point(12, 12);
            this.labelInfo.Size = new Size(400, 48);
            this.labelInfo.Text = "Welcome. No data sync agent is registered yet. Create a new agent on this machine, or register an agent that is already running.";
            this.buttonCreateAgent.Location = new Point(12, 70);
            this.buttonCreateAgent.Size = new Size(400, 30);
            this.buttonCreateAgent.Text = "Create and register a new agent...";
            this.buttonCreateAgent.Click += new EventHandler(this.buttonCreateAgent_Click);
            this.buttonRegisterAgent.Location = new Point(12, 106);
            this.buttonRegisterAgent.Size = new Size(400, 30);
            this.buttonRegisterAgent.Text = "Register an existing agent...";
            this.buttonRegisterAgent.Click += new EventHandler(this.buttonRegisterAgent_Click);
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(337, 150);
            this.buttonClose.Size = new Size(75, 25);
            this.buttonClose.Text = "Close";
            this.AcceptButton = this.buttonRegisterAgent;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(424, 187);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.buttonCreateAgent);
            this.Controls.Add(this.buttonRegisterAgent);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Welcome";
            this.ResumeLayout(false);
        }

        private void buttonCreateAgent_Click(object sender, EventArgs e)
        {
            UserSelectedAction = SelectedAction.CreateAgent;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// This is the AcceptButton, so pressing Enter picks registering an existing agent.
        /// </summary>
        private void buttonRegisterAgent_Click(object sender, EventArgs e)
        {
            UserSelectedAction = SelectedAction.RegisterExistingAgent;
            this.DialogResult = DialogResult.OK;
        }
    }
}
