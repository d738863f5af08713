using System.Windows.Forms;

namespace TelroVan.UI.Controls.Components
{
    /// <summary>
    /// Takes an API specification (OpenAPI or Postman, JSON or YAML) pasted as text.
    /// </summary>
    public partial class FormPasteSpecification : Form
    {
        private TextBox textBoxSpecification;
        private Button buttonOK;
        private Button buttonCancel;

        public FormPasteSpecification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MaxLength 0 lifts the text box length limit, so a large specification pastes whole.
        /// </summary>
        private void InitializeComponent()
        {
            textBoxSpecification = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, MaxLength = 0 };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOK = new Button { Text = "Import", DialogResult = DialogResult.OK, Left = 440, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 520, Top = 8, Width = 75 };
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(textBoxSpecification);
            Controls.Add(panelBottom);
            CancelButton = buttonCancel;
            Text = "Paste API Specification";
            ClientSize = new System.Drawing.Size(605, 450);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// This is the raw pasted text; nothing here checks its format.
        /// </summary>
        public string Specification { get { return textBoxSpecification.Text; } }
    }
}
