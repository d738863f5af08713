namespace TelroVan
{
    partial class ucSyncFolder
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
            this.panelLocalPath = new System.Windows.Forms.Panel();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.linkLabelPickPath = new System.Windows.Forms.LinkLabel();
            this.labelOutputPathDesc = new System.Windows.Forms.Label();
            this.labelOutputPath = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxFolderType = new System.Windows.Forms.ComboBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.panelDriveSettings = new System.Windows.Forms.Panel();
            this.linkLabelCreateIfNeeded = new System.Windows.Forms.LinkLabel();
            this.comboBoxDriveFolders = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.panelDriveConnection = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panelLocalPath.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelDriveSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLocalPath
            // 
            this.panelLocalPath.Controls.Add(this.textBoxPath);
            this.panelLocalPath.Controls.Add(this.linkLabelPickPath);
            this.panelLocalPath.Controls.Add(this.labelOutputPathDesc);
            this.panelLocalPath.Controls.Add(this.labelOutputPath);
            this.panelLocalPath.Location = new System.Drawing.Point(18, 51);
            this.panelLocalPath.Name = "panelLocalPath";
            this.panelLocalPath.Size = new System.Drawing.Size(556, 69);
            this.panelLocalPath.TabIndex = 34;
            // 
            // textBoxPath
            // 
            this.textBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPath.Location = new System.Drawing.Point(153, 9);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(358, 20);
            this.textBoxPath.TabIndex = 29;
            // 
            // linkLabelPickPath
            // 
            this.linkLabelPickPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelPickPath.AutoSize = true;
            this.linkLabelPickPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelPickPath.Location = new System.Drawing.Point(517, 13);
            this.linkLabelPickPath.Name = "linkLabelPickPath";
            this.linkLabelPickPath.Size = new System.Drawing.Size(34, 13);
            this.linkLabelPickPath.TabIndex = 30;
            this.linkLabelPickPath.TabStop = true;
            this.linkLabelPickPath.Text = "pick...";
            this.linkLabelPickPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelPickPath_LinkClicked);
            // 
            // labelOutputPathDesc
            // 
            this.labelOutputPathDesc.AutoSize = true;
            this.labelOutputPathDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOutputPathDesc.Location = new System.Drawing.Point(150, 32);
            this.labelOutputPathDesc.Name = "labelOutputPathDesc";
            this.labelOutputPathDesc.Size = new System.Drawing.Size(397, 13);
            this.labelOutputPathDesc.TabIndex = 31;
            this.labelOutputPathDesc.Text = "Select a local or UNC path where Sync Files are located; the path must already exist";
            // 
            // labelOutputPath
            // 
            this.labelOutputPath.AutoSize = true;
            this.labelOutputPath.Location = new System.Drawing.Point(15, 12);
            this.labelOutputPath.Name = "labelOutputPath";
            this.labelOutputPath.Size = new System.Drawing.Size(135, 13);
            this.labelOutputPath.TabIndex = 28;
            this.labelOutputPath.Text = "Sync File Local/UNC Path:";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Controls.Add(this.comboBoxFolderType);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(646, 29);
            this.panelTop.TabIndex = 33;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 26;
            this.label1.Text = "Target Sync:";
            // 
            // comboBoxFolderType
            // 
            this.comboBoxFolderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFolderType.FormattingEnabled = true;
            this.comboBoxFolderType.Items.AddRange(new object[] {
            "Local or UNC folder",
            "Cloud Drive (S3 Bucket/Azure Storage/FTP)"});
            this.comboBoxFolderType.Location = new System.Drawing.Point(153, 4);
            this.comboBoxFolderType.Name = "comboBoxFolderType";
            this.comboBoxFolderType.Size = new System.Drawing.Size(280, 21);
            this.comboBoxFolderType.TabIndex = 28;
            this.comboBoxFolderType.SelectedIndexChanged += new System.EventHandler(this.comboBoxFolderType_SelectedIndexChanged);
            // 
            // panelDriveSettings
            // 
            this.panelDriveSettings.Controls.Add(this.linkLabelCreateIfNeeded);
            this.panelDriveSettings.Controls.Add(this.comboBoxDriveFolders);
            this.panelDriveSettings.Controls.Add(this.label14);
            this.panelDriveSettings.Controls.Add(this.panelDriveConnection);
            this.panelDriveSettings.Controls.Add(this.label3);
            this.panelDriveSettings.Location = new System.Drawing.Point(18, 164);
            this.panelDriveSettings.Name = "panelDriveSettings";
            this.panelDriveSettings.Size = new System.Drawing.Size(556, 67);
            this.panelDriveSettings.TabIndex = 37;
            // 
            // linkLabelCreateIfNeeded
            // 
            this.linkLabelCreateIfNeeded.AutoSize = true;
            this.linkLabelCreateIfNeeded.Location = new System.Drawing.Point(361, 39);
            this.linkLabelCreateIfNeeded.Name = "linkLabelCreateIfNeeded";
            this.linkLabelCreateIfNeeded.Size = new System.Drawing.Size(103, 13);
            this.linkLabelCreateIfNeeded.TabIndex = 44;
            this.linkLabelCreateIfNeeded.TabStop = true;
            this.linkLabelCreateIfNeeded.Text = "Create if not found...";
            this.linkLabelCreateIfNeeded.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCreateIfNeeded_LinkClicked);
            // 
            // comboBoxDriveFolders
            // 
            this.comboBoxDriveFolders.FormattingEnabled = true;
            this.comboBoxDriveFolders.Location = new System.Drawing.Point(153, 35);
            this.comboBoxDriveFolders.Name = "comboBoxDriveFolders";
            this.comboBoxDriveFolders.Size = new System.Drawing.Size(202, 21);
            this.comboBoxDriveFolders.TabIndex = 43;
            this.comboBoxDriveFolders.DropDown += new System.EventHandler(this.comboBoxDriveFolders_DropDown);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(15, 38);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(128, 13);
            this.label14.TabIndex = 42;
            this.label14.Text = "Folder/Container/Bucket:";
            // 
            // panelDriveConnection
            // 
            this.panelDriveConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDriveConnection.Location = new System.Drawing.Point(152, 4);
            this.panelDriveConnection.Name = "panelDriveConnection";
            this.panelDriveConnection.Size = new System.Drawing.Size(395, 25);
            this.panelDriveConnection.TabIndex = 39;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(122, 13);
            this.label3.TabIndex = 40;
            this.label3.Text = "Cloud Drive Connection:";
            // 
            // ucSyncFolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelDriveSettings);
            this.Controls.Add(this.panelLocalPath);
            this.Controls.Add(this.panelTop);
            this.Name = "ucSyncFolder";
            this.Size = new System.Drawing.Size(646, 321);
            this.panelLocalPath.ResumeLayout(false);
            this.panelLocalPath.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelDriveSettings.ResumeLayout(false);
            this.panelDriveSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelLocalPath;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.LinkLabel linkLabelPickPath;
        private System.Windows.Forms.Label labelOutputPathDesc;
        private System.Windows.Forms.Label labelOutputPath;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxFolderType;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Panel panelDriveSettings;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelDriveConnection;
        private System.Windows.Forms.ComboBox comboBoxDriveFolders;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.LinkLabel linkLabelCreateIfNeeded;
    }
}
