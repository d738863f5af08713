/*
 * A WinForms user control that serves as the "drive" target through ITargetControl and holds the
 * option controls and help panels for that target. The constructor builds the controls and then
 * picks default entries for two combo boxes. OnSchemaChanged refreshes the date column choices and
 * discards any exception. OnConnectionChanged copies the container's selected connection key into
 * ConnectionString.
 */
using ZALBEFEN.DataSync;
using TelroVan.Controls.Target;
using System;
using System.Windows.Forms;

namespace TelroVan.Controls.Target
{
    public partial class ucDriveOptions : UserControl, ITargetControl
    {
        /// <summary>
        /// The internal and protected internal controls can be read and set by other classes in the
        /// same assembly, and the rest only from inside this class.
        /// </summary>
        private NumericUpDown numericUpDownTargetDriveShadowTime;
        private Label label38;
        private ComboBox comboBoxTargetDriveShadowTimeframe;
        private CheckBox checkBoxTargetDriveKeepShadow;
        private ComboBox comboBoxTargetDriveFieldName;
        protected internal NumericUpDown numericUpDownExecTimeoutDrive;
        private Label label29;
        private CheckBox checkBoxTargetDriveUseField;
        private Label label36;
        internal TextBox textBoxTargetDriveFileName;
        private Label labelContainer;
        private Label label35;
        private ComboBox comboBoxTargetDriveFormat;
        private CheckBox checkBoxSingleItem;
        private GroupBox groupBox1;
        private Label label3;
        private Label label4;
        internal TextBox textBoxRootName;
        internal TextBox textBoxElementName;
        private Panel panelXMLOptions;
        private Panel panelJsonXmlOptions;
        private Panel panelTop;
        private PictureBox pictureBoxHelpBucket;
        private Panel panelBucketizationHelp;
        private Label labelContent1;
        private PictureBox pictureBoxCloseBucketHelp;
        private Panel panelHeader;
        private Label labelHeader;
        private PictureBox pictureBoxDateField;
        private Panel panelDateIdentifier;
        private Panel panel2;
        private PictureBox pictureBoxClose2;
        private Label label5;
        private Label labelContent2;
        private ToolTip toolTip1;
        private Panel panelHelpCache;
        private Panel panel3;
        private PictureBox pictureBoxCloseCache;
        private Label label1;
        private Label label2;
        private PictureBox pictureBoxHelpCache;
        private Panel panelCSVOptions;
        private Label labelColumnDelimiter;
        internal TextBox textBoxFieldsWidth;
        private Label label7;
        private Label label8;
        private ComboBox comboBoxColumnDelimiter;
        private CheckBox checkBoxAddHeaderRow;
        private CheckBox checkBoxQuotedIdentifier;
        private CheckBox checkBoxFlattenText;
        private CheckBox checkBoxTrimWhitespace;
        private Label label6;
        private Label label9;
        internal TextBox textBoxCommentTokens;
        private Label labelDateTimeFormat;
        private ComboBox comboBoxDateTimeFormat;
        private Label label10;
        private ComboBox comboBoxTargetDriveContainer;
        private Panel panelParquetOptions;
        private ComboBox comboBoxParquetCompression;
        private Label label11;
        private PictureBox pictureBoxFunctionFileName;
        private PictureBox pictureBoxFunctionDirectoryName;
        private Label label12;
        private Label label13;
        private Label label14;
        protected internal NumericUpDown numericUpDownBatchCount;
        private Label label15;
        private Panel panelUpsertNotRecommended;
        private PictureBox pictureBox4;
        private Label label48;

        private string _connectionString = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent has to run first, because every field used below is null until it
        /// has run.
        /// </summary>
        public ucDriveOptions()
        {
            InitializeComponent();

            // Index 0 selects the first item in the list. Setting it throws
            // ArgumentOutOfRangeException if the combo box has no items, so both lists must
            // already be filled by InitializeComponent.
            comboBoxTargetDriveFormat.SelectedIndex = 0;
            comboBoxTargetDriveShadowTimeframe.SelectedIndex = 0;
        }

        /// <summary>
        /// The refresh runs inside a catch-all, so a failure in it never reaches the caller and
        /// leaves no trace.
        /// </summary>
        public void OnSchemaChanged()
        {
            try
            {
                this.RefreshDateColumnsForDriveTarget();
            }
            catch
            {
            }

            try
            {
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// This is a fixed value, so every instance reports the same target type whatever its
        /// settings are.
        /// </summary>
        public string TargetType
        {
            get { return "drive"; ; }
        }

        /// <summary>
        /// This is an auto-property that stays null until the owner assigns a store.
        /// </summary>
        public DataSyncStore SyncStore
        {
            get;

            set;
        }

        /// <summary>
        /// This assignment is repeated on every call, so ConnectionString always follows the most
        /// recent SelectedConnectionKey rather than the first one.
        /// </summary>
        public void OnConnectionChanged()
        {
            //needed to sync the connectionstring with the SelectedConnectionKey
            ConnectionString = TargetContainer.SelectedConnectionKey;
        }
    }
}
