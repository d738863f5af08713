using System;
using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan
{
    /// <summary>
    /// Re-runs a job: a full re-initialization, or a replay starting from, or of only, one past
    /// execution picked from its history; optionally recreating the target.
    /// </summary>
    public partial class FormReplay : Form
    {
        private JobInfoPackage _job;
        private DataSyncStore _syncStore;
        private RadioButton radioButtonFull;
        private RadioButton radioButtonReplayFrom;
        private RadioButton radioButtonReplayOne;
        private ListView listViewExecutions;
        private CheckBox checkBoxRecreate;
        private Button buttonOK;
        private Button buttonCancel;

        public FormReplay(JobInfoPackage job, DataSyncStore syncStore)
        {
            InitializeComponent();
            _job = job;
            _syncStore = syncStore;
            // Any job type other than JobWriter is looked up as a reader.
            string listenerType = job.JobType == JobType.JobWriter ? "writer" : "reader";
            try
            {
                // Only successful executions are listed.
                foreach (SyncStatus s in syncStore.GetReaderExecutionHistory(job.Guid, listenerType, 100, HistoryRecordFilter.SuccessOnly))
                {
                    ListViewItem lvi = listViewExecutions.Items.Add(s.ExecutionId);
                    lvi.SubItems.Add(s.CreatedOn.ToString());
                    lvi.SubItems.Add(s.RecordCount.ToString());
                    lvi.SubItems.Add(s.DeleteCount.ToString());
                }
            }
            catch (Exception ex)
            {
                // A failed history load still opens the form, with an empty list.
                MessageBox.Show(this, ex.Message, "Error");
            }
            // Both replay options need an execution, so an empty list leaves only full
            // re-initialization.
            radioButtonReplayFrom.Enabled = radioButtonReplayOne.Enabled = listViewExecutions.Items.Count > 0;
        }

        private void InitializeComponent()
        {
            radioButtonFull = new RadioButton { Left = 10, Top = 10, Width = 500, Text = "Full re-initialization", Checked = true };
            radioButtonReplayFrom = new RadioButton { Left = 10, Top = 35, Width = 500, Text = "Replay from the selected execution onward" };
            radioButtonReplayOne = new RadioButton { Left = 10, Top = 60, Width = 500, Text = "Replay the selected execution only" };
            listViewExecutions = new ListView { Left = 10, Top = 90, Width = 500, Height = 200, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            listViewExecutions.Columns.Add("Execution Id", 150);
            listViewExecutions.Columns.Add("Created On", 150);
            listViewExecutions.Columns.Add("Records", 90);
            listViewExecutions.Columns.Add("Deletes", 90);
            checkBoxRecreate = new CheckBox { Left = 10, Top = 300, Width = 500, Text = "Recreate the target" };
            buttonOK = new Button { Text = "Run", Left = 355, Top = 330, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 435, Top = 330, Width = 75 };
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { radioButtonFull, radioButtonReplayFrom, radioButtonReplayOne, listViewExecutions, checkBoxRecreate, buttonOK, buttonCancel });
            CancelButton = buttonCancel;
            Text = "Replay";
            ClientSize = new System.Drawing.Size(520, 365);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one item is selected; execId is null when none is.
            string execId = listViewExecutions.SelectedItems.Count == 1 ? listViewExecutions.SelectedItems[0].Text : null;
            if (!radioButtonFull.Checked && execId == null)
            {
                MessageBox.Show(this, "Please select an execution.", "Warning");
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // The execution id goes in the third argument for replay-from and in the fourth
                // for replay-only; a full run passes neither.
                if (radioButtonFull.Checked)
                    _syncStore.StartJobNow(_job.Guid, true, null, null, checkBoxRecreate.Checked);
                else if (radioButtonReplayFrom.Checked)
                    _syncStore.StartJobNow(_job.Guid, true, execId, null, checkBoxRecreate.Checked);
                else
                    _syncStore.StartJobNow(_job.Guid, true, null, execId, checkBoxRecreate.Checked);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
