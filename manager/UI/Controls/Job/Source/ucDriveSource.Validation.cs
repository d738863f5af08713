/*
 * Checks the settings entered in this control and throws an Exception with a user-facing message
 * at the first required text box left empty.
 */
using System;

namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucDriveSource : System.Windows.Forms.UserControl, Job.Source.ISourceControl
    {
        public void ValidateSettings()
        {
            if (this.checkBoxDriveFileColumnName.Checked && this.textBoxDriveFileColumnName.Text.Length == 0)
                throw new Exception("Please specify the name of the column to add to the data set");

            // The archive folder is required only when the option is both enabled and checked;
            // blank text is rejected here, unlike the untrimmed column name check.
            if (this.checkBoxArchive.Enabled && this.checkBoxArchive.Checked)
            {
                if (this.textBoxArchiveFolder.Text.Trim().Length == 0)
                    throw new Exception("Please specify the archive folder to use or uncheck the Move Files to Folder option");
            }
        }
    }
}
