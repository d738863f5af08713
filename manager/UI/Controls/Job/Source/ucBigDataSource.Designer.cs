namespace TelroVan.UI.Controls.Job.Source
{
    partial class ucBigDataSource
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

        private void InitializeComponent()
        {
            this.panelSourceDB = new System.Windows.Forms.Panel();
            this.labelTableNameInfo = new System.Windows.Forms.Label();
            this.labelDBNameInfo = new System.Windows.Forms.Label();
            this.comboBoxTableName = new System.Windows.Forms.ComboBox();
            this.comboBoxDBName = new System.Windows.Forms.ComboBox();
            this.labelTableName = new System.Windows.Forms.Label();
            this.labelDBNameTitle = new System.Windows.Forms.Label();
            this.panelTxCol2Table = new System.Windows.Forms.Panel();
            this.textBoxMessagingContentCol = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.textBoxMessagingSchema = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.linkLabelMessagingBuild = new System.Windows.Forms.LinkLabel();
            this.label29 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxTxColRootPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTxColName = new System.Windows.Forms.TextBox();
            this.checkBoxTxCol2Table = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBoxRun = new System.Windows.Forms.PictureBox();
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.linkLabelBuildSQL = new System.Windows.Forms.LinkLabel();
            this.textBoxSQLRead = new System.Windows.Forms.TextBox();
            this.panelSourceDB.SuspendLayout();
            this.panelTxCol2Table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRun)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // panelSourceDB
            // 
            this.panelSourceDB.Controls.Add(this.labelTableNameInfo);
            this.panelSourceDB.Controls.Add(this.labelDBNameInfo);
            this.panelSourceDB.Controls.Add(this.comboBoxTableName);
            this.panelSourceDB.Controls.Add(this.comboBoxDBName);
            this.panelSourceDB.Controls.Add(this.labelTableName);
            this.panelSourceDB.Controls.Add(this.labelDBNameTitle);
            this.panelSourceDB.Controls.Add(this.panelTxCol2Table);
            this.panelSourceDB.Controls.Add(this.checkBoxTxCol2Table);
            this.panelSourceDB.Controls.Add(this.label2);
            this.panelSourceDB.Controls.Add(this.pictureBoxRun);
            this.panelSourceDB.Controls.Add(this.pictureBoxHelp);
            this.panelSourceDB.Controls.Add(this.linkLabelBuildSQL);
            this.panelSourceDB.Controls.Add(this.textBoxSQLRead);
            this.panelSourceDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSourceDB.Location = new System.Drawing.Point(0, 0);
            this.panelSourceDB.MinimumSize = new System.Drawing.Size(650, 90);
            this.panelSourceDB.Name = "panelSourceDB";
            this.panelSourceDB.Size = new System.Drawing.Size(650, 200);
            this.panelSourceDB.TabIndex = 21;
            // 
            // labelTableNameInfo
            // 
            this.labelTableNameInfo.AutoSize = true;
            this.labelTableNameInfo.Location = new System.Drawing.Point(370, 30);
            this.labelTableNameInfo.Name = "labelTableNameInfo";
            this.labelTableNameInfo.Size = new System.Drawing.Size(195, 13);
            this.labelTableNameInfo.TabIndex = 25;
            this.labelTableNameInfo.Text = "(leave blank to use connection settings)";
            // 
            // labelDBNameInfo
            // 
            this.labelDBNameInfo.AutoSize = true;
            this.labelDBNameInfo.Location = new System.Drawing.Point(369, 8);
            this.labelDBNameInfo.Name = "labelDBNameInfo";
            this.labelDBNameInfo.Size = new System.Drawing.Size(195, 13);
            this.labelDBNameInfo.TabIndex = 24;
            this.labelDBNameInfo.Text = "(leave blank to use connection settings)";
            // 
            // comboBoxTableName
            // 
            this.comboBoxTableName.FormattingEnabled = true;
            this.comboBoxTableName.Location = new System.Drawing.Point(132, 27);
            this.comboBoxTableName.Name = "comboBoxTableName";
            this.comboBoxTableName.Size = new System.Drawing.Size(231, 21);
            this.comboBoxTableName.TabIndex = 1;
            this.comboBoxTableName.DropDown += new System.EventHandler(this.comboBoxTableName_DropDown);
            // 
            // comboBoxDBName
            // 
            this.comboBoxDBName.FormattingEnabled = true;
            this.comboBoxDBName.Location = new System.Drawing.Point(132, 4);
            this.comboBoxDBName.Name = "comboBoxDBName";
            this.comboBoxDBName.Size = new System.Drawing.Size(231, 21);
            this.comboBoxDBName.TabIndex = 0;
            this.comboBoxDBName.DropDown += new System.EventHandler(this.comboBoxDBName_DropDown);
            // 
            // labelTableName
            // 
            this.labelTableName.AutoSize = true;
            this.labelTableName.Location = new System.Drawing.Point(3, 30);
            this.labelTableName.Name = "labelTableName";
            this.labelTableName.Size = new System.Drawing.Size(68, 13);
            this.labelTableName.TabIndex = 22;
            this.labelTableName.Text = "Table Name:";
            // 
            // labelDBNameTitle
            // 
            this.labelDBNameTitle.AutoSize = true;
            this.labelDBNameTitle.Location = new System.Drawing.Point(3, 8);
            this.labelDBNameTitle.Name = "labelDBNameTitle";
            this.labelDBNameTitle.Size = new System.Drawing.Size(87, 13);
            this.labelDBNameTitle.TabIndex = 21;
            this.labelDBNameTitle.Text = "Database Name:";
            // 
            // panelTxCol2Table
            // 
            this.panelTxCol2Table.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTxCol2Table.Controls.Add(this.textBoxMessagingContentCol);
            this.panelTxCol2Table.Controls.Add(this.label30);
            this.panelTxCol2Table.Controls.Add(this.label32);
            this.panelTxCol2Table.Controls.Add(this.textBoxMessagingSchema);
            this.panelTxCol2Table.Controls.Add(this.label31);
            this.panelTxCol2Table.Controls.Add(this.linkLabelMessagingBuild);
            this.panelTxCol2Table.Controls.Add(this.label29);
            this.panelTxCol2Table.Controls.Add(this.label9);
            this.panelTxCol2Table.Controls.Add(this.textBoxTxColRootPath);
            this.panelTxCol2Table.Controls.Add(this.label1);
            this.panelTxCol2Table.Controls.Add(this.textBoxTxColName);
            this.panelTxCol2Table.Location = new System.Drawing.Point(133, 159);
            this.panelTxCol2Table.Name = "panelTxCol2Table";
            this.panelTxCol2Table.Size = new System.Drawing.Size(483, 38);
            this.panelTxCol2Table.TabIndex = 5;
            this.panelTxCol2Table.Visible = false;
            // 
            // textBoxMessagingContentCol
            // 
            this.textBoxMessagingContentCol.Location = new System.Drawing.Point(115, 25);
            this.textBoxMessagingContentCol.Name = "textBoxMessagingContentCol";
            this.textBoxMessagingContentCol.Size = new System.Drawing.Size(146, 20);
            this.textBoxMessagingContentCol.TabIndex = 42;
            this.textBoxMessagingContentCol.Visible = false;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(3, 28);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(106, 13);
            this.label30.TabIndex = 48;
            this.label30.Text = "Add payload column:";
            this.label30.Visible = false;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Enabled = false;
            this.label32.Location = new System.Drawing.Point(3, 50);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(49, 13);
            this.label32.TabIndex = 44;
            this.label32.Text = "Schema:";
            this.label32.Visible = false;
            // 
            // textBoxMessagingSchema
            // 
            this.textBoxMessagingSchema.Enabled = false;
            this.textBoxMessagingSchema.Location = new System.Drawing.Point(115, 48);
            this.textBoxMessagingSchema.Name = "textBoxMessagingSchema";
            this.textBoxMessagingSchema.Size = new System.Drawing.Size(460, 20);
            this.textBoxMessagingSchema.TabIndex = 45;
            this.textBoxMessagingSchema.Visible = false;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label31.Location = new System.Drawing.Point(112, 67);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(170, 13);
            this.label31.TabIndex = 46;
            this.label31.Text = "Leave empty for dynamic detection";
            this.label31.Visible = false;
            // 
            // linkLabelMessagingBuild
            // 
            this.linkLabelMessagingBuild.AutoSize = true;
            this.linkLabelMessagingBuild.Enabled = false;
            this.linkLabelMessagingBuild.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelMessagingBuild.Location = new System.Drawing.Point(581, 52);
            this.linkLabelMessagingBuild.Name = "linkLabelMessagingBuild";
            this.linkLabelMessagingBuild.Size = new System.Drawing.Size(38, 13);
            this.linkLabelMessagingBuild.TabIndex = 47;
            this.linkLabelMessagingBuild.TabStop = true;
            this.linkLabelMessagingBuild.Text = "build...";
            this.linkLabelMessagingBuild.Visible = false;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.Location = new System.Drawing.Point(265, 29);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(227, 13);
            this.label29.TabIndex = 43;
            this.label29.Text = "When provided, add a column with the payload";
            this.label29.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 16);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 13);
            this.label9.TabIndex = 40;
            this.label9.Text = "Column name/index:";
            // 
            // textBoxTxColRootPath
            // 
            this.textBoxTxColRootPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTxColRootPath.Location = new System.Drawing.Point(336, 12);
            this.textBoxTxColRootPath.Name = "textBoxTxColRootPath";
            this.textBoxTxColRootPath.Size = new System.Drawing.Size(100, 20);
            this.textBoxTxColRootPath.TabIndex = 1;
            this.textBoxTxColRootPath.TextChanged += new System.EventHandler(this.textBoxTxColName_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(274, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 32;
            this.label1.Text = "Root path:";
            // 
            // textBoxTxColName
            // 
            this.textBoxTxColName.Location = new System.Drawing.Point(115, 12);
            this.textBoxTxColName.Name = "textBoxTxColName";
            this.textBoxTxColName.Size = new System.Drawing.Size(146, 20);
            this.textBoxTxColName.TabIndex = 0;
            this.textBoxTxColName.TextChanged += new System.EventHandler(this.textBoxTxColName_TextChanged);
            // 
            // checkBoxTxCol2Table
            // 
            this.checkBoxTxCol2Table.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxTxCol2Table.AutoSize = true;
            this.checkBoxTxCol2Table.Location = new System.Drawing.Point(132, 178);
            this.checkBoxTxCol2Table.Name = "checkBoxTxCol2Table";
            this.checkBoxTxCol2Table.Size = new System.Drawing.Size(224, 17);
            this.checkBoxTxCol2Table.TabIndex = 4;
            this.checkBoxTxCol2Table.Text = "Apply JSON/XML Column Transformation ";
            this.checkBoxTxCol2Table.UseVisualStyleBackColor = true;
            this.checkBoxTxCol2Table.CheckedChanged += new System.EventHandler(this.checkBoxTxCol2Table_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "Command:";
            // 
            // pictureBoxRun
            // 
            this.pictureBoxRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxRun.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxRun.Image = global::TelroVan.Properties.Resources.ResultToDataGrid_16x;
            this.pictureBoxRun.Location = new System.Drawing.Point(622, 66);
            this.pictureBoxRun.Name = "pictureBoxRun";
            this.pictureBoxRun.Size = new System.Drawing.Size(19, 18);
            this.pictureBoxRun.TabIndex = 18;
            this.pictureBoxRun.TabStop = false;
            this.pictureBoxRun.Visible = false;
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxHelp.Image = global::TelroVan.Properties.Resources.Question_16x;
            this.pictureBoxHelp.Location = new System.Drawing.Point(622, 8);
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.Size = new System.Drawing.Size(19, 18);
            this.pictureBoxHelp.TabIndex = 15;
            this.pictureBoxHelp.TabStop = false;
            this.pictureBoxHelp.Visible = false;
            // 
            // linkLabelBuildSQL
            // 
            this.linkLabelBuildSQL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelBuildSQL.AutoSize = true;
            this.linkLabelBuildSQL.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelBuildSQL.Location = new System.Drawing.Point(619, 8);
            this.linkLabelBuildSQL.Name = "linkLabelBuildSQL";
            this.linkLabelBuildSQL.Size = new System.Drawing.Size(38, 13);
            this.linkLabelBuildSQL.TabIndex = 17;
            this.linkLabelBuildSQL.TabStop = true;
            this.linkLabelBuildSQL.Text = "build...";
            this.linkLabelBuildSQL.Visible = false;
            // 
            // textBoxSQLRead
            // 
            this.textBoxSQLRead.AcceptsReturn = true;
            this.textBoxSQLRead.AcceptsTab = true;
            this.textBoxSQLRead.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSQLRead.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSQLRead.Location = new System.Drawing.Point(133, 54);
            this.textBoxSQLRead.Multiline = true;
            this.textBoxSQLRead.Name = "textBoxSQLRead";
            this.textBoxSQLRead.Size = new System.Drawing.Size(483, 117);
            this.textBoxSQLRead.TabIndex = 3;
            this.textBoxSQLRead.TextChanged += new System.EventHandler(this.textBoxSQLRead_TextChanged);
            // 
            // ucBigDataSource
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panelSourceDB);
            this.MinimumSize = new System.Drawing.Size(650, 200);
            this.Name = "ucBigDataSource";
            this.Size = new System.Drawing.Size(650, 200);
            this.panelSourceDB.ResumeLayout(false);
            this.panelSourceDB.PerformLayout();
            this.panelTxCol2Table.ResumeLayout(false);
            this.panelTxCol2Table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRun)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelSourceDB;
        private System.Windows.Forms.Panel panelTxCol2Table;
        private System.Windows.Forms.TextBox textBoxMessagingContentCol;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox textBoxMessagingSchema;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.LinkLabel linkLabelMessagingBuild;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxTxColRootPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTxColName;
        private System.Windows.Forms.CheckBox checkBoxTxCol2Table;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBoxRun;
        private System.Windows.Forms.PictureBox pictureBoxHelp;
        private System.Windows.Forms.LinkLabel linkLabelBuildSQL;
        public System.Windows.Forms.TextBox textBoxSQLRead;
        private System.Windows.Forms.Label labelTableName;
        private System.Windows.Forms.Label labelDBNameTitle;
        private System.Windows.Forms.ComboBox comboBoxTableName;
        private System.Windows.Forms.ComboBox comboBoxDBName;
        private System.Windows.Forms.Label labelTableNameInfo;
        private System.Windows.Forms.Label labelDBNameInfo;
    }
}
