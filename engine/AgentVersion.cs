namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Four-part version number; each part is set on its own.
    /// </summary>
    public class AgentVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }
    }
}
