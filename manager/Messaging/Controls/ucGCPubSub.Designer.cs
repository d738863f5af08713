namespace TelroVan.Messaging.Controls
{
    partial class ucGCPubSub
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
            textBoxServiceEndpoint = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            textBoxProjectId = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            textBoxTopicName = new System.Windows.Forms.TextBox();
            buttonSearchQueues = new System.Windows.Forms.Button();
            label4 = new System.Windows.Forms.Label();
            textBoxSubscriptionName = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            textBoxJson = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(11, 10);
            label1.Name = "label1";
            label1.Text = "Service Endpoint:";
            // 
            // textBoxServiceEndpoint
            // 
            textBoxServiceEndpoint.Location = new System.Drawing.Point(133, 7);
            textBoxServiceEndpoint.Name = "textBoxServiceEndpoint";
            textBoxServiceEndpoint.Size = new System.Drawing.Size(250, 20);
            textBoxServiceEndpoint.TabIndex = 0;
            textBoxServiceEndpoint.Tag = "READONLY";
            textBoxServiceEndpoint.Text = "pubsub.googleapis.com:443";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(11, 32);
            label2.Name = "label2";
            label2.Text = "Project Id:";
            // 
            // textBoxProjectId
            // 
            textBoxProjectId.Location = new System.Drawing.Point(133, 29);
            textBoxProjectId.Name = "textBoxProjectId";
            textBoxProjectId.Size = new System.Drawing.Size(160, 20);
            textBoxProjectId.TabIndex = 1;
            textBoxProjectId.Tag = "READONLY";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(11, 54);
            label3.Name = "label3";
            label3.Text = "Topic Name:";
            // 
            // textBoxTopicName
            // 
            textBoxTopicName.Location = new System.Drawing.Point(133, 51);
            textBoxTopicName.Name = "textBoxTopicName";
            textBoxTopicName.Size = new System.Drawing.Size(215, 20);
            textBoxTopicName.TabIndex = 2;
            textBoxTopicName.Tag = "READONLY";
            // 
            // buttonSearchQueues
            // 
            buttonSearchQueues.Location = new System.Drawing.Point(354, 49);
            buttonSearchQueues.Name = "buttonSearchQueues";
            buttonSearchQueues.Size = new System.Drawing.Size(29, 23);
            buttonSearchQueues.TabIndex = 3;
            buttonSearchQueues.Tag = "READONLY";
            buttonSearchQueues.Text = "...";
            buttonSearchQueues.UseVisualStyleBackColor = true;
            buttonSearchQueues.Click += buttonSearchQueues_Click;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(11, 76);
            label4.Name = "label4";
            label4.Text = "Subscription:";
            // 
            // textBoxSubscriptionName
            // 
            textBoxSubscriptionName.Location = new System.Drawing.Point(133, 73);
            textBoxSubscriptionName.Name = "textBoxSubscriptionName";
            textBoxSubscriptionName.Size = new System.Drawing.Size(160, 20);
            textBoxSubscriptionName.TabIndex = 4;
            textBoxSubscriptionName.Tag = "READONLY";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(11, 98);
            label5.Name = "label5";
            label5.Text = "Service Account Key:";
            // 
            // textBoxJson
            // 
            textBoxJson.Location = new System.Drawing.Point(133, 95);
            textBoxJson.Multiline = true;
            textBoxJson.Name = "textBoxJson";
            textBoxJson.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            textBoxJson.Size = new System.Drawing.Size(250, 90);
            textBoxJson.TabIndex = 5;
            textBoxJson.Tag = "READONLY";
            // 
            // ucGCPubSub
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(textBoxJson);
            Controls.Add(label5);
            Controls.Add(textBoxSubscriptionName);
            Controls.Add(label4);
            Controls.Add(buttonSearchQueues);
            Controls.Add(textBoxTopicName);
            Controls.Add(label3);
            Controls.Add(textBoxProjectId);
            Controls.Add(label2);
            Controls.Add(textBoxServiceEndpoint);
            Controls.Add(label1);
            Name = "ucGCPubSub";
            Size = new System.Drawing.Size(400, 194);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxServiceEndpoint;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxProjectId;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxTopicName;
        private System.Windows.Forms.Button buttonSearchQueues;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxSubscriptionName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxJson;
    }
}
