/*
 * Builds a messaging connection from JSON by matching its "service" value against the names of
 * IMessagingConnection types found through reflection, and offers a plain TCP reachability check.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
    public class MessagingConnectionManager
    {
        public static IMessagingConnection Get(string connection)
        {
            dynamic j = JsonConvert.DeserializeObject(connection);
            if (j.service != null)
            {
                string interfaceName = (j.service).ToString().ToLower();
                var interFace = typeof(IMessagingConnection);
                // Scans every type in every loaded assembly that can be assigned to the interface.
                var implementations = AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes()).Where(p => interFace.IsAssignableFrom(p));
                foreach (var type in implementations)
                {
                    // The match is a case-insensitive substring test, and the first matching type
                    // in enumeration order wins; that type needs a constructor taking the raw JSON
                    // string.
                    if (type.Name.ToLower().Contains(interfaceName))
                    {
                        dynamic thisConnection = Activator.CreateInstance(type, connection);
                        return thisConnection;
                    }
                }
            }
            // Reached when "service" is missing or no type name contains it.
            throw new Exception("Messaging Connection Manager: Connection invalid -- missing connection type or connection type not found");
        }

        public static void TryTCPConnection(string server, int port = 443)
        {
            // "host:5671" sets the port to 5671 and the host to "host", overriding the port
            // argument; a failed Connect throws to the caller.
            if (server.Contains(":"))
            {
                port = int.Parse(server.Split(':')[1].Trim());
                server = server.Split(':')[0];
            }
            using (TcpClient tcpClient = new TcpClient())
            {
                tcpClient.Connect(server, port);
                tcpClient.Close();
            }
        }
    }
}
