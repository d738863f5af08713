using System.Windows.Forms;
using ZALBEFEN.DataSync.Transformation;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Pipeline step that adds a computed column (DataDynamicColumn).
    /// </summary>
    public class DynamicColumnComponent : BaseComponent
    {
        private TextBox textBoxColumnName = new TextBox { Left = 110, Top = 5, Width = 200 };
        private ComboBox comboBoxDataType = new ComboBox { Left = 110, Top = 30, Width = 200 };
        private ComboBox comboBoxExpressionType = new ComboBox { Left = 110, Top = 55, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// With Maximum at int.MaxValue, the (int) cast in GetTransformation always fits. Minimum
        /// stays 0, so a negative saved MaxLength makes the Value setter throw.
        /// </summary>
        private NumericUpDown numericUpDownMaxLength = new NumericUpDown { Left = 110, Top = 80, Width = 80, Maximum = int.MaxValue };
        private CheckBox checkBoxIgnoreIfExists = new CheckBox { Left = 200, Top = 80, Width = 200, Text = "Ignore if the column exists" };
        private TextBox textBoxExpression = new TextBox { Left = 110, Top = 105, Width = 400, Height = 60, Multiline = true };

        public DynamicColumnComponent()
        {
            Panel p = new Panel();
            // The data type box stays editable, so a type outside this list can be typed. Its Text
            // is saved as DataType.
            comboBoxDataType.Items.AddRange(new object[] { "string", "int", "long", "datetime", "guid", "char", "bool", "float", "double", "byte[]" });
            comboBoxDataType.Text = "string";
            comboBoxExpressionType.Items.AddRange(new object[] { "SQL Expression", "Function" });
            // The expression type is list-only, so index 0 makes "SQL Expression" the default for
            // a new step.
            comboBoxExpressionType.SelectedIndex = 0;
            p.Controls.Add(new Label { Left = 5, Top = 8, Width = 100, Text = "Column Name" });
            p.Controls.Add(new Label { Left = 5, Top = 33, Width = 100, Text = "Data Type" });
            p.Controls.Add(new Label { Left = 5, Top = 58, Width = 100, Text = "Expression Type" });
            p.Controls.Add(new Label { Left = 5, Top = 83, Width = 100, Text = "Max Length" });
            p.Controls.Add(new Label { Left = 5, Top = 108, Width = 100, Text = "Expression" });
            p.Controls.AddRange(new Control[] { textBoxColumnName, comboBoxDataType, comboBoxExpressionType, numericUpDownMaxLength, checkBoxIgnoreIfExists, textBoxExpression });
            // Labels are hooked as well, so clicking a caption also selects the step.
            foreach (Control c in p.Controls)
            {
                c.TextChanged += (s, e) => MarkDirty(s);
                c.Click += (s, e) => RaiseComponentClick(s);
            }
            // A CheckBox raises TextChanged only for its caption, so ticking needs CheckedChanged
            // to mark the step dirty.
            checkBoxIgnoreIfExists.CheckedChanged += (s, e) => MarkDirty(s);
            SetBody(p);
        }

        public override string Title { get { return "Dynamic Column"; } }

        public override int InitialHeight { get { return 195; } }

        public override ITransformation GetTransformation()
        {
            return new DataDynamicColumn()
            {
                Disabled = !IsActive,
                ColumnName = textBoxColumnName.Text,
                DataType = comboBoxDataType.Text,
                ExpressionType = comboBoxExpressionType.Text,
                SQLExpression = textBoxExpression.Text,
                MaxLength = (int)numericUpDownMaxLength.Value,
                IgnoreIfExists = checkBoxIgnoreIfExists.Checked
            };
        }

        public override void SetTransformation(ITransformation transformation)
        {
            DataDynamicColumn tx = (DataDynamicColumn)transformation;
            textBoxColumnName.Text = tx.ColumnName;
            comboBoxDataType.Text = tx.DataType;
            // A null ExpressionType keeps the current choice, which is "SQL Expression" on a new
            // step.
            if (tx.ExpressionType != null) comboBoxExpressionType.Text = tx.ExpressionType;
            textBoxExpression.Text = tx.SQLExpression;
            numericUpDownMaxLength.Value = tx.MaxLength;
            checkBoxIgnoreIfExists.Checked = tx.IgnoreIfExists;
            // This is called last so the TextChanged dirty marks from loading the fields above are
            // cleared.
            base.SetTransformation(transformation);
        }
    }
}
