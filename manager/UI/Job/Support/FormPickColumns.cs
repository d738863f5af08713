using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Lets the user check columns from a list; the checked names come back in SelectedColumns.
    /// </summary>
    public partial class FormPickColumns : Form
    {
        public Label labelInfo;
        private CheckedListBox checkedListBoxColumns;
        private LinkLabel linkLabelAll;
        private LinkLabel linkLabelNone;
        private Button buttonOK;
        private Button buttonCancel;

        public FormPickColumns(List<DataColumn> columns)
        {
            InitializeComponent();
            // Only the names are kept. A null list throws here.
            foreach (DataColumn col in columns)
                checkedListBoxColumns.Items.Add(col.ColumnName);
        }

        private void InitializeComponent()
        {
            labelInfo = new Label { Dock = DockStyle.Top, Height = 30, Text = "Select the columns:" };
            checkedListBoxColumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            linkLabelAll = new LinkLabel { Left = 10, Top = 12, Width = 60, Text = "Select all", Visible = false };
            linkLabelNone = new LinkLabel { Left = 75, Top = 12, Width = 70, Text = "Select none", Visible = false };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 150, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 230, Top = 8, Width = 75 };
            linkLabelAll.LinkClicked += (s, e) => SetAll(true);
            linkLabelNone.LinkClicked += (s, e) => SetAll(false);
            panelBottom.Controls.AddRange(new Control[] { linkLabelAll, linkLabelNone, buttonOK, buttonCancel });
            Controls.Add(checkedListBoxColumns);
            Controls.Add(labelInfo);
            Controls.Add(panelBottom);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Text = "Pick Columns";
            ClientSize = new System.Drawing.Size(320, 400);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void SetAll(bool check)
        {
            for (int i = 0; i < checkedListBoxColumns.Items.Count; i++)
                checkedListBoxColumns.SetItemChecked(i, check);
        }

        /// <summary>
        /// Shows the select all / select none links.
        /// </summary>
        public void ShowSelectionLinks()
        {
            linkLabelAll.Visible = true;
            linkLabelNone.Visible = true;
        }

        /// <summary>
        /// Checked column names, in list order. Setting checks the listed names that exist.
        /// </summary>
        public string[] SelectedColumns
        {
            get { return checkedListBoxColumns.CheckedItems.Cast<object>().Select(p => p.ToString()).ToArray(); }
            set
            {
                for (int i = 0; i < checkedListBoxColumns.Items.Count; i++)
                    checkedListBoxColumns.SetItemChecked(i, value != null && value.Contains(checkedListBoxColumns.Items[i].ToString()));
            }
        }
    }
}
