using System.Windows.Forms;

namespace TelroVan.UI
{
    /// <summary>
    /// The jobs list of FormMain: a details view filling its tab, one full row per job,
    /// double-buffered so the periodic refresh does not flicker.
    /// </summary>
    public class ListViewJobs : ListView
    {
        public ListViewJobs()
        {
            this.View = View.Details;
            this.FullRowSelect = true;
            this.HideSelection = false;
            this.Dock = DockStyle.Fill;
            this.DoubleBuffered = true;
        }
    }
}
