using System;
using ZALBEFEN.DataSync;

namespace BriteVio.SyncFile
{
    /// <summary>
    /// Summary of one staged batch inside a V1a package: the same fields as DBUtility's V1
    /// summary (Key, Category, RecordsAvailable, IsDeletedOp).
    /// </summary>
    [Serializable]
    public class StgOperationStatusSummary_V1a : DBUtility.StgOperationStatusSummary_V1
    {
    }
}
