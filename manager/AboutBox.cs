using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TelroVan
{
    /// <summary>
    /// Name and version of the manager.
    /// </summary>
    public class AboutBox : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private Button buttonOK;

        public AboutBox()
        {
            InitializeComponent();
            // Name and version are read from the running assembly, so they follow each build
            // without edits here.
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            labelProduct.Text = "DataZen Manager (" + name.Name + ")";
            labelVersion.Text = "Version " + name.Version;
        }

        private void InitializeComponent()
        {
            this.labelProduct = new Label();
            this.labelVersion = new Label();
            this.buttonOK = new Button();
            this.SuspendLayout();
            this.labelProduct.Location = new Point(12, 15);
            this.labelProduct.Size = new Size(300, 20);
            this.labelVersion.Location = new Point(12, 40);
            this.labelVersion.Size = new Size(300, 20);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(237, 75);
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "OK";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new Size(324, 112);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
        }
    }
}
