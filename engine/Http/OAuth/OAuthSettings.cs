namespace ZALBEFEN.DataSync.Http.OAuth
{
    /// <summary>
    /// The OAuth part of an HTTP connection, saved as its "oauth" node. OAuthConfig holds the
    /// provider's token_behavior and refreshToken_behavior blocks.
    /// </summary>
    public class OAuthSettings
    {
        public string OAuthURL { get; set; }
        public string OAuthTokenURL { get; set; }
        public string UserId { get; set; }
        public string Client_Param { get; set; }
        public string Client_Value { get; set; }
        public string ClientSecret { get; set; }
        public string Redirect_Param { get; set; }
        public string Redirect_Value { get; set; }
        public string ResponseType_Param { get; set; }
        public string ResponseType_Value { get; set; }
        public string Scope_Param { get; set; }
        public string Scope_Value { get; set; }
        public bool SendAsBasicAuth { get; set; }
        public string BearerToken { get; set; }
        public string RefreshToken { get; set; }
        public bool SupportsTokenRefresh { get; set; }
        public bool TokenQueryEncode { get; set; }
        public bool TokenPayloadEncode { get; set; }
        public string SavedQueryParams { get; set; }
        public string SavedPayload { get; set; }
        /// <summary>
        /// Set when a refresh replaced BearerToken, so the caller knows to save the connection.
        /// </summary>
        public bool IsSecretDirty { get; set; }
        public dynamic OAuthConfig { get; set; }
    }
}
