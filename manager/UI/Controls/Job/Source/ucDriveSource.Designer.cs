using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace TelroVan.UI.Controls.Job.Source
{
    partial class ucDriveSource
    {
        private void buttonArchiveFolder_Click(object sender, EventArgs e)
        {
            try
            {
                this.folderBrowserDialog1.ShowNewFolderButton = true;
                this.folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
                this.folderBrowserDialog1.Description = "Archive Folder";

                if (this.textBoxArchiveFolder.Text.Trim().Length > 0)
                    this.folderBrowserDialog1.SelectedPath = this.textBoxArchiveFolder.Text;

                if (this.folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    this.textBoxArchiveFolder.Text = this.folderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        private void checkBoxArchive_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonArchiveFolder.Enabled =
                this.textBoxArchiveFolder.Enabled = (this.checkBoxArchive.Enabled && this.checkBoxArchive.Checked);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
