/*
 * Reads Parquet files from a drive connection into DataTables for schema lookup, previews and full
 * loads. GetSchema and PreviewData first turn a file into a local path, downloading remote files
 * when needed, and then hand it on. ReadFile repairs or rejects the bytes through
 * ParquetUtility.TryGetParquetFile, types the columns from the Parquet schema and custom metadata,
 * and fills rows column by column for each row group. GetData can reshape the result to a
 * configured schema file, whose column layout is cached in LastSchemaTable after its first use.
 * The token given to the constructor is checked per value while reading and again before
 * reshaping.
 */
using System;
using System.Threading;
using ZALBEFEN.DataSync.Drive.File;
using Parquet;
using System.Data;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Utility = ZALBEFEN.Utilities.Data.DataTableExtensions;
using System.Diagnostics;

namespace ZALBEFEN.DataSync.Drive.File.ParquetFile
{
    public class ParquetReader : ISourceFile
    {
        public CancellationToken _token;
        public IDriveConnection _connection = null;
        /// <summary>
        /// Gets the connection for the connection string from DriveManager and points it at the
        /// configured container before the options are stored; numberOfParallelDownloads is only
        /// stored here.
        /// </summary>
        public ParquetReader(string connection, ReaderDriveOptions driveOptions, bool strictSchema = false, CancellationToken token = default(CancellationToken), int numberOfParallelDownloads = 4)
        {
            _connection = DriveManager.Get(connection, token);
            _connection.SetPathOverride(driveOptions.DriveFileContainer);
            IsStrictSchema = strictSchema;
            DriveOptions = driveOptions; _token = token;
            NumberOfParallelDownloads = numberOfParallelDownloads;
        }

        public CancellationToken Token
        {
            get
            {
                return _token;
            }
        }

        public IDriveConnection DriveConnection
        {
            get { return _connection; }
        }

        public bool IsStrictSchema { get; }
        public ReaderDriveOptions DriveOptions { get; private set; }
        public int NumberOfParallelDownloads { get; set; }
        public DataTable LastSchemaTable { get; set; }

        /// <summary>
        /// Returns only the column layout of one file. A remote file is downloaded first, and its
        /// temporary copy is read when one exists. ReadFile is asked for schema only, so the table
        /// has columns but no rows. A null or empty name yields a table with no columns.
        /// </summary>
        public DataTable GetSchema(string fileName)
        {
            DataTable serie = new DataTable();
            if (!string.IsNullOrEmpty(fileName))
            {
                GenericFile file = new GenericFile() { FileName = fileName };
                if (file.MustDownload)
                {
                    file.DownloadIfRemote(_connection);
                }
                serie = ReadFile(file.TmpFileName ?? file.FileName, true);
            }
            return serie;
        }

        /// <summary>
        /// Preview data
        /// </summary>
        /// <param name="maxRows">Maximum number of rows to retrieve</param>
        /// <param name="includeSubdirectories">A boolean value to indicate true or false if the operation must run through subdirectories</param>
        /// <param name="driveAddFolderColumn">A boolean value to indicate true or false to optionally add an output to a string field that indicates the cloud file query path used to retrieve data.</param>
        /// <param name="driveFolderColumnName">The column name to answer when previewing data.</param>
        /// <param name="firstFileOnly">Drive reading pattern selection only retrieving the first file.</param>
        /// <returns>A data table containing the previewed data.</returns>
        public DataTable PreviewData(int maxRows = 0, bool includeSubdirectories = false, bool driveAddFolderColumn = false, string driveFolderColumnName = null, bool firstFileOnly = true, bool useSchemaFile = true)
        {
            DataTable serie = new DataTable();
            var files = new GenericFiles(_connection);
            System.Collections.Generic.List<GenericFile> listOfFiles = new System.Collections.Generic.List<GenericFile>();
            // A configured schema file takes precedence over the file pattern and is used as a
            // local path, so it is never downloaded.
            if (useSchemaFile && !string.IsNullOrEmpty(DriveOptions.DriveSchemaFile))
            {
                var container = new FileInfo(DriveOptions.DriveSchemaFile).Directory.FullName;
                var name = new FileInfo(DriveOptions.DriveSchemaFile).Name;
                listOfFiles.Add(new GenericFile() { Container = container, FileName = DriveOptions.DriveSchemaFile, MustDownload = false });
            }
            else
            {
                // Otherwise the files matching the pattern are listed, and only the first one in
                // the list is read below, even when firstFileOnly is false.
                listOfFiles = files.ListFiles(DriveOptions.DriveFilePattern, includeSubdirectories, null, firstFileOnly);
            }
            if (listOfFiles.Count > 0)
            {
                var file = listOfFiles[0];
                if (file.MustDownload) file.DownloadIfRemote(_connection);
                var fileName = file.TmpFileName ?? file.FileName;
                // Inside ReadFile, maxRows limits rows per row group, so a file with several
                // groups can return more than maxRows rows; GetData also reshapes the rows to the
                // schema file when one is configured.
                serie = GetData(fileName, maxRows);
                if (driveAddFolderColumn && !string.IsNullOrEmpty(driveFolderColumnName))
                {
                    // A name that clashes with a source column is rejected rather than overwriting
                    // data.
                    if (serie.Columns.Contains(driveFolderColumnName))
                    {
                        throw new Exception($"Column name: '{driveFolderColumnName}' already found in source data. Cannot add extra column.");
                    }
                    var column = new DataColumn(driveFolderColumnName);
                    // The column's default records where the data came from. A downloaded file
                    // gives container and name, e.g. container data and name a.parquet give
                    // 'data/a.parquet'; otherwise the name is used alone.
                    column.DefaultValue = file.MustDownload ? $"{file.Container}/{file.FileName}" : file.FileName;
                    serie.Columns.Add(column);
                }
                // Clean is reached only after the data has been read; an exception while reading
                // skips it.
                file.Clean();
            }
            return serie;
        }

