using System.Data;
using System.Threading;

namespace ZALBEFEN.DataSync.Sources.BigData
{
    /// <summary>
    /// A read operation of a big-data source (one per service). BigDataReadOperationManager finds
    /// the implementation whose name contains the connection's service name.
    /// </summary>
    public interface IBigDataReadOperation
    {
        CancellationTokenSource Token { get; set; }
        object LastContinuationToken { get; set; }
        bool HasMoreRecords { get; set; }
        int LastContentByteCount { get; set; }
        string TableNameToUse { get; }
        string DatabaseNameToUse { get; }

        /// <summary>
        /// True when the source does not use a database name (the editor hides it).
        /// </summary>
        bool HideDBName { get; }

        /// <summary>
        /// True when the source does not use a table name (the editor hides it).
        /// </summary>
        bool HideTableName { get; }

        DataTable Peek(int count = 1, int timeout = 15);
        DataTable Read(int count = 0, int timeout = 300, bool previewData = false, string continuationToken = null);
    }
}
