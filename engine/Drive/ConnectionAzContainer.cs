/*
 * Gives the sync engine access to Azure Blob Storage: containers play the role of folders and
 * blobs the role of files. The constructor reads a JSON settings string holding the account
 * connection string and a default container. Each operation builds a fresh BlobServiceClient from
 * that connection string, so calls share no client state. Null or empty container arguments
 * usually fall back to the default container through GetContainerNameToUse. Downloads land in
 * local temp files, and uploads carry over the metadata and tags of any blob they replace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage;
using Newtonsoft.Json;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive
{
    public class ConnectionAzContainer : Drive.BaseDriveConnection, Drive.IDriveConnection
    {
        /// <summary>
        /// Always true, matching the MustDownload flag that ListFiles sets on every file: blob
        /// content is read through a local copy made by GetFile, not in place.
        /// </summary>
        public bool MustDownload => true;
        public CancellationToken Token { get; private set; }
        public string StoreInternalName => "azcontainer";
        public string StoreDisplayName => "Azure Storage";
        public event ExecutionDebugOutputDelegate OnOutput;
        public string ConnectionString { get; set; }
        public string AzConnectionString { get; set; }
        /// <summary>
        /// The connectionString argument is JSON with "container" and "connectionString" fields.
        /// The original text stays in ConnectionString; the two parsed values go to
        /// DefaultPathOrContainer and AzConnectionString.
        /// </summary>
        public ConnectionAzContainer(string connectionString, CancellationToken token)
        {
            this.ConnectionString = connectionString;
            Token = token;
            // The parse is dynamic, so a missing field is only found when ToString runs on it, and
            // construction then throws.
            dynamic oConfig = JsonConvert.DeserializeObject(connectionString);
            this.DefaultPathOrContainer = oConfig.container.ToString();
            this.AzConnectionString = oConfig.connectionString.ToString();
        }
        /// <summary>
        /// Both null and "" fall back to the default, so GetContainerNameToUse(null) and
        /// GetContainerNameToUse("") give the container from the settings JSON, while "archive" is
        /// passed through unchanged.
        /// </summary>
        public string GetContainerNameToUse(string containerName)
        {
            string sRet = containerName;
            if (String.IsNullOrEmpty(containerName)) sRet = this.DefaultPathOrContainer;
            return sRet;
        }
        public string GetFile(string fileName)
        {
            return GetFile(fileName, this.PathOrContainerToUse);
        }
        public string GetFile(string fileName, string containerName)
        {
            // A GUID with its dashes removed gives a unique 32-character name, so separate
            // downloads never share a temp file.
            string sTmpFileName = Guid.NewGuid().ToString().Replace("-", "") + ".tmp";
            string sPath = Path.GetTempPath() + "\\" + sTmpFileName;
            return GetFile(fileName, containerName, sPath);
        }
        public string GetFile(string fileName, string containerName, string downloadPath)
        {
            // File.OpenWrite does not truncate an existing file. Without this delete, a shorter
            // download over an older, longer file would leave its trailing bytes behind.
            if (System.IO.File.Exists(downloadPath))
            {
                System.IO.File.Delete(downloadPath);
            }

            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient(GetContainerNameToUse(containerName));
            BlobClient blobClient = containerClient.GetBlobClient(fileName);
            OnOutput?.Invoke(null, "AzureContainer", MessageLevel.Debug, "Downloading TMP file from Blob " + blobClient.Uri.ToString() + " -> " + downloadPath);
            // The download is tied to the cancellation token given to the constructor. A missing
            // blob makes the SDK throw here, before any local file is created.
            BlobDownloadInfo downloadInfo = blobClient.Download(this.Token);
            using (FileStream os = System.IO.File.OpenWrite(downloadPath))
            {
                downloadInfo.Content.CopyTo(os);
                os.Close();
            }
            return downloadPath;
        }
        /// <summary>
        /// Uploads a local file as remoteFileName and replaces any blob of that name. The metadata
        /// and tags of the replaced blob are copied into the upload options so they are not lost.
        /// </summary>
        public void Copy(string localFileName, string remoteFileName, string containerName)
        {
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient(GetContainerNameToUse(containerName));
            BlobClient blobClient = containerClient.GetBlobClient(remoteFileName);
			BlobUploadOptions uploadOptions = new BlobUploadOptions();
            if (blobClient.Exists(Token))
            {
                // Reading properties and tags is best effort. If either call fails, the exception
                // is swallowed and the upload goes ahead with whatever options were already set.
                try
                {
                    var blobProperties = blobClient.GetProperties(null, Token);
                    if (blobProperties.Value != null)
                    {
                        uploadOptions.Metadata = blobProperties.Value.Metadata;
                    }
                }
                catch { }
                try
                {
                    var tags = blobClient.GetTags(null, Token);
                    if (tags.Value != null)
                    {
                        uploadOptions.Tags = tags.Value.Tags;
                    }
                }
                catch { }
            }
			OnOutput?.Invoke(null, "AzureContainer", MessageLevel.Debug, "Uploading TMP file to Blob " + localFileName + " -> " + blobClient.Uri.ToString());
            blobClient.Upload(localFileName, uploadOptions, Token);
        }
        public void Delete(string remoteFileName, string containerName)
        {
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient(GetContainerNameToUse(containerName));
            BlobClient blobClient = containerClient.GetBlobClient(remoteFileName);
            OnOutput?.Invoke(null, "AzureContainer", MessageLevel.Debug, "Deleting Blob " + blobClient.Uri.ToString());
            // DeleteIfExists makes deleting an absent blob a no-op instead of an error.
            blobClient.DeleteIfExists(DeleteSnapshotsOption.None, null, Token);
        }
        public void CreateContainerIfNotExists(string containerName)
        {
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient(GetContainerNameToUse(containerName));
            // Unlike the other calls, this one is not passed the cancellation token.
            containerClient.CreateIfNotExists();
        }
        public bool ContainerExists()
        {
            return ContainerExists(this.PathOrContainerToUse);
        }
        public bool ContainerExists(string containerName)
        {
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient(GetContainerNameToUse(containerName));
            // Exists returns a response wrapper, and Value is the actual boolean.
            var result = containerClient.Exists(Token).Value;
            return result;

        }
        public bool FileExists(string fileName)
        {
            return FileExists(fileName, this.PathOrContainerToUse);
        }
        public bool FileExists(string fileName, string containerName)
        {
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient(GetContainerNameToUse(containerName));
            BlobClient blobClient = containerClient.GetBlobClient(fileName);
            var result = blobClient.Exists(Token).Value;
            return result;
        }
        public string[] GetFiles()
        {
            return GetFiles(this.PathOrContainerToUse);
        }
        public string[] GetFiles(string container)
        {
            return GetFiles(container, null);
        }
        /// <summary>
        /// Returns blob names from one container, filtered by a VB Like pattern. Null or empty
        /// returns every blob.
        /// </summary>
        public string[] GetFiles(string container, string pattern)
        {
            List<String> fileList = new List<String>();
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient(GetContainerNameToUse(container));
            OnOutput?.Invoke(null, "AzureContainer", MessageLevel.Debug, "Getting list of blobs from " + containerClient.Uri.ToString());
            string sSearchStr = "";
            // A server-side prefix is used only when the pattern has a wildcard that is not its
            // first character. For "report_*.csv" the prefix becomes "report_". For "*.csv" or
            // "a.txt" it stays "", and the whole container is listed and filtered locally.
            if (!String.IsNullOrEmpty(pattern) && pattern.Length > 0 && !pattern.StartsWith("*") && !pattern.StartsWith("?") && (pattern.Contains("*") || pattern.Contains("?")))
            {
                try
                {
                    sSearchStr = pattern.Split(new char[] { '*', '?' })[0];
                }
                catch { }
            }

            var list = containerClient.GetBlobs(BlobTraits.None, BlobStates.None, sSearchStr, Token);

            foreach (BlobItem blob in list)
            {
                // LikeString with CompareMethod.Binary matches case-sensitively. Besides * and ?,
                // it also treats # and [...] as pattern syntax.
                if (String.IsNullOrEmpty(pattern) || Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(blob.Name, pattern, Microsoft.VisualBasic.CompareMethod.Binary))
                {
                    fileList.Add(blob.Name);
                }
            }

            return fileList.ToArray();
        }

        /// <summary>
        /// Returns files matching pattern that were modified after lastTsPointer. When
        /// includeSubdirectories is set, it searches every container in the account instead of only
        /// PathOrContainerToUse.
        /// </summary>
        public Drive.File.GenericFile[] ListFiles(string pattern, bool includeSubdirectories, string lastTsPointer, bool firstFileOnly = false)
        {
            List<Drive.File.GenericFile> fileList = new List<Drive.File.GenericFile>();
            List<string> containerList = new List<string>();
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            if (includeSubdirectories)
            {
                containerList = this.ListContainers();
                // The empty name is added once so it is also searched. Container names in this
                // loop do not pass through GetContainerNameToUse, so "" is not replaced by the
                // default container.
                if (!containerList.Contains("")) containerList.Add("");
            }
            else
            {
                containerList.Add(this.PathOrContainerToUse);
            }

            foreach (string container in containerList)
            {
                BlobContainerClient containerClient = blobServiceClient.GetBlobContainerClient(container);
                OnOutput?.Invoke(null, "AzureContainer", MessageLevel.Debug, "Getting list of blobs from " + containerClient.Uri.ToString());
                // An unparseable lastTsPointer makes DateTime.Parse throw. Null or empty means no
                // time filter, using DateTime.MinValue.
                DateTime lastModified = (!String.IsNullOrEmpty(lastTsPointer) ? DateTime.Parse(lastTsPointer) : DateTime.MinValue);
                string sSearchStr = "";
                // Derives the same prefix as GetFiles, for example "in_" from "in_*.xml".
                if (!String.IsNullOrEmpty(pattern) && pattern.Length > 0 && !pattern.StartsWith("*") && !pattern.StartsWith("?") && (pattern.Contains("*") || pattern.Contains("?")))
                {
                    try
                    {
                        sSearchStr = pattern.Split(new char[] { '*', '?' })[0];
                    }
                    catch { }
                }
                var list = containerClient.GetBlobs(BlobTraits.None, BlobStates.None, sSearchStr, Token);
                foreach (BlobItem blob in list)
                {
                    if (String.IsNullOrEmpty(pattern) || Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(blob.Name, pattern, Microsoft.VisualBasic.CompareMethod.Binary))
                    {
                        if (!String.IsNullOrEmpty(lastTsPointer) && blob.Properties.LastModified.HasValue)
                        {
                            var blobLastModified = blob.Properties.LastModified.Value.UtcDateTime;
                            // Only blobs strictly newer than the pointer are kept. A blob stamped
                            // exactly at the pointer time is skipped, so files seen in an earlier
                            // run are not returned again. The pointer goes through
                            // ToUniversalTime, so a pointer without a zone is read as local time.
                            if (blobLastModified <= lastModified.ToUniversalTime())
                            {
                                continue;
                            }
                        }

                        fileList.Add(new Drive.File.GenericFile()
                        {
                            FileName = blob.Name,
                            Container = container,
                            LastModified = blob.Properties.LastModified.Value.UtcDateTime,
                            Size = blob.Properties.ContentLength.Value,
                            MustDownload = true
                        });
                        // With firstFileOnly set, the inner loop stops at the first match. The
                        // check after the loop then stops the walk over the remaining containers.
                        if (firstFileOnly)
                        {
                            break;
                        }
                    }
                }
                if (firstFileOnly && fileList.Count > 0)
                {
                    break;
                }
            }
            return fileList.ToArray();
        }

        public List<string> GetContainers(string nameStartsWith = null)
        {
            return ListContainers(nameStartsWith);
        }
        public List<string> ListContainers()
        {
            return ListContainers(null);
        }
        public List<string> ListContainers(string nameStartsWith)
        {
            // "" is mapped to null so that an empty filter lists all containers instead of being
            // sent as a prefix.
            string prefix = (nameStartsWith == "" ? null : nameStartsWith);
            List<string> conList = new List<string>();
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            var list = blobServiceClient.GetBlobContainers(BlobContainerTraits.None, BlobContainerStates.None, prefix, Token);
            foreach (BlobContainerItem blob in list)
            {
                conList.Add(blob.Name);
            }
            return conList;
        }

        /// <summary>
        /// Blob listings are fetched lazily, so FirstOrDefault forces one real request. Bad
        /// credentials or an unreachable account show up as an exception, and the item itself is
        /// discarded.
        /// </summary>
        public void TryConnection()
        {
            BlobServiceClient blobServiceClient = new BlobServiceClient(this.AzConnectionString);
            var list = blobServiceClient.GetBlobContainers(BlobContainerTraits.None, BlobContainerStates.None, null, Token);
            var item = list.FirstOrDefault();
        }
    }
}
