/*
 * Reads a drive's files into DataTables for schema discovery, previews and data loads, and leaves
 * the parsing of each file format to ReadFile, which a derived reader overrides. GetSchema and
 * PreviewData first fetch a local copy of a remote file through GenericFile and the drive
 * connection, then pass the local path to ReadFile or GetData. GetData shapes each file's rows to
 * a schema taken from LastSchemaTable or the drive schema file, and caches that schema in
 * LastSchemaTable so later calls reuse it. ApplyColumnFilter trims each result to the drive's
 * selected columns, and BuildEmptyTable makes a keyed empty table that callers can store as
 * LastSchemaTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using ZALBEFEN.Utilities.Data;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File
{
    public class BaseFile
    {
        public CancellationToken _token = new CancellationToken();

        public IDriveConnection _connection = null;

        public BaseFile(string connection, ReaderDriveOptions driveOptions, bool strictSchema = false, CancellationToken token = default(CancellationToken), int numberOfParallelDownloads = 4)
        {

        }

        public IDriveConnection DriveConnection
        {
            get { return _connection; }
        }

        public CancellationToken Token
        {
            get
            {
                return _token;
            }
        }

        public bool IsStrictSchema { get; private protected set; }

        public ReaderDriveOptions DriveOptions { get; private protected set; }

        public int NumberOfParallelDownloads { get; set; }

        /// <summary>
        /// When set, GetData uses this table's columns as the target shape and skips the drive
        /// schema file; BaseFileWriter seeds it with BuildEmptyTable before reading a local temp
        /// file.
        /// </summary>
        public DataTable LastSchemaTable { get; set; }

        /// <summary>
        /// A null or empty name returns an empty table; otherwise a remote file is downloaded,
        /// ReadFile is called with readSchema true, and the result is narrowed to the selected
        /// columns.
        /// </summary>
        public DataTable GetSchema(string fileName)
        {
            var retValue = new DataTable();

            if (!string.IsNullOrEmpty(fileName))
            {
                var file = new GenericFile() { FileName = fileName };

                if (file.MustDownload)
                     file.DownloadIfRemote(_connection);

                // variables
                retValue = ReadFile(file.TmpFileName ?? file.FileName, true); // (actual data - none) 

                // Drive Selected columns
                retValue = ApplyColumnFilter(retValue);
            }

            return retValue;
        }

        public DataTable PreviewData(int maxRows = 0, bool includeSubdirectories = false, bool driveAddFolderColumn = false, string driveFolderColumnName = null, bool firstFileOnly = true, bool useSchemaFile = true)
        {
            var table = new DataTable();

            // Reading only the first file is kept only when exactly one row is asked for; with
            // maxRows 0 or 5, every matching file is listed.
            if (firstFileOnly)
                firstFileOnly = maxRows == 1;

            var files = new GenericFiles(_connection);            
            var filesToProcess = new List<GenericFile>();

            // Try to identify a valid data structure for this drive

            // 1. Drive has a schema file defined: read that
            if (useSchemaFile && !string.IsNullOrEmpty(DriveOptions.DriveSchemaFile))
            {                
                // The schema file's folder becomes the container and MustDownload is false, so the
                // schema file is read from its local path.
                var schemaFileContainer = new FileInfo(DriveOptions.DriveSchemaFile).Directory.FullName;
                
                filesToProcess.Add(new GenericFile() { Container = schemaFileContainer, FileName = DriveOptions.DriveSchemaFile, MustDownload = false });
            }
            else
            {
                // 2. Drive matches a real file: read that
                filesToProcess = files.ListFiles(DriveOptions.DriveFilePattern, includeSubdirectories, null, firstFileOnly: firstFileOnly);
            }

            if (filesToProcess.Count > 0)
                for (int i = 0; i < filesToProcess.Count; i++)
                {
                    var file = filesToProcess[i];

                    if (file.MustDownload)
                        file.DownloadIfRemote(_connection);

                    string fileName = file.TmpFileName ?? file.FileName;
                    // GetData applies the cached or drive schema, so each file's rows are shaped
                    // to the same columns before they are merged.
                    var sourceTable = GetData(fileName,maxRows);


                    // Add a column that contains the path or key of the blob/object
                    if (driveAddFolderColumn && !string.IsNullOrEmpty(driveFolderColumnName))
                    {
                        // A name clash with a source column stops the preview with an exception
                        // rather than overwriting source data.
                        if (sourceTable.Columns.Contains(driveFolderColumnName))
                        {
                            throw new Exception("Column name: '" + driveFolderColumnName + "' already found in source data. Cannot add extra column.");
                        }
                        else
                        {
                            var extraColumn = new DataColumn(driveFolderColumnName);
                            // Remote files record container and name, e.g. container 'in' and file
                            // 'a.csv' give 'in/a.csv'; local files record only the name.
                            extraColumn.DefaultValue = file.MustDownload ? $"{file.Container}/{file.FileName}" : $"{file.FileName}";
                            sourceTable.Columns.Add(extraColumn);
                        }
                    }


                    // Deletes the downloaded temp copy now that its rows are in sourceTable; local
                    // files are left in place.
                    file.Clean();

                    table.Merge2(sourceTable, MissingSchemaAction.Add, SchemaMergeMode.RowFilter);

                    // With maxRows 0 this is true after the first file, so only that file is
                    // merged; with maxRows 100, files are read until 100 rows are gathered, and
                    // the last file may push the count past 100.
                    if (table.Rows.Count >= maxRows)

                        break;
                }

            // exit
            return table;

        }

        /// <summary>
        /// keys is a comma-separated list of column names used as the primary key; null or empty
        /// gives a table with no key.
        /// </summary>
        public DataTable BuildEmptyTable(DataTable sampleTable, string keys)
        {
            bool UserKeySupplied = !string.IsNullOrEmpty(keys);

            var keyColumns = new List<DataColumn>();             

            DataTable retValue;

            // Create a new file/schema...
            if (sampleTable != null)
            { 
                 retValue = sampleTable.Clone();

                if (UserKeySupplied)
                {
                    foreach (var key in keys.Split(','))
                    {
                        // Each name, exactly as split on commas, must match a sample column, or an
                        // exception is thrown.
                        if (!sampleTable.Columns.Contains(key))
                            throw new Exception($"Key Column '{key}' not found in the source table - cannot merge data.");

                        keyColumns.Add(retValue.Columns[key]);
                    }

                    // the Key is set in the actual file structure.
                    retValue.PrimaryKey = keyColumns.ToArray();
                }
            }
            else
            {
                retValue = new DataTable();

                if (UserKeySupplied)
                {
                    // With no sample, each key becomes a string column; a repeated name, as in
                    // 'id,id', adds one column and one key part.
                    foreach (var key in keys.Split(','))
                    {
                        if (!retValue.Columns.Contains(key))
                        {
                            retValue.Columns.Add(key);

                            keyColumns.Add(retValue.Columns[key]);
                        }
                    }

                    // the Key is set in the actual file structure.
                    retValue.PrimaryKey = keyColumns.ToArray();
                }
            }

            return retValue;
        }

        public DataTable GetData(string fileName)
        {
            return GetData(fileName, 0);
        }

        public DataTable GetData(string file, int maxRows = 0)
        {
            // We will build the schema if it exists, if not we will let the file structure force a schema on us.
            var resultTable = new DataTable();

            // The schema comes from LastSchemaTable first, then the drive schema file, else an
            // empty table meaning no schema.
            var schemaTable = LastSchemaTable == null ? (string.IsNullOrEmpty(DriveOptions.DriveSchemaFile) ? new DataTable() : GetSchema(DriveOptions.DriveSchemaFile)) : LastSchemaTable;

            if (schemaTable.Columns.Count > 0)
            {
                // resultTable is an empty copy of the schema table's structure, so rows added
                // below do not land in LastSchemaTable.
                resultTable = schemaTable.Clone();
                // Caching means the schema file is read once per instance, and later calls reuse
                // it.
                LastSchemaTable = schemaTable;
            }

            // Sample the first X number of rows - for a file schema...
            var fileTable = ReadFile(file, false,maxRows);

            // Drive Selected columns
            fileTable = ApplyColumnFilter(fileTable);

            // Cancellation is checked once here; a cancelled run returns an empty table shaped
            // like the schema, with no file rows.
            if (!_token.IsCancellationRequested && fileTable != null && fileTable.Rows.Count > 0)
            {
                // Merge the two tables :/ and set the right datatypes to target column...
                if (schemaTable.Columns.Count > 0)
                {
                    foreach (DataColumn sourceColumn in fileTable.Columns)
                    {
                        // DataColumnCollection.Contains ignores case, so the lowercased name still
                        // finds mixed-case schema columns.
                        if (schemaTable.Columns.Contains(sourceColumn.ColumnName.ToString().ToLower()))
                        {
                            if (sourceColumn.DataType != resultTable.Columns[sourceColumn.ColumnName].DataType)
                            {
                                try
                                {
                                    // When a file column's type differs from the schema column's,
                                    // the schema column falls back to string so any file value
                                    // fits; this is allowed because resultTable has no rows yet.
                                    resultTable.Columns[sourceColumn.ColumnName].DataType = typeof(string);
                                    resultTable.AcceptChanges();
                                }
                                catch
                                {

                                }

                            }
                        }
                    }

                    foreach (DataRow fileRow in fileTable.Rows)
                    {
                        var newRow = resultTable.NewRow();

                        foreach (DataColumn fileCol in fileRow.Table.Columns)
                        {
                            // File columns absent from the schema are dropped from each row.
                            if (schemaTable.Columns.Contains(fileCol.ColumnName.ToString().ToLower()))
                            {
                                newRow[fileCol.ColumnName] = fileRow[fileCol.ColumnName];
                            }
                        }

                        // ItemArray has one entry per column of resultTable, so with a schema
                        // every file row is added, even if no values matched.
                        if (newRow.ItemArray.Count() > 0)
                            resultTable.Rows.Add(newRow);
                    }
                }
                else
                {
                    // Without a schema the file's own columns are taken; under IsStrictSchema,
                    // MissingSchemaAction.Error is passed to Merge2 for columns that resultTable
                    // lacks.
                    resultTable.Merge2(fileTable, IsStrictSchema ? MissingSchemaAction.Error : MissingSchemaAction.Add, SchemaMergeMode.RowFilter);
                }
            }

            // exit
            return resultTable;
        }

        /// <summary>
        /// Format readers override this; GetSchema calls it with readSchema true to ask for
        /// structure rather than data.
        /// </summary>
        internal virtual DataTable ReadFile(string file, bool readSchema = false, int maxRows = 0)
        {
            return null;
        }

        internal DataTable ApplyColumnFilter(DataTable table)
        {
            var retValue = table;

            // Drive Selected columns
            string driveSelectedColumns = this.DriveOptions?.DriveSelectedColumns;

            // The table is changed in place and returned; a null table, a table with no columns,
            // or an empty selection passes through unchanged.
            if ((retValue != null) && (retValue.Columns.Count > 0) && !string.IsNullOrEmpty(driveSelectedColumns))
            {
                // Check the target table - in case its Keyed in with Triggered Filter and remove all the non required columns
                var selectedColumns =
                    driveSelectedColumns
                    .ToLower().Split(',')
                    .Where(p => p?.Length > 0)
                    .Select(p => p.Trim())
                    .ToArray();

                // Names are copied to an array first so that removing columns does not disturb the
                // loop.
                var columns =
                    retValue.Columns
                    .Cast<DataColumn>()
                    .Select(c => c.ColumnName.ToLower())
                    .ToArray();

                foreach (var c in columns)
                {
                    if (!selectedColumns.Contains(c))
                    {
                        retValue.Columns.Remove(c);
                    }
                }
            }

            return retValue;
        }


    }
}
