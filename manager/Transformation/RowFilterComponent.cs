using ZALBEFEN.DataSync.Transformation;
using TelroVan.Transformation.SubComponent;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Pipeline step that keeps only the rows matching a filter (DataFilter).
    /// </summary>
    public class RowFilterComponent : BaseComponent
    {
        /// <summary>
        /// The core is built in the field initializer so it exists when the constructor hands it to
        /// SetBody.
        /// </summary>
        private DataFilterCore _core = new DataFilterCore();

        public RowFilterComponent()
        {
            SetBody(_core);
            // Core edits mark the step dirty, clicks select it, and columns come from the host.
            _core.OnDataChange += MarkDirty;
            _core.OnComponentClick += RaiseComponentClick;
            _core.OnGetColumns += GetColumns;
        }

        public override string Title { get { return "Row Filter"; } }

        public override ITransformation GetTransformation()
        {
            return new DataFilter()
            {
                Disabled = !IsActive,
                FilterType = _core.FilterType,
                Filter = _core.Data_Filter,
                Column = _core.ColumnName,
                KeepRowOnNullOrEmpty = _core.KeepRowsWhenNull,
                KeepRowOnConvertionError = _core.KeepRowsWhenInvalidDocument,
                RegexIgnoreCase = _core.RegexCaseInsensitive,
                RegexSingleLine = _core.RegexSingleLine
            };
        }

        public override void SetTransformation(ITransformation transformation)
        {
            // The cast throws if the transformation is not a DataFilter.
            DataFilter tx = (DataFilter)transformation;
            _core.FilterType = tx.FilterType;
            _core.Data_Filter = tx.Filter;
            _core.ColumnName = tx.Column;
            _core.KeepRowsWhenNull = tx.KeepRowOnNullOrEmpty;
            _core.KeepRowsWhenInvalidDocument = tx.KeepRowOnConvertionError;
            _core.RegexCaseInsensitive = tx.RegexIgnoreCase;
            _core.RegexSingleLine = tx.RegexSingleLine;
            // This is called last so any dirty flag raised while loading the core is cleared.
            base.SetTransformation(transformation);
        }
    }
}
