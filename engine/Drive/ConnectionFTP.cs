/*
 * Connects the sync engine to an FTP, FTPS or SFTP server through WinSCP, offering folder
 * ("container") and file operations: existence checks, listing, upload, download, delete and
 * folder creation. The constructor reads settings from a JSON connection string into properties,
 * and GetWinSCPSession turns those properties into WinSCP session options. Every public operation
 * opens its own Session, does its work and disposes it, so no connection is kept or shared between
 * calls. Remote paths come from FTPURI: GetFullURI appends the container, and GetURIFolder strips
 * the scheme and host to leave a folder path with no leading slash. ListFiles builds on GetFiles
 * and GetContainers to give timestamp-filtered listings that can descend into subfolders.
 */
using ZALBEFEN.DataSync.Drive.File;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WinSCP;
using Newtonsoft.Json;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive
{
    /// <summary>
    /// Each instance describes one server and base folder taken from FTPURI; containers are folders
    /// under that base, named relative to it.
    /// </summary>
    public class ConnectionFTP : BaseDriveConnection, IDriveConnection
    {

        private string _jobGuid = null;
        /// <summary>
        /// The dynamic JSON object must carry uri, userId and password, because calling ToString on
        /// a missing member throws; passive and ignoreSSLErrors are assigned straight to bool
        /// properties.
        /// </summary>
        public ConnectionFTP(string connectionString, CancellationToken token)
        {
            ConnectionString = connectionString;
            dynamic cs = JsonConvert.DeserializeObject(connectionString);

            FTPURI = cs.uri.ToString();
            // An empty FTPPath makes the parameterless ContainerExists and FileExists overloads
            // work on the base folder of FTPURI.
            FTPPath = "";
            FTPUserId = cs.userId.ToString();
            FTPPassword = cs.password.ToString();
            FTPPassive = cs.passive;
            FTPIgnoreSSLErrors = cs.ignoreSSLErrors;

            // The four SSH values are read only when sshHostKeyType is present, and then all four
            // are dereferenced, so they must appear together.
            if (cs.sshHostKeyType != null)
            {
                SSHHostKeyType = (cs.sshHostKeyType).ToString();
                SSHHostKeyFingerprint = (cs.sshHostKeyFingerprint).ToString();

                SSHPrivateKeyPath = (cs.sshPrivateKeyPath).ToString();
                SSHPrivateKeyPassphrase = (cs.sshPrivateKeyPassphrase).ToString();
            }

            // Without portNumber, PortNumber stays 0 and GetWinSCPSession leaves the port to the
            // URI or the protocol default.
            if (cs.portNumber != null)
                PortNumber = cs.portNumber;

            this.Token = token;

        }

        /// <summary>
        /// Sets only the job id; connection settings must then be assigned through the properties
        /// before any operation is called.
        /// </summary>
        public ConnectionFTP()
        {
            _jobGuid = Guid.NewGuid().ToString();
        }

        public System.Threading.CancellationToken Token { get; private set; }

        
        public string FTPURI { get; set; }
        public string FTPPath { get; set; }
        public string FTPUserId { get; set; }
        public string FTPPassword { get; set; }
        public bool FTPPassive { get; set; }
        public bool FTPIgnoreSSLErrors { get; set; }


        public string SSHHostKeyType { get; set; }
        public string SSHHostKeyFingerprint { get; set; }

        public string SSHPrivateKeyPath { get; set; }

        public string SSHPrivateKeyPassphrase { get; set; }

        public int PortNumber { get; set; }

        public bool MustDownload => true;


        public string StoreInternalName => "ftp";

        public string StoreDisplayName => "FTP";

        public string ConnectionString { get; set; }


        public event ExecutionDebugOutputDelegate OnOutput;


        public bool ContainerExists()
        {
            return ContainerExists(FTPPath);
        }

        public bool ContainerExists(string containerName)
        {
            // Lists the parent folder and looks for a directory entry whose name equals the
            // folder's last part exactly; the session's starting folder has no entry, and listing
            // shows it exists.
            string folder = GetURIFolder(GetFullURI(containerName), false);
            // The parent of the target folder is listed, because a folder's own entry appears only
            // in its parent's listing.
            string fullBaseURL = GetURIFolder(GetFullURI(containerName), true);
            using (Session session = new Session())
            {
                session.DisableVersionCheck = true;
                session.Open(GetWinSCPSession());
                RemoteDirectoryInfo dirContent = session.ListDirectory(fullBaseURL);
                if (folder == ".") return true;
                foreach (RemoteFileInfo file in dirContent.Files)
                {
                    if (file.IsDirectory && file.Name == folder.Substring(folder.LastIndexOf('/') + 1))
                        return true;
                }
            }


            return false;
        }

        public void Copy(string localFileName, string remoteFileName, string container)
        {
            string fullBaseURL = GetURIFolder(GetFullURI(container), false);
            // With base path "base" and container "in", a file named "a.csv" is written to
            // "base/in/a.csv".
            string remoteFile = fullBaseURL + "/" + remoteFileName;
            using (Session session = new Session())
            {
                session.DisableVersionCheck = true;
                session.Open(GetWinSCPSession());
                // Passing false keeps the local file after upload; Check throws if the transfer
                // failed, so the method returns only after a successful upload.
                var r = session.PutFiles(localFileName, remoteFile, false, new TransferOptions());
                r.Check();
            }
        }

        public void CreateContainerIfNotExists(string containerName)
        {
            // The existence check opens a separate session before the one that creates the folder,
            // so two connections are made when the folder is missing.
            if (!ContainerExists(containerName))
            {
                string fullBaseURL = GetURIFolder(GetFullURI(containerName), false);
                using (Session session = new Session())
                {
                    session.DisableVersionCheck = true;
                    session.Open(GetWinSCPSession());
                    session.CreateDirectory(fullBaseURL);
                }
            }

        }

        public void Delete(string remoteFileName, string container)
        {
            string fullBaseURL = GetURIFolder(GetFullURI(container), false);
            using (Session session = new Session())
            {
                string remoteFile = fullBaseURL + "/" + remoteFileName;
                session.DisableVersionCheck = true;
                session.Open(GetWinSCPSession());
                session.RemoveFile(remoteFile);
            }

        }

        public bool FileExists(string fileName)
        {
            return FileExists(fileName, FTPPath);
        }
        public bool FileExists(string fileName, string containerName)
        {
            string fullBaseURL = GetURIFolder(GetFullURI(containerName), false);
            using (Session session = new Session())
            {
                string remoteFile = fullBaseURL + "/" + fileName;
                session.DisableVersionCheck = true;
                session.Open(GetWinSCPSession());
                return session.FileExists(remoteFile);
            }

        }

        public List<string> GetContainers()
        {
            return GetContainers(null);
        }

        /// <summary>
        /// The name filter is applied as a Visual Basic Like pattern with binary (case-sensitive)
        /// comparison, not as a prefix: "in*" matches names starting with "in", while a bare "in"
        /// matches only a folder named exactly "in".
        /// </summary>
        public List<string> GetContainers(string nameStartsWith)
        {
            return GetContainers(nameStartsWith, null);
        }

        public List<string> GetContainers(string nameStartsWith, string subFolder)
        {
            List<string> rt = new List<string>();
            string fullBaseURL = GetURIFolder(GetFullURI(subFolder), false);
            using (Session session = new Session())
            {
                session.DisableVersionCheck = true;
                session.Open(GetWinSCPSession());
                RemoteDirectoryInfo dirContent = session.ListDirectory(fullBaseURL);
                foreach (RemoteFileInfo file in dirContent.Files)
                {
                    if (!file.IsDirectory)
                        continue;
                    // The ".." entry that WinSCP includes in listings is skipped so that only real
                    // subfolders are returned.
                    if (file.IsParentDirectory)
                        continue;
                    if (string.IsNullOrEmpty(nameStartsWith) || Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(file.Name, nameStartsWith, Microsoft.VisualBasic.CompareMethod.Binary))
                    {
                        rt.Add(file.Name);
                    }

                }
            }


            return rt;
        }

        public string GetFile(string fileName)
        {
            return GetFile(fileName, null);
        }

        public string GetFile(string fileName, string container)
        {
            return GetFile(fileName, container, null);
        }

        public string GetFile(string fileName, string container, string localTmpFile)
        {
            // With no target path given, the download goes to a new uniquely named .tmp file in
            // the system temp folder; the caller receives that path and is responsible for the
            // file.
            if (localTmpFile == null)
                localTmpFile = Path.GetTempPath() + Guid.NewGuid().ToString() + ".tmp";
            if (localTmpFile != null)
            {
                string fullBaseURL = GetURIFolder(GetFullURI(container), false);
                string remoteFile = fullBaseURL + "/" + fileName;

                using (Session session = new Session())
                {
                    session.DisableVersionCheck = true;
                    session.Open(GetWinSCPSession());
                    // False keeps the remote file in place, and Check throws if the download
                    // failed.
                    TransferOperationResult transferResult = session.GetFiles(remoteFile, localTmpFile, false, null);
                    transferResult.Check();
                }
            }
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
            // DateTime.MinValue as the cut-off lets every file with a later write time through, so
            // the result is the full filtered list of names.
            var rt = GetFiles(container, pattern, DateTime.MinValue);
            return rt.Select(p => p.FileName).ToArray();
        }
        private string GetRootURI()
        {
            string rt = FTPURI;

            int ix = rt.IndexOf('/', rt.IndexOf("://") + 4);
            if (ix > 0)
                rt = rt.Substring(0, ix);

            return rt;
        }
        private string GetFullURI(string container)
        {
            string rt = FTPURI;
            if (!rt.EndsWith("/"))
                rt += "/";
            if (!string.IsNullOrEmpty(container))
            {
                if (container.StartsWith("/"))
                    container = container.Substring(1);
                rt += container;

                if (!rt.EndsWith("/"))
                    rt += "/";
            }

            return rt;
        }
        /// <summary>
        /// Continuing that example, the text after the host's slash is "base/in/", which becomes
        /// "base/in", or "base" when the parent is asked for. An empty result becomes ".", which
        /// callers treat as the session's starting folder.
        /// </summary>
        private string GetURIFolder(string fullURI, bool returnParentFolder = false)
        {
            int ix = fullURI.IndexOf('/', fullURI.IndexOf("://") + 4);
            string rt = ix == -1 ? "" : fullURI.Substring(ix + 1);

            if (rt.EndsWith("/"))
                rt = rt.Substring(0, rt.Length - 1);
            if (returnParentFolder)
                rt = rt.Contains("/") ? rt.Substring(0, rt.LastIndexOf('/')) : "";

            if (rt == "")
                rt = ".";
            return rt;
        }

        private SessionOptions GetWinSCPSession()
        {
            string userName = FTPUserId;
            string password = FTPPassword;
            bool passive = FTPPassive;
            string subPath = GetRootURI();
            SessionOptions sessionOptions = new SessionOptions
            {
                Protocol = Protocol.Ftp,

            };
            // ParseUrl reads the host and port from the scheme-and-host part only, so folder paths
            // stay out of the session options and are passed separately to each operation.
            sessionOptions.ParseUrl(subPath);
            // Only an "ftps:" scheme turns on explicit TLS, and only "sftp:" switches the protocol
            // below; any other scheme stays plain FTP.
            sessionOptions.FtpSecure = FTPURI.ToLower().StartsWith("ftps:") ? FtpSecure.Explicit : FtpSecure.None;
            bool isSFTP = FTPURI.ToLower().StartsWith("sftp:");
            bool usingCertPrivateKey = false;
            if (isSFTP)
            {
                sessionOptions.Protocol = Protocol.Sftp;
                string shtk = SSHHostKeyType;
                string shfp = SSHHostKeyFingerprint;
                // WinSCP expects the host key as the key type and fingerprint joined by a space.
                sessionOptions.SshHostKeyFingerprint = $"{shtk} {shfp}";

                if (!string.IsNullOrEmpty(SSHPrivateKeyPath))
                {
                    usingCertPrivateKey = true;
                    sessionOptions.SshPrivateKeyPath = SSHPrivateKeyPath;
                    if (!string.IsNullOrEmpty(SSHPrivateKeyPassphrase))
                        sessionOptions.PrivateKeyPassphrase = SSHPrivateKeyPassphrase;
                }
            }
            if (PortNumber > 0)
                sessionOptions.PortNumber = PortNumber;
            // The passive or active mode is set for every protocol, but it matters only for FTP
            // and FTPS.
            sessionOptions.FtpMode = passive ? FtpMode.Passive : FtpMode.Active;
            sessionOptions.Timeout = TimeSpan.FromSeconds(30);
            // When a private key is used, FTPUserId and FTPPassword are not applied here, so any
            // user name has to come from the URI parsed above. Password login is also skipped when
            // either value is empty.
            if (!usingCertPrivateKey && userName.Length > 0 && password.Length > 0)
            {
                sessionOptions.UserName = userName;
                sessionOptions.Password = password;
            }
            return sessionOptions;
        }

        public GenericFile[] GetFiles(string container, string pattern, DateTime sinceDate)
        {
            List<GenericFile> rt = new List<GenericFile>();
            string fullBaseURL = GetURIFolder(GetFullURI(container), false);
            using (Session session = new Session())
            {
                session.DisableVersionCheck = true;
                session.Open(GetWinSCPSession());
                RemoteDirectoryInfo dirContent = session.ListDirectory(fullBaseURL);
                foreach (RemoteFileInfo file in dirContent.Files)
                {
                    if (file.IsDirectory)
                        continue;
                    // The comparison is strict, so a file whose write time equals sinceDate is
                    // excluded; a timestamp saved from the last processed file therefore does not
                    // return that file again.
                    if (file.LastWriteTime <= sinceDate)
                        continue;

                    if (string.IsNullOrEmpty(pattern) || Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(file.Name, pattern, Microsoft.VisualBasic.CompareMethod.Binary))
                    {
                        GenericFile f = new GenericFile
                        {
                            FileName = file.Name,
                            Container = fullBaseURL,
                            LastModified = file.LastWriteTime,
                            MustDownload = true,
                            Size = file.Length,
                            TmpReadyForUse = false
                        };
                        rt.Add(f);
                    }

                }
            }


            return rt.ToArray();
        }

        public GenericFile[] ListFiles(string pattern, bool includeSubdirectories, string lastTsPointer, bool firstFileOnly)
        {
            pattern = string.IsNullOrEmpty(pattern) ? "" : pattern;
            List<GenericFile> rt = new List<GenericFile>();
            DateTime? lastWriteTime = DateTime.MinValue;
            if (!string.IsNullOrEmpty(lastTsPointer))
                lastWriteTime = DateTime.Parse(lastTsPointer);

            string subFolder = !pattern.Contains("/") ? "" : pattern.Substring(0, pattern.LastIndexOf("/"));
            if (subFolder.Length > 0)
                pattern = pattern.Substring(pattern.LastIndexOf("/") + 1);
            GenericFile[] filesFound = GetFiles(subFolder, pattern, lastWriteTime.Value).ToArray();
            if (firstFileOnly && filesFound.Length == 0)
            {
                if (includeSubdirectories)
                {
                    //re-get files but examine subfolders.
                    List<string> listedFolders = GetContainers("", subFolder);
                    foreach (var fldr in listedFolders)
                    {
                        string newPattern = (subFolder.Length > 0 ? subFolder + "/" : "") + fldr + "/" + pattern;
                        var newRt = ListFiles(newPattern, includeSubdirectories, lastTsPointer, firstFileOnly);
                        rt.AddRange(newRt);
                        // Each recursive call with firstFileOnly returns at most one file, so the
                        // first non-empty result is returned at once.
                        if (rt.Count > 0) return rt.ToArray();
                    }
                }
            }
            foreach (var newFile in filesFound)
            {
                rt.Add(newFile);
                // The first file is the first match in the server's listing order, not necessarily
                // the oldest or newest.
                if (firstFileOnly)
                    break;
            }

            return rt.ToArray();
        }

        public void TryConnection()
        {
            // Opening a session and listing the base folder is the whole test: any connection,
            // login or listing failure surfaces as an exception, and the returned list is
            // discarded.
            var containers = GetContainers("");
        }
    }
}
