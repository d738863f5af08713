using System;
using System.Data;
using System.Windows.Forms;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Shows a table and returns the row the user picks.
    /// </summary>
    public partial class FormSelectRow : Form
    {
        private DataGridView dataGridViewRows;
        private Button buttonOK;
        private Button buttonCancel;
        private DataTable _table;

        public FormSelectRow(DataTable table)
        {
            InitializeComponent();
            _table = table;
            dataGridViewRows.DataSource = table;
        }

        /// <summary>
        /// Double-clicking a header (RowIndex -1) does not close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            dataGridViewRows = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, MultiSelect = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 340, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 420, Top = 8, Width = 75 };
            dataGridViewRows.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) { DialogResult = DialogResult.OK; Close(); } };
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(dataGridViewRows);
            Controls.Add(panelBottom);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Text = "Select a Row";
            ClientSize = new System.Drawing.Size(510, 350);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The selected row, or the first one when none is selected; null for an empty table.
        /// </summary>
        public DataRow SelectedRow
        {
            get
            {
                // Rows bound from a DataTable are DataRowViews; anything else falls through to the
                // first row.
                if (dataGridViewRows.CurrentRow != null && dataGridViewRows.CurrentRow.DataBoundItem is DataRowView)
                    return ((DataRowView)dataGridViewRows.CurrentRow.DataBoundItem).Row;
                // This is the first row in table order, which may differ from a sorted grid.
                return (_table != null && _table.Rows.Count > 0) ? _table.Rows[0] : null;
            }
        }
    }
}
