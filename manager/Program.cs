using System;
using System.Windows.Forms;

namespace TelroVan
{
    static class Program
    {
        /// <summary>
        /// Starts the manager. With BypassUpgradeChecks set in the settings it runs offline, the
        /// same rule the Options dialog applies.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            bool bypass = new DataZenSyncSettings().Settings.BypassUpgradeChecks;
            FormMain form = new FormMain(bypass);
            // Mono raises Load while it creates a visible form's handle, before it records the UI
            // thread, so Invoke from the agent refresh started in Load would run on the worker:
            // create the handle first.
            IntPtr handle = form.Handle;
            Application.Run(form);
        }
    }
}
