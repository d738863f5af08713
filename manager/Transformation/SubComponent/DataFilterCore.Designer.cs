namespace TelroVan.Transformation.SubComponent
{
    partial class DataFilterCore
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
            this.textBoxSQLFilter = new System.Windows.Forms.TextBox();
            this.labelInput1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxFilterType = new System.Windows.Forms.ComboBox();
            this.comboBoxColumns = new System.Windows.Forms.ComboBox();
            this.panelFilterType = new System.Windows.Forms.Panel();
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelFieldName = new System.Windows.Forms.Panel();
            this.checkBoxKeepInvalidDocument = new System.Windows.Forms.CheckBox();
            this.checkBoxKeepNullOrEmpty = new System.Windows.Forms.CheckBox();
            this.panelRegExOptions = new System.Windows.Forms.Panel();
            this.checkBoxSingleLine = new System.Windows.Forms.CheckBox();
            this.checkBoxCaseInsensitive = new System.Windows.Forms.CheckBox();
            this.panelFilterType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            this.panelFieldName.SuspendLayout();
            this.panelRegExOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxSQLFilter
            // 
            this.textBoxSQLFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxSQLFilter.Location = new System.Drawing.Point(0, 95);
            this.textBoxSQLFilter.Multiline = true;
            this.textBoxSQLFilter.Name = "textBoxSQLFilter";
            this.textBoxSQLFilter.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxSQLFilter.Size = new System.Drawing.Size(428, 107);
            this.textBoxSQLFilter.TabIndex = 0;
            this.toolTip1.SetToolTip(this.textBoxSQLFilter, "Check the ? help to see examples");
            this.textBoxSQLFilter.Click += new System.EventHandler(this.textBoxSQLFilter_Click);
            this.textBoxSQLFilter.TextChanged += new System.EventHandler(this.textBoxSQLFilter_TextChanged);
            // 
            // labelInput1
            // 
            this.labelInput1.AutoSize = true;
            this.labelInput1.BackColor = System.Drawing.Color.Transparent;
            this.labelInput1.ForeColor = System.Drawing.Color.Black;
            this.labelInput1.Location = new System.Drawing.Point(3, 3);
            this.labelInput1.Name = "labelInput1";
            this.labelInput1.Padding = new System.Windows.Forms.Padding(3);
            this.labelInput1.Size = new System.Drawing.Size(68, 19);
            this.labelInput1.TabIndex = 4;
            this.labelInput1.Text = "Filter Type: ";
            this.labelInput1.Click += new System.EventHandler(this.textBoxSQLFilter_Click);
            // 
            // comboBoxFilterType
            // 
            this.comboBoxFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilterType.FormattingEnabled = true;
            this.comboBoxFilterType.Items.AddRange(new object[] {
            "SQL Filter",
            "Column To Data Set SQL Filter",
            "Column XML/Json Path Filter",
            "Column Regular Expression Filter"});
            this.comboBoxFilterType.Location = new System.Drawing.Point(88, 3);
            this.comboBoxFilterType.Name = "comboBoxFilterType";
            this.comboBoxFilterType.Size = new System.Drawing.Size(234, 21);
            this.comboBoxFilterType.TabIndex = 0;
            this.comboBoxFilterType.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
            // 
            // comboBoxColumns
            // 
            this.comboBoxColumns.FormattingEnabled = true;
            this.comboBoxColumns.Location = new System.Drawing.Point(88, 0);
            this.comboBoxColumns.Name = "comboBoxColumns";
            this.comboBoxColumns.Size = new System.Drawing.Size(234, 21);
            this.comboBoxColumns.TabIndex = 0;
            this.comboBoxColumns.DropDown += new System.EventHandler(this.comboBoxColumns_DropDown);
            this.comboBoxColumns.TextChanged += new System.EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
            // 
            // panelFilterType
            // 
            this.panelFilterType.Controls.Add(this.pictureBoxHelp);
            this.panelFilterType.Controls.Add(this.labelInput1);
            this.panelFilterType.Controls.Add(this.comboBoxFilterType);
            this.panelFilterType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFilterType.Location = new System.Drawing.Point(0, 0);
            this.panelFilterType.Name = "panelFilterType";
            this.panelFilterType.Size = new System.Drawing.Size(428, 27);
            this.panelFilterType.TabIndex = 9;
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.Image = global::TelroVan.Properties.Resources.Question_16x;
            this.pictureBoxHelp.Location = new System.Drawing.Point(397, 3);
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxHelp.TabIndex = 5;
            this.pictureBoxHelp.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(3);
            this.label1.Size = new System.Drawing.Size(69, 19);
            this.label1.TabIndex = 9;
            this.label1.Text = "Field Name:";
            // 
            // panelFieldName
            // 
            this.panelFieldName.Controls.Add(this.checkBoxKeepInvalidDocument);
            this.panelFieldName.Controls.Add(this.checkBoxKeepNullOrEmpty);
            this.panelFieldName.Controls.Add(this.label1);
            this.panelFieldName.Controls.Add(this.comboBoxColumns);
            this.panelFieldName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFieldName.Location = new System.Drawing.Point(0, 27);
            this.panelFieldName.Name = "panelFieldName";
            this.panelFieldName.Size = new System.Drawing.Size(428, 45);
            this.panelFieldName.TabIndex = 10;
            // 
            // checkBoxKeepInvalidDocument
            // 
            this.checkBoxKeepInvalidDocument.AutoSize = true;
            this.checkBoxKeepInvalidDocument.Location = new System.Drawing.Point(198, 24);
            this.checkBoxKeepInvalidDocument.Name = "checkBoxKeepInvalidDocument";
            this.checkBoxKeepInvalidDocument.Size = new System.Drawing.Size(189, 17);
            this.checkBoxKeepInvalidDocument.TabIndex = 2;
            this.checkBoxKeepInvalidDocument.Text = "Keep rows with invalid JSON/XML";
            this.toolTip1.SetToolTip(this.checkBoxKeepInvalidDocument, "Keep rows if the filter or the content of the column is not a valid XML/JSON document");
            this.checkBoxKeepInvalidDocument.UseVisualStyleBackColor = true;
            this.checkBoxKeepInvalidDocument.CheckedChanged += new System.EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
            // 
            // checkBoxKeepNullOrEmpty
            // 
            this.checkBoxKeepNullOrEmpty.AutoSize = true;
            this.checkBoxKeepNullOrEmpty.Location = new System.Drawing.Point(6, 24);
            this.checkBoxKeepNullOrEmpty.Name = "checkBoxKeepNullOrEmpty";
            this.checkBoxKeepNullOrEmpty.Size = new System.Drawing.Size(174, 17);
            this.checkBoxKeepNullOrEmpty.TabIndex = 1;
            this.checkBoxKeepNullOrEmpty.Text = "Keep rows with empty/null data";
            this.toolTip1.SetToolTip(this.checkBoxKeepNullOrEmpty, "Keep rows even if the column has no value (empty or null)");
            this.checkBoxKeepNullOrEmpty.UseVisualStyleBackColor = true;
            this.checkBoxKeepNullOrEmpty.CheckedChanged += new System.EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
            // 
            // panelRegExOptions
            // 
            this.panelRegExOptions.Controls.Add(this.checkBoxSingleLine);
            this.panelRegExOptions.Controls.Add(this.checkBoxCaseInsensitive);
            this.panelRegExOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRegExOptions.Location = new System.Drawing.Point(0, 72);
            this.panelRegExOptions.Name = "panelRegExOptions";
            this.panelRegExOptions.Size = new System.Drawing.Size(428, 23);
            this.panelRegExOptions.TabIndex = 11;
            // 
            // checkBoxSingleLine
            // 
            this.checkBoxSingleLine.AutoSize = true;
            this.checkBoxSingleLine.Location = new System.Drawing.Point(198, 2);
            this.checkBoxSingleLine.Name = "checkBoxSingleLine";
            this.checkBoxSingleLine.Size = new System.Drawing.Size(125, 17);
            this.checkBoxSingleLine.TabIndex = 1;
            this.checkBoxSingleLine.Text = "Single line regex filter";
            this.toolTip1.SetToolTip(this.checkBoxSingleLine, "Changes the behavior of the start and end document symbols ");
            this.checkBoxSingleLine.UseVisualStyleBackColor = true;
            this.checkBoxSingleLine.CheckedChanged += new System.EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
            // 
            // checkBoxCaseInsensitive
            // 
            this.checkBoxCaseInsensitive.AutoSize = true;
            this.checkBoxCaseInsensitive.Location = new System.Drawing.Point(6, 2);
            this.checkBoxCaseInsensitive.Name = "checkBoxCaseInsensitive";
            this.checkBoxCaseInsensitive.Size = new System.Drawing.Size(153, 17);
            this.checkBoxCaseInsensitive.TabIndex = 0;
            this.checkBoxCaseInsensitive.Text = "Case insensitive regex filter";
            this.toolTip1.SetToolTip(this.checkBoxCaseInsensitive, "Runs the regular expression using case insentive settings");
            this.checkBoxCaseInsensitive.UseVisualStyleBackColor = true;
            this.checkBoxCaseInsensitive.CheckedChanged += new System.EventHandler(this.comboBoxFilterType_SelectedIndexChanged);
            // 
            // DataFilterCore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxSQLFilter);
            this.Controls.Add(this.panelRegExOptions);
            this.Controls.Add(this.panelFieldName);
            this.Controls.Add(this.panelFilterType);
            this.Name = "DataFilterCore";
            this.Size = new System.Drawing.Size(428, 202);
            this.Click += new System.EventHandler(this.textBoxSQLFilter_Click);
            this.panelFilterType.ResumeLayout(false);
            this.panelFilterType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            this.panelFieldName.ResumeLayout(false);
            this.panelFieldName.PerformLayout();
            this.panelRegExOptions.ResumeLayout(false);
            this.panelRegExOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxSQLFilter;
        private System.Windows.Forms.Label labelInput1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox comboBoxFilterType;
        private System.Windows.Forms.ComboBox comboBoxColumns;
        private System.Windows.Forms.Panel panelFilterType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelFieldName;
        private System.Windows.Forms.Panel panelRegExOptions;
        private System.Windows.Forms.CheckBox checkBoxKeepNullOrEmpty;
        private System.Windows.Forms.CheckBox checkBoxKeepInvalidDocument;
        private System.Windows.Forms.CheckBox checkBoxSingleLine;
        private System.Windows.Forms.CheckBox checkBoxCaseInsensitive;
        private System.Windows.Forms.PictureBox pictureBoxHelp;
    }
}
