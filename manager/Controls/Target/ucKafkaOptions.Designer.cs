namespace TelroVan.Controls.Target
{
    partial class ucKafkaOptions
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
            this.label54 = new System.Windows.Forms.Label();
            this.comboBoxKafkaKeySeparator = new System.Windows.Forms.ComboBox();
            this.label53 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.comboBoxQueueName = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label54.Location = new System.Drawing.Point(83, 53);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(184, 13);
            this.label54.TabIndex = 76;
            this.label54.Text = "Key Fields (Upsert Columns) separator";
            // 
            // comboBoxKafkaKeySeparator
            // 
            this.comboBoxKafkaKeySeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxKafkaKeySeparator.FormattingEnabled = true;
            this.comboBoxKafkaKeySeparator.Items.AddRange(new object[] {
            "",
            "|",
            ":",
            "_",
            "-",
            "#"});
            this.comboBoxKafkaKeySeparator.Location = new System.Drawing.Point(85, 29);
            this.comboBoxKafkaKeySeparator.MaximumSize = new System.Drawing.Size(300, 0);
            this.comboBoxKafkaKeySeparator.MinimumSize = new System.Drawing.Size(199, 0);
            this.comboBoxKafkaKeySeparator.Name = "comboBoxKafkaKeySeparator";
            this.comboBoxKafkaKeySeparator.Size = new System.Drawing.Size(199, 21);
            this.comboBoxKafkaKeySeparator.TabIndex = 75;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(3, 32);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(56, 13);
            this.label53.TabIndex = 74;
            this.label53.Text = "Separator:";
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(2, 8);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(68, 13);
            this.label49.TabIndex = 71;
            this.label49.Text = "Topic Name:";
            // 
            // comboBoxQueueName
            // 
            this.comboBoxQueueName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxQueueName.FormattingEnabled = true;
            this.comboBoxQueueName.Location = new System.Drawing.Point(85, 5);
            this.comboBoxQueueName.MaximumSize = new System.Drawing.Size(300, 0);
            this.comboBoxQueueName.MinimumSize = new System.Drawing.Size(199, 0);
            this.comboBoxQueueName.Name = "comboBoxQueueName";
            this.comboBoxQueueName.Size = new System.Drawing.Size(199, 21);
            this.comboBoxQueueName.TabIndex = 93;
            this.comboBoxQueueName.DropDown += new System.EventHandler(this.comboBoxQueueName_DropDown);
            // 
            // ucKafkaOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.comboBoxQueueName);
            this.Controls.Add(this.label54);
            this.Controls.Add(this.comboBoxKafkaKeySeparator);
            this.Controls.Add(this.label53);
            this.Controls.Add(this.label49);
            this.MinimumSize = new System.Drawing.Size(300, 70);
            this.Name = "ucKafkaOptions";
            this.Size = new System.Drawing.Size(300, 70);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label54;
        internal System.Windows.Forms.ComboBox comboBoxKafkaKeySeparator;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.ComboBox comboBoxQueueName;
    }
}
