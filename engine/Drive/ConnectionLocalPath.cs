using ZALBEFEN.DataSync.Drive.File;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive
{
    /// <summary>
    /// Drive store on a local (or mounted) folder: service "localpath". The container is the
    /// folder path (the job's path override); an optional "localpath" value is the default folder.
    /// Files are used in place, so nothing is downloaded.
    /// </summary>
    public class ConnectionLocalPath : BaseDriveConnection, IDriveConnection
    {
        public ConnectionLocalPath(string connectionString, CancellationToken token)
        {
            ConnectionString = connectionString;
            dynamic cs = JsonConvert.DeserializeObject(connectionString);
            DefaultPathOrContainer = cs.localpath?.ToString() ?? "";
            this.Token = token;
        }

        public CancellationToken Token { get; private set; }

        public bool MustDownload => false;

        public string StoreInternalName => "localpath";

        public string StoreDisplayName => "Local Path";

        public string ConnectionString { get; set; }

        public event ExecutionDebugOutputDelegate OnOutput;

        private string Folder(string container)
        {
            return string.IsNullOrEmpty(container) ? (PathOrContainerToUse ?? "") : container;
        }

        /// <summary>
        /// Checks the folder when one is set; without one the folder comes with each job.
        /// </summary>
        public void TryConnection()
        {
            if (!string.IsNullOrEmpty(PathOrContainerToUse) && !ContainerExists())
                throw new DirectoryNotFoundException("Folder not found: " + PathOrContainerToUse);
        }

        public bool ContainerExists()
        {
            return ContainerExists(null);
        }

        public bool ContainerExists(string containerName)
        {
            return Directory.Exists(Folder(containerName));
        }

        public void CreateContainerIfNotExists(string containerName)
        {
            Directory.CreateDirectory(Folder(containerName));
        }

        /// <summary>
        /// Subfolders of the default folder whose names match the Like pattern (all when empty).
        /// </summary>
        public List<string> GetContainers(string nameStartsWith)
        {
            return Directory.GetDirectories(Folder(null)).Select(Path.GetFileName)
                .Where(d => string.IsNullOrEmpty(nameStartsWith) || Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(d, nameStartsWith, Microsoft.VisualBasic.CompareMethod.Binary))
                .ToList();
        }

        public void Copy(string localFileName, string remoteFileName, string container)
        {
            string folder = Folder(container);
            Directory.CreateDirectory(folder);
            System.IO.File.Copy(localFileName, Path.Combine(folder, remoteFileName), true);
        }

        public void Delete(string remoteFileName, string container)
        {
            System.IO.File.Delete(Path.Combine(Folder(container), remoteFileName));
        }

        public bool FileExists(string fileName)
        {
            return FileExists(fileName, null);
        }

        public bool FileExists(string fileName, string containerName)
        {
            return System.IO.File.Exists(Path.Combine(Folder(containerName), fileName));
        }

        public string GetFile(string fileName)
        {
            return GetFile(fileName, null);
        }

        public string GetFile(string fileName, string container)
        {
            return GetFile(fileName, container, null);
        }

        /// <summary>
        /// The file's own path; with a temp file name, a copy is made there and its name returned.
        /// </summary>
        public string GetFile(string fileName, string container, string localTmpFile)
        {
            string path = Path.Combine(Folder(container), fileName);
            if (localTmpFile == null)
                return path;
            System.IO.File.Copy(path, localTmpFile, true);
            return localTmpFile;
        }

        public string[] GetFiles()
        {
            return GetFiles(null);
        }

        public string[] GetFiles(string pattern)
        {
            return GetFiles(null, pattern);
        }

        public string[] GetFiles(string container, string pattern)
        {
            return GetFiles(container, pattern, DateTime.MinValue, false).Select(p => Path.GetFileName(p.FileName)).ToArray();
        }

        /// <summary>
        /// Files strictly newer than sinceDate whose names match the Like pattern (case-sensitive).
        /// FileName is the full path, as the readers open it directly.
        /// </summary>
        private GenericFile[] GetFiles(string container, string pattern, DateTime sinceDate, bool includeSubdirectories)
        {
            string folder = Folder(container);
            if (!Directory.Exists(folder))
                return new GenericFile[0];
            return new DirectoryInfo(folder).GetFiles("*", includeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Where(f => f.LastWriteTimeUtc > sinceDate)
                .Where(f => string.IsNullOrEmpty(pattern) || Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(f.Name, pattern, Microsoft.VisualBasic.CompareMethod.Binary))
                .OrderBy(f => f.LastWriteTimeUtc).ThenBy(f => f.FullName)
                .Select(f => new GenericFile
                {
                    FileName = f.FullName,
                    Container = f.DirectoryName,
                    LastModified = f.LastWriteTimeUtc,
                    MustDownload = false,
                    Size = f.Length,
                    TmpReadyForUse = false
                }).ToArray();
        }

        /// <summary>
        /// A pattern may start with subfolders ("sub/*.csv"). lastTsPointer is a UTC time in
        /// round-trip form; only files modified after it are listed.
        /// </summary>
        public GenericFile[] ListFiles(string pattern, bool includeSubdirectories, string lastTsPointer, bool firstFileOnly)
        {
            pattern = string.IsNullOrEmpty(pattern) ? "" : pattern.Replace('\\', '/');
            DateTime since = string.IsNullOrEmpty(lastTsPointer) ? DateTime.MinValue
                : DateTime.Parse(lastTsPointer, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
            string folder = Folder(null);
            if (pattern.Contains("/"))
            {
                folder = Path.Combine(folder, pattern.Substring(0, pattern.LastIndexOf('/')));
                pattern = pattern.Substring(pattern.LastIndexOf('/') + 1);
            }
            var files = GetFiles(folder, pattern, since, includeSubdirectories);
            return firstFileOnly ? files.Take(1).ToArray() : files;
        }
    }
}
