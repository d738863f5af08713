using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace TelroVan
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// The online catalog's HTTPS connection components, as LoadDynamicMenu last read them.
        /// </summary>
        private JArray listComponents;
    }
}
