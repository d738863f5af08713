namespace ZALBEFEN.DataSync.Http
{
    /// <summary>
    /// Raised with the connection key and the new bearer token after a token changes.
    /// </summary>
    public delegate void OnTokenBearerChangeDelegate(string key, string token);
}
