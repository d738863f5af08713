using ZALBEFEN.DataSync.Connections;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace ZALBEFEN.DataSync.Transformation
{
    /// <summary>
    /// Interface for handling external transformations for a given DataTable
    /// </summary>
    /// <seealso cref="ZALBEFEN.DataSync.Transformation.ITransformationExternal" />
    public interface ITransformation : ITransformationExternal
    {

        /// <summary>
        /// Applies the transformations as required for a given DataTable
        /// </summary>
        /// <param name="table">The table to be transformed</param>
        /// <param name="pipelineConnections">The pipeline connections.</param>
        /// <param name="token">Used to cancel the operation</param>
        /// <param name="OnOutput">Output debug messages</param>
        /// <param name="pipelineStateBag">The pipeline stateBag.</param>
        /// <returns>
        /// Transformed Datatable
        /// </returns>
        DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, CancellationToken token,
            ExecutionDebugOutputDelegate OnOutput, List<KeyValuePair<string, object>> pipelineStateBag);

    }
}
