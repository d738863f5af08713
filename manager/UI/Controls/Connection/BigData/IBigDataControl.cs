namespace TelroVan.UI.Controls.Connection.BigData
{
    /// <summary>
    /// Settings panel of one BigData/NoSQL service, found by reflection and hosted by
    /// FormBigDataConnection. ConnectionString is the settings object (its "service" names
    /// the engine connection type) that the form serializes with its throttling limits.
    /// </summary>
    public interface IBigDataControl
    {
        string ComponentName { get; }
        string InternalName { get; }
        dynamic ConnectionString { get; set; }
        void SetReadOnly(bool readOnly);
        void ValidateInput();
    }
}
