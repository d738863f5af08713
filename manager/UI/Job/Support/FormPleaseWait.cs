using System;
using System.Threading;
using System.Windows.Forms;

namespace TelroVan.UI.Job.Support
{
    /// <summary>
    /// Modeless "please wait" window. Given a token source, it offers a Cancel button after the
    /// given number of seconds, which cancels that source.
    /// </summary>
    public partial class FormPleaseWait : Form
    {
        private Label labelWait;
        private Button buttonCancel;
        private System.Windows.Forms.Timer timerCancel;
        private CancellationTokenSource _tokenSource;

        public FormPleaseWait()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Without this constructor the timer never starts and Cancel is never offered.
        /// </summary>
        public FormPleaseWait(CancellationTokenSource tokenSource, int secondsBeforeCancel) : this()
        {
            _tokenSource = tokenSource;
            // Clamped to at least one second: 0 or -5 gives 1000 ms, 5 gives 5000 ms.
            timerCancel.Interval = Math.Max(1, secondsBeforeCancel) * 1000;
            timerCancel.Start();
        }

        /// <summary>
        /// The tick stops the timer, so Cancel appears once. Clicking it disables itself so the
        /// source is cancelled only once.
        /// </summary>
        private void InitializeComponent()
        {
            labelWait = new Label { Text = "Please wait...", Left = 20, Top = 20, Width = 220 };
            buttonCancel = new Button { Text = "Cancel", Left = 90, Top = 50, Width = 75, Visible = false };
            timerCancel = new System.Windows.Forms.Timer();
            timerCancel.Tick += (s, e) => { timerCancel.Stop(); buttonCancel.Visible = true; };
            buttonCancel.Click += (s, e) =>
            {
                _tokenSource?.Cancel();
                buttonCancel.Enabled = false;
                labelWait.Text = "Cancelling...";
            };
            Controls.Add(labelWait);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new System.Drawing.Size(260, 90);
            Text = "Processing";
            FormClosed += (s, e) => timerCancel.Stop();
        }
    }
}
