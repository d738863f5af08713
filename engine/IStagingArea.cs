using System.Collections.Generic;
using System.Data;
using System.Threading;
using ZALBEFEN.DataSync.Sources.Engines.CDC;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Where a reader stages its batches (in memory or in a SQL Server stage database) and from
    /// where writers read them back by key.
    /// </summary>
    public interface IStagingArea
    {
        /// <summary>
        /// Raised for staged upsert batches. OnDeletedDataReady is raised for deletes.
        /// </summary>
        event StageDataAvailableDelegate OnUpsertDataReady;
        event StageDataDeleteReadyDelegate OnDeletedDataReady;

        string JobKey { get; }
        Dictionary<string, StgOperationStatus> TMPDataStores { get; }
        string UpsertColumns { get; }
        bool PropagateDeletes { get; }
        bool ResyncData { get; }
        bool PersistData { get; }
        string SafeUpsertColumns { get; }
        string JoinTMPClause { get; }
        string ColsExcludeStr { get; }
        long DeletedRecordCount { get; }
        long UpsertCount { get; }
        long DeleteCount { get; }
        CDCSourceSettings CDCSettings { get; set; }
        Stage.StageDeletedRecords StageDeleted { get; }
        /// <summary>
        /// A staged table by the key it was stored under. Remove drops it.
        /// </summary>
        DataTable this[string key] { get; }

        string Add(DataTable sourceDataTable, FetchResult res, CancellationToken token);
        void AddIDs(DataTable sourceDataTable, CancellationToken token);
        void InitializeSTGTable(DataTable sourceDataTable, bool initializeRecords);
        void ProcessDeletedRecords(string executionId, bool invertedLogic, CancellationToken token);
        /// <summary>
        /// Only executionId is required. By default temporary files are kept, and no package is
        /// created unless createPackage is set.
        /// </summary>
        string FinalizeStaging(string executionId, bool removeTmpFiles = false, bool createPackage = false, string fileOut = null, string encKeyFile = null, DataTable detailedSchema = null, string sourceObject = null);
        void Remove(string key);
        void RemoveStateTable();
    }
}
