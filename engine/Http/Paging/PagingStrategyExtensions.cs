using System.Collections.Generic;
using System.Linq;

namespace ZALBEFEN.DataSync.Http.Paging
{
    public static class PagingStrategyExtensions
    {
        /// <summary>
        /// Endpoint-specific link strategies. None is registered by default, so link paging reads
        /// the next link from the reply at URLPagePath.
        /// </summary>
        public static List<IUriPagingStrategy> Strategies { get; } = new List<IUriPagingStrategy>();

        /// <summary>
        /// The first registered strategy that serves this URI, or null.
        /// </summary>
        public static IUriPagingStrategy GetPagingStrategy(this string uri)
        {
            return Strategies.FirstOrDefault(s => s.Matches(uri));
        }
    }
}
