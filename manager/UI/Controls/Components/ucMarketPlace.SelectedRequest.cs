using Newtonsoft.Json;
using ZALBEFEN.APISpec;
using System.Windows.Forms;

using ZALBEFEN.APISpec;

namespace TelroVan.UI.Controls.Components {
  public partial class ucMarketPlace : UserControl {
    public HTTPSourceDisplay SelectedRequest {
      get {
        HTTPSourceDisplay S = null;
        // SelectedIndex is -1 when nothing is picked, leaving null for callers.
        if(comboBoxGetRequest.SelectedIndex >= 0) {
          // Cast throws unless every combo item is an HTTPSourceDisplay.
          S = (HTTPSourceDisplay)comboBoxGetRequest.SelectedItem;
        }

        return S;
      }
    }

  }
}
