/*
 * A user control that edits one data-quality rule for a single column: the column name, null,
 * empty and numeric checks, an optional "is in" or "is not in" value list, and whether a failing
 * record is excluded or stops the job. Each Data_ property reads and writes its control directly,
 * so the controls are the only store of the rule. Every edit raises OnDataChange with this
 * control, and clicks on the panel and most child controls raise OnComponentClick. Column names
 * are not loaded up front; they are fetched through OnGetColumns each time the column list drops
 * down.
 */
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelroVan.Transformation.SubComponent
{
    public partial class DataQualityCore : UserControl
    {
        List<SourceColumn> SourceColumns = null;
        public bool Data_Disabled { get; set; } = false;

        public event GetAvailableColumnsDelegate OnGetColumns;
        public event OnDataChangeDeletage OnDataChange;
        public event OnClickComponentDelegate OnComponentClick;

        public DataQualityCore()
        {
            InitializeComponent();

            // The opt-in/out list is a DropDownList, so without this it would start at index -1.
            // Index 0 ("is in:") makes Data_OptOutList read false from the start.
            comboBoxOptInOut.SelectedIndex = 0;


        }


        public string Data_SelectedColumn
        {
            get
            {
                return comboBoxColumns.Text;
            }
            set
            {
                comboBoxColumns.Text = value;
            }
        }

        public bool Data_MustBeNumeric
        {
            get
            {
                return checkBoxNumericOnly.Checked;
            }
            set
            {
                checkBoxNumericOnly.Checked = value;
            }
        }

        public bool Data_AllowNull
        {
            get
            {
                return checkBoxAllowsNull.Checked;
            }
            set
            {
                checkBoxAllowsNull.Checked = value;
            }
        }

        public bool Data_AllowEmpty
        {
            get
            {
                return checkBoxAllowEmpty.Checked;
            }
            set
            {
                checkBoxAllowEmpty.Checked = value;
            }
        }

        /// <summary>
        /// True only when "is not in:" (index 1) is selected. Setting true selects index 1, and
        /// setting false selects index 0.
        /// </summary>
        public bool Data_OptOutList
        {
            get
            {
                return comboBoxOptInOut.SelectedIndex == 1;
            }
            set
            {
                comboBoxOptInOut.SelectedIndex = value ? 1 : 0;
            }
        }

        public bool Data_ValueInFlag
        {
            get
            {
                return checkBoxList.Checked;
            }
            set
            {
                checkBoxList.Checked = value;
            }
        }

        public string Data_ValueIn
        {
            get
            {
                return textBoxInput.Text;
            }
            set
            {
                textBoxInput.Text = value;
            }
        }

        /// <summary>
        /// Both radio buttons share this container, so checking one unchecks the other. Setting
        /// either one to false does not check the other.
        /// </summary>
        public bool Data_ValueInFailExlude
        {
            get
            {
                return radioButtonExclude.Checked;
            }
            set
            {
                radioButtonExclude.Checked = value;
            }
        }

        public bool Data_ValueInFailError
        {
            get
            {
                return radioButtonError.Checked;
            }
            set
            {
                radioButtonError.Checked = value;
            }
        }

        /// <summary>
        /// The value text box starts disabled and is usable only while the list check is on.
        /// </summary>
        private void checkBoxList_CheckedChanged(object sender, EventArgs e)
        {
            textBoxInput.Enabled = checkBoxList.Checked;
            OnDataChange?.Invoke(this);
        }

        private void comboBoxColumns_DropDown(object sender, EventArgs e)
        {
            try
            {
                var data = OnGetColumns?.Invoke();

                // Compares list references, not contents. If the handler returns the same list
                // instance, the items are not rebuilt, but a new instance always rebuilds them. An
                // empty combo always refills.
                if (comboBoxColumns.Items.Count == 0 || SourceColumns != data)
                {
                    SourceColumns = data;
                    comboBoxColumns.Items.Clear();
                    if (data != null)
                    {
                        foreach (var col in data)
                            comboBoxColumns.Items.Add(col.ColumnName);
                    }
                }
            }
            catch { }
        }

        private void comboBoxColumns_TextChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this);
        }

        private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this);
        }

        /// <summary>
        /// Several controls share this handler: the null, empty and numeric check boxes and both
        /// radio buttons.
        /// </summary>
        private void checkBoxAllowsNull_CheckedChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this);
        }

        private void textBoxInput_TextChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this);
        }

        private void DataQualityCore_Click(object sender, EventArgs e)
        {
            OnComponentClick?.Invoke(this);
        }

        private void comboBoxOptInOut_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this);
        }
    }
}
