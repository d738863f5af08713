namespace ZALBEFEN.DataSync.Http
{
    /// <summary>
    /// Raised with the connection key and the whole token reply (access and refresh token) after a
    /// token refresh.
    /// </summary>
    public delegate void OnTokenBearerChangeDelegate2(string key, OAuth.BearerTokenResult tokenResult);
}
