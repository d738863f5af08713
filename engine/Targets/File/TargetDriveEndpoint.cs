/*
 * Writes staged rows into target files through an ITargetFileWriter, acting as a target system
 * that supports upsert (Merge) and delete. The constructor stores the staging area, connection
 * string and scripted options, plus an optional deserialized transformation pipeline, and
 * InitializeProcessing records whether the run is a resync. The first Delete or Merge call builds
 * the writer from the TargetFileOptions section of the custom operations JSON. Both methods then
 * push rows in batches of 100,000, record timing and counts in the staging area's TMPDataStores
 * entry, and mark that entry processed. FinalizeProcessing then asks the writer to finalize each
 * file it tracked.
 */
using ZALBEFEN.DataSync.Drive.File;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.DataSync.Connections;

using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading;
using System.Data;
using System.Collections.Generic;
using ZALBEFEN.DataSync.Http;
using System.Diagnostics;

namespace ZALBEFEN.DataSync.Targets.File
{
    public class TargetDriveEndpoint : BaseTargetSystem, ITargetSystem
    {        
        public event ExecutionDebugOutputDelegate OnOutput = null;
        public event OnTokenBearerChangeDelegate2 OnTokenBearerChange = null;

        private int DEFAULT_BATCH_DELETE_COUNT = 1000;
        private int DEFAULT_BATCH_UPSERT_COUNT = 1000;

        public List<ITransformation> DataPipeline = null;

        /// <summary>
        /// Created by the first Delete or Merge call under lock(this) and shared by both from then
        /// on. It stays null until then.
        /// </summary>
        private ITargetFileWriter _writer = null;

        private List<ConnectionItem> _pipelineConnections = null;

        /// <summary>
        /// Set from the resync flag in InitializeProcessing and passed to every WriteData call in
        /// Merge.
        /// </summary>
        private bool _recreateTargetFile = false;

        public TargetDriveEndpoint()
        {
        }
        /// <summary>
        /// stgArea must not be null, because its UpsertColumns is read at once. operations may be
        /// null, in which case ScriptOptions stays null and no target object is set on it.
        /// </summary>
        public TargetDriveEndpoint(IStagingArea stgArea, string targetConnectionString, string defaultDB, string targetTableName, DataTable sourceSchema, TargetCustomOperations operations, string pipelineDefinition, List<ConnectionItem> pipelineConnections)
        {            
            StagingArea = stgArea;
            TargetConnectionString = targetConnectionString;
            DefaultDB = defaultDB;
            UpsertColumns = stgArea.UpsertColumns;
            CreateTargetOnFirstRun = false;
            CustomOperations = operations;
            ScriptOptions = operations == null ? null : operations.ScriptOptions;
            SourceSchema = sourceSchema;
            
            _pipelineConnections = pipelineConnections;

            // Target table name is not a scripted property
            TargetTableName = ResolveTargetObjectName(targetTableName, false, true);    
            
            // Runs after the name is resolved, so scripts see the final target name rather than
            // the raw argument.
            if (ScriptOptions != null)
                ScriptOptions.TargetObject = TargetTableName;
            
            // Data Pipeline
            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                // Only a non-empty definition builds a pipeline. Otherwise DataPipeline stays null
                // and Merge writes the rows unchanged.
                List<ITransformation> pipeline = TransformationManager.DeserializeAll(pipelineDefinition);

                DataPipeline = pipeline;
            }
        }

        /// <summary>
        /// Only the resync flag is kept; Merge later passes it to the writer with every batch.
        /// </summary>
        public override void InitializeProcessing(CancellationToken token, bool firstRun, bool resync)
        {
            _recreateTargetFile = resync;
        }

        public override void TruncateOrRecreate()
        {
        }

        public override void Drop()
        {
        }

