using ZALBEFEN.DataSync.Targets.BigData;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Job
{
    /// <summary>
    /// Callback with no arguments that returns the current big-data target options each time it is
    /// called.
    /// Supplies the current target options. It may return null, in which case character validation
    /// and target loading are skipped.
    /// </summary>
    public delegate IBigDataTargetOptions GetBigDataSettingsDelegate();

    /// <summary>
    /// Carries no data, so a handler only learns that a mapping changed and must read the mappings
    /// itself.
    /// </summary>
    public delegate void OnColumnMappingChangedDelegate();
}
