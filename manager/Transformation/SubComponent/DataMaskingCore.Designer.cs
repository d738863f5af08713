namespace TelroVan.Transformation.SubComponent
{
    partial class DataMaskingCore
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
            this.comboBoxColumns = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxMaskingType = new System.Windows.Forms.ComboBox();
            this.panelMaskingOptions = new System.Windows.Forms.Panel();
            this.panelMaskingCustom = new System.Windows.Forms.Panel();
            this.textBoxCustomPadding = new System.Windows.Forms.TextBox();
            this.numericUpDownCustomSuffix = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCustomPrefix = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.panelMaskingRandom = new System.Windows.Forms.Panel();
            this.numericUpDownMax = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDownMin = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.panelMaskingCreditCard = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.panelMaskingDefault = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panelMaskingEmail = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.panelMaskingOptions.SuspendLayout();
            this.panelMaskingCustom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCustomSuffix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCustomPrefix)).BeginInit();
            this.panelMaskingRandom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMin)).BeginInit();
            this.panelMaskingCreditCard.SuspendLayout();
            this.panelMaskingDefault.SuspendLayout();
            this.panelMaskingEmail.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxColumns
            // 
            this.comboBoxColumns.FormattingEnabled = true;
            this.comboBoxColumns.Location = new System.Drawing.Point(89, 7);
            this.comboBoxColumns.Name = "comboBoxColumns";
            this.comboBoxColumns.Size = new System.Drawing.Size(286, 21);
            this.comboBoxColumns.TabIndex = 3;
            this.comboBoxColumns.DropDown += new System.EventHandler(this.comboBoxColumns_DropDown);
            this.comboBoxColumns.TextChanged += new System.EventHandler(this.comboBoxColumns_TextChanged);
            this.comboBoxColumns.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Field Name:";
            this.label1.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Masking:";
            this.label2.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // comboBoxMaskingType
            // 
            this.comboBoxMaskingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaskingType.FormattingEnabled = true;
            this.comboBoxMaskingType.Items.AddRange(new object[] {
            "Default",
            "Credit Card",
            "Email",
            "Random Number",
            "Custom Text"});
            this.comboBoxMaskingType.Location = new System.Drawing.Point(89, 38);
            this.comboBoxMaskingType.Name = "comboBoxMaskingType";
            this.comboBoxMaskingType.Size = new System.Drawing.Size(286, 21);
            this.comboBoxMaskingType.TabIndex = 5;
            this.comboBoxMaskingType.SelectedIndexChanged += new System.EventHandler(this.comboBoxMaskingType_SelectedIndexChanged);
            this.comboBoxMaskingType.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // panelMaskingOptions
            // 
            this.panelMaskingOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMaskingOptions.Controls.Add(this.panelMaskingRandom);
            this.panelMaskingOptions.Controls.Add(this.panelMaskingCustom);
            this.panelMaskingOptions.Controls.Add(this.panelMaskingCreditCard);
            this.panelMaskingOptions.Controls.Add(this.panelMaskingDefault);
            this.panelMaskingOptions.Controls.Add(this.panelMaskingEmail);
            this.panelMaskingOptions.Location = new System.Drawing.Point(89, 65);
            this.panelMaskingOptions.Name = "panelMaskingOptions";
            this.panelMaskingOptions.Size = new System.Drawing.Size(427, 107);
            this.panelMaskingOptions.TabIndex = 6;
            this.panelMaskingOptions.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // panelMaskingCustom
            // 
            this.panelMaskingCustom.Controls.Add(this.textBoxCustomPadding);
            this.panelMaskingCustom.Controls.Add(this.numericUpDownCustomSuffix);
            this.panelMaskingCustom.Controls.Add(this.numericUpDownCustomPrefix);
            this.panelMaskingCustom.Controls.Add(this.label12);
            this.panelMaskingCustom.Controls.Add(this.label9);
            this.panelMaskingCustom.Controls.Add(this.label10);
            this.panelMaskingCustom.Controls.Add(this.label11);
            this.panelMaskingCustom.Location = new System.Drawing.Point(144, 3);
            this.panelMaskingCustom.Name = "panelMaskingCustom";
            this.panelMaskingCustom.Size = new System.Drawing.Size(283, 100);
            this.panelMaskingCustom.TabIndex = 4;
            this.panelMaskingCustom.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // textBoxCustomPadding
            // 
            this.textBoxCustomPadding.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCustomPadding.Location = new System.Drawing.Point(67, 69);
            this.textBoxCustomPadding.Name = "textBoxCustomPadding";
            this.textBoxCustomPadding.Size = new System.Drawing.Size(128, 20);
            this.textBoxCustomPadding.TabIndex = 7;
            this.textBoxCustomPadding.Click += new System.EventHandler(this.DataMaskingCore_Click);
            this.textBoxCustomPadding.TextChanged += new System.EventHandler(this.textBoxCustomPadding_TextChanged);
            // 
            // numericUpDownCustomSuffix
            // 
            this.numericUpDownCustomSuffix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownCustomSuffix.Location = new System.Drawing.Point(204, 69);
            this.numericUpDownCustomSuffix.Name = "numericUpDownCustomSuffix";
            this.numericUpDownCustomSuffix.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownCustomSuffix.TabIndex = 6;
            this.numericUpDownCustomSuffix.ValueChanged += new System.EventHandler(this.numericUpDownCustomSuffix_ValueChanged);
            this.numericUpDownCustomSuffix.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // numericUpDownCustomPrefix
            // 
            this.numericUpDownCustomPrefix.Location = new System.Drawing.Point(6, 69);
            this.numericUpDownCustomPrefix.Name = "numericUpDownCustomPrefix";
            this.numericUpDownCustomPrefix.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownCustomPrefix.TabIndex = 5;
            this.numericUpDownCustomPrefix.ValueChanged += new System.EventHandler(this.numericUpDownCustomPrefix_ValueChanged);
            this.numericUpDownCustomPrefix.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(201, 40);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(50, 26);
            this.label12.TabIndex = 4;
            this.label12.Text = "exposed \r\nsuffix";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(64, 40);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(45, 26);
            this.label9.TabIndex = 3;
            this.label9.Text = "padding\r\nstring";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 40);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(50, 26);
            this.label10.TabIndex = 1;
            this.label10.Text = "exposed \r\nprefix";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(197, 26);
            this.label11.TabIndex = 0;
            this.label11.Text = "Exposes the first and last few characters\r\nand adds custom padding in the middle" +
    ".";
            this.label11.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // panelMaskingRandom
            // 
            this.panelMaskingRandom.Controls.Add(this.numericUpDownMax);
            this.panelMaskingRandom.Controls.Add(this.label8);
            this.panelMaskingRandom.Controls.Add(this.numericUpDownMin);
            this.panelMaskingRandom.Controls.Add(this.label7);
            this.panelMaskingRandom.Controls.Add(this.label6);
            this.panelMaskingRandom.Location = new System.Drawing.Point(116, 8);
            this.panelMaskingRandom.Name = "panelMaskingRandom";
            this.panelMaskingRandom.Size = new System.Drawing.Size(279, 100);
            this.panelMaskingRandom.TabIndex = 3;
            this.panelMaskingRandom.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // numericUpDownMax
            // 
            this.numericUpDownMax.Location = new System.Drawing.Point(45, 73);
            this.numericUpDownMax.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numericUpDownMax.Name = "numericUpDownMax";
            this.numericUpDownMax.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownMax.TabIndex = 4;
            this.numericUpDownMax.ValueChanged += new System.EventHandler(this.numericUpDownMax_ValueChanged);
            this.numericUpDownMax.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 73);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "max:";
            this.label8.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // numericUpDownMin
            // 
            this.numericUpDownMin.Location = new System.Drawing.Point(45, 51);
            this.numericUpDownMin.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numericUpDownMin.Minimum = new decimal(new int[] {
            999999999,
            0,
            0,
            -2147483648});
            this.numericUpDownMin.Name = "numericUpDownMin";
            this.numericUpDownMin.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownMin.TabIndex = 2;
            this.numericUpDownMin.ValueChanged += new System.EventHandler(this.numericUpDownMin_ValueChanged);
            this.numericUpDownMin.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 51);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(26, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "min:";
            this.label7.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(218, 39);
            this.label6.TabIndex = 0;
            this.label6.Text = "Generates a random number based on the\r\nunderlying data type between the two val" +
    "ues\r\nspecified below: ";
            this.label6.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // panelMaskingCreditCard
            // 
            this.panelMaskingCreditCard.Controls.Add(this.label4);
            this.panelMaskingCreditCard.Location = new System.Drawing.Point(69, 18);
            this.panelMaskingCreditCard.Name = "panelMaskingCreditCard";
            this.panelMaskingCreditCard.Size = new System.Drawing.Size(279, 57);
            this.panelMaskingCreditCard.TabIndex = 1;
            this.panelMaskingCreditCard.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(209, 39);
            this.label4.TabIndex = 0;
            this.label4.Text = "Exposes the last 4 digits of the credit card, \r\nand adds a constant string as a p" +
    "refix.\r\nExample:   XXXX-XXXX-XXXX-1234\r\n";
            this.label4.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // panelMaskingDefault
            // 
            this.panelMaskingDefault.Controls.Add(this.label3);
            this.panelMaskingDefault.Location = new System.Drawing.Point(24, 23);
            this.panelMaskingDefault.Name = "panelMaskingDefault";
            this.panelMaskingDefault.Size = new System.Drawing.Size(277, 88);
            this.panelMaskingDefault.TabIndex = 0;
            this.panelMaskingDefault.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(204, 65);
            this.label3.TabIndex = 0;
            this.label3.Text = "Full masking depending on the data type. \r\nString:  uses XXXX or fewer\r\nNumeric: " +
    "uses 0\r\nDate/Time:  uses 01-01-1900\r\nNULL for other data types";
            this.label3.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // panelMaskingEmail
            // 
            this.panelMaskingEmail.Controls.Add(this.label5);
            this.panelMaskingEmail.Location = new System.Drawing.Point(97, 13);
            this.panelMaskingEmail.Name = "panelMaskingEmail";
            this.panelMaskingEmail.Size = new System.Drawing.Size(279, 61);
            this.panelMaskingEmail.TabIndex = 2;
            this.panelMaskingEmail.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(232, 39);
            this.label5.TabIndex = 0;
            this.label5.Text = "Exposes the first letter and replaces the domain \r\nwith XXX.com and a constant st" +
    "ring prefix.\r\nExample:   aXX@XXX.com\r\n";
            this.label5.Click += new System.EventHandler(this.DataMaskingCore_Click);
            // 
            // DataMaskingCore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMaskingOptions);
            this.Controls.Add(this.comboBoxMaskingType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxColumns);
            this.Controls.Add(this.label1);
            this.Name = "DataMaskingCore";
            this.Size = new System.Drawing.Size(535, 201);
            this.Click += new System.EventHandler(this.DataMaskingCore_Click);
            this.panelMaskingOptions.ResumeLayout(false);
            this.panelMaskingCustom.ResumeLayout(false);
            this.panelMaskingCustom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCustomSuffix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCustomPrefix)).EndInit();
            this.panelMaskingRandom.ResumeLayout(false);
            this.panelMaskingRandom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMin)).EndInit();
            this.panelMaskingCreditCard.ResumeLayout(false);
            this.panelMaskingCreditCard.PerformLayout();
            this.panelMaskingDefault.ResumeLayout(false);
            this.panelMaskingDefault.PerformLayout();
            this.panelMaskingEmail.ResumeLayout(false);
            this.panelMaskingEmail.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxColumns;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxMaskingType;
        private System.Windows.Forms.Panel panelMaskingOptions;
        private System.Windows.Forms.Panel panelMaskingDefault;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelMaskingEmail;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panelMaskingCreditCard;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelMaskingRandom;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numericUpDownMax;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numericUpDownMin;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panelMaskingCustom;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBoxCustomPadding;
        private System.Windows.Forms.NumericUpDown numericUpDownCustomSuffix;
        private System.Windows.Forms.NumericUpDown numericUpDownCustomPrefix;
    }
}
