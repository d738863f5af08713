using System.Windows.Forms;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Edits an HTTP request body. Double-clicking a dynamic parameter inserts its {{name}}
    /// placeholder at the cursor.
    /// </summary>
    public partial class FormHttpPayload : Form
    {
        private TextBox textBoxPayload;
        private ListBox listBoxParameters;
        private Button buttonOK;
        private Button buttonCancel;

        public FormHttpPayload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Fill box is added first, so it docks last and takes only the space left by the list
        /// and the button panel.
        /// </summary>
        private void InitializeComponent()
        {
            textBoxPayload = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true, AcceptsTab = true };
            listBoxParameters = new ListBox { Dock = DockStyle.Right, Width = 160, Visible = false };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 440, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 520, Top = 8, Width = 75 };
            listBoxParameters.DoubleClick += (s, e) =>
            {
                if (listBoxParameters.SelectedItem != null)
                    textBoxPayload.SelectedText = "{{" + listBoxParameters.SelectedItem.ToString() + "}}";
            };
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(textBoxPayload);
            Controls.Add(listBoxParameters);
            Controls.Add(panelBottom);
            CancelButton = buttonCancel;
            Text = "HTTP Payload";
            ClientSize = new System.Drawing.Size(605, 400);
            StartPosition = FormStartPosition.CenterParent;
        }

        public string HttpPayload
        {
            get { return textBoxPayload.Text; }
            set { textBoxPayload.Text = value; }
        }

        public SourceColumn[] DynamicParameters
        {
            set
            {
                listBoxParameters.Items.Clear();
                if (value != null)
                    foreach (SourceColumn col in value) listBoxParameters.Items.Add(col.ColumnName);
                // The list is shown only when there is at least one parameter; with null or an
                // empty array it stays hidden and the payload box fills the width.
                listBoxParameters.Visible = listBoxParameters.Items.Count > 0;
            }
        }
    }
}
