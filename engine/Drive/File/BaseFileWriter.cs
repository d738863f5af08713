using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;

 

namespace ZALBEFEN.DataSync.Drive.File
{
    /// <summary>
    /// Base writer. Each row is routed to a target file named from its tokens, and every target has
    /// one ProcessingFileStatus in FileState. Changes are written to a local temp file, and
    /// FinalizeWrite pushes that file to the drive.
    /// </summary>
    public abstract class BaseFileWriter
    {
        public CancellationToken _token = new CancellationToken();

        public abstract void CreateEmptyLocalFile(string tmpFileName, DataTable table);

        public abstract void Write(DataTable table, string fileName);

        public Dictionary<string, ProcessingFileStatus> FileState { get; set; }

        internal string _connectionString = null;

        public IDriveConnection _connection = null;

        /// <summary>
        /// Fixed when the writer is created, so rows without a distribution date share the same
        /// date tokens across calls.
        /// </summary>
        public DateTime Runtime = DateTime.UtcNow;

        public ITargetFileOperation _targetFile = null;

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        public BaseFileWriter(string connectionString, CancellationToken token = default(CancellationToken), int numberOfParallelDownloads = 4)
        {
            _connectionString = connectionString;

            _connection = DriveManager.Get(connectionString, token);

            _token = token;

            NumberOfParallelDownloads = numberOfParallelDownloads;

            FileState = new Dictionary< string, ProcessingFileStatus>();
        }

