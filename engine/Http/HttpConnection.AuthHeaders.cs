/*
 * Applies a connection's configured authentication and saved header lists to an HttpClient and its
 * request content. SetAuthentication reads AuthMode, Secret, KeyName, EncodePwd64 and
 * HTTPResponseAuth and either adds headers or rewrites the request URI, returning the URI the
 * caller should use. ResetHttpHeaders and SetHttpContentHeaders read the same serialized header
 * list: names found in _contentHeaders go onto the HttpContent, and all other names go onto the
 * client. ResetHttpHeaders clears every default header, including Authorization, so it has to run
 * before SetAuthentication for the authentication to survive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALBEFEN.DataSync;
using ZALBEFEN.Utilities.URI;
using ZALBEFEN.Utilities;

namespace ZALBEFEN.DataSync.Http
{
    public partial class HttpConnection
    {
        /// <summary>
        /// URL-encodes only the value of each '&amp;'-separated pair and copies names and bare
        /// segments unchanged, so "q=a b&amp;x" becomes "q=a+b&amp;x". A null query throws.
        /// </summary>
        public static string EncodeQueryString(string query)
        {
            string ret = "";
            foreach (string p in query.Split('&'))
            {
                if (p.Contains("="))
                {
                    string param = p.Split('=')[0];
                    // Takes everything after the first '=', so "k=a=b" keeps "a=b" as the value,
                    // which then encodes to "a%3Db".
                    string value = p.Contains("=") ? p.Substring(p.IndexOf('=') + 1) : "";
                    value = System.Net.WebUtility.UrlEncode(value);
                    ret += (ret.Length > 0 ? "&" : "") + param + "=" + value;
                }
                else
                    ret += (ret.Length > 0 ? "&" : "") + p;
            }
            return ret;
        }

        public string SetAuthentication(HttpClient client, string uri)
        {
            // The mode is compared case-insensitively, and a null AuthMode throws here.
            switch (this.AuthMode.ToLower())
            {
                case "none":
                    break;
                case "apikey":
                    {
                        // The key is sent either as a query parameter, which changes the returned
                        // URI, or as a custom header. The URI is left unchanged when the key goes
                        // in a header.
                        string val = ((!this.EncodePwd64) ? this.Secret : this.Secret.ToBase64Encoded());
                        if (this.SendKeyAsQueryString)
                            uri = uri.ReplaceOrAddQueryParam(this.KeyName, val);
                        else
                            client.DefaultRequestHeaders.Add(this.KeyName, val);
                        break;
                    }
                case "bearer":
                    {
                        string ret = "";
                        ret += (this.EncodePwd64) ? this.Secret.ToBase64Encoded() : this.Secret;
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", ret);
                        break;
                    }
                case "basic":
                    {
                        string ret = "";
                        // The "KeyName:Secret" pair is Base64-encoded only when EncodePwd64 is
                        // set, so with it off the raw pair is sent after the Basic scheme.
                        string val = this.KeyName + ":" + this.Secret;
                        val = (this.EncodePwd64 ? val.ToBase64Encoded() : val);
                        ret += val;
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", ret);
                        break;
                    }
                case "token":
                    {
                        string ret = "";
                        ret += (this.EncodePwd64) ? this.Secret.ToBase64Encoded() : this.Secret;
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Token", ret);
                        break;
                    }
                case "session":
                    {
                        if (string.IsNullOrEmpty(this.Secret))
                        {
                            // An empty Secret triggers a session login first. If that fails, the
                            // method returns the URI without adding any authentication.
                            if (!RefreshTokenIfNeeded()) return uri;
                        }
                        if (HTTPResponseAuth != null && (HTTPResponseAuth.SendAsHTTPAuthBearer || HTTPResponseAuth.SendAsHTTPAuthHeader))
                        {
                            string val = "";
                            // ..supports a session login call that returns a json payload, e.g.: { AccessToken: "CAFEBABE"}:
                            string secret = Secret ?? "";
                            // Parses the secret as JSON only when a ResponseNode is configured and
                            // the secret begins with '{'. Storing the extracted value back into
                            // Secret means later calls send it directly, because it no longer
                            // looks like an object.
                            if (this.HTTPResponseAuth.ResponseNode != null && !string.IsNullOrEmpty(this.HTTPResponseAuth.ResponseNode) && secret.StartsWith("{"))
                            {
                                JObject parsed = JObject.Parse(secret);
                                string extractedSecret = parsed[this.HTTPResponseAuth.ResponseNode]?.ToString();
                                // When the node is missing, Secret keeps the full JSON text and
                                // that text is sent as the credential.
                                if (extractedSecret == null) {
                                    Debug.WriteLine("UNEXPECTED CONTENT RETURNED BY SESSION ENDPOINT");
                                } else
                                    this.Secret = secret = extractedSecret;
                            }
                            val += secret;
                            // Bearer takes priority over any override scheme. An override of
                            // "(none)" in any casing, or no override at all, yields an empty
                            // scheme and a bare Authorization value.
                            string scheme = (this.HTTPResponseAuth.SendAsHTTPAuthBearer ? "Bearer" : this.HTTPResponseAuth.OverrideHTTPAuthScheme ?? "");
                            if (scheme.ToLower().Trim()=="(none)") scheme = "";
                            if (scheme=="")
                            {
                                // Removes any earlier Authorization value first, because Add would
                                // otherwise put a second value on the same header.
                                if (client.DefaultRequestHeaders.Contains("Authorization"))
                                    client.DefaultRequestHeaders.Remove("Authorization");
                                client.DefaultRequestHeaders.Add("Authorization", val);
                            }
                            else
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(scheme, val);
                        }
                        else if (this.HTTPResponseAuth?.SendAsHTTPParameter == true)
                        {
                            // Clears any Authorization header set by an earlier call, so the
                            // session value travels only as a query parameter.
                            client.DefaultRequestHeaders.Authorization = null;

                            string paramName = this.HTTPResponseAuth.HTTPParameterName;
                            if (!string.IsNullOrEmpty(paramName))
                            {
                                string paramValue = this.Secret;
                                // Sends this.Secret, which may have been filled by the refresh
                                // above. If no parameter name is configured, nothing is sent.
                                uri = uri.ReplaceOrAddQueryParam(paramName, paramValue);
                            }
                        }
                        break;
                    }
                default:
                    // Unrecognised modes stop the request instead of sending it without
                    // credentials.
                    throw new Exception(string.Format("Error calling endpoint: authentication unsupported - {0}", this.AuthMode));
            }

            return uri;
        }

        public void ResetHttpHeaders(HttpClient client, string serializedHeaders)
        {
            // Clears all default headers, including any Authorization set earlier, before
            // replaying the saved list.
            client.DefaultRequestHeaders.Clear();
            if (!string.IsNullOrEmpty(serializedHeaders))
            {
                // Expects a JSON array of Key/Value objects. Malformed JSON throws here because
                // this line is outside the per-header try.
                List<KeyValuePair<string, string>> savedHeaders = JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(serializedHeaders);
                foreach (KeyValuePair<string, string> h in savedHeaders)
                {
                    if (!string.IsNullOrEmpty(h.Key))
                    {
                        try
                        {
                            // Content headers are skipped here because SetHttpContentHeaders
                            // places them on the HttpContent instead.
                            if (!_contentHeaders.Contains(h.Key))
                                client.DefaultRequestHeaders.Add(h.Key, h.Value);
                        }
                        catch (Exception)
                        {
                            // Critical: we ignore errors for this pathway
                        }
                    }
                }
            }
        }

        public void SetHttpContentHeaders(HttpContent content, string serializedHeaders)
        {
            if (!string.IsNullOrEmpty(serializedHeaders))
            {
                List<KeyValuePair<string, string>> savedHeaders = JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(serializedHeaders);
                foreach (KeyValuePair<string, string> h in savedHeaders)
                {
                    if (!string.IsNullOrEmpty(h.Key))
                    {
                        try
                        {
                            // Handles only names in _contentHeaders. Each header is parsed inside
                            // its own try, so a bad value drops only that header.
                            if (_contentHeaders.Contains(h.Key))
                            {
                                switch (h.Key)
                                {
                                    case "Content-Range":
                                        {
                                            // For "bytes 0-499/1234", the first piece is "bytes",
                                            // rng1 is "0", rng2 becomes "499" and len is "1234",
                                            // which gives ContentRange(0, 499, 1234).
                                            string unit = h.Value.Contains(' ') ? h.Value.Split(' ')[0].ToString().Trim() : "";
                                            string rng1 = (h.Value.Contains(' ') ? h.Value.Split(' ')[1].Trim() : h.Value).ToString().Split('-')[0].ToString().Trim();
                                            // A value with no space has no index 1 here and
                                            // throws, so the header is skipped. A length of "*"
                                            // fails long.Parse in the same way.
                                            string rng2 = h.Value.Split(' ')[1].ToString().Split('-')[1].ToString().Trim();
                                            string len = rng2.Split('/')[1].ToString().Trim();
                                            rng2 = rng2.Split('/')[0].ToString().Trim();
                                            content.Headers.ContentRange = new ContentRangeHeaderValue(long.Parse(rng1), long.Parse(rng2), long.Parse(len));
                                        }
                                        break;
                                    case "Content-Type":
                                        // Parameters such as "; charset=utf-8" are accepted. A
                                        // value that does not parse throws and the header is
                                        // skipped.
                                        content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                                        break;
                                    case "Content-Length":
                                        content.Headers.ContentLength = long.Parse(h.Value);
                                        break;
                                    case "Content-Disposition":
                                        content.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse(h.Value);
                                        break;
                                    case "Allow":
                                        // Each comma-separated piece is added as a separate Allow
                                        // value.
                                        var vals = h.Value.Split(',');
                                        for (int ii = 0; ii < vals.Length; ii++)
                                        {
                                            string val = vals[ii];
                                            content.Headers.Allow.Add(val);
                                        }
                                        break;
                                    case "Last-Modified":
                                        // DateTimeOffset.Parse uses the current culture, and an
                                        // unparseable date throws, so the header is skipped.
                                        content.Headers.LastModified = DateTimeOffset.Parse(h.Value);
                                        break;
                                    case "Expires":
                                        content.Headers.Expires = DateTimeOffset.Parse(h.Value);
                                        break;
                                    case "Content-Location":
                                        // new Uri(string) rejects relative paths, so only absolute
                                        // locations are set.
                                        content.Headers.ContentLocation = new Uri(h.Value);
                                        break;
                                    // Names that are in _contentHeaders but not handled above are
                                    // ignored.
                                    default:
                                        break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Critical: we ignore errors for this pathway
                        }
                    }
                }
            }
        }
    }
}
