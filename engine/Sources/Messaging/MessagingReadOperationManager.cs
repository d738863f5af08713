using ZALBEFEN.DataSync.Targets.Messaging;
using System;
using System.Linq;

namespace ZALBEFEN.DataSync.Sources.Messaging
{
    public class MessagingReadOperationManager
    {
        /// <summary>
        /// Returns the first loaded type that implements IMessagingReadOperation and whose name
        /// contains the connection's Service, ignoring case. The type needs a (connection, options)
        /// constructor. Throws when the service is null or no type matches.
        /// </summary>
        public static IMessagingReadOperation Get(IMessagingConnection connection, MessagingOptions options)
        {
            if (connection.Service != null)
            {
                Type interFace = typeof(IMessagingReadOperation);
                var types = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(s => s.GetTypes())
                        .Where(p => interFace.IsAssignableFrom(p) && !p.IsInterface && !p.IsAbstract);
                foreach (Type type in types)
                {
                    if (type.Name.ToLower().Contains(connection.Service.ToLower()))
                    {
                        return (IMessagingReadOperation)Activator.CreateInstance(type, connection, options);
                    }
                }
            }
            throw new Exception("Messaging Read Operation Manager: no consumer for messaging service '" + connection.Service + "'");
        }
    }
}
