/*
 * Reads a delimited or fixed-width text file from a drive connection into a DataTable. The
 * constructor resolves the connection through DriveManager, scopes it to the configured container
 * and converts the extended options into CSVOptions. ReadFile then hands the file's whole text to
 * CSVFlatFileParser together with those options.
 */
using ZALBEFEN.DataSync.Drive.File;
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using Newtonsoft.Json.Linq;
using System.Data;
using System.IO;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File.CSV
{
    public class CSVFlatFileReader : BaseFile, ISourceFile
    {
        public CSVFlatFileParser.CSVOptions CSVOptions { get; set; }

        public CSVFlatFileReader(string connection, ReaderDriveOptions driveOptions, bool strictSchema = false, CancellationToken token = new CancellationToken(), int numberOfParallelDownloads = 4)
                : base(connection, driveOptions, strictSchema, token, numberOfParallelDownloads)
        {

            _connection = DriveManager.Get(connection, token);
            _connection.SetPathOverride(driveOptions.DriveFileContainer);
            IsStrictSchema = strictSchema;
            DriveOptions = driveOptions;


            // ExtendedOptions may arrive as a JObject, as when loaded from JSON, which is
            // converted to CSVOptions, or as an already typed CSVOptions, which is cast; any other
            // non-null type makes the cast throw.
            if (driveOptions.ExtendedOptions is JObject)
                CSVOptions = ((JObject)driveOptions.ExtendedOptions).ToObject<CSVFlatFileParser.CSVOptions>();
            else
                CSVOptions = (CSVFlatFileParser.CSVOptions)driveOptions.ExtendedOptions;

            _token = token;
            NumberOfParallelDownloads = numberOfParallelDownloads;
        }

        internal override DataTable ReadFile(string file, bool readSchema = false, int maxRows = 0)
        {
            DataTable table = null;
            // The whole file is read into memory at once; an empty file leaves table null, so
            // ReadFile returns null rather than an empty table.
            string s = System.IO.File.ReadAllText(file);
            CSVFlatFileParser parser = new CSVFlatFileParser(s);


            parser.Options = this.CSVOptions;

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
