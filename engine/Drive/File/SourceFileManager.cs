/*
 * Picks and creates the source file reader for a drive's options. The format comes from
 * DriveFileFormat or, when that is empty or starts with 'auto', from the extension of the schema
 * file or file pattern. The reader is found by scanning loaded assemblies for an ISourceFile type
 * whose name contains the format, then built with connection, options, a strict-schema flag of
 * false, the token and four parallel downloads.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File
{
    public class SourceFileManager
    {
        public static ISourceFile Get(string connection, ReaderDriveOptions driveOptions, CancellationToken token = default(CancellationToken))
        {
            // Case is lowered and spaces are removed, so 'Auto Detect' becomes 'autodetect', which
            // the next check treats as automatic.
            var fileFormat = (driveOptions.DriveFileFormat ?? "").ToLower().Replace(" ", "");

            if (string.IsNullOrEmpty(fileFormat) || fileFormat.ToLower().StartsWith("auto"))
            { 
                 var schemaFilename = driveOptions.DriveSchemaFile?.ToLower();

                if (string.IsNullOrEmpty(schemaFilename))
                    // Try to deduce the format by itself by detecting the pattern
                    schemaFilename = driveOptions.DriveFilePattern?.ToLower();

                if (schemaFilename.Trim().EndsWith(".parquet"))                    
                    fileFormat = "parquet";
                else  if (schemaFilename.Trim().EndsWith(".xml"))                    
                    fileFormat = "xml";
                else  if (schemaFilename.Trim().EndsWith(".csv"))                    
                    fileFormat = "csv";
                else  if (schemaFilename.Trim().EndsWith(".json"))                    
                    fileFormat = "json";
                else
                {
                    throw new ArgumentException("SourceFileManager: automatic file type detection failed. Please specify a file type or use a known file extension (ex: .json).");
                }
            }

            Type interFace = typeof(ISourceFile);

            var matchingTypes =
                AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(s => s.GetTypes())
                .Where(p => interFace.IsAssignableFrom(p));

            foreach (var type in matchingTypes)
            {
                // The first matching type in assembly and type enumeration order wins, and
                // matching is by substring, so 'csv' selects any ISourceFile type whose name
                // contains 'csv'.
                if (type.Name.ToLower().Contains(fileFormat))
                {
                    dynamic cObj = Activator.CreateInstance(type, connection, driveOptions, false, token, 4);
                    return (ISourceFile)cObj;
                }
            }

            throw new NotImplementedException($"SourceFileManager: File Format '{driveOptions.DriveFileFormat}' not implemented");
        }

        public static ISourceFile Get(
          string connectionString, 
          string fileContainer, 
          string fileFormat, 
          string filePattern, 
          string schemaFileName, 
          string sourceColumns, 
          bool updatedFilesOnly, 
          bool includeSubFolders, 
          bool addFolderColumn, 
          string folderColumnName, 
          bool useRootPath, 
          string rootPath, 
          object extendedOptions
          )
        {
            var driveOptions = new ReaderDriveOptions()
            {
                DriveFileFormat = fileFormat,
                DriveFileContainer = fileContainer,
                DriveFilePattern = filePattern,
                DriveSchemaFile = schemaFileName,                
                DriveSelectedColumns = sourceColumns,
                DriveIncludeSubfolders = includeSubFolders,
                DriveUpdatedFilesOnly = updatedFilesOnly,
                DriveAddFolderColumn = addFolderColumn,
                DriveFolderColumnName = folderColumnName,
                // Build the root path
                DriveUseRootPath = useRootPath,
                DriveRootPath = rootPath,
                ExtendedOptions = extendedOptions
            };

            // Delegates with the default cancellation token.
            return Get(connectionString, driveOptions);

        }
    }
}
