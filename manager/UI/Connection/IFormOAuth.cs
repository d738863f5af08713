using System.Windows.Forms;
using ZALBEFEN.DataSync.Http.OAuth;

namespace TelroVan.UI.Connection
{
    /// <summary>
    /// OAuth wizard window as the store and HTTP dialogs use it: preselect a preset
    /// (SetOAuthSettings), optionally skip the preset page, show it, and read the OAuthSettings
    /// (with the obtained tokens) after an OK.
    /// </summary>
    public interface IFormOAuth
    {
        DialogResult DialogResult { get; set; }
        OAuthSettings OAuthSettings { get; set; }
        void SetOAuthSettings(string settingKey, bool freeze);
        void SkipFirstStep();
        DialogResult ShowDialog(IWin32Window owner);
    }
}
