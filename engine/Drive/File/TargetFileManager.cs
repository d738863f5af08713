/*
 * Creates the target file writer for options.SystemType by scanning loaded assemblies for an
 * ITargetFileWriter type whose lowercased name contains the lowercased type, taking the first
 * match. The writer is built with the connection string, options, token and four parallel
 * downloads; no match throws NotImplementedException.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File
{
    public class TargetFileManager
    {
        public static ITargetFileWriter Get(string connectionString, ITargetFileOperation options, CancellationToken token )
        {
            var fileFormatName = options.SystemType.ToLower();

            Type interFace = typeof(ITargetFileWriter);

            var matchingTypes =
                 AppDomain.CurrentDomain.GetAssemblies()
                 .SelectMany(s => s.GetTypes())
                 .Where(p => interFace.IsAssignableFrom(p));

            foreach (var type in matchingTypes)
            {
                if (type.Name.ToLower().Contains(fileFormatName))
                {                   
                    dynamic cObj = Activator.CreateInstance(type, connectionString, options, token, 4);
                    return (ITargetFileWriter)cObj;
                }
             }

            throw new NotImplementedException($"TargetFileManager: File Format '{fileFormatName}' not implemented");
        }
    }
}
