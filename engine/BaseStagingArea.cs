using ZALBEFEN.DataSync.Sources.Engines.CDC;
using System;
using System.Linq;
using System.Data;

namespace ZALBEFEN.DataSync
{
    public class BaseStagingArea
    {
        internal long _upsertCount = 0;
        internal long _deleteCount = 0;
        public CDCSourceSettings CDCSettings { get; set; }

        #region [ Methods ]
        /// <summary>
        /// Splits the table into consecutive runs of upserts and deletes and hands each run to the
        /// matching handler in row order. Returns the rows walked, or 0 for null or empty input.
        /// Counters grow even when no handler is attached.
        /// </summary>
        public int ProcessCDCStream(string key,DataTable dt
            , StageDataAvailableDelegate OnUpsertDataReady,
                    StageDataDeleteReadyDelegate OnDeletedDataReady
            )
        {
            var isDeleteFlagged = false;
            if (dt == null || dt.Rows.Count==0) return 0;
            int totalRows = 0, rowCount = 0;//selected rows, streamed rows
            DataRow[] deletedRows = null;
            // An invalid or failing DeletedFilter leaves deletedRows null, so every row is sent as
            // an upsert.
            try { deletedRows = dt.Select(CDCSettings.DeletedFilter); } catch { } //if we have no deleted rows or is bad filter we'll capture it at the call but filter is not essential
            totalRows = dt.Rows.Count;
            // Each batch holds at least one row while rows remain, so the loop always advances.
            while (totalRows > rowCount)
            {
                
                try
                {
                    var upsertTable = dt.GetNextBatch(deletedRows, rowCount, CDCSettings.InternalCols, out isDeleteFlagged);
                    rowCount += upsertTable.Rows.Count;
                    if (isDeleteFlagged)
                    {
                        if (OnDeletedDataReady==null) { }//nothing to do... we start to preload these as we go                        
                        else OnDeletedDataReady.Invoke(key,upsertTable.Rows.Count, upsertTable);
                        _deleteCount += upsertTable.Rows.Count;
                    }
                    else
                    {
                        if (OnUpsertDataReady == null) { }//nothing to do-need processor
                        else OnUpsertDataReady.Invoke(key,upsertTable.Rows.Count, upsertTable);
                        _upsertCount += upsertTable.Rows.Count;
                    }
                }
                catch
                {
                    throw;
                }
            }
            //report on how many rows were processed
            return rowCount;
        }
        #endregion
    }
}
