namespace ZALBEFEN.DataSync.Http.Paging
{
    /// <summary>
    /// Token (bookmark) paging: TokenPath is the dotted path of the next token in each reply, sent
    /// back in the query parameter QueryParamName.
    /// </summary>
    public class HttpTokenPagingStrategy
    {
        public string TokenPath { get; set; }
        public string QueryParamName { get; set; }
    }
}
