/*
 * Runs HttpReadOperation and HttpConnection against a LocalHttpServer whose handler lambda gets
 * each request and its body and returns the reply. Reader builds a GET read with a JSON content
 * type from a connection JSON string and a path, with a new HttpConnection on each call. The tests
 * cover the shape of a reply table, errors, reading what the connection editor saves, bearer token
 * fetch and refresh, per-connection keys under concurrency, the shared HttpClient cache and both
 * call throttling modes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALBEFEN.DataSync.Http;
using ZALBEFEN.DataSync.Http.OAuth;

namespace Tests.Engine.Http
{
    public class HttpReadTests
    {
        private static HttpReadOperation Reader(string connection, string path)
        {
            var options = new HttpReadOptions { HTTPURI = path, HTTPVerb = "GET", HTTPContentType = "application/json" };
            return new HttpReadOperation(options, new HttpConnection(connection));
        }

        [Fact]
        public void Get_ReadsTheReplyIntoADataTable()
        {
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(200, "{\"items\":[{\"id\":1}]}")))
            {
                string conn = JsonConvert.SerializeObject(new { displayName = "HTTP", uri = server.BaseUrl, authType = "none" });
                var table = Reader(conn, "/orders?x=1").Peek();

                Assert.Equal(1, table.Rows.Count);
                // The whole body lands as raw text in the payload column, with the status code in
                // statusCode, and there is one row for the one call.
                Assert.Equal("{\"items\":[{\"id\":1}]}", table.Rows[0]["payload"]);
                Assert.Equal(200, table.Rows[0]["statusCode"]);
                // The server records one "VERB path" entry, and the query string arrives
                // unchanged.
                Assert.Equal("GET /orders?x=1", server.Requests.Single());
            }
        }

        [Fact]
        public void Get_ErrorStatusThrowsWithTheServiceMessage()
        {
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(404, "{\"error\":{\"message\":\"no such order\"}}")))
            {
                string conn = JsonConvert.SerializeObject(new { displayName = "HTTP", uri = server.BaseUrl, authType = "none" });
                // A path given with no leading slash is still joined to the base URL, and the 404
                // reply makes Peek throw.
                var ex = Assert.ThrowsAny<Exception>(() => Reader(conn, "orders").Peek());
                // The exception message must carry error.message from the JSON error body.
                Assert.Contains("no such order", ex.Message);
            }
        }

        [Fact]
        public void EditorConnection_IsReadBackByTheEngine()
        {
            // What the connection editor saves (BuildConnection) must be what HttpConnection reads.
            object saved = HttpConnection.BuildConnection("k1", "HTTP", "apikey", "X-Key", "secret", "http://127.0.0.1:1/api", true, false,
                true, 5, 1, 2, true, true, 100, 2, 1, false, true, null);
            // The saved object goes through JSON, as it would in storage, before HttpConnection
            // parses it.
            var conn = new HttpConnection(JsonConvert.SerializeObject(saved));

            Assert.Equal("secret", conn.Secret);
            Assert.True(conn.SendKeyAsQueryString);
            Assert.Equal(5, conn.ThrottlingCallsLimit.MaxRate);
            // The throttle test's comment says rateWindow 0 is per second, so this argument list
            // selects the minute window instead.
            Assert.Equal(ZALBEFEN.DataSync.Throttling.RateTimeWindow.Minute, conn.ThrottlingCallsLimit.RateWindow);
            Assert.Equal(2, conn.ThrottlingCallsLimit.Units);
            Assert.Equal(100, conn.ThrottlingKBLimit.MaxRate);
        }

        [Fact]
        public void Bearer_TokenIsFetchedThenRefreshedWhenRejected()
        {
            // current is the only token the server accepts, and issued counts the tokens handed
            // out so far.
            string current = null;
            int issued = 0;
            using (var server = new LocalHttpServer((req, body) =>
            {
                if (req.Url.AbsolutePath == "/token")
                {
                    var form = body.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
                    // Credentials must match, and a refresh is accepted only with the refresh
                    // token from the latest issue: after t1 and r1, only "r1" works.
                    bool ok = form["client_id"] == "cid" && form["client_secret"] == "csecret" && form.ContainsKey("grant_type")
                        && (form["grant_type"] == "client_credentials" || (form["grant_type"] == "refresh_token" && form.ContainsKey("refresh_token") && form["refresh_token"] == "r" + issued));
                    if (!ok) return LocalHttpServer.Reply(400, "{\"error\":\"invalid_grant\"}");
                    issued++;
                    current = "t" + issued;
                    return LocalHttpServer.Reply(200, "{\"access_token\":\"" + current + "\",\"refresh_token\":\"r" + issued + "\",\"expires_in\":3600,\"token_type\":\"Bearer\"}");
                }
                // Any other path needs the current bearer token, and any other token gets a 401.
                return req.Headers["Authorization"] == "Bearer " + current ? LocalHttpServer.Reply(200, "{\"ok\":true}") : LocalHttpServer.Reply(401, "");
            }))
            {
                var oauth = new OAuthSettings
                {
                    OAuthTokenURL = server.BaseUrl + "/token",
                    Client_Value = "cid",
                    ClientSecret = "csecret",
                    SavedPayload = "grant_type={grant_type}&client_id={client_id}&client_secret={client_secret}",
                    OAuthConfig = new { token_behavior = new { method = "POST", grant_type = "client_credentials" } },
                };
                // The first token comes from the client_credentials grant, so issued becomes 1 and
                // the reply holds t1 and r1.
                BearerTokenResult first = HttpConnection.GetBearerToken(oauth);
                Assert.Equal("t1", first.Token);
                Assert.Equal("r1", first.RefreshToken);

                oauth.BearerToken = first.Token;
                oauth.RefreshToken = first.RefreshToken;
                string conn = JsonConvert.SerializeObject(new { displayName = "HTTP", key = "c1", uri = server.BaseUrl, authType = "bearer", keyName = "", keyVal = first.Token, encodePwd64 = false, oauth });
                var read = Reader(conn, "data");
                Assert.Equal("{\"ok\":true}", read.Peek().Rows[0]["payload"]);

                // Setting current to "expired" makes the server reject t1 with a 401, so the
                // reader has to refresh with r1, which gives t2 and r2, and then retry.
                current = "expired";
                BearerTokenResult raised = null;
                // The handler keeps the result the reader raises, so the test can check the new
                // token was reported.
                read.OnTokenBearerChange2 += (key, result) => raised = result;
                var table = read.Peek();

                // Status 200 on the retried call shows that the refresh and retry happened inside
                // a single Peek.
                Assert.Equal(200, table.Rows[0]["statusCode"]);
                Assert.Equal("t2", read.Connection.Secret);
                Assert.Equal("r2", read.Connection.OAuthSettings.RefreshToken);
                Assert.Equal("t2", raised?.Token);
            }
        }

        [Fact]
        public void Concurrent_CallsOnOnePathKeepTheirOwnKey()
        {
            // The reply is 200 only when the X-Key header matches the k query value, so a key
            // leaking into another connection's concurrent call gives a 403 and makes that Peek
            // throw.
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(req.Headers["X-Key"] == req.QueryString["k"] ? 200 : 403, "{}")))
            {
                // Two connections, each with its own key, read the same path at once.
                System.Threading.Tasks.Parallel.For(0, 200, new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = 8 }, i =>
                {
                    // Even i uses key "a" and odd i uses key "b", so both keys share the same path
                    // at once.
                    string k = i % 2 == 0 ? "a" : "b";
                    Reader(JsonConvert.SerializeObject(new { displayName = "HTTP", uri = server.BaseUrl, authType = "apikey", useQuery = false, keyName = "X-Key", keyVal = k, encodePwd64 = false }), "same?k=" + k).Peek();
                });
            }
        }

        [Fact]
        public void DistinctPathsAndHeaders_ShareOneCachedClient()
        {
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(200, "{}")))
            {
                string conn = JsonConvert.SerializeObject(new { displayName = "HTTP", uri = server.BaseUrl, authType = "none" });
                for (int i = 0; i < 5; i++)
                {
                    // Each pass sends a different path and a different X-Row header.
                    var options = new HttpReadOptions { HTTPURI = "items/" + i, HTTPVerb = "GET", HTTPContentType = "application/json", HTTPHeaders = "[{\"Key\":\"X-Row\",\"Value\":\"" + i + "\"}]" };
                    new HttpReadOperation(options, new HttpConnection(conn)).Peek();
                }
                // Exactly one cache key contains this server's port, so paths and headers do not
                // add new clients.
                Assert.Single(HttpOperation.HttpClientConnections.Keys, k => k.Contains(":" + server.Port));
            }
        }

        [Fact]
        public void Throttle_HoldsBackCallsOverTheLimit()
        {
            using (var server = new LocalHttpServer((req, body) => LocalHttpServer.Reply(200, "{}")))
            {
                // 2 calls per second, not bursting: one call every half second.
                string conn = JsonConvert.SerializeObject(new { displayName = "HTTP", uri = server.BaseUrl, authType = "apikey", useQuery = false, keyName = "X-Key", keyVal = "k", encodePwd64 = false,
                    throttlingCallsLimit = new { maxRate = 2, rateWindow = 0, units = 1 } });
                var read = Reader(conn, "t");
                var watch = Stopwatch.StartNew();
                // Three calls at half-second spacing end about 1.0 s after the first one, and the
                // 0.9 s check leaves room for timer slack.
                for (int i = 0; i < 3; i++) read.Peek();
                watch.Stop();

                Assert.True(watch.Elapsed.TotalSeconds >= 0.9, watch.Elapsed.ToString());
                Assert.True(read.Connection.ThrottlingEngineCallsLimit.LastThrottled);
                // Throttling delays calls but drops none, so all three reach the server.
                Assert.Equal(3, server.Requests.Count);
            }
        }

        [Fact]
        public void Throttle_BurstingLetsTheWholeAllowanceThroughThenWaits()
        {
            // Bursting is on, with 2 calls per one-second window.
            var engine = new ZALBEFEN.DataSync.Throttling.RateLimitingEngine(2, ZALBEFEN.DataSync.Throttling.RateTimeWindow.Second, 1, true);
            engine.Increment(System.Threading.CancellationToken.None);
            engine.Increment(System.Threading.CancellationToken.None);
            // The first two calls use up the allowance at once, without waiting.
            Assert.False(engine.LastThrottled);
            engine.Increment(System.Threading.CancellationToken.None);
            // The third call must wait out most of the window, so the wait is longer than the
            // half-second spacing used without bursting.
            Assert.True(engine.LastThrottled);
            Assert.True(engine.LastThrottleDuration.TotalSeconds > 0.5);
        }
    }
}
