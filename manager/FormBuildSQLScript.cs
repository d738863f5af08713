using System.Windows.Forms;

namespace TelroVan
{
    /// <summary>
    /// Edits the SQL script a writer runs before (initialization) or after (finalization) it
    /// writes.
    /// </summary>
    public partial class FormBuildSQLScript : Form
    {
        public enum SQLScriptKind
        {
            Initialization,
            Finalization
        }

        private TextBox textBoxScript;
        private Button buttonOK;
        private Button buttonCancel;

        public FormBuildSQLScript(SQLScriptKind kind)
        {
            InitializeComponent();
            // Any kind other than Initialization gets the finalization title.
            Text = kind == SQLScriptKind.Initialization ? "Initialization Script" : "Finalization Script";
        }

        private void InitializeComponent()
        {
            textBoxScript = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true, AcceptsTab = true, WordWrap = false };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 440, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 520, Top = 8, Width = 75 };
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(textBoxScript);
            Controls.Add(panelBottom);
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(605, 350);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Reads and writes the text box directly, so the value is whatever the user left there.
        /// </summary>
        public string SQLScript
        {
            get { return textBoxScript.Text; }
            set { textBoxScript.Text = value; }
        }
    }
}
