/*
 * Lists Azure Event Hubs and Service Bus entities through the namespace's HTTPS management
 * endpoint, signing each request with a shared access signature derived from the connection
 * string. Search picks the feed path from Service and mode and hands it to GetGeneric. GetGeneric
 * issues the GET request, parses the Atom body into a DataTable through the message parser, and
 * turns each entry into an object array of chosen attributes plus an entity type label. EntityPath
 * and CreateSASToken both read key=value pairs out of the semicolon-separated ConnectionString.
 */
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
    public partial class BaseAzureConnection
    {
        public string Service { get; set; }
        public string ConnectionString { get; set; }
        /// <summary>
        /// For "azbus", mode 1 returns topics followed by queues in one list; any other mode lists
        /// subscriptions under EntityPath, so EntityPath "orders" requests "orders/Subscriptions".
        /// An unrecognised Service gives an empty list.
        /// </summary>
        public List<object[]> Search(int mode = 0)
        {
            switch (Service)
            {
                case "azeventhub":
                    return GetGeneric("$Resources/EventHubs");
                case "azbus":
                    if (mode == 1)
                    {
                        List<object[]> r2 = GetGeneric("$Resources/Topics");
                        r2.AddRange(GetGeneric("$Resources/Queues"));
                        return r2;
                    }
                    else
                    {
                        return GetGeneric(EntityPath + "/Subscriptions");
                    }
                default:
                    return new List<object[]>();
            }
        }

        public List<object[]> GetGeneric(string path, string node = "//entry", string[] attributes = null)
        {

            // Each result row holds one entry per attribute plus a final type label, so the
            // defaults give three-element arrays.
            if (attributes == null) attributes = new string[] { "title", "published" };
            List<object[]> rows = new List<object[]>();
            try
            {
                string type = "";
                // The label comes from the path suffix, compared case-insensitively:
                // "$Resources/EventHubs" gives "Event Hub", and an unmatched suffix leaves it
                // empty.
                if (path.ToLower().EndsWith("/eventhubs")) type = "Event Hub";
                else if (path.ToLower().EndsWith("/subscriptions")) type = "Subscription";
                else if (path.ToLower().EndsWith("/topics")) type = "Topic";
                else if (path.ToLower().EndsWith("/queues")) type = "Queue";
                using (var httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(ServiceBusURI);
                    httpClient.DefaultRequestHeaders.Clear();
                    // A fresh token is signed for every call, valid for 15 minutes, with the
                    // resource taken from the Endpoint entry.
                    string sasToken = CreateSASToken(ConnectionString);
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("SharedAccessSignature", sasToken);
                    httpClient.DefaultRequestHeaders.Add("ContentType", "application/atom+xml;type=entry;charset=utf-8");
                    var hubResponse = httpClient.GetAsync(path).Result;
                    // A non-success status returns an empty list without raising an error.
                    if (hubResponse.IsSuccessStatusCode)
                    {
                        var body = hubResponse.Content.ReadAsStringAsync().Result;
                        var parser = MessageParserManager.Get(body);
                        var dt = parser.ToDataTable(body, node);
                        foreach (DataRow row in dt.Rows)
                        {
                            List<object> cols = new List<object>();
                            foreach (string att in attributes)
                            {
                                // DBNull is turned into null so callers see a plain null for a
                                // missing attribute.
                                if (row[att] == DBNull.Value) cols.Add(null);
                                else
                                {
                                    var value = row[att];
                                    // With EntityPath "orders" and title "sub1" the value becomes
                                    // "orders/sub1"; this applies to every path, not just
                                    // subscriptions, whenever EntityPath is non-empty.
                                    if (att == "title" && !string.IsNullOrEmpty(EntityPath)) value = EntityPath + "/" + value.ToString();
                                    cols.Add(value);
                                }
                            }
                            cols.Add(type);
                            rows.Add(cols.ToArray());
                        }
                    }
                }
            }
            catch
            {
            }
            // Any exception during request, parsing or column lookup ends the loop and returns the
            // rows collected up to that point.
            return rows;
        }

        /// <summary>
        /// Returns only the bare event hub titles, with no EntityPath prefix or type label.
        /// </summary>
        public List<string> GetHubs_OLD()
        {
            List<string> list = new List<string>();
            try
            {
                string path = "$Resources/EventHubs";
                using (var httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(ServiceBusURI);
                    httpClient.DefaultRequestHeaders.Clear();
                    string sasToken = CreateSASToken(ConnectionString);
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("SharedAccessSignature", sasToken);
                    httpClient.DefaultRequestHeaders.Add("ContentType", "application/atom+xml;type=entry;charset=utf-8");
                    var hubResponse = httpClient.GetAsync(path).Result;
                    if (hubResponse.IsSuccessStatusCode)
                    {
                        var body = hubResponse.Content.ReadAsStringAsync().Result;
                        var parser = MessageParserManager.Get(body);
                        var dt = parser.ToDataTable(body, "//entry");
                        foreach (DataRow row in dt.Rows) list.Add(row["title"].ToString());
                    }
                }
            }
            catch
            {
            }
            return list;
        }
        public string ServiceBusURI
        {
            get
            {
                string uri = "https://" + ServiceNamespace + ".servicebus.windows.net/";
                return uri;
            }
        }
        public string EntityPath
        {
            get
            {
                if (string.IsNullOrEmpty(ConnectionString)) return "";
                // The key is matched case-insensitively; an absent EntityPath entry makes the
                // property return null, while an empty ConnectionString returns "".
                string entityPath = ConnectionString.Split(';').FirstOrDefault(p => p.ToLower().StartsWith("entitypath="));
                // Split('=')[1] keeps only the text between the first and second '='.
                if (!string.IsNullOrEmpty(entityPath) && entityPath.Contains("=")) { entityPath = entityPath.Split('=')[1]; }
                return entityPath;
            }
        }

        internal string CreateSASToken(int tokenValidForMinutes = 15)
        {
            return CreateSASToken(ConnectionString, null, tokenValidForMinutes);
        }

        internal static string CreateSASToken(string connectionString, string uri = null, int tokenValidForMinutes = 15)
        {
            string resourceUri;
            if (uri == null)
            {
                resourceUri = connectionString.Split(';').FirstOrDefault(p => p.ToLower().StartsWith("endpoint="));
                resourceUri = resourceUri.Split('=')[1];
            }
            else resourceUri = uri;
            string keyName = connectionString.Split(';').FirstOrDefault(p => p.ToLower().StartsWith("sharedaccesskeyname="));
            keyName = keyName.Split('=')[1];
            string sharedAccessKey = connectionString.Split(';').FirstOrDefault(p => p.ToLower().StartsWith("sharedaccesskey="));
            // Substring after the first '=' keeps trailing '=' padding in the Base64 key, which
            // Split('=')[1] would cut off.
            sharedAccessKey = sharedAccessKey.Substring(sharedAccessKey.IndexOf('=') + 1);

            // The expiry is an absolute Unix time in seconds, now plus the given minutes.
            long expires = DateTimeOffset.Now.AddMinutes(tokenValidForMinutes).ToUnixTimeSeconds();
            string stringToSign = WebUtility.UrlEncode(resourceUri) + "\n" + expires;
            // The HMAC key is the UTF-8 bytes of the key text exactly as written in the connection
            // string.
            HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(sharedAccessKey));
            var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign)));
            // The signature is URL-encoded because Base64 output can contain '+', '/' and '='.
            string sasToken = string.Format(CultureInfo.InvariantCulture, "sr={0}&sig={1}&se={2}&skn={3}", WebUtility.UrlEncode(resourceUri), WebUtility.UrlEncode(signature), expires, keyName);
            return sasToken;
        }
    }
}
