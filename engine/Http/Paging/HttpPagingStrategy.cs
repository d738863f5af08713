namespace ZALBEFEN.DataSync.Http.Paging
{
    /// <summary>
    /// Saved by the reader editors as the index of their paging list (none, offset, page, link,
    /// token), so the values must keep that order. The second name of each value is the one the
    /// other editors use.
    /// </summary>
    public enum HttpPagingStrategy
    {
        None = 0,
        NoPaging = None,
        SimpleOffset = 1,
        SimplePage = 2,
        SimpleLink = 3,
        URL = SimpleLink,
        Bookmark = 4,
        Token = Bookmark,
    }
}
