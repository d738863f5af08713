#define NO_GETPREVIEWDATA

using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.UI.Controls.Job.Source
{
    /// <summary>
    /// Raised when source data is ready
    /// </summary>
    public delegate void OnDataReadyDelegate(DataTable data, string rawData);
    
    /// <summary>
    /// Flag if the schema is dirty and needs refreshing due to changes in source control settings
    /// </summary>
    /// <param name="canApplyMaxCount">If true, the control supports preview, SELECT star and max src count applied. <br />This influences the SchemaPanel "Refresh" behavior to determine how to fallback when a schema cannot be retrieved from source sync store</param>
    /// <param name="isSourceSelect">If true, the source SQL needs preview and dt select results mapped to target columns. If live then simply map from source DT</param>
    public delegate void OnSchemaDirtyDelegate(bool? canApplyMaxCount, bool? isSourceSelect);

    /// <summary>
    /// Contract every data-source editor implements, so job screens can handle settings, schema and
    /// preview data without knowing the source type.
    /// </summary>
    public interface ISourceControl
    {
        event OnSchemaDirtyDelegate OnSchemaDirty;
        event OnDataReadyDelegate OnDataReady;
        bool IsCDCReplication { get; }
        /// <summary>
        /// Typed as Object so each source keeps its own CDC settings shape; callers cast to the
        /// concrete type.
        /// </summary>
        Object CDCSettings { get; set; }

        bool CanApplyMaxCount { get; }
        List<DataColumn> SourceColumns { get; }

        void InitializeUI();
        /// <summary>
        /// maxRows bounds how many rows the preview returns.
        /// </summary>
        DataTable GetPreviewData(int maxRows);
        DataTable GetPreviewData(int maxRows, DataRow dynamicParameterRow, DynamicParameter dynamicParameter);

        string ConnectionString { get; set; }

        /// <summary>
        /// Object for the same reason as CDCSettings; the concrete type depends on the implementing
        /// control.
        /// </summary>
        Object Settings { get; set; }

        string InternalName { get; }

        void ValidateSettings();

        string SourceSQL { get; set; }

        bool IsSourceSELECT { get; }
        string UpsertColumns { get; set; }

        DataTable GetDetailedSchema();


        DataSyncStore SyncStore { get; set; }

       

        /// <summary>
        /// Callers can check this before calling SetDynamicParameters.
        /// </summary>
        bool SupportsDynamicParameters { get; }

        void SetDynamicParameters(DynamicParameter parameters);
        SourceColumn[] LastKnownSourceFields { get; set; }
        SourceColumn[] LastKnownParameterFields { get; set; }
    }

}
