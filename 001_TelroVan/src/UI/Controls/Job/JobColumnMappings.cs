using ZALBEFEN.DataSync.Targets.BigData;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Job
{
    /// <summary>
    /// Callback with no arguments that returns the current big-data target options each time it is
    /// called.
    /// </summary>
    public delegate IBigDataTargetOptions GetBigDataSettingsDelegate();

    /// <summary>
    /// Carries no data, so a handler only learns that a mapping changed and must read the mappings
    /// itself.
    /// </summary>
    public delegate void OnColumnMappingChangedDelegate();
}
