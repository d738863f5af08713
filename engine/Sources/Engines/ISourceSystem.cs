using System.Collections.Generic;
using System.Data;
using System.Threading;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Transformation;

namespace ZALBEFEN.DataSync.Sources.Engines
{
    /// <summary>
    /// A reader source: reads from its system into the staging area, runs its data pipeline, and
    /// leaves the new high watermarks for the next run.
    /// </summary>
    public interface ISourceSystem
    {
        event ExecutionDebugOutputDelegate OnOutput;

        string ExecutionId { get; }
        int MaxFetchCount { get; set; }
        IStagingArea StagingArea { get; }
        List<ITransformation> DataPipeline { get; }
        string SourceObject { get; }
        List<ConnectionItem> _pipelineConnections { get; set; }
        string LastHighWatermarkReset { get; }
        string LastHighWatermark { get; }
        string LastDelHighWatermark { get; }
        bool HasMoreToProcess { get; }

        void InitializeSource(IStagingArea stagingArea, string connectionString, object sourceSettings, object pipelineConnections = null, object pipelineDefinition = null, object execOptions = null);
        DataTable ExtractDetailedSourceSchema();
        FetchResult[] Start(int topNHeuristic, string lastTsPointer, CancellationToken token);
    }
}
