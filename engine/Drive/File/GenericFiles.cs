/*
 * Wraps a drive connection to return its file listing as a list and to tell cloud stores from the
 * local path store.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZALBEFEN.DataSync.Drive.File
{
    public class GenericFiles
    {
        public IDriveConnection _connection = null;

        public GenericFiles(IDriveConnection connection)
        {
            _connection = connection;  
        }

        public List<GenericFile> ListFiles(string pattern, bool includeSubdirectories, string lastTsPointer, bool firstFileOnly = false)
        {
            var gcs = _connection.ListFiles(pattern, includeSubdirectories, lastTsPointer, firstFileOnly: firstFileOnly);

            return gcs.ToList();
        }

        public bool IsCloudFile()
        {
            // Any store internal name other than 'localpath' counts as cloud.
            return _connection.StoreInternalName != "localpath";
        }
    }
}
