
namespace TelroVan.UI.Controls.Job
{
    partial class ucTriggers
    {
    }
}
