/*
 * Reads a JSON file from a drive connection into a DataTable. The constructor resolves the
 * connection through DriveManager and scopes it to the configured container. ReadFile loads the
 * whole file as text and hands it to DZJsonParser, returning null for an empty file.
 */
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using System.Data;
using System.IO;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File.Json
{
    public class JsonFileReader : BaseFile, ISourceFile
    {

        public JsonFileReader(string connection, ReaderDriveOptions driveOptions, bool strictSchema = false, CancellationToken token = new CancellationToken(), int numberOfParallelDownloads = 4)
                : base(connection, driveOptions, strictSchema, token, numberOfParallelDownloads)
        {
            _connection = DriveManager.Get(connection, token);
            _connection.SetPathOverride(driveOptions.DriveFileContainer);
            IsStrictSchema = strictSchema;
            DriveOptions = driveOptions;
            _token = token;
            NumberOfParallelDownloads = numberOfParallelDownloads;
        }

        internal override DataTable ReadFile(string file, bool readSchema = false, int maxRows = 0)
        {
            DataTable table = null;
            string s = System.IO.File.ReadAllText(file);
            DZJsonParser parser = new DZJsonParser(s);

            if (!string.IsNullOrEmpty(s))
            {
                lock (this)
                {
                }
                // The root path is passed to the parser only when DriveUseRootPath is set,
                // otherwise null; maxRows is forwarded unchanged.
                table = parser.ToDataTable(s, DriveOptions.DriveUseRootPath ? DriveOptions.DriveRootPath : null, maxRows, null, null);
            }
            return table;
        }
    }
}
