using ZALBEFEN.APISpec;

namespace TelroVan.UI.Controls.Connection
{
    /// <summary>
    /// The catalog of OAuth service presets (the OAuthSettings document of the spec store), each
    /// entry read by OAuthDisplay.Load. Loaded on first use; Reload fetches it again.
    /// </summary>
    public static class OAuthListInfo
    {
        private static dynamic _oauthList = null;

        public static dynamic OAuthList
        {
            get
            {
                if (_oauthList == null)
                    _oauthList = AllComponents.Get(AllComponents.DocumentType.OAuthSettings, false, false);
                return _oauthList;
            }
        }

        public static void Reload()
        {
            _oauthList = AllComponents.Get(AllComponents.DocumentType.OAuthSettings, true, false);
        }
    }
}
