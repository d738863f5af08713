using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Http.OAuth
{
    /// <summary>
    /// How a token (or refresh token) request is built: where it goes, with which verb, credentials,
    /// content type, query and payload.
    /// </summary>
    public interface ITokenBehavior
    {
        bool hasUserName { get; set; }
        string uri { get; set; }
        string method { get; set; }
        List<KeyValuePair<string, string>> headers { get; set; }
        string authorization { get; set; }
        string grant_type { get; set; }
        string contentType { get; set; }
        string query { get; set; }
        string payload { get; set; }
        bool query_encode { get; set; }
        bool payload_encode { get; set; }
    }
}
