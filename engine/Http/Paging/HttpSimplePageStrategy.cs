namespace ZALBEFEN.DataSync.Http.Paging
{
    /// <summary>
    /// Page paging: URLPageParam carries the page number, starting at 1.
    /// </summary>
    public class HttpSimplePageStrategy
    {
        public string URLPageParam { get; set; }
        public string URLCountParam { get; set; }
    }
}
