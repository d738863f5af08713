/*
 * Sorts a connection setting into a ConnectionItem whose ConnectionType is HTTP, MESSAGING, DRIVE,
 * BIGDATA or DB, and stores the caller's key on it. Text that starts with "{" is read as JSON, and
 * its displayName and service fields pick the kind. Any other text is taken as a database
 * connection string. For HTTP settings that have OAuth, token changes inside the connection are
 * passed on to the caller's callbacks.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.OAuth;

namespace ZALBEFEN.DataSync.Connections
{
    public class ConnectionManager
    {
        /// <summary>
        /// connectionString must not be null, because StartsWith is called on it first. The
        /// callbacks are used only for HTTP settings that have OAuth; every other kind ignores
        /// them.
        /// </summary>
        public static ConnectionItem Get(string connectionString, string key, OnTokenBearerChangeDelegate onTokenChange, OnTokenBearerChangeDelegate2 onTokenChange2 = null)
        {
            ConnectionItem item = null;
         
            // Only text whose first character is "{" is parsed as JSON; anything else, including
            // JSON with leading whitespace, is kept as a database connection string.
            if (connectionString.StartsWith("{"))
            {
                // These are exact service names, so for example "kafka" gives MESSAGING but
                // "Kafka" matches no list.
                string[] queues = new string[] { "awssqs", "kafka", "azbus", "azeventhub", "rabbitmq", "msmq", "gcpubsub" };
                string[] dirs = new string[] { "localpath", "googledrive", "awss3", "azcontainer", "ftp" };
                string[] bigdatas = new string[] { "gcbigquery", "azcosmosdb" };
                
                // Malformed JSON makes Json.NET throw here, so Get returns nothing in that case.
                dynamic settings = JsonConvert.DeserializeObject(connectionString);
                // A missing displayName casts to null, so such settings are never treated as HTTP.
                bool isHttp = (string)settings.displayName == "HTTP";
                // The flags exclude each other, so HTTP wins over messaging, then drive, then big
                // data; service names match case-sensitively.
                bool isMessaging = !isHttp && settings.service != null && queues.Contains((string)settings.service.ToString());
                bool isDrive = !isHttp && !isMessaging && settings.service != null && dirs.Contains((string)settings.service.ToString());
                bool isBigData = !isHttp && !isMessaging && !isDrive && settings.service != null && bigdatas.Contains((string)settings.service.ToString());

                    // JSON that matches no category leaves item null, so callers get null back.
                    if (isHttp)
                    {
                        var http_connection = new Http.HttpConnection(connectionString);

                        // With no OAuth settings, no handler is attached and the callbacks are
                        // never called.
                        if (http_connection.OAuthSettings != null)
                        {
                            // Exceptions from the caller's callback are swallowed so a failing
                            // listener cannot break token refresh inside the connection.
                            http_connection.OnTokenBearerChange2 += (key2, token) =>
                            {
                                try
                                {
                                    // Both callbacks get the key that the connection reports, not
                                    // the key parameter. The first gets only the token text, and
                                    // the second gets the full token object.
                                    onTokenChange?.Invoke(key2, token?.Token);
                                    onTokenChange2?.Invoke(key2, token);
                                }
                                catch { }
                            };
                        }

                        // Only HTTP items hold a built connection object; the other kinds hold
                        // settings for the consumer to interpret.
                        item = new ConnectionItem
                        {
                            Connection = http_connection,
                            ConnectionType = "HTTP",
                            Key = key
                        };
                    }
                    else if (isMessaging)
                    {
                        item = new ConnectionItem()
                        {
                            Connection = connectionString,
                            ConnectionType = "MESSAGING",
                            Key = key
                        };
                    }
                    else if (isDrive)
                    {
                        item = new ConnectionItem()
                        {
                            Connection = connectionString,
                            ConnectionType = "DRIVE",
                            Key = key
                        };
                    }
                    else if (isBigData)
                    {
                        // Only the JSON's ConnectionString value is stored here, not the whole
                        // JSON text. If that property is absent, Connection is null.
                        item = new ConnectionItem()
                        {
                            Connection = settings.ConnectionString,
                            ConnectionType = "BIGDATA",
                            Key = key
                        };
                    }
                
            }
            else
            {
                // The text is stored as is, with no check that it is a valid database connection
                // string.
                item = new ConnectionItem()
                {
                    Connection = connectionString,
                    ConnectionType = "DB",
                    Key = key
                };

            }

            return item;

        }
    }
}
