using System;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources.Engines.CDC;

namespace BriteVio.SyncFile
{
    /// <summary>
    /// A change package: DBUtility's V1 package plus the CDC settings of the source. Content maps
    /// each stage key to its data (a gzip-compressed DataTable in XML form with its schema; an
    /// empty array for a batch without rows).
    /// </summary>
    [Serializable]
    public class CDCPackage_V1a : DBUtility.CDCPackage_V1
    {
        public CDCSourceSettings CDCSettings { get; set; }

        public new StgOperationStatusSummary_V1a[] Operations
        {
            get { return (StgOperationStatusSummary_V1a[])base.Operations; }
            set { base.Operations = value; }
        }
    }
}
