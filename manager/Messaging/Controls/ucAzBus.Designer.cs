namespace TelroVan.Messaging.Controls
{
    partial class ucAzBus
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
            textBoxQueueName = new System.Windows.Forms.TextBox();
            buttonSearchQueues = new System.Windows.Forms.Button();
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
            label2.Text = "Queue or Topic:";
            // 
            // textBoxQueueName
            // 
            textBoxQueueName.Location = new System.Drawing.Point(133, 29);
            textBoxQueueName.Name = "textBoxQueueName";
            textBoxQueueName.Size = new System.Drawing.Size(215, 20);
            textBoxQueueName.TabIndex = 1;
            textBoxQueueName.Tag = "READONLY";
            // 
            // buttonSearchQueues
            // 
            buttonSearchQueues.Location = new System.Drawing.Point(354, 27);
            buttonSearchQueues.Name = "buttonSearchQueues";
            buttonSearchQueues.Size = new System.Drawing.Size(29, 23);
            buttonSearchQueues.TabIndex = 2;
            buttonSearchQueues.Tag = "READONLY";
            buttonSearchQueues.Text = "...";
            buttonSearchQueues.UseVisualStyleBackColor = true;
            buttonSearchQueues.Click += buttonSearchQueues_Click;
            // 
            // ucAzBus
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(buttonSearchQueues);
            Controls.Add(textBoxQueueName);
            Controls.Add(label2);
            Controls.Add(textBoxConnectionString);
            Controls.Add(label1);
            Name = "ucAzBus";
            Size = new System.Drawing.Size(400, 58);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxConnectionString;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxQueueName;
        private System.Windows.Forms.Button buttonSearchQueues;
    }
}
