using System;
using System.Data;
using System.Windows.Forms;
using ZALBEFEN.DataSync;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Chooses how a reader identifies deleted records: the default heuristic, a custom SQL
    /// returning all records, or a custom SQL returning deleted records only (with a token field).
    /// </summary>
    public partial class FormEditSQLDeleteIdentification : Form
    {
        private RadioButton radioButtonDefault;
        private RadioButton radioButtonAllRecords;
        private RadioButton radioButtonDeletedOnly;
        private TextBox textBoxSQL;
        private TextBox textBoxTokenField;
        private Label labelSource;
        private Button buttonTest;
        private Button buttonOK;
        private Button buttonCancel;
        private string _connectionString;

        /// <summary>
        /// The connection string is used only by Test SQL; source, key columns and timestamp are
        /// only shown in the label.
        /// </summary>
        public FormEditSQLDeleteIdentification(string connectionString, DeletedRecordsIdentification mode, string sourceSQL, string customSQL, string upsertColumns, string timestampColumn, string cdcTokenField)
        {
            InitializeComponent();
            _connectionString = connectionString;
            labelSource.Text = "Source: " + sourceSQL + Environment.NewLine + "Key columns: " + upsertColumns + Environment.NewLine + "Timestamp: " + timestampColumn;
            textBoxSQL.Text = customSQL;
            textBoxTokenField.Text = cdcTokenField;
            // Setting the mode checks one radio button, whose CheckedChanged handler enables the
            // SQL and token boxes to match.
            DeletedIdentificationMode = mode;
        }

        private void InitializeComponent()
        {
            labelSource = new Label { Left = 10, Top = 10, Width = 560, Height = 45 };
            radioButtonDefault = new RadioButton { Left = 10, Top = 60, Width = 560, Text = "Use the default heuristic method (compare all key values)" };
            radioButtonAllRecords = new RadioButton { Left = 10, Top = 85, Width = 560, Text = "Use a custom SQL that returns all the records" };
            radioButtonDeletedOnly = new RadioButton { Left = 10, Top = 110, Width = 560, Text = "Use a custom SQL that returns the deleted records only" };
            textBoxSQL = new TextBox { Left = 10, Top = 140, Width = 560, Height = 150, Multiline = true, ScrollBars = ScrollBars.Both };
            Label labelToken = new Label { Left = 10, Top = 303, Width = 90, Text = "Token Field" };
            textBoxTokenField = new TextBox { Left = 100, Top = 300, Width = 200 };
            buttonTest = new Button { Text = "Test SQL", Left = 10, Top = 335, Width = 75 };
            buttonOK = new Button { Text = "OK", Left = 415, Top = 335, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 495, Top = 335, Width = 75 };
            EventHandler modeChanged = (s, e) =>
            {
                textBoxSQL.Enabled = buttonTest.Enabled = !radioButtonDefault.Checked;
                textBoxTokenField.Enabled = radioButtonDeletedOnly.Checked;
            };
            radioButtonDefault.CheckedChanged += modeChanged;
            radioButtonAllRecords.CheckedChanged += modeChanged;
            radioButtonDeletedOnly.CheckedChanged += modeChanged;
            buttonTest.Click += buttonTest_Click;
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { labelSource, radioButtonDefault, radioButtonAllRecords, radioButtonDeletedOnly, textBoxSQL, labelToken, textBoxTokenField, buttonTest, buttonOK, buttonCancel });
            CancelButton = buttonCancel;
            Text = "Deleted Records Identification";
            ClientSize = new System.Drawing.Size(580, 370);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Runs the typed SQL against the stored connection only to count its rows; any
                // error is shown instead of thrown.
                DataTable dt = DBUtility.GetDataTableFromSQL(_connectionString, textBoxSQL.Text, false, 60);
                MessageBox.Show(this, String.Format("The SQL returned {0} record(s).", dt.Rows.Count), "Test");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
            finally
            {
                // Restored in finally so a failing query never leaves the wait cursor on.
                Cursor = Cursors.Default;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Custom modes need SQL, and deleted-only also needs a token field; failing either
            // keeps the form open.
            if (!radioButtonDefault.Checked && textBoxSQL.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Please enter the custom SQL.", "Warning");
                return;
            }
            if (radioButtonDeletedOnly.Checked && textBoxTokenField.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Please enter the token field.", "Warning");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// In default mode the typed SQL is dropped and an empty string is returned.
        /// </summary>
        public string CustomSQL { get { return radioButtonDefault.Checked ? "" : textBoxSQL.Text; } }

        /// <summary>
        /// The token field is kept only in deleted-only mode; other modes return an empty string.
        /// </summary>
        public string CDCTokenField { get { return radioButtonDeletedOnly.Checked ? textBoxTokenField.Text : ""; } }

        public DeletedRecordsIdentification DeletedIdentificationMode
        {
            get
            {
                if (radioButtonAllRecords.Checked) return DeletedRecordsIdentification.UseCustom_ALLRECORDS;
                if (radioButtonDeletedOnly.Checked) return DeletedRecordsIdentification.UseCustom_DELETED_ONLY;
                return DeletedRecordsIdentification.UseDefault;
            }
            private set
            {
                radioButtonAllRecords.Checked = value == DeletedRecordsIdentification.UseCustom_ALLRECORDS;
                radioButtonDeletedOnly.Checked = value == DeletedRecordsIdentification.UseCustom_DELETED_ONLY;
                // Default is checked whenever neither custom mode matches, so any other value
                // shows as the default.
                radioButtonDefault.Checked = !radioButtonAllRecords.Checked && !radioButtonDeletedOnly.Checked;
            }
        }
    }
}
