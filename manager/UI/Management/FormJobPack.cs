using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZALBEFEN.DataSync;

namespace TelroVan.UI.Management
{
    /// <summary>
    /// Job packs of the selected agent: lists the packs it holds, shows what a pasted job-pack
    /// licence contains and applies it.
    /// </summary>
    public class FormJobPack : Form
    {
        private Label labelPacks;
        private ListBox listBoxPacks;
        private Label labelLicense;
        private TextBox textBoxLicense;
        private TextBox textBoxInfo;
        private Button buttonCheck;
        private Button buttonApply;
        private Button buttonClose;

        private DataSyncStore _syncStore;

        public FormJobPack(DataSyncStore syncStore)
        {
            InitializeComponent();
            // RefreshPacks runs from Load and reads this store, so it must be assigned before the
            // form is shown.
            _syncStore = syncStore;
        }

        private void InitializeComponent()
        {
            this.labelPacks = new Label();
            this.listBoxPacks = new ListBox();
            this.labelLicense = new Label();
            this.textBoxLicense = new TextBox();
            this.textBoxInfo = new TextBox();
            this.buttonCheck = new Button();
            this.buttonApply = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            this.labelPacks.Location = new Point(12, 9);
            this.labelPacks.Size = new Size(300, 18);
            this.labelPacks.Text = "Job packs applied to this agent:";
            this.listBoxPacks.Location = new Point(12, 30);
            this.listBoxPacks.Size = new Size(480, 95);
            this.listBoxPacks.HorizontalScrollbar = true;
            this.labelLicense.Location = new Point(12, 133);
            this.labelLicense.Size = new Size(300, 18);
            this.labelLicense.Text = "Job pack licence:";
            this.textBoxLicense.Location = new Point(12, 154);
            this.textBoxLicense.Multiline = true;
            this.textBoxLicense.ScrollBars = ScrollBars.Vertical;
            this.textBoxLicense.Size = new Size(480, 80);
            this.textBoxInfo.Location = new Point(12, 240);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.ScrollBars = ScrollBars.Vertical;
            this.textBoxInfo.Size = new Size(480, 70);
            this.buttonCheck.Location = new Point(255, 320);
            this.buttonCheck.Size = new Size(75, 25);
            this.buttonCheck.Text = "Check";
            this.buttonCheck.Click += new EventHandler(this.buttonCheck_Click);
            this.buttonApply.Location = new Point(336, 320);
            this.buttonApply.Size = new Size(75, 25);
            this.buttonApply.Text = "Apply";
            this.buttonApply.Click += new EventHandler(this.buttonApply_Click);
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(417, 320);
            this.buttonClose.Size = new Size(75, 25);
            this.buttonClose.Text = "Close";
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(504, 357);
            this.Controls.Add(this.labelPacks);
            this.Controls.Add(this.listBoxPacks);
            this.Controls.Add(this.labelLicense);
            this.Controls.Add(this.textBoxLicense);
            this.Controls.Add(this.textBoxInfo);
            this.Controls.Add(this.buttonCheck);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Job Packs";
            this.Load += new EventHandler(this.FormJobPack_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void FormJobPack_Load(object sender, EventArgs e)
        {
            RefreshPacks();
        }

        private void RefreshPacks()
        {
            try
            {
                // Cleared before refilling so a refresh after Apply does not duplicate rows; if
                // GetJobPacks throws, the list stays empty or partly filled.
                listBoxPacks.Items.Clear();
                // Each pack is one-line JSON so it fits a single list row, and long rows rely on
                // the horizontal scrollbar.
                foreach (object pack in _syncStore.GetJobPacks(5))
                    listBoxPacks.Items.Add(JsonConvert.SerializeObject(pack, Formatting.None));
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            try
            {
                object info = _syncStore.GetLicenseInfo(textBoxLicense.Text.Trim());
                textBoxInfo.Text = JsonConvert.SerializeObject(info, Formatting.Indented);
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Whitespace-only text counts as empty.
                if (textBoxLicense.Text.Trim().Length == 0)
                    throw new Exception("Please paste the job pack licence first.");
                _syncStore.AddJobPack(textBoxLicense.Text.Trim());
                // The fields clear only after AddJobPack returns, so a failed apply keeps the
                // pasted licence for another try.
                textBoxLicense.Text = "";
                textBoxInfo.Text = "";
                RefreshPacks();
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
        }
    }
}
