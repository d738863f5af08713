using System.Data;

namespace ZALBEFEN.DataSync.Http.Paging
{
    /// <summary>
    /// Next-link paging for an endpoint that has its own way of giving the next page.
    /// </summary>
    public interface IUriPagingStrategy
    {
        /// <summary>
        /// True when this strategy serves the given request URI.
        /// </summary>
        bool Matches(string uri);

        /// <summary>
        /// The next page's URL, or null or empty when there is none.
        /// </summary>
        string Get(DataTable lastPage, string pagePath);
    }
}
