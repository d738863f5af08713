using System.Collections.Generic;
using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Picks the job (when adding) and the event of that job that triggers the current job.
    /// </summary>
    public partial class FormAddEditTrigger : Form
    {
        /// <summary>
        /// Event ids in list order.
        /// </summary>
        private static readonly string[] EventNames = new string[] { "On Success", "On Failure", "On Completion" };

        private ComboBox comboBoxJob;
        private ComboBox comboBoxEvent;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Adds a trigger: any of the given jobs.
        /// </summary>
        public FormAddEditTrigger(List<JobInfoPackageSummary> jobs)
        {
            InitializeComponent();
            foreach (JobInfoPackageSummary j in jobs) comboBoxJob.Items.Add(j);
            // With no jobs nothing is selected, and OK then refuses to close.
            if (comboBoxJob.Items.Count > 0) comboBoxJob.SelectedIndex = 0;
            // New triggers default to On Success.
            comboBoxEvent.SelectedIndex = 0;
        }

        /// <summary>
        /// Edits a trigger: the job is fixed, only the event changes.
        /// </summary>
        public FormAddEditTrigger(JobInfoPackageSummary job, int eventId)
        {
            InitializeComponent();
            if (job != null)
            {
                comboBoxJob.Items.Add(job);
                comboBoxJob.SelectedIndex = 0;
            }
            // Disabled even when job is null, so OK skips its job check and the selected job
            // properties then return null.
            comboBoxJob.Enabled = false;
            // An event id outside 0..2 falls back to 0, On Success.
            comboBoxEvent.SelectedIndex = (eventId >= 0 && eventId < EventNames.Length) ? eventId : 0;
        }

        /// <summary>
        /// OK closes only through its handler, which sets DialogResult after the job check; Cancel
        /// closes through its own DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            Label labelJob = new Label { Left = 10, Top = 13, Width = 60, Text = "Job" };
            Label labelEvent = new Label { Left = 10, Top = 43, Width = 60, Text = "Event" };
            comboBoxJob = new ComboBox { Left = 75, Top = 10, Width = 280, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "JobKey" };
            comboBoxEvent = new ComboBox { Left = 75, Top = 40, Width = 280, DropDownStyle = ComboBoxStyle.DropDownList };
            comboBoxEvent.Items.AddRange(EventNames);
            buttonOK = new Button { Text = "OK", Left = 200, Top = 75, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 280, Top = 75, Width = 75 };
            buttonOK.Click += (s, e) =>
            {
                if (comboBoxJob.Enabled && comboBoxJob.SelectedItem == null)
                {
                    MessageBox.Show(this, "Please select a job.", "Warning");
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { labelJob, labelEvent, comboBoxJob, comboBoxEvent, buttonOK, buttonCancel });
            CancelButton = buttonCancel;
            Text = "Job Trigger";
            ClientSize = new System.Drawing.Size(365, 110);
            StartPosition = FormStartPosition.CenterParent;
        }

        private JobInfoPackageSummary SelectedJob { get { return comboBoxJob.SelectedItem as JobInfoPackageSummary; } }

        public string SelectedJobGuid { get { return SelectedJob?.Guid; } }

        public string SelectedJobName { get { return SelectedJob?.JobKey; } }

        /// <summary>
        /// The list index is the stored event id, so reordering EventNames changes what saved ids
        /// mean.
        /// </summary>
        public int SelectedEventId { get { return comboBoxEvent.SelectedIndex; } }

        public string SelectedEventName { get { return comboBoxEvent.Text; } }
    }
}
