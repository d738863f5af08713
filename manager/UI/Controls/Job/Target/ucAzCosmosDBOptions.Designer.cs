namespace TelroVan.UI.Controls.Job.Target
{
    partial class ucAzCosmosDBOptions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pictureBoxFunctionTable = new System.Windows.Forms.PictureBox();
            this.pictureBoxFunctionDataset = new System.Windows.Forms.PictureBox();
            this.checkBoxCreateTableIfNeeded = new System.Windows.Forms.CheckBox();
            this.checkBoxCreateDataSetIfNeeded = new System.Windows.Forms.CheckBox();
            this.comboBoxTable = new System.Windows.Forms.ComboBox();
            this.comboBoxContainer = new System.Windows.Forms.ComboBox();
            this.labelTable = new System.Windows.Forms.Label();
            this.labelContainer = new System.Windows.Forms.Label();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.labelProject = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.numericUpDownExecTimeoutDrive = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxKeyField = new System.Windows.Forms.TextBox();
            this.tabControlHttp = new System.Windows.Forms.TabControl();
            this.tabPageUpsert = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.richTextBoxUpsertBody = new System.Windows.Forms.RichTextBox();
            this.richTextBox3 = new System.Windows.Forms.RichTextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panelHTTPUpsertAlravioFunctions = new System.Windows.Forms.Panel();
            this.linkLabelPreviewHttpUpsert = new System.Windows.Forms.LinkLabel();
            this.linkLabelGenerateHttpPayload = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxIdFieldOption = new System.Windows.Forms.ComboBox();
            this.panelColumnIdField = new System.Windows.Forms.Panel();
            this.pictureBoxFunctionIdField = new System.Windows.Forms.PictureBox();
            this.comboBoxIdColumn = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panelPartitionKeyBehavior = new System.Windows.Forms.Panel();
            this.labelColumnErrMsg = new System.Windows.Forms.Label();
            this.labelColumnMsg = new System.Windows.Forms.Label();
            this.linkLabelPick = new System.Windows.Forms.LinkLabel();
            this.textBoxSelectColumns = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.panelColumnMapping = new System.Windows.Forms.Panel();
            this.checkBoxBuildCustomJson = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionDataset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExecTimeoutDrive)).BeginInit();
            this.tabControlHttp.SuspendLayout();
            this.tabPageUpsert.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelColumnIdField.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionIdField)).BeginInit();
            this.panelPartitionKeyBehavior.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxFunctionTable
            // 
            this.pictureBoxFunctionTable.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.pictureBoxFunctionTable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFunctionTable.Image = global::TelroVan.Properties.Resources.ScalarFunction_16x;
            this.pictureBoxFunctionTable.Location = new System.Drawing.Point(297, 51);
            this.pictureBoxFunctionTable.Name = "pictureBoxFunctionTable";
            this.pictureBoxFunctionTable.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxFunctionTable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFunctionTable.TabIndex = 135;
            this.pictureBoxFunctionTable.TabStop = false;
            this.pictureBoxFunctionTable.Click += new System.EventHandler(this.pictureBoxFunctionTable_Click);
            // 
            // pictureBoxFunctionDataset
            // 
            this.pictureBoxFunctionDataset.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.pictureBoxFunctionDataset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFunctionDataset.Image = global::TelroVan.Properties.Resources.ScalarFunction_16x;
            this.pictureBoxFunctionDataset.Location = new System.Drawing.Point(297, 31);
            this.pictureBoxFunctionDataset.Name = "pictureBoxFunctionDataset";
            this.pictureBoxFunctionDataset.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxFunctionDataset.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFunctionDataset.TabIndex = 134;
            this.pictureBoxFunctionDataset.TabStop = false;
            this.pictureBoxFunctionDataset.Click += new System.EventHandler(this.pictureBoxFunctionDataset_Click);
            // 
            // checkBoxCreateTableIfNeeded
            // 
            this.checkBoxCreateTableIfNeeded.AutoSize = true;
            this.checkBoxCreateTableIfNeeded.Location = new System.Drawing.Point(328, 52);
            this.checkBoxCreateTableIfNeeded.Name = "checkBoxCreateTableIfNeeded";
            this.checkBoxCreateTableIfNeeded.Size = new System.Drawing.Size(113, 17);
            this.checkBoxCreateTableIfNeeded.TabIndex = 132;
            this.checkBoxCreateTableIfNeeded.Text = "Create if not found";
            this.checkBoxCreateTableIfNeeded.UseVisualStyleBackColor = true;
            // 
            // checkBoxCreateDataSetIfNeeded
            // 
            this.checkBoxCreateDataSetIfNeeded.AutoSize = true;
            this.checkBoxCreateDataSetIfNeeded.Location = new System.Drawing.Point(328, 32);
            this.checkBoxCreateDataSetIfNeeded.Name = "checkBoxCreateDataSetIfNeeded";
            this.checkBoxCreateDataSetIfNeeded.Size = new System.Drawing.Size(113, 17);
            this.checkBoxCreateDataSetIfNeeded.TabIndex = 131;
            this.checkBoxCreateDataSetIfNeeded.Text = "Create if not found";
            this.checkBoxCreateDataSetIfNeeded.UseVisualStyleBackColor = true;
            // 
            // comboBoxTable
            // 
            this.comboBoxTable.FormattingEnabled = true;
            this.comboBoxTable.Location = new System.Drawing.Point(106, 50);
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.Size = new System.Drawing.Size(185, 21);
            this.comboBoxTable.TabIndex = 123;
            this.comboBoxTable.Tag = "READONLY";
            this.comboBoxTable.DropDown += new System.EventHandler(this.comboBoxTable_DropDown);
            this.comboBoxTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxTable_SelectedIndexChanged);
            this.comboBoxTable.TextChanged += new System.EventHandler(this.comboBoxTable_TextChanged);
            // 
            // comboBoxContainer
            // 
            this.comboBoxContainer.FormattingEnabled = true;
            this.comboBoxContainer.Location = new System.Drawing.Point(106, 28);
            this.comboBoxContainer.Name = "comboBoxContainer";
            this.comboBoxContainer.Size = new System.Drawing.Size(185, 21);
            this.comboBoxContainer.TabIndex = 122;
            this.comboBoxContainer.Tag = "READONLY";
            this.comboBoxContainer.DropDown += new System.EventHandler(this.comboBoxContainer_DropDown);
            this.comboBoxContainer.SelectedIndexChanged += new System.EventHandler(this.comboBoxContainer_SelectedIndexChanged);
            this.comboBoxContainer.TextChanged += new System.EventHandler(this.comboBoxContainer_TextChanged);
            // 
            // labelTable
            // 
            this.labelTable.AutoSize = true;
            this.labelTable.Location = new System.Drawing.Point(8, 53);
            this.labelTable.Name = "labelTable";
            this.labelTable.Size = new System.Drawing.Size(55, 13);
            this.labelTable.TabIndex = 129;
            this.labelTable.Text = "Container:";
            // 
            // labelContainer
            // 
            this.labelContainer.AutoSize = true;
            this.labelContainer.Location = new System.Drawing.Point(8, 31);
            this.labelContainer.Name = "labelContainer";
            this.labelContainer.Size = new System.Drawing.Size(56, 13);
            this.labelContainer.TabIndex = 128;
            this.labelContainer.Text = "Database:";
            // 
            // textBoxProjectName
            // 
            this.textBoxProjectName.Enabled = false;
            this.textBoxProjectName.Location = new System.Drawing.Point(106, 7);
            this.textBoxProjectName.Name = "textBoxProjectName";
            this.textBoxProjectName.Size = new System.Drawing.Size(185, 20);
            this.textBoxProjectName.TabIndex = 121;
            this.textBoxProjectName.Tag = "";
            // 
            // labelProject
            // 
            this.labelProject.AutoSize = true;
            this.labelProject.Location = new System.Drawing.Point(8, 10);
            this.labelProject.Name = "labelProject";
            this.labelProject.Size = new System.Drawing.Size(50, 13);
            this.labelProject.TabIndex = 127;
            this.labelProject.Text = "Account:";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(379, 79);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(74, 13);
            this.label29.TabIndex = 126;
            this.label29.Text = "Timeout (sec):";
            this.label29.Visible = false;
            // 
            // numericUpDownExecTimeoutDrive
            // 
            this.numericUpDownExecTimeoutDrive.Location = new System.Drawing.Point(427, 77);
            this.numericUpDownExecTimeoutDrive.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.numericUpDownExecTimeoutDrive.Name = "numericUpDownExecTimeoutDrive";
            this.numericUpDownExecTimeoutDrive.Size = new System.Drawing.Size(86, 20);
            this.numericUpDownExecTimeoutDrive.TabIndex = 125;
            this.numericUpDownExecTimeoutDrive.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 137;
            this.label1.Text = "PartitionKey Path:";
            // 
            // textBoxKeyField
            // 
            this.textBoxKeyField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxKeyField.Location = new System.Drawing.Point(106, 73);
            this.textBoxKeyField.Name = "textBoxKeyField";
            this.textBoxKeyField.Size = new System.Drawing.Size(184, 20);
            this.textBoxKeyField.TabIndex = 138;
            this.textBoxKeyField.Text = "/id";
            // 
            // tabControlHttp
            // 
            this.tabControlHttp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlHttp.Controls.Add(this.tabPageUpsert);
            this.tabControlHttp.Location = new System.Drawing.Point(8, 122);
            this.tabControlHttp.Name = "tabControlHttp";
            this.tabControlHttp.Padding = new System.Drawing.Point(25, 3);
            this.tabControlHttp.SelectedIndex = 0;
            this.tabControlHttp.Size = new System.Drawing.Size(540, 341);
            this.tabControlHttp.TabIndex = 139;
            this.tabControlHttp.Visible = false;
            // 
            // tabPageUpsert
            // 
            this.tabPageUpsert.Controls.Add(this.panel1);
            this.tabPageUpsert.Controls.Add(this.panel2);
            this.tabPageUpsert.Location = new System.Drawing.Point(4, 22);
            this.tabPageUpsert.Name = "tabPageUpsert";
            this.tabPageUpsert.Padding = new System.Windows.Forms.Padding(5);
            this.tabPageUpsert.Size = new System.Drawing.Size(532, 315);
            this.tabPageUpsert.TabIndex = 0;
            this.tabPageUpsert.Text = "Document Template";
            this.tabPageUpsert.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.richTextBoxUpsertBody);
            this.panel1.Controls.Add(this.richTextBox3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3);
            this.panel1.Size = new System.Drawing.Size(295, 305);
            this.panel1.TabIndex = 0;
            // 
            // richTextBoxUpsertBody
            // 
            this.richTextBoxUpsertBody.AcceptsTab = true;
            this.richTextBoxUpsertBody.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBoxUpsertBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxUpsertBody.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBoxUpsertBody.Location = new System.Drawing.Point(3, 3);
            this.richTextBoxUpsertBody.Name = "richTextBoxUpsertBody";
            this.richTextBoxUpsertBody.Size = new System.Drawing.Size(289, 271);
            this.richTextBoxUpsertBody.TabIndex = 0;
            this.richTextBoxUpsertBody.Text = "";
            this.richTextBoxUpsertBody.WordWrap = false;
            // 
            // richTextBox3
            // 
            this.richTextBox3.BackColor = System.Drawing.Color.FloralWhite;
            this.richTextBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.richTextBox3.Location = new System.Drawing.Point(3, 274);
            this.richTextBox3.Name = "richTextBox3";
            this.richTextBox3.ReadOnly = true;
            this.richTextBox3.Size = new System.Drawing.Size(289, 28);
            this.richTextBox3.TabIndex = 1;
            this.richTextBox3.Text = "This document will be created for each record to be inserted or updated.  Leave blank to create a flat JSON document dynamically.";
            this.richTextBox3.ZoomFactor = 0.801F;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.linkLabelPreviewHttpUpsert);
            this.panel2.Controls.Add(this.linkLabelGenerateHttpPayload);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(300, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(227, 305);
            this.panel2.TabIndex = 32;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panelHTTPUpsertAlravioFunctions);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 38);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(5);
            this.panel3.Size = new System.Drawing.Size(227, 267);
            this.panel3.TabIndex = 57;
            // 
            // panelHTTPUpsertAlravioFunctions
            // 
            this.panelHTTPUpsertAlravioFunctions.BackColor = System.Drawing.Color.Gainsboro;
            this.panelHTTPUpsertAlravioFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHTTPUpsertAlravioFunctions.Location = new System.Drawing.Point(5, 5);
            this.panelHTTPUpsertAlravioFunctions.Name = "panelHTTPUpsertAlravioFunctions";
            this.panelHTTPUpsertAlravioFunctions.Padding = new System.Windows.Forms.Padding(3);
            this.panelHTTPUpsertAlravioFunctions.Size = new System.Drawing.Size(217, 257);
            this.panelHTTPUpsertAlravioFunctions.TabIndex = 42;
            // 
            // linkLabelPreviewHttpUpsert
            // 
            this.linkLabelPreviewHttpUpsert.AutoSize = true;
            this.linkLabelPreviewHttpUpsert.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelPreviewHttpUpsert.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPreviewHttpUpsert.Location = new System.Drawing.Point(0, 19);
            this.linkLabelPreviewHttpUpsert.Name = "linkLabelPreviewHttpUpsert";
            this.linkLabelPreviewHttpUpsert.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelPreviewHttpUpsert.Size = new System.Drawing.Size(101, 19);
            this.linkLabelPreviewHttpUpsert.TabIndex = 1;
            this.linkLabelPreviewHttpUpsert.TabStop = true;
            this.linkLabelPreviewHttpUpsert.Text = "Preview Payload...";
            this.linkLabelPreviewHttpUpsert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPreviewHttpUpsert_LinkClicked);
            // 
            // linkLabelGenerateHttpPayload
            // 
            this.linkLabelGenerateHttpPayload.AutoSize = true;
            this.linkLabelGenerateHttpPayload.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabelGenerateHttpPayload.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelGenerateHttpPayload.Location = new System.Drawing.Point(0, 0);
            this.linkLabelGenerateHttpPayload.Name = "linkLabelGenerateHttpPayload";
            this.linkLabelGenerateHttpPayload.Padding = new System.Windows.Forms.Padding(3);
            this.linkLabelGenerateHttpPayload.Size = new System.Drawing.Size(142, 19);
            this.linkLabelGenerateHttpPayload.TabIndex = 58;
            this.linkLabelGenerateHttpPayload.TabStop = true;
            this.linkLabelGenerateHttpPayload.Text = "Generate Json Document...";
            this.linkLabelGenerateHttpPayload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGenerateHttpPayload_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 13);
            this.label2.TabIndex = 140;
            this.label2.Text = "PartitionKey Behavior:";
            // 
            // comboBoxIdFieldOption
            // 
            this.comboBoxIdFieldOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIdFieldOption.FormattingEnabled = true;
            this.comboBoxIdFieldOption.Items.AddRange(new object[] {
            "Use existing 'id' field from the source",
            "Set or create the 'id' field as a Guid ",
            "Set or create the 'id' field from another column"});
            this.comboBoxIdFieldOption.Location = new System.Drawing.Point(120, 50);
            this.comboBoxIdFieldOption.Name = "comboBoxIdFieldOption";
            this.comboBoxIdFieldOption.Size = new System.Drawing.Size(258, 21);
            this.comboBoxIdFieldOption.TabIndex = 141;
            this.comboBoxIdFieldOption.SelectedIndexChanged += new System.EventHandler(this.comboBoxIdField_SelectedIndexChanged);
            // 
            // panelColumnIdField
            // 
            this.panelColumnIdField.Controls.Add(this.pictureBoxFunctionIdField);
            this.panelColumnIdField.Controls.Add(this.comboBoxIdColumn);
            this.panelColumnIdField.Controls.Add(this.label3);
            this.panelColumnIdField.Location = new System.Drawing.Point(18, 73);
            this.panelColumnIdField.Name = "panelColumnIdField";
            this.panelColumnIdField.Size = new System.Drawing.Size(360, 28);
            this.panelColumnIdField.TabIndex = 142;
            this.panelColumnIdField.Visible = false;
            // 
            // pictureBoxFunctionIdField
            // 
            this.pictureBoxFunctionIdField.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.pictureBoxFunctionIdField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFunctionIdField.Image = global::TelroVan.Properties.Resources.ScalarFunction_16x;
            this.pictureBoxFunctionIdField.Location = new System.Drawing.Point(338, 5);
            this.pictureBoxFunctionIdField.Name = "pictureBoxFunctionIdField";
            this.pictureBoxFunctionIdField.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxFunctionIdField.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFunctionIdField.TabIndex = 143;
            this.pictureBoxFunctionIdField.TabStop = false;
            this.pictureBoxFunctionIdField.Click += new System.EventHandler(this.pictureBoxFunctionIdField_Click);
            // 
            // comboBoxIdColumn
            // 
            this.comboBoxIdColumn.FormattingEnabled = true;
            this.comboBoxIdColumn.Location = new System.Drawing.Point(102, 2);
            this.comboBoxIdColumn.Name = "comboBoxIdColumn";
            this.comboBoxIdColumn.Size = new System.Drawing.Size(230, 21);
            this.comboBoxIdColumn.TabIndex = 142;
            this.comboBoxIdColumn.Tag = "READONLY";
            this.comboBoxIdColumn.DropDown += new System.EventHandler(this.comboBoxIdColumn_DropDown);
            this.comboBoxIdColumn.SelectedIndexChanged += new System.EventHandler(this.comboBoxIdColumn_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 13);
            this.label3.TabIndex = 141;
            this.label3.Text = "Field or function:";
            // 
            // panelPartitionKeyBehavior
            // 
            this.panelPartitionKeyBehavior.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPartitionKeyBehavior.Controls.Add(this.labelColumnErrMsg);
            this.panelPartitionKeyBehavior.Controls.Add(this.labelColumnMsg);
            this.panelPartitionKeyBehavior.Controls.Add(this.linkLabelPick);
            this.panelPartitionKeyBehavior.Controls.Add(this.textBoxSelectColumns);
            this.panelPartitionKeyBehavior.Controls.Add(this.label4);
            this.panelPartitionKeyBehavior.Controls.Add(this.richTextBox1);
            this.panelPartitionKeyBehavior.Controls.Add(this.panelColumnMapping);
            this.panelPartitionKeyBehavior.Controls.Add(this.label2);
            this.panelPartitionKeyBehavior.Controls.Add(this.panelColumnIdField);
            this.panelPartitionKeyBehavior.Controls.Add(this.comboBoxIdFieldOption);
            this.panelPartitionKeyBehavior.Location = new System.Drawing.Point(3, 122);
            this.panelPartitionKeyBehavior.Name = "panelPartitionKeyBehavior";
            this.panelPartitionKeyBehavior.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.panelPartitionKeyBehavior.Size = new System.Drawing.Size(536, 332);
            this.panelPartitionKeyBehavior.TabIndex = 143;
            // 
            // labelColumnErrMsg
            // 
            this.labelColumnErrMsg.AutoSize = true;
            this.labelColumnErrMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelColumnErrMsg.ForeColor = System.Drawing.Color.Firebrick;
            this.labelColumnErrMsg.Location = new System.Drawing.Point(299, 31);
            this.labelColumnErrMsg.Name = "labelColumnErrMsg";
            this.labelColumnErrMsg.Size = new System.Drawing.Size(0, 13);
            this.labelColumnErrMsg.TabIndex = 152;
            // 
            // labelColumnMsg
            // 
            this.labelColumnMsg.AutoSize = true;
            this.labelColumnMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelColumnMsg.Location = new System.Drawing.Point(118, 31);
            this.labelColumnMsg.Name = "labelColumnMsg";
            this.labelColumnMsg.Size = new System.Drawing.Size(175, 13);
            this.labelColumnMsg.TabIndex = 151;
            this.labelColumnMsg.Text = "Leave empty to forward all columns.";
            // 
            // linkLabelPick
            // 
            this.linkLabelPick.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelPick.AutoSize = true;
            this.linkLabelPick.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPick.Location = new System.Drawing.Point(502, 15);
            this.linkLabelPick.Name = "linkLabelPick";
            this.linkLabelPick.Size = new System.Drawing.Size(34, 13);
            this.linkLabelPick.TabIndex = 150;
            this.linkLabelPick.TabStop = true;
            this.linkLabelPick.Text = "pick...";
            this.linkLabelPick.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPick_LinkClicked);
            // 
            // textBoxSelectColumns
            // 
            this.textBoxSelectColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelectColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSelectColumns.Location = new System.Drawing.Point(120, 11);
            this.textBoxSelectColumns.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxSelectColumns.Name = "textBoxSelectColumns";
            this.textBoxSelectColumns.Size = new System.Drawing.Size(378, 20);
            this.textBoxSelectColumns.TabIndex = 149;
            this.textBoxSelectColumns.TextChanged += new System.EventHandler(this.textBoxSelectColumns_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 13);
            this.label4.TabIndex = 145;
            this.label4.Text = "Selected Columns:";
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.Color.FloralWhite;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Location = new System.Drawing.Point(384, 50);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(149, 57);
            this.richTextBox1.TabIndex = 143;
            this.richTextBox1.Text = "Use this option if the source data doesn't have an 'id' field. Note: the 'id' field is case-sensitive in CosmosDB.";
            this.richTextBox1.ZoomFactor = 0.801F;
            // 
            // panelColumnMapping
            // 
            this.panelColumnMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelColumnMapping.Location = new System.Drawing.Point(8, 109);
            this.panelColumnMapping.Name = "panelColumnMapping";
            this.panelColumnMapping.Size = new System.Drawing.Size(523, 219);
            this.panelColumnMapping.TabIndex = 144;
            // 
            // checkBoxBuildCustomJson
            // 
            this.checkBoxBuildCustomJson.AutoSize = true;
            this.checkBoxBuildCustomJson.Location = new System.Drawing.Point(12, 99);
            this.checkBoxBuildCustomJson.Name = "checkBoxBuildCustomJson";
            this.checkBoxBuildCustomJson.Size = new System.Drawing.Size(288, 17);
            this.checkBoxBuildCustomJson.TabIndex = 144;
            this.checkBoxBuildCustomJson.Text = "Build a custom JSON Document (must have an 'id' field)";
            this.checkBoxBuildCustomJson.UseVisualStyleBackColor = true;
            this.checkBoxBuildCustomJson.CheckedChanged += new System.EventHandler(this.checkBoxBuildCustomJson_CheckedChanged);
            // 
            // ucAzCosmosDBOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tabControlHttp);
            this.Controls.Add(this.checkBoxBuildCustomJson);
            this.Controls.Add(this.textBoxKeyField);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBoxFunctionTable);
            this.Controls.Add(this.pictureBoxFunctionDataset);
            this.Controls.Add(this.checkBoxCreateTableIfNeeded);
            this.Controls.Add(this.checkBoxCreateDataSetIfNeeded);
            this.Controls.Add(this.comboBoxTable);
            this.Controls.Add(this.comboBoxContainer);
            this.Controls.Add(this.labelTable);
            this.Controls.Add(this.labelContainer);
            this.Controls.Add(this.textBoxProjectName);
            this.Controls.Add(this.labelProject);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.numericUpDownExecTimeoutDrive);
            this.Controls.Add(this.panelPartitionKeyBehavior);
            this.Name = "ucAzCosmosDBOptions";
            this.Size = new System.Drawing.Size(559, 477);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionDataset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExecTimeoutDrive)).EndInit();
            this.tabControlHttp.ResumeLayout(false);
            this.tabPageUpsert.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panelColumnIdField.ResumeLayout(false);
            this.panelColumnIdField.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionIdField)).EndInit();
            this.panelPartitionKeyBehavior.ResumeLayout(false);
            this.panelPartitionKeyBehavior.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxFunctionTable;
        private System.Windows.Forms.PictureBox pictureBoxFunctionDataset;
        private System.Windows.Forms.CheckBox checkBoxCreateTableIfNeeded;
        private System.Windows.Forms.CheckBox checkBoxCreateDataSetIfNeeded;
        private System.Windows.Forms.ComboBox comboBoxTable;
        private System.Windows.Forms.ComboBox comboBoxContainer;
        private System.Windows.Forms.Label labelTable;
        private System.Windows.Forms.Label labelContainer;
        private System.Windows.Forms.TextBox textBoxProjectName;
        private System.Windows.Forms.Label labelProject;
        private System.Windows.Forms.Label label29;
        protected internal System.Windows.Forms.NumericUpDown numericUpDownExecTimeoutDrive;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxKeyField;
        private System.Windows.Forms.TabControl tabControlHttp;
        private System.Windows.Forms.TabPage tabPageUpsert;
        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.RichTextBox richTextBoxUpsertBody;
        private System.Windows.Forms.RichTextBox richTextBox3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panelHTTPUpsertAlravioFunctions;
        private System.Windows.Forms.LinkLabel linkLabelPreviewHttpUpsert;
        private System.Windows.Forms.LinkLabel linkLabelGenerateHttpPayload;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxIdFieldOption;
        private System.Windows.Forms.Panel panelColumnIdField;
        private System.Windows.Forms.PictureBox pictureBoxFunctionIdField;
        private System.Windows.Forms.ComboBox comboBoxIdColumn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelPartitionKeyBehavior;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.CheckBox checkBoxBuildCustomJson;
        private System.Windows.Forms.Panel panelColumnMapping;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel linkLabelPick;
        private System.Windows.Forms.TextBox textBoxSelectColumns;
        private System.Windows.Forms.Label labelColumnErrMsg;
        private System.Windows.Forms.Label labelColumnMsg;
    }
}
