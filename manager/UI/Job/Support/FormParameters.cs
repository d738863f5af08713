using System;
using System.Data;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources.Engines;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Edits the dynamic parameters of a job: a SQL query run on a connection, whose rows feed the
    /// job one by one.
    /// </summary>
    public partial class FormParameters : Form
    {
        private DataSyncStore _syncStore;
        private string _name;
        private ComboBox comboBoxConnection;
        private TextBox textBoxSQL;
        private NumericUpDown numericUpDownMaxDop;
        private CheckBox checkBoxSingleJobPerParam;
        private CheckBox checkBoxAddParamsToOutput;
        private Button buttonTest;
        private Button buttonOK;
        private Button buttonCancel;

        public FormParameters(DataSyncStore syncStore, DynamicParameter parameter)
        {
            InitializeComponent();
            _syncStore = syncStore;
            try
            {
                // If loading connections fails the list stays empty, but the combo still accepts a
                // typed name.
                foreach (var c in syncStore.GetConnectionStrings(null))
                    comboBoxConnection.Items.Add(c.Key);
            }
            catch { }
            // Must come after InitializeComponent because the setter writes into the controls.
            Parameter = parameter;
        }

        private void InitializeComponent()
        {
            Label labelConnection = new Label { Left = 10, Top = 13, Width = 90, Text = "Connection" };
            comboBoxConnection = new ComboBox { Left = 100, Top = 10, Width = 300 };
            Label labelSQL = new Label { Left = 10, Top = 40, Width = 300, Text = "Parameters SQL (one job run per row)" };
            textBoxSQL = new TextBox { Left = 10, Top = 60, Width = 480, Height = 150, Multiline = true, ScrollBars = ScrollBars.Both };
            Label labelDop = new Label { Left = 10, Top = 223, Width = 140, Text = "Max parallel rows" };
            numericUpDownMaxDop = new NumericUpDown { Left = 150, Top = 220, Width = 60, Minimum = 0, Maximum = 64 };
            checkBoxSingleJobPerParam = new CheckBox { Left = 10, Top = 250, Width = 400, Text = "One job execution per parameter row" };
            checkBoxAddParamsToOutput = new CheckBox { Left = 10, Top = 275, Width = 400, Text = "Add the parameters to the output" };
            buttonTest = new Button { Text = "Test", Left = 10, Top = 310, Width = 75 };
            buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 335, Top = 310, Width = 75 };
            buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 415, Top = 310, Width = 75 };
            buttonTest.Click += buttonTest_Click;
            Controls.AddRange(new Control[] { labelConnection, comboBoxConnection, labelSQL, textBoxSQL, labelDop, numericUpDownMaxDop, checkBoxSingleJobPerParam, checkBoxAddParamsToOutput, buttonTest, buttonOK, buttonCancel });
            CancelButton = buttonCancel;
            Text = "Dynamic Parameters";
            ClientSize = new System.Drawing.Size(500, 345);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The typed connection is resolved through the store. The test only counts rows;
                // nothing is stored.
                DataTable dt = DBUtility.GetDataTableFromSQL(_syncStore.ResolveConnectionString(comboBoxConnection.Text), textBoxSQL.Text, false, 60);
                MessageBox.Show(this, String.Format("The SQL returned {0} row(s).", dt.Rows.Count), "Test");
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

        /// <summary>
        /// Null when no SQL is given, which removes the dynamic parameters.
        /// </summary>
        public DynamicParameter Parameter
        {
            get
            {
                // SQL that is only whitespace counts as none and yields null.
                if (textBoxSQL.Text.Trim().Length == 0) return null;
                return new DynamicParameter()
                {
                    name = _name ?? "parameters",
                    connection = comboBoxConnection.Text,
                    data = textBoxSQL.Text,
                    maxDop = (int)numericUpDownMaxDop.Value,
                    singleJobPerParam = checkBoxSingleJobPerParam.Checked,
                    addParamsToOutput = checkBoxAddParamsToOutput.Checked
                };
            }
            private set
            {
                // Null leaves the controls at their defaults.
                if (value == null) return;
                _name = value.name;
                comboBoxConnection.Text = value.connection;
                textBoxSQL.Text = value.data;
                // NumericUpDown throws outside 0..64, so the value is clamped first: 100 becomes
                // 64 and -3 becomes 0.
                numericUpDownMaxDop.Value = Math.Max(0, Math.Min(64, value.maxDop));
                checkBoxSingleJobPerParam.Checked = value.singleJobPerParam;
                checkBoxAddParamsToOutput.Checked = value.addParamsToOutput;
            }
        }
    }
}
