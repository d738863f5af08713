/*
 * Edits one masking rule for a single field. The user picks a column, then one of five masking
 * types, then that type's options. Every change to an input control raises OnDataChange with this
 * control, and the host reads the current settings back through the Data_ properties. Those
 * properties read and write the controls directly and keep no copy of their own. The column list
 * is fetched from the host through OnGetColumns each time the drop-down opens.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.Transformation.SubComponent
{
    public partial class DataMaskingCore : UserControl
    {
        public DataMaskingCore()
        {
            InitializeComponent();
            // Selecting the first item runs comboBoxMaskingType_SelectedIndexChanged, so the
            // Default panel is on top and docked from the start. OnDataChange has no subscribers
            // yet, so nothing is raised here.
            comboBoxMaskingType.SelectedIndex = 0;
        }
        /// <summary>
        /// The last column list returned by the host, kept only for the reference comparison in
        /// comboBoxColumns_DropDown.
        /// </summary>
        List<SourceColumn> SourceColumns = null;
        public event GetAvailableColumnsDelegate OnGetColumns;
        public event OnDataChangeDeletage OnDataChange;
        public event OnClickComponentDelegate OnComponentClick;

        public bool Data_Disabled { get; set; }

        public string Data_SelectedColumn {
            get {
                return comboBoxColumns.Text;
            }
            set {
                comboBoxColumns.Text = value;
            }
        }
        public string Data_MaskingType
        {
            get
            {
                return comboBoxMaskingType.Text;
            }
            set
            {
                comboBoxMaskingType.Text = value;
            }
        }

        public string Data_CustomPadding
        {
            get
            {
                return textBoxCustomPadding.Text;
            }
            set
            {
                textBoxCustomPadding.Text = value;
            }
        }

        /// <summary>
        /// NumericUpDown throws ArgumentOutOfRangeException for values outside its range; this
        /// spinner accepts -999999999 to 999999999.
        /// </summary>
        public decimal Data_RandomNbrMin
        {
            get
            {
                return numericUpDownMin.Value;
            }
            set
            {
                numericUpDownMin.Value = value;
            }
        }

        /// <summary>
        /// This spinner accepts 0 to 999999999, and values outside that range throw when set.
        /// </summary>
        public decimal Data_RandomNbrMax
        {
            get
            {
                return numericUpDownMax.Value;
            }
            set
            {
                numericUpDownMax.Value = value;
            }
        }

        /// <summary>
        /// The spinner shows no decimal places, so Convert.ToInt32 gets a whole number. The prefix
        /// and suffix spinners keep the default range of 0 to 100, and setting a value outside it
        /// throws.
        /// </summary>
        public int Data_CustomPrefix
        {
            get
            {
                return Convert.ToInt32(numericUpDownCustomPrefix.Value);
            }
            set
            {
                numericUpDownCustomPrefix.Value = value;
            }
        }

        public int Data_CustomSuffix
        {
            get
            {
                return Convert.ToInt32(numericUpDownCustomSuffix.Value);
            }
            set
            {
                numericUpDownCustomSuffix.Value = value;
            }
        }


        private void comboBoxColumns_TextChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this); ;
        }

        private void comboBoxMaskingType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try { 
            // All five panels are stacked inside panelMaskingOptions. The chosen one is moved to
            // the top of the z-order and docked to fill, and the others stay behind it. Indexes
            // follow the item order: Default, Credit Card, Email, Random Number, Custom Text.
            switch (comboBoxMaskingType.SelectedIndex)
            {
                    case 0:
                        panelMaskingDefault.BringToFront();
                        panelMaskingDefault.Dock = DockStyle.Fill;
                        break;
                    
                    case 1:
                        panelMaskingCreditCard.BringToFront();
                        panelMaskingCreditCard.Dock = DockStyle.Fill;
                        break;

                    case 2:
                        panelMaskingEmail.BringToFront();
                        panelMaskingEmail.Dock = DockStyle.Fill;
                        break;

                    case 3:
                        panelMaskingRandom.BringToFront();
                        panelMaskingRandom.Dock = DockStyle.Fill;
                        break;

                    case 4:
                        panelMaskingCustom.BringToFront();
                        panelMaskingCustom.Dock = DockStyle.Fill;
                        break;
                }
            }
            catch
            {

            }
            // The empty catch swallows any error, so this is still raised if the switch threw.
            OnDataChange?.Invoke(this); ;
        }

        private void numericUpDownCustomPrefix_ValueChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this); ;
        }

        private void textBoxCustomPadding_TextChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this); ;
        }

        private void numericUpDownCustomSuffix_ValueChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this); ;
        }

        private void numericUpDownMax_ValueChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this); ;
        }

        private void numericUpDownMin_ValueChanged(object sender, EventArgs e)
        {
            OnDataChange?.Invoke(this); ;
        }

        private void comboBoxColumns_DropDown(object sender, EventArgs e)
        {
            try
            {
                var newcolumns = OnGetColumns?.Invoke(); ;

                // The list is rebuilt when it is empty or when the host returns a different list
                // instance. The check is by reference, so items added to the same list object are
                // not picked up. If the host returns null, the items are cleared, and because
                // Count is then 0 the next drop-down asks again.
                if (comboBoxColumns.Items.Count == 0 || SourceColumns != newcolumns)
                {
                    SourceColumns = newcolumns;
                    comboBoxColumns.Items.Clear();
                    if (newcolumns != null)
                        foreach (var col in newcolumns)
                            comboBoxColumns.Items.Add(col.ColumnName);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Wired to the control itself and to most of its children, so a click almost anywhere
        /// reports this control to the host.
        /// </summary>
        private void DataMaskingCore_Click(object sender, EventArgs e)
        {
            OnComponentClick?.Invoke(this);
        }
    }
}
