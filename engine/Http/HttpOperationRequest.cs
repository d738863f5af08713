/*
 * Carries the pieces of one HTTP request as settable properties: verb, header name/value pairs,
 * URI, content type, and a body as text or bytes.
 */
namespace ZALBEFEN.DataSync.Http
{
    public class HttpOperationRequest
    {
        public string Verb { get; set; }
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Headers { get; set; }
        public string Body { get; set; }
        public byte[] BodyAsBytes { get; set; }
        public string Uri { get; set; }
        public string ContentType { get; set; }

        public HttpOperationRequest()
        {
        }
    }
}
