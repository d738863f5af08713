namespace TelroVan.Transformation.SubComponent
{
    partial class DataQualityCore
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxColumns = new System.Windows.Forms.ComboBox();
            this.checkBoxAllowsNull = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowEmpty = new System.Windows.Forms.CheckBox();
            this.checkBoxNumericOnly = new System.Windows.Forms.CheckBox();
            this.checkBoxList = new System.Windows.Forms.CheckBox();
            this.textBoxInput = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonExclude = new System.Windows.Forms.RadioButton();
            this.radioButtonError = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxOptInOut = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Field Name:";
            this.label1.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // comboBoxColumns
            // 
            this.comboBoxColumns.FormattingEnabled = true;
            this.comboBoxColumns.Location = new System.Drawing.Point(82, 10);
            this.comboBoxColumns.Name = "comboBoxColumns";
            this.comboBoxColumns.Size = new System.Drawing.Size(297, 21);
            this.comboBoxColumns.TabIndex = 1;
            this.toolTip1.SetToolTip(this.comboBoxColumns, "Enter or select an existing column found in the data source");
            this.comboBoxColumns.DropDown += new System.EventHandler(this.comboBoxColumns_DropDown);
            this.comboBoxColumns.SelectedIndexChanged += new System.EventHandler(this.comboBoxColumns_SelectedIndexChanged);
            this.comboBoxColumns.TextChanged += new System.EventHandler(this.comboBoxColumns_TextChanged);
            this.comboBoxColumns.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // checkBoxAllowsNull
            // 
            this.checkBoxAllowsNull.AutoSize = true;
            this.checkBoxAllowsNull.Checked = true;
            this.checkBoxAllowsNull.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAllowsNull.Location = new System.Drawing.Point(16, 48);
            this.checkBoxAllowsNull.Name = "checkBoxAllowsNull";
            this.checkBoxAllowsNull.Size = new System.Drawing.Size(116, 17);
            this.checkBoxAllowsNull.TabIndex = 2;
            this.checkBoxAllowsNull.Text = "Allow NULL values";
            this.toolTip1.SetToolTip(this.checkBoxAllowsNull, "When checked, allows NULL values in the field");
            this.checkBoxAllowsNull.UseVisualStyleBackColor = true;
            this.checkBoxAllowsNull.CheckedChanged += new System.EventHandler(this.checkBoxAllowsNull_CheckedChanged);
            this.checkBoxAllowsNull.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // checkBoxAllowEmpty
            // 
            this.checkBoxAllowEmpty.AutoSize = true;
            this.checkBoxAllowEmpty.Checked = true;
            this.checkBoxAllowEmpty.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAllowEmpty.Location = new System.Drawing.Point(138, 48);
            this.checkBoxAllowEmpty.Name = "checkBoxAllowEmpty";
            this.checkBoxAllowEmpty.Size = new System.Drawing.Size(116, 17);
            this.checkBoxAllowEmpty.TabIndex = 3;
            this.checkBoxAllowEmpty.Text = "Allow empty values";
            this.toolTip1.SetToolTip(this.checkBoxAllowEmpty, "When checked, allows empty values in the field");
            this.checkBoxAllowEmpty.UseVisualStyleBackColor = true;
            this.checkBoxAllowEmpty.CheckedChanged += new System.EventHandler(this.checkBoxAllowsNull_CheckedChanged);
            this.checkBoxAllowEmpty.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // checkBoxNumericOnly
            // 
            this.checkBoxNumericOnly.AutoSize = true;
            this.checkBoxNumericOnly.Location = new System.Drawing.Point(260, 48);
            this.checkBoxNumericOnly.Name = "checkBoxNumericOnly";
            this.checkBoxNumericOnly.Size = new System.Drawing.Size(104, 17);
            this.checkBoxNumericOnly.TabIndex = 4;
            this.checkBoxNumericOnly.Text = "Must be numeric";
            this.toolTip1.SetToolTip(this.checkBoxNumericOnly, "When checked, requires the field to contain numeric values");
            this.checkBoxNumericOnly.UseVisualStyleBackColor = true;
            this.checkBoxNumericOnly.CheckedChanged += new System.EventHandler(this.checkBoxAllowsNull_CheckedChanged);
            this.checkBoxNumericOnly.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // checkBoxList
            // 
            this.checkBoxList.AutoSize = true;
            this.checkBoxList.Location = new System.Drawing.Point(16, 71);
            this.checkBoxList.Name = "checkBoxList";
            this.checkBoxList.Size = new System.Drawing.Size(53, 17);
            this.checkBoxList.TabIndex = 5;
            this.checkBoxList.Text = "Value";
            this.toolTip1.SetToolTip(this.checkBoxList, "When checked, compares the field value with the list of possible values below");
            this.checkBoxList.UseVisualStyleBackColor = true;
            this.checkBoxList.CheckedChanged += new System.EventHandler(this.checkBoxList_CheckedChanged);
            this.checkBoxList.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // textBoxInput
            // 
            this.textBoxInput.Enabled = false;
            this.textBoxInput.Location = new System.Drawing.Point(16, 90);
            this.textBoxInput.Name = "textBoxInput";
            this.textBoxInput.Size = new System.Drawing.Size(363, 20);
            this.textBoxInput.TabIndex = 6;
            this.toolTip1.SetToolTip(this.textBoxInput, "Comma-separated list of allowed values (ex:  IL,CA,NY.FL)");
            this.textBoxInput.Click += new System.EventHandler(this.DataQualityCore_Click);
            this.textBoxInput.TextChanged += new System.EventHandler(this.textBoxInput_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(239, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "(comma-separated list of values)";
            this.label2.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // radioButtonExclude
            // 
            this.radioButtonExclude.AutoSize = true;
            this.radioButtonExclude.Checked = true;
            this.radioButtonExclude.Location = new System.Drawing.Point(16, 118);
            this.radioButtonExclude.Name = "radioButtonExclude";
            this.radioButtonExclude.Size = new System.Drawing.Size(134, 17);
            this.radioButtonExclude.TabIndex = 8;
            this.radioButtonExclude.TabStop = true;
            this.radioButtonExclude.Text = "Exclude invalid records";
            this.toolTip1.SetToolTip(this.radioButtonExclude, "When selected, excludes records that fail any of the conditions above");
            this.radioButtonExclude.UseVisualStyleBackColor = true;
            this.radioButtonExclude.CheckedChanged += new System.EventHandler(this.checkBoxAllowsNull_CheckedChanged);
            this.radioButtonExclude.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // radioButtonError
            // 
            this.radioButtonError.AutoSize = true;
            this.radioButtonError.Location = new System.Drawing.Point(157, 117);
            this.radioButtonError.Name = "radioButtonError";
            this.radioButtonError.Size = new System.Drawing.Size(147, 17);
            this.radioButtonError.TabIndex = 9;
            this.radioButtonError.Text = "Stop processing with error";
            this.toolTip1.SetToolTip(this.radioButtonError, "When selected, stop processing the job and throw an error when any of the conditi" +
        "ons fails");
            this.radioButtonError.UseVisualStyleBackColor = true;
            this.radioButtonError.CheckedChanged += new System.EventHandler(this.checkBoxAllowsNull_CheckedChanged);
            this.radioButtonError.Click += new System.EventHandler(this.DataQualityCore_Click);
            // 
            // comboBoxOptInOut
            // 
            this.comboBoxOptInOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOptInOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxOptInOut.FormattingEnabled = true;
            this.comboBoxOptInOut.Items.AddRange(new object[] {
            "is in:",
            "is not in:"});
            this.comboBoxOptInOut.Location = new System.Drawing.Point(75, 69);
            this.comboBoxOptInOut.Name = "comboBoxOptInOut";
            this.comboBoxOptInOut.Size = new System.Drawing.Size(57, 20);
            this.comboBoxOptInOut.TabIndex = 10;
            this.comboBoxOptInOut.SelectedIndexChanged += new System.EventHandler(this.comboBoxOptInOut_SelectedIndexChanged);
            // 
            // DataQualityCore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxOptInOut);
            this.Controls.Add(this.radioButtonError);
            this.Controls.Add(this.radioButtonExclude);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxInput);
            this.Controls.Add(this.checkBoxList);
            this.Controls.Add(this.checkBoxNumericOnly);
            this.Controls.Add(this.checkBoxAllowEmpty);
            this.Controls.Add(this.checkBoxAllowsNull);
            this.Controls.Add(this.comboBoxColumns);
            this.Controls.Add(this.label1);
            this.MinimumSize = new System.Drawing.Size(400, 140);
            this.Name = "DataQualityCore";
            this.Size = new System.Drawing.Size(400, 140);
            this.Click += new System.EventHandler(this.DataQualityCore_Click);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxColumns;
        private System.Windows.Forms.CheckBox checkBoxAllowsNull;
        private System.Windows.Forms.CheckBox checkBoxAllowEmpty;
        private System.Windows.Forms.CheckBox checkBoxNumericOnly;
        private System.Windows.Forms.CheckBox checkBoxList;
        private System.Windows.Forms.TextBox textBoxInput;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonExclude;
        private System.Windows.Forms.RadioButton radioButtonError;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox comboBoxOptInOut;
    }
}
