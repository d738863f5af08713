namespace TelroVan.Controls.Target
{
    partial class ucAzEventHubOptions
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
            this.label20 = new System.Windows.Forms.Label();
            this.textBoxMessageId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxCorrelationId = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxEventHub = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 2);
            this.label20.Name = "label20";
            this.label20.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label20.Size = new System.Drawing.Size(97, 23);
            this.label20.TabIndex = 67;
            this.label20.Text = "Event Hub Name:";
            // 
            // textBoxMessageId
            // 
            this.textBoxMessageId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMessageId.Location = new System.Drawing.Point(114, 26);
            this.textBoxMessageId.Name = "textBoxMessageId";
            this.textBoxMessageId.Size = new System.Drawing.Size(161, 20);
            this.textBoxMessageId.TabIndex = 70;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 24);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label1.Size = new System.Drawing.Size(70, 23);
            this.label1.TabIndex = 69;
            this.label1.Text = "Message Id:";
            // 
            // textBoxCorrelationId
            // 
            this.textBoxCorrelationId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCorrelationId.Location = new System.Drawing.Point(114, 48);
            this.textBoxCorrelationId.Name = "textBoxCorrelationId";
            this.textBoxCorrelationId.Size = new System.Drawing.Size(161, 20);
            this.textBoxCorrelationId.TabIndex = 72;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 46);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label2.Size = new System.Drawing.Size(77, 23);
            this.label2.TabIndex = 71;
            this.label2.Text = "Correlation Id:";
            // 
            // comboBoxEventHub
            // 
            this.comboBoxEventHub.FormattingEnabled = true;
            this.comboBoxEventHub.Location = new System.Drawing.Point(114, 4);
            this.comboBoxEventHub.Name = "comboBoxEventHub";
            this.comboBoxEventHub.Size = new System.Drawing.Size(161, 21);
            this.comboBoxEventHub.TabIndex = 73;
            this.comboBoxEventHub.DropDown += new System.EventHandler(this.comboBoxEventHub_DropDown);
            // 
            // ucAzEventHubOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.comboBoxEventHub);
            this.Controls.Add(this.textBoxCorrelationId);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxMessageId);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label20);
            this.Name = "ucAzEventHubOptions";
            this.Size = new System.Drawing.Size(289, 75);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label20;
        internal System.Windows.Forms.TextBox textBoxMessageId;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox textBoxCorrelationId;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxEventHub;
    }
}
