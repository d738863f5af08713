namespace TelroVan.Transformation.SubComponent
{
    partial class DataHashingCore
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
            this.comboBoxHashing = new System.Windows.Forms.ComboBox();
            this.checkBoxTruncate = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // comboBoxColumns
            // 
            this.comboBoxColumns.FormattingEnabled = true;
            this.comboBoxColumns.Location = new System.Drawing.Point(78, 3);
            this.comboBoxColumns.Name = "comboBoxColumns";
            this.comboBoxColumns.Size = new System.Drawing.Size(297, 21);
            this.comboBoxColumns.TabIndex = 3;
            this.comboBoxColumns.DropDown += new System.EventHandler(this.comboBoxColumns_DropDown);
            this.comboBoxColumns.SelectedIndexChanged += new System.EventHandler(this.comboBoxColumns_SelectedIndexChanged);
            this.comboBoxColumns.TextChanged += new System.EventHandler(this.comboBoxColumns_TextChanged);
            this.comboBoxColumns.Click += new System.EventHandler(this.checkBoxTruncate_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Field Name:";
            this.label1.Click += new System.EventHandler(this.checkBoxTruncate_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 26);
            this.label2.TabIndex = 4;
            this.label2.Text = "Hashing \r\nAlgorythm";
            this.label2.Click += new System.EventHandler(this.checkBoxTruncate_Click);
            // 
            // comboBoxHashing
            // 
            this.comboBoxHashing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHashing.FormattingEnabled = true;
            this.comboBoxHashing.Items.AddRange(new object[] {
            "MD5",
            "SHA1",
            "SHA256",
            "SHA384",
            "SHA512"});
            this.comboBoxHashing.Location = new System.Drawing.Point(78, 30);
            this.comboBoxHashing.Name = "comboBoxHashing";
            this.comboBoxHashing.Size = new System.Drawing.Size(179, 21);
            this.comboBoxHashing.TabIndex = 5;
            this.comboBoxHashing.SelectedIndexChanged += new System.EventHandler(this.comboBoxHashing_SelectedIndexChanged);
            this.comboBoxHashing.Click += new System.EventHandler(this.checkBoxTruncate_Click);
            // 
            // checkBoxTruncate
            // 
            this.checkBoxTruncate.AutoSize = true;
            this.checkBoxTruncate.Location = new System.Drawing.Point(78, 58);
            this.checkBoxTruncate.Name = "checkBoxTruncate";
            this.checkBoxTruncate.Size = new System.Drawing.Size(285, 17);
            this.checkBoxTruncate.TabIndex = 6;
            this.checkBoxTruncate.Text = "Truncate the Hash value to match the original field size";
            this.checkBoxTruncate.UseVisualStyleBackColor = true;
            this.checkBoxTruncate.CheckedChanged += new System.EventHandler(this.checkBoxTruncate_CheckedChanged);
            this.checkBoxTruncate.Click += new System.EventHandler(this.checkBoxTruncate_Click);
            // 
            // DataHashingCore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxTruncate);
            this.Controls.Add(this.comboBoxHashing);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxColumns);
            this.Controls.Add(this.label1);
            this.Name = "DataHashingCore";
            this.Size = new System.Drawing.Size(382, 90);
            this.Click += new System.EventHandler(this.checkBoxTruncate_Click);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxColumns;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxHashing;
        private System.Windows.Forms.CheckBox checkBoxTruncate;
    }
}
