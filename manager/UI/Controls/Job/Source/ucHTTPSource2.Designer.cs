namespace TelroVan.UI.Controls.Job.Source
{
    partial class ucHTTPSource2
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ucHTTPSource2";
            this.Size = new System.Drawing.Size(678, 258);
            this.ResumeLayout(false);
        }
    }
}
