namespace TelroVan.Stores.Controls
{
    partial class ucAzContainerStore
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
            this.panelAzureBlobContainerOptions = new System.Windows.Forms.Panel();
            this.linkLabelCreateIfNeeded = new System.Windows.Forms.LinkLabel();
            this.comboBoxContainer = new System.Windows.Forms.ComboBox();
            this.buttonShowHide = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxAzureContainerCS = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panelAzureBlobContainerOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAzureBlobContainerOptions
            // 
            this.panelAzureBlobContainerOptions.Controls.Add(this.linkLabelCreateIfNeeded);
            this.panelAzureBlobContainerOptions.Controls.Add(this.comboBoxContainer);
            this.panelAzureBlobContainerOptions.Controls.Add(this.buttonShowHide);
            this.panelAzureBlobContainerOptions.Controls.Add(this.label1);
            this.panelAzureBlobContainerOptions.Controls.Add(this.labelInfo);
            this.panelAzureBlobContainerOptions.Controls.Add(this.label3);
            this.panelAzureBlobContainerOptions.Controls.Add(this.textBoxAzureContainerCS);
            this.panelAzureBlobContainerOptions.Controls.Add(this.label6);
            this.panelAzureBlobContainerOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAzureBlobContainerOptions.Location = new System.Drawing.Point(0, 0);
            this.panelAzureBlobContainerOptions.Name = "panelAzureBlobContainerOptions";
            this.panelAzureBlobContainerOptions.Size = new System.Drawing.Size(429, 72);
            this.panelAzureBlobContainerOptions.TabIndex = 38;
            this.panelAzureBlobContainerOptions.Visible = false;
            // 
            // linkLabelCreateIfNeeded
            // 
            this.linkLabelCreateIfNeeded.AutoSize = true;
            this.linkLabelCreateIfNeeded.Location = new System.Drawing.Point(325, 34);
            this.linkLabelCreateIfNeeded.Name = "linkLabelCreateIfNeeded";
            this.linkLabelCreateIfNeeded.Size = new System.Drawing.Size(47, 13);
            this.linkLabelCreateIfNeeded.TabIndex = 46;
            this.linkLabelCreateIfNeeded.TabStop = true;
            this.linkLabelCreateIfNeeded.Text = "Create...";
            this.linkLabelCreateIfNeeded.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCreateIfNeeded_LinkClicked);
            // 
            // comboBoxContainer
            // 
            this.comboBoxContainer.FormattingEnabled = true;
            this.comboBoxContainer.Location = new System.Drawing.Point(132, 29);
            this.comboBoxContainer.Name = "comboBoxContainer";
            this.comboBoxContainer.Size = new System.Drawing.Size(187, 21);
            this.comboBoxContainer.TabIndex = 39;
            this.comboBoxContainer.Tag = "READONLY";
            this.comboBoxContainer.DropDown += new System.EventHandler(this.comboBoxContainer_DropDown);
            // 
            // buttonShowHide
            // 
            this.buttonShowHide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonShowHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowHide.Image = global::TelroVan.Properties.Resources.TextBox_16x;
            this.buttonShowHide.Location = new System.Drawing.Point(394, 5);
            this.buttonShowHide.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShowHide.Name = "buttonShowHide";
            this.buttonShowHide.Size = new System.Drawing.Size(21, 21);
            this.buttonShowHide.TabIndex = 38;
            this.buttonShowHide.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonShowHide.UseVisualStyleBackColor = true;
            this.buttonShowHide.Click += new System.EventHandler(this.buttonShowHide_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 37;
            this.label1.Text = "Account Name:";
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInfo.Location = new System.Drawing.Point(134, 54);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(0, 13);
            this.labelInfo.TabIndex = 36;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Blob Container:";
            // 
            // textBoxAzureContainerCS
            // 
            this.textBoxAzureContainerCS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAzureContainerCS.Location = new System.Drawing.Point(132, 6);
            this.textBoxAzureContainerCS.Name = "textBoxAzureContainerCS";
            this.textBoxAzureContainerCS.PasswordChar = '*';
            this.textBoxAzureContainerCS.Size = new System.Drawing.Size(258, 20);
            this.textBoxAzureContainerCS.TabIndex = 15;
            this.textBoxAzureContainerCS.Tag = "READONLY";
            this.textBoxAzureContainerCS.TextChanged += new System.EventHandler(this.textBoxAzureContainerCS_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(94, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "Connection String:";
            // 
            // ucAzContainerStore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelAzureBlobContainerOptions);
            this.Name = "ucAzContainerStore";
            this.Size = new System.Drawing.Size(429, 75);
            this.panelAzureBlobContainerOptions.ResumeLayout(false);
            this.panelAzureBlobContainerOptions.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelAzureBlobContainerOptions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxAzureContainerCS;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonShowHide;
        private System.Windows.Forms.ComboBox comboBoxContainer;
        private System.Windows.Forms.LinkLabel linkLabelCreateIfNeeded;
    }
}
