using ZALBEFEN.DataSync.Http.OAuth;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    /// <summary>
    /// One page of the OAuth setup wizard (ucQuickSetup, ucOAuthUserFlow, ucBearerToken). Each
    /// page hands its Settings to the page GetNextControl/GetPrevControl builds; the wizard moves
    /// on only while IsValid, and shows InvalidMessage otherwise.
    /// </summary>
    public interface IOAuthControl
    {
        string Name { get; set; }
        OAuthSettings Settings { get; set; }
        int Index { get; }
        bool IsFirstPage { get; }
        bool IsLastPage { get; }
        bool IsValid { get; }
        string InvalidMessage { get; }
        bool IsDZFromAppStore { get; set; }
        string LastAccessToken { get; set; }
        IOAuthControl GetNextControl();
        IOAuthControl GetPrevControl();
    }
}
