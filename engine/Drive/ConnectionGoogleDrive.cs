using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALBEFEN.DataSync.Drive.File;
using ZALBEFEN.DataSync.Http;

namespace ZALBEFEN.DataSync.Drive
{
    /// <summary>
    /// Drive store on Google Drive: service "googledrive", over the Drive v3 REST API. The
    /// connection holds "httpConnection" (endpoint URI, bearer token, OAuth settings and
    /// throttling, as an HttpConnection) and "includeSharedFolders". A container is a folder path
    /// from My Drive's root ("a/b"); an empty container is the root itself.
    /// </summary>
    public class ConnectionGoogleDrive : BaseDriveConnection, IDriveConnection
    {
        private const string FolderMimeType = "application/vnd.google-apps.folder";
        private const string FileFields = "nextPageToken,files(id,name,mimeType,modifiedTime,size)";

        private readonly HttpClient _client = new HttpClient();

        public ConnectionGoogleDrive(string connectionString, CancellationToken token)
        {
            ConnectionString = connectionString;
            Token = token;
            dynamic cs = JsonConvert.DeserializeObject(connectionString);
            // The HTTP settings arrive as a JSON object; HttpConnection is built from its text.
            HttpConnection = new HttpConnection(JsonConvert.SerializeObject(cs.httpConnection));
            IncludeSharedFolders = cs.includeSharedFolders != null && (bool)cs.includeSharedFolders;
            BaseUri = HttpConnection.URI.TrimEnd('/');
            // Uploads go to the same API under "/upload", e.g. https://host/upload/drive/v3.
            Uri u = new Uri(BaseUri);
            UploadUri = u.GetLeftPart(UriPartial.Authority) + "/upload" + u.AbsolutePath.TrimEnd('/');
            DefaultPathOrContainer = "";
        }

        public CancellationToken Token { get; private set; }

        public HttpConnection HttpConnection { get; private set; }

        public bool IncludeSharedFolders { get; private set; }

        public string BaseUri { get; private set; }

        public string UploadUri { get; private set; }

        /// <summary>
        /// Files are always fetched to a local temporary file before use.
        /// </summary>
        public bool MustDownload => true;

        public string StoreInternalName => "googledrive";

        public string StoreDisplayName => "Google Drive";

        public string ConnectionString { get; set; }

        public event ExecutionDebugOutputDelegate OnOutput;

        public string GetContainerNameToUse(string containerName)
        {
            return string.IsNullOrEmpty(containerName) ? PathOrContainerToUse : containerName;
        }

        #region HTTP
        /// <summary>
        /// Sends with the connection's credentials and throttling. A 401 refreshes the OAuth token
        /// once and resends; any other failure throws with the service's reply.
        /// </summary>
        private HttpResponseMessage Send(HttpMethod method, string uri, byte[] body = null, string contentType = null)
        {
            for (int attempt = 0; ; attempt++)
            {
                var request = new HttpRequestMessage(method, HttpConnection.SetAuthentication(_client, uri));
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
                }
                if (HttpConnection.ThrottlingEngineCallsLimit != null) HttpConnection.ThrottlingEngineCallsLimit.Increment(Token);
                if (body != null && HttpConnection.ThrottlingEngineKBLimit != null) HttpConnection.ThrottlingEngineKBLimit.Increment(body.Length / 1024.0, Token);
                HttpResponseMessage response = _client.SendAsync(request, Token).GetAwaiter().GetResult();
                if (response.StatusCode == HttpStatusCode.Unauthorized && attempt == 0 && HttpConnection.RefreshTokenIfNeeded())
                    continue;
                if (!response.IsSuccessStatusCode)
                    throw new Exception(string.Format("Google Drive call failed: {0} {1} {2}", (int)response.StatusCode, response.ReasonPhrase, response.Content.ReadAsStringAsync().GetAwaiter().GetResult()));
                return response;
            }
        }

