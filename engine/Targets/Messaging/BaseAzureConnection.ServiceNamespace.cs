using System;
using System.Linq;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
    public partial class BaseAzureConnection
    {
        /// <summary>
        /// The namespace of the connection string's Endpoint: "myns" for
        /// Endpoint=sb://myns.servicebus.windows.net/. Empty without an Endpoint part.
        /// </summary>
        public string ServiceNamespace
        {
            get
            {
                if (string.IsNullOrEmpty(ConnectionString)) return "";
                // The first part starting with "endpoint=", in any case.
                string endpoint = ConnectionString.Split(';').FirstOrDefault(p => p.Trim().ToLower().StartsWith("endpoint="));
                if (string.IsNullOrEmpty(endpoint)) return "";
                string value = endpoint.Substring(endpoint.IndexOf('=') + 1).Trim();
                // A value that is not an absolute URI, such as "myns.servicebus.windows.net", is
                // used as written.
                if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri)) value = uri.Host;
                int dot = value.IndexOf('.');
                // Text before the first dot, or the whole value when there is no dot.
                return dot > 0 ? value.Substring(0, dot) : value;
            }
        }
    }
}
