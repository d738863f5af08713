using System;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Small checked-list picker.
    /// </summary>
    public partial class FormItems : Form
    {
        /// <summary>
        /// Items come from SetList; SetChecked and GetChecked work on their text.
        /// </summary>
        private CheckedListBox checkedListBoxItems;
        private Button buttonOK;
        private Button buttonCancel;

        public FormItems()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            checkedListBoxItems = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 60, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 140, Top = 8, Width = 75 };
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(checkedListBoxItems);
            Controls.Add(panelBottom);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(230, 300);
            StartPosition = FormStartPosition.Manual;
        }

        public void SetTitle(string title)
        {
            Text = title;
        }

        public void SetList(string[] items)
        {
            checkedListBoxItems.Items.Clear();
            // A null array leaves the list empty.
            if (items != null) checkedListBoxItems.Items.AddRange(items);
        }

        public void SetChecked(string[] items)
        {
            // Call after SetList. Items are matched by exact text, names not listed are ignored,
            // and a null array unchecks everything.
            for (int i = 0; i < checkedListBoxItems.Items.Count; i++)
                checkedListBoxItems.SetItemChecked(i, items != null && items.Contains(checkedListBoxItems.Items[i].ToString()));
        }

        public string[] GetChecked()
        {
            // Returned in list order, not in the order they were checked.
            return checkedListBoxItems.CheckedItems.Cast<object>().Select(p => p.ToString()).ToArray();
        }
    }
}
