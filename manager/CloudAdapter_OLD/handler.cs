namespace TelroVan.CloudAdapter_OLD
{
    /// <summary>
    /// The JSON form of one operation, as written by DocumentationConverter.ToHandler.
    /// </summary>
    public class handler
    {
        public string name { get; set; }
        public string description { get; set; }
        public string[] examples { get; set; }
        public string groupName { get; set; }
        public string options { get; set; }
        public string tableName { get; set; }
        public httpRequest httpRequest { get; set; }
        public string[] inputArgs { get; set; }
        public string[] outputArgs { get; set; }
    }
}
