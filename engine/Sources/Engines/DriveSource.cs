/*
 * Reads files from a drive connection and stages their rows through the data pipeline, one file
 * per batch. Start gets a reader and its connection, lists the matching files, then gives the data
 * processor a callback that it calls for each batch. That callback downloads and reads files until
 * one has rows, adds the folder column if asked, and records the file as staged. Once the pipeline
 * finishes, the staged files' modification times are written onto the fetch results by position,
 * and the greatest one becomes LastHighWatermark. Staged files are then archived if every result
 * succeeded, and their local copies are cleaned. The finalizer cleans every listed file.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Drive.File;
using ZALBEFEN.DataSync.Transformation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using ZALBEFEN.DataSync.Sources.Engines.DataPipeline;

namespace ZALBEFEN.DataSync.Sources.Engines
{
    public class DriveSource : ISourceSystem
    {
        public event ExecutionDebugOutputDelegate OnOutput;
        public int MaxFetchCount { get; set; }
        /// <summary>
        /// Start always leaves this false, because each call works through the whole file list.
        /// </summary>
        public bool HasMoreToProcess { get; private set; } = false;
        public string LastHighWatermarkReset { get; private set; }
        public string LastHighWatermark { get; private set; }
        public string LastDelHighWatermark { get; private set; }
        public ReaderDriveOptions DriveOptions { get; private set; }
        public string ExecutionId { get; set; }
        private string SourceConnectionString { get; set; }
        public IStagingArea StagingArea { get; set; }
        public string UpsertColumns { get; private set; }
        public int SourceTimeout { get; private set; }
        public string SourceObject { get; private set; }
        public List<ITransformation> DataPipeline { get; private set; }
        public bool CaptureDeletes { get; set; }
        /// <summary>
        /// Holds every file listed by the last Start, including files skipped for having no rows;
        /// the finalizer cleans all of them.
        /// </summary>
        public List<GenericFile> Files { get; private set; }
        public List<ConnectionItem> _pipelineConnections { get; set; }

        // Control how many files to process concurrently.
        public int MAX_FILES_PARALLEL = 4; // default

        /// <summary>
        /// Indicates whether this source tracks file timestamps (watermark-driven).
        /// </summary>
        private bool TracksTimeStamps => DriveOptions.DriveUpdatedFilesOnly || DriveOptions.SingleFileProcessing;

        // CONSTRUCTORS
        public DriveSource(
            string sourceConnectionString,
            IStagingArea stagingArea,
            ReaderDriveOptions driveOptions,
            string upsertColumns = null, int sourceTimeout = 0, bool captureDeletes = false,
            string pipelineDefinition = null, List<ConnectionItem> pipelineConnections = null)
        {
            // Milliseconds since the Unix epoch; Start replaces it so each run gets its own id.
            ExecutionId = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
            StagingArea = stagingArea;
            SourceConnectionString = sourceConnectionString;
            UpsertColumns = upsertColumns;
            SourceTimeout = sourceTimeout;
            DriveOptions = driveOptions;
            CaptureDeletes = captureDeletes;
            _pipelineConnections = pipelineConnections;

            // Initialize pipeline
            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                // DataPipeline stays null when no definition is given, and that null is what Start
                // passes to the DataProcessor.
                var pipeline = TransformationManager.DeserializeAll(pipelineDefinition);
                DataPipeline = pipeline;
            }

            MAX_FILES_PARALLEL = Environment.ProcessorCount * 4;

        }

        /// <summary>
        /// Left empty: all setup happens in the constructor.
        /// </summary>
        public void InitializeSource(IStagingArea stagingArea, string connectionString, object sourceSettings, object pipelineConnections = null, object pipelineDefinition = null, object execOptions = null)
        {
            //optonal method, not really used by DScript
        }

        public DataTable ExtractDetailedSourceSchema()
        {
            // No schema is exposed for drive sources.
            return null;
        }

        /// <summary>
        /// Lists the files of the drive that match the pattern (every file of the container with
        /// SingleFileProcessing; only those modified after lastTsPointer when timestamps are
        /// tracked), reads each through the format's reader and stages it as one batch through
        /// the data pipeline. The watermark is the UTC modification time of the newest staged file.
        /// </summary>
        /// <returns>One FetchResult object for each file staged</returns>
        public FetchResult[] Start(int topNHeuristic, string lastTsPointer, CancellationToken token)
        {
            // A new id is made before the DataProcessor is built, so the processor receives this
            // run's id.
            ExecutionId = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();

            // The connection comes from the reader, so listing, downloading, archiving and
            // deleting all use the same connection.
            ISourceFile reader = SourceFileManager.Get(SourceConnectionString, DriveOptions, token);
            IDriveConnection connection = reader.DriveConnection;
            connection.OnOutput += (string jobKey, string area, MessageLevel level, string message) => OnOutput?.Invoke(jobKey, area, level, message);

            // With SingleFileProcessing an empty pattern is passed instead of DriveFilePattern.
            string pattern = DriveOptions.SingleFileProcessing ? "" : DriveOptions.DriveFilePattern;
            // lastTsPointer is passed only when timestamps are tracked; otherwise null is passed,
            // so the listing is not limited by time.
            Files = new GenericFiles(connection).ListFiles(pattern, DriveOptions.DriveIncludeSubfolders, TracksTimeStamps ? lastTsPointer : null, false);
            OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Info, $"{Files.Count} file(s) found matching '{pattern}'");

            var dataPipeline = new ZALBEFEN.DataSync.Sources.Engines.DataPipeline.DataProcessor(ExecutionId, StagingArea, null, _pipelineConnections, this.DataPipeline, token, null);
            dataPipeline.OnOutput += (string jobKey, string area, MessageLevel level, string message) => OnOutput?.Invoke(jobKey, area, level, message);

            // One file per batch; files without rows are skipped. The timestamps of the files
            // returned are kept in the same order as the fetch results they produce.
            int next = 0;
            // Files are added in the order they are returned as batches, so staged[i] lines up
            // with results[i] below.
            var staged = new List<GenericFile>();
            dataPipeline.OnGetNext += (string continuationToken) =>
            {
                while (next < Files.Count && !token.IsCancellationRequested)
                {
                    // next moves forward before the file is read, so a file with no rows is not
                    // read again. The continuation token is the index of the next file to try.
                    var file = Files[next++];
                    file.DownloadIfRemote(connection);
                    OnOutput?.Invoke(StagingArea.JobKey, "Source", MessageLevel.Debug, $"Reading file {file.FileName}");
                    DataTable table = reader.GetData(file.TmpFileName ?? file.FileName);
                    // Empty files are not staged, so they are neither archived nor timestamped.
                    // They are still cleaned by the finalizer through Files.
                    if (table == null || table.Rows.Count == 0)
                        continue;
                    if (DriveOptions.DriveAddFolderColumn && !string.IsNullOrEmpty(DriveOptions.DriveFolderColumnName))
                    {
                        // A name clash throws and stops the run rather than overwriting source
                        // data.
                        if (table.Columns.Contains(DriveOptions.DriveFolderColumnName))
                            throw new Exception($"Column name: '{DriveOptions.DriveFolderColumnName}' already found in source data. Cannot add extra column.");
                        // The DefaultValue fills the new column on every row already in the table.
                        // Downloaded files get "container/name" (container "inbox" and file
                        // "a.csv" give "inbox/a.csv"); other files get just the file name.
                        table.Columns.Add(new DataColumn(DriveOptions.DriveFolderColumnName) { DefaultValue = file.MustDownload ? $"{file.Container}/{file.FileName}" : file.FileName });
                    }
                    staged.Add(file);
                    // With 3 files, returning the third sets next to 3, so Done is true. If the
                    // last files have no rows, Done stays false here and the next call ends the
                    // loop instead.
                    return new GetNextBatchResult { Success = true, Result = table, ContinuationToken = next.ToString(), Done = next >= Files.Count };
                }
                // Reached when the list is used up or the token has been cancelled.
                return GetNextBatchResult.GetDoneResult();
            };

            // Runs the transformations and staging, pulling batches through OnGetNext until a done
            // result is returned.
            dataPipeline.Start(CaptureDeletes, lastTsPointer);
            FetchResult[] results = dataPipeline.Result.ToArray();

            if (TracksTimeStamps)
            {
                // Stops at the shorter of the two lists. The pairing relies on the results
                // arriving one per batch in batch order.
                for (int i = 0; i < results.Length && i < staged.Count; i++)
                    results[i].LastTsPointer = staged[i].LastModified.ToUniversalTime().ToString("o");
                // Falls back to the incoming pointer when no non-empty result has one, so the
                // watermark is never cleared.
                LastHighWatermark = GetLastTsPointerFromResult(results) ?? lastTsPointer;
            }

            // A single failed result, or a cancellation, blocks archiving for all staged files.
            bool archive = DriveOptions.ArchiveOnSuccess && !string.IsNullOrEmpty(DriveOptions.ArchiveFolder)
                && !token.IsCancellationRequested && results.All(p => p.Success);
            foreach (var file in staged)
            {
                if (archive)
                {
                    // Copies from the local temporary copy when one exists, under the bare file
                    // name, before deleting the original. If the copy throws, the source file is
                    // not removed.
                    connection.Copy(file.TmpFileName ?? file.FileName, System.IO.Path.GetFileName(file.FileName), DriveOptions.ArchiveFolder);
                    connection.Delete(file.FileName, file.Container);
                }
                // Every staged file is cleaned, whether or not it was archived.
                file.Clean();
            }

            HasMoreToProcess = false;
            return results;
        }

        /// <summary>
        /// Exceptions are swallowed because an unhandled exception thrown in a finalizer ends the
        /// process.
        /// </summary>
        ~DriveSource()
        {
            try
            {
                if (this.Files != null)
                {
                    foreach (var file in this.Files)
                    {
                        file.Clean();
                    }
                }
            }
            catch
            {
                // Ignore errors in destructor
            }
        }

        /// <summary>
        /// Extracts the LastTsPointer from the most recent successful fetch result.
        /// Returns null if this is not a time-series fetch or no valid result exists.
        /// </summary>
        private string GetLastTsPointerFromResult(FetchResult[] allResults)
        {
            string lastTsPointer = null;

            // Only track timestamps in time-series mode
            if (TracksTimeStamps && allResults != null && allResults.Length > 0)
            {
                // Only results that staged rows can move the watermark.
                var nonEmptyResults = allResults.Where(p => p.Count > 0).ToArray();

                // The pointers are "o" UTC strings, so they sort by time when compared as strings.
                // A result without a pointer sorts by the current time text, and the check below
                // then rejects it.
                var latestResult = nonEmptyResults.OrderByDescending(p => p.LastTsPointer ?? DateTime.UtcNow.ToString()).FirstOrDefault();

                if (latestResult != null && !string.IsNullOrEmpty(latestResult.LastTsPointer))
                {
                    lastTsPointer = latestResult.LastTsPointer;
                }
            }

            return lastTsPointer;
        }
    }
}
