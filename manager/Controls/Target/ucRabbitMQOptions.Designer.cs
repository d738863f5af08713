namespace TelroVan.Controls.Target
{
    partial class ucRabbitMQOptions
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
            this.textBoxRabbitMQMessageId = new System.Windows.Forms.TextBox();
            this.checkBoxRabbitMQPersist = new System.Windows.Forms.CheckBox();
            this.numericUpDownRabbitMQPriority = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownRabbitMQExpiration = new System.Windows.Forms.NumericUpDown();
            this.textBoxRabbitMQAppId = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.textBoxRabbitMQReplyTo = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.textBoxRabbitMQRoutingKey = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRabbitMQPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRabbitMQExpiration)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxRabbitMQMessageId
            // 
            this.textBoxRabbitMQMessageId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRabbitMQMessageId.Location = new System.Drawing.Point(268, 23);
            this.textBoxRabbitMQMessageId.Name = "textBoxRabbitMQMessageId";
            this.textBoxRabbitMQMessageId.Size = new System.Drawing.Size(91, 20);
            this.textBoxRabbitMQMessageId.TabIndex = 79;
            // 
            // checkBoxRabbitMQPersist
            // 
            this.checkBoxRabbitMQPersist.AutoSize = true;
            this.checkBoxRabbitMQPersist.Location = new System.Drawing.Point(70, 67);
            this.checkBoxRabbitMQPersist.Name = "checkBoxRabbitMQPersist";
            this.checkBoxRabbitMQPersist.Size = new System.Drawing.Size(103, 17);
            this.checkBoxRabbitMQPersist.TabIndex = 83;
            this.checkBoxRabbitMQPersist.Text = "Persist Message";
            this.checkBoxRabbitMQPersist.UseVisualStyleBackColor = true;
            // 
            // numericUpDownRabbitMQPriority
            // 
            this.numericUpDownRabbitMQPriority.Location = new System.Drawing.Point(70, 24);
            this.numericUpDownRabbitMQPriority.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericUpDownRabbitMQPriority.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownRabbitMQPriority.Name = "numericUpDownRabbitMQPriority";
            this.numericUpDownRabbitMQPriority.Size = new System.Drawing.Size(53, 20);
            this.numericUpDownRabbitMQPriority.TabIndex = 82;
            this.numericUpDownRabbitMQPriority.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownRabbitMQExpiration
            // 
            this.numericUpDownRabbitMQExpiration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownRabbitMQExpiration.Location = new System.Drawing.Point(268, 44);
            this.numericUpDownRabbitMQExpiration.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numericUpDownRabbitMQExpiration.Name = "numericUpDownRabbitMQExpiration";
            this.numericUpDownRabbitMQExpiration.Size = new System.Drawing.Size(91, 20);
            this.numericUpDownRabbitMQExpiration.TabIndex = 81;
            // 
            // textBoxRabbitMQAppId
            // 
            this.textBoxRabbitMQAppId.Location = new System.Drawing.Point(70, 45);
            this.textBoxRabbitMQAppId.Name = "textBoxRabbitMQAppId";
            this.textBoxRabbitMQAppId.Size = new System.Drawing.Size(103, 20);
            this.textBoxRabbitMQAppId.TabIndex = 77;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(192, 41);
            this.label31.Name = "label31";
            this.label31.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label31.Size = new System.Drawing.Size(83, 23);
            this.label31.TabIndex = 80;
            this.label31.Text = "Expiration (ms):";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(192, 21);
            this.label17.Name = "label17";
            this.label17.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label17.Size = new System.Drawing.Size(70, 23);
            this.label17.TabIndex = 78;
            this.label17.Text = "Message Id:";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(3, 43);
            this.label24.Name = "label24";
            this.label24.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label24.Size = new System.Drawing.Size(46, 23);
            this.label24.TabIndex = 76;
            this.label24.Text = "App Id:";
            // 
            // textBoxRabbitMQReplyTo
            // 
            this.textBoxRabbitMQReplyTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRabbitMQReplyTo.Location = new System.Drawing.Point(268, 3);
            this.textBoxRabbitMQReplyTo.Name = "textBoxRabbitMQReplyTo";
            this.textBoxRabbitMQReplyTo.Size = new System.Drawing.Size(91, 20);
            this.textBoxRabbitMQReplyTo.TabIndex = 75;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(192, 1);
            this.label28.Name = "label28";
            this.label28.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label28.Size = new System.Drawing.Size(58, 23);
            this.label28.TabIndex = 74;
            this.label28.Text = "Reply To:";
            // 
            // textBoxRabbitMQRoutingKey
            // 
            this.textBoxRabbitMQRoutingKey.Location = new System.Drawing.Point(70, 3);
            this.textBoxRabbitMQRoutingKey.Name = "textBoxRabbitMQRoutingKey";
            this.textBoxRabbitMQRoutingKey.Size = new System.Drawing.Size(103, 20);
            this.textBoxRabbitMQRoutingKey.TabIndex = 73;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(3, 23);
            this.label32.Name = "label32";
            this.label32.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label32.Size = new System.Drawing.Size(46, 23);
            this.label32.TabIndex = 72;
            this.label32.Text = "Priority:";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(3, 1);
            this.label33.Name = "label33";
            this.label33.Padding = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.label33.Size = new System.Drawing.Size(73, 23);
            this.label33.TabIndex = 71;
            this.label33.Text = "Routing Key:";
            // 
            // ucRabbitMQOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.textBoxRabbitMQMessageId);
            this.Controls.Add(this.checkBoxRabbitMQPersist);
            this.Controls.Add(this.numericUpDownRabbitMQPriority);
            this.Controls.Add(this.numericUpDownRabbitMQExpiration);
            this.Controls.Add(this.textBoxRabbitMQAppId);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.textBoxRabbitMQReplyTo);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.textBoxRabbitMQRoutingKey);
            this.Controls.Add(this.label32);
            this.Controls.Add(this.label33);
            this.Name = "ucRabbitMQOptions";
            this.Size = new System.Drawing.Size(374, 94);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRabbitMQPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRabbitMQExpiration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.TextBox textBoxRabbitMQMessageId;
        private System.Windows.Forms.CheckBox checkBoxRabbitMQPersist;
        private System.Windows.Forms.NumericUpDown numericUpDownRabbitMQPriority;
        private System.Windows.Forms.NumericUpDown numericUpDownRabbitMQExpiration;
        internal System.Windows.Forms.TextBox textBoxRabbitMQAppId;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label24;
        internal System.Windows.Forms.TextBox textBoxRabbitMQReplyTo;
        private System.Windows.Forms.Label label28;
        internal System.Windows.Forms.TextBox textBoxRabbitMQRoutingKey;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
    }
}
