/*
 * Declares what a file source exposes: a row-limited preview and a per-file read that both return
 * a DataTable, a settable schema table, and the drive connection it uses.
 */
using System.Data;

namespace ZALBEFEN.DataSync.Drive.File {
    public interface ISourceFile {

        /// <summary>
        /// Only maxRows is required; a caller that omits the rest gets firstFileOnly true and every
        /// other flag false or null.
        /// </summary>
        DataTable PreviewData(int maxRows,
                              bool includeSubdirectories = false,
                              bool driveAddFolderColumn = false,
                              string driveFolderColumnName = null,
                              bool firstFileOnly = true,
                              bool useSchemaFile = false);

        DataTable GetData(string fileName);
        DataTable LastSchemaTable { get; set; }
        DataTable BuildEmptyTable(DataTable table, string keys);

        IDriveConnection DriveConnection { get; }
    }
}
