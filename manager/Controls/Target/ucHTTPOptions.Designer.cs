namespace TelroVan.Controls.Target
{
    partial class ucHTTPOptions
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
            this.labelUpsertHeaders = new System.Windows.Forms.Label();
            this.linkLabelUpsertHeaders = new System.Windows.Forms.LinkLabel();
            this.comboBoxUpsertContentType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxHttpURI = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxUpsertVerb = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.pictureBoxFunctionFileName = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionFileName)).BeginInit();
            this.SuspendLayout();
            // 
            // labelUpsertHeaders
            // 
            this.labelUpsertHeaders.AutoSize = true;
            this.labelUpsertHeaders.Location = new System.Drawing.Point(138, 54);
            this.labelUpsertHeaders.Name = "labelUpsertHeaders";
            this.labelUpsertHeaders.Size = new System.Drawing.Size(0, 13);
            this.labelUpsertHeaders.TabIndex = 65;
            this.labelUpsertHeaders.Visible = false;
            // 
            // linkLabelUpsertHeaders
            // 
            this.linkLabelUpsertHeaders.AutoSize = true;
            this.linkLabelUpsertHeaders.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelUpsertHeaders.Location = new System.Drawing.Point(3, 54);
            this.linkLabelUpsertHeaders.Name = "linkLabelUpsertHeaders";
            this.linkLabelUpsertHeaders.Size = new System.Drawing.Size(120, 13);
            this.linkLabelUpsertHeaders.TabIndex = 64;
            this.linkLabelUpsertHeaders.TabStop = true;
            this.linkLabelUpsertHeaders.Text = "Custom HTTP Headers...";
            this.linkLabelUpsertHeaders.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUpsertHeaders_LinkClicked);
            // 
            // comboBoxUpsertContentType
            // 
            this.comboBoxUpsertContentType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxUpsertContentType.FormattingEnabled = true;
            this.comboBoxUpsertContentType.Items.AddRange(new object[] {
            "application/x-www-form-urlencoded",
            "application/xml",
            "application/json",
            "text/csv",
            "text/html",
            "text/plain"});
            this.comboBoxUpsertContentType.Location = new System.Drawing.Point(316, 6);
            this.comboBoxUpsertContentType.Name = "comboBoxUpsertContentType";
            this.comboBoxUpsertContentType.Size = new System.Drawing.Size(99, 21);
            this.comboBoxUpsertContentType.TabIndex = 63;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(227, 3);
            this.label6.Name = "label6";
            this.label6.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label6.Size = new System.Drawing.Size(79, 23);
            this.label6.TabIndex = 62;
            this.label6.Text = "Content Type:";
            // 
            // textBoxHttpURI
            // 
            this.textBoxHttpURI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxHttpURI.Location = new System.Drawing.Point(92, 29);
            this.textBoxHttpURI.Name = "textBoxHttpURI";
            this.textBoxHttpURI.Size = new System.Drawing.Size(297, 20);
            this.textBoxHttpURI.TabIndex = 61;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 26);
            this.label7.Name = "label7";
            this.label7.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label7.Size = new System.Drawing.Size(66, 23);
            this.label7.TabIndex = 60;
            this.label7.Text = "HTTP URI:";
            // 
            // comboBoxUpsertVerb
            // 
            this.comboBoxUpsertVerb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUpsertVerb.FormattingEnabled = true;
            this.comboBoxUpsertVerb.Items.AddRange(new object[] {
            "GET",
            "PATCH",
            "POST",
            "PUT",
            "DELETE"});
            this.comboBoxUpsertVerb.Location = new System.Drawing.Point(92, 6);
            this.comboBoxUpsertVerb.Name = "comboBoxUpsertVerb";
            this.comboBoxUpsertVerb.Size = new System.Drawing.Size(117, 21);
            this.comboBoxUpsertVerb.TabIndex = 59;
            this.comboBoxUpsertVerb.SelectedIndexChanged += new System.EventHandler(this.comboBoxUpsertVerb_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 3);
            this.label10.Name = "label10";
            this.label10.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label10.Size = new System.Drawing.Size(69, 23);
            this.label10.TabIndex = 58;
            this.label10.Text = "HTTP Verb:";
            // 
            // pictureBoxFunctionFileName
            // 
            this.pictureBoxFunctionFileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxFunctionFileName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.pictureBoxFunctionFileName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFunctionFileName.Image = global::TelroVan.Properties.Resources.ScalarFunction_16x;
            this.pictureBoxFunctionFileName.Location = new System.Drawing.Point(395, 31);
            this.pictureBoxFunctionFileName.Name = "pictureBoxFunctionFileName";
            this.pictureBoxFunctionFileName.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxFunctionFileName.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFunctionFileName.TabIndex = 92;
            this.pictureBoxFunctionFileName.TabStop = false;
            this.pictureBoxFunctionFileName.Click += new System.EventHandler(this.pictureBoxFunctionFileName_Click);
            // 
            // ucHTTPOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBoxFunctionFileName);
            this.Controls.Add(this.labelUpsertHeaders);
            this.Controls.Add(this.linkLabelUpsertHeaders);
            this.Controls.Add(this.comboBoxUpsertContentType);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxHttpURI);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.comboBoxUpsertVerb);
            this.Controls.Add(this.label10);
            this.Name = "ucHTTPOptions";
            this.Size = new System.Drawing.Size(424, 76);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFunctionFileName)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Label labelUpsertHeaders;
        private System.Windows.Forms.LinkLabel linkLabelUpsertHeaders;
        internal System.Windows.Forms.ComboBox comboBoxUpsertContentType;
        private System.Windows.Forms.Label label6;
        internal System.Windows.Forms.TextBox textBoxHttpURI;
        private System.Windows.Forms.Label label7;
        internal System.Windows.Forms.ComboBox comboBoxUpsertVerb;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBoxFunctionFileName;
    }
}
