using ZALBEFEN.DataSync;

namespace TelroVan.Controls.Target
{
    /// <summary>
    /// Contract every target-options panel hosted by ucTarget implements (the target-side
    /// counterpart of ISourceControl). TargetControlManager finds the implementors by reflection.
    /// </summary>
    public interface ITargetControl
    {
        string ConnectionString { get; set; }
        DataSyncStore SyncStore { get; set; }
        IParentTarget TargetContainer { get; set; }

        /// <summary>
        /// Name of the target system the panel serves; ucTarget reloads the panel when it changes.
        /// </summary>
        string TargetType { get; }

        /// <summary>
        /// Typed as object so each target keeps its own options shape.
        /// </summary>
        object Settings { get; set; }

        bool SupportsBatch { get; }
        int MaxBatchValue { get; }
        int DefaultBatchValue { get; }
        bool SupportsExecTimeout { get; }
        int DefaultExecTimeout { get; }
        int ExecTimeout { get; set; }

        void SetDeleteMode(bool isDeleteMode);
        void OnConnectionChanged();
        void OnSchemaChanged();
        void RefreshUpsertColumns(string upsertColumns);
        void ValidateSettings();
    }
}
