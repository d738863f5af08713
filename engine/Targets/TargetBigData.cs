/*
 * Writes staged DataTable rows to a big-data target in batches and records the outcome in the
 * shared staging store. The constructor takes the staging area, connection and optional
 * transformation pipeline. Merge pulls the table from staging, runs the pipeline, then repeatedly
 * asks the operation object for the next payload, sends it and feeds the connection's throttling
 * counters. Run state is written under a lock. TargetCustomOperations.Build turns a target-system
 * name plus scripts and options into the settings object Merge reads.
 */
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync.Throttling;
using ZALBEFEN.DataSync.Transformation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets
{


	public class TargetBigData : BaseTargetSystem, ITargetSystem
	{
		int DEFAULT_BATCH_DELETE_COUNT = 1000;
		/// <summary>
		/// Used when the configured upsert count is 0, and later capped by the operation's
		/// MAX_BATCH_COUNT.
		/// </summary>
		int DEFAULT_BATCH_UPSERT_COUNT = 1000;
		public event ExecutionDebugOutputDelegate OnOutput;
		public event OnTokenBearerChangeDelegate2 OnTokenBearerChange;
		internal IBigDataConnection _connection = null;
		public List<ITransformation> DataPipeline = null;
		/// <summary>
		/// Passed to both the pipeline run and the payload builder so transformations and payload
		/// building can reach other connections.
		/// </summary>
		List<ZALBEFEN.DataSync.Connections.ConnectionItem> _pipelineConnections = null;


		public TargetBigData()
		{
		}

		public TargetBigData(
			IStagingArea stgArea
			, string targetConnectionString
			, string defaultDB
			, string targetTableName
			, DataTable sourceSchema
			, TargetCustomOperations operations
			, string pipelineDefinition
			, List<ZALBEFEN.DataSync.Connections.ConnectionItem> pipelineConnections)
			{
			StagingArea = stgArea;
			TargetConnectionString = targetConnectionString;
			DefaultDB = defaultDB;
			// stgArea must be non-null here, since its UpsertColumns is read directly.
			UpsertColumns = stgArea.UpsertColumns;
			CreateTargetOnFirstRun = false;
			CustomOperations = operations;
			ScriptOptions = operations == null ? null : operations.ScriptOptions;
			SourceSchema = sourceSchema;
			_pipelineConnections = pipelineConnections;
			_connection = BigDataConnectionManager.Get(TargetConnectionString);


			// The pipeline is only deserialized for a non-empty definition; otherwise DataPipeline
			// stays null and Merge skips the transformation step.
			if (string.IsNullOrEmpty(pipelineDefinition) == false)
				{
				var p = TransformationManager.DeserializeAll(pipelineDefinition);
				DataPipeline = p;
				}
		}



        #region Delete
        public long Delete(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
			return 0;
        }
		#endregion



		/// <summary>
		/// Returns the number of records handed to the payload builder across all batches, or 0 on
		/// cancellation or when there is no data; failures are rethrown with a wrapped message.
		/// </summary>
		public long Merge(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
			IBigDataOperation bigDataOps = null;
			int recsExported = 0;
			int execTimeout = CustomOperations.ExecutionTimeoutSec;
			string cmd = CustomOperations.UpsertCommand;
			// Example: BatchCountUpsert 0 gives 1000; 5000 against a MAX_BATCH_COUNT of 500 is
			// lowered to 500 below.
			int batchSize = CustomOperations.BatchCountUpsert == 0 ? DEFAULT_BATCH_UPSERT_COUNT : CustomOperations.BatchCountUpsert;


			try
            {
				// An explicit table wins over the staged one; if both are null the method returns
				// 0, but the finally block still marks the store entry as processed.
				dt = dt ?? StagingArea[tmpStoreKey];

				if (dt == null)
					return 0;

				Stopwatch sw = new Stopwatch();
                sw.Start();

				if (DataPipeline != null && DataPipeline.Count > 0)
				{
					OnOutput?.Invoke(StagingArea.JobKey, "Writer-BigDataEndpoint", MessageLevel.Debug, "Retrieved " + dt.Rows.Count.ToString() + " records before Data Pipeline execution");
					// The pipeline may add, drop or reshape rows, so every count after this refers
					// to the transformed table.
					dt = TxManager.ApplyTxPipeline(dt, DataPipeline, _pipelineConnections, token, OnOutput);
					OnOutput?.Invoke(StagingArea.JobKey, "Writer-BigDataEndpoint", MessageLevel.Debug, "Completed Data Pipeline execution");
				}

				var sb = new StringBuilder();
				IBigDataTargetOptions s = BigDataOptionsManager.Get(CustomOperations.RemoteSystemOptions, BigDataOptionsMode.UpsertOption);
				bool first = true;
				int call = 0;
				bigDataOps = BigDataOperationManager.Get(_connection, s, token);
				if (batchSize > bigDataOps.MAX_BATCH_COUNT)
                {
					batchSize = bigDataOps.MAX_BATCH_COUNT;
                }

				// The unresolved names are kept so each batch resolves from the original templates
				// rather than from a name already resolved.
				string databaseSave = bigDataOps.DatabaseNameToUse;
				string tableSave = bigDataOps.TableNameToUse;
				if (ScriptOptions != null)
				{
					bigDataOps.DatabaseNameToUse = ResolveTargetObjectName(databaseSave, false, false);
					bigDataOps.TableNameToUse = ResolveTargetObjectName(tableSave, false, false);
				}
				// The database is created once, before any batch is sent.
				if (s.CreateDatabaseIfNeeded == true)
				{
					bigDataOps.CreateDatabaseIfNotExists(bigDataOps.DatabaseNameToUse);
				}
                RateResults results = null;

				// Each pass builds a payload starting at offset recsExported with at most
				// batchSize rows and stops when none are left. Example: 2500 rows at 1000 gives
				// 1000, 1000, 500, then 0, so four builds and three sends.
				do
				{
					// Cancellation returns 0 even after earlier batches were sent, and Success is
					// never set.
					if (token.IsCancellationRequested)
						return 0;

					call = 0;

					if (ScriptOptions != null)
					{
						bigDataOps.DatabaseNameToUse = ResolveTargetObjectName(databaseSave, false, false);
						bigDataOps.TableNameToUse = ResolveTargetObjectName(tableSave, false, false);
					}


                    bool hasCustomDocumentTemplate = s.UsesCustomDocumentTemplate;
					// Column filtering applies only without a custom document template;
					// SelectedColumns is a comma-separated list.
					if (!hasCustomDocumentTemplate && s.SelectedColumns != null && s.SelectedColumns.Length > 0)
                    {
						dt = TxManager.RemoveColumnsNotIn(dt, s.SelectedColumns.Split(','));
                    }

					call = bigDataOps.BuildPayloadToSend(dt, s, recsExported, batchSize, _pipelineConnections, OnOutput, token, false, out dynamic payload);

					if (call > 0)
					{
						OnOutput?.Invoke(StagingArea.JobKey, "Writer-BigDataEndpoint", MessageLevel.Debug, "About to upsert records (items: " + call.ToString() + ")");

						// first is true only for the opening send of this Merge call.
						results = bigDataOps.Send(payload, execTimeout, first);

						// Every send is counted against the call and KB throttling limits.
						if (results != null)
                        {
							// A null result skips the throttling updates, so that send is not
							// counted against either limit.
							if (_connection.ThrottlingEngineCallsLimit != null)
								_connection.ThrottlingEngineCallsLimit.Increment(results.TotalCallsMade, token);

							if (_connection.ThrottlingEngineKBLimit != null)
								_connection.ThrottlingEngineKBLimit.Increment(results.TotalsKBSent, token);

							if (_connection.ThrottlingEngineCallsLimit != null && _connection.ThrottlingEngineCallsLimit.LastThrottled)
								OnOutput?.Invoke(StagingArea.JobKey, "Writer-BigDataEndpoint", MessageLevel.Debug, string.Format("Call was throttled (calls limit) {0} seconds", _connection.ThrottlingEngineCallsLimit.LastThrottleDuration.TotalSeconds));

							if (_connection.ThrottlingEngineKBLimit != null && _connection.ThrottlingEngineKBLimit.LastThrottled)
								OnOutput?.Invoke(StagingArea.JobKey, "Writer-BigDataEndpoint", MessageLevel.Debug, string.Format("Call was throttled (kb limit) {0} seconds", _connection.ThrottlingEngineKBLimit.LastThrottleDuration.TotalSeconds));
						}

						first = false;
						// The offset advances by the rows actually included, which can be fewer
						// than batchSize on the last batch.
						recsExported += call;
					}
				}
				while (call > 0);


				// The store is shared with other workers, so every write to it is made under its
				// lock.
				lock (StagingArea.TMPDataStores)
				{
					StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = sw.Elapsed;
					StagingArea.TMPDataStores[tmpStoreKey].Success = true;
					StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = recsExported;
                }
            }
            catch (Exception ex)
            {
                string errMsg = ExceptionHandling.GetRootExceptionMsg(ex);
				
				// A non-empty response body from the endpoint replaces the root exception message,
				// since it usually says more about the failure.
				if (string.IsNullOrEmpty(bigDataOps?.LastResponseString) == false)
					errMsg = bigDataOps.LastResponseString;

				string encapsMsg = "Failed to Upsert data in target system: " + errMsg;

				lock (StagingArea.TMPDataStores)
				{
					// The same message is stored on the entry and thrown, so callers and store
					// readers see identical text.
					StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = encapsMsg;
				}
				throw new Exception(encapsMsg);
            }
			finally
			{
				lock (StagingArea.TMPDataStores)
				{
					// Runs on success, failure, cancellation and early return alike, so an entry
					// can be Processed without Success.
					StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
				}
			}

			
            return recsExported;
        }


		/// <summary>
		/// Turns a JSON array printed one object per line into newline-delimited objects. Example:
		/// "[{a},NL{b}]" becomes "{a}NL{b}". It depends on the line breaks matching
		/// Environment.NewLine, and a null json throws.
		/// </summary>
		public static string FixOutputForGCBigTable(string json)
        {
			var r = json;
			if (r.StartsWith("[") && r.EndsWith("]"))
				r = r.Substring(1, r.Length - 2);
			r = r.Replace("}," + Environment.NewLine, "}" + Environment.NewLine);
			return r;
		}
	}


	/// <summary>
	/// Per-target settings built by Build and read by the target writers, such as batch size,
	/// timeout, scripts and remote options.
	/// </summary>
	public class TargetCustomOperations
    {
		public TargetCustomOperations()
		{
        }

		public TargetSystem TargetSystemType { get; set; }

		public dynamic RemoteSystemOptions { get; set; }

		public int BatchCountUpsert { get; set; }

		public int BatchCountDelete { get; set; }

		public string UpsertCommand { get; set; }

		public string DeleteCommand { get; set; }

		public int ExecutionTimeoutSec { get; set; }

		public ScriptExecOptions ScriptOptions { get; set; }


		public bool NeedsBearerTokenChangeEvent { get; set; }



		public static TargetCustomOperations Build(string targetSystem
			, ScriptExecOptions scriptExecOptions
			, dynamic optionsData
			, string upsertScript
			, string deleteScript
			, int executionTimeoutSec
			, int batchCount)
        {
			var r = new TargetCustomOperations();
			// Options are kept as their string form and parsed later by BigDataOptionsManager.
			r.RemoteSystemOptions = optionsData != null ? optionsData.ToString() : null;
			r.UpsertCommand = upsertScript;
			r.DeleteCommand = deleteScript;
			r.ExecutionTimeoutSec = executionTimeoutSec;
			r.BatchCountUpsert = batchCount;
			// Upsert and delete share one batch count.
			r.BatchCountDelete = batchCount;
			r.ScriptOptions = scriptExecOptions;
            // Matching ignores case; a null or unrecognised name falls to the default branch and
            // throws.
            switch (targetSystem?.ToLower())
            {
                case "sqlserver":
					r.TargetSystemType = TargetSystem.SQLServerOptimized;
					r.ScriptOptions = scriptExecOptions;
					break;

				case "sqlservercustom":
					r.TargetSystemType = TargetSystem.SQLServerCustom;
					// The custom SQL Server, ODBC and OLE DB targets drop remote options and use
					// the scripts instead.
					r.RemoteSystemOptions = null;
					break;

				case "odbc":
					r.TargetSystemType = TargetSystem.ODBCCustom;
					r.RemoteSystemOptions = null;
					break;
					
				case "http":
					r.TargetSystemType = TargetSystem.HttpEndpoint;
					// Only the HTTP target asks for bearer-token change notifications.
					r.NeedsBearerTokenChangeEvent = true;
					break;

				case "messaging":
					r.TargetSystemType = TargetSystem.Messaging;
					break;

				case "drive":
					r.TargetSystemType = TargetSystem.Drive;
					break;


				case "bigdata":
					r.TargetSystemType = TargetSystem.BigData;
					break;

				case "oledb":
					r.TargetSystemType = TargetSystem.OleDBCustom;
					r.RemoteSystemOptions = null;
					break;

				default:
					throw new Exception("Target Operation Manager: unknown system '" + targetSystem?.ToString() + "'");
            }



			return r;
		}
    }

}
