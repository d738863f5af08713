/*
 * Finds records deleted at the source by comparing key hashes with a main staging table named
 * after the job key. Add copies the rows, keeps only the key columns plus a key hash, and
 * bulk-loads them into a DEL table unique to this instance. Process then matches that table
 * against the staging table by hash: it either deletes the matching staging rows, or replaces the
 * DEL table's contents with the staging rows whose hash was never added and deletes those from
 * staging. AsDataTable reads the DEL table only after Process, and Cleanup drops it. All SQL goes
 * through the IStageBuilder, by default a StageBuilder on the same connection string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;
using System.Dynamic;
using System.Threading;

namespace ZALBEFEN.DataSync.Stage
{
    public class StageDeletedRecords
    {
        internal string StageConnectionString { get; set; }
        internal string DefaultDB { get; private set; }
        internal string JobKey { get; set; }
        public string UpsertColumns { get; private set; }
        public SyncStrategy Strategy { get; set; }

        public Dictionary<string, StgOperationStatus> TMPDataStores { get; private set; }
        public long DeletedRecordCount { get; private set; }

        private string  STGTableName { get; set; }
        internal string STGSchemaName { get; private set; }

        /// <summary>
        /// Named jobKey-DEL-guid, so several instances for one job never share a DEL table.
        /// </summary>
        public string STGDELTableName { get; private set; }            // Reference to a Deleted Records STG Table

        /// <summary>
        /// Three-part name using the connection's Initial Catalog. Passing it to
        /// BuildCompressedStagingDDL is what adds a USE statement to the DDL.
        /// </summary>
        public string FULLSTGDELTableName => "[" + DefaultDB + "].[" + STGSchemaName + "].[" + STGDELTableName + "]";

        public string STGDELGuid { get; private set; } // Unique reference to a given instance of this object

        public string ENZO_IDCOLS_HASH_FIELD { get; private set; }

        /// <summary>
        /// Key names without brackets, used in Add to match DataTable columns without regard to
        /// case.
        /// </summary>
        private string[] SafeUpsertColumnsNoBracket { get; set; }

        public string SafeUpsertColumns { get; private set; }
        public string SafeUpsertColumnsSELECT { get; private set; }
        internal IStageBuilder StageBuilder { get; private set; }


        public bool Processed { get; private set; }
        /// <summary>
        /// Rejects an empty key list and the CDC strategy. It then derives the DEL table name and
        /// the three key-column lists used by the SQL below. The main staging table is always the
        /// job key in the staging schema.
        /// </summary>
        public StageDeletedRecords
            (string jobKey
            , string sqlStageConnection
            , string upsertColumns
            , SyncStrategy syncStrategy = SyncStrategy.Full
            , IStageBuilder builder = null)
        {
            if (upsertColumns?.Length == 0) throw new InvalidProgramException("ERR-DEL-100: Invalid call made to Deleted Records Identification - No key columns defined");

            if (syncStrategy == SyncStrategy.CDC) throw new InvalidProgramException("ERR-DEL-101: Invalid call made to Deleted Records Identification - CDC Strategy is not support by this class");

            var builder1 = new SqlConnectionStringBuilder(sqlStageConnection);
            DefaultDB = builder1.InitialCatalog;

            StageBuilder = builder ?? new StageBuilder(sqlStageConnection);
            Strategy = syncStrategy;

            JobKey = jobKey;
            TMPDataStores = new Dictionary<string, StgOperationStatus>();
            StageConnectionString = sqlStageConnection;
            // Removing the hyphens leaves 32 hex digits. A null or empty jobKey gives a null DEL
            // table name.
            STGDELGuid = Guid.NewGuid().ToString().Replace("-","");
            STGDELTableName = !string.IsNullOrEmpty(jobKey)? jobKey + "-DEL" + "-" + STGDELGuid : null;

            STGTableName = jobKey;
            STGSchemaName = "__enzo__stage__";
            ENZO_IDCOLS_HASH_FIELD = "__enzo_idcols_hashbytes";

            UpsertColumns = "";
            SafeUpsertColumns = "";
            SafeUpsertColumnsSELECT = "";
            var lCols = new List<string>();
            // Example: " [Id], Region" gives UpsertColumns "[Id],Region", SafeUpsertColumns "[Id],
            // [Region]", SafeUpsertColumnsSELECT "T1.[Id], T1.[Region]" and the bare names Id and
            // Region.
            foreach (var col in upsertColumns.Split(','))
            {
                UpsertColumns += (UpsertColumns.Length == 0 ? "" : ",") + col.Trim();
                lCols.Add(col.Trim().Trim('[', ']'));
                
                SafeUpsertColumns += (SafeUpsertColumns.Length == 0 ? "": ", ") + "[" + col.Trim().Trim('[', ']') + "]";
                SafeUpsertColumnsSELECT += (SafeUpsertColumnsSELECT.Length == 0 ? "" : ", ") + "T1.[" + col.Trim().Trim('[', ']') + "]";
            }

            SafeUpsertColumnsNoBracket = lCols.ToArray();

        }
        /// <summary>
        /// Returns 0 without doing anything when the main staging table does not exist. Otherwise
        /// it returns the rows bulk-copied into the DEL table. Failures from hashing through
        /// copying are wrapped as ERR-DEL-001.
        /// </summary>
        public long Add(DataTable sourceDataTable
                            , CancellationToken token)
        {
            //Lets check fist if the final target table exists
            var tableExists = StageBuilder.TableExists("[" + STGSchemaName + "].[" + STGTableName + "]");
            var RowsAffected = 0L;
            if (!tableExists) return 0;

            try
            {
                // Works on a copy so the caller's table gains no hash column and loses none of its
                // columns.
                var re_dt = sourceDataTable.Copy();

                bool mustAddHash = false;
                // An existing hash column is trusted as is, and no hashes are computed.
                if (!re_dt.Columns.Contains(ENZO_IDCOLS_HASH_FIELD))
                {
                    mustAddHash = true;
                    re_dt.Columns.Add(new DataColumn(ENZO_IDCOLS_HASH_FIELD, typeof(string))
                    {
                        MaxLength = 128,
                        ReadOnly = false
                    });
                }

                //If the HASH column does not exist, add it .....
                if (mustAddHash)
                {
                    // Now normalize and hash about flight ....
                    foreach (DataRow row in re_dt.Rows)
                    {
                        // Cancellation returns 0 before anything is written to the database.
                        if (token.IsCancellationRequested) return 0;

                        
                        var hash = StageHash.CalculateHash(row, UpsertColumns);

                        row[ENZO_IDCOLS_HASH_FIELD] = hash;
                        row.AcceptChanges();
                    }
                }


                // Walks backwards so RemoveAt does not shift columns not yet visited. Only key
                // columns and the hash column survive.
                for (var i = re_dt.Columns.Count - 1; i >= 0; i--)
                {
                    var col = re_dt.Columns[i].ColumnName.ToLower();

                    if (SafeUpsertColumnsNoBracket.Contains(col, StringComparer.OrdinalIgnoreCase)
                        || col == ENZO_IDCOLS_HASH_FIELD.ToLower())
                    {
                    }
                    else
                    {
                        re_dt.Columns.RemoveAt(i);
                    }
                }


                // The DEL table is built from the key list followed by the hash column. The copy
                // maps by position, so the kept columns must already be in that order. The unique
                // hash index rejects a key repeated in this or an earlier Add.
                BuildSTGTableIfNotExists(re_dt);

                RowsAffected = StageBuilder.CopyData(re_dt, FULLSTGDELTableName);                
            }
            catch (Exception e)
            {
                var ex = new Exception(("ERR-DEL-001: Failed to calculate HASH (DEL) destination table '"
                                                                + (STGDELTableName) + "': " + e.Message));
                throw ex;
            }

            return RowsAffected;
        }
        ~StageDeletedRecords()
        {
            try
            {
            }
            catch { }
        }
        /// <summary>
        /// Sets Processed even when it returns 0 because the staging table is missing. The
        /// statement runs under the token, and DeletedRecordCount is read back only if not
        /// cancelled. It always counts the rows left in the DEL table.
        /// </summary>
        public long Process(bool inverted, CancellationToken token)
        {
            Processed = true;
            //First, lets check that our intermediate table exists .....
            var tableExists = StageBuilder.TableExists("[" + STGSchemaName + "].[" + STGTableName + "]");
            if (!tableExists) return 0;

            string SQL;

            var sw = new Stopwatch();
            sw.Start();

            // Inverted: every staging row whose key hash was added is deleted, and the DEL table
            // keeps the added keys.
            if (inverted)
            {
                SQL = @"
DELETE T1 FROM [{0}].[{2}] T1
INNER JOIN [{0}].[{3}] T2
ON t1.{1} = t2.{1}

";

                SQL = string.Format(SQL, STGSchemaName, ENZO_IDCOLS_HASH_FIELD
                    , STGTableName, STGDELTableName);
            }
            else
            {
                // Normal: staging rows with no matching hash in the DEL table are copied into a
                // __$MAP table. The DEL table is dropped and the map table renamed to its name, so
                // it now holds the keys of rows missing from the source. Those rows are then
                // deleted from staging by hash.
                SQL = @"
SELECT 
	{4},
	T1.[{1}]
INTO [{0}].[{2}__$MAP]
FROM
	[{0}].[{2}] T1 LEFT JOIN 
	[{0}].[{3}] T2
	ON t1.{1} = t2.{1}
WHERE
	T2.{1} is NULL 

DROP TABLE [{0}].[{3}]
EXEC sp_rename '[{0}].[{2}__$MAP]', '{3}'

DELETE T1 FROM [{0}].[{2}] T1
INNER JOIN [{0}].[{3}] T2
ON t1.{1} = t2.{1}

";

                SQL = string.Format(SQL, STGSchemaName, ENZO_IDCOLS_HASH_FIELD
                    , STGTableName, STGDELTableName
                    , this.SafeUpsertColumnsSELECT);
            }
            DeletedRecordCount = 0;

            StageBuilder.ExecuteSQL(SQL, token, 0, false);
            if (!token.IsCancellationRequested)
            {
                //Build a final query to count deleted records .........
                SQL = "SELECT COUNT(*) FROM " + FULLSTGDELTableName + "";

                var dt = StageBuilder.GetDataTableFromSQL(SQL);
                if (dt.Rows.Count > 0)
                    DeletedRecordCount = (int)dt.Rows[0][0];
            }

            sw.Stop();


            return DeletedRecordCount;
        }

        /// <summary>
        /// Returns null until Process has run. Otherwise it returns either the bracketed key
        /// columns or every DEL table column, the hash included.
        /// </summary>
        public DataTable AsDataTable(bool IDsOnly)
        {
            if (!Processed)
                return null;

            string SQL = "SELECT {0} FROM " + FULLSTGDELTableName;
            if (IDsOnly)
                SQL = string.Format(SQL, SafeUpsertColumns);
            else
                SQL = string.Format(SQL, "*");

            var ret = StageBuilder.GetDataTableFromSQL(SQL);
            return ret;
        }


        /// <summary>
        /// Drops this instance's DEL table if it exists. Any error is ignored, so calling it twice
        /// or before Add is harmless.
        /// </summary>
        public void Cleanup()
        {
            try
            {
                string SQL = @"
IF (Exists(SELECT * FROM sys.tables WHERE name='" + STGDELTableName + @"' 
	AND schema_id=SCHEMA_ID('"+STGSchemaName+@"')))
BEGIN
	DROP TABLE "+FULLSTGDELTableName+@"
END";

                
                StageBuilder.ExecuteSQL(SQL, 0, false);
            }
            catch { }

        }

        /// <summary>
        /// Builds the DEL table from dt's columns with the key list, plus the key hash column, and
        /// a unique index on that hash. Failures become ERR-DEL-002.
        /// </summary>
        internal string BuildSTGTableIfNotExists(DataTable dt
                                        , bool forceRecreate = false)
        {
            StageTargetTableCreateMode createMode = StageTargetTableCreateMode.CreateIfNotExists;
            if (forceRecreate) createMode = StageTargetTableCreateMode.Recreate;
            string upsertPlusHash = "";

            string intCols = UpsertColumns;

            // With the Window strategy no key columns are created, so the DEL table holds only the
            // hash column, and the leading comma is left out.
            if (Strategy == SyncStrategy.Window)
            {
                intCols = null;
            }

            if (String.IsNullOrEmpty(intCols)) 
                upsertPlusHash = "";
            else
                upsertPlusHash = ", ";

            upsertPlusHash = upsertPlusHash
                + ENZO_IDCOLS_HASH_FIELD + " nvarchar(256) "
                + Environment.NewLine;

            var SQL = ZALBEFEN.DataSync.Stage.StageBuilder.BuildCompressedStagingDDL(dt
                                                            , intCols
                                                            , FULLSTGDELTableName
                                                            , createMode
                                                            , upsertPlusHash
                                                            );

            try
            {
                StageBuilder.ExecuteSQL(SQL, 120, false);

                // The index check and creation name only schema and table, so they work on the
                // connection's catalog, which is DefaultDB.
                SQL = @"IF (NOT EXISTS(SELECT * FROM sys.indexes WHERE name = 'IDX_HASH_IDS'
AND OBJECT_ID = OBJECT_ID('["+STGSchemaName+@"].[" + STGDELTableName +"]')))" 
                    + "\r\nCREATE UNIQUE INDEX IDX_HASH_IDS ON [" + STGSchemaName + "].[" + STGDELTableName + "] ( " + ENZO_IDCOLS_HASH_FIELD + " ASC) ";
                ;
                StageBuilder.ExecuteSQL(SQL, 120, false);
            }
            catch (Exception e)
            {
                var ex = new Exception(("ERR-DEL-002: Failed to create DEL State (STG) destination table '"
                                                                + (STGDELTableName) + "': " + e.GetBaseException().Message));
                throw ex;
            }
            return STGDELTableName;
        }

    }
}
