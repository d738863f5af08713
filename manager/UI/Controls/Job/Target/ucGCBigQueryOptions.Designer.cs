namespace TelroVan.UI.Controls.Job.Target
{
    partial class ucGCBigQueryOptions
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
            this.label29 = new System.Windows.Forms.Label();
            this.numericUpDownExecTimeoutDrive = new System.Windows.Forms.NumericUpDown();
            this.comboBoxTable = new System.Windows.Forms.ComboBox();
            this.comboBoxContainer = new System.Windows.Forms.ComboBox();
            this.labelTable = new System.Windows.Forms.Label();
            this.labelContainer = new System.Windows.Forms.Label();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.labelProject = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxWriteBehavior = new System.Windows.Forms.ComboBox();
            this.checkBoxCreateDataSetIfNeeded = new System.Windows.Forms.CheckBox();
            this.checkBoxCreateTableIfNeeded = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.linkLabelAutoMap = new System.Windows.Forms.LinkLabel();
            this.pictureBoxFunctionDataset = new System.Windows.Forms.PictureBox();
            this.pictureBoxFunctionTable = new System.Windows.Forms.PictureBox();
            this.panelColumnMapping = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxSelectColumns = new System.Windows.Forms.TextBox();
            this.linkLabelPick = new System.Windows.Forms.LinkLabel();
            this.labelColumnMsg = new System.Windows.Forms.Label();
            this.labelColumnErrMsg = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExecTimeoutDrive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionDataset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionTable)).BeginInit();
            this.SuspendLayout();
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(370, 96);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(74, 13);
            this.label29.TabIndex = 96;
            this.label29.Text = "Timeout (sec):";
            this.label29.Visible = false;
            // 
            // numericUpDownExecTimeoutDrive
            // 
            this.numericUpDownExecTimeoutDrive.Location = new System.Drawing.Point(460, 94);
            this.numericUpDownExecTimeoutDrive.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.numericUpDownExecTimeoutDrive.Name = "numericUpDownExecTimeoutDrive";
            this.numericUpDownExecTimeoutDrive.Size = new System.Drawing.Size(86, 20);
            this.numericUpDownExecTimeoutDrive.TabIndex = 5;
            this.numericUpDownExecTimeoutDrive.Visible = false;
            // 
            // comboBoxTable
            // 
            this.comboBoxTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTable.FormattingEnabled = true;
            this.comboBoxTable.Location = new System.Drawing.Point(93, 50);
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.Size = new System.Drawing.Size(221, 21);
            this.comboBoxTable.TabIndex = 2;
            this.comboBoxTable.Tag = "READONLY";
            this.comboBoxTable.DropDown += new System.EventHandler(this.comboBoxTable_DropDown);
            this.comboBoxTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxTable_SelectedIndexChanged);
            // 
            // comboBoxContainer
            // 
            this.comboBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxContainer.FormattingEnabled = true;
            this.comboBoxContainer.Location = new System.Drawing.Point(93, 28);
            this.comboBoxContainer.Name = "comboBoxContainer";
            this.comboBoxContainer.Size = new System.Drawing.Size(221, 21);
            this.comboBoxContainer.TabIndex = 1;
            this.comboBoxContainer.Tag = "READONLY";
            this.comboBoxContainer.DropDown += new System.EventHandler(this.comboBoxContainer_DropDown);
            // 
            // labelTable
            // 
            this.labelTable.AutoSize = true;
            this.labelTable.Location = new System.Drawing.Point(3, 53);
            this.labelTable.Name = "labelTable";
            this.labelTable.Size = new System.Drawing.Size(37, 13);
            this.labelTable.TabIndex = 108;
            this.labelTable.Text = "Table:";
            // 
            // labelContainer
            // 
            this.labelContainer.AutoSize = true;
            this.labelContainer.Location = new System.Drawing.Point(3, 31);
            this.labelContainer.Name = "labelContainer";
            this.labelContainer.Size = new System.Drawing.Size(47, 13);
            this.labelContainer.TabIndex = 107;
            this.labelContainer.Text = "Dataset:";
            // 
            // textBoxProjectName
            // 
            this.textBoxProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxProjectName.Enabled = false;
            this.textBoxProjectName.Location = new System.Drawing.Point(93, 7);
            this.textBoxProjectName.Name = "textBoxProjectName";
            this.textBoxProjectName.Size = new System.Drawing.Size(221, 20);
            this.textBoxProjectName.TabIndex = 0;
            this.textBoxProjectName.Tag = "READONLY";
            this.textBoxProjectName.TextChanged += new System.EventHandler(this.textBoxProjectName_TextChanged);
            // 
            // labelProject
            // 
            this.labelProject.AutoSize = true;
            this.labelProject.Location = new System.Drawing.Point(3, 10);
            this.labelProject.Name = "labelProject";
            this.labelProject.Size = new System.Drawing.Size(55, 13);
            this.labelProject.TabIndex = 106;
            this.labelProject.Text = "Project Id:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 75);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 111;
            this.label1.Text = "Write Behavior:";
            // 
            // comboBoxWriteBehavior
            // 
            this.comboBoxWriteBehavior.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWriteBehavior.FormattingEnabled = true;
            this.comboBoxWriteBehavior.Items.AddRange(new object[] {
            "Append to existing data (WriteAppend)",
            "Truncate Table First (WriteTruncate)",
            "Only write if table is empty (WriteIfEmpty)"});
            this.comboBoxWriteBehavior.Location = new System.Drawing.Point(93, 72);
            this.comboBoxWriteBehavior.Name = "comboBoxWriteBehavior";
            this.comboBoxWriteBehavior.Size = new System.Drawing.Size(221, 21);
            this.comboBoxWriteBehavior.TabIndex = 3;
            this.comboBoxWriteBehavior.Tag = "READONLY";
            // 
            // checkBoxCreateDataSetIfNeeded
            // 
            this.checkBoxCreateDataSetIfNeeded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxCreateDataSetIfNeeded.AutoSize = true;
            this.checkBoxCreateDataSetIfNeeded.Location = new System.Drawing.Point(351, 32);
            this.checkBoxCreateDataSetIfNeeded.Name = "checkBoxCreateDataSetIfNeeded";
            this.checkBoxCreateDataSetIfNeeded.Size = new System.Drawing.Size(113, 17);
            this.checkBoxCreateDataSetIfNeeded.TabIndex = 115;
            this.checkBoxCreateDataSetIfNeeded.Text = "Create if not found";
            this.checkBoxCreateDataSetIfNeeded.UseVisualStyleBackColor = true;
            // 
            // checkBoxCreateTableIfNeeded
            // 
            this.checkBoxCreateTableIfNeeded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxCreateTableIfNeeded.AutoSize = true;
            this.checkBoxCreateTableIfNeeded.Location = new System.Drawing.Point(351, 52);
            this.checkBoxCreateTableIfNeeded.Name = "checkBoxCreateTableIfNeeded";
            this.checkBoxCreateTableIfNeeded.Size = new System.Drawing.Size(113, 17);
            this.checkBoxCreateTableIfNeeded.TabIndex = 116;
            this.checkBoxCreateTableIfNeeded.Text = "Create if not found";
            this.checkBoxCreateTableIfNeeded.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(3, 133);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(373, 13);
            this.label6.TabIndex = 117;
            this.label6.Text = "Leave the project, dataset and/or table empty to use the connection\'s settings.";
            // 
            // linkLabelAutoMap
            // 
            this.linkLabelAutoMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelAutoMap.AutoSize = true;
            this.linkLabelAutoMap.Location = new System.Drawing.Point(350, 131);
            this.linkLabelAutoMap.Name = "linkLabelAutoMap";
            this.linkLabelAutoMap.Size = new System.Drawing.Size(136, 13);
            this.linkLabelAutoMap.TabIndex = 118;
            this.linkLabelAutoMap.TabStop = true;
            this.linkLabelAutoMap.Text = "Auto map invalid columns...";
            this.linkLabelAutoMap.Visible = false;
            this.linkLabelAutoMap.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAutoMap_LinkClicked);
            // 
            // pictureBoxFunctionDataset
            // 
            this.pictureBoxFunctionDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxFunctionDataset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.pictureBoxFunctionDataset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFunctionDataset.Image = global::TelroVan.Properties.Resources.ScalarFunction_16x;
            this.pictureBoxFunctionDataset.Location = new System.Drawing.Point(320, 31);
            this.pictureBoxFunctionDataset.Name = "pictureBoxFunctionDataset";
            this.pictureBoxFunctionDataset.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxFunctionDataset.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFunctionDataset.TabIndex = 119;
            this.pictureBoxFunctionDataset.TabStop = false;
            this.pictureBoxFunctionDataset.Click += new System.EventHandler(this.pictureBoxFunctionDataset_Click);
            // 
            // pictureBoxFunctionTable
            // 
            this.pictureBoxFunctionTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxFunctionTable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.pictureBoxFunctionTable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFunctionTable.Image = global::TelroVan.Properties.Resources.ScalarFunction_16x;
            this.pictureBoxFunctionTable.Location = new System.Drawing.Point(320, 51);
            this.pictureBoxFunctionTable.Name = "pictureBoxFunctionTable";
            this.pictureBoxFunctionTable.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxFunctionTable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFunctionTable.TabIndex = 120;
            this.pictureBoxFunctionTable.TabStop = false;
            this.pictureBoxFunctionTable.Click += new System.EventHandler(this.pictureBoxFunctionTable_Click);
            // 
            // panelColumnMapping
            // 
            this.panelColumnMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelColumnMapping.Location = new System.Drawing.Point(3, 147);
            this.panelColumnMapping.Name = "panelColumnMapping";
            this.panelColumnMapping.Size = new System.Drawing.Size(474, 181);
            this.panelColumnMapping.TabIndex = 145;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 146;
            this.label2.Text = "Select Columns:";
            // 
            // textBoxSelectColumns
            // 
            this.textBoxSelectColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelectColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSelectColumns.Location = new System.Drawing.Point(93, 93);
            this.textBoxSelectColumns.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxSelectColumns.Name = "textBoxSelectColumns";
            this.textBoxSelectColumns.Size = new System.Drawing.Size(347, 20);
            this.textBoxSelectColumns.TabIndex = 147;
            this.textBoxSelectColumns.TextChanged += new System.EventHandler(this.textBoxSelectColumns_TextChanged);
            // 
            // linkLabelPick
            // 
            this.linkLabelPick.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelPick.AutoSize = true;
            this.linkLabelPick.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPick.Location = new System.Drawing.Point(445, 98);
            this.linkLabelPick.Name = "linkLabelPick";
            this.linkLabelPick.Size = new System.Drawing.Size(34, 13);
            this.linkLabelPick.TabIndex = 148;
            this.linkLabelPick.TabStop = true;
            this.linkLabelPick.Text = "pick...";
            this.linkLabelPick.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPick_LinkClicked);
            // 
            // labelColumnMsg
            // 
            this.labelColumnMsg.AutoSize = true;
            this.labelColumnMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelColumnMsg.Location = new System.Drawing.Point(91, 114);
            this.labelColumnMsg.Name = "labelColumnMsg";
            this.labelColumnMsg.Size = new System.Drawing.Size(175, 13);
            this.labelColumnMsg.TabIndex = 149;
            this.labelColumnMsg.Text = "Leave empty to forward all columns.";
            // 
            // labelColumnErrMsg
            // 
            this.labelColumnErrMsg.AutoSize = true;
            this.labelColumnErrMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelColumnErrMsg.ForeColor = System.Drawing.Color.Firebrick;
            this.labelColumnErrMsg.Location = new System.Drawing.Point(267, 114);
            this.labelColumnErrMsg.Name = "labelColumnErrMsg";
            this.labelColumnErrMsg.Size = new System.Drawing.Size(0, 13);
            this.labelColumnErrMsg.TabIndex = 150;
            // 
            // ucGCBigQueryOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labelColumnErrMsg);
            this.Controls.Add(this.labelColumnMsg);
            this.Controls.Add(this.linkLabelPick);
            this.Controls.Add(this.textBoxSelectColumns);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panelColumnMapping);
            this.Controls.Add(this.pictureBoxFunctionTable);
            this.Controls.Add(this.pictureBoxFunctionDataset);
            this.Controls.Add(this.linkLabelAutoMap);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.checkBoxCreateTableIfNeeded);
            this.Controls.Add(this.checkBoxCreateDataSetIfNeeded);
            this.Controls.Add(this.comboBoxWriteBehavior);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxTable);
            this.Controls.Add(this.comboBoxContainer);
            this.Controls.Add(this.labelTable);
            this.Controls.Add(this.labelContainer);
            this.Controls.Add(this.textBoxProjectName);
            this.Controls.Add(this.labelProject);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.numericUpDownExecTimeoutDrive);
            this.MinimumSize = new System.Drawing.Size(480, 330);
            this.Name = "ucGCBigQueryOptions";
            this.Size = new System.Drawing.Size(480, 330);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExecTimeoutDrive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionDataset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label label29;
        protected internal System.Windows.Forms.NumericUpDown numericUpDownExecTimeoutDrive;
        private System.Windows.Forms.ComboBox comboBoxTable;
        private System.Windows.Forms.ComboBox comboBoxContainer;
        private System.Windows.Forms.Label labelTable;
        private System.Windows.Forms.Label labelContainer;
        private System.Windows.Forms.TextBox textBoxProjectName;
        private System.Windows.Forms.Label labelProject;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxWriteBehavior;
        private System.Windows.Forms.CheckBox checkBoxCreateDataSetIfNeeded;
        private System.Windows.Forms.CheckBox checkBoxCreateTableIfNeeded;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.LinkLabel linkLabelAutoMap;
        private System.Windows.Forms.PictureBox pictureBoxFunctionDataset;
        private System.Windows.Forms.PictureBox pictureBoxFunctionTable;
        private System.Windows.Forms.Panel panelColumnMapping;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxSelectColumns;
        private System.Windows.Forms.LinkLabel linkLabelPick;
        private System.Windows.Forms.Label labelColumnMsg;
        private System.Windows.Forms.Label labelColumnErrMsg;

    }
}
