using System.Collections.Generic;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Raised when a pipeline step asks for its changes to be applied to the preview.
    /// </summary>
    public delegate void ApplyChangesDelegate(object control);

    /// <summary>
    /// Asks the host for the columns available to a pipeline step.
    /// </summary>
    public delegate List<SourceColumn> GetAvailableColumnsDelegate();

    /// <summary>
    /// Raised when a pipeline step asks to be removed from the pipeline.
    /// </summary>
    public delegate void RemoveControlDelegate(object control);

    /// <summary>
    /// Raised when a pipeline step is collapsed (closing true) or expanded.
    /// </summary>
    public delegate void OpenCloseDelegate(object control, bool closing);

    /// <summary>
    /// Raised when a pipeline step is clicked.
    /// </summary>
    public delegate void ComponentClickDelegate(object control);
}
