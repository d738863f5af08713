using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class ucTarget : UserControl, IParentTarget
    {
    }
}
