using System.Windows.Forms;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Confirms enabling CDC on a table, and which unique index identifies rows when the table has
    /// no primary key.
    /// </summary>
    public partial class FormEnableTableCDC : Form
    {
        internal RadioButton radioButtonUsePK;
        internal RadioButton radioButtonUseIDX;
        internal ComboBox comboBoxIDX;
        private Button buttonOK;
        private Button buttonCancel;

        public FormEnableTableCDC(string tableName, bool hasPK, string[] uniqueIndexes)
        {
            InitializeComponent();
            Text = "Enable CDC on " + tableName;
            // A null index list just leaves the combo empty.
            if (uniqueIndexes != null) comboBoxIDX.Items.AddRange(uniqueIndexes);
            if (comboBoxIDX.Items.Count > 0) comboBoxIDX.SelectedIndex = 0;
            radioButtonUsePK.Enabled = hasPK;
            radioButtonUseIDX.Enabled = comboBoxIDX.Items.Count > 0;
            radioButtonUsePK.Checked = hasPK;
            // The primary key wins when the table has one; with neither a key nor an index, both
            // options are disabled and none is checked.
            radioButtonUseIDX.Checked = !hasPK && radioButtonUseIDX.Enabled;
        }

        private void InitializeComponent()
        {
            radioButtonUsePK = new RadioButton { Left = 10, Top = 10, Width = 350, Text = "Use the primary key" };
            radioButtonUseIDX = new RadioButton { Left = 10, Top = 35, Width = 350, Text = "Use this unique index:" };
            comboBoxIDX = new ComboBox { Left = 30, Top = 60, Width = 330, DropDownStyle = ComboBoxStyle.DropDownList };
            buttonOK = new Button { Text = "Enable", DialogResult = DialogResult.OK, Left = 205, Top = 95, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 285, Top = 95, Width = 75 };
            radioButtonUseIDX.CheckedChanged += (s, e) => comboBoxIDX.Enabled = radioButtonUseIDX.Checked;
            Controls.AddRange(new Control[] { radioButtonUsePK, radioButtonUseIDX, comboBoxIDX, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(370, 130);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
