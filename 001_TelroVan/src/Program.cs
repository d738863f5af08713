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
            Application.Run(new FormMain(bypass));
        }
    }
}
