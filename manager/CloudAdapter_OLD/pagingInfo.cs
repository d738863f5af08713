namespace TelroVan.CloudAdapter_OLD
{
    /// <summary>
    /// Held by httpRequest.paging. All three fields are null until assigned.
    /// </summary>
    public class pagingInfo
    {
        public string strategy { get; set; }
        public string paramName { get; set; }
        public string path { get; set; }
    }
}
