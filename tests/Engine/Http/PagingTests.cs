using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Xunit;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.Paging;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.Utilities.Data;

namespace Tests.Engine.Http
{
    /// <summary>
    /// Five records served two a page; each strategy must read all five and stop after the last
    /// page.
    /// </summary>
    public class PagingTests
    {
        /// <summary>
        /// JSON array of ids for positions from to from+count-1, cut off at five records. For
        /// example, Items(4, 2) gives [{"id":5}] and Items(5, 2) gives [].
        /// </summary>
        private static string Items(int from, int count)
        {
            return "[" + string.Join(",", Enumerable.Range(from, Math.Max(0, Math.Min(count, 5 - from))).Select(i => "{\"id\":" + (i + 1) + "}")) + "]";
        }

        /// <summary>
        /// Reads through HttpEndpointSource; the items array of each reply becomes rows, and the
        /// result is the total row count over all fetches.
        /// </summary>
        private static long Run(LocalHttpServer server, HttpPagingStrategy strategy, object offsetStrategy)
        {
            var options = new HttpReadOptions
            {
                HTTPURI = "items",
                HTTPVerb = "GET",
                HTTPContentType = "application/json",
                PagingStrategy = strategy,
                OffsetStrategy = offsetStrategy,
                ApplyContentTx = true,
                PayloadTxSettings = new Column2TableTxSettings { TxDocumentSourceColumn = "0", TxDocumentRootPath = "items" },
            };
            string conn = JsonConvert.SerializeObject(new { displayName = "HTTP", uri = server.BaseUrl, authType = "none" });
            var source = new HttpEndpointSource(conn, new InMemoryStagingArea(jobKey: "paging"), options);
            return source.Start(null, CancellationToken.None).Sum(f => f.Count);
        }

        /// <summary>
        /// A missing parameter gives the default; a non-numeric one throws in the handler and the
        /// server answers 500.
        /// </summary>
        private static int Arg(System.Net.HttpListenerRequest req, string name, int missing)
        {
            string v = req.QueryString[name];
            return v == null ? missing : int.Parse(v);
        }

        [Fact]
        public void Offset_WalksToTheLastPage()
        {
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(200, "{\"items\":" + Items(Arg(req, "offset", 0), 2) + "}")))
            {
                Assert.Equal(5, Run(server, HttpPagingStrategy.SimpleOffset, new HttpSimpleOffsetStrategy { URLOffsetParam = "offset" }));
                // The first request has no offset, and each next offset adds the rows received: 2,
                // 4, then 5 after the one-row page. The empty page at 5 ends the walk.
                Assert.Equal(new[] { "GET /items", "GET /items?offset=2", "GET /items?offset=4", "GET /items?offset=5" }, server.Requests.ToArray());
            }
        }

        [Fact]
        public void Page_WalksToTheLastPage()
        {
            // Pages start at 1; page p serves from position (p-1)*2.
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(200, "{\"items\":" + Items((Arg(req, "page", 1) - 1) * 2, 2) + "}")))
            {
                Assert.Equal(5, Run(server, HttpPagingStrategy.SimplePage, new HttpSimplePageStrategy { URLPageParam = "page" }));
                // Page 3 holds one row and page 4 is empty, which stops the walk; page 1 is sent
                // explicitly.
                Assert.Equal(new[] { "GET /items?page=1", "GET /items?page=2", "GET /items?page=3", "GET /items?page=4" }, server.Requests.ToArray());
            }
        }

        [Fact]
        public void Link_FollowsNextLinksToTheLastPage()
        {
            // Declared first so the handler can read BaseUrl; it is assigned before any request
            // arrives.
            LocalHttpServer server = null;
            using (server = new LocalHttpServer((req, body) =>
            {
                int from = Arg(req, "from", 0);
                // next becomes null once from+2 reaches 5, so the page at 4 carries no link.
                string next = from + 2 < 5 ? "\"" + server.BaseUrl + "/items?from=" + (from + 2) + "\"" : "null";
                return LocalHttpServer.Reply(200, "{\"items\":" + Items(from, 2) + ",\"paging\":{\"next\":" + next + "}}");
            }))
            {
                Assert.Equal(5, Run(server, HttpPagingStrategy.SimpleLink, new HttpSimpleLinkStrategy { URLPagePath = "paging.next" }));
                // Only three requests: a null next stops the walk without fetching an empty page.
                Assert.Equal(new[] { "GET /items", "GET /items?from=2", "GET /items?from=4" }, server.Requests.ToArray());
            }
        }

        [Fact]
        public void Link_StopsOnANullNextBesideTheData()
        {
            LocalHttpServer server = null;
            using (server = new LocalHttpServer((req, body) =>
            {
                int from = Arg(req, "from", 0);
                string next = from + 2 < 5 ? "\"" + server.BaseUrl + "/items?from=" + (from + 2) + "\"" : "null";
                // Here next sits at the root beside items, not nested.
                return LocalHttpServer.Reply(200, "{\"items\":" + Items(from, 2) + ",\"next\":" + next + "}");
            }))
            {
                Assert.Equal(5, Run(server, HttpPagingStrategy.SimpleLink, new HttpSimpleLinkStrategy { URLPagePath = "next" }));
                Assert.Equal(new[] { "GET /items", "GET /items?from=2", "GET /items?from=4" }, server.Requests.ToArray());
            }
        }

        [Fact]
        public void Token_SendsEachBookmarkToTheLastPage()
        {
            using (var server = new LocalHttpServer((req, body) =>
            {
                // The bookmark "bN" stands for position N.
                int from = req.QueryString["token"] == null ? 0 : int.Parse(req.QueryString["token"].Substring(1));
                string next = from + 2 < 5 ? "\"b" + (from + 2) + "\"" : "null";
                return LocalHttpServer.Reply(200, "{\"items\":" + Items(from, 2) + ",\"meta\":{\"next\":" + next + "}}");
            }))
            {
                Assert.Equal(5, Run(server, HttpPagingStrategy.Bookmark, new HttpTokenPagingStrategy { TokenPath = "meta.next", QueryParamName = "token" }));
                // The first request sends no token, and a null meta.next ends the walk.
                Assert.Equal(new[] { "GET /items", "GET /items?token=b2", "GET /items?token=b4" }, server.Requests.ToArray());
            }
        }
    }
}
