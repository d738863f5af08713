/*
 * Runs source SQL through an IDBUtility and returns or stages the rows. FetchNextInternal fetches
 * one batch. It first tries a query rewritten by SQLModifierManager and, if that fails, signals
 * the caller to run it again without the rewrite. PumpToTable loops over paged ID queries and
 * passes each page to the staging area's AddIDs. GetMaxValue finds the highest value of a column,
 * starting from a previous maximum. Progress and errors go to OnOutput under the staging area's
 * JobKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using ZALBEFEN.DataSync.SQLModifier;
using Encoding = System.Text.Encoding;

namespace ZALBEFEN.DataSync
{
    public class SourceExecution
    {
        public event ExecutionDebugOutputDelegate OnOutput;

        /// <summary>
        /// Returns the fetched table. If the rewritten query fails, it returns null with
        /// restartNoHeuristic set, so the call can be repeated with bypassHeuristic true. Any other
        /// failure becomes an ERR-SRC-002 exception.
        /// </summary>
        public DataTable FetchNextInternal(IDBUtility dbUtility, string sql, string upsertCols, string tsColumn, ScriptBuilder.SourceSystemType systemType, 
            IStagingArea stagingArea, out bool restartNoHeuristic,
            string initialTsPointer, out bool moreRecords, 
            int topN,long totalFetched,bool bypassHeuristic,
            CancellationToken token,
            bool idsOnly = false)
        {
            moreRecords = false; restartNoHeuristic = false;
            // The rewrite is also skipped for a plain full load: upsert columns given, but no page
            // size and no timestamp column, e.g. upsertCols "Id", topN 0 and tsColumn null.
            bypassHeuristic = bypassHeuristic || (!string.IsNullOrEmpty(upsertCols) && topN == 0 && string.IsNullOrEmpty(tsColumn));
            var ret = new DataTable();
            try
            {
                // we can add heuristic améliorations which calling only ids if the source is a SQL DB and the schema is known.
                //if we can transform the select statement to a native "IDs" select - then do that... otherwise we just get the whole file.
                var transfoSql = sql = sql.Trim();
                var canSmarter = false;
                var modifier = SQLModifierManager.Get(sql, topN, upsertCols, tsColumn, initialTsPointer, totalFetched, systemType);
                canSmarter = modifier.CanTransform;

                // The rewrite is used when ID-only rows are requested or the modifier reports it
                // can transform the query, unless it was bypassed.
                if (!bypassHeuristic && (idsOnly || canSmarter))
                {
                    try
                    {
                        transfoSql = modifier.GetSQL(idsOnly);
                        OnOutput?.Invoke(stagingArea.JobKey, "Source", MessageLevel.Debug, "FNI: Starting Heuristic SQL: " + transfoSql);
                        ret = dbUtility.GetDataTableFromSQL(transfoSql, token,false);
                        // A __ROWNUM__ column, if present, is dropped so the returned table holds
                        // only the other columns.
                        if (ret.Columns.Contains("__ROWNUM__")) { ret.Columns.Remove("__ROWNUM__"); }
                        // More pages are expected only for upsert loads that returned a full page:
                        // topN 1000 with 1000 rows gives true, 999 rows gives false. The plain
                        // branch leaves moreRecords false.
                        moreRecords = ret.Rows.Count == topN && !string.IsNullOrEmpty(upsertCols); //we're doing an upsert load and topn is below the size of what we got.
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("Source.cs -> FetchNextInternal: " + ex.Message);
                        OnOutput?.Invoke(stagingArea.JobKey, "Source", MessageLevel.Debug, "FNI: Fetch Data Warning - " + ex.Message);
                        restartNoHeuristic = true;
                        // Returning here keeps the rewrite failure out of the outer catch, so it
                        // is logged at Debug level and not raised as an error.
                        return null;
                    }
                }
                else
                {
                    OnOutput?.Invoke(stagingArea.JobKey, "Source", MessageLevel.Debug, "FNI: Starting SQL: " + sql);
                    ret = dbUtility.GetDataTableFromSQL(sql, token,false);
                }
            }
            catch (Exception ex)
            {
                var msg = "ERR-SRC-002: Failed to contact source system: " + ex.Message; //don't break while glob pattern characters-  ex, {, [, ], or }
                OnOutput?.Invoke(stagingArea.JobKey, "Source", MessageLevel.Error, "FNI: ERR-SRC-002: " + ex.Message);
                throw new Exception(msg);
            }

            return ret;
        }
        /// <summary>
        /// For deleted rows processing we do no rely on a CDC engine, and we do not pass any specific information about filter columns - only breaking columns provided on Upsert.
        /// </summary>
        public long PumpToTable(IDBUtility dbUtility, string sql, string upsertCols, ScriptBuilder.SourceSystemType systemType
            , IStagingArea stagingArea,
            bool idsOnly, CancellationToken token, int topN = 0)
        {
            // retLong is both the running row total and the offset given to SQLModifierManager for
            // the next page.
            long retLong = 0;
            int maxTick = 0;
            const int forceGCCollectFrequency = 5;
            try
            {
                while (true)
                {
                    var modifier = SQLModifierManager.Get(sql, topN, upsertCols, null, retLong, systemType);
                    var transfoSql = modifier.GetSQL(idsOnly);
                    var retTable = dbUtility.GetDataTableFromSQL(transfoSql,token,false);
                    if (retTable.Rows.Count > 0) stagingArea.AddIDs(retTable,token);
                    retLong += retTable.Rows.Count;
                    //if we're doing a full load, then topN=0 - just take the total results to see if we have more... otherwise we have to request the subsequent batches.
                    if (retTable.Rows.Count == 0 || topN == 0) { GC.Collect(); break; }
                    // The loop ends on an empty page, or after one query when topN is 0. Otherwise
                    // every fifth page (5, 10, 15) forces a garbage collection and logs the count
                    // so far.
                    maxTick++;
                    if (maxTick%forceGCCollectFrequency == 0) {
                        GC.Collect(); //after x runs, force a GC collect.
                        OnOutput?.Invoke(stagingArea.JobKey, "Source", MessageLevel.Debug, "Collecting source IDs for Deleted Identification - count so far: " + retLong.ToString());
                    }
                    // Cancellation is checked only after a page is staged. It ends the loop and
                    // returns the partial count without throwing.
                    if (token.IsCancellationRequested) { break; }
                }
            }
            catch(Exception ex)
            {
                var msg = "ERR-SRC-003: Failed to contact source system: " + ex.Message; //don't break while glob pattern characters-  ex, {, [, ], or }
                OnOutput?.Invoke(stagingArea.JobKey, "Source", MessageLevel.Error, "FNI: ERR-SRC-0032: " + ex.Message);
                throw new Exception(msg);
            }
            
            return retLong;
        }
        /// <summary>
        /// Returns the largest non-null value in columnName, starting from lastMaxVal, and a null
        /// or empty-text start is replaced by the first non-null value. How values are compared
        /// depends on the column's lowercased CLR type name. Byte arrays compare element by
        /// element, dates compare as DateTime, signed integers as Int64, decimal and unsigned types
        /// as decimal, and floats as double. Other types use culture-sensitive text comparison.
        /// </summary>
        public static object GetMaxValue(DataTable table, string columnName, object lastMaxVal)
        {
            var columnToHandle = columnName;
            var ret = lastMaxVal;
            // A column name that is not in the table makes this line throw.
            var type = table.Columns[columnToHandle].DataType.Name.ToLower();
            foreach (DataRow row in table.Rows) {
                if (row[columnToHandle] == DBNull.Value)
                    continue;
                if (ret == null || ret.ToString() == "") { ret = row[columnToHandle]; }
                else
                {
                    if (type == "byte[]")
                    {
                        // The first differing element decides, so {0,0,5} ranks below {0,1,0}.
                        // Arrays of different lengths throw.
                        if (((IStructuralComparable)(byte[])ret).CompareTo((byte[])row[columnToHandle], Comparer<byte>.Default) < 0)
                            ret = row[columnToHandle];
                    }
                    else if (type == "datetime")
                    {                        
                        if ((DateTime)ret < (DateTime)row[columnToHandle])
                            ret = row[columnToHandle];
                    }
                    else if (type == "int" || type == "long" || type == "int16" || type == "int32" || type == "int64")
                    {
                        // Convert also accepts a text start value, so a previous maximum of "42"
                        // compares as 42.
                        if (Convert.ToInt64(ret) < Convert.ToInt64(row[columnToHandle]))
                            ret = row[columnToHandle];
                    }
                    else if (type == "decimal" || type == "byte" || type == "sbyte" || type == "uint16" || type == "uint32" || type == "uint64")
                    {
                        if (Convert.ToDecimal(ret) < Convert.ToDecimal(row[columnToHandle]))
                            ret = row[columnToHandle];
                    }
                    else if (type == "double" || type == "single")
                    {
                        if (Convert.ToDouble(ret) < Convert.ToDouble(row[columnToHandle]))
                            ret = row[columnToHandle];
                    }
                    else
                    {
                        // Values compare as text here, so "9" ranks above "10".
                        if (string.Compare(ret.ToString(), row[columnToHandle].ToString()) < 0)
                        {
                            ret = row[columnToHandle];
                        }
                    }
                }
            }
            return ret;
        }

    }

}
