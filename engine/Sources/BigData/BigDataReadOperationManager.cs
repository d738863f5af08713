/*
 * Resolves a big-data read operation at run time by scanning every type in the loaded assemblies
 * that implements IBigDataReadOperation and creating the first one whose name contains the
 * connection's service value.
 */
using ZALBEFEN.DataSync.Targets.BigData;
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace ZALBEFEN.DataSync.Sources.BigData
{
    public  class BigDataReadOperationManager
    {       

        public static IBigDataReadOperation Get(IBigDataConnection connection, BigDataReadOptions options)
        {
            if (connection.service != null)
            {
                Type interFace = typeof(IBigDataReadOperation);
                var types = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(s => s.GetTypes())
                        .Where(p => interFace.IsAssignableFrom(p));
                foreach (Type type in types)
                {
                    // Matching is a case-insensitive substring test, so when several type names
                    // contain the service text, enumeration order decides which one is built; its
                    // constructor must take options then connection.
                    if (type.Name.ToLower().Contains(connection.service.ToString().ToLower()))
                    {
                        dynamic instance = Activator.CreateInstance(type, options, connection);
                        return instance;
                    }
                }
            }
            throw new Exception("BigDataConnection Manager: Connection invalid -- missing connection type or connection type not found");
        }                
    }
}
