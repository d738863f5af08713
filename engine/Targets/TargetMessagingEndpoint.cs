/*
 * Sends rows from a DataTable to a messaging target, turning each row into a payload and sending
 * the payloads in batches. The constructor copies the staging area, connection string and custom
 * operations, and can also deserialize a transformation pipeline. Delete and Merge follow the same
 * path. Each gets its rows from the argument or from the staging area by key, and obtains options,
 * a connection and an operation from their managers. Each then caps the batch size at the
 * operation's limit, builds one payload per row with BuildPayload and sends each batch. Merge also
 * runs the pipeline first. Both record results in the shared TMPDataStores entry under a lock.
 */
using System;
using ZALBEFEN.DataSync.Http;
using System.Net.Http;
using System.Data;
using System.Net.Http.Headers;
using System.Collections.Generic;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using System.Net.Security;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.DataSync.Connections;
using System.Threading;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Security.Policy;
using ZALBEFEN.DataSync.Targets.Messaging;

namespace ZALBEFEN.DataSync.Targets
{
    public class TargetMessagingEndpoint : BaseTargetSystem, ITargetSystem
    {
        public event ExecutionDebugOutputDelegate OnOutput;
        public event OnTokenBearerChangeDelegate2 OnTokenBearerChange;

        /// <summary>
        /// Fallback batch sizes, used when the configured batch count is zero.
        /// </summary>
        private int DEFAULT_BATCH_DELETE_COUNT = 1000;
        private int DEFAULT_BATCH_UPSERT_COUNT = 1000;

        /// <summary>
        /// Filled by the constructor when a pipeline definition is given; only Merge applies it.
        /// </summary>
        public List<ITransformation> DataPipeline = null;
        private List<ConnectionItem> _pipelineConnections = null;

        #region Constructor
        public TargetMessagingEndpoint() { }

        /// <summary>
        /// ScriptOptions stays null when operations is null. When it is set, its TargetObject gets
        /// the resolved table name, so scripts see the same name as this writer.
        /// </summary>
        public TargetMessagingEndpoint(IStagingArea stgArea, string targetConnectionString, string defaultDB, string targetTableName,
            DataTable sourceSchema, TargetCustomOperations operations, string pipelineDefinition, List<ConnectionItem> pipelineConnections)
        {
            this.StagingArea = stgArea;
            this.TargetConnectionString = targetConnectionString;
            this.DefaultDB = defaultDB;
            this.UpsertColumns = stgArea.UpsertColumns;
            this.CreateTargetOnFirstRun = false;
            this.CustomOperations = operations;
            this.ScriptOptions = (operations != null ? operations.ScriptOptions : null);
            this.SourceSchema = sourceSchema;
            this._pipelineConnections = pipelineConnections;
            TargetTableName = ResolveTargetObjectName(targetTableName, false, false);
            if (ScriptOptions != null)
                ScriptOptions.TargetObject = this.TargetTableName;

            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                var plInstructions = TransformationManager.DeserializeAll(pipelineDefinition);
                this.DataPipeline = plInstructions;
            }
        }
        #endregion

