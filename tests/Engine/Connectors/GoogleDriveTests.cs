using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tests.Engine.Http;
using Xunit;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Http;

namespace Tests.Engine.Connectors
{
    /// <summary>
    /// ConnectionGoogleDrive against a local stand-in for the few Drive v3 calls it makes
    /// (name-query listing, create, media upload, download, delete).
    /// </summary>
    public class GoogleDriveTests
    {
        /// <summary>
        /// One file or folder in the fake store; the dictionary key is its id.
        /// </summary>
        private class Item { public string Name, Parent, MimeType, Content = ""; }

        private static Tuple<int, string> FakeDrive(Dictionary<string, Item> items, System.Net.HttpListenerRequest req, string body)
        {
            // Only the token configured in the test is accepted; any other header gets 401.
            if (req.Headers["Authorization"] != "Bearer tok-1") return LocalHttpServer.Reply(401, "{}");
            string path = req.Url.AbsolutePath;
            // The id is the last path segment after "/files/"; listing calls have none and get
            // null.
            string id = path.Contains("/files/") ? path.Substring(path.LastIndexOf('/') + 1) : null;
            // The dictionary is shared with the test, so every access is made under its lock.
            lock (items)
            {
                if (req.HttpMethod == "GET" && id == null)
                {
                    string q = req.QueryString["q"] ?? "";
                    // The q parameter is read as a leading "'x' in parents" clause, a name with
                    // backslash-escaped quotes, and a mimeType clause with = or !=; an empty
                    // parent matches every item.
                    string parent = Regex.Match(q, @"^'([^']*)' in parents").Groups[1].Value;
                    Match name = Regex.Match(q, @"name='((?:[^'\\]|\\.)*)'");
                    Match mime = Regex.Match(q, @"mimeType(!?=)'([^']*)'");
                    var files = items.Where(p => parent == "" || p.Value.Parent == parent)
                        .Where(p => !name.Success || p.Value.Name == Regex.Unescape(name.Groups[1].Value))
                        .Where(p => !mime.Success || (p.Value.MimeType == mime.Groups[2].Value) == (mime.Groups[1].Value == "="))
                        .Select(p => new JObject { ["id"] = p.Key, ["name"] = p.Value.Name, ["mimeType"] = p.Value.MimeType, ["modifiedTime"] = "2024-05-01T10:00:00.000Z", ["size"] = p.Value.Content.Length.ToString() });
                    return LocalHttpServer.Reply(200, new JObject { ["files"] = new JArray(files) }.ToString());
                }
                if (req.HttpMethod == "POST")
                {
                    JObject meta = JObject.Parse(body);
                    // New ids are "id" plus the current item count: id0, id1, and so on.
                    string newId = "id" + items.Count;
                    // Items created without a mimeType in their metadata are stored as text/plain.
                    items[newId] = new Item { Name = (string)meta["name"], Parent = (string)meta["parents"][0], MimeType = (string)meta["mimeType"] ?? "text/plain" };
                    return LocalHttpServer.Reply(200, "{\"id\":\"" + newId + "\"}");
                }
                // Media upload replaces the content of an existing item by id.
                if (req.HttpMethod == "PATCH" && path.StartsWith("/upload/drive/v3/files/")) { items[id].Content = body; return LocalHttpServer.Reply(200, "{}"); }
                if (req.HttpMethod == "GET" && req.QueryString["alt"] == "media") return LocalHttpServer.Reply(200, items[id].Content);
                if (req.HttpMethod == "DELETE") { items.Remove(id); return LocalHttpServer.Reply(204, ""); }
            }
            return LocalHttpServer.Reply(404, "{}");
        }

        [Fact]
        public void FilePutListedAndReadBack()
        {
            var items = new Dictionary<string, Item>();
            using (var server = new LocalHttpServer((req, body) => FakeDrive(items, req, body)))
            {
                // The store's JSON as ucGoogleDriveStore and FormCloudStoreConnection save it.
                object http = HttpConnection.BuildConnection("", "HTTP", "Bearer", "", "tok-1", server.BaseUrl + "/drive/v3",
                    false, false, false, 0, 0, 1, false, false, 0, 0, 1, false, false, oAuth: null);
                string cs = JsonConvert.SerializeObject(new { name = "googledrive", friendlyName = "Google Drive", storeType = "Google Drive", httpConnection = http, includeSharedFolders = false, service = "googledrive" });
                IDriveConnection drive = DriveManager.Get(cs, CancellationToken.None);
                Assert.IsType<ConnectionGoogleDrive>(drive);
                drive.TryConnection();

                string local = Path.GetTempFileName();
                File.WriteAllText(local, "id,name\n1,alpha\n");
                // The same name is copied twice; reading back must give the second content.
                drive.Copy(local, "orders.csv", "exports/daily");
                File.WriteAllText(local, "id,name\n2,beta\n");
                drive.Copy(local, "orders.csv", "exports/daily");
                drive.Copy(local, "notes.txt", "exports/daily");

                Assert.True(drive.ContainerExists("exports/daily"));
                // A null parent lists only top-level containers, so the nested "exports/daily"
                // shows up as "exports".
                Assert.Equal(new[] { "exports" }, drive.GetContainers(null));
                Assert.Equal(new[] { "orders.csv" }, drive.GetFiles("exports/daily", "*.csv"));
                Assert.Equal("id,name\n2,beta\n", File.ReadAllText(drive.GetFile("orders.csv", "exports/daily")));
                var listed = drive.ListFiles("exports/daily/*.csv", false, null, false).Single();
                // The container is reported as the full nested path.
                Assert.Equal("exports/daily", listed.Container);

                drive.Delete("orders.csv", "exports/daily");
                Assert.False(drive.FileExists("orders.csv", "exports/daily"));
            }
        }
    }
}
