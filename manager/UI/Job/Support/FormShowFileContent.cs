/*
 * Shows a file's text read-only in a window titled with its file name, and can delete the file
 * right after reading it.
 */
using System.IO;
using System.Windows.Forms;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Modeless viewer of a file's content. With deleteFile, the file is deleted once read.
    /// </summary>
    public partial class FormShowFileContent : Form
    {
        private TextBox textBoxContent;

        public FormShowFileContent(string fileName, bool deleteFile)
        {
            InitializeComponent();
            Text = fileName;
            textBoxContent.Text = File.ReadAllText(fileName);
            // The delete runs only after ReadAllText succeeds, so a failed read throws from the
            // constructor and leaves the file in place.
            if (deleteFile) File.Delete(fileName);
        }

        private void InitializeComponent()
        {
            textBoxContent = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            Controls.Add(textBoxContent);
            ClientSize = new System.Drawing.Size(700, 450);
        }
    }
}
