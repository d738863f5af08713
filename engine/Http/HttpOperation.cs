/*
 * Sends one HTTP call (POST, PUT, PATCH, DELETE or GET) through a process-wide pool of cached
 * HttpClient instances, then keeps the response's bytes, headers, status and media type on the
 * instance for the caller to read. A client is checked out under a static lock by a key built from
 * verb, authority and content type, and marked in progress so concurrent calls with the same key
 * get a separate client. Inside the send loop, redirects are followed by hand, re-authenticating
 * only on the same authority, and 401 responses trigger a short retry and then token refreshes
 * through the connection. After the loop, the final status is checked against a caller-supplied
 * list of accepted codes, and the client is released in a finally block.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;

namespace ZALBEFEN.DataSync.Http
{
    /// <summary>
    /// An instance holds the outcome of its last call in the Last* properties, so reading them
    /// while another ExecSend runs on the same instance mixes results.
    /// </summary>
    public class HttpOperation
    {
        /// <summary>
        /// Pool entry pairing an HttpClient with its cache key and the busy flag that ExecSend
        /// reads and writes under lock_httpclient.
        /// </summary>
        public class HttpClientWrapper
        {
            public static HttpClientWrapper Build(string key, HttpClient httpClient)
            {
                HttpClientWrapper wr = new HttpClientWrapper() { HttpClient = httpClient, Key = key };
                return wr;
            }
            public DateTime? LastCallSentOn { get; set; }
            /// <summary>
            /// True from checkout until ExecSend's finally block; while set, other callers skip
            /// this entry and use a longer key.
            /// </summary>
            public bool CallInProgress { get; set; }
            public HttpClient HttpClient { get; set; }
            public string Key { get; set; }
        }

        /// <summary>
        /// Guards every read and write of _httpClient and of the wrappers' CallInProgress and
        /// LastCallSentOn fields.
        /// </summary>
        private static readonly object lock_httpclient = new object();
        /// <summary>
        /// Shared by every instance, so a key's clients serve all connections in the process.
        /// </summary>
        private static Dictionary<string, HttpClientWrapper> _httpClient = new Dictionary<string, HttpClientWrapper>();
        /// <summary>
        /// Returns the live dictionary itself, not a snapshot, so any use outside ExecSend happens
        /// without lock_httpclient.
        /// </summary>
        public static Dictionary<string, HttpClientWrapper> HttpClientConnections { get { return _httpClient; } }

        /// <summary>
        /// HandleUnauthorizedError throws once the retry counter passes this, after five refreshes.
        /// </summary>
        public const int MAX_REFRESH_TOKEN_COUNT = 5;

        private readonly HttpConnection _connection = null;

        /// <summary>
        /// The token is passed to every send and checked at the top of each loop pass, so
        /// cancelling stops redirects and retries as well.
        /// </summary>
        public HttpOperation(HttpConnection connection, CancellationToken token)
        {
            this._connection = connection;
            this.Token = token;
        }

        public HttpOperation(HttpConnection connection)
        {
            this._connection = connection;
            this.Token = CancellationToken.None;
        }

        /// <summary>
        /// Settable after construction; each send reads it at call time, so a change affects later
        /// sends and loop passes.
        /// </summary>
        public CancellationToken Token { get; set; }

        public int LastContentByteCount { get; set; }
        /// <summary>
        /// Always decodes as UTF-8 whatever LastMediaType says; null until a call has completed.
        /// </summary>
        public string LastResponseString { get { return this.LastResponseBytes == null ? null : Encoding.UTF8.GetString(this.LastResponseBytes); } }
        public byte[] LastResponseBytes { get; set; }
        public HttpResponseHeaders LastResponseHeaders { get; set; }
        public string LastReasonPhrase { get; set; }
        public string LastMediaType { get; set; }
        public int LastStatusCode { get; set; }

        /// <summary>
        /// Body is preferred when both Body and BodyAsBytes are set. Headers are serialized to JSON
        /// text, the form that BuildHttpContent and the connection's header methods read.
        /// Throttling is not bypassed on this path.
        /// </summary>
        public void ExecSend(HttpOperationRequest request, string throwErrorIfStatusNotIn = "200,201,202,203,204", int execTimeout = 10, bool noRefreshDesired = false)
        {
            string headersStr = null;
            if (request.Headers != null) headersStr = JsonConvert.SerializeObject(request.Headers);
            // Body wins over BodyAsBytes when both are set. Headers are sent as JSON text.
            ExecSend(request.Body == null ? (object)request.BodyAsBytes : (object)request.Body, request.Verb, request.Uri, request.ContentType, headersStr, throwErrorIfStatusNotIn, execTimeout, noRefreshDesired);
        }

        /// <summary>
        /// Rebuilds the query string so that every value is percent-encoded exactly once. Names are
        /// copied as they are. The fragment is not carried over, because the rebuilt URI starts
        /// from the path part only.
        /// </summary>
        public static string EnsureQueryStringEncoded(string fullUri)
        {
            string encodedURI = fullUri;
            Uri uri = new Uri(fullUri);
            string qstring = uri.Query;

            // A bare "?" has length 1, so the input is returned unchanged.
            if (!String.IsNullOrEmpty(qstring) && qstring.Trim().Length > 1)
            {
                // Scheme, authority and path only; the parameters are appended one by one below.
                encodedURI = uri.GetLeftPart(UriPartial.Path);
                
                if (qstring.StartsWith("?")) qstring = qstring.Trim().Substring(1);
                String[] qstring_params = qstring.Split('&');

                foreach (String qs_datum in qstring_params)
                {
                    // A segment such as "=x" has no name and is rejected. A segment with no "=" at
                    // all, such as "flag", becomes "flag=". An empty segment from "&&" becomes a
                    // lone "=".
                    if (qs_datum.IndexOf('=') == 0) throw new Exception("Encoding logic failed: invalid parameter identified in query string '" + qs_datum + "'");

                    String param = qs_datum.Split('=')[0];
                    // The value is everything after the first "=", joined back with its own "="
                    // signs.
                    String param_val = String.Join("=", qs_datum.Split('=').Skip(1));
                    // Unescaping first keeps already-encoded values from being encoded twice. For
                    // example, "a=b%20c=d" gives the value "b%20c=d", which unescapes to "b c=d"
                    // and is re-escaped to "b%20c%3Dd".
                    String param_val_enc = Uri.EscapeDataString(Uri.UnescapeDataString(param_val));
                    // The first parameter adds "?" and each later one adds "&", since the left
                    // part has no query.
                    encodedURI = encodedURI + (encodedURI.Contains("?") ? "&" : "?") + param + "=" + param_val_enc;
                }
            }

            return encodedURI;
        }

        /// <summary>
        /// Builds the request body for the content type. newHeaders returns the header JSON with
        /// any multipart form entries removed, or the input unchanged otherwise. body must be a
        /// string or a byte array; anything else fails in the byte array paths. Matching is
        /// case-insensitive, and a null content type uses the default case.
        /// </summary>
        public HttpContent BuildHttpContent(dynamic body, string contentType, string headers, out string newHeaders)
        {
            newHeaders = headers; // by default return newHeaders the same as headers

            HttpContent content;
            switch ((contentType ?? "").ToLower())
            {
                case "multipart/form-data":
                    content = new MultipartFormDataContent();
                    // Headers are read here as a JSON list of Key and Value pairs; an empty or
                    // null string gives an empty list.
                    List<KeyValuePair<string, string>> form = String.IsNullOrEmpty(headers) ? new List<KeyValuePair<string, string>>() : JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(headers);
                    if (form.Count(p => p.Key == "form") > 0)
                    {
                        foreach (KeyValuePair<string, string> formPair in form.Where(p => p.Key == "form"))
                        {
                            string headerValue = formPair.Value;
                            // A value "file=<path>" opens that local file and adds it as a part
                            // named "file" with the file's name. Any other value becomes an
                            // unnamed text part.
                            if (headerValue.ToLower().StartsWith("file="))
                            {
                                headerValue = headerValue.Substring(headerValue.IndexOf('=') + 1);
                                ((MultipartFormDataContent)content).Add(new StreamContent(File.OpenRead(headerValue)), "file", Path.GetFileName(headerValue));
                            }
                            else
                            {
                                ((MultipartFormDataContent)content).Add(new StringContent(headerValue));
                            }
                        }
                        // Because ExecSend passes its headers variable as the out argument, a
                        // later loop pass (redirect or 401 retry) sees this reduced list. On that
                        // pass no form entries are found, and the body is sent as the single part.
                        newHeaders = JsonConvert.SerializeObject(form.Where(p => p.Key != "form"));
                    }
                    else
                    {
                        // Without form entries, the whole body becomes one part: text for a
                        // string, raw bytes otherwise.
                        if (body is string) ((MultipartFormDataContent)content).Add(new StringContent(body));
                        else ((MultipartFormDataContent)content).Add(new ByteArrayContent(body));
                    }
                    break;
                // These types send raw bytes; a string body is first encoded as UTF-8.
                case "application/octet-stream":
                case "application/vnd.google-apps.audio":
                case "application/vnd.google-apps.document":
                case "application/vnd.google-apps.drawing":
                case "application/vnd.google-apps.presentation":
                case "application/vnd.google-apps.spreadsheet":
                case "application/vnd.google-apps.video":
                case "application/vnd.google-apps.photo":
                    if (body is string)
                        content = new ByteArrayContent(Encoding.UTF8.GetBytes(body));
                    else
                        content = new ByteArrayContent(body);
                    break;
                // Every other type is sent as text; a byte array body is decoded as UTF-8 first.
                default:
                    if (body is string)
                        content = new StringContent(body);
                    else
                        content = new StringContent(Encoding.UTF8.GetString(body));
                    break;
            }
            return content;
        }

        /// <summary>
        /// Sends one call with manual redirect and 401 handling and fills the Last* properties from
        /// the final response. throwErrorIfStatusNotIn lists the accepted status codes: a final
        /// status outside the list throws, and a null or empty list throws nothing. execTimeout is
        /// not read in this method. bypassThrottling only affects the first pass of the loop.
        /// </summary>
        public void ExecSend(dynamic body, string method, string uri, string contentType, string headers, string throwErrorIfStatusNotIn = "200,201,202,203,204", int execTimeout = 10, bool noRefreshDesired = false, bool bypassThrottling = false)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // A client is cached per verb, scheme, host and port, and content type, all
            // lower-cased, so calls to other paths or with other header text share a client and
            // its cookies; the headers are set again on every pass below.
            string key = method.ToLower() + "|" + (Uri.TryCreate(uri, UriKind.Absolute, out Uri keyUri) ? keyUri.GetLeftPart(UriPartial.Authority).ToLower() : "") + "|" + contentType?.ToLower();
            HttpClient threadSafeHttpClient = null;

            // simple lock condition logic only to prevent de-sync condition with properties.

            lock (lock_httpclient)
            {
                // A client in use holds that call's default headers and credentials, so a call
                // made meanwhile takes the key's next client (one "|" more), made when there is none.
                while (_httpClient.ContainsKey(key) && _httpClient[key].CallInProgress) key += "|";
                // Automatic redirects are off so the loop below can decide where credentials go.
                // Each client has its own cookie container, shared by every call that later gets
                // that key.
                if (!_httpClient.ContainsKey(key))
                {
                    HttpClientWrapper wr = HttpClientWrapper.Build(key, new HttpClient(new HttpClientHandler() { AllowAutoRedirect = false, CookieContainer = new System.Net.CookieContainer(), AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate }));
                    _httpClient.Add(key, wr);
                }

                // Marking the client busy inside the same lock as the key search makes the chosen
                // key unique to this call until finally.
                _httpClient[key].LastCallSentOn = DateTime.UtcNow;
                _httpClient[key].CallInProgress = true;
                threadSafeHttpClient = _httpClient[key].HttpClient;
            }
            

            try
            {
                // Counters live across loop passes: oAuthRetries drives HandleUnauthorizedError,
                // and redirects caps redirect following.
                int oAuthRetries = 0;
                int redirects = 0;
                string redirectURI = null;

                Uri requestedUri;
                // The authority of the first URI; a relative or invalid URI gives null, and then
                // every redirect is treated as cross-origin.
                string originAuthority = Uri.TryCreate(uri, UriKind.Absolute, out requestedUri) ? requestedUri.GetLeftPart(UriPartial.Authority) : null;

                // Each pass sends one request. A redirect or a 401 retry uses continue to start a
                // new pass, and a final response reaches the break after the switch.
                while (true)
                {
                    // Runs on every pass because the cached client keeps default headers from
                    // earlier calls and earlier passes.
                    _connection.ResetHttpHeaders(threadSafeHttpClient, headers);  // flush previously set header without reinstanciating

                    Uri redirectTarget;
                    if (redirectURI == null
                        || (originAuthority != null
                            && Uri.TryCreate(redirectURI, UriKind.Absolute, out redirectTarget)
                            && String.Equals(redirectTarget.GetLeftPart(UriPartial.Authority), originAuthority, StringComparison.OrdinalIgnoreCase)))
                    {
                        // SetAuthentication can return a different URI than it was given, and that
                        // return value is what gets sent.
                        uri = _connection.SetAuthentication(threadSafeHttpClient, redirectURI ?? uri);
                    }
                    else
                    {
                        // credentials are only sent to the scheme, host and port of the original request
                        uri = redirectURI;
                    }

                    // Cancellation returns without an error and without changing the Last*
                    // properties.
                    if (Token.IsCancellationRequested)
                    {
                        return;
                    }
                    
                    if (!bypassThrottling)
                    {
                        // The throttling size counts the request body only: UTF-8 bytes for a
                        // string, array length otherwise. For example, a 2048-byte array adds 2.0
                        // to the KB limit.
                        double bytes = body == null ? 0 : body is string ? Encoding.UTF8.GetBytes(body).Length : ((byte[])body).Length;
                        if (_connection.ThrottlingEngineCallsLimit != null) _connection.ThrottlingEngineCallsLimit.Increment(Token);
                        if (_connection.ThrottlingEngineKBLimit != null) _connection.ThrottlingEngineKBLimit.Increment(bytes / 1024, Token);
                    }

                    // this is used for redirects and should only not be false in exceptional cases
                    bypassThrottling = false; 

                    // Any verb other than these five throws, after the throttling counters have
                    // already been incremented.
                    switch (method.ToLower())
                    {
                        case "post":
                            // Content is rebuilt on each pass because it is disposed with the
                            // using block once the response is read.
                            using (HttpContent content = BuildHttpContent(body, contentType, headers, out headers))
                            {
                                _connection.SetHttpContentHeaders(content, headers);

                                // Multipart content already carries a content type with its
                                // boundary; replacing it would lose the boundary, so the given
                                // type is applied only when no boundary is present.
                                if (!String.IsNullOrEmpty(contentType) && (content.Headers.ContentType == null || !content.Headers.ContentType.ToString().ToLower().Contains("boundary=")))

                                    content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);

                                // Blocks on Result, so cancellation or transport failures surface
                                // as an AggregateException from this call.
                                using (HttpResponseMessage response = threadSafeHttpClient.PostAsync(uri, content, this.Token).Result)
                                {
                                    int code = (int)response.StatusCode;
                                    // Any 3xx is followed using its Location header, without
                                    // throttling on the next pass. The eleventh redirect throws,
                                    // so at most ten are followed.
                                    if (code >= 300 && code <= 399)
                                    {
                                        redirectURI = GetRedirectURI(response);
                                        redirects++;
                                        if (redirects > 10) throw new Exception("Maximum redirect operations reached.");
                                        bypassThrottling = true;
                                        continue;
                                    }
                                    else if (response.StatusCode == HttpStatusCode.Unauthorized && !noRefreshDesired)
                                    {
                                        // The first 401 retries after a brief wait; later ones
                                        // refresh the token. Passing noRefreshDesired makes a 401
                                        // a final response, checked against the accepted codes
                                        // below.
                                        HandleUnauthorizedError(oAuthRetries);
                                        oAuthRetries++;
                                        continue;
                                    }

                                    // An empty body becomes a zero-length array, so
                                    // LastContentByteCount is 0 rather than missing.
                                    byte[] resultBytes = response.Content == null ? null : response.Content.ReadAsByteArrayAsync().Result;
                                    resultBytes = resultBytes ?? new byte[0];

                                    LastResponseHeaders = response.Headers;
                                    LastResponseBytes = resultBytes;
                                    LastContentByteCount = resultBytes.Length;
                                    LastStatusCode = (int)response.StatusCode;
                                    LastReasonPhrase = response.ReasonPhrase;
                                    LastMediaType = response.Content.Headers.ContentType?.MediaType;
                                }
                            }
                            break;
                        case "delete":
                            using (HttpResponseMessage response = threadSafeHttpClient.DeleteAsync(uri, this.Token).Result)
                            {
                                int code = (int)response.StatusCode;
                                if (code >= 300 && code <= 399)
                                {
                                    redirectURI = GetRedirectURI(response);
                                    redirects++;
                                    if (redirects > 10) throw new Exception("Maximum redirect operations reached.");
                                    bypassThrottling = true;
                                    continue;
                                }
                                else if (response.StatusCode == HttpStatusCode.Unauthorized && !noRefreshDesired)
                                {
                                    HandleUnauthorizedError(oAuthRetries);
                                    oAuthRetries++;
                                    continue;
                                }

                                byte[] resultBytes = response.Content == null ? null : response.Content.ReadAsByteArrayAsync().Result;
                                resultBytes = resultBytes ?? new byte[0];

                                LastResponseBytes = resultBytes;
                                LastResponseHeaders = response.Headers;
                                LastContentByteCount = resultBytes.Length;
                                LastStatusCode = (int)response.StatusCode;
                                LastReasonPhrase = response.ReasonPhrase;
                                LastMediaType = response.Content.Headers.ContentType?.MediaType;

                            }
                            break;
                        case "put":
                        case "patch":
                            using (HttpContent content = BuildHttpContent(body, contentType, headers, out headers))
                            {
                                _connection.SetHttpContentHeaders(content, headers);

                                if (!String.IsNullOrEmpty(contentType) && (content.Headers.ContentType == null || !content.Headers.ContentType.ToString().ToLower().Contains("boundary=")))

                                    content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);

                                // PUT and PATCH go through SendAsync, with the verb upper-cased
                                // from the method argument.
                                HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method.ToUpper()), uri) { Content = content };
                                using (HttpResponseMessage response = threadSafeHttpClient.SendAsync(request, this.Token).Result)
                                {
                                    int code = (int)response.StatusCode;
                                    if (code >= 300 && code <= 399)
                                    {
                                        redirectURI = GetRedirectURI(response);
                                        redirects++;
                                        if (redirects > 10) throw new Exception("Maximum redirect operations reached.");
                                        bypassThrottling = true;
                                        continue;
                                    }

                                    byte[] resultBytes = response.Content == null ? null : response.Content.ReadAsByteArrayAsync().Result;
                                    resultBytes = resultBytes ?? new byte[0];

                                    LastContentByteCount = resultBytes.Length;
                                    LastResponseBytes = resultBytes;
                                    LastResponseHeaders = response.Headers;
                                    LastStatusCode = (int)response.StatusCode;
                                    LastReasonPhrase = response.ReasonPhrase;
                                    LastMediaType = response.Content.Headers.ContentType?.MediaType;

                                    // Unlike the other verbs, a 401 here is handled after the
                                    // Last* properties are written, so they already hold that
                                    // response when the retry starts.
                                    if (response.StatusCode == HttpStatusCode.Unauthorized && !noRefreshDesired)
                                    {
                                        HandleUnauthorizedError(oAuthRetries);
                                        oAuthRetries++;
                                        continue;
                                    }
                                }
                            }
                            break;
                        case "get":
                            using (HttpResponseMessage response = threadSafeHttpClient.GetAsync(uri, this.Token).Result)
                            {
                                int code = (int)response.StatusCode;
                                if (code >= 300 && code <= 399)
                                {
                                    redirectURI = GetRedirectURI(response);
                                    redirects++;
                                    if (redirects > 10) throw new Exception("Maximum redirect operations reached.");
                                    bypassThrottling = true;
                                    continue;
                                }
                                else if (response.StatusCode == HttpStatusCode.Unauthorized && !noRefreshDesired)
                                {
                                    HandleUnauthorizedError(oAuthRetries);
                                    oAuthRetries++;
                                    continue;
                                }

                                byte[] resultBytes = response.Content == null ? null : response.Content.ReadAsByteArrayAsync().Result;
                                resultBytes = resultBytes ?? new byte[0];

                                LastResponseBytes = resultBytes;
                                LastResponseHeaders = response.Headers;
                                LastContentByteCount = resultBytes.Length;
                                LastStatusCode = (int)response.StatusCode;
                                LastReasonPhrase = response.ReasonPhrase;
                                LastMediaType = response.Content.Headers.ContentType?.MediaType;
                            }
                            break;
                        default:
                            throw new Exception(String.Format("Error calling endpoint: verb unsupported - {0}", method));
                    }
                    // Leaves the loop once a branch has stored a final response; redirect and
                    // retry branches never reach this line.
                    break;
                }
                stopwatch.Stop();
                
                bool throwError = true;
                // Example with the default list: a final 404 matches none of 200 to 204, so the
                // exception reports 404, the reason phrase and any message ExtractErrorMessage
                // finds in the body.
                if (!String.IsNullOrEmpty(throwErrorIfStatusNotIn))
                {
                    String[] errstatuses = throwErrorIfStatusNotIn.Split(',');
                    throwError = false;
                    int LastStatCode = LastStatusCode;
                    foreach (String code_str in errstatuses)
                    {
                        if (code_str.Trim() == LastStatCode.ToString())
                            throwError = true;
                    }

                    if (!throwError)
                    {
                        // The Last* properties stay set when this throws, so callers that catch
                        // the exception can still read the failing response.
                        string msg = ExtractErrorMessage(LastResponseString);
                        throw new Exception(String.Format("Error {0}:{1} calling endpoint. {2}", LastStatusCode, LastReasonPhrase, msg));
                    }
                }
            }
            finally
            {
                lock (lock_httpclient)
                {
                    // key holds the suffixed key chosen at checkout, so this releases the client
                    // that was actually used, including after an exception.
                    _httpClient[key].CallInProgress = false;
                }
            }
            
        }

        /// <summary>
        /// Returns the "error.message" text of a JSON object body, or the "error" value itself when
        /// it has no message. It returns an empty string for an empty payload, one not starting
        /// with "{", or one that fails to parse.
        /// </summary>
        public static string ExtractErrorMessage(string payload)
        {
            string err = "";

            if (!String.IsNullOrEmpty(payload))
            {
                if (payload.StartsWith("{"))
                {
                    try
                    {
                        // With dynamic access, a missing "error" reads as null, so bodies without
                        // it fall through to the empty result.
                        dynamic resp = JsonConvert.DeserializeObject<dynamic>(payload);
                        if (resp != null && resp.error != null)
                        {
                            try
                            {
                                if (resp.error.message != null)
                                {
                                    err = resp.error.message.ToString();
                                }
                                else err = resp.error.ToString();
                            }
                            catch
                            {
                                // Reached when reading "message" fails, as it can when "error" is
                                // a plain value; the value's own text is used instead.
                                err = resp.error.ToString();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return err;
        }

        /// <summary>
        /// Turns the response's Location header into an absolute URI string for the next loop pass.
        /// </summary>
        private string GetRedirectURI(HttpResponseMessage response)
        {
            Uri link = response.Headers.Location;
            if (!link.IsAbsoluteUri)
            {
                string schemeAndAuthority = response.RequestMessage.RequestUri.GetLeftPart(UriPartial.Authority);
                // A relative Location is joined to the scheme and authority of the request that
                // was redirected. For example, "/next" becomes that scheme and host followed by
                // "/next".
                link = new Uri(schemeAndAuthority + link);
            }
            return link.ToString();
        }

        /// <summary>
        /// Decides how the next 401 retry proceeds, or throws to end the retries. Counter 0 only
        /// waits; counters 1 to 5 each ask the connection to refresh; counter 6 throws. So one call
        /// makes at most seven requests that get 401.
        /// </summary>
        private void HandleUnauthorizedError(int oAuthRetries)
        {
            if (oAuthRetries == 0)
            {
                // The first 401 is retried without a refresh, giving a credential that is in place
                // but not yet accepted one more try.
                System.Threading.Tasks.Task.Delay(1).Wait();
            }
            else
            {
                if (oAuthRetries > MAX_REFRESH_TOKEN_COUNT) throw new Exception("Exceeded the maximum number of refresh token calls in a row. Authentication failed.");
                System.Diagnostics.Debug.WriteLine("SECURITY TOKEN: refresh requested");

                // A false result from the connection's refresh ends the call with an exception,
                // and no further retry is made.
                if (!_connection.RefreshTokenIfNeeded()) throw new Exception("Call was Unauthorized and failed to renew OAuth token. You may need to re-authorize DataZen.");

                System.Diagnostics.Debug.WriteLine("SECURITY TOKEN: refreshed");
            }
        }
    }
}
