using ZALBEFEN.DataSync;

namespace TelroVan.Management
{
    /// <summary>
    /// Settings panel of one cloud store (drive) kind, hosted by FormCloudStoreConnection.
    /// ConnectionString is the panel's JSON; ValidateInput throws with a message on the first
    /// missing field.
    /// </summary>
    public interface IStoreControl
    {
        string ComponentName { get; }
        string InternalName { get; }
        string ConnectionString { get; set; }
        DataSyncStore SyncStore { get; set; }
        void SetReadOnly(bool readOnly);
        void ValidateInput();
    }
}
