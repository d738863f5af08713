namespace TelroVan
{
    /// <summary>
    /// Raised by an agent tile before it starts processing; returning false vetoes the start.
    /// </summary>
    public delegate bool StartProcessingDelegate(string agentUrl);

    /// <summary>
    /// Raised by an agent tile before it stops processing; returning false vetoes the stop.
    /// </summary>
    public delegate bool StopProcessingDelegate(string agentUrl);

    /// <summary>
    /// Raised by an agent tile when the user asks to unregister that agent.
    /// </summary>
    public delegate void UnregisterDelegate(string agentUrl);
}
