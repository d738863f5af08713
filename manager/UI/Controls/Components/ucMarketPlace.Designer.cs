namespace TelroVan.UI.Controls.Components
{
    public partial class ucMarketPlace
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMarketPlace));
            panelComponents = new System.Windows.Forms.Panel();
            splitContainer = new System.Windows.Forms.SplitContainer();
            panelTopBar = new System.Windows.Forms.Panel();
            panelAPIMenu = new System.Windows.Forms.Panel();
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
            toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            checkBoxIncludePreview = new System.Windows.Forms.CheckBox();
            textBoxSearch = new System.Windows.Forms.TextBox();
            buttonRefresh = new System.Windows.Forms.Button();
            panelComponentInfo = new System.Windows.Forms.Panel();
            panelHelpCache = new System.Windows.Forms.Panel();
            panel3 = new System.Windows.Forms.Panel();
            pictureBoxCloseCache = new System.Windows.Forms.PictureBox();
            label7 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            panelLoading = new System.Windows.Forms.Panel();
            labelLoading = new System.Windows.Forms.Label();
            panelSourceURI = new System.Windows.Forms.Panel();
            pictureBoxExpand = new System.Windows.Forms.PictureBox();
            comboBoxGetRequest = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            panelOptions = new System.Windows.Forms.Panel();
            pictureBoxHelpCache = new System.Windows.Forms.PictureBox();
            comboBoxRootPath = new System.Windows.Forms.ComboBox();
            textBoxMessagingContentCol = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            textBoxHttpURI = new System.Windows.Forms.TextBox();
            comboBoxUpsertVerb = new System.Windows.Forms.ComboBox();
            panelQuickSetup = new System.Windows.Forms.Panel();
            splitContainerSettings = new System.Windows.Forms.SplitContainer();
            tabControlRequest = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            labelNoParameters = new System.Windows.Forms.Label();
            panelParameters = new System.Windows.Forms.Panel();
            tabPage2 = new System.Windows.Forms.TabPage();
            panelRequestBody = new System.Windows.Forms.Panel();
            label3 = new System.Windows.Forms.Label();
            comboBoxUpsertContentType = new System.Windows.Forms.ComboBox();
            tabControlPayload = new System.Windows.Forms.TabControl();
            tabPage6 = new System.Windows.Forms.TabPage();
            richTextBoxPayload = new System.Windows.Forms.RichTextBox();
            tabPage7 = new System.Windows.Forms.TabPage();
            richTextBoxPayloadDocumentation = new System.Windows.Forms.RichTextBox();
            tabPage3 = new System.Windows.Forms.TabPage();
            listViewHeaders = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            toolStrip2 = new System.Windows.Forms.ToolStrip();
            toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            panelConnectionName = new System.Windows.Forms.Panel();
            linkLabelAdd = new System.Windows.Forms.LinkLabel();
            textBoxValue = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            textBoxKeyName = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            panelResult = new System.Windows.Forms.Panel();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage4 = new System.Windows.Forms.TabPage();
            dataGridViewResult = new System.Windows.Forms.DataGridView();
            tabPage5 = new System.Windows.Forms.TabPage();
            richTextBoxRawResponse = new System.Windows.Forms.RichTextBox();
            panelConnection = new System.Windows.Forms.Panel();
            checkBoxIncludeBytes = new System.Windows.Forms.CheckBox();
            buttonRefreshData = new System.Windows.Forms.Button();
            panelConnectionList = new System.Windows.Forms.Panel();
            labelConnection = new System.Windows.Forms.Label();
            textBoxDesc = new System.Windows.Forms.TextBox();
            labelComponentName = new System.Windows.Forms.Label();
            panelUpgradeReq = new System.Windows.Forms.Panel();
            labelUpgradeReq = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            imageList = new System.Windows.Forms.ImageList(components);
            openFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            panelTopBar.SuspendLayout();
            panelAPIMenu.SuspendLayout();
            toolStrip1.SuspendLayout();
            panelComponentInfo.SuspendLayout();
            panelHelpCache.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxCloseCache).BeginInit();
            panelLoading.SuspendLayout();
            panelSourceURI.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxExpand).BeginInit();
            panelOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxHelpCache).BeginInit();
            panelQuickSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerSettings).BeginInit();
            splitContainerSettings.Panel1.SuspendLayout();
            splitContainerSettings.Panel2.SuspendLayout();
            splitContainerSettings.SuspendLayout();
            tabControlRequest.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            panelRequestBody.SuspendLayout();
            tabControlPayload.SuspendLayout();
            tabPage6.SuspendLayout();
            tabPage7.SuspendLayout();
            tabPage3.SuspendLayout();
            toolStrip2.SuspendLayout();
            panelConnectionName.SuspendLayout();
            panelResult.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridViewResult).BeginInit();
            tabPage5.SuspendLayout();
            panelConnection.SuspendLayout();
            panelUpgradeReq.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // panelComponents
            // 
            panelComponents.AutoScroll = true;
            panelComponents.BackColor = System.Drawing.Color.White;
            panelComponents.Dock = System.Windows.Forms.DockStyle.Fill;
            panelComponents.Location = new System.Drawing.Point(1, 62);
            panelComponents.Margin = new System.Windows.Forms.Padding(0);
            panelComponents.Name = "panelComponents";
            panelComponents.Size = new System.Drawing.Size(427, 575);
            panelComponents.TabIndex = 0;
            // 
            // splitContainer
            // 
            splitContainer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            splitContainer.BackColor = System.Drawing.Color.Black;
            splitContainer.Location = new System.Drawing.Point(23, 16);
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.AutoScroll = true;
            splitContainer.Panel1.Controls.Add(panelComponents);
            splitContainer.Panel1.Controls.Add(panelTopBar);
            splitContainer.Panel1.Padding = new System.Windows.Forms.Padding(1);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(panelComponentInfo);
            splitContainer.Panel2.Padding = new System.Windows.Forms.Padding(1);
            splitContainer.Size = new System.Drawing.Size(1107, 638);
            splitContainer.SplitterDistance = 429;
            splitContainer.TabIndex = 1;
            // 
            // panelTopBar
            // 
            panelTopBar.BackColor = System.Drawing.Color.White;
            panelTopBar.Controls.Add(panelAPIMenu);
            panelTopBar.Controls.Add(checkBoxIncludePreview);
            panelTopBar.Controls.Add(textBoxSearch);
            panelTopBar.Controls.Add(buttonRefresh);
            panelTopBar.Dock = System.Windows.Forms.DockStyle.Top;
            panelTopBar.Location = new System.Drawing.Point(1, 1);
            panelTopBar.Name = "panelTopBar";
            panelTopBar.Size = new System.Drawing.Size(427, 61);
            panelTopBar.TabIndex = 1;
            // 
            // panelAPIMenu
            // 
            panelAPIMenu.Controls.Add(toolStrip1);
            panelAPIMenu.Location = new System.Drawing.Point(7, 32);
            panelAPIMenu.Name = "panelAPIMenu";
            panelAPIMenu.Size = new System.Drawing.Size(374, 26);
            panelAPIMenu.TabIndex = 12;
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripButton1, toolStripButtonPaste, toolStripButton2, toolStripSeparator1, toolStripButton3 });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(374, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            toolStripButton1.Image = DZOpenAPIControls.Properties.Resources.ImportFile_16x;
            toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new System.Drawing.Size(72, 22);
            toolStripButton1.Text = "Import...";
            toolStripButton1.Click += toolStripButton1_Click;
            // 
            // toolStripButtonPaste
            // 
            toolStripButtonPaste.Image = DZOpenAPIControls.Properties.Resources.ASX_Paste_blue_16x;
            toolStripButtonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonPaste.Name = "toolStripButtonPaste";
            toolStripButtonPaste.Size = new System.Drawing.Size(64, 22);
            toolStripButtonPaste.Text = "Paste...";
            toolStripButtonPaste.Click += toolStripButtonPaste_Click;
            // 
            // toolStripButton2
            // 
            toolStripButton2.Image = DZOpenAPIControls.Properties.Resources.Save_16x;
            toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton2.Name = "toolStripButton2";
            toolStripButton2.Size = new System.Drawing.Size(51, 22);
            toolStripButton2.Text = "Save";
            toolStripButton2.Visible = false;
            toolStripButton2.Click += toolStripButton2_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton3
            // 
            toolStripButton3.Image = DZOpenAPIControls.Properties.Resources.RemoveGuide_16x;
            toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton3.Name = "toolStripButton3";
            toolStripButton3.Size = new System.Drawing.Size(55, 22);
            toolStripButton3.Text = "Reset";
            toolStripButton3.Click += toolStripButton3_Click;
            // 
            // checkBoxIncludePreview
            // 
            checkBoxIncludePreview.AutoSize = true;
            checkBoxIncludePreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            checkBoxIncludePreview.Location = new System.Drawing.Point(254, 6);
            checkBoxIncludePreview.Name = "checkBoxIncludePreview";
            checkBoxIncludePreview.Size = new System.Drawing.Size(127, 17);
            checkBoxIncludePreview.TabIndex = 6;
            checkBoxIncludePreview.Text = "include Preview items";
            checkBoxIncludePreview.UseVisualStyleBackColor = true;
            checkBoxIncludePreview.CheckedChanged += checkBoxIncludePreview_CheckedChanged;
            // 
            // textBoxSearch
            // 
            textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxSearch.Location = new System.Drawing.Point(7, 4);
            textBoxSearch.Name = "textBoxSearch";
            textBoxSearch.Size = new System.Drawing.Size(207, 20);
            textBoxSearch.TabIndex = 4;
            textBoxSearch.TextChanged += textBoxSearch_TextChanged;
            // 
            // buttonRefresh
            // 
            buttonRefresh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            buttonRefresh.Image = DZOpenAPIControls.Properties.Resources.Refresh_16x;
            buttonRefresh.Location = new System.Drawing.Point(220, 3);
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Size = new System.Drawing.Size(24, 24);
            buttonRefresh.TabIndex = 5;
            buttonRefresh.UseVisualStyleBackColor = true;
            buttonRefresh.Click += buttonRefresh_Click;
            // 
            // panelComponentInfo
            // 
            panelComponentInfo.BackColor = System.Drawing.Color.White;
            panelComponentInfo.Controls.Add(panelHelpCache);
            panelComponentInfo.Controls.Add(panelLoading);
            panelComponentInfo.Controls.Add(panelSourceURI);
            panelComponentInfo.Controls.Add(panelOptions);
            panelComponentInfo.Controls.Add(panelQuickSetup);
            panelComponentInfo.Controls.Add(textBoxDesc);
            panelComponentInfo.Controls.Add(labelComponentName);
            panelComponentInfo.Controls.Add(panelUpgradeReq);
            panelComponentInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            panelComponentInfo.Location = new System.Drawing.Point(1, 1);
            panelComponentInfo.MinimumSize = new System.Drawing.Size(250, 350);
            panelComponentInfo.Name = "panelComponentInfo";
            panelComponentInfo.Size = new System.Drawing.Size(672, 636);
            panelComponentInfo.TabIndex = 1;
            // 
            // panelHelpCache
            // 
            panelHelpCache.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelHelpCache.Controls.Add(panel3);
            panelHelpCache.Controls.Add(label8);
            panelHelpCache.Location = new System.Drawing.Point(314, 166);
            panelHelpCache.Name = "panelHelpCache";
            panelHelpCache.Size = new System.Drawing.Size(85, 19);
            panelHelpCache.TabIndex = 108;
            panelHelpCache.Tag = "390x112";
            panelHelpCache.Visible = false;
            // 
            // panel3
            // 
            panel3.Controls.Add(pictureBoxCloseCache);
            panel3.Controls.Add(label7);
            panel3.Dock = System.Windows.Forms.DockStyle.Top;
            panel3.Location = new System.Drawing.Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(83, 16);
            panel3.TabIndex = 95;
            // 
            // pictureBoxCloseCache
            // 
            pictureBoxCloseCache.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pictureBoxCloseCache.Location = new System.Drawing.Point(66, 2);
            pictureBoxCloseCache.Name = "pictureBoxCloseCache";
            pictureBoxCloseCache.Size = new System.Drawing.Size(14, 14);
            pictureBoxCloseCache.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBoxCloseCache.TabIndex = 94;
            pictureBoxCloseCache.TabStop = false;
            pictureBoxCloseCache.Tag = "panelHelpCache";
            pictureBoxCloseCache.Visible = false;
            // 
            // label7
            // 
            label7.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            label7.Dock = System.Windows.Forms.DockStyle.Fill;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label7.Location = new System.Drawing.Point(0, 0);
            label7.Margin = new System.Windows.Forms.Padding(0);
            label7.Name = "label7";
            label7.Padding = new System.Windows.Forms.Padding(1);
            label7.Size = new System.Drawing.Size(83, 16);
            label7.TabIndex = 92;
            label7.Text = "Root Path";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label8.Location = new System.Drawing.Point(3, 15);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(316, 52);
            label8.TabIndex = 92;
            label8.Text = resources.GetString("label8.Text");
            // 
            // panelLoading
            // 
            panelLoading.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            panelLoading.Controls.Add(labelLoading);
            panelLoading.Location = new System.Drawing.Point(529, 0);
            panelLoading.Name = "panelLoading";
            panelLoading.Size = new System.Drawing.Size(143, 26);
            panelLoading.TabIndex = 7;
            // 
            // labelLoading
            // 
            labelLoading.AutoSize = true;
            labelLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelLoading.ForeColor = System.Drawing.Color.RoyalBlue;
            labelLoading.Location = new System.Drawing.Point(80, 7);
            labelLoading.Name = "labelLoading";
            labelLoading.Size = new System.Drawing.Size(60, 13);
            labelLoading.TabIndex = 0;
            labelLoading.Text = "loading...";
            // 
            // panelSourceURI
            // 
            panelSourceURI.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelSourceURI.Controls.Add(pictureBoxExpand);
            panelSourceURI.Controls.Add(comboBoxGetRequest);
            panelSourceURI.Controls.Add(label1);
            panelSourceURI.Enabled = false;
            panelSourceURI.Location = new System.Drawing.Point(11, 104);
            panelSourceURI.Name = "panelSourceURI";
            panelSourceURI.Size = new System.Drawing.Size(655, 28);
            panelSourceURI.TabIndex = 8;
            // 
            // pictureBoxExpand
            // 
            pictureBoxExpand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pictureBoxExpand.Image = DZOpenAPIControls.Properties.Resources.Collapse_16x;
            pictureBoxExpand.Location = new System.Drawing.Point(626, 5);
            pictureBoxExpand.Name = "pictureBoxExpand";
            pictureBoxExpand.Size = new System.Drawing.Size(18, 18);
            pictureBoxExpand.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            pictureBoxExpand.TabIndex = 12;
            pictureBoxExpand.TabStop = false;
            pictureBoxExpand.Click += pictureBoxExpand_Click;
            // 
            // comboBoxGetRequest
            // 
            comboBoxGetRequest.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            comboBoxGetRequest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxGetRequest.Enabled = false;
            comboBoxGetRequest.FlatStyle = System.Windows.Forms.FlatStyle.System;
            comboBoxGetRequest.FormattingEnabled = true;
            comboBoxGetRequest.Location = new System.Drawing.Point(108, 1);
            comboBoxGetRequest.Name = "comboBoxGetRequest";
            comboBoxGetRequest.Size = new System.Drawing.Size(512, 21);
            comboBoxGetRequest.TabIndex = 2;
            comboBoxGetRequest.SelectedIndexChanged += comboBoxGetRequest_SelectedIndexChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(4, 7);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(50, 13);
            label1.TabIndex = 1;
            label1.Text = "Request:";
            // 
            // panelOptions
            // 
            panelOptions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelOptions.BackColor = System.Drawing.Color.White;
            panelOptions.Controls.Add(pictureBoxHelpCache);
            panelOptions.Controls.Add(comboBoxRootPath);
            panelOptions.Controls.Add(textBoxMessagingContentCol);
            panelOptions.Controls.Add(label2);
            panelOptions.Controls.Add(textBoxHttpURI);
            panelOptions.Controls.Add(comboBoxUpsertVerb);
            panelOptions.Enabled = false;
            panelOptions.Location = new System.Drawing.Point(11, 135);
            panelOptions.Name = "panelOptions";
            panelOptions.Size = new System.Drawing.Size(654, 59);
            panelOptions.TabIndex = 5;
            // 
            // pictureBoxHelpCache
            // 
            pictureBoxHelpCache.Image = DZOpenAPIControls.Properties.Resources.Question_16x;
            pictureBoxHelpCache.Location = new System.Drawing.Point(280, 32);
            pictureBoxHelpCache.Name = "pictureBoxHelpCache";
            pictureBoxHelpCache.Size = new System.Drawing.Size(17, 17);
            pictureBoxHelpCache.TabIndex = 107;
            pictureBoxHelpCache.TabStop = false;
            pictureBoxHelpCache.Tag = "panelHelpCache";
            pictureBoxHelpCache.MouseEnter += pictureBoxHelpCache_MouseEnter;
            pictureBoxHelpCache.MouseLeave += pictureBoxHelpCache_MouseLeave;
            // 
            // comboBoxRootPath
            // 
            comboBoxRootPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            comboBoxRootPath.FormattingEnabled = true;
            comboBoxRootPath.Location = new System.Drawing.Point(104, 30);
            comboBoxRootPath.Name = "comboBoxRootPath";
            comboBoxRootPath.Size = new System.Drawing.Size(170, 20);
            comboBoxRootPath.TabIndex = 11;
            comboBoxRootPath.SelectedIndexChanged += comboBoxRootPath_SelectedIndexChanged;
            comboBoxRootPath.TextChanged += comboBoxRootPath_TextChanged;
            comboBoxRootPath.KeyPress += comboBoxRootPath_KeyPress;
            // 
            // textBoxMessagingContentCol
            // 
            textBoxMessagingContentCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            textBoxMessagingContentCol.Location = new System.Drawing.Point(546, 28);
            textBoxMessagingContentCol.Margin = new System.Windows.Forms.Padding(4);
            textBoxMessagingContentCol.Name = "textBoxMessagingContentCol";
            textBoxMessagingContentCol.Size = new System.Drawing.Size(72, 18);
            textBoxMessagingContentCol.TabIndex = 8;
            textBoxMessagingContentCol.Text = "_raw";
            textBoxMessagingContentCol.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label2.Location = new System.Drawing.Point(17, 33);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(57, 13);
            label2.TabIndex = 7;
            label2.Text = "Root Path:";
            // 
            // textBoxHttpURI
            // 
            textBoxHttpURI.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textBoxHttpURI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxHttpURI.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            textBoxHttpURI.Location = new System.Drawing.Point(104, 7);
            textBoxHttpURI.Margin = new System.Windows.Forms.Padding(4);
            textBoxHttpURI.Name = "textBoxHttpURI";
            textBoxHttpURI.Size = new System.Drawing.Size(516, 18);
            textBoxHttpURI.TabIndex = 5;
            // 
            // comboBoxUpsertVerb
            // 
            comboBoxUpsertVerb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxUpsertVerb.Enabled = false;
            comboBoxUpsertVerb.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            comboBoxUpsertVerb.FormattingEnabled = true;
            comboBoxUpsertVerb.Items.AddRange(new object[] { "GET", "POST", "PUT", "PATCH", "DELETE" });
            comboBoxUpsertVerb.Location = new System.Drawing.Point(16, 6);
            comboBoxUpsertVerb.Margin = new System.Windows.Forms.Padding(4);
            comboBoxUpsertVerb.Name = "comboBoxUpsertVerb";
            comboBoxUpsertVerb.Size = new System.Drawing.Size(65, 20);
            comboBoxUpsertVerb.TabIndex = 4;
            comboBoxUpsertVerb.SelectedIndexChanged += comboBoxUpsertVerb_SelectedIndexChanged;
            // 
            // panelQuickSetup
            // 
            panelQuickSetup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelQuickSetup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelQuickSetup.Controls.Add(splitContainerSettings);
            panelQuickSetup.Location = new System.Drawing.Point(14, 200);
            panelQuickSetup.Name = "panelQuickSetup";
            panelQuickSetup.Size = new System.Drawing.Size(652, 426);
            panelQuickSetup.TabIndex = 6;
            // 
            // splitContainerSettings
            // 
            splitContainerSettings.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            splitContainerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainerSettings.Location = new System.Drawing.Point(0, 0);
            splitContainerSettings.Name = "splitContainerSettings";
            splitContainerSettings.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerSettings.Panel1
            // 
            splitContainerSettings.Panel1.BackColor = System.Drawing.SystemColors.Control;
            splitContainerSettings.Panel1.Controls.Add(tabControlRequest);
            // 
            // splitContainerSettings.Panel2
            // 
            splitContainerSettings.Panel2.Controls.Add(panelResult);
            splitContainerSettings.Size = new System.Drawing.Size(650, 424);
            splitContainerSettings.SplitterDistance = 193;
            splitContainerSettings.TabIndex = 5;
            // 
            // tabControlRequest
            // 
            tabControlRequest.Controls.Add(tabPage1);
            tabControlRequest.Controls.Add(tabPage2);
            tabControlRequest.Controls.Add(tabPage3);
            tabControlRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlRequest.Location = new System.Drawing.Point(0, 0);
            tabControlRequest.Name = "tabControlRequest";
            tabControlRequest.SelectedIndex = 0;
            tabControlRequest.Size = new System.Drawing.Size(650, 193);
            tabControlRequest.TabIndex = 4;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(labelNoParameters);
            tabPage1.Controls.Add(panelParameters);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(642, 167);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Parameters";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // labelNoParameters
            // 
            labelNoParameters.AutoSize = true;
            labelNoParameters.Dock = System.Windows.Forms.DockStyle.Top;
            labelNoParameters.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelNoParameters.Location = new System.Drawing.Point(3, 3);
            labelNoParameters.Name = "labelNoParameters";
            labelNoParameters.Size = new System.Drawing.Size(209, 13);
            labelNoParameters.TabIndex = 8;
            labelNoParameters.Text = "This HTTP request does not use parameters";
            labelNoParameters.Visible = false;
            // 
            // panelParameters
            // 
            panelParameters.BackColor = System.Drawing.Color.White;
            panelParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            panelParameters.Location = new System.Drawing.Point(3, 3);
            panelParameters.Name = "panelParameters";
            panelParameters.Size = new System.Drawing.Size(636, 161);
            panelParameters.TabIndex = 3;
            panelParameters.Visible = false;
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(panelRequestBody);
            tabPage2.Location = new System.Drawing.Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(642, 167);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Request Body";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // panelRequestBody
            // 
            panelRequestBody.Controls.Add(label3);
            panelRequestBody.Controls.Add(comboBoxUpsertContentType);
            panelRequestBody.Controls.Add(tabControlPayload);
            panelRequestBody.Dock = System.Windows.Forms.DockStyle.Fill;
            panelRequestBody.Location = new System.Drawing.Point(3, 3);
            panelRequestBody.Name = "panelRequestBody";
            panelRequestBody.Size = new System.Drawing.Size(636, 161);
            panelRequestBody.TabIndex = 0;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label3.Location = new System.Drawing.Point(14, 15);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(72, 13);
            label3.TabIndex = 109;
            label3.Text = "Content-Type:";
            // 
            // comboBoxUpsertContentType
            // 
            comboBoxUpsertContentType.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            comboBoxUpsertContentType.FormattingEnabled = true;
            comboBoxUpsertContentType.Items.AddRange(new object[] { "application/x-www-form-urlencoded", "application/xml", "application/json", "multipart/form-data", "text/csv", "text/html", "text/plain" });
            comboBoxUpsertContentType.Location = new System.Drawing.Point(97, 12);
            comboBoxUpsertContentType.Margin = new System.Windows.Forms.Padding(4);
            comboBoxUpsertContentType.MaximumSize = new System.Drawing.Size(367, 0);
            comboBoxUpsertContentType.MinimumSize = new System.Drawing.Size(239, 0);
            comboBoxUpsertContentType.Name = "comboBoxUpsertContentType";
            comboBoxUpsertContentType.Size = new System.Drawing.Size(249, 20);
            comboBoxUpsertContentType.TabIndex = 9;
            // 
            // tabControlPayload
            // 
            tabControlPayload.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabControlPayload.Controls.Add(tabPage6);
            tabControlPayload.Controls.Add(tabPage7);
            tabControlPayload.Location = new System.Drawing.Point(13, 38);
            tabControlPayload.Name = "tabControlPayload";
            tabControlPayload.SelectedIndex = 0;
            tabControlPayload.Size = new System.Drawing.Size(619, 120);
            tabControlPayload.TabIndex = 111;
            // 
            // tabPage6
            // 
            tabPage6.Controls.Add(richTextBoxPayload);
            tabPage6.Location = new System.Drawing.Point(4, 22);
            tabPage6.Name = "tabPage6";
            tabPage6.Padding = new System.Windows.Forms.Padding(3);
            tabPage6.Size = new System.Drawing.Size(611, 94);
            tabPage6.TabIndex = 0;
            tabPage6.Text = "Payload";
            tabPage6.UseVisualStyleBackColor = true;
            // 
            // richTextBoxPayload
            // 
            richTextBoxPayload.Dock = System.Windows.Forms.DockStyle.Fill;
            richTextBoxPayload.Location = new System.Drawing.Point(3, 3);
            richTextBoxPayload.Name = "richTextBoxPayload";
            richTextBoxPayload.Size = new System.Drawing.Size(605, 88);
            richTextBoxPayload.TabIndex = 3;
            richTextBoxPayload.Text = "";
            // 
            // tabPage7
            // 
            tabPage7.Controls.Add(richTextBoxPayloadDocumentation);
            tabPage7.Location = new System.Drawing.Point(4, 22);
            tabPage7.Name = "tabPage7";
            tabPage7.Padding = new System.Windows.Forms.Padding(3);
            tabPage7.Size = new System.Drawing.Size(611, 94);
            tabPage7.TabIndex = 1;
            tabPage7.Text = "Documentation";
            tabPage7.UseVisualStyleBackColor = true;
            // 
            // richTextBoxPayloadDocumentation
            // 
            richTextBoxPayloadDocumentation.Dock = System.Windows.Forms.DockStyle.Fill;
            richTextBoxPayloadDocumentation.Location = new System.Drawing.Point(3, 3);
            richTextBoxPayloadDocumentation.Name = "richTextBoxPayloadDocumentation";
            richTextBoxPayloadDocumentation.ReadOnly = true;
            richTextBoxPayloadDocumentation.Size = new System.Drawing.Size(605, 88);
            richTextBoxPayloadDocumentation.TabIndex = 2;
            richTextBoxPayloadDocumentation.Text = "";
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(listViewHeaders);
            tabPage3.Controls.Add(toolStrip2);
            tabPage3.Controls.Add(panelConnectionName);
            tabPage3.Location = new System.Drawing.Point(4, 22);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new System.Windows.Forms.Padding(3);
            tabPage3.Size = new System.Drawing.Size(642, 167);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Headers";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // listViewHeaders
            // 
            listViewHeaders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1, columnHeader2 });
            listViewHeaders.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewHeaders.FullRowSelect = true;
            listViewHeaders.HideSelection = false;
            listViewHeaders.Location = new System.Drawing.Point(3, 77);
            listViewHeaders.Margin = new System.Windows.Forms.Padding(4);
            listViewHeaders.Name = "listViewHeaders";
            listViewHeaders.Size = new System.Drawing.Size(636, 87);
            listViewHeaders.TabIndex = 34;
            listViewHeaders.UseCompatibleStateImageBehavior = false;
            listViewHeaders.View = System.Windows.Forms.View.Details;
            listViewHeaders.SelectedIndexChanged += listViewHeaders_SelectedIndexChanged;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Key Name";
            columnHeader1.Width = 232;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Value";
            columnHeader2.Width = 414;
            // 
            // toolStrip2
            // 
            toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripButtonRemove });
            toolStrip2.Location = new System.Drawing.Point(3, 52);
            toolStrip2.Name = "toolStrip2";
            toolStrip2.Size = new System.Drawing.Size(636, 25);
            toolStrip2.TabIndex = 35;
            toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButtonRemove
            // 
            toolStripButtonRemove.Enabled = false;
            toolStripButtonRemove.Image = DZOpenAPIControls.Properties.Resources.Cancel_16x;
            toolStripButtonRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonRemove.Name = "toolStripButtonRemove";
            toolStripButtonRemove.Size = new System.Drawing.Size(70, 22);
            toolStripButtonRemove.Text = "Remove";
            toolStripButtonRemove.Click += toolStripButtonRemove_Click;
            // 
            // panelConnectionName
            // 
            panelConnectionName.BackColor = System.Drawing.Color.Bisque;
            panelConnectionName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelConnectionName.Controls.Add(linkLabelAdd);
            panelConnectionName.Controls.Add(textBoxValue);
            panelConnectionName.Controls.Add(label5);
            panelConnectionName.Controls.Add(textBoxKeyName);
            panelConnectionName.Controls.Add(label6);
            panelConnectionName.Dock = System.Windows.Forms.DockStyle.Top;
            panelConnectionName.Location = new System.Drawing.Point(3, 3);
            panelConnectionName.Margin = new System.Windows.Forms.Padding(4);
            panelConnectionName.Name = "panelConnectionName";
            panelConnectionName.Size = new System.Drawing.Size(636, 49);
            panelConnectionName.TabIndex = 33;
            // 
            // linkLabelAdd
            // 
            linkLabelAdd.AutoSize = true;
            linkLabelAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            linkLabelAdd.Location = new System.Drawing.Point(514, 28);
            linkLabelAdd.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            linkLabelAdd.Name = "linkLabelAdd";
            linkLabelAdd.Size = new System.Drawing.Size(66, 13);
            linkLabelAdd.TabIndex = 14;
            linkLabelAdd.TabStop = true;
            linkLabelAdd.Text = "Add/Update";
            linkLabelAdd.LinkClicked += linkLabelAdd_LinkClicked;
            // 
            // textBoxValue
            // 
            textBoxValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxValue.Location = new System.Drawing.Point(100, 24);
            textBoxValue.Margin = new System.Windows.Forms.Padding(4);
            textBoxValue.Name = "textBoxValue";
            textBoxValue.Size = new System.Drawing.Size(389, 20);
            textBoxValue.TabIndex = 12;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label5.Location = new System.Drawing.Point(13, 26);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(37, 13);
            label5.TabIndex = 13;
            label5.Text = "Value:";
            // 
            // textBoxKeyName
            // 
            textBoxKeyName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBoxKeyName.Location = new System.Drawing.Point(100, 2);
            textBoxKeyName.Margin = new System.Windows.Forms.Padding(4);
            textBoxKeyName.Name = "textBoxKeyName";
            textBoxKeyName.Size = new System.Drawing.Size(389, 20);
            textBoxKeyName.TabIndex = 0;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label6.Location = new System.Drawing.Point(13, 6);
            label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(59, 13);
            label6.TabIndex = 11;
            label6.Text = "Key Name:";
            // 
            // panelResult
            // 
            panelResult.BackColor = System.Drawing.Color.White;
            panelResult.Controls.Add(tabControl1);
            panelResult.Controls.Add(panelConnection);
            panelResult.Dock = System.Windows.Forms.DockStyle.Fill;
            panelResult.Location = new System.Drawing.Point(0, 0);
            panelResult.Name = "panelResult";
            panelResult.Size = new System.Drawing.Size(650, 227);
            panelResult.TabIndex = 2;
            panelResult.Paint += panelResult_Paint;
            // 
            // tabControl1
            // 
            tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabControl1.Controls.Add(tabPage4);
            tabControl1.Controls.Add(tabPage5);
            tabControl1.Location = new System.Drawing.Point(4, 64);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(642, 160);
            tabControl1.TabIndex = 8;
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(dataGridViewResult);
            tabPage4.Location = new System.Drawing.Point(4, 22);
            tabPage4.Name = "tabPage4";
            tabPage4.Padding = new System.Windows.Forms.Padding(3);
            tabPage4.Size = new System.Drawing.Size(634, 134);
            tabPage4.TabIndex = 0;
            tabPage4.Text = "Source Data";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // dataGridViewResult
            // 
            dataGridViewResult.AllowUserToAddRows = false;
            dataGridViewResult.AllowUserToDeleteRows = false;
            dataGridViewResult.AllowUserToResizeRows = false;
            dataGridViewResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewResult.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridViewResult.Location = new System.Drawing.Point(3, 3);
            dataGridViewResult.Name = "dataGridViewResult";
            dataGridViewResult.RowTemplate.Height = 24;
            dataGridViewResult.Size = new System.Drawing.Size(628, 128);
            dataGridViewResult.TabIndex = 0;
            dataGridViewResult.DataError += dataGridViewResult_DataError;
            // 
            // tabPage5
            // 
            tabPage5.Controls.Add(richTextBoxRawResponse);
            tabPage5.Location = new System.Drawing.Point(4, 22);
            tabPage5.Name = "tabPage5";
            tabPage5.Padding = new System.Windows.Forms.Padding(3);
            tabPage5.Size = new System.Drawing.Size(634, 134);
            tabPage5.TabIndex = 1;
            tabPage5.Text = "Raw HTTP Response";
            tabPage5.UseVisualStyleBackColor = true;
            // 
            // richTextBoxRawResponse
            // 
            richTextBoxRawResponse.Dock = System.Windows.Forms.DockStyle.Fill;
            richTextBoxRawResponse.Location = new System.Drawing.Point(3, 3);
            richTextBoxRawResponse.Name = "richTextBoxRawResponse";
            richTextBoxRawResponse.ReadOnly = true;
            richTextBoxRawResponse.Size = new System.Drawing.Size(628, 128);
            richTextBoxRawResponse.TabIndex = 1;
            richTextBoxRawResponse.Text = "";
            // 
            // panelConnection
            // 
            panelConnection.Controls.Add(checkBoxIncludeBytes);
            panelConnection.Controls.Add(buttonRefreshData);
            panelConnection.Controls.Add(panelConnectionList);
            panelConnection.Controls.Add(labelConnection);
            panelConnection.Dock = System.Windows.Forms.DockStyle.Top;
            panelConnection.Location = new System.Drawing.Point(0, 0);
            panelConnection.Name = "panelConnection";
            panelConnection.Size = new System.Drawing.Size(650, 61);
            panelConnection.TabIndex = 7;
            // 
            // checkBoxIncludeBytes
            // 
            checkBoxIncludeBytes.AutoSize = true;
            checkBoxIncludeBytes.Location = new System.Drawing.Point(151, 37);
            checkBoxIncludeBytes.Name = "checkBoxIncludeBytes";
            checkBoxIncludeBytes.Size = new System.Drawing.Size(142, 17);
            checkBoxIncludeBytes.TabIndex = 110;
            checkBoxIncludeBytes.Text = "Return Byte Array output";
            checkBoxIncludeBytes.UseVisualStyleBackColor = true;
            // 
            // buttonRefreshData
            // 
            buttonRefreshData.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            buttonRefreshData.Image = DZOpenAPIControls.Properties.Resources.Refresh_16x;
            buttonRefreshData.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonRefreshData.Location = new System.Drawing.Point(4, 33);
            buttonRefreshData.Name = "buttonRefreshData";
            buttonRefreshData.Size = new System.Drawing.Size(129, 25);
            buttonRefreshData.TabIndex = 2;
            buttonRefreshData.Text = "Preview Data...";
            buttonRefreshData.UseVisualStyleBackColor = true;
            buttonRefreshData.Click += buttonRefreshData_Click;
            // 
            // panelConnectionList
            // 
            panelConnectionList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelConnectionList.Location = new System.Drawing.Point(108, 2);
            panelConnectionList.Name = "panelConnectionList";
            panelConnectionList.Size = new System.Drawing.Size(424, 29);
            panelConnectionList.TabIndex = 1;
            // 
            // labelConnection
            // 
            labelConnection.AutoSize = true;
            labelConnection.Location = new System.Drawing.Point(7, 9);
            labelConnection.Name = "labelConnection";
            labelConnection.Size = new System.Drawing.Size(64, 13);
            labelConnection.TabIndex = 0;
            labelConnection.Text = "Connection:";
            // 
            // textBoxDesc
            // 
            textBoxDesc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textBoxDesc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBoxDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            textBoxDesc.Location = new System.Drawing.Point(18, 48);
            textBoxDesc.Multiline = true;
            textBoxDesc.Name = "textBoxDesc";
            textBoxDesc.ReadOnly = true;
            textBoxDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            textBoxDesc.Size = new System.Drawing.Size(648, 51);
            textBoxDesc.TabIndex = 4;
            textBoxDesc.Text = "Please select a service component on the left.";
            // 
            // labelComponentName
            // 
            labelComponentName.AutoSize = true;
            labelComponentName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelComponentName.Location = new System.Drawing.Point(15, 18);
            labelComponentName.Name = "labelComponentName";
            labelComponentName.Size = new System.Drawing.Size(71, 16);
            labelComponentName.TabIndex = 0;
            labelComponentName.Text = "SOURCE";
            // 
            // panelUpgradeReq
            // 
            panelUpgradeReq.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelUpgradeReq.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            panelUpgradeReq.Controls.Add(labelUpgradeReq);
            panelUpgradeReq.Controls.Add(pictureBox1);
            panelUpgradeReq.Location = new System.Drawing.Point(11, 612);
            panelUpgradeReq.Name = "panelUpgradeReq";
            panelUpgradeReq.Padding = new System.Windows.Forms.Padding(3);
            panelUpgradeReq.Size = new System.Drawing.Size(658, 20);
            panelUpgradeReq.TabIndex = 5;
            panelUpgradeReq.Visible = false;
            // 
            // labelUpgradeReq
            // 
            labelUpgradeReq.Dock = System.Windows.Forms.DockStyle.Fill;
            labelUpgradeReq.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelUpgradeReq.ForeColor = System.Drawing.Color.OrangeRed;
            labelUpgradeReq.Location = new System.Drawing.Point(41, 3);
            labelUpgradeReq.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelUpgradeReq.Name = "labelUpgradeReq";
            labelUpgradeReq.Size = new System.Drawing.Size(614, 14);
            labelUpgradeReq.TabIndex = 17;
            labelUpgradeReq.Text = "A DataZen upgrade is required for this component";
            labelUpgradeReq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            pictureBox1.BackgroundImage = DZOpenAPIControls.Properties.Resources.StatusWarning_16x;
            pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            pictureBox1.Location = new System.Drawing.Point(3, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(38, 14);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // imageList
            // 
            imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "CollapseUpGroup_16x.png");
            imageList.Images.SetKeyName(1, "ExpandDownGroup_16x.png");
            // 
            // openFileDialog
            // 
            openFileDialog.AddExtension = false;
            openFileDialog.Filter = "Postman Collection|*.json|OpenAPI|*.json|Yaml|*.yaml";
            openFileDialog.Title = "Select an OpenAPI File";
            // 
            // ucMarketPlace
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(splitContainer);
            Name = "ucMarketPlace";
            Size = new System.Drawing.Size(1151, 671);
            Load += ucMarketPlace_Load;
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            panelTopBar.ResumeLayout(false);
            panelTopBar.PerformLayout();
            panelAPIMenu.ResumeLayout(false);
            panelAPIMenu.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panelComponentInfo.ResumeLayout(false);
            panelComponentInfo.PerformLayout();
            panelHelpCache.ResumeLayout(false);
            panelHelpCache.PerformLayout();
            panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBoxCloseCache).EndInit();
            panelLoading.ResumeLayout(false);
            panelLoading.PerformLayout();
            panelSourceURI.ResumeLayout(false);
            panelSourceURI.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxExpand).EndInit();
            panelOptions.ResumeLayout(false);
            panelOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxHelpCache).EndInit();
            panelQuickSetup.ResumeLayout(false);
            splitContainerSettings.Panel1.ResumeLayout(false);
            splitContainerSettings.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerSettings).EndInit();
            splitContainerSettings.ResumeLayout(false);
            tabControlRequest.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            tabPage2.ResumeLayout(false);
            panelRequestBody.ResumeLayout(false);
            panelRequestBody.PerformLayout();
            tabControlPayload.ResumeLayout(false);
            tabPage6.ResumeLayout(false);
            tabPage7.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            panelConnectionName.ResumeLayout(false);
            panelConnectionName.PerformLayout();
            panelResult.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridViewResult).EndInit();
            tabPage5.ResumeLayout(false);
            panelConnection.ResumeLayout(false);
            panelConnection.PerformLayout();
            panelUpgradeReq.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }
    }
}
