namespace ZALBEFEN.DataSync.Http.Paging
{
    /// <summary>
    /// Link paging: URLPagePath is the dotted path of the next page's URL in each reply.
    /// </summary>
    public class HttpSimpleLinkStrategy
    {
        public string URLPagePath { get; set; }
    }
}
