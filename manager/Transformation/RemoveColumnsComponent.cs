using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync.Transformation;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Pipeline step that drops the checked columns (RemoveColumns, a comma-separated list).
    /// </summary>
    public class RemoveColumnsComponent : BaseComponent
    {
        private CheckedListBox checkedListBoxColumns = new CheckedListBox { CheckOnClick = true };

        public RemoveColumnsComponent()
        {
            // ItemCheck fires before the check state changes. This only flags the step, so the
            // order does not matter.
            checkedListBoxColumns.ItemCheck += (s, e) => MarkDirty(s);
            checkedListBoxColumns.Click += (s, e) => RaiseComponentClick(s);
            // Host columns are merged in when the list gets focus. New ones arrive unchecked, and
            // listed ones stay even if the host no longer has them.
            checkedListBoxColumns.Enter += (s, e) => RefreshColumns();
            SetBody(checkedListBoxColumns);
        }

        public override string Title { get { return "Remove Columns"; } }

        /// <summary>
        /// Adds the host's columns that are not listed yet, keeping the checked ones.
        /// </summary>
        private void RefreshColumns()
        {
            var cols = GetColumns();
            if (cols == null) return;
            foreach (var col in cols)
                if (!checkedListBoxColumns.Items.Contains(col.ColumnName))
                    checkedListBoxColumns.Items.Add(col.ColumnName);
        }

        public override ITransformation GetTransformation()
        {
            return new RemoveColumns()
            {
                Disabled = !IsActive,
                ColumnList = string.Join(",", checkedListBoxColumns.CheckedItems.Cast<object>().Select(p => p.ToString()))
            };
        }

        public override void SetTransformation(ITransformation transformation)
        {
            RemoveColumns tx = (RemoveColumns)transformation;
            // Loading lists only the saved columns, all checked. The other host columns appear on
            // the next focus.
            checkedListBoxColumns.Items.Clear();
            // A null list and empty entries, such as from ",," or a trailing comma, are skipped.
            foreach (string col in (tx.ColumnList ?? "").Split(',').Where(p => p.Length > 0))
                checkedListBoxColumns.Items.Add(col, true);
            base.SetTransformation(transformation);
        }
    }
}
