namespace TelroVan.UI.Job
{
    partial class FormQuickSyncConsumer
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
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelLicenseInfo1 = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label28 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelConnection = new System.Windows.Forms.Panel();
            this.labelSourceDB = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelQueueDisplay = new System.Windows.Forms.Label();
            this.checkBoxIncludeMetadata = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeHeaders = new System.Windows.Forms.CheckBox();
            this.panelMessageGroupName = new System.Windows.Forms.Panel();
            this.textBoxPartitionKeys = new System.Windows.Forms.TextBox();
            this.labelPartitionKeys = new System.Windows.Forms.Label();
            this.textBoxMessageGroupName = new System.Windows.Forms.TextBox();
            this.labelMessageGroupName = new System.Windows.Forms.Label();
            this.panelTarget = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonAdvancedEditor = new System.Windows.Forms.Button();
            this.labelInfo = new System.Windows.Forms.Label();
            this.panelJobName = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxJobKey = new System.Windows.Forms.TextBox();
            this.labelJobKeyInfo = new System.Windows.Forms.Label();
            this.panelOutputPath = new System.Windows.Forms.Panel();
            this.comboBoxQueueName = new System.Windows.Forms.ComboBox();
            this.panelBottom.SuspendLayout();
            this.panelLicenseInfo1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.panelMessageGroupName.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelJobName.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelLicenseInfo1);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(5, 571);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(634, 47);
            this.panelBottom.TabIndex = 3;
            // 
            // panelLicenseInfo1
            // 
            this.panelLicenseInfo1.Controls.Add(this.pictureBox4);
            this.panelLicenseInfo1.Controls.Add(this.label28);
            this.panelLicenseInfo1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLicenseInfo1.Location = new System.Drawing.Point(0, 0);
            this.panelLicenseInfo1.Name = "panelLicenseInfo1";
            this.panelLicenseInfo1.Size = new System.Drawing.Size(433, 47);
            this.panelLicenseInfo1.TabIndex = 52;
            this.panelLicenseInfo1.Visible = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox4.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
            this.pictureBox4.Location = new System.Drawing.Point(5, 10);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(21, 24);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox4.TabIndex = 50;
            this.pictureBox4.TabStop = false;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new System.Drawing.Point(30, 16);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(354, 13);
            this.label28.TabIndex = 49;
            this.label28.Text = "Messaging consumers are not available with your current DataZen license.";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(466, 12);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(547, 12);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelConnection
            // 
            this.panelConnection.Location = new System.Drawing.Point(167, 114);
            this.panelConnection.Name = "panelConnection";
            this.panelConnection.Size = new System.Drawing.Size(449, 27);
            this.panelConnection.TabIndex = 19;
            // 
            // labelSourceDB
            // 
            this.labelSourceDB.AutoSize = true;
            this.labelSourceDB.Location = new System.Drawing.Point(20, 121);
            this.labelSourceDB.Name = "labelSourceDB";
            this.labelSourceDB.Size = new System.Drawing.Size(81, 13);
            this.labelSourceDB.TabIndex = 20;
            this.labelSourceDB.Text = "Source System:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(349, 151);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(132, 13);
            this.label7.TabIndex = 83;
            this.label7.Text = "Leave blank to use default";
            // 
            // labelQueueDisplay
            // 
            this.labelQueueDisplay.AutoSize = true;
            this.labelQueueDisplay.Location = new System.Drawing.Point(20, 150);
            this.labelQueueDisplay.Name = "labelQueueDisplay";
            this.labelQueueDisplay.Size = new System.Drawing.Size(98, 13);
            this.labelQueueDisplay.TabIndex = 82;
            this.labelQueueDisplay.Text = "Queue/Hub Name:";
            // 
            // checkBoxIncludeMetadata
            // 
            this.checkBoxIncludeMetadata.AutoSize = true;
            this.checkBoxIncludeMetadata.Location = new System.Drawing.Point(167, 178);
            this.checkBoxIncludeMetadata.Name = "checkBoxIncludeMetadata";
            this.checkBoxIncludeMetadata.Size = new System.Drawing.Size(108, 17);
            this.checkBoxIncludeMetadata.TabIndex = 84;
            this.checkBoxIncludeMetadata.Text = "Include metadata";
            this.checkBoxIncludeMetadata.UseVisualStyleBackColor = true;
            // 
            // checkBoxIncludeHeaders
            // 
            this.checkBoxIncludeHeaders.AutoSize = true;
            this.checkBoxIncludeHeaders.Location = new System.Drawing.Point(167, 199);
            this.checkBoxIncludeHeaders.Name = "checkBoxIncludeHeaders";
            this.checkBoxIncludeHeaders.Size = new System.Drawing.Size(102, 17);
            this.checkBoxIncludeHeaders.TabIndex = 85;
            this.checkBoxIncludeHeaders.Text = "Include headers";
            this.checkBoxIncludeHeaders.UseVisualStyleBackColor = true;
            // 
            // panelMessageGroupName
            // 
            this.panelMessageGroupName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMessageGroupName.Controls.Add(this.textBoxPartitionKeys);
            this.panelMessageGroupName.Controls.Add(this.labelPartitionKeys);
            this.panelMessageGroupName.Controls.Add(this.textBoxMessageGroupName);
            this.panelMessageGroupName.Controls.Add(this.labelMessageGroupName);
            this.panelMessageGroupName.Location = new System.Drawing.Point(319, 170);
            this.panelMessageGroupName.Name = "panelMessageGroupName";
            this.panelMessageGroupName.Size = new System.Drawing.Size(275, 48);
            this.panelMessageGroupName.TabIndex = 86;
            // 
            // textBoxPartitionKeys
            // 
            this.textBoxPartitionKeys.Location = new System.Drawing.Point(138, 24);
            this.textBoxPartitionKeys.Name = "textBoxPartitionKeys";
            this.textBoxPartitionKeys.Size = new System.Drawing.Size(134, 20);
            this.textBoxPartitionKeys.TabIndex = 81;
            // 
            // labelPartitionKeys
            // 
            this.labelPartitionKeys.AutoSize = true;
            this.labelPartitionKeys.Location = new System.Drawing.Point(3, 28);
            this.labelPartitionKeys.Name = "labelPartitionKeys";
            this.labelPartitionKeys.Size = new System.Drawing.Size(74, 13);
            this.labelPartitionKeys.TabIndex = 80;
            this.labelPartitionKeys.Text = "Partition Keys:";
            // 
            // textBoxMessageGroupName
            // 
            this.textBoxMessageGroupName.Location = new System.Drawing.Point(138, 3);
            this.textBoxMessageGroupName.Name = "textBoxMessageGroupName";
            this.textBoxMessageGroupName.Size = new System.Drawing.Size(134, 20);
            this.textBoxMessageGroupName.TabIndex = 0;
            // 
            // labelMessageGroupName
            // 
            this.labelMessageGroupName.AutoSize = true;
            this.labelMessageGroupName.Location = new System.Drawing.Point(3, 7);
            this.labelMessageGroupName.Name = "labelMessageGroupName";
            this.labelMessageGroupName.Size = new System.Drawing.Size(116, 13);
            this.labelMessageGroupName.TabIndex = 79;
            this.labelMessageGroupName.Text = "Message Group Name:";
            // 
            // panelTarget
            // 
            this.panelTarget.Location = new System.Drawing.Point(0, 232);
            this.panelTarget.Name = "panelTarget";
            this.panelTarget.Size = new System.Drawing.Size(629, 202);
            this.panelTarget.TabIndex = 87;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panel1);
            this.panelTop.Controls.Add(this.labelInfo);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(5, 5);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(634, 49);
            this.panelTop.TabIndex = 88;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonAdvancedEditor);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(423, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(211, 49);
            this.panel1.TabIndex = 6;
            // 
            // buttonAdvancedEditor
            // 
            this.buttonAdvancedEditor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.buttonAdvancedEditor.Image = global::TelroVan.Properties.Resources.ExpandArrow_16x;
            this.buttonAdvancedEditor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAdvancedEditor.Location = new System.Drawing.Point(3, 3);
            this.buttonAdvancedEditor.Name = "buttonAdvancedEditor";
            this.buttonAdvancedEditor.Size = new System.Drawing.Size(163, 40);
            this.buttonAdvancedEditor.TabIndex = 0;
            this.buttonAdvancedEditor.Text = "Open Advanced Editor...";
            this.buttonAdvancedEditor.UseVisualStyleBackColor = false;
            this.buttonAdvancedEditor.Click += new System.EventHandler(this.buttonAdvancedEditor_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelInfo.Location = new System.Drawing.Point(0, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(634, 49);
            this.labelInfo.TabIndex = 5;
            this.labelInfo.Text = "Create a message passthrough consumer. \r\nFor more options, open the Advanced Editor.";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelJobName
            // 
            this.panelJobName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelJobName.Controls.Add(this.label4);
            this.panelJobName.Controls.Add(this.textBoxJobKey);
            this.panelJobName.Controls.Add(this.labelJobKeyInfo);
            this.panelJobName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelJobName.Location = new System.Drawing.Point(5, 54);
            this.panelJobName.Name = "panelJobName";
            this.panelJobName.Size = new System.Drawing.Size(634, 49);
            this.panelJobName.TabIndex = 89;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Consumer Name:";
            // 
            // textBoxJobKey
            // 
            this.textBoxJobKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxJobKey.Location = new System.Drawing.Point(161, 11);
            this.textBoxJobKey.Name = "textBoxJobKey";
            this.textBoxJobKey.Size = new System.Drawing.Size(214, 26);
            this.textBoxJobKey.TabIndex = 0;
            // 
            // labelJobKeyInfo
            // 
            this.labelJobKeyInfo.AutoSize = true;
            this.labelJobKeyInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelJobKeyInfo.Location = new System.Drawing.Point(381, 19);
            this.labelJobKeyInfo.Name = "labelJobKeyInfo";
            this.labelJobKeyInfo.Size = new System.Drawing.Size(208, 13);
            this.labelJobKeyInfo.TabIndex = 10;
            this.labelJobKeyInfo.Text = "A friendly consumer name (must be unique)";
            // 
            // panelOutputPath
            // 
            this.panelOutputPath.Location = new System.Drawing.Point(5, 440);
            this.panelOutputPath.Name = "panelOutputPath";
            this.panelOutputPath.Size = new System.Drawing.Size(625, 104);
            this.panelOutputPath.TabIndex = 90;
            // 
            // comboBoxQueueName
            // 
            this.comboBoxQueueName.FormattingEnabled = true;
            this.comboBoxQueueName.Location = new System.Drawing.Point(167, 147);
            this.comboBoxQueueName.Name = "comboBoxQueueName";
            this.comboBoxQueueName.Size = new System.Drawing.Size(176, 21);
            this.comboBoxQueueName.TabIndex = 91;
            this.comboBoxQueueName.DropDown += new System.EventHandler(this.comboBoxQueueName_DropDown);
            // 
            // FormQuickSyncConsumer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 623);
            this.Controls.Add(this.comboBoxQueueName);
            this.Controls.Add(this.panelOutputPath);
            this.Controls.Add(this.panelJobName);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelTarget);
            this.Controls.Add(this.panelMessageGroupName);
            this.Controls.Add(this.checkBoxIncludeMetadata);
            this.Controls.Add(this.checkBoxIncludeHeaders);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labelQueueDisplay);
            this.Controls.Add(this.panelConnection);
            this.Controls.Add(this.labelSourceDB);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormQuickSyncConsumer";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New Messaging Consumer";
            this.panelBottom.ResumeLayout(false);
            this.panelLicenseInfo1.ResumeLayout(false);
            this.panelLicenseInfo1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.panelMessageGroupName.ResumeLayout(false);
            this.panelMessageGroupName.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelJobName.ResumeLayout(false);
            this.panelJobName.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelLicenseInfo1;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelConnection;
        private System.Windows.Forms.Label labelSourceDB;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelQueueDisplay;
        private System.Windows.Forms.CheckBox checkBoxIncludeMetadata;
        private System.Windows.Forms.CheckBox checkBoxIncludeHeaders;
        private System.Windows.Forms.Panel panelMessageGroupName;
        private System.Windows.Forms.TextBox textBoxPartitionKeys;
        private System.Windows.Forms.Label labelPartitionKeys;
        private System.Windows.Forms.TextBox textBoxMessageGroupName;
        private System.Windows.Forms.Label labelMessageGroupName;
        private System.Windows.Forms.Panel panelTarget;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Panel panelJobName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxJobKey;
        private System.Windows.Forms.Label labelJobKeyInfo;
        private System.Windows.Forms.Button buttonAdvancedEditor;
        private System.Windows.Forms.Panel panelOutputPath;
        private System.Windows.Forms.ComboBox comboBoxQueueName;
    }
}
