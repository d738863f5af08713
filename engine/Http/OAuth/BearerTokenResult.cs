namespace ZALBEFEN.DataSync.Http.OAuth
{
    /// <summary>
    /// The reply of a token endpoint: the tokens it issued and the raw status of the call.
    /// </summary>
    public class BearerTokenResult
    {
        public bool Success { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public string TokenType { get; set; }
        public string Scope { get; set; }
        /// <summary>
        /// Seconds until the access token expires, as sent in expires_in.
        /// </summary>
        public long ExpiresIn { get; set; }
        public int LastStatusCode { get; set; }
        public string LastReasonPhrase { get; set; }
        public string LastResponseString { get; set; }
    }
}