        /// <summary>
        /// A maxRows of 0 disables the row limit in ReadFile.
        /// </summary>
        public DataTable GetData(string fileName)
        {
            return GetData(fileName, 0);
        }

        /// <summary>
        /// Devuelve una data table vacía, o con el schema leído del archivo de schema configurado...
        /// </summary>
        public DataTable BuildEmptyTable(DataTable table, string keys)
        {
            // Only DriveSchemaFile decides the result: either the schema file's columns with no
            // rows, or a table with no columns. The table and keys arguments are not read.
            return string.IsNullOrEmpty(DriveOptions.DriveSchemaFile) ? new DataTable() : GetSchema(DriveOptions.DriveSchemaFile);
        }

        /// <summary>
        /// Reads a local Parquet file. When a schema file is configured, values are copied into a
        /// table with that file's columns. Otherwise the data is merged into an empty table, with
        /// MissingSchemaAction.Error passed for a strict schema and Add otherwise.
        /// </summary>
        public DataTable GetData(string file, int maxRows = 0)
        {
            DataTable dtOutput = new DataTable();
            CancellationTokenSource cancellationToken = new CancellationTokenSource();
            // The schema file is read once, and the cached LastSchemaTable is reused on later
            // calls, so a later change to DriveSchemaFile has no effect while LastSchemaTable is
            // set.
            DataTable schemaTable = this.LastSchemaTable == null ? (string.IsNullOrEmpty(DriveOptions.DriveSchemaFile) ? new DataTable() : GetSchema(DriveOptions.DriveSchemaFile)) : this.LastSchemaTable;
            if (schemaTable.Columns.Count > 0)
            {
                // Clone copies column names and types but no rows, so dtOutput starts empty with
                // the schema file's layout.
                dtOutput = schemaTable.Clone();
                LastSchemaTable = schemaTable;
            }

            var decodedData = ReadFile(file, false, maxRows);
            // A null from ReadFile is passed on as null rather than as an empty table.
            if (decodedData == null) return null;
            // When cancellation has been requested, the empty output is returned, holding the
            // schema columns if there are any.
            if (!_token.IsCancellationRequested)
            {
                if (schemaTable.Columns.Count > 0)
                {
                    foreach (DataRow row in decodedData.Rows)
                    {
                        DataRow drNew = dtOutput.NewRow();

                        // Source columns absent from the schema file are dropped, so the output
                        // keeps only the schema file's columns.
                        foreach (DataColumn col in row.Table.Columns)
                        {
                            if (schemaTable.Columns.Contains(col.ColumnName.ToString().ToLower()))
                            {
                                // When the file's type differs from the schema file's type, the
                                // output column is switched to string before the value is
                                // assigned. For example, an int32 in the file against a long in
                                // the schema makes that column string.
                                if (col.DataType != dtOutput.Columns[col.ColumnName].DataType)
                                {
                                    dtOutput.Columns[col.ColumnName].DataType = typeof(string);
                                    dtOutput.AcceptChanges();
                                }
                                drNew[col.ColumnName] = row[col.ColumnName];
                            }
                        }
                        if (drNew.ItemArray.Count() > 0) dtOutput.Rows.Add(drNew);
                    }
                }
                else
                {
                    Utility.Merge2(dtOutput, decodedData, missingScheme: IsStrictSchema ? MissingSchemaAction.Error : MissingSchemaAction.Add);
                }
            }
            return dtOutput;
        }

