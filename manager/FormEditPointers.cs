using System.Windows.Forms;

namespace TelroVan
{
    /// <summary>
    /// Overrides a reader's read (and, where it has one, delete) high-water-mark pointer.
    /// </summary>
    public partial class FormEditPointers : Form
    {
        private CheckBox checkBoxRead;
        private TextBox textBoxRead;
        private CheckBox checkBoxDelete;
        private TextBox textBoxDelete;
        private Button buttonOK;
        private Button buttonCancel;

        public FormEditPointers(string readPointer, string deletePointer, bool hasDeletePointer)
        {
            InitializeComponent();
            textBoxRead.Text = readPointer;
            textBoxDelete.Text = deletePointer;
            // A reader without a delete pointer cannot tick the delete override.
            checkBoxDelete.Enabled = hasDeletePointer;
        }

        private void InitializeComponent()
        {
            checkBoxRead = new CheckBox { Left = 10, Top = 10, Width = 300, Text = "Override the read pointer" };
            textBoxRead = new TextBox { Left = 30, Top = 35, Width = 330, Enabled = false };
            checkBoxDelete = new CheckBox { Left = 10, Top = 65, Width = 300, Text = "Override the delete pointer" };
            textBoxDelete = new TextBox { Left = 30, Top = 90, Width = 330, Enabled = false };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 205, Top = 125, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 285, Top = 125, Width = 75 };
            checkBoxRead.CheckedChanged += (s, e) => textBoxRead.Enabled = checkBoxRead.Checked;
            checkBoxDelete.CheckedChanged += (s, e) => textBoxDelete.Enabled = checkBoxDelete.Checked;
            Controls.AddRange(new Control[] { checkBoxRead, textBoxRead, checkBoxDelete, textBoxDelete, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Text = "Edit Pointers";
            ClientSize = new System.Drawing.Size(370, 160);
            StartPosition = FormStartPosition.CenterParent;
        }

        public bool HasReadOverride { get { return checkBoxRead.Checked; } }

        /// <summary>
        /// Also requires Enabled, so no delete override is reported when hasDeletePointer was
        /// false.
        /// </summary>
        public bool HasDeleteOverride { get { return checkBoxDelete.Enabled && checkBoxDelete.Checked; } }

        /// <summary>
        /// Returns the box text whether or not the override is ticked; check HasReadOverride first.
        /// </summary>
        public string ReadPointerOverride { get { return textBoxRead.Text; } }

        public string DeletePointerOverride { get { return textBoxDelete.Text; } }
    }
}
