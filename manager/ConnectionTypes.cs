namespace TelroVan
{
    /// <summary>
    /// Kind of the connection picked in a connection box (ucConnectionString.SelectedConnectionType,
    /// ucTarget.ConnectionType). None means no connection is selected.
    /// </summary>
    public enum ConnectionTypes
    {
        None,
        DB,
        Drive,
        BigData,
        HTTP,
        Messaging,
        AgentOnly
    }
}
