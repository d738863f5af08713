/*
 * Edits the settings of a hashing transformation: the column to hash, the algorithm name and
 * whether to truncate the result. The public properties read and write the child controls
 * directly, so they hold no state of their own. Edits to any of the three inputs raise
 * OnDataChange, and clicks anywhere on the control raise OnComponentClick. The column list is
 * filled only when its dropdown opens, from the list returned by the OnGetColumns subscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Utilities.Data;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ComboBox;

namespace TelroVan.Transformation.SubComponent
{
    /// <summary>
    /// Core Template For Hashing Transformation
    /// </summary>
    public partial class DataHashingCore : UserControl
    {
        // Public events
        public event GetAvailableColumnsDelegate OnGetColumns;
        public event OnDataChangeDeletage OnDataChange;
        public event OnClickComponentDelegate OnComponentClick;

        // Private variables
        List<SourceColumn> SourceColumns = null;

        // Constructor
        public DataHashingCore()
        {
            InitializeComponent();
        }

        #region Public Data Variables
        /// <summary>
        /// If true, the component should NOT modify the transformation
        /// </summary>
        public bool Data_Disabled { get; set; }

        /// <summary>
        /// Gets or sets the target column name
        /// </summary>
        public string Data_SelectedColumn
        {
            // The column box is editable, so this returns whatever text is shown, including a
            // typed name that is not in the list.
            get { return this.comboBoxColumns.Text; }
            set { comboBoxColumns.Text = value; }
        }

        /// <summary>
        /// Gets or sets hash algorithm to use
        /// </summary>
        public string Data_HashName
        {
            // The algorithm box is a DropDownList, so the text read here is one of the five names
            // set in the designer, or empty when nothing is selected.
            get { return this.comboBoxHashing.Text; }
            set { this.comboBoxHashing.Text = value; }
        }

        /// <summary>
        /// Gets or sets if the resulting value must match the target column size
        /// </summary>
        public bool Data_Truncate
        {
            get { return this.checkBoxTruncate.Checked; }
            set { this.checkBoxTruncate.Checked = value; }
        }
        #endregion

        private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// TextChanged fires on typing as well as on picking an item, so each keystroke raises
        /// OnDataChange.
        /// </summary>
        private void comboBoxColumns_TextChanged(object sender, EventArgs e)
        {
             this.OnDataChange?.Invoke(this);
        }

        private void comboBoxHashing_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnDataChange?.Invoke(this);
        }

        private void checkBoxTruncate_CheckedChanged(object sender, EventArgs e)
        {
            this.OnDataChange?.Invoke(this);
        }

        private void comboBoxColumns_DropDown(object sender, EventArgs e)
        {
            try
            {
                List<ZALBEFEN.Utilities.Data.SourceColumn> sourceColumns = OnGetColumns?.Invoke();
                // The comparison is by reference, so a new list instance triggers a reload, but
                // the same list changed in place does not.
                if (this.comboBoxColumns.Items.Count == 0 || this.SourceColumns != sourceColumns)
                {
                    this.SourceColumns = sourceColumns;
                    comboBoxColumns.Items.Clear();
                    // Only columns whose DataType text contains "string", compared in lower case,
                    // are offered; for example, System.String is listed and System.Int32 is
                    // skipped.
                    if (sourceColumns != null)
                        foreach (ZALBEFEN.Utilities.Data.SourceColumn col in sourceColumns)
                            if (col.DataType.ToString().ToLower().Contains("string"))
                                comboBoxColumns.Items.Add(col.ColumnName);
                }
            }
            catch { /* Ignore possible concurrency errors */ }
        }

        /// <summary>
        /// The designer wires this handler to the Click event of every child control and of the
        /// control itself, so a click anywhere is forwarded.
        /// </summary>
        private void checkBoxTruncate_Click(object sender, EventArgs e)
        {
            if (this.OnComponentClick != null)
                this.OnComponentClick(this);
        }
    }
}