        public long Delete(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
            // Returns before the try block, so the staging entry is neither marked Processed nor
            // given an error.
            if (UpsertColumns == null) return (long)0;

            IMessagingOperation op = null;
            int totalRecordsProcessed = 0;

            int execTimeoutSec = CustomOperations.ExecutionTimeoutSec;
            string cmd = CustomOperations.DeleteCommand;

            // Zero selects the default. For example, BatchCountDelete 0 gives 1000 and 250 gives
            // 250; the operation's limit may lower this further below.
            int batchSize = CustomOperations.BatchCountDelete == 0 ? DEFAULT_BATCH_DELETE_COUNT : CustomOperations.BatchCountDelete;

            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // A null table falls back to the staged table under tmpStoreKey. If that is also
                // null, it returns 0, and the finally block still marks the entry Processed, but
                // Success is never set.
                dt = dt == null ? StagingArea[tmpStoreKey] : dt;
                if (dt == null) return 0;
                dynamic opts = MessagingOptionsManager.Get(CustomOperations.RemoteSystemOptions, MessagingOptionsMode.DeleteOption);
                IMessagingConnection conn = MessagingConnectionManager.Get(TargetConnectionString);
                op = MessagingOperationManager.Get(conn, opts, token, this.IsPassthrough);

                // For example, a batch size of 1000 with MAX_BATCH_COUNT 500 sends batches of 500.
                if (op.MAX_BATCH_COUNT < batchSize)
                {
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-MessagingEndpoint", MessageLevel.Debug, "Batch size too high for target - reducing batch size to: " + op.MAX_BATCH_COUNT);
                    batchSize = op.MAX_BATCH_COUNT;
                }
                // Forwards the operation's messages but replaces their job key and area with this
                // writer's values.
                op.OnOutput += (string jobKey, string area, MessageLevel level, string message) =>
                {
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-MessagingEndpoint", level, message);
                };

                // intOffset is the index of the next unread row and only grows as rows are
                // consumed.
                int intOffset = 0;
                do
                {
                    if (token.IsCancellationRequested) return totalRecordsProcessed;

                    List<object> messages = new List<object>();

                    // Each BuildPayload call asks for one row at intOffset; itemsInserted reports
                    // how many rows it used, and zero means no rows remain. For example, 2500 rows
                    // with a batch size of 1000 give batches of 1000, 1000 and 500, and the fourth
                    // pass collects nothing and ends the loop.
                    for(int i=0; i < batchSize; i++)
                    {
                        int itemsInserted = 0;
                        var csvData = BuildPayload(cmd, dt, intOffset, 1, out itemsInserted, OnOutput);
                        if (itemsInserted == 0) break;

                        intOffset += itemsInserted;
                        // dt.Rows[intOffset - 1] is the row just consumed. When BuildMessageObject
                        // returns null, the raw payload string is sent instead.
                        messages.Add(op.BuildMessageObject(csvData.ToString(), dt.Rows[intOffset - 1]) ?? csvData.ToString());
                    }

                    // An empty batch is what ends the loop, including when the table has no rows.
                    if (messages.Count > 0)
                    {
                        OnOutput?.Invoke(StagingArea.JobKey, "Writer-MessagingEndpoint", MessageLevel.Debug, "About to delete records (items: " + messages.Count + ")");
                        op.Send(messages, execTimeoutSec);
                        totalRecordsProcessed += messages.Count;
                    }
                    else
                    {
                        break;
                    }

                } while (intOffset > 0);

                // The lock guards the shared TMPDataStores. The elapsed time covers the work from
                // the stopwatch start onward, including options and connection setup.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = watch.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = totalRecordsProcessed;
                }
            }
            catch (Exception ex)
            {
                // Prefers the operation's last response text over the root exception message when
                // it is non-empty. op is still null if the failure happened before it was
                // obtained. The new exception carries only the text, not the original as an inner
                // exception.
                string msg = ExceptionHandling.GetRootExceptionMsg(ex);
                if (!string.IsNullOrEmpty(op?.LastResponseString)) msg = op.LastResponseString;
                string tranFailMsg = "Failed to DELETE data in target system: " + msg;
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = tranFailMsg;
                }
                throw new Exception(tranFailMsg);
            }
            finally
            {
                // Runs on every exit from the try block, including cancellation and empty-table
                // returns, so callers can see the entry was handled even without Success.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }
            }
            return totalRecordsProcessed;
        }

        /// <summary>
        /// Parses RemoteSystemOptions as JSON on every read. It returns false when the options
        /// string is empty or IsPassthroughMessaging is absent.
        /// </summary>
        public bool IsPassthrough
        {
            get
            {
                bool ret = false;

                if (!String.IsNullOrEmpty(CustomOperations.RemoteSystemOptions))
                {
                    // The result is dynamic, so a missing property reads as null rather than
                    // throwing.
                    dynamic opts = Newtonsoft.Json.JsonConvert.DeserializeObject<object>(CustomOperations.RemoteSystemOptions);
                    if (opts.IsPassthroughMessaging != null)
                    {
                        ret = opts.IsPassthroughMessaging;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Same batching and bookkeeping as Delete, but with no UpsertColumns check, the pipeline
        /// applied first, and each message paired with its source row.
        /// </summary>
        public long Merge(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
            IMessagingOperation op = null;
            int totalRecordsProcessed = 0;

            int execTimeoutSec = CustomOperations.ExecutionTimeoutSec;
            string cmd = CustomOperations.UpsertCommand;
            int batchSize = CustomOperations.BatchCountUpsert == 0 ? DEFAULT_BATCH_UPSERT_COUNT : CustomOperations.BatchCountUpsert;
            try
            {
                dt = dt == null ? StagingArea[tmpStoreKey] : dt;
                if (dt == null) return 0;

                // Started after the row lookup but before the pipeline, so the recorded time
                // includes the pipeline run.
                Stopwatch watch = new Stopwatch();
                watch.Start();
                // The pipeline's output table replaces dt, so only transformed rows are sent. The
                // first debug line reports the row count before the transformation.
                if (this.DataPipeline != null && this.DataPipeline.Count > 0)
                {
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-MessagingEndpoint", MessageLevel.Debug, "Retrieved " + dt.Rows.Count + " records before Data Pipeline execution");
                    dt = TxManager.ApplyTxPipeline(dt, DataPipeline, _pipelineConnections, token, OnOutput);
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-MessagingEndpoint", MessageLevel.Debug, "Completed Data Pipeline execution");
                }
                dynamic opts = MessagingOptionsManager.Get(CustomOperations.RemoteSystemOptions, MessagingOptionsMode.UpsertOption);
                IMessagingConnection conn = MessagingConnectionManager.Get(TargetConnectionString);
                op = MessagingOperationManager.Get(conn, opts, token, this.IsPassthrough);

                if (op.MAX_BATCH_COUNT < batchSize)
                {
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-MessagingEndpoint", MessageLevel.Debug, "Batch size too high for target - reducing batch size to: " + op.MAX_BATCH_COUNT);
                    batchSize = op.MAX_BATCH_COUNT;
                }
                op.OnOutput += (string jobKey, string area, MessageLevel level, string message) =>
                {
                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-MessagingEndpoint", level, message);
                };

                int intOffset = 0;
                do
                {
                    // Cancellation returns the partial count, leaving Success unset; the finally
                    // block still marks the entry Processed.
                    if (token.IsCancellationRequested) return totalRecordsProcessed;

                    List<object> messages = new List<object>();

                    for (int i = 0; i < batchSize; i++)
                    {
                        int itemsInserted = 0;
                        var csvData = BuildPayload(cmd, dt, intOffset, 1, out itemsInserted, OnOutput);
                        if (itemsInserted == 0) break;

                        intOffset += itemsInserted;
                        // PayloadContainer keeps the source row next to the built message, so the
                        // operation can use both when sending.
                        messages.Add(new PayloadContainer() { DataRow = dt.Rows[intOffset - 1], Message = op.BuildMessageObject(csvData.ToString(), dt.Rows[intOffset - 1]) ?? csvData.ToString() });
                    }

                    if (messages.Count > 0)
                    {
                        OnOutput?.Invoke(StagingArea.JobKey, "Writer-MessagingEndpoint", MessageLevel.Debug, "About to upsert records (items: " + messages.Count + ")");
                        op.Send(messages, execTimeoutSec);
                        totalRecordsProcessed += messages.Count;
                    }
                    else
                    {
                        break;
                    }

                } while (intOffset > 0);

                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = watch.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = totalRecordsProcessed;
                }
            }
            catch (Exception ex)
            {

                // Same message choice as in Delete, labelled as an upsert failure, and stored
                // before rethrowing.
                string msg = ExceptionHandling.GetRootExceptionMsg(ex);
                if (!string.IsNullOrEmpty(op?.LastResponseString)) msg = op.LastResponseString;
                string tranFailMsg = "Failed to Upsert data in target system: " + msg;
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = tranFailMsg;
                }
                throw new Exception(tranFailMsg);
            }
            finally
            {
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }
            }
            return totalRecordsProcessed;
        }
    }
}
