using ZALBEFEN.DataSync.Transformation;
using TelroVan.Transformation.SubComponent;

namespace TelroVan.Transformation
{
    /// <summary>
    /// Pipeline step that checks a column's values (DataQuality).
    /// </summary>
    public class ColumnQualityComponent : BaseComponent
    {
        /// <summary>
        /// The core is built in the field initializer so it exists when the constructor passes it
        /// to SetBody.
        /// </summary>
        private DataQualityCore _core = new DataQualityCore();

        public ColumnQualityComponent()
        {
            SetBody(_core);
            // Edits in the core mark the step dirty, clicks select the step, and the column list
            // comes from the host through the shell.
            _core.OnDataChange += MarkDirty;
            _core.OnComponentClick += RaiseComponentClick;
            _core.OnGetColumns += GetColumns;
        }

        public override string Title { get { return "Column Quality"; } }

        public override ITransformation GetTransformation()
        {
            return new DataQuality()
            {
                Disabled = !IsActive,
                ColumnName = _core.Data_SelectedColumn,
                NumericRequired = _core.Data_MustBeNumeric,
                AllowNull = _core.Data_AllowNull,
                AllowEmpty = _core.Data_AllowEmpty,
                OptOutList = _core.Data_OptOutList,
                CheckListFlag = _core.Data_ValueInFlag,
                AllowedValues = _core.Data_ValueIn,
                SkipRowOnFail = _core.Data_ValueInFailExlude,
                ThrowExceptionOnFail = _core.Data_ValueInFailError
            };
        }

        public override void SetTransformation(ITransformation transformation)
        {
            // The cast throws if the transformation is not a DataQuality.
            DataQuality tx = (DataQuality)transformation;
            _core.Data_SelectedColumn = tx.ColumnName;
            _core.Data_MustBeNumeric = tx.NumericRequired;
            _core.Data_AllowNull = tx.AllowNull;
            _core.Data_AllowEmpty = tx.AllowEmpty;
            _core.Data_OptOutList = tx.OptOutList;
            _core.Data_ValueInFlag = tx.CheckListFlag;
            _core.Data_ValueIn = tx.AllowedValues;
            _core.Data_ValueInFailExlude = tx.SkipRowOnFail;
            _core.Data_ValueInFailError = tx.ThrowExceptionOnFail;
            // This is called last so the dirty flag raised by the core setters above ends up
            // cleared.
            base.SetTransformation(transformation);
        }
    }
}
