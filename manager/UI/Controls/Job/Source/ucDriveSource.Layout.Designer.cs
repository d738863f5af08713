namespace TelroVan.UI.Controls.Job.Source
{
    partial class ucDriveSource
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucDriveSource));
            this.textBoxDriveReaderRootPath = new System.Windows.Forms.TextBox();
            this.checkBoxUseRootPath = new System.Windows.Forms.CheckBox();
            this.comboBoxSourceFileFormat = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.textBoxDriveFileColumnName = new System.Windows.Forms.TextBox();
            this.checkBoxDriveFileColumnName = new System.Windows.Forms.CheckBox();
            this.checkBoxDriveFileSubfolders = new System.Windows.Forms.CheckBox();
            this.checkBoxDriveFileCompressed = new System.Windows.Forms.CheckBox();
            this.checkBoxDriveFileTs = new System.Windows.Forms.CheckBox();
            this.linkLabelPickSourceFileColumns = new System.Windows.Forms.LinkLabel();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxSourceFileColumns = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.textBoxSourceFileSchema = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.comboBoxSourceFilePattern = new System.Windows.Forms.ComboBox();
            this.labelDriveFileName = new System.Windows.Forms.Label();
            this.linkLabelPickSchema = new System.Windows.Forms.LinkLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.checkBoxSingleFileProcessing = new System.Windows.Forms.CheckBox();
            this.pictureBoxHelpRootPath = new System.Windows.Forms.PictureBox();
            this.panelHelpRootPath = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBoxCloseCache = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panelCSVOptions = new System.Windows.Forms.Panel();
            this.checkBoxQuotedIdentifiers = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxCommentTokens = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxAddHeaderRow = new System.Windows.Forms.CheckBox();
            this.comboBoxColumnDelimiter = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.labelColumnDelimiter = new System.Windows.Forms.Label();
            this.textBoxFieldsWidth = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.labelPath = new System.Windows.Forms.Label();
            this.comboBoxPath = new System.Windows.Forms.ComboBox();
            this.buttonSelectPath = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.linkLabelViewRaw = new System.Windows.Forms.LinkLabel();
            this.checkBoxArchive = new System.Windows.Forms.CheckBox();
            this.textBoxArchiveFolder = new System.Windows.Forms.TextBox();
            this.buttonArchiveFolder = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelpRootPath)).BeginInit();
            this.panelHelpRootPath.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCloseCache)).BeginInit();
            this.panelCSVOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxDriveReaderRootPath
            // 
            this.textBoxDriveReaderRootPath.Enabled = false;
            this.textBoxDriveReaderRootPath.Location = new System.Drawing.Point(254, 146);
            this.textBoxDriveReaderRootPath.Name = "textBoxDriveReaderRootPath";
            this.textBoxDriveReaderRootPath.Size = new System.Drawing.Size(239, 20);
            this.textBoxDriveReaderRootPath.TabIndex = 13;
            this.textBoxDriveReaderRootPath.TextChanged += new System.EventHandler(this.textBoxDriveReaderRootPath_TextChanged);
            // 
            // checkBoxUseRootPath
            // 
            this.checkBoxUseRootPath.AutoSize = true;
            this.checkBoxUseRootPath.Location = new System.Drawing.Point(125, 147);
            this.checkBoxUseRootPath.Name = "checkBoxUseRootPath";
            this.checkBoxUseRootPath.Size = new System.Drawing.Size(123, 17);
            this.checkBoxUseRootPath.TabIndex = 12;
            this.checkBoxUseRootPath.Text = "Document root path:";
            this.checkBoxUseRootPath.UseVisualStyleBackColor = true;
            this.checkBoxUseRootPath.CheckedChanged += new System.EventHandler(this.checkBoxUseRootPath_CheckedChanged);
            // 
            // comboBoxSourceFileFormat
            // 
            this.comboBoxSourceFileFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSourceFileFormat.FormattingEnabled = true;
            this.comboBoxSourceFileFormat.Items.AddRange(new object[] {
            "Auto-Detect",
            "CSV",
            "JSON",
            "Parquet",
            "XML"});
            this.comboBoxSourceFileFormat.Location = new System.Drawing.Point(465, 28);
            this.comboBoxSourceFileFormat.Name = "comboBoxSourceFileFormat";
            this.comboBoxSourceFileFormat.Size = new System.Drawing.Size(117, 21);
            this.comboBoxSourceFileFormat.TabIndex = 2;
            this.comboBoxSourceFileFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxSourceFileFormat_SelectedIndexChanged);
            this.comboBoxSourceFileFormat.TextChanged += new System.EventHandler(this.comboBoxSourceFileFormat_TextChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new System.Drawing.Point(499, 130);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(185, 13);
            this.label23.TabIndex = 39;
            this.label23.Text = "Column name to add (must be unique)";
            // 
            // textBoxDriveFileColumnName
            // 
            this.textBoxDriveFileColumnName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDriveFileColumnName.Enabled = false;
            this.textBoxDriveFileColumnName.Location = new System.Drawing.Point(325, 126);
            this.textBoxDriveFileColumnName.Name = "textBoxDriveFileColumnName";
            this.textBoxDriveFileColumnName.Size = new System.Drawing.Size(168, 20);
            this.textBoxDriveFileColumnName.TabIndex = 11;
            this.textBoxDriveFileColumnName.Text = "_filename";
            this.textBoxDriveFileColumnName.TextChanged += new System.EventHandler(this.textBoxDriveFileColumnName_TextChanged);
            // 
            // checkBoxDriveFileColumnName
            // 
            this.checkBoxDriveFileColumnName.AutoSize = true;
            this.checkBoxDriveFileColumnName.Location = new System.Drawing.Point(125, 128);
            this.checkBoxDriveFileColumnName.Name = "checkBoxDriveFileColumnName";
            this.checkBoxDriveFileColumnName.Size = new System.Drawing.Size(197, 17);
            this.checkBoxDriveFileColumnName.TabIndex = 10;
            this.checkBoxDriveFileColumnName.Text = "Add a column with current file name:";
            this.checkBoxDriveFileColumnName.UseVisualStyleBackColor = true;
            this.checkBoxDriveFileColumnName.CheckedChanged += new System.EventHandler(this.checkBoxDriveFileColumnName_CheckedChanged);
            // 
            // checkBoxDriveFileSubfolders
            // 
            this.checkBoxDriveFileSubfolders.AutoSize = true;
            this.checkBoxDriveFileSubfolders.Location = new System.Drawing.Point(125, 110);
            this.checkBoxDriveFileSubfolders.Name = "checkBoxDriveFileSubfolders";
            this.checkBoxDriveFileSubfolders.Size = new System.Drawing.Size(253, 17);
            this.checkBoxDriveFileSubfolders.TabIndex = 9;
            this.checkBoxDriveFileSubfolders.Text = "Include files from subfolders/buckets/containers";
            this.checkBoxDriveFileSubfolders.UseVisualStyleBackColor = true;
            // 
            // checkBoxDriveFileCompressed
            // 
            this.checkBoxDriveFileCompressed.AutoSize = true;
            this.checkBoxDriveFileCompressed.Location = new System.Drawing.Point(588, 11);
            this.checkBoxDriveFileCompressed.Name = "checkBoxDriveFileCompressed";
            this.checkBoxDriveFileCompressed.Size = new System.Drawing.Size(159, 17);
            this.checkBoxDriveFileCompressed.TabIndex = 34;
            this.checkBoxDriveFileCompressed.Text = "Files are compressed using: ";
            this.checkBoxDriveFileCompressed.UseVisualStyleBackColor = true;
            this.checkBoxDriveFileCompressed.Visible = false;
            // 
            // checkBoxDriveFileTs
            // 
            this.checkBoxDriveFileTs.AutoSize = true;
            this.checkBoxDriveFileTs.Location = new System.Drawing.Point(324, 76);
            this.checkBoxDriveFileTs.Name = "checkBoxDriveFileTs";
            this.checkBoxDriveFileTs.Size = new System.Drawing.Size(169, 17);
            this.checkBoxDriveFileTs.TabIndex = 8;
            this.checkBoxDriveFileTs.Text = "Load newer/updated files only";
            this.checkBoxDriveFileTs.UseVisualStyleBackColor = true;
            // 
            // linkLabelPickSourceFileColumns
            // 
            this.linkLabelPickSourceFileColumns.AutoSize = true;
            this.linkLabelPickSourceFileColumns.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPickSourceFileColumns.Location = new System.Drawing.Point(418, 57);
            this.linkLabelPickSourceFileColumns.Name = "linkLabelPickSourceFileColumns";
            this.linkLabelPickSourceFileColumns.Size = new System.Drawing.Size(34, 13);
            this.linkLabelPickSourceFileColumns.TabIndex = 6;
            this.linkLabelPickSourceFileColumns.TabStop = true;
            this.linkLabelPickSourceFileColumns.Text = "pick...";
            this.linkLabelPickSourceFileColumns.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPickSourceFileColumns_LinkClicked);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(462, 57);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(220, 13);
            this.label22.TabIndex = 31;
            this.label22.Text = "When provided, replicates these columns only";
            // 
            // textBoxSourceFileColumns
            // 
            this.textBoxSourceFileColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSourceFileColumns.Location = new System.Drawing.Point(125, 53);
            this.textBoxSourceFileColumns.Name = "textBoxSourceFileColumns";
            this.textBoxSourceFileColumns.Size = new System.Drawing.Size(287, 20);
            this.textBoxSourceFileColumns.TabIndex = 5;
            this.textBoxSourceFileColumns.TextChanged += new System.EventHandler(this.textBoxSourceFileColumns_TextChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(13, 56);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(50, 13);
            this.label21.TabIndex = 29;
            this.label21.Text = "Columns:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label20.Location = new System.Drawing.Point(462, 66);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(202, 13);
            this.label20.TabIndex = 28;
            this.label20.Text = "(experimental) Use this file to infer schema";
            this.label20.Visible = false;
            // 
            // textBoxSourceFileSchema
            // 
            this.textBoxSourceFileSchema.Location = new System.Drawing.Point(125, 62);
            this.textBoxSourceFileSchema.Name = "textBoxSourceFileSchema";
            this.textBoxSourceFileSchema.Size = new System.Drawing.Size(287, 20);
            this.textBoxSourceFileSchema.TabIndex = 3;
            this.textBoxSourceFileSchema.Visible = false;
            this.textBoxSourceFileSchema.TextChanged += new System.EventHandler(this.textBoxSourceFileSchema_TextChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.Location = new System.Drawing.Point(417, 32);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(42, 13);
            this.label19.TabIndex = 25;
            this.label19.Text = "Format:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(13, 66);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(68, 13);
            this.label18.TabIndex = 22;
            this.label18.Text = "Schema File:";
            this.label18.Visible = false;
            // 
            // comboBoxSourceFilePattern
            // 
            this.comboBoxSourceFilePattern.FormattingEnabled = true;
            this.comboBoxSourceFilePattern.Items.AddRange(new object[] {
            "*.parquet",
            "*.xml",
            "*.json",
            "*.csv"});
            this.comboBoxSourceFilePattern.Location = new System.Drawing.Point(125, 28);
            this.comboBoxSourceFilePattern.Name = "comboBoxSourceFilePattern";
            this.comboBoxSourceFilePattern.Size = new System.Drawing.Size(287, 21);
            this.comboBoxSourceFilePattern.TabIndex = 1;
            this.comboBoxSourceFilePattern.TextChanged += new System.EventHandler(this.comboBoxSourceFilePattern_TextChanged);
            // 
            // labelDriveFileName
            // 
            this.labelDriveFileName.AutoSize = true;
            this.labelDriveFileName.Location = new System.Drawing.Point(13, 31);
            this.labelDriveFileName.Name = "labelDriveFileName";
            this.labelDriveFileName.Size = new System.Drawing.Size(63, 13);
            this.labelDriveFileName.TabIndex = 20;
            this.labelDriveFileName.Text = "File Pattern:";
            // 
            // linkLabelPickSchema
            // 
            this.linkLabelPickSchema.AutoSize = true;
            this.linkLabelPickSchema.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPickSchema.Location = new System.Drawing.Point(418, 67);
            this.linkLabelPickSchema.Name = "linkLabelPickSchema";
            this.linkLabelPickSchema.Size = new System.Drawing.Size(34, 13);
            this.linkLabelPickSchema.TabIndex = 4;
            this.linkLabelPickSchema.TabStop = true;
            this.linkLabelPickSchema.Text = "pick...";
            this.linkLabelPickSchema.Visible = false;
            this.linkLabelPickSchema.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPickSchema_LinkClicked);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Title = "Select a file";
            // 
            // checkBoxSingleFileProcessing
            // 
            this.checkBoxSingleFileProcessing.AutoSize = true;
            this.checkBoxSingleFileProcessing.Location = new System.Drawing.Point(125, 76);
            this.checkBoxSingleFileProcessing.Name = "checkBoxSingleFileProcessing";
            this.checkBoxSingleFileProcessing.Size = new System.Drawing.Size(162, 17);
            this.checkBoxSingleFileProcessing.TabIndex = 7;
            this.checkBoxSingleFileProcessing.Text = "Process a single file at a time";
            this.checkBoxSingleFileProcessing.UseVisualStyleBackColor = true;
            // 
            // pictureBoxHelpRootPath
            // 
            this.pictureBoxHelpRootPath.Image = global::TelroVan.Properties.Resources.Question_16x;
            this.pictureBoxHelpRootPath.Location = new System.Drawing.Point(502, 146);
            this.pictureBoxHelpRootPath.Name = "pictureBoxHelpRootPath";
            this.pictureBoxHelpRootPath.Size = new System.Drawing.Size(17, 17);
            this.pictureBoxHelpRootPath.TabIndex = 107;
            this.pictureBoxHelpRootPath.TabStop = false;
            this.pictureBoxHelpRootPath.Tag = "panelHelpRootPath";
            this.pictureBoxHelpRootPath.MouseEnter += new System.EventHandler(this.pictureBoxHelpRootPath_MouseEnter);
            this.pictureBoxHelpRootPath.MouseLeave += new System.EventHandler(this.pictureBoxHelpRootPath_MouseLeave);
            // 
            // panelHelpRootPath
            // 
            this.panelHelpRootPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHelpRootPath.Controls.Add(this.panel3);
            this.panelHelpRootPath.Controls.Add(this.label2);
            this.panelHelpRootPath.Location = new System.Drawing.Point(146, 73);
            this.panelHelpRootPath.Name = "panelHelpRootPath";
            this.panelHelpRootPath.Size = new System.Drawing.Size(59, 31);
            this.panelHelpRootPath.TabIndex = 108;
            this.panelHelpRootPath.Tag = "390x112";
            this.panelHelpRootPath.Visible = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pictureBoxCloseCache);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(57, 16);
            this.panel3.TabIndex = 95;
            // 
            // pictureBoxCloseCache
            // 
            this.pictureBoxCloseCache.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxCloseCache.Image = global::TelroVan.Properties.Resources.Cancel_16x;
            this.pictureBoxCloseCache.Location = new System.Drawing.Point(40, 2);
            this.pictureBoxCloseCache.Name = "pictureBoxCloseCache";
            this.pictureBoxCloseCache.Size = new System.Drawing.Size(14, 14);
            this.pictureBoxCloseCache.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxCloseCache.TabIndex = 94;
            this.pictureBoxCloseCache.TabStop = false;
            this.pictureBoxCloseCache.Tag = "panelHelpCache";
            this.pictureBoxCloseCache.Visible = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(1);
            this.label1.Size = new System.Drawing.Size(57, 16);
            this.label1.TabIndex = 92;
            this.label1.Text = "Root Path Hints...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(500, 52);
            this.label2.TabIndex = 92;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // panelCSVOptions
            // 
            this.panelCSVOptions.Controls.Add(this.checkBoxQuotedIdentifiers);
            this.panelCSVOptions.Controls.Add(this.label9);
            this.panelCSVOptions.Controls.Add(this.textBoxCommentTokens);
            this.panelCSVOptions.Controls.Add(this.label6);
            this.panelCSVOptions.Controls.Add(this.checkBoxAddHeaderRow);
            this.panelCSVOptions.Controls.Add(this.comboBoxColumnDelimiter);
            this.panelCSVOptions.Controls.Add(this.label8);
            this.panelCSVOptions.Controls.Add(this.labelColumnDelimiter);
            this.panelCSVOptions.Controls.Add(this.textBoxFieldsWidth);
            this.panelCSVOptions.Controls.Add(this.label7);
            this.panelCSVOptions.Location = new System.Drawing.Point(3, 146);
            this.panelCSVOptions.Name = "panelCSVOptions";
            this.panelCSVOptions.Size = new System.Drawing.Size(723, 62);
            this.panelCSVOptions.TabIndex = 109;
            this.panelCSVOptions.Visible = false;
            // 
            // checkBoxQuotedIdentifiers
            // 
            this.checkBoxQuotedIdentifiers.AutoSize = true;
            this.checkBoxQuotedIdentifiers.Location = new System.Drawing.Point(251, 1);
            this.checkBoxQuotedIdentifiers.Name = "checkBoxQuotedIdentifiers";
            this.checkBoxQuotedIdentifiers.Size = new System.Drawing.Size(136, 17);
            this.checkBoxQuotedIdentifiers.TabIndex = 1;
            this.checkBoxQuotedIdentifiers.Text = "Uses Quoted Identifiers";
            this.checkBoxQuotedIdentifiers.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(231, 43);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(52, 13);
            this.label9.TabIndex = 118;
            this.label9.Text = "ex:  #,/*,!";
            // 
            // textBoxCommentTokens
            // 
            this.textBoxCommentTokens.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxCommentTokens.Location = new System.Drawing.Point(122, 40);
            this.textBoxCommentTokens.Name = "textBoxCommentTokens";
            this.textBoxCommentTokens.Size = new System.Drawing.Size(103, 20);
            this.textBoxCommentTokens.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(99, 13);
            this.label6.TabIndex = 116;
            this.label6.Text = "Comment Tokens:  ";
            // 
            // checkBoxAddHeaderRow
            // 
            this.checkBoxAddHeaderRow.AutoSize = true;
            this.checkBoxAddHeaderRow.Location = new System.Drawing.Point(122, 0);
            this.checkBoxAddHeaderRow.Name = "checkBoxAddHeaderRow";
            this.checkBoxAddHeaderRow.Size = new System.Drawing.Size(110, 17);
            this.checkBoxAddHeaderRow.TabIndex = 0;
            this.checkBoxAddHeaderRow.Text = "Has a header row";
            this.checkBoxAddHeaderRow.UseVisualStyleBackColor = true;
            // 
            // comboBoxColumnDelimiter
            // 
            this.comboBoxColumnDelimiter.FormattingEnabled = true;
            this.comboBoxColumnDelimiter.Items.AddRange(new object[] {
            " ",
            ",",
            ";",
            "|",
            "\\t"});
            this.comboBoxColumnDelimiter.Location = new System.Drawing.Point(122, 18);
            this.comboBoxColumnDelimiter.Name = "comboBoxColumnDelimiter";
            this.comboBoxColumnDelimiter.Size = new System.Drawing.Size(45, 21);
            this.comboBoxColumnDelimiter.TabIndex = 2;
            this.comboBoxColumnDelimiter.Text = "\\t";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(541, 21);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 13);
            this.label8.TabIndex = 113;
            this.label8.Text = "ex:  5,24,55";
            // 
            // labelColumnDelimiter
            // 
            this.labelColumnDelimiter.AutoSize = true;
            this.labelColumnDelimiter.Location = new System.Drawing.Point(7, 21);
            this.labelColumnDelimiter.Name = "labelColumnDelimiter";
            this.labelColumnDelimiter.Size = new System.Drawing.Size(88, 13);
            this.labelColumnDelimiter.TabIndex = 110;
            this.labelColumnDelimiter.Text = "Column Delimiter:";
            // 
            // textBoxFieldsWidth
            // 
            this.textBoxFieldsWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFieldsWidth.Location = new System.Drawing.Point(275, 18);
            this.textBoxFieldsWidth.Name = "textBoxFieldsWidth";
            this.textBoxFieldsWidth.Size = new System.Drawing.Size(260, 20);
            this.textBoxFieldsWidth.TabIndex = 3;
            this.textBoxFieldsWidth.TextChanged += new System.EventHandler(this.textBoxFieldsWidth_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(173, 21);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(96, 13);
            this.label7.TabIndex = 111;
            this.label7.Text = "Fixed Fields Width:";
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(13, 8);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(32, 13);
            this.labelPath.TabIndex = 120;
            this.labelPath.Text = "Path:";
            // 
            // comboBoxPath
            // 
            this.comboBoxPath.FormattingEnabled = true;
            this.comboBoxPath.Location = new System.Drawing.Point(125, 5);
            this.comboBoxPath.Name = "comboBoxPath";
            this.comboBoxPath.Size = new System.Drawing.Size(287, 21);
            this.comboBoxPath.TabIndex = 0;
            this.comboBoxPath.DropDown += new System.EventHandler(this.comboBoxPath_DropDown);
            // 
            // buttonSelectPath
            // 
            this.buttonSelectPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSelectPath.Location = new System.Drawing.Point(420, 5);
            this.buttonSelectPath.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSelectPath.Name = "buttonSelectPath";
            this.buttonSelectPath.Size = new System.Drawing.Size(26, 21);
            this.buttonSelectPath.TabIndex = 121;
            this.buttonSelectPath.Tag = "READONLY";
            this.buttonSelectPath.Text = "...";
            this.buttonSelectPath.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonSelectPath.UseVisualStyleBackColor = true;
            this.buttonSelectPath.Visible = false;
            this.buttonSelectPath.Click += new System.EventHandler(this.buttonSelectPath_Click);
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // linkLabelViewRaw
            // 
            this.linkLabelViewRaw.AutoSize = true;
            this.linkLabelViewRaw.Enabled = false;
            this.linkLabelViewRaw.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelViewRaw.Location = new System.Drawing.Point(588, 32);
            this.linkLabelViewRaw.Name = "linkLabelViewRaw";
            this.linkLabelViewRaw.Size = new System.Drawing.Size(96, 13);
            this.linkLabelViewRaw.TabIndex = 122;
            this.linkLabelViewRaw.TabStop = true;
            this.linkLabelViewRaw.Text = "view raw content...";
            this.linkLabelViewRaw.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelViewRaw_LinkClicked);
            // 
            // checkBoxArchive
            // 
            this.checkBoxArchive.AutoSize = true;
            this.checkBoxArchive.Enabled = false;
            this.checkBoxArchive.Location = new System.Drawing.Point(125, 93);
            this.checkBoxArchive.Name = "checkBoxArchive";
            this.checkBoxArchive.Size = new System.Drawing.Size(195, 17);
            this.checkBoxArchive.TabIndex = 123;
            this.checkBoxArchive.Text = "Move files to folder post processing:";
            this.checkBoxArchive.UseVisualStyleBackColor = true;
            this.checkBoxArchive.CheckedChanged += new System.EventHandler(this.checkBoxArchive_CheckedChanged);
            // 
            // textBoxArchiveFolder
            // 
            this.textBoxArchiveFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxArchiveFolder.Enabled = false;
            this.textBoxArchiveFolder.Location = new System.Drawing.Point(325, 91);
            this.textBoxArchiveFolder.Name = "textBoxArchiveFolder";
            this.textBoxArchiveFolder.Size = new System.Drawing.Size(188, 20);
            this.textBoxArchiveFolder.TabIndex = 124;
            // 
            // buttonArchiveFolder
            // 
            this.buttonArchiveFolder.Enabled = false;
            this.buttonArchiveFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonArchiveFolder.Location = new System.Drawing.Point(516, 90);
            this.buttonArchiveFolder.Margin = new System.Windows.Forms.Padding(0);
            this.buttonArchiveFolder.Name = "buttonArchiveFolder";
            this.buttonArchiveFolder.Size = new System.Drawing.Size(26, 21);
            this.buttonArchiveFolder.TabIndex = 125;
            this.buttonArchiveFolder.Tag = "READONLY";
            this.buttonArchiveFolder.Text = "...";
            this.buttonArchiveFolder.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonArchiveFolder.UseVisualStyleBackColor = true;
            this.buttonArchiveFolder.Click += new System.EventHandler(this.buttonArchiveFolder_Click);
            // 
            // ucDriveSource
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.buttonArchiveFolder);
            this.Controls.Add(this.textBoxArchiveFolder);
            this.Controls.Add(this.checkBoxArchive);
            this.Controls.Add(this.linkLabelViewRaw);
            this.Controls.Add(this.panelCSVOptions);
            this.Controls.Add(this.buttonSelectPath);
            this.Controls.Add(this.comboBoxPath);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.panelHelpRootPath);
            this.Controls.Add(this.pictureBoxHelpRootPath);
            this.Controls.Add(this.checkBoxSingleFileProcessing);
            this.Controls.Add(this.textBoxDriveReaderRootPath);
            this.Controls.Add(this.checkBoxUseRootPath);
            this.Controls.Add(this.labelDriveFileName);
            this.Controls.Add(this.comboBoxSourceFileFormat);
            this.Controls.Add(this.comboBoxSourceFilePattern);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.textBoxDriveFileColumnName);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.checkBoxDriveFileColumnName);
            this.Controls.Add(this.checkBoxDriveFileSubfolders);
            this.Controls.Add(this.checkBoxDriveFileCompressed);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.checkBoxDriveFileTs);
            this.Controls.Add(this.textBoxSourceFileColumns);
            this.Controls.Add(this.linkLabelPickSourceFileColumns);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.linkLabelPickSchema);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.textBoxSourceFileSchema);
            this.Controls.Add(this.label20);
            this.MinimumSize = new System.Drawing.Size(750, 230);
            this.Name = "ucDriveSource";
            this.Size = new System.Drawing.Size(750, 230);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelpRootPath)).EndInit();
            this.panelHelpRootPath.ResumeLayout(false);
            this.panelHelpRootPath.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCloseCache)).EndInit();
            this.panelCSVOptions.ResumeLayout(false);
            this.panelCSVOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
