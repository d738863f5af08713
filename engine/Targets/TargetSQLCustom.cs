/*
 * Writes staged DataTables into a SQL Server or ODBC target by running the configured delete and
 * upsert command templates in batches. The constructor resolves the target table name, records
 * whether the table is missing, and deserializes an optional transformation pipeline.
 * InitializeProcessing and FinalizeProcessing run the configured init and final scripts on the
 * first and last run, and a first run with resync also truncates the table. Delete and Merge read
 * their rows from the staging area when none are passed in and repeatedly ask base.GetScript for
 * the next batch script. After each call they write the timing, row count, success or error into
 * that key's StagingArea.TMPDataStores entry under a lock on the store collection.
 */
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets
{
    public class TargetSQLCustom : BaseTargetSystem, ITargetSystem
    {
        #region Events
        public event ExecutionDebugOutputDelegate OnOutput;
        public event ZALBEFEN.DataSync.Http.OnTokenBearerChangeDelegate2 OnTokenBearerChange;
        #endregion

        /// <summary>
        /// Fallback batch sizes, used only when the matching BatchCountDelete or BatchCountUpsert
        /// setting is 0.
        /// </summary>
        private int DEFAULT_BATCH_DELETE_COUNT = 1_000;
        private int DEFAULT_BATCH_UPSERT_COUNT = 1_000;

        /// <summary>
        /// Stays null when no pipeline definition is given, and Merge then passes the rows through
        /// unchanged.
        /// </summary>
        public List<ZALBEFEN.DataSync.Transformation.ITransformation> DataPipeline = null;
        private List<Connections.ConnectionItem> _pipelineConnections = null;

        public TargetSQLCustom()
        {

        }

        /// <summary>
        /// stgArea must not be null because its UpsertColumns is read here. operations may be null
        /// as far as ScriptOptions is concerned, but Delete, Merge and GetSqlType dereference
        /// CustomOperations.
        /// </summary>
        public TargetSQLCustom(IStagingArea stgArea, 
            string targetConnectionString, string defaultDB, string targetTableName, DataTable sourceSchema, TargetCustomOperations operations, 
            String pipelineDefinition, List<Connections.ConnectionItem> pipelineConnections)
        {
            #region Parameter assignments
            this.StagingArea = stgArea;
            this.TargetConnectionString = targetConnectionString;
            this.DefaultDB = defaultDB;
            this.UpsertColumns = stgArea.UpsertColumns;
            this.CustomOperations = operations;
            this.ScriptOptions = operations == null ? null : operations.ScriptOptions;
            this.SourceSchema = sourceSchema;
            this._pipelineConnections = pipelineConnections;
            #endregion

            #region Backfill new variables in job info

            // The resolved name is written back into ScriptOptions.TargetObject, so the target
            // table name and the script options agree from this point on.
            this.TargetTableName = ResolveTargetObjectName(targetTableName, this.ScriptOptions, null, null, sanitizeObjectName: false, returnRawValueIfEmpty: false);
            if (this.ScriptOptions != null)
            {
                this.ScriptOptions.TargetObject= this.TargetTableName;
            }
            // Any error from the existence check is swallowed, so construction still succeeds when
            // the target cannot be reached, and CreateTargetOnFirstRun keeps the value it already
            // held.
            try
            {
                //Determine if destination table exists
                this.CreateTargetOnFirstRun = !SQLServerScriptBuilder.TableExists(this.TargetConnectionString,
                this.TargetTableName, this.DefaultDB);
            }
            catch
            {
            }
            #endregion


            #region DATA Pipeline
            // A null or empty definition leaves DataPipeline null. Otherwise every transformation
            // is deserialized once here and reused by each Merge call.
            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                List<Transformation.ITransformation> pipeline = Transformation.TransformationManager.DeserializeAll(pipelineDefinition);
                this.DataPipeline = pipeline;
            }
            #endregion
        }

        /// <summary>
        /// Chooses the ADO.NET connection type from the configured target kind, and both SQL Server
        /// kinds map to SqlConnection. Any other kind throws, which stops the init and final
        /// scripts and every batch that calls this method.
        /// </summary>
        public Type GetSqlType()
        {
            Type currConnectionType = null;

            switch (this.CustomOperations.TargetSystemType)
            {
                case Targets.TargetSystem.SQLServerOptimized:
                    currConnectionType = typeof(SqlConnection);
                    break;
                case Targets.TargetSystem.SQLServerCustom:
                    currConnectionType = typeof(SqlConnection);
                    break;
                case Targets.TargetSystem.ODBCCustom:
                    currConnectionType = typeof(OdbcConnection);
                    break;
                default:
                    throw new Exception("Invalid target type selected for the TargetSQLCustom strategy: " + Enum.GetName(typeof(TargetSystem), this.CustomOperations.TargetSystemType));
            }

            return currConnectionType;
        }

        public override void InitializeProcessing(CancellationToken token, bool firstRun, bool resync)
        {
            // The init script runs only on the first run and only when ScriptOptions holds a
            // non-empty InitScript. An empty jobStatus is passed because no job outcome exists
            // yet.
            if (firstRun && this.ScriptOptions != null && !string.IsNullOrEmpty(this.ScriptOptions.InitScript))
            {
                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLCustom", MessageLevel.Debug, $"Running Initialization Script...");
                this.ExecuteCustomScript(this.ScriptOptions.InitScript, this.GetSqlType(), "", token);
            }
            // This check runs after the init script, so on a first resync run the script runs
            // before the table is emptied.
            if (firstRun & resync)
            {
                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLCustom", MessageLevel.Debug, "Truncate operation starting");
                this.TruncateOrRecreate();
            }
        }

        public override void FinalizeProcessing(CancellationToken token, bool lastRun, string jobStatus)
        {
            // The final script runs only on the last run, and the job status is passed to it as
            // given.
            if (lastRun && this.ScriptOptions != null && !string.IsNullOrEmpty(this.ScriptOptions.FinalScript))
            {
                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLCustom", MessageLevel.Debug, $"Running Finalization Script...");
                this.ExecuteCustomScript(this.ScriptOptions.FinalScript, this.GetSqlType(), jobStatus, token);
            }
        }
        /// <summary>
        /// The table is not checked for existence first, so the TRUNCATE is sent as it is on the
        /// target connection.
        /// </summary>
        public override void TruncateOrRecreate()
        {
            string toTable = DBUtility.NormalizeTableName(TargetTableName, DefaultDB);

            string sqlCommandScript = $"TRUNCATE TABLE {toTable}"; //No need to use ScriptBuilder here, we'll just go the standard way
            DBUtility.ExecuteSQL(TargetConnectionString, sqlCommandScript, 0);
        }

        public override void Drop()
        {
            string toTable = DBUtility.NormalizeTableName(TargetTableName, DefaultDB);

            string sqlCommandScript = $"DROP TABLE {toTable}"; //No need to use ScriptBuilder here, we'll just go the standard way
            DBUtility.ExecuteSQL(TargetConnectionString, sqlCommandScript, 0, false);
        }

        /// <summary>
        /// Returns how many items were handed to the delete command, adding up the item counts
        /// GetScript reports for each batch. Rows come from dt, or from the staging area under
        /// tmpStoreKey when dt is null, and a null result returns 0.
        /// </summary>
        public long Delete(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
            #region Validate operation and skip if nothing needs to be done
            // A null or blank DeleteCommand skips the delete.
            if (this.UpsertColumns == null || string.IsNullOrWhiteSpace(this.CustomOperations.DeleteCommand))
            {
                //User has not selected upsert columns, skip Merge operation altogether
                return 0;
            }
            #endregion
            int upsertedCount = 0;
            int cmdTimeout = this.CustomOperations.ExecutionTimeoutSec;
            string deleteCommand = this.CustomOperations.DeleteCommand;
            // A configured value of 0 means the default. For example, BatchCountDelete = 0 gives
            // batches of 1,000, while 250 gives batches of 250.
            int batchSize = this.CustomOperations.BatchCountDelete == 0 ? DEFAULT_BATCH_DELETE_COUNT : this.CustomOperations.BatchCountDelete;

            try
            {
                //Normalize parameters and objects
                SourceSystemType sourceSystem = SqlBuilderManager.GuessSystemFromConnection(this.TargetConnectionString);
                Type currConnectionType = this.GetSqlType();

                Stopwatch currWatch = new Stopwatch();
                currWatch.Start();

                // Data comes from the staging store only when the caller passed no table.
                // Returning 0 still goes through the finally block, so the entry is marked
                // Processed.
                dt = dt ?? this.StagingArea[tmpStoreKey];
                if (dt == null)
                {
                    return 0;
                }


                StringBuilder sqlCommandScript = new StringBuilder();
                int currentItemCount;
                // upsertedCount serves as both the running total and the offset given to
                // GetScript. If GetScript reports 1000, 1000, 500 and then 0 items, three scripts
                // run and the method returns 2500.
                do
                {
                    // A cancellation returns 0 even after earlier batches were executed, and
                    // Success and RecordsProcessed are not written for that entry.
                    if (token.IsCancellationRequested)
                        return 0;

                    //Build the next command to be run (in batch sizes)
                    sqlCommandScript = base.GetScript(sourceSystem, deleteCommand, dt, upsertedCount, batchSize, out currentItemCount, this.OnOutput);

                    // Target object placeholders are resolved on every batch script before it
                    // runs.
                    if (this.ScriptOptions != null)
                        sqlCommandScript = this.ResolveTargetObjectName(sqlCommandScript, this.ScriptOptions, false, false);

                    // A batch of zero items runs no SQL and ends the loop.
                    if (currentItemCount > 0)
                    {
                        OnOutput?.Invoke(this.StagingArea.JobKey, $"Writer-CustomSQL", MessageLevel.Debug, "About to delete records (items: " + currentItemCount.ToString() + ")");

                        //Run this script
                        DBUtility.ExecuteSQL(this.GetSqlType(), this.TargetConnectionString, sqlCommandScript.ToString(), cmdTimeout, false, token);

                        upsertedCount += currentItemCount;
                    }
                }
                while (currentItemCount > 0);

                // The store collection is the lock object, which keeps this update from running at
                // the same time as other writers that lock the same collection.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = currWatch.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = upsertedCount;
                }

            }
            catch (Exception ex)
            {
                // The message is saved on the store entry before it is rethrown, so the staging
                // area keeps the failure text. The new exception carries only that text.
                string errorMessage = string.Format("Failed to DELETE data in table '{0}': " + ex.Message, TargetTableName);
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = errorMessage;
                }

                throw new Exception(errorMessage);
            }
            finally
            {
                // Processed is set on every path, including success, early return, cancellation
                // and failure.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }
            }
            return upsertedCount;
        }

        /// <summary>
        /// Upserts rows through the configured UpsertCommand in batches, in the same way as Delete.
        /// The transformation pipeline runs first, and the target table is created once if it was
        /// missing. Unlike Delete, nothing is skipped when UpsertColumns is null.
        /// </summary>
        public long Merge(string tmpStoreKey, DataTable dt, CancellationToken token)
        {

            int upsertedCount = 0;
            int cmdTimeout = this.CustomOperations.ExecutionTimeoutSec;
            string upsertCommand = this.CustomOperations.UpsertCommand;
            // A configured value of 0 falls back to DEFAULT_BATCH_UPSERT_COUNT (1,000).
            int batchSize = this.CustomOperations.BatchCountUpsert == 0 ? DEFAULT_BATCH_UPSERT_COUNT : this.CustomOperations.BatchCountUpsert;

            try
            {
                //Normalize parameters and objects
                SourceSystemType sourceSystem = SqlBuilderManager.GuessSystemFromConnection(this.TargetConnectionString);
                dt = dt ?? this.StagingArea[tmpStoreKey];
                if (dt == null)
                {
                    return 0;
                }

                Stopwatch currWatch = new Stopwatch();
                currWatch.Start();

                #region DATA Pipeline execution
                // The pipeline runs before the table is created and before any script is built, so
                // the created table and the batches both use the transformed columns.
                if (this.DataPipeline != null && this.DataPipeline.Count > 0)
                {
                    this.OnOutput?.Invoke(this.StagingArea.JobKey, $"Writer-CustomSQL", MessageLevel.Debug, "Retrieved " + dt.Rows.Count.ToString() + " records before Data Pipeline execution");
                    dt = ZALBEFEN.DataSync.Transformation.TxManager.ApplyTxPipeline(dt, this.DataPipeline, this._pipelineConnections, token, this.OnOutput);
                    this.OnOutput?.Invoke(this.StagingArea.JobKey, $"Writer-CustomSQL", MessageLevel.Debug, "Completed Data Pipeline execution");
                }
                #endregion

                #region Only create target table on first read
                // Locking the instance means only one concurrent Merge call creates the table.
                // TargetCreated then stops later calls from recreating it.
                lock (this)
                {
                    if (this.CreateTargetOnFirstRun && !this.TargetCreated)
                    {
                        this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLCustom", MessageLevel.Debug, "Creating Target Table '" + TargetTableName + "'");
                        // The table is built from SourceSchema when one was given, and otherwise
                        // from the shape of the transformed rows. Recreate mode is used because
                        // the constructor found that the table did not exist.
                        DBUtility.BuildSQLServerTableFromData(this.TargetConnectionString, this.DefaultDB, this.TargetTableName, this.SourceSchema ?? dt.Clone(), DBUtility.TargetTableCreateMode.Recreate);
                        this.TargetCreated = true;
                    }
                }

                #endregion

                #region Sync records
                
                //Build the next command to be run (in batch sizes)
                StringBuilder sqlCommandScript = new StringBuilder();
                int currentItemCount;
                do
                {
                    // Cancellation returns 0 without setting Success, even when some batches
                    // already ran.
                    if (token.IsCancellationRequested)
                        return 0;

                    // upsertedCount is passed as the offset, so each pass asks for the rows after
                    // those already sent.
                    sqlCommandScript = base.GetScript(sourceSystem, upsertCommand, dt, upsertedCount, batchSize, out currentItemCount, this.OnOutput);
                    //Keep this here, targetTable needs to be resolved
                    if (this.ScriptOptions != null)
                    {
                        sqlCommandScript = this.ResolveTargetObjectName(sqlCommandScript, this.ScriptOptions, false, false);
                    }
                    if (currentItemCount > 0)
                    {
                        OnOutput?.Invoke(StagingArea.JobKey, "Writer-CustomSQL", MessageLevel.Debug, "About to upsert records (items: " + currentItemCount.ToString() + ")");

                        //Run this script
                        DBUtility.ExecuteSQL(GetSqlType(), this.TargetConnectionString, sqlCommandScript.ToString(), cmdTimeout, false, token);

                        upsertedCount += currentItemCount;
                    }
                }
                while (currentItemCount > 0);


                #endregion

                // The outcome is recorded only after the loop ends because GetScript reported zero
                // items.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = currWatch.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = upsertedCount;
                }

            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Failed to Upsert data in destination table '{0}': " + ex.Message, TargetTableName);
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = errorMessage;
                }

                throw new Exception(errorMessage);
            }
            finally
            {
                // The entry is marked Processed whether the method succeeded, returned early or
                // threw.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }
            }
            return upsertedCount;
        }
    }
}
