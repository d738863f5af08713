using ZALBEFEN.DataSync.Transformation;
using TelroVan.Transformation.SubComponent;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Pipeline step that masks a column's values (DataMasking).
    /// </summary>
    public class DataMaskingComponent : BaseComponent
    {
        /// <summary>
        /// The core is built in the field initializer so it exists when the constructor hands it to
        /// SetBody.
        /// </summary>
        private DataMaskingCore _core = new DataMaskingCore();

        public DataMaskingComponent()
        {
            SetBody(_core);
            // Core edits mark the step dirty, clicks select it, and columns come from the host.
            _core.OnDataChange += MarkDirty;
            _core.OnComponentClick += RaiseComponentClick;
            _core.OnGetColumns += GetColumns;
        }

        public override string Title { get { return "Data Masking"; } }

        public override ITransformation GetTransformation()
        {
            return new DataMasking()
            {
                Disabled = !IsActive,
                ColumnName = _core.Data_SelectedColumn,
                MaskingType = _core.Data_MaskingType,
                CustomPadding = _core.Data_CustomPadding,
                RandomNbrMin = _core.Data_RandomNbrMin,
                RandomNbrMax = _core.Data_RandomNbrMax,
                CustomPrefix = _core.Data_CustomPrefix,
                CustomSuffix = _core.Data_CustomSuffix
            };
        }

        public override void SetTransformation(ITransformation transformation)
        {
            // The cast throws if the transformation is not a DataMasking.
            DataMasking tx = (DataMasking)transformation;
            _core.Data_SelectedColumn = tx.ColumnName;
            _core.Data_MaskingType = tx.MaskingType;
            _core.Data_CustomPadding = tx.CustomPadding;
            _core.Data_RandomNbrMin = tx.RandomNbrMin;
            _core.Data_RandomNbrMax = tx.RandomNbrMax;
            _core.Data_CustomPrefix = tx.CustomPrefix;
            _core.Data_CustomSuffix = tx.CustomSuffix;
            // This is called last so any dirty flag raised while loading the core is cleared.
            base.SetTransformation(transformation);
        }
    }
}
