namespace TelroVan.Messaging.Controls
{
    partial class ucAzEventHub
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
            if (disposing && components != null)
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
            label1 = new System.Windows.Forms.Label();
            textBoxConnectionString = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            textBoxEventHubName = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            textBoxConsumerGroup = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            numericUpDownMaxRetries = new System.Windows.Forms.NumericUpDown();
            label5 = new System.Windows.Forms.Label();
            numericUpDownRetryDelay = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)numericUpDownMaxRetries).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRetryDelay).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(11, 10);
            label1.Name = "label1";
            label1.Text = "Connection String:";
            // 
            // textBoxConnectionString
            // 
            textBoxConnectionString.Location = new System.Drawing.Point(133, 7);
            textBoxConnectionString.Name = "textBoxConnectionString";
            textBoxConnectionString.PasswordChar = '*';
            textBoxConnectionString.Size = new System.Drawing.Size(250, 20);
            textBoxConnectionString.TabIndex = 0;
            textBoxConnectionString.Tag = "READONLY";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(11, 32);
            label2.Name = "label2";
            label2.Text = "Event Hub Name:";
            // 
            // textBoxEventHubName
            // 
            textBoxEventHubName.Location = new System.Drawing.Point(133, 29);
            textBoxEventHubName.Name = "textBoxEventHubName";
            textBoxEventHubName.Size = new System.Drawing.Size(160, 20);
            textBoxEventHubName.TabIndex = 1;
            textBoxEventHubName.Tag = "READONLY";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(11, 54);
            label3.Name = "label3";
            label3.Text = "Consumer Group:";
            // 
            // textBoxConsumerGroup
            // 
            textBoxConsumerGroup.Location = new System.Drawing.Point(133, 51);
            textBoxConsumerGroup.Name = "textBoxConsumerGroup";
            textBoxConsumerGroup.Size = new System.Drawing.Size(160, 20);
            textBoxConsumerGroup.TabIndex = 2;
            textBoxConsumerGroup.Tag = "READONLY";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(11, 76);
            label4.Name = "label4";
            label4.Text = "Max Retries:";
            // 
            // numericUpDownMaxRetries
            // 
            numericUpDownMaxRetries.Location = new System.Drawing.Point(133, 73);
            numericUpDownMaxRetries.Name = "numericUpDownMaxRetries";
            numericUpDownMaxRetries.Size = new System.Drawing.Size(60, 20);
            numericUpDownMaxRetries.TabIndex = 3;
            numericUpDownMaxRetries.Tag = "READONLY";
            numericUpDownMaxRetries.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(11, 98);
            label5.Name = "label5";
            label5.Text = "Retry Delay (sec):";
            // 
            // numericUpDownRetryDelay
            // 
            numericUpDownRetryDelay.Location = new System.Drawing.Point(133, 95);
            numericUpDownRetryDelay.Name = "numericUpDownRetryDelay";
            numericUpDownRetryDelay.Size = new System.Drawing.Size(60, 20);
            numericUpDownRetryDelay.TabIndex = 4;
            numericUpDownRetryDelay.Tag = "READONLY";
            numericUpDownRetryDelay.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // ucAzEventHub
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(numericUpDownRetryDelay);
            Controls.Add(label5);
            Controls.Add(numericUpDownMaxRetries);
            Controls.Add(label4);
            Controls.Add(textBoxConsumerGroup);
            Controls.Add(label3);
            Controls.Add(textBoxEventHubName);
            Controls.Add(label2);
            Controls.Add(textBoxConnectionString);
            Controls.Add(label1);
            Name = "ucAzEventHub";
            Size = new System.Drawing.Size(400, 124);
            ((System.ComponentModel.ISupportInitialize)numericUpDownMaxRetries).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRetryDelay).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxConnectionString;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxEventHubName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxConsumerGroup;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxRetries;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDownRetryDelay;
    }
}
