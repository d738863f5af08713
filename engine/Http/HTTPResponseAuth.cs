namespace ZALBEFEN.DataSync.Http
{
    /// <summary>
    /// Where the token of a session login reply is read (ResponseNode) and how it is sent on later
    /// calls: as a Bearer header, as an Authorization header with OverrideHTTPAuthScheme, or as the
    /// query parameter HTTPParameterName.
    /// </summary>
    public class HTTPResponseAuth
    {
        public string ResponseNode { get; set; }
        public bool SendAsHTTPAuthBearer { get; set; }
        public bool SendAsHTTPAuthHeader { get; set; }
        public string OverrideHTTPAuthScheme { get; set; }
        public bool SendAsHTTPParameter { get; set; }
        public string HTTPParameterName { get; set; }
    }
}
