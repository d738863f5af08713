using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALBEFEN.Utilities.Data;

namespace TelroVan
{
    /// <summary>
    /// Builds a JSON document template with a {{Column}} placeholder for each checked column.
    /// </summary>
    public partial class FormBuildDocument : Form
    {
        private CheckedListBox checkedListBoxColumns;
        private Button buttonOK;
        private Button buttonCancel;

        public FormBuildDocument(List<SourceColumn> columns)
        {
            InitializeComponent();
            // Every column starts checked.
            foreach (SourceColumn col in columns)
                checkedListBoxColumns.Items.Add(col.ColumnName, true);
        }

        private void InitializeComponent()
        {
            checkedListBoxColumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 150, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 230, Top = 8, Width = 75 };
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(checkedListBoxColumns);
            Controls.Add(panelBottom);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Text = "Build Document";
            ClientSize = new System.Drawing.Size(315, 380);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// For example {"id": "{{id}}", "name": "{{name}}"}.
        /// </summary>
        public string Document
        {
            get
            {
                JObject doc = new JObject();
                // Checked columns are taken in list order. A repeated name overwrites the earlier
                // key, so it appears once. With nothing checked the result is {}.
                foreach (string col in checkedListBoxColumns.CheckedItems.Cast<object>().Select(p => p.ToString()))
                    doc[col] = "{{" + col + "}}";
                return doc.ToString(Formatting.Indented);
            }
        }
    }
}
