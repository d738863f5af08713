namespace TelroVan.UI.Controls.Job
{
    partial class ucColumnMapping
    {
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
            this.labelInfo2 = new System.Windows.Forms.Label();
            this.panelColumnMapping = new System.Windows.Forms.Panel();
            this.listViewHeaders = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAddAllFromSource = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorPreview = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPreview = new System.Windows.Forms.ToolStripButton();
            this.panelConnectionName = new System.Windows.Forms.Panel();
            this.comboBoxTarget = new System.Windows.Forms.ComboBox();
            this.comboBoxSource = new System.Windows.Forms.ComboBox();
            this.linkLabelAdd = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelInfo1 = new System.Windows.Forms.Label();
            this.labelTooLongWrn = new System.Windows.Forms.Label();
            this.labelInvalidCharWrn = new System.Windows.Forms.Label();
            this.panelWarning = new System.Windows.Forms.Panel();
            this.labelInvalidCharacters = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label48 = new System.Windows.Forms.Label();
            this.panelColumns = new System.Windows.Forms.Panel();
            this.panelColumnMapping.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panelConnectionName.SuspendLayout();
            this.panelWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.panelColumns.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInfo2
            // 
            this.labelInfo2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelInfo2.AutoSize = true;
            this.labelInfo2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInfo2.Location = new System.Drawing.Point(4, 233);
            this.labelInfo2.Name = "labelInfo2";
            this.labelInfo2.Size = new System.Drawing.Size(356, 13);
            this.labelInfo2.TabIndex = 143;
            this.labelInfo2.Text = "Leave list empty to automatically send all source fields to the target system.";
            // 
            // panelColumnMapping
            // 
            this.panelColumnMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelColumnMapping.Controls.Add(this.listViewHeaders);
            this.panelColumnMapping.Controls.Add(this.toolStrip1);
            this.panelColumnMapping.Controls.Add(this.panelConnectionName);
            this.panelColumnMapping.Location = new System.Drawing.Point(3, 32);
            this.panelColumnMapping.Name = "panelColumnMapping";
            this.panelColumnMapping.Size = new System.Drawing.Size(491, 182);
            this.panelColumnMapping.TabIndex = 142;
            // 
            // listViewHeaders
            // 
            this.listViewHeaders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewHeaders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewHeaders.FullRowSelect = true;
            this.listViewHeaders.HideSelection = false;
            this.listViewHeaders.Location = new System.Drawing.Point(0, 50);
            this.listViewHeaders.Name = "listViewHeaders";
            this.listViewHeaders.Size = new System.Drawing.Size(491, 132);
            this.listViewHeaders.TabIndex = 34;
            this.listViewHeaders.UseCompatibleStateImageBehavior = false;
            this.listViewHeaders.View = System.Windows.Forms.View.Details;
            this.listViewHeaders.SelectedIndexChanged += new System.EventHandler(this.listViewHeaders_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Source Field";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Target Field";
            this.columnHeader2.Width = 200;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRemove,
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripButtonAddAllFromSource,
            this.toolStripSeparatorPreview,
            this.toolStripButtonPreview});
            this.toolStrip1.Location = new System.Drawing.Point(0, 25);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(491, 25);
            this.toolStrip1.TabIndex = 35;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.Enabled = false;
            this.toolStripButtonRemove.Image = global::TelroVan.Properties.Resources.Cancel_16x;
            this.toolStripButtonRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Size = new System.Drawing.Size(70, 22);
            this.toolStripButtonRemove.Text = "Remove";
            this.toolStripButtonRemove.ToolTipText = "Remove selected field mappings";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = global::TelroVan.Properties.Resources.ClearDictionary_16x;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(71, 22);
            this.toolStripButton1.Text = "Clear All";
            this.toolStripButton1.ToolTipText = "Clear all field mappings";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonAddAllFromSource
            // 
            this.toolStripButtonAddAllFromSource.Image = global::TelroVan.Properties.Resources.ImportCatalogPart_16x;
            this.toolStripButtonAddAllFromSource.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddAllFromSource.Name = "toolStripButtonAddAllFromSource";
            this.toolStripButtonAddAllFromSource.Size = new System.Drawing.Size(138, 22);
            this.toolStripButtonAddAllFromSource.Text = "Add All Source Fields";
            this.toolStripButtonAddAllFromSource.ToolTipText = "Add All source fields not already added";
            this.toolStripButtonAddAllFromSource.Click += new System.EventHandler(this.toolStripButtonAddAllFromSource_Click);
            // 
            // toolStripSeparatorPreview
            // 
            this.toolStripSeparatorPreview.Name = "toolStripSeparatorPreview";
            this.toolStripSeparatorPreview.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonPreview
            // 
            this.toolStripButtonPreview.Image = global::TelroVan.Properties.Resources.ShowAllCode_16x;
            this.toolStripButtonPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPreview.Name = "toolStripButtonPreview";
            this.toolStripButtonPreview.Size = new System.Drawing.Size(116, 22);
            this.toolStripButtonPreview.Text = "Preview output...";
            this.toolStripButtonPreview.Click += new System.EventHandler(this.toolStripButtonPreview_Click);
            // 
            // panelConnectionName
            // 
            this.panelConnectionName.BackColor = System.Drawing.Color.SeaShell;
            this.panelConnectionName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelConnectionName.Controls.Add(this.comboBoxTarget);
            this.panelConnectionName.Controls.Add(this.comboBoxSource);
            this.panelConnectionName.Controls.Add(this.linkLabelAdd);
            this.panelConnectionName.Controls.Add(this.label4);
            this.panelConnectionName.Controls.Add(this.label5);
            this.panelConnectionName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelConnectionName.Location = new System.Drawing.Point(0, 0);
            this.panelConnectionName.Name = "panelConnectionName";
            this.panelConnectionName.Size = new System.Drawing.Size(491, 25);
            this.panelConnectionName.TabIndex = 33;
            // 
            // comboBoxTarget
            // 
            this.comboBoxTarget.FormattingEnabled = true;
            this.comboBoxTarget.Location = new System.Drawing.Point(220, 1);
            this.comboBoxTarget.Name = "comboBoxTarget";
            this.comboBoxTarget.Size = new System.Drawing.Size(114, 21);
            this.comboBoxTarget.TabIndex = 16;
            this.comboBoxTarget.DropDown += new System.EventHandler(this.comboBoxTarget_DropDown);
            // 
            // comboBoxSource
            // 
            this.comboBoxSource.FormattingEnabled = true;
            this.comboBoxSource.Location = new System.Drawing.Point(55, 1);
            this.comboBoxSource.Name = "comboBoxSource";
            this.comboBoxSource.Size = new System.Drawing.Size(114, 21);
            this.comboBoxSource.TabIndex = 15;
            this.comboBoxSource.DropDown += new System.EventHandler(this.comboBoxSource_DropDown);
            // 
            // linkLabelAdd
            // 
            this.linkLabelAdd.AutoSize = true;
            this.linkLabelAdd.Location = new System.Drawing.Point(349, 4);
            this.linkLabelAdd.Name = "linkLabelAdd";
            this.linkLabelAdd.Size = new System.Drawing.Size(66, 13);
            this.linkLabelAdd.TabIndex = 14;
            this.linkLabelAdd.TabStop = true;
            this.linkLabelAdd.Text = "Add/Update";
            this.linkLabelAdd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAdd_LinkClicked);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(174, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Target:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(44, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Source:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 13);
            this.label2.TabIndex = 141;
            this.label2.Text = "Custom Column Mapping:";
            // 
            // labelInfo1
            // 
            this.labelInfo1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelInfo1.AutoSize = true;
            this.labelInfo1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInfo1.Location = new System.Drawing.Point(3, 217);
            this.labelInfo1.Name = "labelInfo1";
            this.labelInfo1.Size = new System.Drawing.Size(168, 13);
            this.labelInfo1.TabIndex = 146;
            this.labelInfo1.Text = "Data type conversion is automatic.";
            // 
            // labelTooLongWrn
            // 
            this.labelTooLongWrn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTooLongWrn.AutoSize = true;
            this.labelTooLongWrn.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTooLongWrn.ForeColor = System.Drawing.Color.OrangeRed;
            this.labelTooLongWrn.Location = new System.Drawing.Point(240, 217);
            this.labelTooLongWrn.Name = "labelTooLongWrn";
            this.labelTooLongWrn.Size = new System.Drawing.Size(109, 13);
            this.labelTooLongWrn.TabIndex = 147;
            this.labelTooLongWrn.Text = "Target field is too long";
            this.labelTooLongWrn.Visible = false;
            // 
            // labelInvalidCharWrn
            // 
            this.labelInvalidCharWrn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInvalidCharWrn.AutoSize = true;
            this.labelInvalidCharWrn.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInvalidCharWrn.ForeColor = System.Drawing.Color.OrangeRed;
            this.labelInvalidCharWrn.Location = new System.Drawing.Point(355, 217);
            this.labelInvalidCharWrn.Name = "labelInvalidCharWrn";
            this.labelInvalidCharWrn.Size = new System.Drawing.Size(139, 13);
            this.labelInvalidCharWrn.TabIndex = 148;
            this.labelInvalidCharWrn.Text = "Target field has invalid chars";
            this.labelInvalidCharWrn.Visible = false;
            // 
            // panelWarning
            // 
            this.panelWarning.Controls.Add(this.labelInvalidCharacters);
            this.panelWarning.Controls.Add(this.pictureBox4);
            this.panelWarning.Controls.Add(this.label48);
            this.panelWarning.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelWarning.Location = new System.Drawing.Point(0, 253);
            this.panelWarning.Name = "panelWarning";
            this.panelWarning.Size = new System.Drawing.Size(497, 43);
            this.panelWarning.TabIndex = 149;
            this.panelWarning.Visible = false;
            // 
            // labelInvalidCharacters
            // 
            this.labelInvalidCharacters.AutoSize = true;
            this.labelInvalidCharacters.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInvalidCharacters.Location = new System.Drawing.Point(33, 24);
            this.labelInvalidCharacters.Name = "labelInvalidCharacters";
            this.labelInvalidCharacters.Size = new System.Drawing.Size(133, 13);
            this.labelInvalidCharacters.TabIndex = 51;
            this.labelInvalidCharacters.Text = "Invalid characters:  . \\ \" #...";
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox4.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
            this.pictureBox4.Location = new System.Drawing.Point(7, 3);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(21, 24);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox4.TabIndex = 50;
            this.pictureBox4.TabStop = false;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label48.Location = new System.Drawing.Point(32, 9);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(307, 13);
            this.label48.TabIndex = 49;
            this.label48.Text = "One or more target fields is invalid and may result in a job failure.";
            // 
            // panelColumns
            // 
            this.panelColumns.Controls.Add(this.panelColumnMapping);
            this.panelColumns.Controls.Add(this.labelInvalidCharWrn);
            this.panelColumns.Controls.Add(this.labelTooLongWrn);
            this.panelColumns.Controls.Add(this.label2);
            this.panelColumns.Controls.Add(this.labelInfo2);
            this.panelColumns.Controls.Add(this.labelInfo1);
            this.panelColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelColumns.Location = new System.Drawing.Point(0, 0);
            this.panelColumns.Name = "panelColumns";
            this.panelColumns.Size = new System.Drawing.Size(497, 253);
            this.panelColumns.TabIndex = 150;
            // 
            // ucColumnMapping
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelColumns);
            this.Controls.Add(this.panelWarning);
            this.Name = "ucColumnMapping";
            this.Size = new System.Drawing.Size(497, 296);
            this.panelColumnMapping.ResumeLayout(false);
            this.panelColumnMapping.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelConnectionName.ResumeLayout(false);
            this.panelConnectionName.PerformLayout();
            this.panelWarning.ResumeLayout(false);
            this.panelWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.panelColumns.ResumeLayout(false);
            this.panelColumns.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.Label labelInfo2;
        private System.Windows.Forms.Panel panelColumnMapping;
        private System.Windows.Forms.ListView listViewHeaders;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private System.Windows.Forms.Panel panelConnectionName;
        private System.Windows.Forms.ComboBox comboBoxTarget;
        private System.Windows.Forms.ComboBox comboBoxSource;
        private System.Windows.Forms.LinkLabel linkLabelAdd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddAllFromSource;
        private System.Windows.Forms.Label labelInfo1;
        private System.Windows.Forms.Label labelTooLongWrn;
        private System.Windows.Forms.Label labelInvalidCharWrn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Panel panelColumns;
        private System.Windows.Forms.Label labelInvalidCharacters;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorPreview;
        private System.Windows.Forms.ToolStripButton toolStripButtonPreview;
    }
}
