using System.Collections.Generic;
using System.Data;
using ZALBEFEN.Utilities.Data;

namespace TelroVan
{
    /// <summary>
    /// What a target-options panel may read from the ucTarget that hosts it.
    /// </summary>
    public interface IParentTarget
    {
        bool PropagateDelete { get; }
        List<SourceColumn> SchemaTable { get; }
        DataTable SourceTable { get; }
        object SelectedConnection { get; }
        string SelectedConnectionKey { get; }
        string UpserColumns { get; }
    }
}