        // Buffered Write
        public void FinalizeWrite(ProcessingFileStatus fileStatus, CancellationToken token)
        {
            // The drive is touched only when rows were upserted or deleted and the token is not
            // cancelled. The temp file is removed afterwards in every case unless shadow copy is
            // on, and errors while deleting it are ignored.
            try
            {
                if ((fileStatus.Upserted > 0) || (fileStatus.Deleted > 0))
                {
                    // We still need to flush the content to the actual file
                    // No need to call _connection.Write(fileName,..) as the content is already on disk and the stream in memory is no longer available

                    // Cloud Copy is no longer supported (ReadOnly). All operations happen on the fileName.tmp file
                    // Don't bother copying the file if the content has not changed

                    if (!token.IsCancellationRequested)
                    {
                        // Count is the row count after the last write, so 0 means every row was
                        // deleted and the target itself is removed.
                        if (fileStatus.Count == 0)
                        {
                            // Remove the file if it contains 0 records
                            if (_connection.ContainerExists(fileStatus.File.Container))
                            {
                                _connection.Delete(fileStatus.File.FileName, fileStatus.File.Container);
                            }  
                        }
                        else
                        {
                            // Copy the temp file to the expected file location
                            _connection.CreateContainerIfNotExists(fileStatus.File.Container);

                            // Copy the file from the locachl to the actual file location
                            _connection.Copy(fileStatus.File.TmpFileName, fileStatus.File.FileName, fileStatus.File.Container);


                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                try
                {
                    bool deleteTmpFile = true;

                    // Shadow Copy -> Files will be used as part of a future schema generation task
                    if (_targetFile != null)
                    {
                        // With shadow copy on, the temp file is kept so later runs can reuse it
                        // within the TTL.
                        if (_targetFile.UseShadowCopy)
                            deleteTmpFile = false; 
                    }

                    if (deleteTmpFile)
                        System.IO.File.Delete(fileStatus.File.TmpFileName);
                }
                catch
                {

                }
            }
        }

        public CancellationToken Token
        {
            get
            {
                return _token;
            }
        }

        public int NumberOfParallelDownloads { get; set; }

 

        /// <summary>
        /// Returns the number of rows actually deleted across all target files.
        /// </summary>
        public int DeleteData(DataTable data, string keys)
        {
            return ProcessDataRequest(data, keys, true, false);
        }

        /// <summary>
        /// Returns the number of rows upserted. With resyncRequested, existing target content is
        /// not read, so each target is rebuilt from the rows written through this writer.
        /// </summary>
        public int WriteData(DataTable data, string keys, bool resyncRequested)
        {
            return ProcessDataRequest(data, keys, false, resyncRequested);
        }

        /// <summary>
        /// Runs in two passes. The first pass groups rows into one bucket per target path and
        /// prepares each target's temp file once. The second pass loads each temp file, applies the
        /// bucket, and writes the result back. FileState persists across calls until FinalizeWrite.
        /// </summary>
        internal int ProcessDataRequest(DataTable data, string keys, bool isDeleteRequest, bool resyncRequested)
        {
            var buckets = new Dictionary<string, DataTable>();


            int processedRows = 0;

            // Read, Update and Write
            // Bulk read all original files - if any...
            foreach (DataRow row in data.Rows)
            {
                // The full path is the FileState key, while name and containerCode address the
                // file on the drive.
                var fileName = this.GetExpectedFileName(row, Runtime, _targetFile, out var name, out var containerCode);

                // Request Repository Write
                var fileStatus = (ProcessingFileStatus)null;

                // Update or Create Bucket
                lock (FileState)
                {
                    // FileState can be shared between calls, so the check and the add happen under
                    // one lock to keep a single status per target.
                    if (FileState.ContainsKey(fileName))
                    {
                        fileStatus = FileState[fileName];
                    }
                    else
                    {
                        fileStatus = new ProcessingFileStatus() { Count = 0, Deleted = 0, Upserted = 0 };
                        FileState.Add(fileName, fileStatus);
                    }
                }

                // Current Bucket Lock... go grab the existing and create the buffer
                lock (fileStatus)
                {
                    // File is assigned before any download is attempted, so each target is
                    // prepared once, even after a failure.
                    if ((fileStatus.File == null) && (!fileStatus.HasErrors))
                    {
                        fileStatus.File = new GenericFile() { FileName = name, Container = containerCode };

                        // Existing content is fetched only when keys are given, no resync is
                        // requested, and the target exists. Otherwise the run starts from a fresh
                        // empty temp file.
                        if ((!resyncRequested) && (!string.IsNullOrEmpty(keys)) && (_connection.FileExists(name, containerCode)))
                        {
                            // File exists...

                            try
                            {
                                // Get a local copy of the file...
                                bool getCopy = true;
                                
                                // With shadow copy, a TTL of 0 never fetches again. Otherwise a
                                // fresh copy is taken when the local temp file is missing or older
                                // than the TTL in ShadowCopyFrequency units. For example, "hour"
                                // with TTL 6 and a 7-hour-old file fetches again. An unrecognised
                                // unit always fetches.
                                if (_targetFile.UseShadowCopy)
                                {
                                    // Do we have a TTL policy ?
                                    if (_targetFile.ShadowCopyTTL == 0)
                                    {
                                        getCopy = false;
                                    }
                                    else
                                    {
                                        if (System.IO.File.Exists(fileStatus.File.TmpFileName))
                                        {
                                            // it exists - doesn't have to be older than x typetime..
                                            DateTime creationTime = System.IO.File.GetCreationTimeUtc(fileStatus.File.TmpFileName);

                                            var elapsed = DateTime.UtcNow - creationTime;

                                            if (_targetFile.ShadowCopyFrequency == "day")
                                            {
                                                getCopy = elapsed.TotalDays > _targetFile.ShadowCopyTTL;
                                            }
                                            else if (_targetFile.ShadowCopyFrequency == "hour")
                                            {
                                                getCopy = elapsed.TotalHours > _targetFile.ShadowCopyTTL;

                                            }
                                            else if (_targetFile.ShadowCopyFrequency == "minutes")
                                            {
                                                getCopy = elapsed.TotalMinutes > _targetFile.ShadowCopyTTL;
                                            }
                                        }

                                    }
                                }

                                // With force false, Copy does nothing when a temp copy is already
                                // marked ready.
                                if (getCopy)
                                    fileStatus.File.Copy(_connection, containerCode, false);

                            }
                            catch (Exception ex)
                            {
                                // The failure is recorded, not thrown, and the row is still
                                // bucketed.
                                fileStatus.LastException = ex;
                                fileStatus.HasErrors = true;
                            }

                        }
                        else
                        {
                            // File does not exist - we will create one...
                            var newFileName = (name + "-" + Guid.NewGuid().ToString().Replace("-", "")).Replace(@"\", "__").Replace("/", "__") + ".tmp";

                            var tmpFile = System.IO.Path.GetTempPath() + "\\" + newFileName;

                            fileStatus.File.TmpFileName = tmpFile;

                            // Force Extented options ?
                            this.CreateEmptyLocalFile(tmpFile, data);

                            // Marks the file so the commit pass reads it back as the existing
                            // content.
                            fileStatus.File.TmpReadyForUse = true;
                        }
                    }

                    // Grab the table and add the row
                    if (!buckets.ContainsKey(fileName))
                        buckets.Add(fileName, data.Clone());
                }

                // Save Time : Only one thread at a time can use the Table object.
                buckets[fileName].ImportRow(row);
            }

            // Proceed to commit the data into each of the buckets
            foreach (var fileName in buckets.Keys)
            {
                // If the bucket being processed is already being saved, the current bucket will be locked until its released - as the Repository being in and out memory...
                lock (FileState[fileName])
                {
                    // Holding the status lock keeps other writers off this target until its temp
                    // file is rewritten.
                    var fileStatus = FileState[fileName];

                    DataTable existingDataTable = null;

                    // Existing rows are read through the reader for the target's format. Its
                    // schema is seeded from the bucket and keys so the loaded table carries the
                    // primary key used for matching.
                    if (fileStatus.File.TmpReadyForUse)
                    {
                        // Connect to Local File - GetData
                        var sourceFileManager = SourceFileManager.Get(_connectionString, new ReaderDriveOptions() { DriveFileFormat = _targetFile.SystemType, ExtendedOptions = _targetFile.ExtendedOptions });

                        if (sourceFileManager.LastSchemaTable == null)
                            sourceFileManager.LastSchemaTable = sourceFileManager.BuildEmptyTable(buckets[fileName], keys);

                        existingDataTable = sourceFileManager.GetData(fileStatus.File.TmpFileName);
                    }
                    else
                    {
                        // Use an empty memory table... clone the schema from source data.
                        existingDataTable = data.Clone();
                    }

                    if (isDeleteRequest)
                    {
                        // Delete records
                        var affectedRecords = existingDataTable.DeleteRows(buckets[fileName], keys);

                        // Update the files with the results in the memory buffer
                        // No need to call _connection.Write(fileName,..) as the content is already on disk and the stream in memory is no longer available
                        this.Write(existingDataTable, fileStatus.File.TmpFileName);

                        // Track the number of processed rows
                        processedRows += affectedRecords.DeletedCount;

                        fileStatus.Deleted += affectedRecords.DeletedCount;
                        // Count becomes the total rows now in the temp file; FinalizeWrite uses it
                        // to decide between delete and copy.
                        fileStatus.Count = existingDataTable.Rows.Count;
                    }
                    else
                    {
                        // Merge DataTables - Upsert...
                        var affectedRecords = existingDataTable.UpsertRows(buckets[fileName], keys, true);

                        // Update the files with the results in the memory buffer
                        // No need to call _connection.Write(fileName,..) as the content is already on disk and the stream in memory is no longer available
                        this.Write(existingDataTable, fileStatus.File.TmpFileName);

                        // Track the number of processed rows
                        processedRows += affectedRecords.UpsertedCount;

                        fileStatus.Upserted += affectedRecords.UpsertedCount;
                        // As with deletes, Count is the full row total, not the number just
                        // upserted.
                        fileStatus.Count = existingDataTable.Rows.Count;
                    }
                }


            }

            // Exit 

            return processedRows;
        }

        /// <summary>
        /// Returns container + "\" + file name after token replacement, and outputs the file name
        /// and container separately. ContainerName must be set, because a null value fails at
        /// EndsWith. For example, container "out", file "sales_{{Region}}.csv" and Region "EU" give
        /// "out\sales_eu.csv".
        /// </summary>
        public string GetExpectedFileName(DataRow row, DateTime runtime, ITargetFileOperation targetFile, out string fileName, out string containerNamer)
        {
            string fileNameToUse = null;
            fileName = null;
            containerNamer = null;

            //// For the file name
            containerNamer = targetFile.ContainerName?.Trim();

 
            // File full path name representaion
            fileNameToUse = targetFile.ContainerName?.Trim();

            if (!fileNameToUse.EndsWith(@"\"))
                fileNameToUse += @"\";

            fileNameToUse += targetFile.FileName;
 

            // File name only representation
            fileName = targetFile.FileName;

            // Date tokens are replaced only when the full path contains "[".
            if (fileNameToUse.Contains("["))
            {
                // Uses date parameters - proceed to replace 

                // 0. Identify a specific date to use             
                var dateToUse = Runtime; // Current date

                // Date to use based on the custom filed in the input dataset                
                if (targetFile.UseRuntimeDate && targetFile.DistributionFieldName != null)
                {
                    // A DBNull distribution value keeps Runtime as the date.
                    if (row[targetFile.DistributionFieldName] is DBNull)
                    {
                        // Bypass as the runtime value has already been assigned in the InitiateRownDate value.                        
                    }
                    else
                    {
                        // Parsing tries the thread's current culture first and then Culture, and
                        // throws only if both fail.
                        try
                        {
                            // Date conversion 
                            string iRawDateValue = row[targetFile.DistributionFieldName].ToString();

                            // Establish if the custom field can be cast as a date...
                            if (!DateTime.TryParse(iRawDateValue, out dateToUse))
                            {
                                // If not - check if it can be cast as date by using the specific regional language.
                                if (!DateTime.TryParse(iRawDateValue, Culture, DateTimeStyles.None, out dateToUse))
                                {
                                    throw new Exception($"Date/Time conversion failed for field '{targetFile.DistributionFieldName}' : '{iRawDateValue}'");
                                }
                            }

                            // Still not throwing an execption - its all good
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }

                    }
                }

                // 1: Date replacements
                fileNameToUse = ReplaceDateTokens(fileNameToUse, dateToUse);
                // The same date feeds all three strings so path, name and container agree.
                fileName = ReplaceDateTokens(fileName, dateToUse);

                containerNamer = ReplaceDateTokens(containerNamer, dateToUse);
            }


            // Field tokens are found in the full path, and each found token is replaced in all
            // three strings until none remain. A token naming a column absent from the row throws
            // from the row indexer.
            string field = FindNextToken(fileNameToUse);

            while (field != null)
            {
                fileNameToUse = ReplaceToken(fileNameToUse, field, row[field]);
                fileName = ReplaceToken(fileName, field, row[field]);
                containerNamer = ReplaceToken(containerNamer, field, row[field]);

                field = FindNextToken(fileNameToUse);
            }

            return fileNameToUse;
        }

        /// <summary>
        /// Values are not zero-padded: month 3 gives "3". [dow] gives the DayOfWeek name such as
        /// "Monday", and [yy] is the year text from its third character on.
        /// </summary>
        public static string ReplaceDateTokens(string name, DateTime dateToUse)
        {
            return name.Replace("[yyyy]", dateToUse.Year.ToString())
                     .Replace("[yy]", dateToUse.Year.ToString().Substring(2))
                    .Replace("[mm]", dateToUse.Month.ToString())
                    .Replace("[dd]", dateToUse.Day.ToString())
                    .Replace("[doy]", dateToUse.DayOfYear.ToString())
                    .Replace("[dow]", dateToUse.DayOfWeek.ToString())
                    .Replace("[hh]", dateToUse.Hour.ToString())
                    .Replace("[nn]", dateToUse.Minute.ToString())
                    .Replace("[ss]", dateToUse.Second.ToString());
        }

        /// <summary>
        /// Returns the trimmed text between the first "{{" and the next "}}", or null when there is
        /// no "{{". An unclosed token throws. For example, "a_{{Region}}_{{Id}}.csv" gives
        /// "Region".
        /// </summary>
        public static string FindNextToken(string name)
        {

            int start = name.IndexOf("{{");

            if (start == -1)
            {
                return null;
            }
            else
            {
                // we have probably a token                
                int end = name.IndexOf("}}", start);

                if (end <= 0)
                {
                    throw new Exception("FileName naming error: {{field is missing closing brackets.");
                }

                string token = name.Substring(start + 2, (end - start - 2)).Trim();

                return token;
            }

        }

        /// <summary>
        /// DBNull becomes an empty string, and any other value is lowercased. Every occurrence of
        /// "{{token}}", with any spaces around the token inside the braces, is replaced.
        /// </summary>
        public static string ReplaceToken(string name, string token, object objValue)
        {
            string transformedValue = "";

            if (objValue is System.DBNull)
            {
                // Ignore
            }
            else
            {
                transformedValue = objValue.ToString().ToLower();
            }

            name = Regex.Replace(name, @"\{\{\s*" + Regex.Escape(token) + @"\s*\}\}", m => transformedValue);

            return name;
        }
    }
}
