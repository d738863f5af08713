using ZALBEFEN.DataSync.Transformation;
using BriteVio;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Button;

namespace TelroVan.Transformation.SubComponent
{
    public partial class DataFilterCore : UserControl
    {
        // Public events
        public event GetAvailableColumnsDelegate OnGetColumns;
        public event OnDataChangeDeletage OnDataChange;
        public event OnClickComponentDelegate OnComponentClick;

        // Private variables
        List<ZALBEFEN.Utilities.Data.SourceColumn> SourceColumns = null;

        // Constructor
        public DataFilterCore()
        {
            InitializeComponent();
            // This runs after InitializeComponent because the combo box only exists from then on.
            // The SelectedIndexChanged it raises applies the SQL Filter layout, which hides the
            // column and regex panels.
            comboBoxFilterType.SelectedIndex = 0;
        }

        #region Public Data Variables
        /// <summary>
        /// If true, the component should NOT modify the transformation
        /// </summary>
        public bool Data_Disabled { get; set; }

        /// <summary>
        /// Gets or sets the SQL filter statement
        /// </summary>
        public string Data_Filter
        {
            // Setting this raises TextChanged, so callers get OnDataChange just as they do for
            // user edits.
            get { return this.textBoxSQLFilter.Text; }
            set { this.textBoxSQLFilter.Text = value; }
        }

        /// <summary>
        /// Gets or sets the filter type
        /// </summary>
        public DataFilter.DataFilterTypes FilterType
        {
            // The combo box items are in the order of DataFilter.DataFilterTypes, so the index
            // casts straight to the enum. Reordering the items changes the stored type.
            get { return (DataFilter.DataFilterTypes)this.comboBoxFilterType.SelectedIndex; }
            set { comboBoxFilterType.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// Gets or sets the target column name
        /// </summary>
        public string ColumnName
        {
            get { return this.comboBoxColumns.Text; }
            set { comboBoxColumns.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether the evaluation should be kept (true) if the subject is empty/null
        /// </summary>
        public bool KeepRowsWhenNull
        {
            get { return this.checkBoxKeepNullOrEmpty.Checked; }
            set { checkBoxKeepNullOrEmpty.Checked = value; }
        }

        /// <summary>
        /// Gets or sets whether the evaluation should be kept (true) if the subject has invalid XML/JSON format
        /// </summary>
        public bool KeepRowsWhenInvalidDocument
        {
            get { return this.checkBoxKeepInvalidDocument.Checked; }
            set { checkBoxKeepInvalidDocument.Checked = value; }
        }

        /// <summary>
        /// Gets or sets whether to use regexCaseInsensitive when evaluation regular expressions
        /// </summary>
        public bool RegexCaseInsensitive
        {
            get { return this.checkBoxCaseInsensitive.Checked; }
            set { checkBoxCaseInsensitive.Checked = value; }
        }

        /// <summary>
        /// Gets or sets whether to use RegexOptions.Singleline when evaluation regular expressions
        /// </summary>
        public bool RegexSingleLine
        {
            get { return this.checkBoxSingleLine.Checked; }
            set { checkBoxSingleLine.Checked = value; }
        }
        #endregion

        #region Events
        private void textBoxSQLFilter_TextChanged(object sender, EventArgs e)
        {
            // Fires on every keystroke and whenever Data_Filter is set.
            this.OnDataChange?.Invoke(this);
        }

        private void textBoxSQLFilter_Click(object sender, EventArgs e)
        {
            OnComponentClick?.Invoke(this);
        }

        /// <summary>
        /// Changes the interface to show or to hide options relevent to the selected filter option
        /// </summary>
        private void comboBoxFilterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler is also wired to the column box text and all four check boxes, so it
            // reruns each time one of them changes.
            try
            {
                string FilterHelp;
                try { FilterHelp = Properties.Resources.TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_0; } catch { /* Just in case ... */ }

                // Indexes 1 and 2 show the column panel, and 3 also shows the regex options. Index
                // 0 and any other index, including -1, hide both.
                switch (comboBoxFilterType.SelectedIndex)
                {
                    case 1:
                        panelFieldName.Visible = true;
                        panelRegExOptions.Visible = false;
                        FilterHelp = Properties.Resources.TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_1;
                        break;
                    case 2:
                        panelFieldName.Visible = true;
                        panelRegExOptions.Visible = false;
                        FilterHelp = Properties.Resources.TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_2;
                        break;
                    case 3:
                        panelFieldName.Visible = true;
                        panelRegExOptions.Visible = true;
                        FilterHelp = Properties.Resources.TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_3;
                        break;
                    default:
                        panelFieldName.Visible = false;
                        panelRegExOptions.Visible = false;
                        FilterHelp = Properties.Resources.TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_0;
                        break;
                }

                toolTip1.SetToolTip(pictureBoxHelp, FilterHelp);
                // Top-docked panels stack in z-order starting from the back. Sending them back in
                // this order leaves filter type at the top, then column name, then regex options.
                // Reordering these calls reorders the panels.
                panelRegExOptions.SendToBack();
                panelFieldName.SendToBack();
                panelFilterType.SendToBack();
            }
            catch { /* Occasionally the control is created too soon before filtertype is created */ }
        }

        private void comboBoxColumns_DropDown(object sender, EventArgs e)
        {
            try
            {
                List<ZALBEFEN.Utilities.Data.SourceColumn> sourceColumns = OnGetColumns?.Invoke();
                // Reloads only when the list is empty or the host returns a different list
                // instance. A list whose contents change under the same reference keeps the old
                // items. A null result clears the items.
                if (this.comboBoxColumns.Items.Count == 0 || this.SourceColumns != sourceColumns)
                {
                    this.SourceColumns = sourceColumns;
                    comboBoxColumns.Items.Clear();
                    if (sourceColumns != null)
                        foreach (ZALBEFEN.Utilities.Data.SourceColumn col in sourceColumns)
                            comboBoxColumns.Items.Add(col.ColumnName);
                }
            }
            catch { /* Ignore possible concurrency errors */ }
        }
        #endregion
    }

}
