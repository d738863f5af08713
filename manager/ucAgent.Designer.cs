namespace TelroVan
{
    partial class ucAgent
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.labelAgentName = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPause = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRun = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelStagingDB = new System.Windows.Forms.Label();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.pictureBoxLicense = new System.Windows.Forms.PictureBox();
            this.pictureBoxTarget = new System.Windows.Forms.PictureBox();
            this.pictureBoxSource = new System.Windows.Forms.PictureBox();
            this.pictureBoxAgent = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelEdition = new System.Windows.Forms.Label();
            this.toolStrip.SuspendLayout();
            this.panelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLicense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAgent)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAgentName
            // 
            this.labelAgentName.AutoEllipsis = true;
            this.labelAgentName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAgentName.Location = new System.Drawing.Point(5, 51);
            this.labelAgentName.Name = "labelAgentName";
            this.labelAgentName.Size = new System.Drawing.Size(154, 18);
            this.labelAgentName.TabIndex = 1;
            this.toolTip1.SetToolTip(this.labelAgentName, "Agent HTTP Address");
            this.labelAgentName.Click += new System.EventHandler(this.ControlOnClick);
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPause,
            this.toolStripButtonRun,
            this.toolStripButtonRemove});
            this.toolStrip.Location = new System.Drawing.Point(191, 5);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip.Size = new System.Drawing.Size(18, 76);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonPause
            // 
            this.toolStripButtonPause.AutoSize = false;
            this.toolStripButtonPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPause.Image = global::TelroVan.Properties.Resources.Pause_16x;
            this.toolStripButtonPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPause.Name = "toolStripButtonPause";
            this.toolStripButtonPause.Size = new System.Drawing.Size(17, 15);
            this.toolStripButtonPause.Text = "toolStripButton1";
            this.toolStripButtonPause.ToolTipText = "Pause all jobs";
            this.toolStripButtonPause.Click += new System.EventHandler(this.toolStripButtonPause_Click);
            // 
            // toolStripButtonRun
            // 
            this.toolStripButtonRun.AutoSize = false;
            this.toolStripButtonRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRun.Image = global::TelroVan.Properties.Resources.Run_16x;
            this.toolStripButtonRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRun.Name = "toolStripButtonRun";
            this.toolStripButtonRun.Size = new System.Drawing.Size(23, 15);
            this.toolStripButtonRun.Text = "toolStripButton1";
            this.toolStripButtonRun.ToolTipText = "Resume all jobs";
            this.toolStripButtonRun.Visible = false;
            this.toolStripButtonRun.Click += new System.EventHandler(this.toolStripButtonRun_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.AutoSize = false;
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemove.Image = global::TelroVan.Properties.Resources.Cancel_16x;
            this.toolStripButtonRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Size = new System.Drawing.Size(17, 15);
            this.toolStripButtonRemove.Text = "toolStripButton1";
            this.toolStripButtonRemove.ToolTipText = "Unregister agent";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(29, 9);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(55, 13);
            this.labelStatus.TabIndex = 3;
            this.labelStatus.Text = "LOADING";
            this.labelStatus.Click += new System.EventHandler(this.ControlOnClick);
            // 
            // labelStagingDB
            // 
            this.labelStagingDB.AutoSize = true;
            this.labelStagingDB.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStagingDB.Location = new System.Drawing.Point(6, 36);
            this.labelStagingDB.Name = "labelStagingDB";
            this.labelStagingDB.Size = new System.Drawing.Size(49, 12);
            this.labelStagingDB.TabIndex = 4;
            this.labelStagingDB.Text = "(loading...)";
            this.toolTip1.SetToolTip(this.labelStagingDB, "Stage  Database");
            this.labelStagingDB.Click += new System.EventHandler(this.ControlOnClick);
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.pictureBoxLicense);
            this.panelInfo.Controls.Add(this.pictureBoxTarget);
            this.panelInfo.Controls.Add(this.pictureBoxSource);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelInfo.Location = new System.Drawing.Point(169, 5);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.panelInfo.Size = new System.Drawing.Size(22, 76);
            this.panelInfo.TabIndex = 5;
            // 
            // pictureBoxLicense
            // 
            this.pictureBoxLicense.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBoxLicense.Image = global::TelroVan.Properties.Resources.CertificateError_16x;
            this.pictureBoxLicense.Location = new System.Drawing.Point(1, 34);
            this.pictureBoxLicense.Name = "pictureBoxLicense";
            this.pictureBoxLicense.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxLicense.TabIndex = 2;
            this.pictureBoxLicense.TabStop = false;
            // 
            // pictureBoxTarget
            // 
            this.pictureBoxTarget.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBoxTarget.Image = global::TelroVan.Properties.Resources.BuildSolution_16x1;
            this.pictureBoxTarget.Location = new System.Drawing.Point(1, 17);
            this.pictureBoxTarget.Name = "pictureBoxTarget";
            this.pictureBoxTarget.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxTarget.TabIndex = 1;
            this.pictureBoxTarget.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxTarget, "Sync Writer");
            // 
            // pictureBoxSource
            // 
            this.pictureBoxSource.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBoxSource.Image = global::TelroVan.Properties.Resources.Workflow_16x1;
            this.pictureBoxSource.Location = new System.Drawing.Point(1, 0);
            this.pictureBoxSource.Name = "pictureBoxSource";
            this.pictureBoxSource.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSource.TabIndex = 0;
            this.pictureBoxSource.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxSource, "Sync Reader");
            // 
            // pictureBoxAgent
            // 
            this.pictureBoxAgent.Image = global::TelroVan.Properties.Resources.ProcessOk_16x;
            this.pictureBoxAgent.Location = new System.Drawing.Point(7, 6);
            this.pictureBoxAgent.Name = "pictureBoxAgent";
            this.pictureBoxAgent.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxAgent.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxAgent.TabIndex = 0;
            this.pictureBoxAgent.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxAgent, "Agent Status");
            this.pictureBoxAgent.Click += new System.EventHandler(this.ControlOnClick);
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVersion.Location = new System.Drawing.Point(5, 27);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelVersion.Size = new System.Drawing.Size(0, 7);
            this.labelVersion.TabIndex = 6;
            this.toolTip1.SetToolTip(this.labelVersion, "Agent Version");
            this.labelVersion.Click += new System.EventHandler(this.ControlOnClick);
            // 
            // labelEdition
            // 
            this.labelEdition.AutoSize = true;
            this.labelEdition.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEdition.Location = new System.Drawing.Point(4, 67);
            this.labelEdition.Name = "labelEdition";
            this.labelEdition.Size = new System.Drawing.Size(49, 12);
            this.labelEdition.TabIndex = 7;
            this.labelEdition.Text = "(loading...)";
            this.toolTip1.SetToolTip(this.labelEdition, "Standard");
            // 
            // ucAgent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelEdition);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.labelStagingDB);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.labelAgentName);
            this.Controls.Add(this.pictureBoxAgent);
            this.Name = "ucAgent";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(214, 86);
            this.Click += new System.EventHandler(this.ucAgent_Click);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panelInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLicense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAgent)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxAgent;
        internal System.Windows.Forms.Label labelAgentName;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonPause;
        private System.Windows.Forms.ToolStripButton toolStripButtonRun;
        internal System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private System.Windows.Forms.Label labelStagingDB;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.PictureBox pictureBoxLicense;
        private System.Windows.Forms.PictureBox pictureBoxTarget;
        private System.Windows.Forms.PictureBox pictureBoxSource;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelEdition;
    }
}
