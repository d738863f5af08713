namespace TelroVan.Messaging.Controls
{
    partial class ucRabbitMQ
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label24 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            textBoxRabbitMQDLXR = new System.Windows.Forms.TextBox();
            label21 = new System.Windows.Forms.Label();
            textBoxRabbitMQDLX = new System.Windows.Forms.TextBox();
            label22 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            textBoxRabbitMQPassword = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            textBoxRabbitMQUserId = new System.Windows.Forms.TextBox();
            label12 = new System.Windows.Forms.Label();
            textBoxRabbitMQQueueName = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            comboBoxRabbitMQExchangeType = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            textBoxRabbitMQExchange = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            textBoxRabbitHostName = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            buttonShowHide = new System.Windows.Forms.Button();
            checkBoxDurable = new System.Windows.Forms.CheckBox();
            checkBoxExclusive = new System.Windows.Forms.CheckBox();
            checkBoxAutoDelete = new System.Windows.Forms.CheckBox();
            SuspendLayout();
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label24.Location = new System.Drawing.Point(299, 167);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(171, 12);
            label24.TabIndex = 51;
            label24.Text = "(dead-letter queue exchange routing key)";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label23.Location = new System.Drawing.Point(299, 145);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(124, 12);
            label23.TabIndex = 50;
            label23.Text = "(dead-letter queue exchange)";
            // 
            // textBoxRabbitMQDLXR
            // 
            textBoxRabbitMQDLXR.Location = new System.Drawing.Point(133, 163);
            textBoxRabbitMQDLXR.Name = "textBoxRabbitMQDLXR";
            textBoxRabbitMQDLXR.PasswordChar = '*';
            textBoxRabbitMQDLXR.Size = new System.Drawing.Size(160, 20);
            textBoxRabbitMQDLXR.TabIndex = 49;
            textBoxRabbitMQDLXR.Tag = "READONLY";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(12, 166);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(92, 13);
            label21.TabIndex = 48;
            label21.Text = "Dead-Letter QXR:";
            // 
            // textBoxRabbitMQDLX
            // 
            textBoxRabbitMQDLX.Location = new System.Drawing.Point(133, 141);
            textBoxRabbitMQDLX.Name = "textBoxRabbitMQDLX";
            textBoxRabbitMQDLX.Size = new System.Drawing.Size(160, 20);
            textBoxRabbitMQDLX.TabIndex = 47;
            textBoxRabbitMQDLX.Tag = "READONLY";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(12, 144);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(84, 13);
            label22.TabIndex = 46;
            label22.Text = "Dead-Letter QX:";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label15.Location = new System.Drawing.Point(299, 11);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(67, 12);
            label15.TabIndex = 45;
            label15.Text = "(lex:  localhost)";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label14.Location = new System.Drawing.Point(299, 33);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(158, 12);
            label14.TabIndex = 44;
            label14.Text = "(leave blank for the default exchange)";
            // 
            // textBoxRabbitMQPassword
            // 
            textBoxRabbitMQPassword.Location = new System.Drawing.Point(133, 119);
            textBoxRabbitMQPassword.Name = "textBoxRabbitMQPassword";
            textBoxRabbitMQPassword.PasswordChar = '*';
            textBoxRabbitMQPassword.Size = new System.Drawing.Size(160, 20);
            textBoxRabbitMQPassword.TabIndex = 43;
            textBoxRabbitMQPassword.Tag = "READONLY";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(12, 122);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(56, 13);
            label13.TabIndex = 42;
            label13.Text = "Password:";
            // 
            // textBoxRabbitMQUserId
            // 
            textBoxRabbitMQUserId.Location = new System.Drawing.Point(133, 97);
            textBoxRabbitMQUserId.Name = "textBoxRabbitMQUserId";
            textBoxRabbitMQUserId.Size = new System.Drawing.Size(160, 20);
            textBoxRabbitMQUserId.TabIndex = 41;
            textBoxRabbitMQUserId.Tag = "READONLY";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(12, 100);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(44, 13);
            label12.TabIndex = 40;
            label12.Text = "User Id:";
            // 
            // textBoxRabbitMQQueueName
            // 
            textBoxRabbitMQQueueName.Location = new System.Drawing.Point(133, 75);
            textBoxRabbitMQQueueName.Name = "textBoxRabbitMQQueueName";
            textBoxRabbitMQQueueName.Size = new System.Drawing.Size(160, 20);
            textBoxRabbitMQQueueName.TabIndex = 39;
            textBoxRabbitMQQueueName.Tag = "READONLY";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(12, 78);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(73, 13);
            label11.TabIndex = 38;
            label11.Text = "Queue Name:";
            // 
            // comboBoxRabbitMQExchangeType
            // 
            comboBoxRabbitMQExchangeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxRabbitMQExchangeType.FormattingEnabled = true;
            comboBoxRabbitMQExchangeType.Items.AddRange(new object[] { "", "Direct", "Fanout", "Topic" });
            comboBoxRabbitMQExchangeType.Location = new System.Drawing.Point(133, 51);
            comboBoxRabbitMQExchangeType.Name = "comboBoxRabbitMQExchangeType";
            comboBoxRabbitMQExchangeType.Size = new System.Drawing.Size(160, 21);
            comboBoxRabbitMQExchangeType.TabIndex = 37;
            comboBoxRabbitMQExchangeType.Tag = "READONLY";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(11, 54);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(85, 13);
            label7.TabIndex = 36;
            label7.Text = "Exchange Type:";
            // 
            // textBoxRabbitMQExchange
            // 
            textBoxRabbitMQExchange.Location = new System.Drawing.Point(133, 29);
            textBoxRabbitMQExchange.Name = "textBoxRabbitMQExchange";
            textBoxRabbitMQExchange.Size = new System.Drawing.Size(160, 20);
            textBoxRabbitMQExchange.TabIndex = 35;
            textBoxRabbitMQExchange.Tag = "READONLY";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(11, 32);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(58, 13);
            label8.TabIndex = 34;
            label8.Text = "Exchange:";
            // 
            // textBoxRabbitHostName
            // 
            textBoxRabbitHostName.Location = new System.Drawing.Point(133, 7);
            textBoxRabbitHostName.Name = "textBoxRabbitHostName";
            textBoxRabbitHostName.Size = new System.Drawing.Size(160, 20);
            textBoxRabbitHostName.TabIndex = 33;
            textBoxRabbitHostName.Tag = "READONLY";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(11, 10);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(63, 13);
            label9.TabIndex = 32;
            label9.Text = "Host Name:";
            // 
            // buttonShowHide
            // 
            buttonShowHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonShowHide.Image = Properties.Resources.TextBox_16x;
            buttonShowHide.Location = new System.Drawing.Point(301, 118);
            buttonShowHide.Margin = new System.Windows.Forms.Padding(0);
            buttonShowHide.Name = "buttonShowHide";
            buttonShowHide.Size = new System.Drawing.Size(21, 21);
            buttonShowHide.TabIndex = 52;
            buttonShowHide.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            buttonShowHide.UseVisualStyleBackColor = true;
            buttonShowHide.Click += buttonShowHide_Click;
            // 
            // checkBoxDurable
            // 
            checkBoxDurable.AutoSize = true;
            checkBoxDurable.Location = new System.Drawing.Point(15, 188);
            checkBoxDurable.Name = "checkBoxDurable";
            checkBoxDurable.Size = new System.Drawing.Size(63, 17);
            checkBoxDurable.TabIndex = 53;
            checkBoxDurable.Tag = "READONLY";
            checkBoxDurable.Text = "Durable";
            checkBoxDurable.UseVisualStyleBackColor = true;
            // 
            // checkBoxExclusive
            // 
            checkBoxExclusive.AutoSize = true;
            checkBoxExclusive.Location = new System.Drawing.Point(15, 228);
            checkBoxExclusive.Name = "checkBoxExclusive";
            checkBoxExclusive.Size = new System.Drawing.Size(71, 17);
            checkBoxExclusive.TabIndex = 54;
            checkBoxExclusive.Tag = "READONLY";
            checkBoxExclusive.Text = "Exclusive";
            checkBoxExclusive.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoDelete
            // 
            checkBoxAutoDelete.AutoSize = true;
            checkBoxAutoDelete.Location = new System.Drawing.Point(15, 208);
            checkBoxAutoDelete.Name = "checkBoxAutoDelete";
            checkBoxAutoDelete.Size = new System.Drawing.Size(82, 17);
            checkBoxAutoDelete.TabIndex = 55;
            checkBoxAutoDelete.Tag = "READONLY";
            checkBoxAutoDelete.Text = "Auto Delete";
            checkBoxAutoDelete.UseVisualStyleBackColor = true;
            // 
            // ucRabbitMQ
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(checkBoxAutoDelete);
            Controls.Add(checkBoxExclusive);
            Controls.Add(checkBoxDurable);
            Controls.Add(buttonShowHide);
            Controls.Add(label24);
            Controls.Add(label23);
            Controls.Add(textBoxRabbitMQDLXR);
            Controls.Add(label21);
            Controls.Add(textBoxRabbitMQDLX);
            Controls.Add(label22);
            Controls.Add(label15);
            Controls.Add(label14);
            Controls.Add(textBoxRabbitMQPassword);
            Controls.Add(label13);
            Controls.Add(textBoxRabbitMQUserId);
            Controls.Add(label12);
            Controls.Add(textBoxRabbitMQQueueName);
            Controls.Add(label11);
            Controls.Add(comboBoxRabbitMQExchangeType);
            Controls.Add(label7);
            Controls.Add(textBoxRabbitMQExchange);
            Controls.Add(label8);
            Controls.Add(textBoxRabbitHostName);
            Controls.Add(label9);
            Name = "ucRabbitMQ";
            Size = new System.Drawing.Size(488, 252);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox textBoxRabbitMQDLXR;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBoxRabbitMQDLX;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBoxRabbitMQPassword;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxRabbitMQUserId;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox textBoxRabbitMQQueueName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox comboBoxRabbitMQExchangeType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxRabbitMQExchange;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxRabbitHostName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button buttonShowHide;
        private System.Windows.Forms.CheckBox checkBoxDurable;
        private System.Windows.Forms.CheckBox checkBoxExclusive;
        private System.Windows.Forms.CheckBox checkBoxAutoDelete;
    }
}
