/*
 * Parses a script-style HTTP call into an HttpOperationRequest and returns, through an out
 * parameter, the HttpConnection to use. The call is a function name ending in get, delete, post,
 * put or patch, plus a positional list of string arguments. The verb decides which argument
 * positions hold the body, the headers and the URI. An optional first argument of the form
 * @conn(name) selects a connection from the pipeline's list; otherwise a default connection with
 * AuthMode None is returned.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Http;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALBEFEN.DataSync.Http
{
    public class HttpOperation2
    {
        public static HttpOperationRequest BuildFromString(string functionName, List<string> parameters, List<ConnectionItem> pipelineConnections, out HttpConnection httpConnection)
        {
            HttpOperationRequest request = new HttpOperationRequest();
            // This default is what the caller receives when no @conn argument is given or when the
            // URI is null or blank.
            httpConnection = new HttpConnection();
            httpConnection.AuthMode = "None";

            if (functionName == null)
                throw new Exception($"Function name not provided in HTTP call request");

            if (parameters == null || parameters.Count == 0)
                throw new Exception($"Parameters missing in HTTP call request");

            string verb = "GET";
            string connToken = "@conn(";

            // Only the first argument is checked for a connection reference, and the prefix match
            // is case-sensitive and untrimmed.
            bool isConnProvided = parameters[0].StartsWith(connToken);
            bool isHeadersProvided = false;

            // build verb
            bool hasBody = false;
            int indexToBodyStr = -1;
            int indexToUri = 0;
            int indexToHeaders = -1;
            string contentType = "";
            // The verb comes from a case-insensitive suffix of the function name, so "ApiPatch"
            // gives PATCH and "fetchGet" gives GET.
            if (functionName.ToLower().EndsWith("post") || functionName.ToLower().EndsWith("put") || functionName.ToLower().EndsWith("patch"))
            {
                if (functionName.ToLower().EndsWith("put"))
                    verb = "PUT";
                else if (functionName.ToLower().EndsWith("patch"))
                    verb = "PATCH";
                else
                    verb = "POST";

                hasBody = true;
                indexToBodyStr = (isConnProvided) ? 1 : 0;
                contentType = "application/json";

                // Headers count as present only when there is one more argument than the layout
                // needs. With a connection, 4 arguments are @conn, body, headers, uri, which gives
                // indexToHeaders 2 and indexToUri 3. Without a connection, 3 arguments give body
                // 0, headers 1 and uri 2.
                isHeadersProvided = (parameters.Count == 4 || (parameters.Count == 3 && !isConnProvided));
                if (isHeadersProvided)
                    indexToHeaders = (isConnProvided) ? 2 : 1;
                indexToUri = 1 + (isConnProvided ? 1 : 0) + (isHeadersProvided ? 1 : 0);
            }
            else if (functionName.ToLower().EndsWith("delete") || functionName.ToLower().EndsWith("get"))
            {
                if (functionName.ToLower().EndsWith("get"))
                    verb = "GET";
                else
                    verb = "DELETE";

                hasBody = false;

                // This is the same rule without a body. With a connection, 3 arguments put the
                // headers at 1 and the URI at 2. A single argument is just the URI at index 0.
                isHeadersProvided = (parameters.Count == 3 || (parameters.Count == 2 && !isConnProvided));
                if (isHeadersProvided)
                    indexToHeaders = (isConnProvided) ? 1 : 0;
                indexToUri = (isConnProvided ? 1 : 0) + (isHeadersProvided ? 1 : 0);
            }
            else
                throw new Exception($"Function name invalid in HTTP call request: {functionName}");

            request.Verb = verb;

            // A literal "null" in any case, or a blank URI, yields a request with only Verb and
            // the verb's default ContentType set. It also skips the connection lookup, so an
            // unknown connection name raises nothing on this path.
            if (parameters[indexToUri].ToLower() == "null" || parameters[indexToUri].Trim().Length == 0)
            {
                request.Body = null;
                request.ContentType = contentType;
                request.Headers = null;
                request.Uri = null;
            }
            else
            {
                string uri = parameters[indexToUri];

                if (uri?.Length > 0)
                {
                    // check if the URI is providing a connection reference
                    if (isConnProvided)
                    {
                        string connName = parameters[0].Trim();
                        // Drops the token and the final character. For example, "@conn(api)" has
                        // length 10, so Substring(6, 3) gives "api".
                        connName = connName.Substring(connToken.Length, connName.Length - connToken.Length - 1);

                        // ensure connection is provided in pipeline
                        var conn = pipelineConnections.FirstOrDefault(p => p.Key?.ToLower() == connName.ToLower().Trim());

                        if (conn == null)
                            throw new Exception($"HTTP Connection Name not found in pipeline execution: {connName}");

                        httpConnection = conn.Connection;
                    }

                    // load all http headers if provided
                    List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
                    if (isHeadersProvided && indexToHeaders >= 0)
                    {
                        // Headers arrive as one string of Key:Value pairs separated by commas.
                        // Keys and values are not trimmed, so a space after a comma becomes part
                        // of the next key. Pairs without a colon are ignored.
                        string[] kvs = parameters[indexToHeaders]?.Trim().Split(',');
                        foreach (string kv in kvs)
                        {
                            string[] kp = kv.Split(':');
                            if (kp.Length > 1)
                            {
                                string key = kp[0];
                                // Rejoining the remaining parts keeps colons inside values, so
                                // "Authorization:Bearer a:b" gives the value "Bearer a:b".
                                string val = String.Join(":", kp.Skip(1));

                                // A Content-Type pair replaces the verb's default content type and
                                // is not added to the header list.
                                if (key.ToLower() == "content-type")
                                {
                                    contentType = val;
                                }
                                else
                                {
                                    headers.Add(new KeyValuePair<string, string>(key, val));
                                }
                            }
                        }
                    }

                    // ensure we have a user agent header
                    if (headers.Count(p => p.Key.ToLower() == "user-agent") == 0)
                        headers.Add(new KeyValuePair<string, string>("User-Agent", "DataZen"));

                    // load body
                    string body = "";
                    // Get and delete requests get an empty string body rather than null.
                    if (hasBody)
                        body = parameters[indexToBodyStr].Trim();

                    request.Body = body;
                    request.ContentType = contentType;
                    request.Headers = headers;
                    request.Uri = uri;
                }
            }

            return request;
        }
    }
}
