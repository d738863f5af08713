using System.Drawing;

namespace TelroVan.UI.Controls.Components
{
    partial class ucComponent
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
            this.panelAdapterItem = new System.Windows.Forms.Panel();
            this.panelUpgradeReq = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelUpgradeReq = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelEdition = new System.Windows.Forms.Label();
            this.labelLatestVersion = new System.Windows.Forms.Label();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.buttonLOCAL = new System.Windows.Forms.Button();
            this.buttonFree = new System.Windows.Forms.Button();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.labelAdapterName = new System.Windows.Forms.Label();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.panelAdapterItem.SuspendLayout();
            this.panelUpgradeReq.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // panelAdapterItem
            // 
            this.panelAdapterItem.BackColor = System.Drawing.Color.White;
            this.panelAdapterItem.Controls.Add(this.panelUpgradeReq);
            this.panelAdapterItem.Controls.Add(this.labelDescription);
            this.panelAdapterItem.Controls.Add(this.labelEdition);
            this.panelAdapterItem.Controls.Add(this.labelLatestVersion);
            this.panelAdapterItem.Controls.Add(this.panelHeader);
            this.panelAdapterItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAdapterItem.Location = new System.Drawing.Point(2, 2);
            this.panelAdapterItem.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panelAdapterItem.Name = "panelAdapterItem";
            this.panelAdapterItem.Padding = new System.Windows.Forms.Padding(3);
            this.panelAdapterItem.Size = new System.Drawing.Size(376, 76);
            this.panelAdapterItem.TabIndex = 13;
            this.panelAdapterItem.Click += new System.EventHandler(this.panelAdapterItem_Click);
            this.panelAdapterItem.MouseEnter += new System.EventHandler(this.panelAdapterItem_MouseEnter);
            this.panelAdapterItem.MouseLeave += new System.EventHandler(this.panelAdapterItem_MouseLeave);
            // 
            // panelUpgradeReq
            // 
            this.panelUpgradeReq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUpgradeReq.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panelUpgradeReq.Controls.Add(this.pictureBox1);
            this.panelUpgradeReq.Controls.Add(this.labelUpgradeReq);
            this.panelUpgradeReq.Location = new System.Drawing.Point(144, 47);
            this.panelUpgradeReq.Name = "panelUpgradeReq";
            this.panelUpgradeReq.Size = new System.Drawing.Size(226, 26);
            this.panelUpgradeReq.TabIndex = 4;
            this.panelUpgradeReq.Visible = false;
            this.panelUpgradeReq.Click += new System.EventHandler(this.labelLatestVersion_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::DZOpenAPIControls.Properties.Resources.StatusWarning_16x;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(38, 26);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.labelLatestVersion_Click);
            // 
            // labelUpgradeReq
            // 
            this.labelUpgradeReq.AutoSize = true;
            this.labelUpgradeReq.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUpgradeReq.ForeColor = System.Drawing.Color.OrangeRed;
            this.labelUpgradeReq.Location = new System.Drawing.Point(43, 7);
            this.labelUpgradeReq.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelUpgradeReq.Name = "labelUpgradeReq";
            this.labelUpgradeReq.Size = new System.Drawing.Size(135, 13);
            this.labelUpgradeReq.TabIndex = 17;
            this.labelUpgradeReq.Text = "An upgrade is required";
            this.labelUpgradeReq.Visible = false;
            this.labelUpgradeReq.Click += new System.EventHandler(this.labelLatestVersion_Click);
            // 
            // labelDescription
            // 
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescription.Location = new System.Drawing.Point(3, 31);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(370, 16);
            this.labelDescription.TabIndex = 1;
            this.labelDescription.Text = "<description>";
            this.labelDescription.Click += new System.EventHandler(this.labelDescription_Click);
            this.labelDescription.MouseEnter += new System.EventHandler(this.labelDescription_MouseEnter);
            this.labelDescription.MouseLeave += new System.EventHandler(this.labelDescription_MouseLeave);
            // 
            // labelEdition
            // 
            this.labelEdition.AutoSize = true;
            this.labelEdition.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelEdition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEdition.Location = new System.Drawing.Point(3, 47);
            this.labelEdition.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelEdition.Name = "labelEdition";
            this.labelEdition.Size = new System.Drawing.Size(50, 13);
            this.labelEdition.TabIndex = 16;
            this.labelEdition.Text = "<edition>";
            this.labelEdition.Visible = false;
            this.labelEdition.Click += new System.EventHandler(this.labelLatestVersion_Click);
            // 
            // labelLatestVersion
            // 
            this.labelLatestVersion.AutoSize = true;
            this.labelLatestVersion.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelLatestVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLatestVersion.Location = new System.Drawing.Point(3, 60);
            this.labelLatestVersion.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelLatestVersion.Name = "labelLatestVersion";
            this.labelLatestVersion.Size = new System.Drawing.Size(53, 13);
            this.labelLatestVersion.TabIndex = 13;
            this.labelLatestVersion.Text = "<version>";
            this.labelLatestVersion.Visible = false;
            this.labelLatestVersion.Click += new System.EventHandler(this.labelLatestVersion_Click);
            this.labelLatestVersion.MouseEnter += new System.EventHandler(this.labelLatestVersion_MouseEnter);
            this.labelLatestVersion.MouseLeave += new System.EventHandler(this.labelLatestVersion_MouseLeave);
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.buttonFree);
            this.panelHeader.Controls.Add(this.labelAdapterName);
            this.panelHeader.Controls.Add(this.buttonLOCAL);
            this.panelHeader.Controls.Add(this.buttonPreview);
            this.panelHeader.Controls.Add(this.pictureBoxIcon);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(3, 3);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(370, 28);
            this.panelHeader.TabIndex = 15;
            this.panelHeader.Click += new System.EventHandler(this.labelDescription_Click);
            this.panelHeader.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelHeader_MouseClick);
            this.panelHeader.MouseEnter += new System.EventHandler(this.panelHeader_MouseEnter);
            this.panelHeader.MouseLeave += new System.EventHandler(this.panelHeader_MouseLeave);
            // 
            // buttonLOCAL
            // 
            this.buttonLOCAL.BackColor = System.Drawing.Color.SkyBlue;
            this.buttonLOCAL.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonLOCAL.Enabled = false;
            this.buttonLOCAL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLOCAL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonLOCAL.ForeColor = System.Drawing.Color.Black;
            this.buttonLOCAL.Location = new System.Drawing.Point(216, 0);
            this.buttonLOCAL.Name = "buttonLOCAL";
            this.buttonLOCAL.Size = new System.Drawing.Size(56, 28);
            this.buttonLOCAL.TabIndex = 4;
            this.buttonLOCAL.Text = "local";
            this.buttonLOCAL.UseVisualStyleBackColor = false;
            this.buttonLOCAL.Visible = false;
            this.buttonLOCAL.Click += new System.EventHandler(this.labelDescription_Click);
            // 
            // buttonFree
            // 
            this.buttonFree.BackColor = System.Drawing.Color.AliceBlue;
            this.buttonFree.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonFree.Enabled = false;
            this.buttonFree.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonFree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonFree.ForeColor = System.Drawing.Color.Black;
            this.buttonFree.Location = new System.Drawing.Point(160, 0);
            this.buttonFree.Name = "buttonFree";
            this.buttonFree.Size = new System.Drawing.Size(56, 28);
            this.buttonFree.TabIndex = 3;
            this.buttonFree.Text = "free";
            this.buttonFree.UseVisualStyleBackColor = false;
            this.buttonFree.Visible = false;
            this.buttonFree.Click += new System.EventHandler(this.labelDescription_Click);
            // 
            // buttonPreview
            // 
            this.buttonPreview.BackColor = System.Drawing.Color.MistyRose;
            this.buttonPreview.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonPreview.Enabled = false;
            this.buttonPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonPreview.ForeColor = System.Drawing.Color.Black;
            this.buttonPreview.Location = new System.Drawing.Point(272, 0);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(56, 28);
            this.buttonPreview.TabIndex = 2;
            this.buttonPreview.Text = "preview";
            this.buttonPreview.UseVisualStyleBackColor = false;
            this.buttonPreview.Visible = false;
            this.buttonPreview.Click += new System.EventHandler(this.labelDescription_Click);
            // 
            // labelAdapterName
            // 
            this.labelAdapterName.AutoSize = true;
            this.labelAdapterName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAdapterName.Location = new System.Drawing.Point(2, 5);
            this.labelAdapterName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelAdapterName.Name = "labelAdapterName";
            this.labelAdapterName.Size = new System.Drawing.Size(65, 17);
            this.labelAdapterName.TabIndex = 1;
            this.labelAdapterName.Text = "<name>";
            this.labelAdapterName.Click += new System.EventHandler(this.labelDescription_Click);
            // 
            // panelContainer
            // 
            this.panelContainer.BackColor = System.Drawing.Color.Transparent;
            this.panelContainer.Controls.Add(this.panelAdapterItem);
            this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContainer.Location = new System.Drawing.Point(0, 0);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Padding = new System.Windows.Forms.Padding(2);
            this.panelContainer.Size = new System.Drawing.Size(380, 80);
            this.panelContainer.TabIndex = 15;
            // 
            // pictureBoxIcon
            // 
            this.pictureBoxIcon.BackColor = System.Drawing.Color.White;
            this.pictureBoxIcon.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBoxIcon.ImageLocation = "";
            this.pictureBoxIcon.Location = new System.Drawing.Point(328, 0);
            this.pictureBoxIcon.Name = "pictureBoxIcon";
            this.pictureBoxIcon.Size = new System.Drawing.Size(42, 28);
            this.pictureBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxIcon.TabIndex = 14;
            this.pictureBoxIcon.TabStop = false;
            this.pictureBoxIcon.Visible = false;
            this.pictureBoxIcon.Click += new System.EventHandler(this.labelDescription_Click);
            // 
            // ucComponent
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Controls.Add(this.panelContainer);
            this.MinimumSize = new System.Drawing.Size(380, 80);
            this.Name = "ucComponent";
            this.Size = new System.Drawing.Size(380, 80);
            this.panelAdapterItem.ResumeLayout(false);
            this.panelAdapterItem.PerformLayout();
            this.panelUpgradeReq.ResumeLayout(false);
            this.panelUpgradeReq.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelAdapterItem;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelLatestVersion;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Button buttonFree;
        private System.Windows.Forms.Button buttonPreview;
        private System.Windows.Forms.Label labelAdapterName;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.Label labelEdition;
        private System.Windows.Forms.Panel panelUpgradeReq;
        private System.Windows.Forms.Label labelUpgradeReq;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonLOCAL;
    }
}
