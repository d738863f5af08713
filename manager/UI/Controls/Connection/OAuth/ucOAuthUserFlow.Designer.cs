using System;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public partial class ucOAuthUserFlow : System.Windows.Forms.UserControl, IOAuthControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucOAuthUserFlow));
            this.buttonScopes = new System.Windows.Forms.Button();
            this.labelCodeSuccess = new System.Windows.Forms.Label();
            this.labelCodeErr = new System.Windows.Forms.Label();
            this.textBoxAccessToken = new System.Windows.Forms.TextBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonGetOAuthToken = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxScope = new System.Windows.Forms.TextBox();
            this.textBoxScopeParam = new System.Windows.Forms.TextBox();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxCodeParam = new System.Windows.Forms.TextBox();
            this.textBoxRedirect = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxClientId = new System.Windows.Forms.TextBox();
            this.textBoxRedirectParam = new System.Windows.Forms.TextBox();
            this.textBoxClientIdParam = new System.Windows.Forms.TextBox();
            this.labelClientId = new System.Windows.Forms.Label();
            this.panelNoAuthRequired = new System.Windows.Forms.Panel();
            this.textBoxStep1Message = new System.Windows.Forms.TextBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelDetails = new System.Windows.Forms.Panel();
            this.labelAuthURL = new System.Windows.Forms.Label();
            this.labelAdditionalInfo = new System.Windows.Forms.Label();
            this.labelListeningOn = new System.Windows.Forms.Label();
            this.buttonShowHideClientId = new System.Windows.Forms.Button();
            this.panelExtraInfo = new System.Windows.Forms.Panel();
            this.pictureBoxServiceImg = new System.Windows.Forms.PictureBox();
            this.panelNoAuthRequired.SuspendLayout();
            this.panelDetails.SuspendLayout();
            this.panelExtraInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServiceImg)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonScopes
            // 
            this.buttonScopes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonScopes.Location = new System.Drawing.Point(533, 44);
            this.buttonScopes.Name = "buttonScopes";
            this.buttonScopes.Size = new System.Drawing.Size(24, 20);
            this.buttonScopes.TabIndex = 72;
            this.buttonScopes.Text = "...";
            this.buttonScopes.UseVisualStyleBackColor = true;
            this.buttonScopes.Click += new System.EventHandler(this.buttonScopes_Click);
            // 
            // labelCodeSuccess
            // 
            this.labelCodeSuccess.AutoSize = true;
            this.labelCodeSuccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCodeSuccess.ForeColor = System.Drawing.Color.RoyalBlue;
            this.labelCodeSuccess.Location = new System.Drawing.Point(34, 319);
            this.labelCodeSuccess.Name = "labelCodeSuccess";
            this.labelCodeSuccess.Size = new System.Drawing.Size(170, 13);
            this.labelCodeSuccess.TabIndex = 71;
            this.labelCodeSuccess.Text = "SUCCESS. Please click Next.";
            this.labelCodeSuccess.Visible = false;
            // 
            // labelCodeErr
            // 
            this.labelCodeErr.AutoSize = true;
            this.labelCodeErr.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCodeErr.ForeColor = System.Drawing.Color.DarkRed;
            this.labelCodeErr.Location = new System.Drawing.Point(17, 318);
            this.labelCodeErr.Name = "labelCodeErr";
            this.labelCodeErr.Size = new System.Drawing.Size(56, 13);
            this.labelCodeErr.TabIndex = 70;
            this.labelCodeErr.Text = "ERROR: ";
            this.labelCodeErr.Visible = false;
            // 
            // textBoxAccessToken
            // 
            this.textBoxAccessToken.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAccessToken.BackColor = System.Drawing.Color.LightSalmon;
            this.textBoxAccessToken.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxAccessToken.Location = new System.Drawing.Point(166, 114);
            this.textBoxAccessToken.Name = "textBoxAccessToken";
            this.textBoxAccessToken.Size = new System.Drawing.Size(367, 20);
            this.textBoxAccessToken.TabIndex = 67;
            this.textBoxAccessToken.TextChanged += new System.EventHandler(this.textBoxAccessToken_TextChanged);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(164, 97);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(206, 13);
            this.labelTitle.TabIndex = 69;
            this.labelTitle.Text = "Authorization Code (access token):";
            // 
            // buttonGetOAuthToken
            // 
            this.buttonGetOAuthToken.BackColor = System.Drawing.Color.Bisque;
            this.buttonGetOAuthToken.Location = new System.Drawing.Point(12, 99);
            this.buttonGetOAuthToken.Name = "buttonGetOAuthToken";
            this.buttonGetOAuthToken.Size = new System.Drawing.Size(119, 47);
            this.buttonGetOAuthToken.TabIndex = 65;
            this.buttonGetOAuthToken.Text = "Start Client Authorization Flow...";
            this.buttonGetOAuthToken.UseVisualStyleBackColor = false;
            this.buttonGetOAuthToken.Click += new System.EventHandler(this.buttonGetOAuthToken_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(46, 13);
            this.label9.TabIndex = 68;
            this.label9.Text = "Scopes:";
            // 
            // textBoxScope
            // 
            this.textBoxScope.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxScope.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxScope.Location = new System.Drawing.Point(248, 45);
            this.textBoxScope.Name = "textBoxScope";
            this.textBoxScope.Size = new System.Drawing.Size(279, 20);
            this.textBoxScope.TabIndex = 64;
            // 
            // textBoxScopeParam
            // 
            this.textBoxScopeParam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxScopeParam.Location = new System.Drawing.Point(161, 45);
            this.textBoxScopeParam.Name = "textBoxScopeParam";
            this.textBoxScopeParam.Size = new System.Drawing.Size(81, 20);
            this.textBoxScopeParam.TabIndex = 63;
            this.textBoxScopeParam.Text = "scope";
            // 
            // textBoxCode
            // 
            this.textBoxCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxCode.Location = new System.Drawing.Point(248, 24);
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.Size = new System.Drawing.Size(279, 20);
            this.textBoxCode.TabIndex = 61;
            this.textBoxCode.Text = "code";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 27);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(85, 13);
            this.label8.TabIndex = 66;
            this.label8.Text = "Response Type:";
            // 
            // textBoxCodeParam
            // 
            this.textBoxCodeParam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxCodeParam.Location = new System.Drawing.Point(161, 24);
            this.textBoxCodeParam.Name = "textBoxCodeParam";
            this.textBoxCodeParam.Size = new System.Drawing.Size(81, 20);
            this.textBoxCodeParam.TabIndex = 59;
            this.textBoxCodeParam.Text = "response_type";
            // 
            // textBoxRedirect
            // 
            this.textBoxRedirect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRedirect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxRedirect.Location = new System.Drawing.Point(248, 1);
            this.textBoxRedirect.Name = "textBoxRedirect";
            this.textBoxRedirect.Size = new System.Drawing.Size(279, 20);
            this.textBoxRedirect.TabIndex = 58;
            this.textBoxRedirect.Text = "http://localhost";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 4);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 13);
            this.label7.TabIndex = 62;
            this.label7.Text = "Redirect URI:";
            // 
            // textBoxClientId
            // 
            this.textBoxClientId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxClientId.BackColor = System.Drawing.Color.LightSalmon;
            this.textBoxClientId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxClientId.Location = new System.Drawing.Point(290, 65);
            this.textBoxClientId.Name = "textBoxClientId";
            this.textBoxClientId.PasswordChar = '*';
            this.textBoxClientId.Size = new System.Drawing.Size(280, 20);
            this.textBoxClientId.TabIndex = 55;
            this.textBoxClientId.TextChanged += new System.EventHandler(this.textBoxClientId_TextChanged);
            // 
            // textBoxRedirectParam
            // 
            this.textBoxRedirectParam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxRedirectParam.Location = new System.Drawing.Point(161, 1);
            this.textBoxRedirectParam.Name = "textBoxRedirectParam";
            this.textBoxRedirectParam.Size = new System.Drawing.Size(81, 20);
            this.textBoxRedirectParam.TabIndex = 56;
            this.textBoxRedirectParam.Text = "redirect_uri";
            // 
            // textBoxClientIdParam
            // 
            this.textBoxClientIdParam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxClientIdParam.Location = new System.Drawing.Point(203, 65);
            this.textBoxClientIdParam.Name = "textBoxClientIdParam";
            this.textBoxClientIdParam.Size = new System.Drawing.Size(81, 20);
            this.textBoxClientIdParam.TabIndex = 53;
            this.textBoxClientIdParam.Text = "client_id";
            // 
            // labelClientId
            // 
            this.labelClientId.AutoSize = true;
            this.labelClientId.Location = new System.Drawing.Point(45, 68);
            this.labelClientId.Name = "labelClientId";
            this.labelClientId.Size = new System.Drawing.Size(120, 13);
            this.labelClientId.TabIndex = 57;
            this.labelClientId.Text = "Client Parameter and Id:";
            // 
            // panelNoAuthRequired
            // 
            this.panelNoAuthRequired.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelNoAuthRequired.Controls.Add(this.textBoxStep1Message);
            this.panelNoAuthRequired.Location = new System.Drawing.Point(33, 118);
            this.panelNoAuthRequired.Name = "panelNoAuthRequired";
            this.panelNoAuthRequired.Padding = new System.Windows.Forms.Padding(10, 10, 20, 10);
            this.panelNoAuthRequired.Size = new System.Drawing.Size(586, 167);
            this.panelNoAuthRequired.TabIndex = 74;
            this.panelNoAuthRequired.Visible = false;
            // 
            // textBoxStep1Message
            // 
            this.textBoxStep1Message.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxStep1Message.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxStep1Message.Location = new System.Drawing.Point(19, 43);
            this.textBoxStep1Message.Multiline = true;
            this.textBoxStep1Message.Name = "textBoxStep1Message";
            this.textBoxStep1Message.ReadOnly = true;
            this.textBoxStep1Message.Size = new System.Drawing.Size(544, 67);
            this.textBoxStep1Message.TabIndex = 1;
            this.textBoxStep1Message.Text = resources.GetString("textBoxStep1Message.Text");
            this.textBoxStep1Message.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(26, 27);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(260, 13);
            this.labelInfo.TabIndex = 76;
            this.labelInfo.Text = "Enter the necessary information below and click Next.";
            // 
            // panelDetails
            // 
            this.panelDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDetails.Controls.Add(this.labelAuthURL);
            this.panelDetails.Controls.Add(this.labelAdditionalInfo);
            this.panelDetails.Controls.Add(this.labelListeningOn);
            this.panelDetails.Controls.Add(this.textBoxAccessToken);
            this.panelDetails.Controls.Add(this.labelTitle);
            this.panelDetails.Controls.Add(this.buttonGetOAuthToken);
            this.panelDetails.Controls.Add(this.panelExtraInfo);
            this.panelDetails.Location = new System.Drawing.Point(36, 88);
            this.panelDetails.Name = "panelDetails";
            this.panelDetails.Size = new System.Drawing.Size(578, 227);
            this.panelDetails.TabIndex = 77;
            // 
            // labelAuthURL
            // 
            this.labelAuthURL.AutoSize = true;
            this.labelAuthURL.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAuthURL.Location = new System.Drawing.Point(16, 206);
            this.labelAuthURL.Name = "labelAuthURL";
            this.labelAuthURL.Size = new System.Drawing.Size(0, 13);
            this.labelAuthURL.TabIndex = 78;
            // 
            // labelAdditionalInfo
            // 
            this.labelAdditionalInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelAdditionalInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAdditionalInfo.Location = new System.Drawing.Point(16, 157);
            this.labelAdditionalInfo.Name = "labelAdditionalInfo";
            this.labelAdditionalInfo.Size = new System.Drawing.Size(559, 41);
            this.labelAdditionalInfo.TabIndex = 76;
            this.labelAdditionalInfo.Text = resources.GetString("labelAdditionalInfo.Text");
            this.labelAdditionalInfo.Visible = false;
            // 
            // labelListeningOn
            // 
            this.labelListeningOn.AutoSize = true;
            this.labelListeningOn.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelListeningOn.Location = new System.Drawing.Point(164, 137);
            this.labelListeningOn.Name = "labelListeningOn";
            this.labelListeningOn.Size = new System.Drawing.Size(75, 13);
            this.labelListeningOn.TabIndex = 75;
            this.labelListeningOn.Text = "http://localhost";
            this.labelListeningOn.Visible = false;
            // 
            // buttonShowHideClientId
            // 
            this.buttonShowHideClientId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonShowHideClientId.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowHideClientId.Image = global::OAuth2Wizard.Properties.Resources.PasswordBox_16x;
            this.buttonShowHideClientId.Location = new System.Drawing.Point(573, 64);
            this.buttonShowHideClientId.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShowHideClientId.Name = "buttonShowHideClientId";
            this.buttonShowHideClientId.Size = new System.Drawing.Size(21, 21);
            this.buttonShowHideClientId.TabIndex = 78;
            this.buttonShowHideClientId.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonShowHideClientId.UseVisualStyleBackColor = true;
            this.buttonShowHideClientId.Click += new System.EventHandler(this.buttonShowHideClientId_Click);
            // 
            // panelExtraInfo
            // 
            this.panelExtraInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelExtraInfo.Controls.Add(this.label7);
            this.panelExtraInfo.Controls.Add(this.label9);
            this.panelExtraInfo.Controls.Add(this.textBoxScope);
            this.panelExtraInfo.Controls.Add(this.buttonScopes);
            this.panelExtraInfo.Controls.Add(this.textBoxScopeParam);
            this.panelExtraInfo.Controls.Add(this.textBoxCode);
            this.panelExtraInfo.Controls.Add(this.textBoxRedirectParam);
            this.panelExtraInfo.Controls.Add(this.label8);
            this.panelExtraInfo.Controls.Add(this.textBoxRedirect);
            this.panelExtraInfo.Controls.Add(this.textBoxCodeParam);
            this.panelExtraInfo.Location = new System.Drawing.Point(6, 2);
            this.panelExtraInfo.Name = "panelExtraInfo";
            this.panelExtraInfo.Size = new System.Drawing.Size(560, 80);
            this.panelExtraInfo.TabIndex = 79;
            // 
            // pictureBoxServiceImg
            // 
            this.pictureBoxServiceImg.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxServiceImg.Image")));
            this.pictureBoxServiceImg.Location = new System.Drawing.Point(42, 68);
            this.pictureBoxServiceImg.Name = "pictureBoxServiceImg";
            this.pictureBoxServiceImg.Size = new System.Drawing.Size(317, 99);
            this.pictureBoxServiceImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxServiceImg.TabIndex = 79;
            this.pictureBoxServiceImg.TabStop = false;
            this.pictureBoxServiceImg.Visible = false;
            // 
            // ucOAuthUserFlow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxServiceImg);
            this.Controls.Add(this.buttonShowHideClientId);
            this.Controls.Add(this.panelDetails);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.textBoxClientId);
            this.Controls.Add(this.textBoxClientIdParam);
            this.Controls.Add(this.labelClientId);
            this.Controls.Add(this.labelCodeSuccess);
            this.Controls.Add(this.labelCodeErr);
            this.Controls.Add(this.panelNoAuthRequired);
            this.Name = "ucOAuthUserFlow";
            this.Size = new System.Drawing.Size(654, 357);
            this.Load += new System.EventHandler(this.ucOAuthUserFlow_Load);
            this.panelNoAuthRequired.ResumeLayout(false);
            this.panelNoAuthRequired.PerformLayout();
            this.panelDetails.ResumeLayout(false);
            this.panelDetails.PerformLayout();
            this.panelExtraInfo.ResumeLayout(false);
            this.panelExtraInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServiceImg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        string IOAuthControl.Name { get => this.Name; set => this.Name = value; }
    }
}
