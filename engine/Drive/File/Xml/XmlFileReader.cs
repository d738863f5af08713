using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using ZALBEFEN.DataSync.Dynamic.MessageParser;

namespace ZALBEFEN.DataSync.Drive.File.Xml
{
    /// <summary>
    /// Read XML files, either in local or remote connections.
    /// </summary>
    public class XmlFileReader : BaseFile, ISourceFile
    {
        /// <summary>
        /// This constructor works as XmlFileReader, and is specialized to work only with local or remote XML files
        /// </summary>
        /// <param name="connection">A local folder name or a remote root connection URL</param>
        /// <param name="driveOptions">The drive options collection</param>
        /// <param name="strictSchema">Indicates if the columns of the file musts have a strict schema, in order to stop reading when an offending file is found</param>
        /// <param name="token">Cancellation token</param>
        public XmlFileReader(string connection, ReaderDriveOptions driveOptions, bool strictSchema = false, CancellationToken token = default(CancellationToken), int numberOfParallelDownloads = 4) : base(connection, driveOptions, strictSchema, token, numberOfParallelDownloads)
        {
            // Resolves the drive for the connection and points it at the configured container, so
            // later listings and downloads run against that container.
            _connection = DriveManager.Get(connection, token);
            _connection.SetPathOverride(driveOptions.DriveFileContainer);
            IsStrictSchema = strictSchema;
            DriveOptions = driveOptions; _token = token;
            NumberOfParallelDownloads = numberOfParallelDownloads;
        }

        /// <summary>
        /// Generic file reader
        /// </summary>
        /// <param name="filename">Source file</param>
        /// <param name="readSchema">Is it reading just schema, or full file?</param>
        /// <param name="maxRows">Maximum number of rows to read</param>
        /// <returns>The data table read from the file</returns>
        override internal DataTable ReadFile(string filename, bool readSchema = false, int maxRows = 0)
        {
            DataTable dtOutput = null;
            // The whole file is loaded into memory as text; the same text goes to the parser and
            // to ToDataTable.
            var strText = System.IO.File.ReadAllText(filename);
            var dx = new DZXmlParser(strText);
                lock (this) // Sync processes
                {
                }
            // DriveRootPath is passed only when DriveUseRootPath is set, otherwise null. maxRows
            // is forwarded unchanged from the caller.
            dtOutput = dx.ToDataTable(strText, DriveOptions.DriveUseRootPath ? DriveOptions.DriveRootPath : null, maxRows);

            return dtOutput;
        }
    }
}
