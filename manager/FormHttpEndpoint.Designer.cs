namespace TelroVan
{
	public partial class FormHttpEndpoint : System.Windows.Forms.Form
	{
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHttpEndpoint));
			this.labelInfo = new System.Windows.Forms.Label();
			this.panelConnectionName = new System.Windows.Forms.Panel();
			this.textBoxConnectionName = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.panelSystemType = new System.Windows.Forms.Panel();
			this.pictureBoxUrlError = new System.Windows.Forms.PictureBox();
			this.textBoxURI = new System.Windows.Forms.TextBox();
			this.labelServiceURI = new System.Windows.Forms.Label();
			this.panelAPIKey = new System.Windows.Forms.Panel();
			this.pictureBoxSvcLogo = new System.Windows.Forms.PictureBox();
			this.linkLabelDisconnect = new System.Windows.Forms.LinkLabel();
			this.linkLabelCopyRefreshOAuth = new System.Windows.Forms.LinkLabel();
			this.linkLabelOAuthToken = new System.Windows.Forms.LinkLabel();
			this.checkBoxBase64 = new System.Windows.Forms.CheckBox();
			this.buttonShowHide1 = new System.Windows.Forms.Button();
			this.checkBoxSendAsQueryString = new System.Windows.Forms.CheckBox();
			this.textBoxParamKey = new System.Windows.Forms.TextBox();
			this.labelKeyValue = new System.Windows.Forms.Label();
			this.textBoxParamName = new System.Windows.Forms.TextBox();
			this.labelKeyName = new System.Windows.Forms.Label();
			this.buttonMarketConnect = new System.Windows.Forms.Button();
			this.linkLabelJWT = new System.Windows.Forms.LinkLabel();
			this.panelAuthentication = new System.Windows.Forms.Panel();
			this.checkBoxSecurityToken = new System.Windows.Forms.CheckBox();
			this.comboBoxAuthMode = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonConnect = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelThrottling = new System.Windows.Forms.Panel();
			this.numericUpDownKBUnits = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownCallUnits = new System.Windows.Forms.NumericUpDown();
			this.checkBoxKBRateBursting = new System.Windows.Forms.CheckBox();
			this.checkBoxCallRateBursting = new System.Windows.Forms.CheckBox();
			this.textBoxMaxKB = new System.Windows.Forms.TextBox();
			this.checkBoxKBLimit = new System.Windows.Forms.CheckBox();
			this.comboBoxKBWindow = new System.Windows.Forms.ComboBox();
			this.textBoxMaxCalls = new System.Windows.Forms.TextBox();
			this.checkBoxCallsLimit = new System.Windows.Forms.CheckBox();
			this.comboBoxCallsWindow = new System.Windows.Forms.ComboBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.textBoxPayload = new System.Windows.Forms.TextBox();
			this.comboBoxSessionContentType = new System.Windows.Forms.ComboBox();
			this.comboBoxSessionVerb = new System.Windows.Forms.ComboBox();
			this.radioButtonSendAuthHeader = new System.Windows.Forms.RadioButton();
			this.radioButtonSecurityTokenQuery = new System.Windows.Forms.RadioButton();
			this.comboBoxResponseNode = new System.Windows.Forms.ComboBox();
			this.comboBoxSecurityHTTPParameter = new System.Windows.Forms.ComboBox();
			this.comboBoxSessionURI = new System.Windows.Forms.ComboBox();
			this.panelCustom = new System.Windows.Forms.Panel();
			this.linkLabelCopyToken = new System.Windows.Forms.LinkLabel();
			this.buttonShowHidePayload = new System.Windows.Forms.Button();
			this.label16 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panelSecurityToken = new System.Windows.Forms.Panel();
			this.label13 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.comboBoxSecurityAuthScheme = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelConnectionName.SuspendLayout();
			this.panelSystemType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxUrlError)).BeginInit();
			this.panelAPIKey.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSvcLogo)).BeginInit();
			this.panelAuthentication.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.panelThrottling.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownKBUnits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCallUnits)).BeginInit();
			this.panelCustom.SuspendLayout();
			this.panelSecurityToken.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.AutoSize = true;
			this.labelInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelInfo.Location = new System.Drawing.Point(0, 0);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Padding = new System.Windows.Forms.Padding(8, 5, 0, 5);
			this.labelInfo.Size = new System.Drawing.Size(377, 23);
			this.labelInfo.TabIndex = 1;
			this.labelInfo.Text = "Configure an HTTP/S Endpoint below used to fetch/push XML or Json data.";
			// 
			// panelConnectionName
			// 
			this.panelConnectionName.BackColor = System.Drawing.Color.Bisque;
			this.panelConnectionName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelConnectionName.Controls.Add(this.textBoxConnectionName);
			this.panelConnectionName.Controls.Add(this.label10);
			this.panelConnectionName.Controls.Add(this.label5);
			this.panelConnectionName.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelConnectionName.Location = new System.Drawing.Point(0, 23);
			this.panelConnectionName.Name = "panelConnectionName";
			this.panelConnectionName.Size = new System.Drawing.Size(544, 36);
			this.panelConnectionName.TabIndex = 24;
			this.panelConnectionName.Visible = false;
			// 
			// textBoxConnectionName
			// 
			this.textBoxConnectionName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxConnectionName.Location = new System.Drawing.Point(121, 9);
			this.textBoxConnectionName.Name = "textBoxConnectionName";
			this.textBoxConnectionName.Size = new System.Drawing.Size(264, 20);
			this.textBoxConnectionName.TabIndex = 0;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label10.Location = new System.Drawing.Point(396, 13);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(98, 12);
			this.label10.TabIndex = 17;
			this.label10.Text = "(name must be unique)";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(10, 12);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(77, 13);
			this.label5.TabIndex = 11;
			this.label5.Text = "Friendly Name:";
			// 
			// panelSystemType
			// 
			this.panelSystemType.Controls.Add(this.pictureBoxUrlError);
			this.panelSystemType.Controls.Add(this.textBoxURI);
			this.panelSystemType.Controls.Add(this.labelServiceURI);
			this.panelSystemType.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSystemType.Location = new System.Drawing.Point(0, 59);
			this.panelSystemType.Name = "panelSystemType";
			this.panelSystemType.Size = new System.Drawing.Size(544, 40);
			this.panelSystemType.TabIndex = 25;
			// 
			// pictureBoxUrlError
			// 
			this.pictureBoxUrlError.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pictureBoxUrlError.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
			this.pictureBoxUrlError.Location = new System.Drawing.Point(509, 7);
			this.pictureBoxUrlError.Name = "pictureBoxUrlError";
			this.pictureBoxUrlError.Size = new System.Drawing.Size(21, 24);
			this.pictureBoxUrlError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxUrlError.TabIndex = 51;
			this.pictureBoxUrlError.TabStop = false;
			this.pictureBoxUrlError.Visible = false;
			// 
			// textBoxURI
			// 
			this.textBoxURI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxURI.Location = new System.Drawing.Point(122, 9);
			this.textBoxURI.Name = "textBoxURI";
			this.textBoxURI.Size = new System.Drawing.Size(381, 20);
			this.textBoxURI.TabIndex = 0;
			this.textBoxURI.Tag = "READONLY";
			this.textBoxURI.TextChanged += new System.EventHandler(this.textBoxURI_TextChanged);
			// 
			// labelServiceURI
			// 
			this.labelServiceURI.AutoSize = true;
			this.labelServiceURI.Location = new System.Drawing.Point(10, 12);
			this.labelServiceURI.Name = "labelServiceURI";
			this.labelServiceURI.Size = new System.Drawing.Size(106, 13);
			this.labelServiceURI.TabIndex = 11;
			this.labelServiceURI.Text = "HTTP Endpoint URI:";
			// 
			// panelAPIKey
			// 
			this.panelAPIKey.Controls.Add(this.pictureBoxSvcLogo);
			this.panelAPIKey.Controls.Add(this.linkLabelDisconnect);
			this.panelAPIKey.Controls.Add(this.linkLabelCopyRefreshOAuth);
			this.panelAPIKey.Controls.Add(this.linkLabelOAuthToken);
			this.panelAPIKey.Controls.Add(this.checkBoxBase64);
			this.panelAPIKey.Controls.Add(this.buttonShowHide1);
			this.panelAPIKey.Controls.Add(this.checkBoxSendAsQueryString);
			this.panelAPIKey.Controls.Add(this.textBoxParamKey);
			this.panelAPIKey.Controls.Add(this.labelKeyValue);
			this.panelAPIKey.Controls.Add(this.textBoxParamName);
			this.panelAPIKey.Controls.Add(this.labelKeyName);
			this.panelAPIKey.Controls.Add(this.buttonMarketConnect);
			this.panelAPIKey.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelAPIKey.Location = new System.Drawing.Point(0, 139);
			this.panelAPIKey.Name = "panelAPIKey";
			this.panelAPIKey.Size = new System.Drawing.Size(544, 96);
			this.panelAPIKey.TabIndex = 12;
			this.panelAPIKey.Visible = false;
			// 
			// pictureBoxSvcLogo
			// 
			this.pictureBoxSvcLogo.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSvcLogo.Image")));
			this.pictureBoxSvcLogo.Location = new System.Drawing.Point(4, 4);
			this.pictureBoxSvcLogo.Name = "pictureBoxSvcLogo";
			this.pictureBoxSvcLogo.Size = new System.Drawing.Size(283, 92);
			this.pictureBoxSvcLogo.TabIndex = 83;
			this.pictureBoxSvcLogo.TabStop = false;
			// 
			// linkLabelDisconnect
			// 
			this.linkLabelDisconnect.AutoSize = true;
			this.linkLabelDisconnect.Enabled = false;
			this.linkLabelDisconnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelDisconnect.Location = new System.Drawing.Point(463, 10);
			this.linkLabelDisconnect.Name = "linkLabelDisconnect";
			this.linkLabelDisconnect.Size = new System.Drawing.Size(59, 13);
			this.linkLabelDisconnect.TabIndex = 82;
			this.linkLabelDisconnect.TabStop = true;
			this.linkLabelDisconnect.Text = "Disconnect";
			this.linkLabelDisconnect.Visible = false;
			this.linkLabelDisconnect.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDisconnect_LinkClicked);
			// 
			// linkLabelCopyRefreshOAuth
			// 
			this.linkLabelCopyRefreshOAuth.AutoSize = true;
			this.linkLabelCopyRefreshOAuth.Enabled = false;
			this.linkLabelCopyRefreshOAuth.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelCopyRefreshOAuth.Location = new System.Drawing.Point(432, 70);
			this.linkLabelCopyRefreshOAuth.Name = "linkLabelCopyRefreshOAuth";
			this.linkLabelCopyRefreshOAuth.Size = new System.Drawing.Size(93, 13);
			this.linkLabelCopyRefreshOAuth.TabIndex = 80;
			this.linkLabelCopyRefreshOAuth.TabStop = true;
			this.linkLabelCopyRefreshOAuth.Text = "copy refresh token";
			this.linkLabelCopyRefreshOAuth.Visible = false;
			this.linkLabelCopyRefreshOAuth.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCopyRefreshOAuth_LinkClicked);
			// 
			// linkLabelOAuthToken
			// 
			this.linkLabelOAuthToken.AutoSize = true;
			this.linkLabelOAuthToken.Location = new System.Drawing.Point(411, 51);
			this.linkLabelOAuthToken.Name = "linkLabelOAuthToken";
			this.linkLabelOAuthToken.Size = new System.Drawing.Size(114, 13);
			this.linkLabelOAuthToken.TabIndex = 44;
			this.linkLabelOAuthToken.TabStop = true;
			this.linkLabelOAuthToken.Tag = "";
			this.linkLabelOAuthToken.Text = "Obtain OAuth Token...";
			this.linkLabelOAuthToken.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOAuthToken_LinkClicked);
			// 
			// checkBoxBase64
			// 
			this.checkBoxBase64.AutoSize = true;
			this.checkBoxBase64.Location = new System.Drawing.Point(122, 71);
			this.checkBoxBase64.Name = "checkBoxBase64";
			this.checkBoxBase64.Size = new System.Drawing.Size(213, 17);
			this.checkBoxBase64.TabIndex = 43;
			this.checkBoxBase64.Text = "Encode secret using Base-64 Encoding";
			this.checkBoxBase64.UseVisualStyleBackColor = true;
			// 
			// buttonShowHide1
			// 
			this.buttonShowHide1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonShowHide1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonShowHide1.Image = global::TelroVan.Properties.Resources.TextBox_16x;
			this.buttonShowHide1.Location = new System.Drawing.Point(504, 24);
			this.buttonShowHide1.Margin = new System.Windows.Forms.Padding(0);
			this.buttonShowHide1.Name = "buttonShowHide1";
			this.buttonShowHide1.Size = new System.Drawing.Size(21, 21);
			this.buttonShowHide1.TabIndex = 42;
			this.buttonShowHide1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonShowHide1.UseVisualStyleBackColor = true;
			this.buttonShowHide1.Click += new System.EventHandler(this.buttonShowHide1_Click);
			// 
			// checkBoxSendAsQueryString
			// 
			this.checkBoxSendAsQueryString.AutoSize = true;
			this.checkBoxSendAsQueryString.Location = new System.Drawing.Point(122, 51);
			this.checkBoxSendAsQueryString.Name = "checkBoxSendAsQueryString";
			this.checkBoxSendAsQueryString.Size = new System.Drawing.Size(245, 17);
			this.checkBoxSendAsQueryString.TabIndex = 2;
			this.checkBoxSendAsQueryString.Tag = "READONLY";
			this.checkBoxSendAsQueryString.Text = "Send as Query String instead of HTTP Header";
			this.checkBoxSendAsQueryString.UseVisualStyleBackColor = true;
			// 
			// textBoxParamKey
			// 
			this.textBoxParamKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxParamKey.Location = new System.Drawing.Point(216, 25);
			this.textBoxParamKey.Name = "textBoxParamKey";
			this.textBoxParamKey.PasswordChar = '*';
			this.textBoxParamKey.Size = new System.Drawing.Size(283, 20);
			this.textBoxParamKey.TabIndex = 1;
			this.textBoxParamKey.Tag = "READONLY";
			// 
			// labelKeyValue
			// 
			this.labelKeyValue.AutoSize = true;
			this.labelKeyValue.Location = new System.Drawing.Point(121, 28);
			this.labelKeyValue.Name = "labelKeyValue";
			this.labelKeyValue.Size = new System.Drawing.Size(48, 13);
			this.labelKeyValue.TabIndex = 16;
			this.labelKeyValue.Text = "API Key:";
			// 
			// textBoxParamName
			// 
			this.textBoxParamName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxParamName.Location = new System.Drawing.Point(216, 4);
			this.textBoxParamName.Name = "textBoxParamName";
			this.textBoxParamName.Size = new System.Drawing.Size(162, 20);
			this.textBoxParamName.TabIndex = 0;
			this.textBoxParamName.Tag = "READONLY";
			// 
			// labelKeyName
			// 
			this.labelKeyName.AutoSize = true;
			this.labelKeyName.Location = new System.Drawing.Point(121, 7);
			this.labelKeyName.Name = "labelKeyName";
			this.labelKeyName.Size = new System.Drawing.Size(89, 13);
			this.labelKeyName.TabIndex = 14;
			this.labelKeyName.Text = "Parameter Name:";
			// 
			// buttonMarketConnect
			// 
			this.buttonMarketConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonMarketConnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonMarketConnect.Image = ((System.Drawing.Image)(resources.GetObject("buttonMarketConnect.Image")));
			this.buttonMarketConnect.Location = new System.Drawing.Point(368, 6);
			this.buttonMarketConnect.Margin = new System.Windows.Forms.Padding(0);
			this.buttonMarketConnect.Name = "buttonMarketConnect";
			this.buttonMarketConnect.Size = new System.Drawing.Size(157, 27);
			this.buttonMarketConnect.TabIndex = 81;
			this.buttonMarketConnect.Tag = "READONLY";
			this.buttonMarketConnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonMarketConnect.UseVisualStyleBackColor = true;
			this.buttonMarketConnect.Visible = false;
			this.buttonMarketConnect.Click += new System.EventHandler(this.buttonQBOAuth_Click);
			// 
			// linkLabelJWT
			// 
			this.linkLabelJWT.AutoSize = true;
			this.linkLabelJWT.Enabled = false;
			this.linkLabelJWT.Location = new System.Drawing.Point(121, 96);
			this.linkLabelJWT.Name = "linkLabelJWT";
			this.linkLabelJWT.Size = new System.Drawing.Size(105, 13);
			this.linkLabelJWT.TabIndex = 46;
			this.linkLabelJWT.TabStop = true;
			this.linkLabelJWT.Text = "Build JWT payload...";
			this.linkLabelJWT.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelJWT_LinkClicked);
			// 
			// panelAuthentication
			// 
			this.panelAuthentication.Controls.Add(this.checkBoxSecurityToken);
			this.panelAuthentication.Controls.Add(this.comboBoxAuthMode);
			this.panelAuthentication.Controls.Add(this.label2);
			this.panelAuthentication.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelAuthentication.Location = new System.Drawing.Point(0, 99);
			this.panelAuthentication.Name = "panelAuthentication";
			this.panelAuthentication.Size = new System.Drawing.Size(544, 40);
			this.panelAuthentication.TabIndex = 26;
			// 
			// checkBoxSecurityToken
			// 
			this.checkBoxSecurityToken.AutoSize = true;
			this.checkBoxSecurityToken.Location = new System.Drawing.Point(303, 11);
			this.checkBoxSecurityToken.Name = "checkBoxSecurityToken";
			this.checkBoxSecurityToken.Size = new System.Drawing.Size(181, 17);
			this.checkBoxSecurityToken.TabIndex = 44;
			this.checkBoxSecurityToken.Text = "Endpoint returns a security token";
			this.toolTip1.SetToolTip(this.checkBoxSecurityToken, "Use this option when the endpoint returns a security token that needs to be sent " +
        "everytime you make a call to the service.");
			this.checkBoxSecurityToken.UseVisualStyleBackColor = true;
			this.checkBoxSecurityToken.Visible = false;
			this.checkBoxSecurityToken.CheckedChanged += new System.EventHandler(this.checkBoxSecurityToken_CheckedChanged);
			// 
			// comboBoxAuthMode
			// 
			this.comboBoxAuthMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAuthMode.FormattingEnabled = true;
			this.comboBoxAuthMode.Items.AddRange(new object[] {
            "None",
            "API Key",
            "Basic",
            "Bearer",
            "Token",
            "Session/Custom"});
			this.comboBoxAuthMode.Location = new System.Drawing.Point(122, 9);
			this.comboBoxAuthMode.Name = "comboBoxAuthMode";
			this.comboBoxAuthMode.Size = new System.Drawing.Size(160, 21);
			this.comboBoxAuthMode.TabIndex = 0;
			this.comboBoxAuthMode.Tag = "READONLY";
			this.comboBoxAuthMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxAuthMode_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(78, 13);
			this.label2.TabIndex = 11;
			this.label2.Text = "Authentication:";
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.buttonConnect);
			this.panelBottom.Controls.Add(this.buttonHelp);
			this.panelBottom.Controls.Add(this.buttonOK);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 525);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(544, 42);
			this.panelBottom.TabIndex = 27;
			// 
			// buttonConnect
			// 
			this.buttonConnect.BackColor = System.Drawing.SystemColors.Control;
			this.buttonConnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonConnect.Image = global::TelroVan.Properties.Resources.NextFrameArrow_16x;
			this.buttonConnect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonConnect.Location = new System.Drawing.Point(12, 6);
			this.buttonConnect.Name = "buttonConnect";
			this.buttonConnect.Size = new System.Drawing.Size(144, 29);
			this.buttonConnect.TabIndex = 54;
			this.buttonConnect.Text = "      Try Connection ...";
			this.buttonConnect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonConnect.UseVisualStyleBackColor = false;
			this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
			// 
			// buttonHelp
			// 
			this.buttonHelp.BackColor = System.Drawing.Color.AliceBlue;
			this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonHelp.Image = global::TelroVan.Properties.Resources.Question_16x;
			this.buttonHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonHelp.Location = new System.Drawing.Point(173, 6);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(144, 29);
			this.buttonHelp.TabIndex = 53;
			this.buttonHelp.Text = "      Online Help...";
			this.buttonHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonHelp.UseVisualStyleBackColor = false;
			this.buttonHelp.Visible = false;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(376, 6);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 29);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(457, 6);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 29);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// panelThrottling
			// 
			this.panelThrottling.Controls.Add(this.numericUpDownKBUnits);
			this.panelThrottling.Controls.Add(this.numericUpDownCallUnits);
			this.panelThrottling.Controls.Add(this.checkBoxKBRateBursting);
			this.panelThrottling.Controls.Add(this.checkBoxCallRateBursting);
			this.panelThrottling.Controls.Add(this.textBoxMaxKB);
			this.panelThrottling.Controls.Add(this.checkBoxKBLimit);
			this.panelThrottling.Controls.Add(this.comboBoxKBWindow);
			this.panelThrottling.Controls.Add(this.textBoxMaxCalls);
			this.panelThrottling.Controls.Add(this.checkBoxCallsLimit);
			this.panelThrottling.Controls.Add(this.comboBoxCallsWindow);
			this.panelThrottling.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelThrottling.Location = new System.Drawing.Point(0, 439);
			this.panelThrottling.Name = "panelThrottling";
			this.panelThrottling.Size = new System.Drawing.Size(544, 59);
			this.panelThrottling.TabIndex = 28;
			// 
			// numericUpDownKBUnits
			// 
			this.numericUpDownKBUnits.Enabled = false;
			this.numericUpDownKBUnits.Location = new System.Drawing.Point(226, 29);
			this.numericUpDownKBUnits.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.numericUpDownKBUnits.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownKBUnits.Name = "numericUpDownKBUnits";
			this.numericUpDownKBUnits.Size = new System.Drawing.Size(69, 20);
			this.numericUpDownKBUnits.TabIndex = 7;
			this.toolTip1.SetToolTip(this.numericUpDownKBUnits, "Window of time for the rate limit");
			this.numericUpDownKBUnits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// numericUpDownCallUnits
			// 
			this.numericUpDownCallUnits.Enabled = false;
			this.numericUpDownCallUnits.Location = new System.Drawing.Point(226, 8);
			this.numericUpDownCallUnits.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.numericUpDownCallUnits.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownCallUnits.Name = "numericUpDownCallUnits";
			this.numericUpDownCallUnits.Size = new System.Drawing.Size(69, 20);
			this.numericUpDownCallUnits.TabIndex = 2;
			this.toolTip1.SetToolTip(this.numericUpDownCallUnits, "Window of time for the rate limit");
			this.numericUpDownCallUnits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// checkBoxKBRateBursting
			// 
			this.checkBoxKBRateBursting.AutoSize = true;
			this.checkBoxKBRateBursting.Enabled = false;
			this.checkBoxKBRateBursting.Location = new System.Drawing.Point(392, 32);
			this.checkBoxKBRateBursting.Name = "checkBoxKBRateBursting";
			this.checkBoxKBRateBursting.Size = new System.Drawing.Size(91, 17);
			this.checkBoxKBRateBursting.TabIndex = 9;
			this.checkBoxKBRateBursting.Text = "Allow bursting";
			this.toolTip1.SetToolTip(this.checkBoxKBRateBursting, "When enabled, calls are made as quickly as possible; otherwise, they are distribu" +
        "ted equally within the period.");
			this.checkBoxKBRateBursting.UseVisualStyleBackColor = true;
			// 
			// checkBoxCallRateBursting
			// 
			this.checkBoxCallRateBursting.AutoSize = true;
			this.checkBoxCallRateBursting.Enabled = false;
			this.checkBoxCallRateBursting.Location = new System.Drawing.Point(393, 10);
			this.checkBoxCallRateBursting.Name = "checkBoxCallRateBursting";
			this.checkBoxCallRateBursting.Size = new System.Drawing.Size(91, 17);
			this.checkBoxCallRateBursting.TabIndex = 4;
			this.checkBoxCallRateBursting.Text = "Allow bursting";
			this.toolTip1.SetToolTip(this.checkBoxCallRateBursting, "When enabled, calls are made as quickly as possible; otherwise, they are distribu" +
        "ted equally within the period.");
			this.checkBoxCallRateBursting.UseVisualStyleBackColor = true;
			// 
			// textBoxMaxKB
			// 
			this.textBoxMaxKB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxMaxKB.Enabled = false;
			this.textBoxMaxKB.Location = new System.Drawing.Point(122, 29);
			this.textBoxMaxKB.Name = "textBoxMaxKB";
			this.textBoxMaxKB.Size = new System.Drawing.Size(98, 20);
			this.textBoxMaxKB.TabIndex = 6;
			this.textBoxMaxKB.Tag = "READONLY";
			// 
			// checkBoxKBLimit
			// 
			this.checkBoxKBLimit.AutoSize = true;
			this.checkBoxKBLimit.Location = new System.Drawing.Point(12, 31);
			this.checkBoxKBLimit.Name = "checkBoxKBLimit";
			this.checkBoxKBLimit.Size = new System.Drawing.Size(98, 17);
			this.checkBoxKBLimit.TabIndex = 5;
			this.checkBoxKBLimit.Tag = "READONLY";
			this.checkBoxKBLimit.Text = "KB rate limiting:";
			this.checkBoxKBLimit.UseVisualStyleBackColor = true;
			this.checkBoxKBLimit.CheckedChanged += new System.EventHandler(this.checkBoxKBLimit_CheckedChanged);
			// 
			// comboBoxKBWindow
			// 
			this.comboBoxKBWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxKBWindow.Enabled = false;
			this.comboBoxKBWindow.FormattingEnabled = true;
			this.comboBoxKBWindow.Items.AddRange(new object[] {
            "Second",
            "Minute",
            "Hour",
            "Day"});
			this.comboBoxKBWindow.Location = new System.Drawing.Point(299, 29);
			this.comboBoxKBWindow.Name = "comboBoxKBWindow";
			this.comboBoxKBWindow.Size = new System.Drawing.Size(87, 21);
			this.comboBoxKBWindow.TabIndex = 8;
			this.comboBoxKBWindow.Tag = "READONLY";
			this.comboBoxKBWindow.SelectedIndexChanged += new System.EventHandler(this.comboBoxKBWindow_SelectedIndexChanged);
			// 
			// textBoxMaxCalls
			// 
			this.textBoxMaxCalls.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxMaxCalls.Enabled = false;
			this.textBoxMaxCalls.Location = new System.Drawing.Point(122, 8);
			this.textBoxMaxCalls.Name = "textBoxMaxCalls";
			this.textBoxMaxCalls.Size = new System.Drawing.Size(98, 20);
			this.textBoxMaxCalls.TabIndex = 1;
			this.textBoxMaxCalls.Tag = "READONLY";
			// 
			// checkBoxCallsLimit
			// 
			this.checkBoxCallsLimit.AutoSize = true;
			this.checkBoxCallsLimit.Location = new System.Drawing.Point(12, 10);
			this.checkBoxCallsLimit.Name = "checkBoxCallsLimit";
			this.checkBoxCallsLimit.Size = new System.Drawing.Size(101, 17);
			this.checkBoxCallsLimit.TabIndex = 0;
			this.checkBoxCallsLimit.Tag = "READONLY";
			this.checkBoxCallsLimit.Text = "Call rate limiting:";
			this.checkBoxCallsLimit.UseVisualStyleBackColor = true;
			this.checkBoxCallsLimit.CheckedChanged += new System.EventHandler(this.checkBoxCallsLimit_CheckedChanged);
			// 
			// comboBoxCallsWindow
			// 
			this.comboBoxCallsWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCallsWindow.Enabled = false;
			this.comboBoxCallsWindow.FormattingEnabled = true;
			this.comboBoxCallsWindow.Items.AddRange(new object[] {
            "Second",
            "Minute",
            "Hour",
            "Day"});
			this.comboBoxCallsWindow.Location = new System.Drawing.Point(299, 8);
			this.comboBoxCallsWindow.Name = "comboBoxCallsWindow";
			this.comboBoxCallsWindow.Size = new System.Drawing.Size(87, 21);
			this.comboBoxCallsWindow.TabIndex = 3;
			this.comboBoxCallsWindow.Tag = "READONLY";
			this.comboBoxCallsWindow.SelectedIndexChanged += new System.EventHandler(this.comboBoxCallsWindow_SelectedIndexChanged);
			// 
			// textBoxPayload
			// 
			this.textBoxPayload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxPayload.Location = new System.Drawing.Point(122, 51);
			this.textBoxPayload.Multiline = true;
			this.textBoxPayload.Name = "textBoxPayload";
			this.textBoxPayload.PasswordChar = '*';
			this.textBoxPayload.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxPayload.Size = new System.Drawing.Size(377, 40);
			this.textBoxPayload.TabIndex = 75;
			this.textBoxPayload.Tag = "READONLY";
			this.toolTip1.SetToolTip(this.textBoxPayload, "The HTTP payload for POST/PUT/PATCH operations. To send a JWT token, click on Bui" +
        "ld JWT Payload");
			// 
			// comboBoxSessionContentType
			// 
			this.comboBoxSessionContentType.Enabled = false;
			this.comboBoxSessionContentType.FormattingEnabled = true;
			this.comboBoxSessionContentType.Items.AddRange(new object[] {
            "application/x-www-form-urlencoded",
            "application/xml",
            "application/json",
            "text/csv",
            "text/html",
            "text/plain"});
			this.comboBoxSessionContentType.Location = new System.Drawing.Point(299, 28);
			this.comboBoxSessionContentType.MaximumSize = new System.Drawing.Size(276, 0);
			this.comboBoxSessionContentType.MinimumSize = new System.Drawing.Size(180, 0);
			this.comboBoxSessionContentType.Name = "comboBoxSessionContentType";
			this.comboBoxSessionContentType.Size = new System.Drawing.Size(200, 21);
			this.comboBoxSessionContentType.TabIndex = 72;
			this.comboBoxSessionContentType.Tag = "READONLY";
			this.toolTip1.SetToolTip(this.comboBoxSessionContentType, "Used by POST/PUT/PATCH operations");
			// 
			// comboBoxSessionVerb
			// 
			this.comboBoxSessionVerb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSessionVerb.FormattingEnabled = true;
			this.comboBoxSessionVerb.Items.AddRange(new object[] {
            "GET",
            "POST",
            "PUT",
            "PATCH"});
			this.comboBoxSessionVerb.Location = new System.Drawing.Point(122, 28);
			this.comboBoxSessionVerb.Name = "comboBoxSessionVerb";
			this.comboBoxSessionVerb.Size = new System.Drawing.Size(88, 21);
			this.comboBoxSessionVerb.TabIndex = 71;
			this.comboBoxSessionVerb.Tag = "READONLY";
			this.toolTip1.SetToolTip(this.comboBoxSessionVerb, "The HTTP Verb used for the operation");
			// 
			// radioButtonSendAuthHeader
			// 
			this.radioButtonSendAuthHeader.AutoSize = true;
			this.radioButtonSendAuthHeader.Checked = true;
			this.radioButtonSendAuthHeader.Location = new System.Drawing.Point(122, 33);
			this.radioButtonSendAuthHeader.Name = "radioButtonSendAuthHeader";
			this.radioButtonSendAuthHeader.Size = new System.Drawing.Size(202, 17);
			this.radioButtonSendAuthHeader.TabIndex = 50;
			this.radioButtonSendAuthHeader.TabStop = true;
			this.radioButtonSendAuthHeader.Text = "Send in HTTP Authentication Header";
			this.toolTip1.SetToolTip(this.radioButtonSendAuthHeader, "Send the security token (JWT or other) as an HTTP Authentication header ");
			this.radioButtonSendAuthHeader.UseVisualStyleBackColor = true;
			this.radioButtonSendAuthHeader.CheckedChanged += new System.EventHandler(this.radioButtonSecurityTokenQuery_CheckedChanged);
			// 
			// radioButtonSecurityTokenQuery
			// 
			this.radioButtonSecurityTokenQuery.AutoSize = true;
			this.radioButtonSecurityTokenQuery.Location = new System.Drawing.Point(122, 56);
			this.radioButtonSecurityTokenQuery.Name = "radioButtonSecurityTokenQuery";
			this.radioButtonSecurityTokenQuery.Size = new System.Drawing.Size(147, 17);
			this.radioButtonSecurityTokenQuery.TabIndex = 51;
			this.radioButtonSecurityTokenQuery.Text = "Send as HTTP Parameter";
			this.toolTip1.SetToolTip(this.radioButtonSecurityTokenQuery, "Send the security token (JWT or other) as an HTTP Parameter in the query string");
			this.radioButtonSecurityTokenQuery.UseVisualStyleBackColor = true;
			this.radioButtonSecurityTokenQuery.CheckedChanged += new System.EventHandler(this.radioButtonSecurityTokenQuery_CheckedChanged);
			// 
			// comboBoxResponseNode
			// 
			this.comboBoxResponseNode.FormattingEnabled = true;
			this.comboBoxResponseNode.Items.AddRange(new object[] {
            "access_token",
            "token",
            "jwt"});
			this.comboBoxResponseNode.Location = new System.Drawing.Point(122, 6);
			this.comboBoxResponseNode.Name = "comboBoxResponseNode";
			this.comboBoxResponseNode.Size = new System.Drawing.Size(121, 21);
			this.comboBoxResponseNode.TabIndex = 79;
			this.comboBoxResponseNode.Tag = "READONLY";
			this.toolTip1.SetToolTip(this.comboBoxResponseNode, "If the response is a JSON/XML document, specify the path to the token");
			// 
			// comboBoxSecurityHTTPParameter
			// 
			this.comboBoxSecurityHTTPParameter.FormattingEnabled = true;
			this.comboBoxSecurityHTTPParameter.Items.AddRange(new object[] {
            "access_token",
            "token",
            "jwt"});
			this.comboBoxSecurityHTTPParameter.Location = new System.Drawing.Point(405, 55);
			this.comboBoxSecurityHTTPParameter.Name = "comboBoxSecurityHTTPParameter";
			this.comboBoxSecurityHTTPParameter.Size = new System.Drawing.Size(121, 21);
			this.comboBoxSecurityHTTPParameter.TabIndex = 81;
			this.comboBoxSecurityHTTPParameter.Tag = "READONLY";
			this.toolTip1.SetToolTip(this.comboBoxSecurityHTTPParameter, "The HTTP Parameter name to use when sending the security token");
			// 
			// comboBoxSessionURI
			// 
			this.comboBoxSessionURI.FormattingEnabled = true;
			this.comboBoxSessionURI.Items.AddRange(new object[] {
			"https://oauth2.googleapis.com/token"});
			this.comboBoxSessionURI.Location = new System.Drawing.Point(122, 6);
			this.comboBoxSessionURI.Name = "comboBoxSessionURI";
			this.comboBoxSessionURI.Size = new System.Drawing.Size(377, 21);
			this.comboBoxSessionURI.TabIndex = 78;
			this.comboBoxSessionURI.Tag = "READONLY";
			this.toolTip1.SetToolTip(this.comboBoxSessionURI, "Select or enter the URI used to generate a security token");
			this.comboBoxSessionURI.SelectedIndexChanged += new System.EventHandler(this.comboBoxSessionURI_SelectedIndexChanged);
			// 
			// panelCustom
			// 
			this.panelCustom.Controls.Add(this.linkLabelCopyToken);
			this.panelCustom.Controls.Add(this.comboBoxSessionURI);
			this.panelCustom.Controls.Add(this.linkLabelJWT);
			this.panelCustom.Controls.Add(this.buttonShowHidePayload);
			this.panelCustom.Controls.Add(this.textBoxPayload);
			this.panelCustom.Controls.Add(this.label16);
			this.panelCustom.Controls.Add(this.comboBoxSessionContentType);
			this.panelCustom.Controls.Add(this.label6);
			this.panelCustom.Controls.Add(this.comboBoxSessionVerb);
			this.panelCustom.Controls.Add(this.label4);
			this.panelCustom.Controls.Add(this.label3);
			this.panelCustom.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelCustom.Location = new System.Drawing.Point(0, 235);
			this.panelCustom.Name = "panelCustom";
			this.panelCustom.Size = new System.Drawing.Size(544, 123);
			this.panelCustom.TabIndex = 29;
			this.panelCustom.Visible = false;
			// 
			// linkLabelCopyToken
			// 
			this.linkLabelCopyToken.AutoSize = true;
			this.linkLabelCopyToken.Enabled = false;
			this.linkLabelCopyToken.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkLabelCopyToken.Location = new System.Drawing.Point(259, 96);
			this.linkLabelCopyToken.Name = "linkLabelCopyToken";
			this.linkLabelCopyToken.Size = new System.Drawing.Size(58, 13);
			this.linkLabelCopyToken.TabIndex = 79;
			this.linkLabelCopyToken.TabStop = true;
			this.linkLabelCopyToken.Text = "copy token";
			this.linkLabelCopyToken.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCopyToken_LinkClicked);
			// 
			// buttonShowHidePayload
			// 
			this.buttonShowHidePayload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonShowHidePayload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonShowHidePayload.Image = global::TelroVan.Properties.Resources.TextBox_16x;
			this.buttonShowHidePayload.Location = new System.Drawing.Point(505, 54);
			this.buttonShowHidePayload.Margin = new System.Windows.Forms.Padding(0);
			this.buttonShowHidePayload.Name = "buttonShowHidePayload";
			this.buttonShowHidePayload.Size = new System.Drawing.Size(21, 21);
			this.buttonShowHidePayload.TabIndex = 77;
			this.buttonShowHidePayload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonShowHidePayload.UseVisualStyleBackColor = true;
			this.buttonShowHidePayload.Click += new System.EventHandler(this.buttonShowHidePayload_Click);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label16.Location = new System.Drawing.Point(11, 54);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(34, 13);
			this.label16.TabIndex = 76;
			this.label16.Text = "Body:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(216, 28);
			this.label6.Name = "label6";
			this.label6.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
			this.label6.Size = new System.Drawing.Size(79, 23);
			this.label6.TabIndex = 74;
			this.label6.Text = "Content Type:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(11, 28);
			this.label4.Name = "label4";
			this.label4.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
			this.label4.Size = new System.Drawing.Size(69, 23);
			this.label4.TabIndex = 73;
			this.label4.Text = "HTTP Verb:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(69, 13);
			this.label3.TabIndex = 13;
			this.label3.Text = "Session URI:";
			// 
			// panelSecurityToken
			// 
			this.panelSecurityToken.Controls.Add(this.comboBoxSecurityAuthScheme);
			this.panelSecurityToken.Controls.Add(this.label1);
			this.panelSecurityToken.Controls.Add(this.comboBoxSecurityHTTPParameter);
			this.panelSecurityToken.Controls.Add(this.label13);
			this.panelSecurityToken.Controls.Add(this.comboBoxResponseNode);
			this.panelSecurityToken.Controls.Add(this.label7);
			this.panelSecurityToken.Controls.Add(this.label12);
			this.panelSecurityToken.Controls.Add(this.radioButtonSecurityTokenQuery);
			this.panelSecurityToken.Controls.Add(this.radioButtonSendAuthHeader);
			this.panelSecurityToken.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelSecurityToken.Location = new System.Drawing.Point(0, 358);
			this.panelSecurityToken.Name = "panelSecurityToken";
			this.panelSecurityToken.Size = new System.Drawing.Size(544, 81);
			this.panelSecurityToken.TabIndex = 31;
			this.panelSecurityToken.Visible = false;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label13.Location = new System.Drawing.Point(259, 10);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(180, 13);
			this.label13.TabIndex = 80;
			this.label13.Text = "(path to token if JSON/XML returned)";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label7.Location = new System.Drawing.Point(352, 58);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(36, 13);
			this.label7.TabIndex = 77;
			this.label7.Text = "name:";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(10, 9);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(82, 13);
			this.label12.TabIndex = 78;
			this.label12.Text = "Reponse Node:";
			// 
			// comboBoxSecurityAuthScheme
			// 
			this.comboBoxSecurityAuthScheme.FormattingEnabled = true;
			this.comboBoxSecurityAuthScheme.Items.AddRange(new object[] {
            "(none)",
            "Bearer",
            "Token"});
			this.comboBoxSecurityAuthScheme.Location = new System.Drawing.Point(405, 32);
			this.comboBoxSecurityAuthScheme.Name = "comboBoxSecurityAuthScheme";
			this.comboBoxSecurityAuthScheme.Size = new System.Drawing.Size(121, 21);
			this.comboBoxSecurityAuthScheme.TabIndex = 83;
			this.comboBoxSecurityAuthScheme.Tag = "READONLY";
			this.toolTip1.SetToolTip(this.comboBoxSecurityAuthScheme, "The HTTP Parameter name to use when sending the security token");
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(352, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(47, 13);
			this.label1.TabIndex = 82;
			this.label1.Text = "scheme:";
			// 
			// FormHttpEndpoint
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(544, 567);
			this.Controls.Add(this.panelThrottling);
			this.Controls.Add(this.panelSecurityToken);
			this.Controls.Add(this.panelCustom);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelAPIKey);
			this.Controls.Add(this.panelAuthentication);
			this.Controls.Add(this.panelSystemType);
			this.Controls.Add(this.panelConnectionName);
			this.Controls.Add(this.labelInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(560, 385);
			this.Name = "FormHttpEndpoint";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "HTTP Endpoint";
			this.Load += new System.EventHandler(this.FormHttpEndpoint_Load);
			this.panelConnectionName.ResumeLayout(false);
			this.panelConnectionName.PerformLayout();
			this.panelSystemType.ResumeLayout(false);
			this.panelSystemType.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxUrlError)).EndInit();
			this.panelAPIKey.ResumeLayout(false);
			this.panelAPIKey.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSvcLogo)).EndInit();
			this.panelAuthentication.ResumeLayout(false);
			this.panelAuthentication.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.panelThrottling.ResumeLayout(false);
			this.panelThrottling.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownKBUnits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCallUnits)).EndInit();
			this.panelCustom.ResumeLayout(false);
			this.panelCustom.PerformLayout();
			this.panelSecurityToken.ResumeLayout(false);
			this.panelSecurityToken.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
