/*
 * Removes the columns named in ColumnList from the table and returns the resulting table. The
 * removal itself is delegated to TxManager.RemoveColumnsIn.
 */
using System.Data;
using ZALBEFEN.Utilities.Data;
using System.Collections.Generic;
using ZALBEFEN.DataSync.Connections;
using System.Threading;

namespace ZALBEFEN.DataSync.Transformation
{
    // removes columns
    public class RemoveColumns : BaseTransformation<RemoveColumns>, ITransformation, ITransformationExternal
    {
        CancellationToken DefaultCancellationToken = CancellationToken.None;

        public RemoveColumns()
        {
            Name = "RemoveColumns";
        }

        /// <summary>
        /// Comma-separated column names; a name that itself contains a comma is wrapped in square
        /// brackets.
        /// </summary>
        public string ColumnList { get; set; }

        public List<ConnectionItem> PipelineConnections { get; set; }

        /// <summary>
        /// This overload runs with CancellationToken.None.
        /// </summary>
        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections)
        {
            return Apply(table, pipelineConnections, DefaultCancellationToken);
        }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, CancellationToken token, ExecutionDebugOutputDelegate OnOutput = null, List<KeyValuePair<string, object>> pipelineStateBag = null)
        {
            PipelineConnections = pipelineConnections;

            // we allow commas to exist within column names by wrapping them in square brackets
            table = TxManager.RemoveColumnsIn(table, ColumnList.Split2(',', '[', ']'));

            return table;
        }

    }
}
