using ZALBEFEN.DataSync.Transformation;
using TelroVan.Transformation.SubComponent;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Pipeline step that replaces a column's values by their hash (DataHashing).
    /// </summary>
    public class HashingComponent : BaseComponent
    {
        /// <summary>
        /// The core is built in the field initializer so it exists when the constructor passes it
        /// to SetBody.
        /// </summary>
        private DataHashingCore _core = new DataHashingCore();

        public HashingComponent()
        {
            SetBody(_core);
            // Core edits mark the step dirty, clicks select it, and columns come from the host.
            _core.OnDataChange += MarkDirty;
            _core.OnComponentClick += RaiseComponentClick;
            _core.OnGetColumns += GetColumns;
        }

        public override string Title { get { return "Hashing"; } }

        public override ITransformation GetTransformation()
        {
            return new DataHashing()
            {
                Disabled = !IsActive,
                ColumnName = _core.Data_SelectedColumn,
                HashName = _core.Data_HashName,
                TruncateIfNeeded = _core.Data_Truncate
            };
        }

        public override void SetTransformation(ITransformation transformation)
        {
            // The cast throws if the transformation is not a DataHashing.
            DataHashing tx = (DataHashing)transformation;
            _core.Data_SelectedColumn = tx.ColumnName;
            _core.Data_HashName = tx.HashName;
            _core.Data_Truncate = tx.TruncateIfNeeded;
            // This is called last so any dirty flag raised while loading the core is cleared.
            base.SetTransformation(transformation);
        }
    }
}
