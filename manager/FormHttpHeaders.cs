using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace TelroVan
{
    /// <summary>
    /// Edits HTTP headers as a key/value grid; HttpHeaders is the JSON list of key/value pairs the
    /// HTTP operations read.
    /// </summary>
    public partial class FormHttpHeaders : Form
    {
        private DataGridView dataGridViewHeaders;
        private Button buttonOK;
        private Button buttonCancel;

        public FormHttpHeaders()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            dataGridViewHeaders = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            dataGridViewHeaders.Columns.Add("Key", "Header");
            dataGridViewHeaders.Columns.Add("Value", "Value");
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 310, Top = 8, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 390, Top = 8, Width = 75 };
            panelBottom.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            Controls.Add(dataGridViewHeaders);
            Controls.Add(panelBottom);
            CancelButton = buttonCancel;
            Text = "HTTP Headers";
            ClientSize = new System.Drawing.Size(475, 300);
            StartPosition = FormStartPosition.CenterParent;
        }

        public string HttpHeaders
        {
            get
            {
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                foreach (DataGridViewRow row in dataGridViewHeaders.Rows)
                {
                    // Blank keys and the grid's trailing new-row are dropped; a missing value
                    // becomes "".
                    string key = row.Cells[0].Value?.ToString();
                    if (!row.IsNewRow && !string.IsNullOrEmpty(key))
                        list.Add(new KeyValuePair<string, string>(key, row.Cells[1].Value?.ToString() ?? ""));
                }
                // No headers gives "" rather than "[]", which the setter reads back as an empty
                // grid.
                return list.Count == 0 ? "" : JsonConvert.SerializeObject(list);
            }
            set
            {
                // Cleared first, so an empty value leaves no rows. Duplicate keys are kept in
                // order, since this is a list rather than a dictionary.
                dataGridViewHeaders.Rows.Clear();
                if (string.IsNullOrEmpty(value)) return;
                foreach (var kv in JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(value))
                    dataGridViewHeaders.Rows.Add(kv.Key, kv.Value);
            }
        }
    }
}
