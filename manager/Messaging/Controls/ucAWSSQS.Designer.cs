namespace TelroVan.Messaging.Controls
{
    partial class ucAWSSQS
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
            this.textBoxAWSSQSAccountID = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.textBoxAWSSQSAccessSecret = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.textBoxAWSSQSAccessKey = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.textBoxAWSSQSServiceURL = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.buttonShowHide1 = new System.Windows.Forms.Button();
            this.buttonShowHide2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxQueueName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonSearchQueues = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxAWSSQSAccountID
            // 
            this.textBoxAWSSQSAccountID.Location = new System.Drawing.Point(130, 90);
            this.textBoxAWSSQSAccountID.Name = "textBoxAWSSQSAccountID";
            this.textBoxAWSSQSAccountID.Size = new System.Drawing.Size(264, 20);
            this.textBoxAWSSQSAccountID.TabIndex = 5;
            this.textBoxAWSSQSAccountID.Tag = "READONLY";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(9, 93);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(92, 13);
            this.label25.TabIndex = 26;
            this.label25.Text = "AWS Account ID:";
            // 
            // textBoxAWSSQSAccessSecret
            // 
            this.textBoxAWSSQSAccessSecret.Location = new System.Drawing.Point(130, 68);
            this.textBoxAWSSQSAccessSecret.Name = "textBoxAWSSQSAccessSecret";
            this.textBoxAWSSQSAccessSecret.PasswordChar = '*';
            this.textBoxAWSSQSAccessSecret.Size = new System.Drawing.Size(264, 20);
            this.textBoxAWSSQSAccessSecret.TabIndex = 3;
            this.textBoxAWSSQSAccessSecret.Tag = "READONLY";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(9, 71);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(79, 13);
            this.label26.TabIndex = 24;
            this.label26.Text = "Access Secret:";
            // 
            // textBoxAWSSQSAccessKey
            // 
            this.textBoxAWSSQSAccessKey.Location = new System.Drawing.Point(130, 45);
            this.textBoxAWSSQSAccessKey.Name = "textBoxAWSSQSAccessKey";
            this.textBoxAWSSQSAccessKey.PasswordChar = '*';
            this.textBoxAWSSQSAccessKey.Size = new System.Drawing.Size(264, 20);
            this.textBoxAWSSQSAccessKey.TabIndex = 1;
            this.textBoxAWSSQSAccessKey.Tag = "READONLY";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(9, 48);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(66, 13);
            this.label27.TabIndex = 22;
            this.label27.Text = "Access Key:";
            // 
            // textBoxAWSSQSServiceURL
            // 
            this.textBoxAWSSQSServiceURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAWSSQSServiceURL.Location = new System.Drawing.Point(130, 6);
            this.textBoxAWSSQSServiceURL.Name = "textBoxAWSSQSServiceURL";
            this.textBoxAWSSQSServiceURL.Size = new System.Drawing.Size(302, 20);
            this.textBoxAWSSQSServiceURL.TabIndex = 0;
            this.textBoxAWSSQSServiceURL.Tag = "READONLY";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(8, 9);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(124, 13);
            this.label28.TabIndex = 20;
            this.label28.Text = "AWS SQS Service URL:";
            // 
            // buttonShowHide1
            // 
            this.buttonShowHide1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowHide1.Image = global::TelroVan.Properties.Resources.TextBox_16x;
            this.buttonShowHide1.Location = new System.Drawing.Point(397, 45);
            this.buttonShowHide1.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShowHide1.Name = "buttonShowHide1";
            this.buttonShowHide1.Size = new System.Drawing.Size(21, 21);
            this.buttonShowHide1.TabIndex = 2;
            this.buttonShowHide1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonShowHide1.UseVisualStyleBackColor = true;
            this.buttonShowHide1.Click += new System.EventHandler(this.buttonShowHide1_Click);
            // 
            // buttonShowHide2
            // 
            this.buttonShowHide2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowHide2.Image = global::TelroVan.Properties.Resources.TextBox_16x;
            this.buttonShowHide2.Location = new System.Drawing.Point(397, 68);
            this.buttonShowHide2.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShowHide2.Name = "buttonShowHide2";
            this.buttonShowHide2.Size = new System.Drawing.Size(21, 21);
            this.buttonShowHide2.TabIndex = 4;
            this.buttonShowHide2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonShowHide2.UseVisualStyleBackColor = true;
            this.buttonShowHide2.Click += new System.EventHandler(this.buttonShowHide2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 115);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 43;
            this.label1.Text = "Default Queue Name:";
            // 
            // textBoxQueueName
            // 
            this.textBoxQueueName.Location = new System.Drawing.Point(130, 112);
            this.textBoxQueueName.Name = "textBoxQueueName";
            this.textBoxQueueName.Size = new System.Drawing.Size(264, 20);
            this.textBoxQueueName.TabIndex = 6;
            this.textBoxQueueName.Tag = "READONLY";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(131, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(184, 12);
            this.label3.TabIndex = 45;
            this.label3.Text = "ex:  https://sqs.us-east-1.amazonaws.com";
            // 
            // buttonSearchQueues
            // 
            this.buttonSearchQueues.Location = new System.Drawing.Point(398, 110);
            this.buttonSearchQueues.Name = "buttonSearchQueues";
            this.buttonSearchQueues.Size = new System.Drawing.Size(29, 23);
            this.buttonSearchQueues.TabIndex = 82;
            this.buttonSearchQueues.Tag = "READONLY";
            this.buttonSearchQueues.Text = "...";
            this.buttonSearchQueues.UseVisualStyleBackColor = true;
            this.buttonSearchQueues.Click += new System.EventHandler(this.buttonSearchQueues_Click);
            // 
            // ucAWSSQS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonSearchQueues);
            this.Controls.Add(this.textBoxAWSSQSServiceURL);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxQueueName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonShowHide2);
            this.Controls.Add(this.buttonShowHide1);
            this.Controls.Add(this.textBoxAWSSQSAccountID);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.textBoxAWSSQSAccessSecret);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.textBoxAWSSQSAccessKey);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.label28);
            this.Name = "ucAWSSQS";
            this.Size = new System.Drawing.Size(450, 142);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxAWSSQSAccountID;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBoxAWSSQSAccessSecret;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox textBoxAWSSQSAccessKey;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox textBoxAWSSQSServiceURL;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button buttonShowHide1;
        private System.Windows.Forms.Button buttonShowHide2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxQueueName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonSearchQueues;
    }
}
