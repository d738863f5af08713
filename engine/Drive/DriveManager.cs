/*
 * Turns a JSON connection string into a drive connection by reading its "service" value and
 * lowercasing it. It then scans every loaded assembly for types assignable to IDriveConnection.
 * The first type whose lowercased name contains that value is built from the same string and
 * token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZALBEFEN.DataSync.Drive;
using System.Threading;
namespace ZALBEFEN.DataSync.Drive
{
    public class DriveManager
    {
        public static IDriveConnection Get(string connectionString, CancellationToken token = default)
        {
            dynamic credentials = JsonConvert.DeserializeObject(connectionString);

            string systemName = credentials.service?.ToString().ToLower();

            Type interFace = typeof(IDriveConnection);

            IEnumerable<Type> types = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(s => s.GetTypes())
                .Where(p => interFace.IsAssignableFrom(p));
            foreach (Type t in types)
            {
                // Matching is a substring test, so the first match in enumeration order wins when
                // several type names contain the service text.
                if (t.Name.ToLower().Contains(systemName))
                {
                    dynamic credential = Activator.CreateInstance(t, connectionString, token);
                    return credential;
                }
                    
            }
            throw new Exception("DriveManager: Unknown system type '" + systemName.ToLower() + "'");
        }
    }
}