        /// <summary>
        /// Each tracked file is finalized in turn with the same token. If neither Delete nor Merge
        /// ever ran, _writer is null and nothing is written.
        /// </summary>
        public override void FinalizeProcessing(CancellationToken token, bool lastRun, string jobStatus)
        {
            if (_writer != null)
            {
                if (_writer.FileState != null && _writer.FileState.Count > 0)
                {
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-DriveEndpoint", MessageLevel.Info, "Writing " + _writer.FileState.Count + " file(s)...");
                    foreach (var file in _writer.FileState)
                    {
                        ProcessingFileStatus processingFile = file.Value;
                        _writer.FinalizeWrite(processingFile, token);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes, by the upsert key columns, the rows of dt, or of the staged table under
        /// tmpStoreKey when dt is null. Returns the number of rows sent to the writer. With no
        /// UpsertColumns it returns 0 at once, before the writer exists and without touching the
        /// TMPDataStores entry.
        /// </summary>
        public long Delete(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
            if (UpsertColumns == null) return 0;

            long ret = 0;

            string m = "";
            // The number of records to be processed at a time in this method
            int batchSize = 100000;

            lock (this)
            {
                // The first caller across Delete and Merge builds the writer, and the lock stops
                // two concurrent calls from both building one. RemoteSystemOptions must hold a
                // TargetFileOptions object, whose container and file names are resolved before the
                // writer is fetched. This setup runs outside the try, so a failure here sets
                // neither ErrorMessage nor Processed.
                if (_writer == null)
                {
                    dynamic jsonOperations = JsonConvert.DeserializeObject(CustomOperations.RemoteSystemOptions);
                    ITargetFileOperation _targetFileConnection = ((Newtonsoft.Json.Linq.JObject)jsonOperations.TargetFileOptions).ToObject<BaseTargetFile>();
                    
                    _targetFileConnection.ContainerName = ResolveTargetObjectName(_targetFileConnection.ContainerName, false, true);
                    _targetFileConnection.FileName = ResolveTargetObjectName(_targetFileConnection.FileName, false, true);

                    _writer = TargetFileManager.Get(TargetConnectionString, _targetFileConnection, token);
                }
            }
                        
            
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();
                // If both dt and the staged table are null, this returns 0, but the finally block
                // still marks the store entry processed.
                dt = dt ?? StagingArea[tmpStoreKey];

                if (dt == null)
                {
                    return 0;
                }
                
                // The first batch takes rows 0 to 99,999 into a clone with the same columns. An
                // empty table gives a count of 0, so the loop sends nothing and the store records
                // success with 0 records.
                DataTable batch = dt.Clone();
                if (batchSize > 0)
                    foreach (DataRow dr in dt.Select().Take(batchSize))
                        batch.ImportRow(dr);
                else
                    batch = dt;

                int batchCount = batch.Rows.Count;
                int dtCount = dt.Rows.Count;

                do
                {
                    // Cancellation returns 0 without setting Success, though the finally block
                    // still marks the entry processed.
                    if (token.IsCancellationRequested)
                        return 0;

                    if (batchCount > 0)
                    {
                        // Send the batch to the writer
                        int r = _writer.DeleteData(batch, UpsertColumns);
                        // ret counts the rows handed over, not the writer's return value r. It
                        // also serves as the offset of the next batch.
                        ret += batchCount;

                        // Validate the file state and check for exceptions
                        if (_writer.FileState.Count(p => p.Value.HasErrors) > 0)
                        {
                            // An error on any tracked file, including one left by an earlier batch
                            // or call, aborts the whole delete with that file's LastException. The
                            // catch block below then reports it.
                            throw _writer.FileState.First(p => p.Value.HasErrors).Value.LastException;
                        }

                        // Example with 250,000 rows: batches of 100,000, 100,000 and 50,000 are
                        // sent. After the third, ret is 250,000, equal to dtCount, so batchCount
                        // becomes 0 and the loop ends.
                        if (ret < dtCount)
                        {
                            // Continue with next batch
                            int remaining = Convert.ToInt32(ret) + batchSize > dtCount ? dtCount - Convert.ToInt32(ret) : batchSize;
                            batch = dt.Clone();
                            // Each batch re-enumerates dt.Select() and skips the rows already
                            // sent.
                            foreach (DataRow dr in dt.Select().Skip(Convert.ToInt32(ret)).Take(batchSize))
                                batch.ImportRow(dr);
                            batchCount = batch.Rows.Count;
                        }
                        else
                        {
                            batchCount = 0;
                        }                        
                    }                    
                } while (batchCount > 0);

                // These fields are written only after every batch has succeeded. The lock keeps
                // the writes in step with other code locking TMPDataStores.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = watch.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = ret;
                }
            }
            catch (Exception ex)
            {
                // The message is logged and stored in the entry's ErrorMessage. The caller then
                // receives a new Exception carrying the prefixed message instead of the original
                // one.
                string msg = ex.Message;
                if (!string.IsNullOrEmpty(m)) msg = m;
                msg = "Failed to DELETE data in target system: " + msg;

                OnOutput?.Invoke(StagingArea.JobKey, "Writer-DriveEndpoint", MessageLevel.Error, "Delete: " + msg);
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = msg;
                }
                throw new Exception(msg);
            }
            finally
            {
                // Always release the DataStore for new loads
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Upserts rows the same way Delete removes them, with the same lazy writer setup,
        /// batching, error check and store bookkeeping. The difference is that it first runs the
        /// data pipeline and calls WriteData with the resync flag. Unlike Delete, it has no early
        /// exit when UpsertColumns is null.
        /// </summary>
        public long Merge(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
            long ret = 0;

            string m = "";
            // The number of records to be processed at a time in this method
            int batchSize = 100000;

            Dictionary<string, string> columnMapping = null;

            lock (this)
            {                
                if (_writer == null)
                {
                    // Resolve target file name from script
                    dynamic jsonOperations = JsonConvert.DeserializeObject(CustomOperations.RemoteSystemOptions);
                    ITargetFileOperation _targetFileConnection = ((Newtonsoft.Json.Linq.JObject)jsonOperations.TargetFileOptions).ToObject<BaseTargetFile>();
                    
                    columnMapping = _targetFileConnection.ColumnsMapping;

                    _targetFileConnection.ContainerName = ResolveTargetObjectName(_targetFileConnection.ContainerName, false, true);
                    _targetFileConnection.FileName = ResolveTargetObjectName(_targetFileConnection.FileName, false, true);

                    _writer = TargetFileManager.Get(TargetConnectionString, _targetFileConnection, token);
                }
            }
            try
            {                
                dt = dt ?? StagingArea[tmpStoreKey];

                if (dt == null)
                {
                    return 0;
                }
                                
                // Timing starts after the null check and so covers the pipeline. Delete, by
                // contrast, starts its stopwatch before reading the staged table.
                Stopwatch watch = new Stopwatch();
                watch.Start();
                // A null or empty pipeline leaves dt as it is.
                if (DataPipeline != null && DataPipeline.Count > 0)
                {
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-DriveEndpoint", MessageLevel.Debug, "Retrieved " + dt.Rows.Count + " records before Data Pipeline execution");
                    // This time, a new structure is returned (ie. new columns, different column names)
                    // This is because up to here the source structure that is selected needs to be in sync with
                    // the temp data store which contains the source data and the source schema
                    // The temp data holds a copy of the data and the DataTable has Rows and Columns. If we use
                    // the same source data to pass to the different target systems - we can't modify the Rows 
                    // after the initial read as we might corrup the rest. Also, targets do take varying data 
                    // types.
                    DataTable transSource = dt.Copy();
                    // Disabled steps are skipped. Each enabled step runs its two-argument
                    // ITransformationExternal.Apply, which every ITransformation has, so no cast
                    // is needed. Each step receives the previous step's output.
                    foreach (ITransformation trans in DataPipeline)
                    {
                        if (!trans.Disabled)
                        {
                            OnOutput?.Invoke(StagingArea.JobKey, "Writer-DriveEndpoint", MessageLevel.Debug, "Processing Data Pipeline: " + trans.Name + "...");                            
                            transSource = trans.Apply(transSource, _pipelineConnections);
                        }
                    }
                    // From here the batches and dtCount use the pipeline's output, whose row count
                    // and columns may differ from the staged data.
                    dt = transSource;
                }

                DataTable batch = dt.Clone();
                if (batchSize > 0)
                    foreach (DataRow dr in dt.Select().Take(batchSize))
                        batch.ImportRow(dr);
                else
                    batch = dt;

                int batchCount = batch.Rows.Count;
                int dtCount = dt.Rows.Count;

                do
                {
                    if (token.IsCancellationRequested)
                        return 0;
                    
                    // Every batch carries _recreateTargetFile, not just the first, so with a
                    // resync the writer sees the flag on each call.
                    if (batchCount > 0)
                    {
                        // Send the batch to the writer
                        int r = _writer.WriteData(batch, UpsertColumns, _recreateTargetFile);
                        ret += batchCount;

                        // Validate the file state and check for exceptions
                        if (_writer.FileState.Count(p => p.Value.HasErrors) > 0)
                        {
                            // As in Delete, an error on any tracked file aborts the upsert with
                            // that file's LastException.
                            throw _writer.FileState.First(p => p.Value.HasErrors).Value.LastException;
                        }

                        if (ret < dtCount)
                        {
                            // Continue with next batch
                            int remaining = Convert.ToInt32(ret) + batchSize > dtCount ? dtCount - Convert.ToInt32(ret) : batchSize;
                            batch = dt.Clone();
                            foreach (DataRow dr in dt.Select().Skip(Convert.ToInt32(ret)).Take(batchSize))
                                batch.ImportRow(dr);
                            // Same offset logic as Delete: 250,000 rows give batches of 100,000,
                            // 100,000 and 50,000.
                            batchCount = batch.Rows.Count;
                        }
                        else
                        {
                            batchCount = 0;
                        }
                    }                    
                } while (batchCount > 0);

                // Success and the record count are stored only when every batch has been written.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = watch.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = ret;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                if (!string.IsNullOrEmpty(m)) msg = m;
                // Reported the same way as Delete but with an upsert prefix, and the original
                // exception is replaced by a new one.
                msg = "Failed to Upsert data in target system: " + msg;

                OnOutput?.Invoke(StagingArea.JobKey, "Writer-DriveEndpoint", MessageLevel.Error, "Upsert: " + msg);
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = msg;
                }
                throw new Exception(msg);
            }
            finally
            {
                // Always release the DataStore for new loads
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }
            }

            return ret;
        }
    }
}
