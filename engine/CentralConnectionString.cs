namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// A connection string saved on the agent under a key. Data is {"Connection":b64,"Salt":b64},
    /// the connection encrypted with Encryption.Encrypt.
    /// </summary>
    public class CentralConnectionString
    {
        public string Key { get; set; }
        public string System { get; set; }
        /// <summary>
        /// DB, MESSAGING, HTTP, DRIVE or BIGDATA.
        /// </summary>
        public string ConnectionType { get; set; }
        public string Data { get; set; }

        /// <summary>
        /// The key: combo boxes show it and jobs store it as their connection string.
        /// </summary>
        public override string ToString()
        {
            return Key;
        }
    }
}
