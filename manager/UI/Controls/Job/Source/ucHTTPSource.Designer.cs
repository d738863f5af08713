namespace TelroVan.UI.Controls.Job.Source
{
    partial class ucHTTPSource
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
            this.components = new System.ComponentModel.Container();
            this.labelUpsertHeaders = new System.Windows.Forms.Label();
            this.linkLabelUpsertHeaders = new System.Windows.Forms.LinkLabel();
            this.comboBoxUpsertContentType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxUpsertVerb = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.checkBoxTxCol2Table = new System.Windows.Forms.CheckBox();
            this.panelTxCol2Table = new System.Windows.Forms.Panel();
            this.textBoxMessagingContentCol = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.textBoxMessagingSchema = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.linkLabelMessagingBuild = new System.Windows.Forms.LinkLabel();
            this.label29 = new System.Windows.Forms.Label();
            this.textBoxTxColRootPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxPayload = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxPagingStrategy = new System.Windows.Forms.ComboBox();
            this.panelSimpleHttpPaging = new System.Windows.Forms.Panel();
            this.comboBoxPagingSimpleParam = new System.Windows.Forms.ComboBox();
            this.labelPagingLabel = new System.Windows.Forms.Label();
            this.textBoxSimpleHttpPagingURLParam = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxTokenValPath = new System.Windows.Forms.TextBox();
            this.comboBoxHWM = new System.Windows.Forms.ComboBox();
            this.pictureBoxFunction = new System.Windows.Forms.PictureBox();
            this.comboBoxPagingParam = new System.Windows.Forms.ComboBox();
            this.comboBoxHWMParam = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxSourceColumns = new System.Windows.Forms.TextBox();
            this.linkLabelPickSourceFileColumns = new System.Windows.Forms.LinkLabel();
            this.panelTokenStrategy = new System.Windows.Forms.Panel();
            this.labelParamValuePath = new System.Windows.Forms.Label();
            this.labelParamName = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.linkLabelSetupHelp = new System.Windows.Forms.LinkLabel();
            this.textBoxHttpURI = new System.Windows.Forms.TextBox();
            this.pictureBoxServiceIcon = new System.Windows.Forms.PictureBox();
            this.linkLabelBody = new System.Windows.Forms.LinkLabel();
            this.panelHttpDetails = new System.Windows.Forms.Panel();
            this.checkBoxIncludeBytes = new System.Windows.Forms.CheckBox();
            this.panelTxCol2Table.SuspendLayout();
            this.panelSimpleHttpPaging.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunction)).BeginInit();
            this.panelTokenStrategy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServiceIcon)).BeginInit();
            this.panelHttpDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelUpsertHeaders
            // 
            this.labelUpsertHeaders.AutoSize = true;
            this.labelUpsertHeaders.Location = new System.Drawing.Point(132, 32);
            this.labelUpsertHeaders.Name = "labelUpsertHeaders";
            this.labelUpsertHeaders.Size = new System.Drawing.Size(0, 13);
            this.labelUpsertHeaders.TabIndex = 73;
            this.labelUpsertHeaders.Visible = false;
            // 
            // linkLabelUpsertHeaders
            // 
            this.linkLabelUpsertHeaders.AutoSize = true;
            this.linkLabelUpsertHeaders.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelUpsertHeaders.Location = new System.Drawing.Point(504, 36);
            this.linkLabelUpsertHeaders.Name = "linkLabelUpsertHeaders";
            this.linkLabelUpsertHeaders.Size = new System.Drawing.Size(93, 13);
            this.linkLabelUpsertHeaders.TabIndex = 5;
            this.linkLabelUpsertHeaders.TabStop = true;
            this.linkLabelUpsertHeaders.Text = "Custom Headers...";
            this.linkLabelUpsertHeaders.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUpsertHeaders_LinkClicked);
            // 
            // comboBoxUpsertContentType
            // 
            this.comboBoxUpsertContentType.Enabled = false;
            this.comboBoxUpsertContentType.FormattingEnabled = true;
            this.comboBoxUpsertContentType.Items.AddRange(new object[] {
            "application/x-www-form-urlencoded",
            "application/xml",
            "application/json",
            "multipart/form-data",
            "text/csv",
            "text/html",
            "text/plain"});
            this.comboBoxUpsertContentType.Location = new System.Drawing.Point(310, 31);
            this.comboBoxUpsertContentType.MaximumSize = new System.Drawing.Size(276, 0);
            this.comboBoxUpsertContentType.MinimumSize = new System.Drawing.Size(180, 0);
            this.comboBoxUpsertContentType.Name = "comboBoxUpsertContentType";
            this.comboBoxUpsertContentType.Size = new System.Drawing.Size(189, 21);
            this.comboBoxUpsertContentType.TabIndex = 4;
            this.comboBoxUpsertContentType.TextChanged += new System.EventHandler(this.comboBoxUpsertVerb_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(221, 28);
            this.label6.Name = "label6";
            this.label6.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label6.Size = new System.Drawing.Size(79, 23);
            this.label6.TabIndex = 70;
            this.label6.Text = "Content Type:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 5);
            this.label7.Name = "label7";
            this.label7.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label7.Size = new System.Drawing.Size(66, 23);
            this.label7.TabIndex = 68;
            this.label7.Text = "HTTP URI:";
            // 
            // comboBoxUpsertVerb
            // 
            this.comboBoxUpsertVerb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUpsertVerb.FormattingEnabled = true;
            this.comboBoxUpsertVerb.Items.AddRange(new object[] {
            "GET",
            "POST",
            "PUT",
            "PATCH"});
            this.comboBoxUpsertVerb.Location = new System.Drawing.Point(86, 31);
            this.comboBoxUpsertVerb.Name = "comboBoxUpsertVerb";
            this.comboBoxUpsertVerb.Size = new System.Drawing.Size(120, 21);
            this.comboBoxUpsertVerb.TabIndex = 3;
            this.comboBoxUpsertVerb.SelectedIndexChanged += new System.EventHandler(this.comboBoxUpsertVerb_SelectedIndexChanged);
            this.comboBoxUpsertVerb.TextChanged += new System.EventHandler(this.comboBoxUpsertVerb_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 28);
            this.label10.Name = "label10";
            this.label10.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label10.Size = new System.Drawing.Size(69, 23);
            this.label10.TabIndex = 66;
            this.label10.Text = "HTTP Verb:";
            // 
            // checkBoxTxCol2Table
            // 
            this.checkBoxTxCol2Table.AutoSize = true;
            this.checkBoxTxCol2Table.Location = new System.Drawing.Point(86, 106);
            this.checkBoxTxCol2Table.Name = "checkBoxTxCol2Table";
            this.checkBoxTxCol2Table.Size = new System.Drawing.Size(224, 17);
            this.checkBoxTxCol2Table.TabIndex = 9;
            this.checkBoxTxCol2Table.Text = "Apply JSON/XML Column Transformation ";
            this.checkBoxTxCol2Table.UseVisualStyleBackColor = true;
            this.checkBoxTxCol2Table.CheckedChanged += new System.EventHandler(this.checkBoxTxCol2Table_CheckedChanged);
            // 
            // panelTxCol2Table
            // 
            this.panelTxCol2Table.Controls.Add(this.textBoxMessagingContentCol);
            this.panelTxCol2Table.Controls.Add(this.label30);
            this.panelTxCol2Table.Controls.Add(this.label32);
            this.panelTxCol2Table.Controls.Add(this.textBoxMessagingSchema);
            this.panelTxCol2Table.Controls.Add(this.label31);
            this.panelTxCol2Table.Controls.Add(this.linkLabelMessagingBuild);
            this.panelTxCol2Table.Controls.Add(this.label29);
            this.panelTxCol2Table.Controls.Add(this.textBoxTxColRootPath);
            this.panelTxCol2Table.Controls.Add(this.label1);
            this.panelTxCol2Table.Location = new System.Drawing.Point(86, 128);
            this.panelTxCol2Table.Name = "panelTxCol2Table";
            this.panelTxCol2Table.Size = new System.Drawing.Size(459, 49);
            this.panelTxCol2Table.TabIndex = 75;
            this.panelTxCol2Table.Visible = false;
            // 
            // textBoxMessagingContentCol
            // 
            this.textBoxMessagingContentCol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxMessagingContentCol.Location = new System.Drawing.Point(115, 25);
            this.textBoxMessagingContentCol.Name = "textBoxMessagingContentCol";
            this.textBoxMessagingContentCol.Size = new System.Drawing.Size(99, 20);
            this.textBoxMessagingContentCol.TabIndex = 1;
            this.textBoxMessagingContentCol.Text = "_raw";
            this.toolTip1.SetToolTip(this.textBoxMessagingContentCol, "Add a column with the original payload; leave blank to exclude");
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(3, 28);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(106, 13);
            this.label30.TabIndex = 2;
            this.label30.Text = "Add payload column:";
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
            this.label29.Location = new System.Drawing.Point(218, 29);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(232, 13);
            this.label29.TabIndex = 43;
            this.label29.Text = "When provided, adds a column with the payload";
            // 
            // textBoxTxColRootPath
            // 
            this.textBoxTxColRootPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxTxColRootPath.Location = new System.Drawing.Point(115, 3);
            this.textBoxTxColRootPath.Name = "textBoxTxColRootPath";
            this.textBoxTxColRootPath.Size = new System.Drawing.Size(232, 20);
            this.textBoxTxColRootPath.TabIndex = 0;
            this.toolTip1.SetToolTip(this.textBoxTxColRootPath, "The XML or JSON path to use when using payload transformation");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Document root path:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 121);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label2.Size = new System.Drawing.Size(91, 23);
            this.label2.TabIndex = 76;
            this.label2.Text = "Sample Payload:";
            this.label2.Visible = false;
            // 
            // textBoxPayload
            // 
            this.textBoxPayload.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPayload.Enabled = false;
            this.textBoxPayload.Location = new System.Drawing.Point(86, 106);
            this.textBoxPayload.Multiline = true;
            this.textBoxPayload.Name = "textBoxPayload";
            this.textBoxPayload.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxPayload.Size = new System.Drawing.Size(558, 115);
            this.textBoxPayload.TabIndex = 6;
            this.textBoxPayload.Visible = false;
            this.textBoxPayload.WordWrap = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 54);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label3.Size = new System.Drawing.Size(90, 23);
            this.label3.TabIndex = 78;
            this.label3.Text = "Paging Strategy:";
            // 
            // comboBoxPagingStrategy
            // 
            this.comboBoxPagingStrategy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPagingStrategy.FormattingEnabled = true;
            this.comboBoxPagingStrategy.Items.AddRange(new object[] {
            "None",
            "Simple Offset",
            "Simple Paging",
            "Reference Link",
            "Bookmark/Token"});
            this.comboBoxPagingStrategy.Location = new System.Drawing.Point(86, 56);
            this.comboBoxPagingStrategy.Name = "comboBoxPagingStrategy";
            this.comboBoxPagingStrategy.Size = new System.Drawing.Size(120, 21);
            this.comboBoxPagingStrategy.TabIndex = 6;
            this.comboBoxPagingStrategy.SelectedIndexChanged += new System.EventHandler(this.comboBoxPagingStrategy_SelectedIndexChanged);
            // 
            // panelSimpleHttpPaging
            // 
            this.panelSimpleHttpPaging.Controls.Add(this.comboBoxPagingSimpleParam);
            this.panelSimpleHttpPaging.Controls.Add(this.labelPagingLabel);
            this.panelSimpleHttpPaging.Controls.Add(this.textBoxSimpleHttpPagingURLParam);
            this.panelSimpleHttpPaging.Location = new System.Drawing.Point(209, 54);
            this.panelSimpleHttpPaging.Name = "panelSimpleHttpPaging";
            this.panelSimpleHttpPaging.Size = new System.Drawing.Size(430, 25);
            this.panelSimpleHttpPaging.TabIndex = 80;
            // 
            // comboBoxPagingSimpleParam
            // 
            this.comboBoxPagingSimpleParam.BackColor = System.Drawing.Color.Gainsboro;
            this.comboBoxPagingSimpleParam.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxPagingSimpleParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxPagingSimpleParam.FormattingEnabled = true;
            this.comboBoxPagingSimpleParam.Location = new System.Drawing.Point(100, 2);
            this.comboBoxPagingSimpleParam.Name = "comboBoxPagingSimpleParam";
            this.comboBoxPagingSimpleParam.Size = new System.Drawing.Size(120, 23);
            this.comboBoxPagingSimpleParam.TabIndex = 94;
            this.toolTip1.SetToolTip(this.comboBoxPagingSimpleParam, "The name of the URL Parameter to use to get the next page of records. Leave blank to use in the request body only.");
            this.comboBoxPagingSimpleParam.Visible = false;
            // 
            // labelPagingLabel
            // 
            this.labelPagingLabel.AutoSize = true;
            this.labelPagingLabel.Location = new System.Drawing.Point(3, 6);
            this.labelPagingLabel.Name = "labelPagingLabel";
            this.labelPagingLabel.Size = new System.Drawing.Size(96, 13);
            this.labelPagingLabel.TabIndex = 71;
            this.labelPagingLabel.Text = "URL Param Name:";
            // 
            // textBoxSimpleHttpPagingURLParam
            // 
            this.textBoxSimpleHttpPagingURLParam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSimpleHttpPagingURLParam.Location = new System.Drawing.Point(101, 3);
            this.textBoxSimpleHttpPagingURLParam.Name = "textBoxSimpleHttpPagingURLParam";
            this.textBoxSimpleHttpPagingURLParam.Size = new System.Drawing.Size(325, 20);
            this.textBoxSimpleHttpPagingURLParam.TabIndex = 0;
            this.toolTip1.SetToolTip(this.textBoxSimpleHttpPagingURLParam, "The name of the URL Parameter to use to get the next page of records. Leave blank to use in the request body or when using a complex query parameter.");
            // 
            // textBoxTokenValPath
            // 
            this.textBoxTokenValPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxTokenValPath.Location = new System.Drawing.Point(296, 3);
            this.textBoxTokenValPath.Name = "textBoxTokenValPath";
            this.textBoxTokenValPath.Size = new System.Drawing.Size(126, 20);
            this.textBoxTokenValPath.TabIndex = 1;
            this.toolTip1.SetToolTip(this.textBoxTokenValPath, "The absolute JSON/XML Path in the response payload that identifies the value to use");
            // 
            // comboBoxHWM
            // 
            this.comboBoxHWM.FormattingEnabled = true;
            this.comboBoxHWM.Location = new System.Drawing.Point(86, 80);
            this.comboBoxHWM.Name = "comboBoxHWM";
            this.comboBoxHWM.Size = new System.Drawing.Size(120, 21);
            this.comboBoxHWM.TabIndex = 7;
            this.toolTip1.SetToolTip(this.comboBoxHWM, "Select or enter the field name that carries the high water mark.");
            // 
            // pictureBoxFunction
            // 
            this.pictureBoxFunction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxFunction.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.pictureBoxFunction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFunction.Image = global::TelroVan.Properties.Resources.ScalarFunction_16x;
            this.pictureBoxFunction.Location = new System.Drawing.Point(596, 9);
            this.pictureBoxFunction.Name = "pictureBoxFunction";
            this.pictureBoxFunction.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxFunction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFunction.TabIndex = 90;
            this.pictureBoxFunction.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxFunction, "Alravio Functions...");
            this.pictureBoxFunction.Click += new System.EventHandler(this.pictureBoxFunction_Click);
            // 
            // comboBoxPagingParam
            // 
            this.comboBoxPagingParam.BackColor = System.Drawing.Color.Gainsboro;
            this.comboBoxPagingParam.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxPagingParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxPagingParam.FormattingEnabled = true;
            this.comboBoxPagingParam.Location = new System.Drawing.Point(100, 3);
            this.comboBoxPagingParam.Name = "comboBoxPagingParam";
            this.comboBoxPagingParam.Size = new System.Drawing.Size(120, 23);
            this.comboBoxPagingParam.TabIndex = 94;
            this.toolTip1.SetToolTip(this.comboBoxPagingParam, "The name of the URL Parameter to use to get the next page of records. Leave blank to use in the request body only.");
            // 
            // comboBoxHWMParam
            // 
            this.comboBoxHWMParam.BackColor = System.Drawing.Color.Gainsboro;
            this.comboBoxHWMParam.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxHWMParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxHWMParam.FormattingEnabled = true;
            this.comboBoxHWMParam.Location = new System.Drawing.Point(310, 81);
            this.comboBoxHWMParam.Name = "comboBoxHWMParam";
            this.comboBoxHWMParam.Size = new System.Drawing.Size(120, 23);
            this.comboBoxHWMParam.TabIndex = 93;
            this.toolTip1.SetToolTip(this.comboBoxHWMParam, "The name of the URL Parameter to use to set the high watermark value. Leave blank to use in the request body only.");
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 145);
            this.label5.Name = "label5";
            this.label5.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label5.Size = new System.Drawing.Size(55, 23);
            this.label5.TabIndex = 81;
            this.label5.Text = "Columns:";
            this.label5.Visible = false;
            // 
            // textBoxSourceColumns
            // 
            this.textBoxSourceColumns.Location = new System.Drawing.Point(-3, 162);
            this.textBoxSourceColumns.Name = "textBoxSourceColumns";
            this.textBoxSourceColumns.Size = new System.Drawing.Size(20, 20);
            this.textBoxSourceColumns.TabIndex = 5;
            this.textBoxSourceColumns.Visible = false;
            // 
            // linkLabelPickSourceFileColumns
            // 
            this.linkLabelPickSourceFileColumns.AutoSize = true;
            this.linkLabelPickSourceFileColumns.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPickSourceFileColumns.Location = new System.Drawing.Point(3, 211);
            this.linkLabelPickSourceFileColumns.Name = "linkLabelPickSourceFileColumns";
            this.linkLabelPickSourceFileColumns.Size = new System.Drawing.Size(34, 13);
            this.linkLabelPickSourceFileColumns.TabIndex = 6;
            this.linkLabelPickSourceFileColumns.TabStop = true;
            this.linkLabelPickSourceFileColumns.Text = "pick...";
            this.linkLabelPickSourceFileColumns.Visible = false;
            this.linkLabelPickSourceFileColumns.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPickSourceFileColumns_LinkClicked);
            // 
            // panelTokenStrategy
            // 
            this.panelTokenStrategy.Controls.Add(this.comboBoxPagingParam);
            this.panelTokenStrategy.Controls.Add(this.textBoxTokenValPath);
            this.panelTokenStrategy.Controls.Add(this.labelParamValuePath);
            this.panelTokenStrategy.Controls.Add(this.labelParamName);
            this.panelTokenStrategy.Location = new System.Drawing.Point(209, 54);
            this.panelTokenStrategy.Name = "panelTokenStrategy";
            this.panelTokenStrategy.Size = new System.Drawing.Size(430, 25);
            this.panelTokenStrategy.TabIndex = 84;
            // 
            // labelParamValuePath
            // 
            this.labelParamValuePath.AutoSize = true;
            this.labelParamValuePath.Location = new System.Drawing.Point(228, 6);
            this.labelParamValuePath.Name = "labelParamValuePath";
            this.labelParamValuePath.Size = new System.Drawing.Size(62, 13);
            this.labelParamValuePath.TabIndex = 72;
            this.labelParamValuePath.Text = "Value Path:";
            // 
            // labelParamName
            // 
            this.labelParamName.AutoSize = true;
            this.labelParamName.Location = new System.Drawing.Point(3, 6);
            this.labelParamName.Name = "labelParamName";
            this.labelParamName.Size = new System.Drawing.Size(96, 13);
            this.labelParamName.TabIndex = 71;
            this.labelParamName.Text = "URL Param Name:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 80);
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label4.Size = new System.Drawing.Size(92, 23);
            this.label4.TabIndex = 85;
            this.label4.Text = "High Watermark:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(212, 84);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(96, 13);
            this.label8.TabIndex = 87;
            this.label8.Text = "URL Param Name:";
            // 
            // linkLabelSetupHelp
            // 
            this.linkLabelSetupHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelSetupHelp.AutoSize = true;
            this.linkLabelSetupHelp.Location = new System.Drawing.Point(616, 28);
            this.linkLabelSetupHelp.Name = "linkLabelSetupHelp";
            this.linkLabelSetupHelp.Size = new System.Drawing.Size(38, 13);
            this.linkLabelSetupHelp.TabIndex = 1;
            this.linkLabelSetupHelp.TabStop = true;
            this.linkLabelSetupHelp.Text = "Help...";
            this.linkLabelSetupHelp.Visible = false;
            this.linkLabelSetupHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSetupHelp_LinkClicked);
            // 
            // textBoxHttpURI
            // 
            this.textBoxHttpURI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxHttpURI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxHttpURI.Location = new System.Drawing.Point(86, 8);
            this.textBoxHttpURI.Name = "textBoxHttpURI";
            this.textBoxHttpURI.Size = new System.Drawing.Size(504, 20);
            this.textBoxHttpURI.TabIndex = 2;
            this.textBoxHttpURI.TextChanged += new System.EventHandler(this.comboBoxUpsertVerb_TextChanged);
            // 
            // pictureBoxServiceIcon
            // 
            this.pictureBoxServiceIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxServiceIcon.Location = new System.Drawing.Point(622, 6);
            this.pictureBoxServiceIcon.Name = "pictureBoxServiceIcon";
            this.pictureBoxServiceIcon.Size = new System.Drawing.Size(22, 21);
            this.pictureBoxServiceIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxServiceIcon.TabIndex = 89;
            this.pictureBoxServiceIcon.TabStop = false;
            this.pictureBoxServiceIcon.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.pictureBoxServiceIcon_LoadCompleted);
            // 
            // linkLabelBody
            // 
            this.linkLabelBody.AutoSize = true;
            this.linkLabelBody.Enabled = false;
            this.linkLabelBody.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelBody.Location = new System.Drawing.Point(606, 36);
            this.linkLabelBody.Name = "linkLabelBody";
            this.linkLabelBody.Size = new System.Drawing.Size(54, 13);
            this.linkLabelBody.TabIndex = 91;
            this.linkLabelBody.TabStop = true;
            this.linkLabelBody.Text = "Payload...";
            this.linkLabelBody.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBody_LinkClicked);
            // 
            // panelHttpDetails
            // 
            this.panelHttpDetails.Controls.Add(this.checkBoxIncludeBytes);
            this.panelHttpDetails.Controls.Add(this.comboBoxHWMParam);
            this.panelHttpDetails.Controls.Add(this.comboBoxPagingStrategy);
            this.panelHttpDetails.Controls.Add(this.label7);
            this.panelHttpDetails.Controls.Add(this.linkLabelSetupHelp);
            this.panelHttpDetails.Controls.Add(this.linkLabelBody);
            this.panelHttpDetails.Controls.Add(this.pictureBoxFunction);
            this.panelHttpDetails.Controls.Add(this.pictureBoxServiceIcon);
            this.panelHttpDetails.Controls.Add(this.label10);
            this.panelHttpDetails.Controls.Add(this.textBoxHttpURI);
            this.panelHttpDetails.Controls.Add(this.comboBoxUpsertVerb);
            this.panelHttpDetails.Controls.Add(this.checkBoxTxCol2Table);
            this.panelHttpDetails.Controls.Add(this.label6);
            this.panelHttpDetails.Controls.Add(this.comboBoxUpsertContentType);
            this.panelHttpDetails.Controls.Add(this.linkLabelUpsertHeaders);
            this.panelHttpDetails.Controls.Add(this.label8);
            this.panelHttpDetails.Controls.Add(this.labelUpsertHeaders);
            this.panelHttpDetails.Controls.Add(this.comboBoxHWM);
            this.panelHttpDetails.Controls.Add(this.label2);
            this.panelHttpDetails.Controls.Add(this.label4);
            this.panelHttpDetails.Controls.Add(this.label3);
            this.panelHttpDetails.Controls.Add(this.textBoxSourceColumns);
            this.panelHttpDetails.Controls.Add(this.panelTxCol2Table);
            this.panelHttpDetails.Controls.Add(this.label5);
            this.panelHttpDetails.Controls.Add(this.textBoxPayload);
            this.panelHttpDetails.Controls.Add(this.panelSimpleHttpPaging);
            this.panelHttpDetails.Controls.Add(this.panelTokenStrategy);
            this.panelHttpDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHttpDetails.Location = new System.Drawing.Point(0, 0);
            this.panelHttpDetails.Margin = new System.Windows.Forms.Padding(2);
            this.panelHttpDetails.Name = "panelHttpDetails";
            this.panelHttpDetails.Size = new System.Drawing.Size(656, 224);
            this.panelHttpDetails.TabIndex = 93;
            // 
            // checkBoxIncludeBytes
            // 
            this.checkBoxIncludeBytes.AutoSize = true;
            this.checkBoxIncludeBytes.Location = new System.Drawing.Point(342, 106);
            this.checkBoxIncludeBytes.Name = "checkBoxIncludeBytes";
            this.checkBoxIncludeBytes.Size = new System.Drawing.Size(142, 17);
            this.checkBoxIncludeBytes.TabIndex = 94;
            this.checkBoxIncludeBytes.Text = "Return Byte Array output";
            this.checkBoxIncludeBytes.UseVisualStyleBackColor = true;
            // 
            // ucHTTPSource
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panelHttpDetails);
            this.Controls.Add(this.linkLabelPickSourceFileColumns);
            this.MinimumSize = new System.Drawing.Size(656, 210);
            this.Name = "ucHTTPSource";
            this.Size = new System.Drawing.Size(656, 224);
            this.panelTxCol2Table.ResumeLayout(false);
            this.panelTxCol2Table.PerformLayout();
            this.panelSimpleHttpPaging.ResumeLayout(false);
            this.panelSimpleHttpPaging.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunction)).EndInit();
            this.panelTokenStrategy.ResumeLayout(false);
            this.panelTokenStrategy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServiceIcon)).EndInit();
            this.panelHttpDetails.ResumeLayout(false);
            this.panelHttpDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Label labelUpsertHeaders;
        private System.Windows.Forms.LinkLabel linkLabelUpsertHeaders;
        internal System.Windows.Forms.ComboBox comboBoxUpsertContentType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        internal System.Windows.Forms.ComboBox comboBoxUpsertVerb;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox checkBoxTxCol2Table;
        private System.Windows.Forms.Panel panelTxCol2Table;
        private System.Windows.Forms.TextBox textBoxMessagingContentCol;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox textBoxMessagingSchema;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.LinkLabel linkLabelMessagingBuild;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox textBoxTxColRootPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxPayload;
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.ComboBox comboBoxPagingStrategy;
        private System.Windows.Forms.Panel panelSimpleHttpPaging;
        private System.Windows.Forms.Label labelPagingLabel;
        private System.Windows.Forms.TextBox textBoxSimpleHttpPagingURLParam;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxSourceColumns;
        private System.Windows.Forms.LinkLabel linkLabelPickSourceFileColumns;
        private System.Windows.Forms.Panel panelTokenStrategy;
        private System.Windows.Forms.Label labelParamName;
        private System.Windows.Forms.Label labelParamValuePath;
        private System.Windows.Forms.TextBox textBoxTokenValPath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxHWM;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.LinkLabel linkLabelSetupHelp;
        private System.Windows.Forms.TextBox textBoxHttpURI;
        private System.Windows.Forms.PictureBox pictureBoxServiceIcon;
        private System.Windows.Forms.PictureBox pictureBoxFunction;
        private System.Windows.Forms.LinkLabel linkLabelBody;
        private System.Windows.Forms.Panel panelHttpDetails;
        private System.Windows.Forms.ComboBox comboBoxHWMParam;
        private System.Windows.Forms.ComboBox comboBoxPagingParam;
        private System.Windows.Forms.ComboBox comboBoxPagingSimpleParam;
        private System.Windows.Forms.CheckBox checkBoxIncludeBytes;
    }
}
