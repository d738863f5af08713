/*
 * Adds a parameterless callback type and exposes the control's own name through the OAuth
 * interface.
 */
using System.Windows.Forms;





namespace TelroVan.UI.Controls.Connection.OAuth
{
    public partial class ucBearerToken : UserControl, IOAuthControl
    {
        public delegate void OnBearerTokensObtainedDelegate();

        /// <summary>
        /// Reads and writes go straight to the WinForms Control.Name.
        /// </summary>
        string IOAuthControl.Name { get => Name; set => Name = value; }
    }
}