        /// <summary>
        /// Lee un archivo fuente y devuelve el contenido en data table
        /// </summary>
        private DataTable ReadFile(string file, bool readSchema = false, int maxRows = 0)
        {
            // Returns the file's rows in a table typed from the Parquet schema, or only its
            // columns when readSchema is true. The fields and seriesSchema values are kept across
            // the retry pass below.
            DataTable dataTable = null;
            DataTable seriesSchema = null;
            Parquet.Data.DataField[] fields = null;
            bool initCols = true;
            // readAgain allows one more pass over the file when reading a row group with the
            // initial field list throws a ParquetException.
            bool readAgain = true;
            Dictionary<string, string> metadata = null;
            Debug.WriteLine("** Parquet.ReadFile: " + file);
            while (readAgain)
            {
                readAgain = false;
                // Each pass reopens the file. TryGetParquetFile returns an empty stream when the
                // bytes cannot be opened as Parquet even after trimming, and that empty stream is
                // turned into an exception here.
                using (System.IO.Stream inputStream = System.IO.File.OpenRead(file))
                {
                    using (System.IO.MemoryStream serieStream = ParquetUtility.TryGetParquetFile(inputStream))
                    {
                        if (serieStream.Length == 0) throw new Exception("ParquetReader Error: file is not a valid Parquet File.");

                        using (Parquet.ParquetReader reader = new Parquet.ParquetReader(serieStream))
                        {
                            // The lock covers reading the metadata and building the column layout,
                            // so concurrent calls on the same reader instance do this one at a
                            // time.
                            lock (this)
                            {
                                metadata = reader.CustomMetadata;

                                if (initCols)
                                {
                                    // DriveSelectedColumns is a comma-separated list matched to
                                    // field names ignoring case. Entries are not trimmed, unknown
                                    // names are ignored, and the order follows the file, e.g.
                                    // 'b,A' on fields A, B, C yields A, B.
                                    if (!string.IsNullOrEmpty(this.DriveOptions.DriveSelectedColumns))
                                    {
                                        string[] cols = this.DriveOptions.DriveSelectedColumns.Split(',');
                                        var serie = reader.Schema.GetDataFields().Where(x => cols.Where(c => c.ToString().ToLower() == x.Name.ToLower()).Count() > 0);
                                        fields = serie.ToArray();
                                    }
                                    else
                                        fields = reader.Schema.GetDataFields();
                                }
                                if (seriesSchema == null)
                                {
                                    seriesSchema = new DataTable();
                                    foreach (var field in fields)
                                    {
                                        // Column types come from the lowercased Parquet type name
                                        // plus DZ_CAST_ metadata. For example, a String field with
                                        // a DZ_CAST_GUID:: key for it becomes a Guid column.
                                        seriesSchema.Columns.Add(field.Name, ParquetUtility.ConvertStringToDataType(field.DataType.ToString().ToLower(), field.Name, metadata));
                                    }
                                }
                            }
                            // A file with no row groups yields only the columns.
                            if (reader.RowGroupCount == 0)
                            {
                                return seriesSchema.Clone();
                            }

                            for (int groupIndex = 0; groupIndex < reader.RowGroupCount; groupIndex++)
                            {
                                using (ParquetRowGroupReader groupReader = reader.OpenRowGroupReader(groupIndex))
                                {
                                    Parquet.Data.DataColumn[] columns = null;
                                    try
                                    {
                                        // Only the selected fields are read from each row group.
                                        columns = fields.Select(groupReader.ReadColumn).ToArray();
                                    }
                                    catch (ParquetException)
                                    {
                                        // The retry is taken only on the first failure. The break
                                        // leaves the row-group loop, so the streams close and the
                                        // while loop reopens the file.
                                        if (initCols)
                                        {
                                            initCols = false;
                                            readAgain = true;
                                            dataTable = null;
                                            break;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // A Thrift protocol error, matched by type name, ends the
                                        // read with an empty table of the right columns, dropping
                                        // rows already read from earlier groups.
                                        if (e.GetType().FullName.ToLower() == "thrift.protocol.tprotocolexception")
                                        {
                                            return seriesSchema.Clone();
                                        }
                                        else throw;
                                    }
                                    // The table is created for the first row group, and later
                                    // groups append their rows to it.
                                    if (dataTable == null) dataTable = seriesSchema.Clone();
                                    // firstRow is where this group's rows start, so later groups
                                    // append after earlier ones. For example, groups of 3 and 2
                                    // rows fill rows 0 to 2, then 3 to 4.
                                    var firstRow = dataTable.Rows.Count;
                                    if (!readSchema)
                                    {
                                        // Values are written column by column: the first column
                                        // creates each row, and every later column fills the row
                                        // at firstRow plus its position.
                                        for (int colIdx = 0; colIdx < columns.Count(); colIdx++)
                                        {
                                            var rowIdx = 0;
                                            DataRow row = null;
                                            // The key must start with DZ_CAST_ and end with "::"
                                            // and the column name, ignoring case; the first match
                                            // wins.
                                            var metadataKey = metadata != null ? metadata.Keys.FirstOrDefault(p => p.ToUpper().StartsWith("DZ_CAST_") && p.ToUpper().EndsWith("::" + columns[colIdx].Field.Name.ToUpper())) : null;
                                            foreach (var b in columns[colIdx].Data)
                                            {
                                                // Cancellation ends only the current column. The
                                                // loops over later columns and groups still run,
                                                // each stopping at its first value.
                                                if (_token.IsCancellationRequested)
                                                {
                                                    break;
                                                }
                                                if (colIdx == 0)
                                                {
                                                    row = dataTable.NewRow();
                                                    dataTable.Rows.Add(row);
                                                }
                                                else
                                                {
                                                    row = dataTable.Rows[firstRow + rowIdx];
                                                }

                                                try
                                                {
                                                    // Null becomes DBNull, and a value whose runtime
                                                    // type already equals the column type is stored as
                                                    // it is.
                                                    if (b == null)
                                                    {
                                                        row[columns[colIdx].Field.Name] = DBNull.Value;
                                                    }
                                                    else if (b.GetType() == dataTable.Columns[columns[colIdx].Field.Name].DataType)
                                                    {
                                                        row[columns[colIdx].Field.Name] = b;
                                                    }
                                                    else
                                                    {
                                                        // A DZ_CAST_ key for this column means
                                                        // ConvertStringToDataType changed the column type,
                                                        // so the raw value is converted to match. Without a
                                                        // key, Convert.ChangeType handles the mismatch.
                                                        if (metadataKey != null)
                                                        {
                                                            switch (dataTable.Columns[columns[colIdx].Field.Name].DataType.Name.ToLower())
                                                            {
                                                                case "guid":
                                                                    // A Guid column expects the raw value to be a
                                                                    // string, which Guid.Parse reads.
                                                                    if (metadataKey.ToUpper().StartsWith("DZ_CAST_GUID::")) { row[columns[colIdx].Field.Name] = Guid.Parse((string)b); break; }
                                                                    else throw new Exception("Internal DZ_CAST_GUID conversion error.");
                                                                case "datetime":
                                                                    // Values arrive as DateTimeOffset. A DZ_CAST_DT_UTC
                                                                    // key keeps the DateTime part unchanged, while
                                                                    // DZ_CAST_DT passes it through ToLocalTime.
                                                                    if (metadataKey.ToUpper().StartsWith("DZ_CAST_DT::") || metadataKey.ToUpper().StartsWith("DZ_CAST_DT_UTC::"))
                                                                    {
                                                                        var date = ((DateTimeOffset)b).DateTime;
                                                                        if (metadataKey.ToUpper().StartsWith("DZ_CAST_DT_UTC::"))
                                                                        {
                                                                            row[columns[colIdx].Field.Name] = date;
                                                                        }
                                                                        else
                                                                        {
                                                                            row[columns[colIdx].Field.Name] = date.ToLocalTime();
                                                                        }
                                                                        break;
                                                                    }
                                                                    else throw new Exception("Internal DZ_CAST_DT conversion error.");

                                                                // Other column types with a DZ_CAST_ key leave the
                                                                // cell unset.
                                                                default:
                                                                    break;
                                                            }
                                                        }
                                                        else row[columns[colIdx].Field.Name] = Convert.ChangeType(b, dataTable.Columns[columns[colIdx].Field.Name].DataType);
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    // Any conversion failure is rethrown as a plain
                                                    // Exception carrying only the inner message.
                                                    throw new Exception($"Internal conversion error: {e.Message}");
                                                }
                                                rowIdx++;
                                                // Rows added while filling the first column are
                                                // committed per value; the later columns rely on the
                                                // commit made after each column.
                                                if (colIdx == 0) dataTable.AcceptChanges();

                                                // maxRows counts per column within one row group, so
                                                // each group adds at most maxRows rows. For example,
                                                // maxRows 10 over two groups of 50 rows gives 20
                                                // rows.
                                                if (maxRows > 0 && rowIdx == maxRows)
                                                {
                                                    break;
                                                }
                                            }
                                            dataTable.AcceptChanges();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dataTable;
        }
    }
}
