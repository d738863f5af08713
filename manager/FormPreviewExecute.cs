using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.Utilities.Data;

namespace TelroVan
{
    /// <summary>
    /// Previews what a target receives for the previewed source rows: the SQL script with the
    /// {{Column}} placeholders filled (which can then be run on the target), or a payload built by
    /// the caller.
    /// </summary>
    public partial class FormPreviewExecute : Form
    {
        /// <summary>
        /// Rows of the source used for the preview.
        /// </summary>
        private const int PREVIEW_ROWS = 10;

        private TextBox textBoxScript;
        private DataGridView dataGridViewSource;
        private Button buttonExecute;
        private Button buttonClose;
        private string _connectionString;

        /// <summary>
        /// Payload preview: the source rows and the payload built from them (text, a list of
        /// documents one a line, or anything else such as a DataTable as JSON).
        /// </summary>
        public FormPreviewExecute(DataTable sourceTable, object payload)
        {
            InitializeComponent();
            dataGridViewSource.DataSource = sourceTable;
            textBoxScript.Text = payload == null || payload is string ? (string)payload : payload is IEnumerable<string> ? string.Join(Environment.NewLine, (IEnumerable<string>)payload) : Newtonsoft.Json.JsonConvert.SerializeObject(payload, Newtonsoft.Json.Formatting.Indented);
            buttonExecute.Visible = false;
        }

        /// <summary>
        /// SQL preview: the script template filled with the first source rows.
        /// </summary>
        public FormPreviewExecute(string connectionString, string targetObject, List<SourceColumn> columns, string upsertColumns, string script, DataTable sourceTable)
        {
            InitializeComponent();
            _connectionString = connectionString;
            Text = "Preview " + targetObject;
            dataGridViewSource.DataSource = sourceTable;
            if (sourceTable == null || sourceTable.Rows.Count == 0)
            {
                textBoxScript.Text = script;
                return;
            }
            SourceSystemType systemType = SqlBuilderManager.GuessSystemFromConnection(connectionString);
            int itemCount;
            textBoxScript.Text = new BaseTargetSystem().GetScript(systemType, script, sourceTable, 0, PREVIEW_ROWS, out itemCount, null).ToString();
        }

        private void InitializeComponent()
        {
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            dataGridViewSource = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            textBoxScript = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            split.Panel1.Controls.Add(dataGridViewSource);
            split.Panel2.Controls.Add(textBoxScript);
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonExecute = new Button { Text = "Execute", Left = 540, Top = 8, Width = 75 };
            buttonClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Left = 620, Top = 8, Width = 75 };
            buttonExecute.Click += buttonExecute_Click;
            panelBottom.Controls.AddRange(new Control[] { buttonExecute, buttonClose });
            Controls.Add(split);
            Controls.Add(panelBottom);
            CancelButton = buttonClose;
            Text = "Preview";
            ClientSize = new System.Drawing.Size(705, 500);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void buttonExecute_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Run this script on the target?", "Execute", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            try
            {
                Cursor = Cursors.WaitCursor;
                long count = DBUtility.ExecuteSQL(_connectionString, textBoxScript.Text, 60);
                MessageBox.Show(this, String.Format("The script ran successfully ({0} record(s) affected).", count), "Execute");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
