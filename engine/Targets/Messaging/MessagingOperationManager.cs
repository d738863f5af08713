/*
 * Creates the write operation for a connection by finding an IMessagingOperation type whose name
 * contains the connection's Service value, in lowercase.
 */
using System;
using System.Linq;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
    public class MessagingOperationManager
    {
        public static IMessagingOperation Get(IMessagingConnection connection, dynamic options, CancellationToken token, bool isPassthrough)
        {
            // A null Service yields a null name, and the Contains test then throws
            // ArgumentNullException.
            string interfaceName = connection.Service?.ToString().ToLower();
            var interFace = typeof(IMessagingOperation);
            var implementations = AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes()).Where(p => interFace.IsAssignableFrom(p));
            foreach (var type in implementations)
            {
                if (type.Name.ToLower().Contains(interfaceName))
                {
                    // The chosen type needs a constructor taking (connection, options, token);
                    // IsPassthrough is set afterwards through dynamic binding.
                    dynamic thisOperation = Activator.CreateInstance(type, connection, options, token);
                    thisOperation.IsPassthrough = isPassthrough;
                    return thisOperation;
                }
            }
            throw new Exception("MessagingOperation: Unknown service '" + connection.Service.ToString().ToLower() + "'");
        }

    }
}
