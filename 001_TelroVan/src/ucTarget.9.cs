using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.DataSync.UI.SyncWizard;
using ZALBEFEN.DataSync.UI.SyncWizard.Filters;
using SharedControls;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
    }
}
