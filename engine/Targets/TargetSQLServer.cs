/*
 * Loads staged DataTables into a SQL Server table by bulk-copying each batch into a temporary
 * table and then running one MERGE against the target. The constructor works out the database from
 * the connection string or from a database-qualified table name, and repoints the connection
 * string when they differ. Merge runs the transformation pipeline, lines the temp table up with
 * the data types, creates or schema-adjusts the target under a lock on the instance, and then
 * merges only the columns the target has. Delete follows the same temp-table path with a MERGE
 * that only deletes. Both methods drop their temp table in finally and record the outcome in the
 * staging area's TMPDataStores entry.
 */
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets
{
    public class TargetSQLServer : BaseTargetSystem, ITargetSystem
    {
        #region Events
        public event ExecutionDebugOutputDelegate OnOutput;
        public event ZALBEFEN.DataSync.Http.OnTokenBearerChangeDelegate2 OnTokenBearerChange;
        #endregion

        /// <summary>
        /// Stays null when no pipeline definition is given, and Merge then skips the transformation
        /// step.
        /// </summary>
        public List<ZALBEFEN.DataSync.Transformation.ITransformation> DataPipeline = null;
        private List<Connections.ConnectionItem> _pipelineConnections = null;

        #region Constructors
        /// <summary>
        /// targetConnectionString must be a valid SqlConnectionStringBuilder string, or
        /// construction throws. The table existence check below is not wrapped in a try block, so
        /// an unreachable target also fails construction.
        /// </summary>
        public TargetSQLServer(IStagingArea stgArea, string targetConnectionString, string defaultDB, string targetTableName, DataTable sourceSchema, TargetCustomOperations operations, 
            string pipelineDefinition, List<Connections.ConnectionItem> pipelineConnections)
        {
            #region Parameter & default Category Rules assignments
            this.StagingArea = stgArea;
            this.TargetConnectionString = targetConnectionString;

            //Identify if the target schema.table is fully specified in the command (ignore parameter if so and change connection string)
            SqlConnectionStringBuilder conn = new SqlConnectionStringBuilder(targetConnectionString);
            // An Initial Catalog in the connection string takes priority over the defaultDB
            // argument.
            if (!string.IsNullOrEmpty(conn.InitialCatalog))
                this.DefaultDB = conn.InitialCatalog;
            else
                this.DefaultDB = defaultDB;

            // The name is split without brackets, with this.DefaultDB and dbo as the defaults for
            // missing parts. The first part is read as the database.
            string[] tableParts = DBUtility.GetNormalizedTableParts(targetTableName, includeBackets: false, defaultDB: this.DefaultDB, defaultSchema: "dbo", '[', ']');
            string actualDB = tableParts[0];
            // When the table names a database other than the connection's catalog, compared
            // ignoring case, the catalog is switched. For example, catalog Sales with table
            // Archive.dbo.Orders sets DefaultDB and Initial Catalog to Archive.
            if (actualDB.Length > 0 && conn.InitialCatalog.ToLower() != actualDB.ToLower())
            {
                conn.InitialCatalog = actualDB;
                this.DefaultDB = actualDB;
                this.TargetConnectionString = conn.ToString();
            }

            //We neeed to set target objects once we know final DB for this connection
            this.UpsertColumns = stgArea.UpsertColumns;
            this.CustomOperations = operations;
            this.ScriptOptions = operations == null ? null : operations.ScriptOptions;
            this.SourceSchema = sourceSchema;
            this._pipelineConnections = pipelineConnections;
            #endregion

            #region Backfill new variables in job info

            // Placeholders in the table name are resolved after the database is settled, and the
            // result is written back into ScriptOptions.TargetObject.
            this.TargetTableName = ResolveTargetObjectName(targetTableName, this.ScriptOptions, null, null, sanitizeObjectName: false, returnRawValueIfEmpty: false);
            if (this.ScriptOptions != null)
            {
                this.ScriptOptions.TargetObject = this.TargetTableName;
            }
            //Determine if destination table exists
            this.CreateTargetOnFirstRun = !SQLServerScriptBuilder.TableExists(this.TargetConnectionString,
                                                                            this.TargetTableName, this.DefaultDB);

            #endregion


            #region DATA Pipeline
            // A null or empty definition leaves DataPipeline null. Otherwise the transformations
            // are deserialized once and reused on each Merge.
            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                List<Transformation.ITransformation> pipeline = Transformation.TransformationManager.DeserializeAll(pipelineDefinition);
                this.DataPipeline = pipeline;
            }
            #endregion
        }
        #endregion

        #region Methods
        public override void InitializeProcessing(CancellationToken token, bool firstRun, bool resync)
        {
            // The init script runs only on the first run, with SqlConnection as the connection
            // type and an empty job status.
            if (firstRun && this.ScriptOptions != null && !string.IsNullOrEmpty(this.ScriptOptions.InitScript))
            {
                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"Running Initialization Script...");
                this.ExecuteCustomScript(this.ScriptOptions.InitScript, typeof(SqlConnection), "", token);
            }
            // This runs after the init script, so on a first resync run the script runs before the
            // table is truncated.
            if (firstRun & resync)
            {
                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, "Truncate operation starting");
                this.TruncateOrRecreate();
            }
        }

        public override void FinalizeProcessing(CancellationToken token, bool lastRun, string jobStatus)
        {
            // The final script runs only on the last run, and the job status is passed through to
            // it.
            if (lastRun && this.ScriptOptions != null && !string.IsNullOrEmpty(this.ScriptOptions.FinalScript))
            {
                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"Running Finalization Script...");
                this.ExecuteCustomScript(this.ScriptOptions.FinalScript, typeof(SqlConnection), jobStatus, token);
            }
        }

        /// <summary>
        /// The table is truncated only if it exists, so a target that has not been created yet is
        /// skipped without an error.
        /// </summary>
        public override void TruncateOrRecreate()
        {
            string toTable = DBUtility.NormalizeTableName(TargetTableName, DefaultDB);
            if (DBUtility.TableExists(TargetConnectionString, toTable))
            {
                string sqlCommandScript = $"TRUNCATE TABLE {toTable}"; //No need to use ScriptBuilder here, we'll just go the standard way
                DBUtility.ExecuteSQL(TargetConnectionString, sqlCommandScript, 0);
            }
        }

        public override void Drop()
        {
            BaseScriptBuilder ssb = new BaseScriptBuilder(null, null);

            string toTable = DBUtility.NormalizeTableName(TargetTableName, DefaultDB);

            // The DROP is issued only when the table exists.
            if (DBUtility.TableExists(TargetConnectionString, toTable))
            {
                string sqlCommandScript = $"DROP TABLE {toTable}"; //No need to use ScriptBuilder here, we'll just go the standard way
                DBUtility.ExecuteSQL(TargetConnectionString, sqlCommandScript, 0, false);
            }

        }

        /// <summary>
        /// Deletes target rows that match the staged rows on the upsert columns. The rows are
        /// bulk-copied into a uniquely named temp table, and a MERGE with only a WHEN MATCHED
        /// DELETE branch then runs against it. The return value is whatever DBUtility.ExecuteSQL
        /// reports for that statement.
        /// </summary>
        public long Delete(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
            #region Validate operation and skip if nothing needs to be done
            // Without upsert columns no match condition can be built, so nothing is deleted and 0
            // is returned.
            if (string.IsNullOrEmpty(UpsertColumns))
            {
                //User has not selected upsert columns, skip Merge operation altogether
                return 0;
            }
            #endregion
            // Placeholders: {0} is the target table, {1} is the temp table used as Source, and {2}
            // is the ON condition. HOLDLOCK keeps serializable locks on the target while the MERGE
            // runs.
            string tmpTableScript =
    @"
    MERGE   {0} WITH (HOLDLOCK) As Target
    USING   {1}  As Source   
    ON ( {2} ) 
    WHEN Matched THEN
        DELETE
    ;
    ";

            string tmpTable = "";
            long upsertedCount = 0; //no upsert is done here
            try
            {
                // The table falls back to the staging store under tmpStoreKey, and a null result
                // returns 0 through finally, which marks the entry Processed.
                dt = dt ?? this.StagingArea[tmpStoreKey];
                if (dt == null)
                {
                    return 0;
                }

                if (token.IsCancellationRequested)
                    return 0;

                Stopwatch currWatch = new Stopwatch();
                currWatch.Start();

                // A GUID with its hyphens removed gives each call its own temp table in the dbo
                // schema of DefaultDB. The name is set before the table is created, so finally
                // tries the drop even if creation fails.
                tmpTable = "[" + this.DefaultDB + "].dbo.TMP_DEL_" + System.Guid.NewGuid().ToString().Replace("-", "");
                OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"About to create DEL TMP Table: {tmpTable}");
                // The temp table is shaped from SourceSchema when one was given, and otherwise
                // from the staged rows.
                DBUtility.BuildSQLServerTableFromData(TargetConnectionString, this.DefaultDB, tmpTable, this.SourceSchema ?? dt.Clone(), DBUtility.TargetTableCreateMode.CreateIfNotExists);

                string cols = "";
                foreach (DataColumn col in dt.Columns)
                    cols += (cols.Length == 0 ? "" : ",") + col.ColumnName;

                OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"Loading data into DEL TMP Table...");
                // The temp table's real structure is read back and passed to CopyData together
                // with the comma-joined source column names.
                var _targetStructure = DBUtility.GetDataTableFromSQL(TargetConnectionString, "SELECT TOP 1 * FROM " + tmpTable);
                DBUtility.CopyData(TargetConnectionString, tmpTable, 1000, 0, dt, cols, _targetStructure);

                //Build and run merge script
                string targetTable = DBUtility.NormalizeTableName(this.TargetTableName, this.DefaultDB);
                // mergeTarget fills {0}, the MERGE target, so it holds the real table;
                // mergeSource is the temp table used as Source.
                string mergeTarget = targetTable;
                string mergeSource = tmpTable;
                string onFilter = "";
                
                // Each comma-separated entry has any brackets stripped and then added back. For
                // example, "Id,[Region]" gives Source.[Id] = Target.[Id] AND Source.[Region] =
                // Target.[Region]. Empty entries, such as one after a trailing comma, are skipped.
                foreach (string col in UpsertColumns?.Split(','))
                {
                    if (!string.IsNullOrEmpty(col))
                    {
                        string colPart = "[" + col.Replace("[", "").Replace("]", "") + "]";
                        onFilter += (onFilter.Length == 0 ? "" : " AND ") + "Source." + colPart + " = Target." + colPart;
                    }
                }
                string normalizedSQL = string.Format(tmpTableScript, mergeTarget, mergeSource, onFilter);


                upsertedCount = DBUtility.ExecuteSQL(TargetConnectionString, normalizedSQL);

                OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"DEL MERGE operation completed");

                // The result is stored under a lock on the store collection, in the same way as
                // Merge.
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = currWatch.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = upsertedCount;
                }

            }
            catch (Exception ex)
            {
                // The message names both the temp table and the target, and it is saved on the
                // store entry before a new exception carrying only that text is thrown.
                string errorMessage = string.Format("Failed to Merge TMP DELETE data in TMP table '{0}' with destination table '{1}': " + ex.Message, tmpTable, TargetTableName);
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = errorMessage;
                }

                throw new Exception(errorMessage);
            }
            finally
            {
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }

                // The temp table is dropped on success and on failure whenever its name was
                // assigned. Early returns before that point leave nothing to drop.
                if (!string.IsNullOrEmpty(tmpTable))
                {
                    //Delete the temp table
                    OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"Destryoing DEL TMP Table: {tmpTable}");

                    string destroyTMPScript = string.Format("DROP TABLE {0}", tmpTable);
                    DBUtility.ExecuteSQL(TargetConnectionString, destroyTMPScript, 0, true);
                }
            }

            return upsertedCount; 
        }
        /// <summary>
        /// Upserts the staged rows. It runs the pipeline, bulk-copies into a temp table, creates or
        /// adjusts the target table, and then runs one MERGE that updates matched rows and inserts
        /// the rest. Only columns that exist in the target take part in the MERGE.
        /// </summary>
        public long Merge(string tmpStoreKey, DataTable dt, CancellationToken token)
        {
            // Placeholders: {0} is the target, {1} is the temp source, {2} is the ON condition,
            // {3} is the SET list, {4} is the insert column list and {5} is the Source values.
            string tmpTableScript =
    @"
    MERGE   {0} WITH (HOLDLOCK) As Target
    USING   {1}  As Source   
    ON ( {2} ) 
    WHEN Matched THEN
        UPDATE
        SET 
            {3}
    WHEN NOT Matched THEN
        INSERT (
            {4}
            )
        VALUES  
        (
            {5}
        );
    ";

            string tmpTable = "";
            long upsertedCount = 0; //no upsert is done here
            try
            {

                dt = dt ?? this.StagingArea[tmpStoreKey];
                if (dt == null)
                {
                    return 0;
                }

                // Cancellation is checked only once, before any work starts. After this point the
                // method runs to the end.
                if (token.IsCancellationRequested)
                    return 0;

                Stopwatch currWatch = new Stopwatch();
                currWatch.Start();

                #region DATA Pipeline execution
                // The pipeline runs before the temp table is built, so the temp table and
                // everything after it use the transformed columns.
                if (this.DataPipeline != null && this.DataPipeline.Count > 0)
                {
                    this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, "Retrieved " + dt.Rows.Count.ToString() + " records before Data Pipeline execution");
                    dt = ZALBEFEN.DataSync.Transformation.TxManager.ApplyTxPipeline(dt, this.DataPipeline, this._pipelineConnections, token, this.OnOutput);
                    this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, "Completed Data Pipeline execution");
                }
                #endregion

                //1.- pre-qeueue build temp table
                tmpTable = "[" + this.DefaultDB + "].dbo.TMP_" + System.Guid.NewGuid().ToString().Replace("-", "");
                OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"About to create TMP Table: {tmpTable}");
                // CreateIfNotExists is used with a fresh GUID name, so this call normally creates
                // a new table.
                DBUtility.BuildSQLServerTableFromData(TargetConnectionString, this.DefaultDB, tmpTable, this.SourceSchema ?? dt.Clone(), DBUtility.TargetTableCreateMode.CreateIfNotExists);

                //2.- Bulk copy records
                OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"Loading data into TMP Table...");

                string cols = "";
                foreach (DataColumn col in dt.Columns)
                    cols += (cols.Length == 0 ? "" : ",") + col.ColumnName;

                // Before we start making changes to the target schema, ensure both target and TMP tables are in sync with source (explict source schema)
                if (SourceSchema != null &&
                    DBUtility.CalculateSchemaHash(SourceSchema) != DBUtility.CalculateSchemaHash(dt.Clone())
                    )
                {
                    //The source schema is different from the dataset extracted from source solution - Update schema or fail

                    int schemaChangesAttempted = DBUtility.UpdateTargetSchemaIfNecessary(TargetConnectionString, dt, tmpTable, true, true, 60);
                    // A return value of 0 means no schema change was made to the temp table. The
                    // load still goes ahead, and only a debug message is raised.
                    if (schemaChangesAttempted == 0)
                    {
                        //Schema changes were not applied but will attemp nontheless
                        OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug,
                            $"Schema variations detected within TMP tables but could not apply changes. Data load may fail. " +
                            $"'" + tmpTable + "'");
                    }

                    //Rebuild columns as existing TMP table (if applicable) might have been modified
                    DataTable tmpTableDef = DBUtility.GetDataTableFromSQL(TargetConnectionString, "SELECT top 1 * FROM " + tmpTable);

                    //Special case - Datatype mismatch - same column names but different types as target table (happens when PSA cannot really guess a column type)
                    if (DBUtility.CalculateSchemaHash(dt) != DBUtility.CalculateSchemaHash(tmpTableDef.Clone()))
                    {
                        //We need to align the destination TMP DataTable with the target one to ensure types are compatible when copying the data over
                        for (int i = dt.Columns.Count - 1; i >= 0; i--)
                        {
                            var currCol = dt.Columns[i];
                            var destCol = tmpTableDef.Columns.Find(currCol.ColumnName, ignoreCase: true);
                            if (destCol != null)
                            {
                                //We need to align source with target - but no add missing columns here (these will be added during schema alteration check)
                                //This way we keep the simplest column transformation and leave the most important as they should be with original datatype (create missing columns with their own data type as they don't exist anyways)
                                if (currCol.DataType.Name != destCol.DataType.Name)
                                {
                                    // The original type name is kept for the log, since the
                                    // conversion changes currCol.DataType.
                                    string sourceType = currCol.DataType.Name;
                                    //If column cannot be converted from source to target, then different handling (we're leaving the source as is if there are no confirmations but report to the logs)
                                    if (!Utilities.Data.DataTableExtensions.ConvertColumnToDataType(dt, destCol.DataType, currCol))
                                        OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug,
                                            $"Paging schema variations detected within TMP tables. Data Type Conversion failed in TMP Table '" + tmpTable + "' on column " + currCol.ColumnName + " (type: " + currCol.DataType.Name + " -> " + destCol.DataType.Name + ") ");
                                    else
                                        OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug,
                                            $"Downgraded source type to match TMP Table '" + tmpTable + "' on column " + currCol.ColumnName + " (type: " + sourceType + " -> " + destCol.DataType.Name + ") ");
                                }
                            }
                        }
                    }
                }

                // The temp table's structure is read after any alignment. It is used for the bulk
                // copy and also, on the first run, as the shape of the new target table.
                var _targetStructure = DBUtility.GetDataTableFromSQL(TargetConnectionString, "SELECT TOP 1 * FROM " + tmpTable);
                DBUtility.CopyData(TargetConnectionString, tmpTable, 1000, 0, dt, cols, _targetStructure);

                //That should do it, we're ready to build and run merge script
                string targetTable = DBUtility.NormalizeTableName(this.TargetTableName, this.DefaultDB);
                //Only create target table on first read - this assumes the entire set of records in the first batch is coming through
                lock (this)
                {
                    if (this.CreateTargetOnFirstRun && !this.TargetCreated)
                    {
                        OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, "Creating Target Table '" + TargetTableName + "'");
                        // The target is created from the temp table's structure rather than from
                        // SourceSchema, so it reflects any type alignment done above. No schema
                        // comparison runs on that call.
                        DBUtility.BuildSQLServerTableFromData(TargetConnectionString, this.DefaultDB, this.TargetTableName, _targetStructure.Clone(), DBUtility.TargetTableCreateMode.Recreate);
                        this.TargetCreated = true;
                    }
                    else
                    {
                        //We always need to check schema, as source schema might change overtime without the source schema object being updated.
                        string[] schemaScripts = DBUtility.PreviewTargetSchemaChanges(this.TargetConnectionString, dt, targetTable, true, true);
                        int schemaChangesAttempted = 0;
                        // Changes are applied only when at least one auto-adjust option is on.
                        // AutoAdjustTargetSchema turns on both kinds, while the other two options
                        // turn on new columns or existing columns separately.
                        if (ScriptOptions != null && (ScriptOptions.AutoAdjustTargetSchema || ScriptOptions.AutoAdjustNewColumns || ScriptOptions.AutoAdjustExistingColumns))
                        {
                            string[] schemaScriptsToApply = DBUtility.PreviewTargetSchemaChanges(this.TargetConnectionString, dt, targetTable,
                                (ScriptOptions.AutoAdjustTargetSchema || ScriptOptions.AutoAdjustNewColumns),
                                (ScriptOptions.AutoAdjustTargetSchema || ScriptOptions.AutoAdjustExistingColumns));
                            if (schemaScriptsToApply.Length > 0)
                            {
                                foreach (var item in schemaScriptsToApply)
                                {
                                    OnOutput?.Invoke(StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"Change Schema DDL: '{item}'");
                                }

                                schemaChangesAttempted = DBUtility.UpdateTargetSchemaIfNecessary(this.TargetConnectionString, dt, targetTable, true, true, 60);

                                this.OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug,
                                    $"Schema changes applied to table '" + TargetTableName + "'");
                            }
                        }
                        // A warning is raised whenever fewer changes were applied than were
                        // detected. For example, with 3 changes detected and every auto-adjust
                        // option off, 0 are applied and the warning is logged.
                        if (schemaScripts.Length > schemaChangesAttempted)
                        {
                            OnOutput?.Invoke(StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Warning, $"Some of the schema changes detected were not applied on table '" + TargetTableName + "' due to configuration settings of the job.");
                        }
                    }
                }

                //Get the list of columns from dt - these will be processed
                DataTable dtMerge = dt.Clone(); 
                DataTable dstTableDef = DBUtility.GetDataTableFromSQL(TargetConnectionString, "SELECT TOP 0 * FROM " + TargetTableName);

                dtMerge = Transformation.TxManager.RemoveColumnsNotIn(dtMerge, dstTableDef);
                if (dtMerge.Columns.Count < dt.Columns.Count)
                {
                    // A source with no columns in common with the target cannot be merged, so the
                    // method fails here. The temp table is still dropped in finally.
                    if (dtMerge.Columns.Count == 0)
                        throw new Exception("Error: target table has no columns that match the source data set. ");

                    Debug.WriteLine("! " + (dt.Columns.Count - dtMerge.Columns.Count).ToString() + " columns were not found in target table ");
                }

                string mergeTarget = targetTable;
                string mergeSource = tmpTable;
                string onFilter = "";
                // Both UpsertColumns and the Source alias are passed here. The insert column list
                // uses no alias, and the insert values use Source.
                string updateColumns = DBUtility.BuildUpdateSQLPartFromColumns(dtMerge.Columns, UpsertColumns?.Split(','), "Source");
                string insertColumns = DBUtility.BuildInsertSQLPartFromColumns(dtMerge.Columns, "");
                string insertValues = DBUtility.BuildInsertSQLPartFromColumns(dtMerge.Columns, "Source");

                // With no upsert columns the ON condition becomes 1=0, so no row ever matches and
                // every staged row is inserted.
                if (string.IsNullOrEmpty(UpsertColumns))
                {
                    //Effectively avoid merging by setting the match to always be false (also that Inserts always be executed)
                    onFilter = "1=0";
                }
                else
                {
                    //Build normal ON filter for columns defined in UpsertColumn value
                    foreach (string col in UpsertColumns?.Split(','))
                    {
                        if (!string.IsNullOrEmpty(col))
                        {
                            string colPart = "[" + col.Replace("[", "").Replace("]", "") + "]";
                            onFilter += (onFilter.Length == 0 ? "" : " AND ") + "Source." + colPart + " = Target." + colPart;
                        }
                    }
                }
                string normalizedSQL = string.Format(tmpTableScript, mergeTarget, mergeSource, onFilter, updateColumns, insertColumns, insertValues);


                // The upserted count is whatever DBUtility.ExecuteSQL returns for the MERGE.
                upsertedCount = DBUtility.ExecuteSQL(TargetConnectionString, normalizedSQL);

                OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"MERGE operation completed");

                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ElapsedProcessedTime = currWatch.Elapsed;
                    StagingArea.TMPDataStores[tmpStoreKey].Success = true;
                    StagingArea.TMPDataStores[tmpStoreKey].RecordsProcessed = upsertedCount;
                }

            }
            catch (Exception ex)
            {
                // The message names both tables and is saved on the store entry before a new
                // exception carrying only that text is thrown.
                string errorMessage = string.Format("Failed to Merge TMP data in TMP table '{0}' with destination table '{1}': " + ex.Message, tmpTable, TargetTableName);
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].ErrorMessage = errorMessage;
                }

                throw new Exception(errorMessage);
            }
            //Report to stagingArea
            finally
            {
                lock (StagingArea.TMPDataStores)
                {
                    StagingArea.TMPDataStores[tmpStoreKey].Processed = true;
                }

                // The temp table is dropped whenever its name was assigned, which includes
                // failures during creation, schema alignment, copy or MERGE.
                if (!string.IsNullOrEmpty(tmpTable))
                {
                    //Delete the temp table
                    OnOutput?.Invoke(this.StagingArea.JobKey, "Writer-SQLOptimized", MessageLevel.Debug, $"Destryoing TMP Table: {tmpTable}");

                    string destroyTMPScript = string.Format("DROP TABLE {0}", tmpTable);
                    DBUtility.ExecuteSQL(TargetConnectionString, destroyTMPScript, 0, true);
                }
            }

            return upsertedCount;
        }
        #endregion
    }
}
