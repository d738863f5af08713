using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;

namespace TelroVan
{
    /// <summary>
    /// Shows the CREATE TABLE script for the target table built from the source schema, and runs
    /// it on the target on request.
    /// </summary>
    public partial class FormBuildDDL : Form
    {
        private TextBox textBoxDDL;
        private Button buttonExecute;
        private Button buttonClose;
        private string _connectionString;

        public FormBuildDDL(string connectionString, string targetTable, List<SourceColumn> columns, string upsertColumns, string jobGuid, string jobKey)
        {
            InitializeComponent();
            _connectionString = connectionString;
            Text = "Target DDL " + (string.IsNullOrEmpty(jobKey) ? "" : "(" + jobKey + ")");
            try
            {
                SourceSystemType systemType = SqlBuilderManager.GuessSystemFromConnection(connectionString);
                // Empty entries are dropped, so "a,,b," gives two keys. A null upsertColumns
                // leaves keys null, and no PRIMARY KEY clause is built.
                string[] keys = upsertColumns?.Split(',').Where(p => p.Length > 0).ToArray();
                // For example, keys id,name with marks [ and ] give "PRIMARY KEY ([id], [name])".
                IScriptBuilder builder = new SqlBuilderManager(systemType, columns, keys).ScriptBuilder;
                // The upsert columns are the table's key, so an upsert matches rows already written.
                string keySQL = keys?.Length > 0 ? "PRIMARY KEY (" + string.Join(", ", keys.Select(k => builder.OBJECT_MARK_LEFT + k + builder.OBJECT_MARK_RIGHT)) + ")" : "";
                textBoxDDL.Text = builder.BuildCreateTableDDL(targetTable, null, keySQL);
            }
            catch (Exception ex)
            {
                // On failure the error text replaces the script and Execute is disabled, so the
                // message is never run as SQL.
                textBoxDDL.Text = ex.Message;
                buttonExecute.Enabled = false;
            }
        }

        private void InitializeComponent()
        {
            textBoxDDL = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            Panel panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonExecute = new Button { Text = "Execute", Left = 440, Top = 8, Width = 75 };
            buttonClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Left = 520, Top = 8, Width = 75 };
            buttonExecute.Click += buttonExecute_Click;
            panelBottom.Controls.AddRange(new Control[] { buttonExecute, buttonClose });
            Controls.Add(textBoxDDL);
            Controls.Add(panelBottom);
            CancelButton = buttonClose;
            ClientSize = new System.Drawing.Size(605, 400);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void buttonExecute_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Runs the box's current text, including any edits the user made, not the script
                // built in the constructor.
                DBUtility.ExecuteSQL(_connectionString, textBoxDDL.Text, 60);
                MessageBox.Show(this, "The script ran successfully.", "Execute");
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
