using System;
using System.Data;
using System.Linq;

namespace ZALBEFEN.DataSync
{
    public static class StageOperationUtility
    {
        /// <summary>
        /// Gets the next batch from the table - requires sorting by primary key if we want consistent behavior - moves through the rows but stops if you
        /// get to a runtime table state change - so if we have **n** consecutive adds we stop prior to getting to the runtime change in state - to delete rows.
        /// This allows for us to seperate commands that have been sent int he same SQL script by the customer using Tracking Columns and the CDC stream.
        /// </summary>
        public static DataTable GetNextBatch(this DataTable dt, DataRow[] deletedRows, int fromIdx, string[] trackingColumns, out bool isDeleteBatch)
        {
            isDeleteBatch = false;
            var ret = dt.Clone();
            foreach(DataRow row in dt.Rows.Cast<DataRow>().Skip(fromIdx))
            {
                // Membership is a linear scan of deletedRows for every row.
                var isDeletedRow = deletedRows != null && deletedRows.Contains(row);
                if (ret.Rows.Count==0) //first time through
                {
                    isDeleteBatch = isDeletedRow;
                }
                else
                {
                    // A batch is a run of rows with the same delete status. Upsert, upsert,
                    // delete, upsert from index 0 gives two rows, then one delete, then one
                    // upsert.
                    if (isDeletedRow != isDeleteBatch) break;
                }
                ret.Rows.Add(row.ItemArray);
            }
            //clear tracking cols and return
            if (trackingColumns!=null)
                foreach (var colName in trackingColumns)
                    if (ret.Columns.Contains(colName))
                        ret.Columns.Remove(colName);
            return ret;
        }
        
    }
}
