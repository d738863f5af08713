/*
 * Pages through staged records of one kind, either deleted or non-deleted operations, treating all
 * matching stores as one continuous sequence. MoveNext finds the store that holds position Index
 * from the package's operation counts. It then copies rows from there across consecutive stores
 * until the batch is full, exposes them through Data and advances Index. When Index lies past the
 * end, Data becomes an empty table shaped like the first matching store and MoveNext returns
 * false.
 */
using System.Data;
using System.Linq;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Reads staged rows in batches starting at record position Index. When DeletedRecordsOnly is
    /// false, stores flagged as deleted operations are passed over; when true, all other stores are.
    /// </summary>
    public class StageReader
    {
        /// <summary>
        /// Number of matching records already returned; each MoveNext adds the row count of the
        /// batch it built.
        /// </summary>
        public long Index { get; private set; }
        public bool DeletedRecordsOnly { get; private set; }
        InMemoryStagingArea _stagingArea = null;
        System.Data.DataTable _currentTable = null;

        public StageReader(InMemoryStagingArea stagingArea, long skip = 0, bool deletedRecords = false)
        {
            _stagingArea = stagingArea;
            Index = skip;
            DeletedRecordsOnly = deletedRecords;
        }

        // Chose the starting point of the first data chunk and the initial skip_rows
        private int FindStartingChunkIndex(out int skip)
        {
            long cnt = 0;
            int currentIndex = -1;
            bool notfound = true;
            skip = 0;
            foreach (var rb in _stagingArea.Package.Operations)
            {
                if (rb.IsDeletedOp != DeletedRecordsOnly) continue;

                cnt += rb.RecordsAvailable;
                currentIndex++;
                // Example: matching chunks of 50 and 30 records with Index 60 reach cnt 80 at the
                // second chunk, giving skip 10 and result 1; -1 means Index is at or past the
                // total.
                if (cnt > Index)
                {
                    skip = (int)(Index - (cnt - rb.RecordsAvailable));
                    notfound = false;
                    break;
                }
            }
            return notfound ? -1 : currentIndex;
        }

        public bool MoveNext(int batchCount = 100)
        {
            _currentTable = null;
            long cnt = 0;
            int currentIndexOfDataStage = 0;
            // The position found among Package.Operations is counted again over TMPDataStores, so
            // both must list the matching stores in the same order.
            if ((currentIndexOfDataStage = FindStartingChunkIndex(out int skip_rows)) >= 0)
            {
                foreach (var rb in _stagingArea.TMPDataStores.Values)
                {
                    if (rb.IsDeletedOp != DeletedRecordsOnly) continue;

                    if (currentIndexOfDataStage-- > 0)
                    {
                        cnt += rb.RecordsAvailable;
                        continue;
                    }

                    var tbl = _stagingArea[rb.Key];
                    var cloned = tbl.Clone();
                    // A batchCount of zero or less takes every remaining row.
                    if (batchCount > 0) foreach (var row in tbl.Select().Skip(skip_rows).Take(batchCount)) cloned.ImportRow(row);
                    else foreach (var row in tbl.Select().Skip(skip_rows)) cloned.ImportRow(row);
                    // Only the first store read starts part-way through; later stores are read
                    // from their first row.
                    skip_rows = 0;
                    if (_currentTable == null)
                        _currentTable = cloned;
                    else
                        _currentTable.Merge2(cloned, System.Data.MissingSchemaAction.Add, ZALBEFEN.Utilities.Data.SchemaMergeMode.CaseInsensitive);
                    if (batchCount > 0 && _currentTable.Rows.Count >= batchCount)
                    {
                        // Each store contributes up to batchCount rows, so the merge can
                        // overshoot, for example 40 plus 100 rows trimmed back to 100.
                        if (_currentTable.Rows.Count > batchCount) _currentTable = _currentTable.Select().Take(batchCount).CopyToDataTable(); 
                        break;
                    }
                }
                if (_currentTable != null) Index += _currentTable.Rows.Count;
            }
            else
            {
                // Clone copies only the schema, so Data keeps the columns of the first matching
                // store while MoveNext reports false.
                if (DeletedRecordsOnly)
                {
                    if (_stagingArea.TMPDataStores.Any(p => p.Value.IsDeletedOp))
                    {
                        var xi = _stagingArea.TMPDataStores.FirstOrDefault(p => p.Value.IsDeletedOp).Key;
                        _currentTable = _stagingArea.TMPDataTables[xi].Clone();
                    }
                }
                else
                {
                    if (_stagingArea.TMPDataStores.Any(p => !p.Value.IsDeletedOp))
                    {
                        var xi = _stagingArea.TMPDataStores.FirstOrDefault(p => !p.Value.IsDeletedOp).Key;
                        _currentTable = _stagingArea.TMPDataTables[xi].Clone();
                    }

                }

            }
            return (_currentTable != null && _currentTable.Rows.Count > 0);
        }

        public System.Data.DataTable Data { get { return _currentTable; } }
    }
}
