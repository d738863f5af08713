using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Confirms a test run of a reader job, which sends a single test record down the job.
    /// </summary>
    public partial class FormSendTestRecord : Form
    {
        private Label labelInfo;
        private Button buttonOK;
        private Button buttonCancel;

        public FormSendTestRecord(JobInfoPackageSummary job)
        {
            InitializeComponent();
            // job must not be null; its key and source name are shown as given.
            labelInfo.Text = "A test record will be read by the job '" + job.JobKey + "' and sent to its targets." +
                System.Environment.NewLine + "Source: " + job.SourceSystemName;
        }

        private void InitializeComponent()
        {
            labelInfo = new Label { Left = 10, Top = 10, Width = 380, Height = 60 };
            buttonOK = new Button { Text = "Send", DialogResult = DialogResult.OK, Left = 235, Top = 80, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 315, Top = 80, Width = 75 };
            Controls.AddRange(new Control[] { labelInfo, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Text = "Send Test Record";
            ClientSize = new System.Drawing.Size(400, 115);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
