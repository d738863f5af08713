using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelroVan
{
    /// <summary>
    /// Registers the user with the product's registration service (Registration.RegisterUser).
    /// </summary>
    public class FormRegister : Form
    {
        private Label labelFullName;
        private TextBox textBoxFullName;
        private Label labelEmail;
        private TextBox textBoxEmail;
        private Label labelCompany;
        private TextBox textBoxCompany;
        private Label labelPhone;
        private TextBox textBoxPhone;
        private Label labelTitle;
        private TextBox textBoxTitle;
        private Label labelStatus;
        private Button buttonOK;
        private Button buttonCancel;

        public FormRegister()
        {
            InitializeComponent();
            // The status line is filled only for an installation that has registered before;
            // otherwise it stays blank.
            labelStatus.Text = new Registration().HasRegisteredPreviously() ? "This installation is already registered." : "";
        }

        private void InitializeComponent()
        {
            this.labelFullName = new Label();
            this.textBoxFullName = new TextBox();
            this.labelEmail = new Label();
            this.textBoxEmail = new TextBox();
            this.labelCompany = new Label();
            this.textBoxCompany = new TextBox();
            this.labelPhone = new Label();
            this.textBoxPhone = new TextBox();
            this.labelTitle = new Label();
            this.textBoxTitle = new TextBox();
            this.labelStatus = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            AddRow(this.labelFullName, "Full name:", this.textBoxFullName, 12);
            AddRow(this.labelEmail, "E-mail:", this.textBoxEmail, 42);
            AddRow(this.labelCompany, "Company:", this.textBoxCompany, 72);
            AddRow(this.labelPhone, "Phone:", this.textBoxPhone, 102);
            AddRow(this.labelTitle, "Title:", this.textBoxTitle, 132);
            this.labelStatus.Location = new Point(12, 165);
            this.labelStatus.Size = new Size(400, 20);
            this.buttonOK.Location = new Point(256, 195);
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "Register";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(337, 195);
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(424, 232);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Register";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AddRow(Label label, string text, TextBox textBox, int top)
        {
            label.Location = new Point(12, top + 3);
            label.Size = new Size(90, 20);
            label.Text = text;
            textBox.Location = new Point(105, top);
            textBox.Size = new Size(307, 20);
            this.Controls.Add(label);
            this.Controls.Add(textBox);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Name and e-mail are required, and whitespace alone counts as empty; throwing
                // sends the message through the same error display.
                if (textBoxFullName.Text.Trim().Length == 0 || textBoxEmail.Text.Trim().Length == 0)
                    throw new Exception("Please enter your name and e-mail.");
                Cursor.Current = Cursors.WaitCursor;
                new Registration().RegisterUser(textBoxFullName.Text.Trim(), textBoxEmail.Text.Trim(), textBoxCompany.Text.Trim(), textBoxPhone.Text.Trim(), textBoxTitle.Text.Trim());
                // DialogResult is set only after RegisterUser returns, so a failed registration
                // keeps the form open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                EnzoExceptionHandling.DisplayException(this, ex);
            }
            finally
            {
                // The wait cursor is reset even when registration throws.
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
