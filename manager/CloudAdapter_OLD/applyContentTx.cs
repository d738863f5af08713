namespace TelroVan.CloudAdapter_OLD
{
    /// <summary>
    /// Held by httpRequest.applyContentTx, which stays null unless a caller sets it.
    /// </summary>
    public class applyContentTx
    {
        public string rootPath { get; set; }
        public string sourceColumn { get; set; }
        public string rawColumn { get; set; }
    }
}
