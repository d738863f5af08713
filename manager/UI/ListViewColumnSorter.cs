using System;
using System.Collections;
using System.Windows.Forms;

namespace TelroVan.UI
{
    /// <summary>
    /// Sorts list-view rows by the text of one column, as dates when IsDateTime is set.
    /// SortOrder.None leaves the order unchanged.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        public int SortColumn { get; set; } = 0;

        public SortOrder Order { get; set; } = SortOrder.None;

        public bool IsDateTime { get; set; }

        public int Compare(object x, object y)
        {
            // With None every pair compares equal, so the list order stays as it is.
            if (Order == SortOrder.None) return 0;
            string a = CellText((ListViewItem)x);
            string b = CellText((ListViewItem)y);
            int result;
            DateTime da, db;
            // Dates are compared only when both texts parse. Otherwise an empty cell sorts before
            // a filled one, and any other pair falls back to case-insensitive text.
            if (IsDateTime && DateTime.TryParse(a, out da) && DateTime.TryParse(b, out db))
                result = DateTime.Compare(da, db);
            else if (IsDateTime && (a.Length == 0 || b.Length == 0))
                result = a.Length.CompareTo(b.Length);
            else
                result = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            // Descending simply negates the ascending result.
            return Order == SortOrder.Ascending ? result : -result;
        }

        string CellText(ListViewItem item)
        {
            // A row without that subitem sorts as empty text.
            return SortColumn < item.SubItems.Count ? item.SubItems[SortColumn].Text ?? "" : "";
        }
    }
}
