namespace TelroVan {
  partial class ucConnectionString {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.comboBoxConnection = new System.Windows.Forms.ComboBox();
      this.buttonEditSouceConnection = new System.Windows.Forms.Button();
      this.labelConnString = new System.Windows.Forms.Label();
      this.linkLabelBuild = new System.Windows.Forms.LinkLabel();
      this.SuspendLayout();
      // 
      // comboBoxConnection
      // 
      this.comboBoxConnection.Dock = System.Windows.Forms.DockStyle.Fill;
      this.comboBoxConnection.FormattingEnabled = true;
      this.comboBoxConnection.Location = new System.Drawing.Point(1, 1);
      this.comboBoxConnection.Name = "comboBoxConnection";
      this.comboBoxConnection.Size = new System.Drawing.Size(307, 21);
      this.comboBoxConnection.TabIndex = 1;
      this.comboBoxConnection.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxConnection_DrawItem);
      this.comboBoxConnection.DropDown += new System.EventHandler(this.comboBoxConnection_DropDown);
      this.comboBoxConnection.SelectedIndexChanged += new System.EventHandler(this.comboBoxConnection_SelectedIndexChanged);
      this.comboBoxConnection.TextChanged += new System.EventHandler(this.comboBoxConnection_TextChanged);
      // 
      // buttonEditSouceConnection
      // 
      this.buttonEditSouceConnection.Dock = System.Windows.Forms.DockStyle.Right;
      this.buttonEditSouceConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.buttonEditSouceConnection.Location = new System.Drawing.Point(308, 1);
      this.buttonEditSouceConnection.Margin = new System.Windows.Forms.Padding(0);
      this.buttonEditSouceConnection.Name = "buttonEditSouceConnection";
      this.buttonEditSouceConnection.Size = new System.Drawing.Size(26, 22);
      this.buttonEditSouceConnection.TabIndex = 2;
      this.buttonEditSouceConnection.Text = "...";
      this.buttonEditSouceConnection.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.buttonEditSouceConnection.UseVisualStyleBackColor = true;
      this.buttonEditSouceConnection.Click += new System.EventHandler(this.buttonEditSouceConnection_Click);
      // 
      // labelConnString
      // 
      this.labelConnString.AutoSize = true;
      this.labelConnString.Location = new System.Drawing.Point(9, 9);
      this.labelConnString.Name = "labelConnString";
      this.labelConnString.Size = new System.Drawing.Size(0, 13);
      this.labelConnString.TabIndex = 3;
      this.labelConnString.Visible = false;
      // 
      // linkLabelBuild
      // 
      this.linkLabelBuild.AutoSize = true;
      this.linkLabelBuild.Dock = System.Windows.Forms.DockStyle.Right;
      this.linkLabelBuild.Location = new System.Drawing.Point(334, 1);
      this.linkLabelBuild.Name = "linkLabelBuild";
      this.linkLabelBuild.Padding = new System.Windows.Forms.Padding(3, 4, 0, 0);
      this.linkLabelBuild.Size = new System.Drawing.Size(41, 17);
      this.linkLabelBuild.TabIndex = 4;
      this.linkLabelBuild.TabStop = true;
      this.linkLabelBuild.Text = "build...";
      this.linkLabelBuild.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelBuild_LinkClicked);
      // 
      // ucConnectionString
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelConnString);
      this.Controls.Add(this.comboBoxConnection);
      this.Controls.Add(this.buttonEditSouceConnection);
      this.Controls.Add(this.linkLabelBuild);
      this.Name = "ucConnectionString";
      this.Padding = new System.Windows.Forms.Padding(1);
      this.Size = new System.Drawing.Size(376, 24);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.ComboBox comboBoxConnection;
    internal System.Windows.Forms.Button buttonEditSouceConnection;
    private System.Windows.Forms.Label labelConnString;
    private System.Windows.Forms.LinkLabel linkLabelBuild;
  }
}
