namespace TelroVan.Controls.Connection.Messaging
{
    /// <summary>
    /// Settings panel of one messaging platform, hosted by FormMessagingConnection.
    /// ConnectionString is the panel's JSON; ValidateInput throws with a message on the first
    /// missing field.
    /// </summary>
    public interface IMessagingControl
    {
        string ComponentName { get; }
        string InternalName { get; }
        string ConnectionString { get; set; }
        void SetReadOnly(bool readOnly);
        void ValidateInput();
    }
}