        private JObject SendJson(HttpMethod method, string uri, JObject body = null)
        {
            byte[] data = body == null ? null : Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
            return JObject.Parse(Send(method, uri, data, "application/json").Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }

        /// <summary>
        /// Query string for shared drives: calls on an item support them, listings also include
        /// their items.
        /// </summary>
        private string SharedDrives(bool listing)
        {
            return IncludeSharedFolders ? "&supportsAllDrives=true" + (listing ? "&includeItemsFromAllDrives=true" : "") : "";
        }

        private static string Quote(string value)
        {
            return "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }
        #endregion

        #region Drive items
        /// <summary>
        /// Items directly in a folder, not trashed, with an optional extra query (" and ...").
        /// </summary>
        private List<JObject> ListChildren(string folderId, string extraQuery)
        {
            List<JObject> items = new List<JObject>();
            string pageToken = null;
            do
            {
                string q = Quote(folderId) + " in parents and trashed=false" + extraQuery;
                string uri = BaseUri + "/files?q=" + Uri.EscapeDataString(q) + "&fields=" + Uri.EscapeDataString(FileFields) + "&pageSize=1000" + SharedDrives(true)
                    + (pageToken == null ? "" : "&pageToken=" + Uri.EscapeDataString(pageToken));
                JObject page = SendJson(HttpMethod.Get, uri);
                items.AddRange(page["files"].Children<JObject>());
                pageToken = (string)page["nextPageToken"];
            } while (!string.IsNullOrEmpty(pageToken));
            return items;
        }

        /// <summary>
        /// Walks the folder path from the root by name; a missing folder gives null, or is made
        /// when create is set.
        /// </summary>
        private string FolderId(string container, bool create)
        {
            string id = "root";
            foreach (string name in (GetContainerNameToUse(container) ?? "").Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                JObject folder = ListChildren(id, " and mimeType=" + Quote(FolderMimeType) + " and name=" + Quote(name)).FirstOrDefault();
                if (folder == null)
                {
                    if (!create) return null;
                    OnOutput?.Invoke(null, "GoogleDrive", MessageLevel.Debug, "Creating folder " + name);
                    folder = SendJson(HttpMethod.Post, BaseUri + "/files?fields=id" + SharedDrives(false),
                        new JObject { ["name"] = name, ["mimeType"] = FolderMimeType, ["parents"] = new JArray(id) });
                }
                id = (string)folder["id"];
            }
            return id;
        }

        private JObject FindFile(string fileName, string container)
        {
            string folderId = FolderId(container, false);
            if (folderId == null) return null;
            return ListChildren(folderId, " and mimeType!=" + Quote(FolderMimeType) + " and name=" + Quote(fileName)).FirstOrDefault();
        }
        #endregion

        public void TryConnection()
        {
            // One listing call: a wrong token or endpoint throws here.
            SendJson(HttpMethod.Get, BaseUri + "/files?pageSize=1&fields=" + Uri.EscapeDataString("files(id)") + SharedDrives(true));
        }

        public bool ContainerExists()
        {
            return ContainerExists(null);
        }

        public bool ContainerExists(string containerName)
        {
            return FolderId(containerName, false) != null;
        }

        public void CreateContainerIfNotExists(string containerName)
        {
            FolderId(containerName, true);
        }

        /// <summary>
        /// Names of the folders in the default folder that start with the given text (all when
        /// empty).
        /// </summary>
        public List<string> GetContainers(string nameStartsWith = null)
        {
            string folderId = FolderId(null, false);
            if (folderId == null) return new List<string>();
            return ListChildren(folderId, " and mimeType=" + Quote(FolderMimeType))
                .Select(p => (string)p["name"])
                .Where(n => string.IsNullOrEmpty(nameStartsWith) || n.StartsWith(nameStartsWith))
                .ToList();
        }

        /// <summary>
        /// Uploads into the folder (made when missing). A file of that name is replaced in place;
        /// otherwise the file is created first and its content uploaded next.
        /// </summary>
        public void Copy(string localFileName, string remoteFileName, string container)
        {
            string folderId = FolderId(container, true);
            JObject existing = ListChildren(folderId, " and mimeType!=" + Quote(FolderMimeType) + " and name=" + Quote(remoteFileName)).FirstOrDefault();
            string id = existing != null ? (string)existing["id"]
                : (string)SendJson(HttpMethod.Post, BaseUri + "/files?fields=id" + SharedDrives(false), new JObject { ["name"] = remoteFileName, ["parents"] = new JArray(folderId) })["id"];
            OnOutput?.Invoke(null, "GoogleDrive", MessageLevel.Debug, "Uploading TMP file to Google Drive " + localFileName + " -> " + GetContainerNameToUse(container) + "/" + remoteFileName);
            Send(new HttpMethod("PATCH"), UploadUri + "/files/" + id + "?uploadType=media" + SharedDrives(false), System.IO.File.ReadAllBytes(localFileName), "application/octet-stream");
        }

        /// <summary>
        /// A file that does not exist is not an error.
        /// </summary>
        public void Delete(string remoteFileName, string container)
        {
            JObject file = FindFile(remoteFileName, container);
            if (file == null) return;
            OnOutput?.Invoke(null, "GoogleDrive", MessageLevel.Debug, "Deleting Google Drive file " + GetContainerNameToUse(container) + "/" + remoteFileName);
            Send(HttpMethod.Delete, BaseUri + "/files/" + (string)file["id"] + (IncludeSharedFolders ? "?supportsAllDrives=true" : ""));
        }

        public bool FileExists(string fileName)
        {
            return FileExists(fileName, null);
        }

        public bool FileExists(string fileName, string containerName)
        {
            return FindFile(fileName, containerName) != null;
        }

        public string GetFile(string fileName)
        {
            return GetFile(fileName, null);
        }

        public string GetFile(string fileName, string container)
        {
            // A GUID name keeps concurrent downloads into the temp folder from colliding.
            return GetFile(fileName, container, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".tmp"));
        }

        public string GetFile(string fileName, string container, string localTmpFile)
        {
            JObject file = FindFile(fileName, container);
            if (file == null)
                throw new FileNotFoundException("Google Drive file not found: " + GetContainerNameToUse(container) + "/" + fileName);
            OnOutput?.Invoke(null, "GoogleDrive", MessageLevel.Debug, "Downloading TMP file from Google Drive " + GetContainerNameToUse(container) + "/" + fileName + " -> " + localTmpFile);
            HttpResponseMessage response = Send(HttpMethod.Get, BaseUri + "/files/" + (string)file["id"] + "?alt=media" + SharedDrives(false));
            using (FileStream os = System.IO.File.Create(localTmpFile))
            {
                response.Content.CopyToAsync(os).GetAwaiter().GetResult();
            }
            return localTmpFile;
        }

        public string[] GetFiles()
        {
            return GetFiles(null);
        }

        public string[] GetFiles(string container)
        {
            return GetFiles(container, null);
        }

        public string[] GetFiles(string container, string pattern)
        {
            string folderId = FolderId(container, false);
            if (folderId == null) return new string[0];
            return ListFiles(folderId, GetContainerNameToUse(container), pattern, false, DateTime.MinValue).Select(p => p.FileName).ToArray();
        }

        /// <summary>
        /// Files in the folder (and its subfolders when asked) whose names match the Like pattern
        /// (case-sensitive) and that changed strictly after sinceDate.
        /// </summary>
        private List<GenericFile> ListFiles(string folderId, string folderPath, string pattern, bool includeSubdirectories, DateTime sinceDate)
        {
            List<GenericFile> files = new List<GenericFile>();
            foreach (JObject item in ListChildren(folderId, ""))
            {
                string name = (string)item["name"];
                if ((string)item["mimeType"] == FolderMimeType)
                {
                    if (includeSubdirectories)
                        files.AddRange(ListFiles((string)item["id"], (string.IsNullOrEmpty(folderPath) ? "" : folderPath + "/") + name, pattern, true, sinceDate));
                    continue;
                }
                DateTime modified = item["modifiedTime"] == null ? DateTime.MinValue : ((DateTime)item["modifiedTime"]).ToUniversalTime();
                if (sinceDate != DateTime.MinValue && modified <= sinceDate)
                    continue;
                if (!string.IsNullOrEmpty(pattern) && !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(name, pattern, Microsoft.VisualBasic.CompareMethod.Binary))
                    continue;
                files.Add(new GenericFile
                {
                    FileName = name,
                    Container = folderPath,
                    FileId = (string)item["id"],
                    ContainerId = folderId,
                    LastModified = modified,
                    Size = item["size"] == null ? 0 : (long)item["size"],
                    MustDownload = true
                });
            }
            return files;
        }

        /// <summary>
        /// A pattern may start with subfolders ("sub/*.csv"). lastTsPointer is a UTC time in
        /// round-trip form; only files modified after it are listed, oldest first.
        /// </summary>
        public GenericFile[] ListFiles(string pattern, bool includeSubdirectories, string lastTsPointer, bool firstFileOnly)
        {
            pattern = string.IsNullOrEmpty(pattern) ? "" : pattern.Replace('\\', '/');
            DateTime since = string.IsNullOrEmpty(lastTsPointer) ? DateTime.MinValue
                : DateTime.Parse(lastTsPointer, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
            string folder = PathOrContainerToUse ?? "";
            if (pattern.Contains("/"))
            {
                folder = (folder.Length > 0 ? folder.TrimEnd('/') + "/" : "") + pattern.Substring(0, pattern.LastIndexOf('/'));
                pattern = pattern.Substring(pattern.LastIndexOf('/') + 1);
            }
            string folderId = FolderId(folder, false);
            if (folderId == null) return new GenericFile[0];
            OnOutput?.Invoke(null, "GoogleDrive", MessageLevel.Debug, "Getting list of files from Google Drive folder " + folder);
            var files = ListFiles(folderId, folder, pattern, includeSubdirectories, since).OrderBy(f => f.LastModified).ThenBy(f => f.FileName);
            return firstFileOnly ? files.Take(1).ToArray() : files.ToArray();
        }
    }
}
