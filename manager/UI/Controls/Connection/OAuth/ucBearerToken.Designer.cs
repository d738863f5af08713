using System.Drawing;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    partial class ucBearerToken
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucBearerToken));
            tabControlBearer = new TabControl();
            tabPage1 = new TabPage();
            pictureBoxUserIdRequired = new PictureBox();
            panelURIParameters = new Panel();
            panel2 = new Panel();
            pictureBox2 = new PictureBox();
            label1 = new Label();
            label3 = new Label();
            pictureBoxBearerTokenURIParameters = new PictureBox();
            buttonGetBearerToken = new Button();
            comboBoxBearerAuth = new ComboBox();
            pictureBoxHelpParams = new PictureBox();
            comboBoxSecretMode = new ComboBox();
            label22 = new Label();
            label14 = new Label();
            checkBoxEncodePayload = new CheckBox();
            label17 = new Label();
            comboBoxBearerVerb = new ComboBox();
            label21 = new Label();
            checkBoxEncodeQuery = new CheckBox();
            textBoxBearerGrant = new TextBox();
            textBoxSecret = new TextBox();
            textBoxUserId = new TextBox();
            label15 = new Label();
            labelBearerPayload = new Label();
            textBoxPayload = new TextBox();
            buttonShowHideClientSecret = new Button();
            textBoxBearerQuery = new TextBox();
            textBoxBearerURL = new TextBox();
            label18 = new Label();
            tabPage3 = new TabPage();
            panelRefreshDetails = new Panel();
            labelNoRefreshToken = new Label();
            checkBoxRefreshEncodePayload = new CheckBox();
            label2 = new Label();
            label25 = new Label();
            comboBoxRefreshVerb = new ComboBox();
            buttonRefreshToken = new Button();
            label24 = new Label();
            label29 = new Label();
            label23 = new Label();
            checkBoxRefreshEncodeURI = new CheckBox();
            textBoxRefreshGrant = new TextBox();
            labelRefreshPayload = new Label();
            comboBoxRefreshAuth = new ComboBox();
            textBoxRefreshPayload = new TextBox();
            textBoxRefreshURI = new TextBox();
            textBoxRefreshQuery = new TextBox();
            label26 = new Label();
            label28 = new Label();
            panelHelpRootPath = new Panel();
            panel3 = new Panel();
            pictureBoxCloseCache = new PictureBox();
            label30 = new Label();
            label31 = new Label();
            label13 = new Label();
            textBoxBearerToken = new TextBox();
            labelRefreshToken = new Label();
            textBoxRefreshToken = new TextBox();
            labelInfo = new Label();
            buttonCopyRefresh = new Button();
            buttonCopyBearer = new Button();
            buttonRefresh = new Button();
            buttonShowHideBearer = new Button();
            panelTokens = new Panel();
            pictureBoxServiceImg = new PictureBox();
            tabControlBearer.SuspendLayout();
            tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxUserIdRequired).BeginInit();
            panelURIParameters.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxBearerTokenURIParameters).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxHelpParams).BeginInit();
            tabPage3.SuspendLayout();
            panelRefreshDetails.SuspendLayout();
            panelHelpRootPath.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxCloseCache).BeginInit();
            panelTokens.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxServiceImg).BeginInit();
            SuspendLayout();
            // 
            // tabControlBearer
            // 
            tabControlBearer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tabControlBearer.Appearance = TabAppearance.FlatButtons;
            tabControlBearer.Controls.Add(tabPage1);
            tabControlBearer.Controls.Add(tabPage3);
            tabControlBearer.Location = new Point(30, 69);
            tabControlBearer.Name = "tabControlBearer";
            tabControlBearer.SelectedIndex = 0;
            tabControlBearer.Size = new Size(570, 238);
            tabControlBearer.TabIndex = 59;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(pictureBoxUserIdRequired);
            tabPage1.Controls.Add(panelURIParameters);
            tabPage1.Controls.Add(pictureBoxBearerTokenURIParameters);
            tabPage1.Controls.Add(buttonGetBearerToken);
            tabPage1.Controls.Add(comboBoxBearerAuth);
            tabPage1.Controls.Add(pictureBoxHelpParams);
            tabPage1.Controls.Add(comboBoxSecretMode);
            tabPage1.Controls.Add(label22);
            tabPage1.Controls.Add(label14);
            tabPage1.Controls.Add(checkBoxEncodePayload);
            tabPage1.Controls.Add(label17);
            tabPage1.Controls.Add(comboBoxBearerVerb);
            tabPage1.Controls.Add(label21);
            tabPage1.Controls.Add(checkBoxEncodeQuery);
            tabPage1.Controls.Add(textBoxBearerGrant);
            tabPage1.Controls.Add(textBoxSecret);
            tabPage1.Controls.Add(textBoxUserId);
            tabPage1.Controls.Add(label15);
            tabPage1.Controls.Add(labelBearerPayload);
            tabPage1.Controls.Add(textBoxPayload);
            tabPage1.Controls.Add(buttonShowHideClientSecret);
            tabPage1.Controls.Add(textBoxBearerQuery);
            tabPage1.Controls.Add(textBoxBearerURL);
            tabPage1.Controls.Add(label18);
            tabPage1.Location = new Point(4, 25);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(562, 209);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Bearer Token";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // pictureBoxUserIdRequired
            // 
            pictureBoxUserIdRequired.Location = new Point(137, 132);
            pictureBoxUserIdRequired.Name = "pictureBoxUserIdRequired";
            pictureBoxUserIdRequired.Size = new Size(17, 17);
            pictureBoxUserIdRequired.TabIndex = 116;
            pictureBoxUserIdRequired.TabStop = false;
            pictureBoxUserIdRequired.Tag = "panelURIParameters";
            pictureBoxUserIdRequired.Visible = false;
            pictureBoxUserIdRequired.MouseEnter += pictureBoxHelpParams_MouseEnter;
            pictureBoxUserIdRequired.MouseLeave += pictureBoxHelpParams_MouseLeave;
            // 
            // panelURIParameters
            // 
            panelURIParameters.BorderStyle = BorderStyle.FixedSingle;
            panelURIParameters.Controls.Add(panel2);
            panelURIParameters.Controls.Add(label3);
            panelURIParameters.Location = new Point(227, 41);
            panelURIParameters.Name = "panelURIParameters";
            panelURIParameters.Size = new Size(83, 36);
            panelURIParameters.TabIndex = 115;
            panelURIParameters.Tag = "390x112";
            panelURIParameters.Visible = false;
            // 
            // panel2
            // 
            panel2.Controls.Add(pictureBox2);
            panel2.Controls.Add(label1);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(81, 16);
            panel2.TabIndex = 95;
            // 
            // pictureBox2
            // 
            pictureBox2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBox2.Image = OAuth2Wizard.Properties.Resources.CloseSolution_16x;
            pictureBox2.Location = new Point(64, 2);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(14, 14);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 94;
            pictureBox2.TabStop = false;
            pictureBox2.Tag = "panelHelpCache";
            pictureBox2.Visible = false;
            pictureBox2.MouseEnter += pictureBoxHelpParams_MouseEnter;
            pictureBox2.MouseLeave += pictureBoxHelpParams_MouseLeave;
            // 
            // label1
            // 
            label1.BackColor = Color.FromArgb(255, 255, 192);
            label1.Dock = DockStyle.Fill;
            label1.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label1.Location = new Point(0, 0);
            label1.Margin = new Padding(0);
            label1.Name = "label1";
            label1.Padding = new Padding(1);
            label1.Size = new Size(81, 16);
            label1.TabIndex = 92;
            label1.Text = "Bearer Token URI Parameters";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label3.Location = new Point(3, 16);
            label3.Name = "label3";
            label3.Size = new Size(280, 78);
            label3.TabIndex = 0;
            label3.Text = resources.GetString("label3.Text");
            // 
            // pictureBoxBearerTokenURIParameters
            // 
            pictureBoxBearerTokenURIParameters.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBoxBearerTokenURIParameters.Location = new Point(526, 93);
            pictureBoxBearerTokenURIParameters.Name = "pictureBoxBearerTokenURIParameters";
            pictureBoxBearerTokenURIParameters.Size = new Size(17, 17);
            pictureBoxBearerTokenURIParameters.TabIndex = 113;
            pictureBoxBearerTokenURIParameters.TabStop = false;
            pictureBoxBearerTokenURIParameters.Tag = "panelURIParameters";
            pictureBoxBearerTokenURIParameters.Visible = false;
            // 
            // buttonGetBearerToken
            // 
            buttonGetBearerToken.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonGetBearerToken.BackColor = Color.Bisque;
            buttonGetBearerToken.Enabled = false;
            buttonGetBearerToken.ForeColor = Color.Black;
            buttonGetBearerToken.Location = new Point(434, 11);
            buttonGetBearerToken.Name = "buttonGetBearerToken";
            buttonGetBearerToken.Size = new Size(113, 66);
            buttonGetBearerToken.TabIndex = 12;
            buttonGetBearerToken.Text = "Call Bearer Token endpoint";
            buttonGetBearerToken.UseVisualStyleBackColor = false;
            buttonGetBearerToken.Click += buttonGetBearerToken_Click;
            // 
            // comboBoxBearerAuth
            // 
            comboBoxBearerAuth.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxBearerAuth.FormattingEnabled = true;
            comboBoxBearerAuth.Items.AddRange(new object[] { "None", "Basic" });
            comboBoxBearerAuth.Location = new Point(169, 65);
            comboBoxBearerAuth.Name = "comboBoxBearerAuth";
            comboBoxBearerAuth.Size = new Size(121, 21);
            comboBoxBearerAuth.TabIndex = 2;
            // 
            // pictureBoxHelpParams
            // 
            pictureBoxHelpParams.Location = new Point(114, 157);
            pictureBoxHelpParams.Name = "pictureBoxHelpParams";
            pictureBoxHelpParams.Size = new Size(17, 17);
            pictureBoxHelpParams.TabIndex = 107;
            pictureBoxHelpParams.TabStop = false;
            pictureBoxHelpParams.Tag = "panelHelpRootPath";
            pictureBoxHelpParams.MouseEnter += pictureBoxHelpParams_MouseEnter;
            pictureBoxHelpParams.MouseLeave += pictureBoxHelpParams_MouseLeave;
            // 
            // comboBoxSecretMode
            // 
            comboBoxSecretMode.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSecretMode.FormattingEnabled = true;
            comboBoxSecretMode.Items.AddRange(new object[] { "User Id & Secret", "Secret Only" });
            comboBoxSecretMode.Location = new Point(12, 131);
            comboBoxSecretMode.Name = "comboBoxSecretMode";
            comboBoxSecretMode.Size = new Size(121, 21);
            comboBoxSecretMode.TabIndex = 4;
            comboBoxSecretMode.SelectedIndexChanged += comboBoxSecretMode_SelectedIndexChanged;
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new Point(11, 68);
            label22.Name = "label22";
            label22.Size = new Size(71, 13);
            label22.TabIndex = 112;
            label22.Text = "Authorization:";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new Point(12, 95);
            label14.Name = "label14";
            label14.Size = new Size(133, 13);
            label14.TabIndex = 26;
            label14.Text = "OAuth Bearer Token URL:";
            // 
            // checkBoxEncodePayload
            // 
            checkBoxEncodePayload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            checkBoxEncodePayload.AutoSize = true;
            checkBoxEncodePayload.Location = new Point(468, 179);
            checkBoxEncodePayload.Name = "checkBoxEncodePayload";
            checkBoxEncodePayload.Size = new Size(88, 17);
            checkBoxEncodePayload.TabIndex = 11;
            checkBoxEncodePayload.Text = "URL Encode";
            checkBoxEncodePayload.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new Point(11, 19);
            label17.Name = "label17";
            label17.Size = new Size(63, 13);
            label17.TabIndex = 108;
            label17.Text = "Grant Type:";
            // 
            // comboBoxBearerVerb
            // 
            comboBoxBearerVerb.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxBearerVerb.FormattingEnabled = true;
            comboBoxBearerVerb.Items.AddRange(new object[] { "GET", "PATCH", "POST", "PUT" });
            comboBoxBearerVerb.Location = new Point(169, 41);
            comboBoxBearerVerb.Name = "comboBoxBearerVerb";
            comboBoxBearerVerb.Size = new Size(121, 21);
            comboBoxBearerVerb.TabIndex = 1;
            comboBoxBearerVerb.SelectedIndexChanged += comboBoxBearerVerb_SelectedIndexChanged;
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new Point(9, 44);
            label21.Name = "label21";
            label21.Size = new Size(78, 13);
            label21.TabIndex = 110;
            label21.Text = "HTTP Method:";
            // 
            // checkBoxEncodeQuery
            // 
            checkBoxEncodeQuery.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            checkBoxEncodeQuery.AutoSize = true;
            checkBoxEncodeQuery.Checked = true;
            checkBoxEncodeQuery.CheckState = CheckState.Checked;
            checkBoxEncodeQuery.Location = new Point(468, 157);
            checkBoxEncodeQuery.Name = "checkBoxEncodeQuery";
            checkBoxEncodeQuery.Size = new Size(88, 17);
            checkBoxEncodeQuery.TabIndex = 9;
            checkBoxEncodeQuery.Text = "URL Encode";
            checkBoxEncodeQuery.UseVisualStyleBackColor = true;
            // 
            // textBoxBearerGrant
            // 
            textBoxBearerGrant.BorderStyle = BorderStyle.FixedSingle;
            textBoxBearerGrant.Location = new Point(169, 17);
            textBoxBearerGrant.Name = "textBoxBearerGrant";
            textBoxBearerGrant.Size = new Size(121, 20);
            textBoxBearerGrant.TabIndex = 0;
            textBoxBearerGrant.Text = "authorization_code";
            textBoxBearerGrant.TextChanged += textBoxBearerGrant_TextChanged;
            // 
            // textBoxSecret
            // 
            textBoxSecret.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxSecret.BorderStyle = BorderStyle.FixedSingle;
            textBoxSecret.Location = new Point(273, 131);
            textBoxSecret.Name = "textBoxSecret";
            textBoxSecret.PasswordChar = '*';
            textBoxSecret.Size = new Size(247, 20);
            textBoxSecret.TabIndex = 6;
            textBoxSecret.TextChanged += textBoxSecret_TextChanged;
            // 
            // textBoxUserId
            // 
            textBoxUserId.BorderStyle = BorderStyle.FixedSingle;
            textBoxUserId.Location = new Point(169, 131);
            textBoxUserId.Name = "textBoxUserId";
            textBoxUserId.Size = new Size(98, 20);
            textBoxUserId.TabIndex = 5;
            textBoxUserId.TextChanged += textBoxUserId_TextChanged;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label15.Location = new Point(167, 112);
            label15.Name = "label15";
            label15.Size = new Size(173, 13);
            label15.TabIndex = 25;
            label15.Text = "Enter the Token URL for the service";
            // 
            // labelBearerPayload
            // 
            labelBearerPayload.AutoSize = true;
            labelBearerPayload.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelBearerPayload.Location = new Point(11, 179);
            labelBearerPayload.Name = "labelBearerPayload";
            labelBearerPayload.Size = new Size(48, 13);
            labelBearerPayload.TabIndex = 28;
            labelBearerPayload.Text = "Payload:";
            // 
            // textBoxPayload
            // 
            textBoxPayload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxPayload.BorderStyle = BorderStyle.FixedSingle;
            textBoxPayload.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, 0);
            textBoxPayload.Location = new Point(169, 176);
            textBoxPayload.Name = "textBoxPayload";
            textBoxPayload.Size = new Size(293, 18);
            textBoxPayload.TabIndex = 10;
            textBoxPayload.Text = "client_id={client_id}&client_secret={client_secret}";
            textBoxPayload.TextChanged += textBoxPayload_TextChanged;
            // 
            // buttonShowHideClientSecret
            // 
            buttonShowHideClientSecret.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonShowHideClientSecret.FlatStyle = FlatStyle.Flat;
            buttonShowHideClientSecret.Image = OAuth2Wizard.Properties.Resources.PasswordBox_16x;
            buttonShowHideClientSecret.Location = new Point(526, 131);
            buttonShowHideClientSecret.Margin = new Padding(0);
            buttonShowHideClientSecret.Name = "buttonShowHideClientSecret";
            buttonShowHideClientSecret.Size = new Size(21, 21);
            buttonShowHideClientSecret.TabIndex = 7;
            buttonShowHideClientSecret.TextImageRelation = TextImageRelation.ImageAboveText;
            buttonShowHideClientSecret.UseVisualStyleBackColor = true;
            buttonShowHideClientSecret.Click += buttonShowHideClientSecret_Click;
            // 
            // textBoxBearerQuery
            // 
            textBoxBearerQuery.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxBearerQuery.BorderStyle = BorderStyle.FixedSingle;
            textBoxBearerQuery.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, 0);
            textBoxBearerQuery.Location = new Point(169, 154);
            textBoxBearerQuery.Name = "textBoxBearerQuery";
            textBoxBearerQuery.Size = new Size(293, 18);
            textBoxBearerQuery.TabIndex = 8;
            textBoxBearerQuery.Text = "code={code}&redirect_uri={redirect_uri}&grant_type={grant_type}";
            textBoxBearerQuery.TextChanged += textBoxBearerQuery_TextChanged;
            // 
            // textBoxBearerURL
            // 
            textBoxBearerURL.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxBearerURL.BorderStyle = BorderStyle.FixedSingle;
            textBoxBearerURL.Location = new Point(170, 92);
            textBoxBearerURL.Name = "textBoxBearerURL";
            textBoxBearerURL.Size = new Size(350, 20);
            textBoxBearerURL.TabIndex = 3;
            textBoxBearerURL.TextChanged += textBoxBearerURL_TextChanged;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label18.Location = new Point(11, 157);
            label18.Name = "label18";
            label18.Size = new Size(76, 13);
            label18.TabIndex = 46;
            label18.Text = "Query Params:";
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(panelRefreshDetails);
            tabPage3.Location = new Point(4, 25);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new Padding(3);
            tabPage3.Size = new Size(562, 209);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Refresh Token Settings";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // panelRefreshDetails
            // 
            panelRefreshDetails.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelRefreshDetails.Controls.Add(labelNoRefreshToken);
            panelRefreshDetails.Controls.Add(checkBoxRefreshEncodePayload);
            panelRefreshDetails.Controls.Add(label2);
            panelRefreshDetails.Controls.Add(label25);
            panelRefreshDetails.Controls.Add(comboBoxRefreshVerb);
            panelRefreshDetails.Controls.Add(buttonRefreshToken);
            panelRefreshDetails.Controls.Add(label24);
            panelRefreshDetails.Controls.Add(label29);
            panelRefreshDetails.Controls.Add(label23);
            panelRefreshDetails.Controls.Add(checkBoxRefreshEncodeURI);
            panelRefreshDetails.Controls.Add(textBoxRefreshGrant);
            panelRefreshDetails.Controls.Add(labelRefreshPayload);
            panelRefreshDetails.Controls.Add(comboBoxRefreshAuth);
            panelRefreshDetails.Controls.Add(textBoxRefreshPayload);
            panelRefreshDetails.Controls.Add(textBoxRefreshURI);
            panelRefreshDetails.Controls.Add(textBoxRefreshQuery);
            panelRefreshDetails.Controls.Add(label26);
            panelRefreshDetails.Controls.Add(label28);
            panelRefreshDetails.Location = new Point(9, 11);
            panelRefreshDetails.Name = "panelRefreshDetails";
            panelRefreshDetails.Size = new Size(544, 202);
            panelRefreshDetails.TabIndex = 65;
            // 
            // labelNoRefreshToken
            // 
            labelNoRefreshToken.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelNoRefreshToken.AutoSize = true;
            labelNoRefreshToken.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelNoRefreshToken.ForeColor = Color.OrangeRed;
            labelNoRefreshToken.Location = new Point(6, 183);
            labelNoRefreshToken.Name = "labelNoRefreshToken";
            labelNoRefreshToken.Size = new Size(518, 13);
            labelNoRefreshToken.TabIndex = 69;
            labelNoRefreshToken.Text = "WARNING: These settings will be ignored because a Refresh Token has not been provided.";
            // 
            // checkBoxRefreshEncodePayload
            // 
            checkBoxRefreshEncodePayload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            checkBoxRefreshEncodePayload.AutoSize = true;
            checkBoxRefreshEncodePayload.Location = new Point(422, 156);
            checkBoxRefreshEncodePayload.Name = "checkBoxRefreshEncodePayload";
            checkBoxRefreshEncodePayload.Size = new Size(88, 17);
            checkBoxRefreshEncodePayload.TabIndex = 7;
            checkBoxRefreshEncodePayload.Text = "URL Encode";
            checkBoxRefreshEncodePayload.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(5, 2);
            label2.Name = "label2";
            label2.Size = new Size(397, 13);
            label2.TabIndex = 67;
            label2.Text = "If needed, use these settings to control the refresh behavior using Refresh Tokens.";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new Point(3, 35);
            label25.Name = "label25";
            label25.Size = new Size(63, 13);
            label25.TabIndex = 13;
            label25.Text = "Grant Type:";
            // 
            // comboBoxRefreshVerb
            // 
            comboBoxRefreshVerb.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRefreshVerb.FormattingEnabled = true;
            comboBoxRefreshVerb.Items.AddRange(new object[] { "GET", "PUT", "POST" });
            comboBoxRefreshVerb.Location = new Point(93, 56);
            comboBoxRefreshVerb.Name = "comboBoxRefreshVerb";
            comboBoxRefreshVerb.Size = new Size(121, 21);
            comboBoxRefreshVerb.TabIndex = 1;
            comboBoxRefreshVerb.SelectedIndexChanged += comboBoxRefreshVerb_SelectedIndexChanged;
            // 
            // buttonRefreshToken
            // 
            buttonRefreshToken.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonRefreshToken.BackColor = Color.Bisque;
            buttonRefreshToken.Enabled = false;
            buttonRefreshToken.Location = new Point(425, 4);
            buttonRefreshToken.Name = "buttonRefreshToken";
            buttonRefreshToken.Size = new Size(113, 60);
            buttonRefreshToken.TabIndex = 8;
            buttonRefreshToken.Text = "Call Refresh Token endpoint";
            buttonRefreshToken.UseVisualStyleBackColor = false;
            buttonRefreshToken.Click += buttonRefreshToken_Click;
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new Point(3, 61);
            label24.Name = "label24";
            label24.Size = new Size(78, 13);
            label24.TabIndex = 15;
            label24.Text = "HTTP Method:";
            // 
            // label29
            // 
            label29.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label29.AutoSize = true;
            label29.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label29.Location = new Point(293, 91);
            label29.Name = "label29";
            label29.Size = new Size(230, 13);
            label29.TabIndex = 62;
            label29.Text = "Leave the URI blank to use the bearer endpoint";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new Point(3, 83);
            label23.Name = "label23";
            label23.Size = new Size(71, 13);
            label23.TabIndex = 17;
            label23.Text = "Authorization:";
            // 
            // checkBoxRefreshEncodeURI
            // 
            checkBoxRefreshEncodeURI.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            checkBoxRefreshEncodeURI.AutoSize = true;
            checkBoxRefreshEncodeURI.Checked = true;
            checkBoxRefreshEncodeURI.CheckState = CheckState.Checked;
            checkBoxRefreshEncodeURI.Location = new Point(422, 134);
            checkBoxRefreshEncodeURI.Name = "checkBoxRefreshEncodeURI";
            checkBoxRefreshEncodeURI.Size = new Size(88, 17);
            checkBoxRefreshEncodeURI.TabIndex = 5;
            checkBoxRefreshEncodeURI.Text = "URL Encode";
            checkBoxRefreshEncodeURI.UseVisualStyleBackColor = true;
            // 
            // textBoxRefreshGrant
            // 
            textBoxRefreshGrant.BorderStyle = BorderStyle.FixedSingle;
            textBoxRefreshGrant.Location = new Point(93, 32);
            textBoxRefreshGrant.Name = "textBoxRefreshGrant";
            textBoxRefreshGrant.Size = new Size(121, 20);
            textBoxRefreshGrant.TabIndex = 0;
            textBoxRefreshGrant.Text = "refresh_token";
            // 
            // labelRefreshPayload
            // 
            labelRefreshPayload.AutoSize = true;
            labelRefreshPayload.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelRefreshPayload.Location = new Point(3, 159);
            labelRefreshPayload.Name = "labelRefreshPayload";
            labelRefreshPayload.Size = new Size(48, 13);
            labelRefreshPayload.TabIndex = 57;
            labelRefreshPayload.Text = "Payload:";
            // 
            // comboBoxRefreshAuth
            // 
            comboBoxRefreshAuth.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRefreshAuth.FormattingEnabled = true;
            comboBoxRefreshAuth.Items.AddRange(new object[] { "None", "Basic" });
            comboBoxRefreshAuth.Location = new Point(93, 80);
            comboBoxRefreshAuth.Name = "comboBoxRefreshAuth";
            comboBoxRefreshAuth.Size = new Size(121, 21);
            comboBoxRefreshAuth.TabIndex = 2;
            // 
            // textBoxRefreshPayload
            // 
            textBoxRefreshPayload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxRefreshPayload.BorderStyle = BorderStyle.FixedSingle;
            textBoxRefreshPayload.Location = new Point(93, 153);
            textBoxRefreshPayload.Name = "textBoxRefreshPayload";
            textBoxRefreshPayload.Size = new Size(306, 20);
            textBoxRefreshPayload.TabIndex = 6;
            // 
            // textBoxRefreshURI
            // 
            textBoxRefreshURI.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxRefreshURI.BorderStyle = BorderStyle.FixedSingle;
            textBoxRefreshURI.Location = new Point(93, 107);
            textBoxRefreshURI.Name = "textBoxRefreshURI";
            textBoxRefreshURI.Size = new Size(430, 20);
            textBoxRefreshURI.TabIndex = 3;
            textBoxRefreshURI.TextChanged += textBoxRefreshURI_TextChanged;
            // 
            // textBoxRefreshQuery
            // 
            textBoxRefreshQuery.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxRefreshQuery.BorderStyle = BorderStyle.FixedSingle;
            textBoxRefreshQuery.Location = new Point(93, 131);
            textBoxRefreshQuery.Name = "textBoxRefreshQuery";
            textBoxRefreshQuery.Size = new Size(306, 20);
            textBoxRefreshQuery.TabIndex = 4;
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new Point(3, 110);
            label26.Name = "label26";
            label26.Size = new Size(69, 13);
            label26.TabIndex = 45;
            label26.Text = "Refresh URI:";
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label28.Location = new Point(3, 134);
            label28.Name = "label28";
            label28.Size = new Size(76, 13);
            label28.TabIndex = 59;
            label28.Text = "Query Params:";
            // 
            // panelHelpRootPath
            // 
            panelHelpRootPath.BorderStyle = BorderStyle.FixedSingle;
            panelHelpRootPath.Controls.Add(panel3);
            panelHelpRootPath.Controls.Add(label31);
            panelHelpRootPath.Location = new Point(173, 52);
            panelHelpRootPath.Name = "panelHelpRootPath";
            panelHelpRootPath.Size = new Size(83, 33);
            panelHelpRootPath.TabIndex = 114;
            panelHelpRootPath.Tag = "390x112";
            panelHelpRootPath.Visible = false;
            // 
            // panel3
            // 
            panel3.Controls.Add(pictureBoxCloseCache);
            panel3.Controls.Add(label30);
            panel3.Dock = DockStyle.Top;
            panel3.Location = new Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new Size(81, 16);
            panel3.TabIndex = 95;
            // 
            // pictureBoxCloseCache
            // 
            pictureBoxCloseCache.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBoxCloseCache.Image = OAuth2Wizard.Properties.Resources.CloseSolution_16x;
            pictureBoxCloseCache.Location = new Point(64, 2);
            pictureBoxCloseCache.Name = "pictureBoxCloseCache";
            pictureBoxCloseCache.Size = new Size(14, 14);
            pictureBoxCloseCache.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxCloseCache.TabIndex = 94;
            pictureBoxCloseCache.TabStop = false;
            pictureBoxCloseCache.Tag = "panelHelpCache";
            pictureBoxCloseCache.Visible = false;
            // 
            // label30
            // 
            label30.BackColor = Color.FromArgb(255, 255, 192);
            label30.Dock = DockStyle.Fill;
            label30.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label30.Location = new Point(0, 0);
            label30.Margin = new Padding(0);
            label30.Name = "label30";
            label30.Padding = new Padding(1);
            label30.Size = new Size(81, 16);
            label30.TabIndex = 92;
            label30.Text = "Query && Payload Hints";
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label31.Location = new Point(3, 16);
            label31.Name = "label31";
            label31.Size = new Size(350, 182);
            label31.TabIndex = 0;
            label31.Text = resources.GetString("label31.Text");
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label13.Location = new Point(13, 16);
            label13.Name = "label13";
            label13.Size = new Size(88, 13);
            label13.TabIndex = 23;
            label13.Text = "Bearer Token:";
            // 
            // textBoxBearerToken
            // 
            textBoxBearerToken.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxBearerToken.BorderStyle = BorderStyle.FixedSingle;
            textBoxBearerToken.Location = new Point(118, 13);
            textBoxBearerToken.Name = "textBoxBearerToken";
            textBoxBearerToken.PasswordChar = '*';
            textBoxBearerToken.Size = new Size(409, 20);
            textBoxBearerToken.TabIndex = 0;
            // 
            // labelRefreshToken
            // 
            labelRefreshToken.AutoSize = true;
            labelRefreshToken.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelRefreshToken.Location = new Point(13, 39);
            labelRefreshToken.Name = "labelRefreshToken";
            labelRefreshToken.Size = new Size(95, 13);
            labelRefreshToken.TabIndex = 32;
            labelRefreshToken.Text = "Refresh Token:";
            // 
            // textBoxRefreshToken
            // 
            textBoxRefreshToken.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxRefreshToken.BorderStyle = BorderStyle.FixedSingle;
            textBoxRefreshToken.Location = new Point(118, 36);
            textBoxRefreshToken.Name = "textBoxRefreshToken";
            textBoxRefreshToken.PasswordChar = '*';
            textBoxRefreshToken.Size = new Size(409, 20);
            textBoxRefreshToken.TabIndex = 2;
            textBoxRefreshToken.TextChanged += textBoxRefreshToken_TextChanged;
            // 
            // labelInfo
            // 
            labelInfo.AutoSize = true;
            labelInfo.Location = new Point(27, 36);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(275, 13);
            labelInfo.TabIndex = 57;
            labelInfo.Text = "Enter the Token URL below along with the Client Secret ";
            // 
            // buttonCopyRefresh
            // 
            buttonCopyRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCopyRefresh.FlatStyle = FlatStyle.Flat;
            buttonCopyRefresh.Image = OAuth2Wizard.Properties.Resources.Copy_16x;
            buttonCopyRefresh.Location = new Point(554, 36);
            buttonCopyRefresh.Margin = new Padding(0);
            buttonCopyRefresh.Name = "buttonCopyRefresh";
            buttonCopyRefresh.Size = new Size(21, 21);
            buttonCopyRefresh.TabIndex = 116;
            buttonCopyRefresh.TextImageRelation = TextImageRelation.ImageAboveText;
            buttonCopyRefresh.UseVisualStyleBackColor = true;
            buttonCopyRefresh.Click += buttonCopyRefresh_Click;
            // 
            // buttonCopyBearer
            // 
            buttonCopyBearer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCopyBearer.FlatStyle = FlatStyle.Flat;
            buttonCopyBearer.Image = OAuth2Wizard.Properties.Resources.Copy_16x;
            buttonCopyBearer.Location = new Point(554, 12);
            buttonCopyBearer.Margin = new Padding(0);
            buttonCopyBearer.Name = "buttonCopyBearer";
            buttonCopyBearer.Size = new Size(21, 21);
            buttonCopyBearer.TabIndex = 115;
            buttonCopyBearer.TextImageRelation = TextImageRelation.ImageAboveText;
            buttonCopyBearer.UseVisualStyleBackColor = true;
            buttonCopyBearer.Click += buttonCopyBearer_Click;
            // 
            // buttonRefresh
            // 
            buttonRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonRefresh.FlatStyle = FlatStyle.Flat;
            buttonRefresh.Image = OAuth2Wizard.Properties.Resources.PasswordBox_16x;
            buttonRefresh.Location = new Point(531, 36);
            buttonRefresh.Margin = new Padding(0);
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Size = new Size(21, 21);
            buttonRefresh.TabIndex = 3;
            buttonRefresh.TextImageRelation = TextImageRelation.ImageAboveText;
            buttonRefresh.UseVisualStyleBackColor = true;
            buttonRefresh.Click += buttonRefresh_Click;
            // 
            // buttonShowHideBearer
            // 
            buttonShowHideBearer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonShowHideBearer.FlatStyle = FlatStyle.Flat;
            buttonShowHideBearer.Image = OAuth2Wizard.Properties.Resources.PasswordBox_16x;
            buttonShowHideBearer.Location = new Point(531, 12);
            buttonShowHideBearer.Margin = new Padding(0);
            buttonShowHideBearer.Name = "buttonShowHideBearer";
            buttonShowHideBearer.Size = new Size(21, 21);
            buttonShowHideBearer.TabIndex = 1;
            buttonShowHideBearer.TextImageRelation = TextImageRelation.ImageAboveText;
            buttonShowHideBearer.UseVisualStyleBackColor = true;
            buttonShowHideBearer.Click += buttonShowHideBearer_Click;
            // 
            // panelTokens
            // 
            panelTokens.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelTokens.Controls.Add(buttonCopyRefresh);
            panelTokens.Controls.Add(textBoxBearerToken);
            panelTokens.Controls.Add(buttonCopyBearer);
            panelTokens.Controls.Add(label13);
            panelTokens.Controls.Add(buttonShowHideBearer);
            panelTokens.Controls.Add(buttonRefresh);
            panelTokens.Controls.Add(labelRefreshToken);
            panelTokens.Controls.Add(textBoxRefreshToken);
            panelTokens.Location = new Point(18, 309);
            panelTokens.Name = "panelTokens";
            panelTokens.Size = new Size(593, 60);
            panelTokens.TabIndex = 117;
            // 
            // pictureBoxServiceImg
            // 
            pictureBoxServiceImg.Image = (Image)resources.GetObject("pictureBoxServiceImg.Image");
            pictureBoxServiceImg.Location = new Point(33, 97);
            pictureBoxServiceImg.Name = "pictureBoxServiceImg";
            pictureBoxServiceImg.Size = new Size(317, 99);
            pictureBoxServiceImg.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBoxServiceImg.TabIndex = 118;
            pictureBoxServiceImg.TabStop = false;
            pictureBoxServiceImg.Visible = false;
            // 
            // ucBearerToken
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pictureBoxServiceImg);
            Controls.Add(panelHelpRootPath);
            Controls.Add(tabControlBearer);
            Controls.Add(labelInfo);
            Controls.Add(panelTokens);
            Name = "ucBearerToken";
            Size = new Size(632, 384);
            Load += ucBearerToken_Load;
            tabControlBearer.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxUserIdRequired).EndInit();
            panelURIParameters.ResumeLayout(false);
            panelURIParameters.PerformLayout();
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxBearerTokenURIParameters).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxHelpParams).EndInit();
            tabPage3.ResumeLayout(false);
            panelRefreshDetails.ResumeLayout(false);
            panelRefreshDetails.PerformLayout();
            panelHelpRootPath.ResumeLayout(false);
            panelHelpRootPath.PerformLayout();
            panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBoxCloseCache).EndInit();
            panelTokens.ResumeLayout(false);
            panelTokens.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxServiceImg).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
