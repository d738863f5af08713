namespace TelroVan.Messaging.Controls
{
    partial class ucKafka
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
            textBoxServers = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            textBoxTopicName = new System.Windows.Forms.TextBox();
            buttonSearchQueues = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            comboBoxAuthMode = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            textBoxUserId = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            textBoxPassword = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            comboBoxCompression = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            numericUpDownMaxRetries = new System.Windows.Forms.NumericUpDown();
            label8 = new System.Windows.Forms.Label();
            numericUpDownRetryDelay = new System.Windows.Forms.NumericUpDown();
            label9 = new System.Windows.Forms.Label();
            numericUpDownTimeout = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)numericUpDownMaxRetries).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRetryDelay).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownTimeout).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(11, 10);
            label1.Name = "label1";
            label1.Text = "Bootstrap Servers:";
            // 
            // textBoxServers
            // 
            textBoxServers.Location = new System.Drawing.Point(133, 7);
            textBoxServers.Name = "textBoxServers";
            textBoxServers.Size = new System.Drawing.Size(250, 20);
            textBoxServers.TabIndex = 0;
            textBoxServers.Tag = "READONLY";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(11, 32);
            label2.Name = "label2";
            label2.Text = "Topic Name:";
            // 
            // textBoxTopicName
            // 
            textBoxTopicName.Location = new System.Drawing.Point(133, 29);
            textBoxTopicName.Name = "textBoxTopicName";
            textBoxTopicName.Size = new System.Drawing.Size(215, 20);
            textBoxTopicName.TabIndex = 1;
            textBoxTopicName.Tag = "READONLY";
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
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(11, 54);
            label3.Name = "label3";
            label3.Text = "Authentication:";
            // 
            // comboBoxAuthMode
            // 
            comboBoxAuthMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxAuthMode.Items.AddRange(new object[] { "SASL Plaintext", "SASL SSL", "Plaintext" });
            comboBoxAuthMode.Location = new System.Drawing.Point(133, 51);
            comboBoxAuthMode.Name = "comboBoxAuthMode";
            comboBoxAuthMode.Size = new System.Drawing.Size(160, 21);
            comboBoxAuthMode.TabIndex = 3;
            comboBoxAuthMode.Tag = "READONLY";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(11, 77);
            label4.Name = "label4";
            label4.Text = "User Id:";
            // 
            // textBoxUserId
            // 
            textBoxUserId.Location = new System.Drawing.Point(133, 74);
            textBoxUserId.Name = "textBoxUserId";
            textBoxUserId.Size = new System.Drawing.Size(160, 20);
            textBoxUserId.TabIndex = 4;
            textBoxUserId.Tag = "READONLY";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(11, 99);
            label5.Name = "label5";
            label5.Text = "Password:";
            // 
            // textBoxPassword
            // 
            textBoxPassword.Location = new System.Drawing.Point(133, 96);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.PasswordChar = '*';
            textBoxPassword.Size = new System.Drawing.Size(160, 20);
            textBoxPassword.TabIndex = 5;
            textBoxPassword.Tag = "READONLY";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(11, 121);
            label6.Name = "label6";
            label6.Text = "Compression:";
            // 
            // comboBoxCompression
            // 
            comboBoxCompression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxCompression.Items.AddRange(new object[] { "None", "Gzip", "Snappy", "Lz4", "Zstd" });
            comboBoxCompression.Location = new System.Drawing.Point(133, 118);
            comboBoxCompression.Name = "comboBoxCompression";
            comboBoxCompression.Size = new System.Drawing.Size(160, 21);
            comboBoxCompression.TabIndex = 6;
            comboBoxCompression.Tag = "READONLY";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(11, 144);
            label7.Name = "label7";
            label7.Text = "Max Retries:";
            // 
            // numericUpDownMaxRetries
            // 
            numericUpDownMaxRetries.Location = new System.Drawing.Point(133, 141);
            numericUpDownMaxRetries.Name = "numericUpDownMaxRetries";
            numericUpDownMaxRetries.Size = new System.Drawing.Size(60, 20);
            numericUpDownMaxRetries.TabIndex = 7;
            numericUpDownMaxRetries.Tag = "READONLY";
            numericUpDownMaxRetries.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(11, 166);
            label8.Name = "label8";
            label8.Text = "Retry Delay (sec):";
            // 
            // numericUpDownRetryDelay
            // 
            numericUpDownRetryDelay.Location = new System.Drawing.Point(133, 163);
            numericUpDownRetryDelay.Name = "numericUpDownRetryDelay";
            numericUpDownRetryDelay.Size = new System.Drawing.Size(60, 20);
            numericUpDownRetryDelay.TabIndex = 8;
            numericUpDownRetryDelay.Tag = "READONLY";
            numericUpDownRetryDelay.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(11, 188);
            label9.Name = "label9";
            label9.Text = "Timeout (sec):";
            // 
            // numericUpDownTimeout
            // 
            numericUpDownTimeout.Location = new System.Drawing.Point(133, 185);
            numericUpDownTimeout.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            numericUpDownTimeout.Name = "numericUpDownTimeout";
            numericUpDownTimeout.Size = new System.Drawing.Size(60, 20);
            numericUpDownTimeout.TabIndex = 9;
            numericUpDownTimeout.Tag = "READONLY";
            numericUpDownTimeout.Value = new decimal(new int[] { 60, 0, 0, 0 });
            // 
            // ucKafka
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(numericUpDownTimeout);
            Controls.Add(label9);
            Controls.Add(numericUpDownRetryDelay);
            Controls.Add(label8);
            Controls.Add(numericUpDownMaxRetries);
            Controls.Add(label7);
            Controls.Add(comboBoxCompression);
            Controls.Add(label6);
            Controls.Add(textBoxPassword);
            Controls.Add(label5);
            Controls.Add(textBoxUserId);
            Controls.Add(label4);
            Controls.Add(comboBoxAuthMode);
            Controls.Add(label3);
            Controls.Add(buttonSearchQueues);
            Controls.Add(textBoxTopicName);
            Controls.Add(label2);
            Controls.Add(textBoxServers);
            Controls.Add(label1);
            Name = "ucKafka";
            Size = new System.Drawing.Size(400, 212);
            ((System.ComponentModel.ISupportInitialize)numericUpDownMaxRetries).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownRetryDelay).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownTimeout).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxServers;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxTopicName;
        private System.Windows.Forms.Button buttonSearchQueues;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxAuthMode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxUserId;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBoxCompression;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxRetries;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numericUpDownRetryDelay;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown numericUpDownTimeout;
    }
}
