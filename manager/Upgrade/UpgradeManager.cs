/*
 * Checks a download host for newer releases of this manager and of a sync server agent, and starts
 * their upgrades. UpgradeManager downloads a JSON manifest list, picks the entry with the latest
 * release date, and compares its four-part version with the running assembly's version. It keeps a
 * local upgrader executable matched in size to the host copy, then launches it with the chosen
 * upgrade file and exits. UpgradeAlravioDSManager reads the agent's version through DataSyncStore
 * when constructed, checks it against a second manifest list and asks the agent to upgrade by file
 * name. Every manifest read is a fresh download, and a failed download or parse yields null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;

using ZALBEFEN.DataSync;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace TelroVan.Upgrade
{
    /// <summary>
    /// Works on the running manager itself; version checks read the executing assembly's version
    /// each time rather than caching it.
    /// </summary>
    class UpgradeManager
    {
       /// <summary>
       /// File name is used both on the host under _upgradeURI and locally beside the assembly, so
       /// the two copies must share this name.
       /// </summary>
       internal const string _upgradeDataSyncManagerFile = "UpgradeDataSyncManager.exe";
       /// <summary>
       /// Manifest file fetched from _manifestURI by GetUpgradeStatus.
       /// </summary>
       internal const string _upgradeDataSyncManagerManifest = "datasyncmanager.json";
       // Base of the download host; set with the appSettings key "DownloadsBaseUri" (or the
       // environment variable DOWNLOADS_BASEURI) to point a run at a stand-in.
       internal static string DownloadsBaseUri { get; set; } = System.Configuration.ConfigurationManager.AppSettings["DownloadsBaseUri"]
           ?? Environment.GetEnvironmentVariable("DOWNLOADS_BASEURI") ?? "http://127.0.0.1:9580/";
       /// <summary>
       /// Recomputed on every read, so changing DownloadsBaseUri at run time redirects later
       /// requests; plain concatenation means the base must end with a slash.
       /// </summary>
       internal static string _upgradeURI => DownloadsBaseUri + "upgradeds2/";
       internal static string _manifestURI => DownloadsBaseUri + "manifestds2/";

       /// <summary>
       /// Returns the manifest with the greatest ReleasedOn, or null when the download failed or
       /// the list is empty; on a date tie, First keeps the earliest one in list order.
       /// </summary>
       internal AlravioUpgradeManifest LastUpdateAvailable
       {
           get
           {
               AlravioUpgradeManifest status = null;
               // Each read of this property downloads the manifest again.
               AlravioUpgradeManifests manifests = GetUpgradeStatus();
               if (manifests != null && manifests.upgrades.Count > 0)
               {
                   try
                   {
                       // The try also absorbs a null upgrades list or a null entry, leaving status
                       // null.
                       DateTime maxVersion = manifests.upgrades.Max(p => p.ReleasedOn);
                       status = manifests.upgrades.First(p => p.ReleasedOn == maxVersion);
                   }
                   catch { }
               }
               return status;
           }
       }

       /// <summary>
       /// Downloads the manifest list, decodes it as UTF-8 and deserializes it as JSON; a network
       /// error, a bad payload or a JSON mismatch all end in the empty catch and give null.
       /// </summary>
       internal AlravioUpgradeManifests GetUpgradeStatus()
       {
           AlravioUpgradeManifests status = null;

           string downloadFrom = _manifestURI + _upgradeDataSyncManagerManifest;
           try
           {
               WebClient client = new WebClient();
               byte[] res = client.DownloadData(downloadFrom);
               string xml = Encoding.UTF8.GetString(res);
               status = JsonConvert.DeserializeObject(xml, typeof(AlravioUpgradeManifests)) as AlravioUpgradeManifests;
           }
           catch { }
           return status;
       }

       /// <summary>
       /// Refreshes the local upgrader executable when the host copy differs in length, using the
       /// response's Content-Length as the only change signal, so a changed file of equal length is
       /// kept as is.
       /// </summary>
       internal void UpgradeAlravioUpgradeMgrIfNeeded()
       {
           string downloadFrom = _upgradeURI + _upgradeDataSyncManagerFile;
           WebClient client = new WebClient();
           long fileSize = 0;
           try
           {
               // Opening the stream only to read the headers, then closing it before the body is
               // read.
               using (var stream = client.OpenRead(downloadFrom))
               {
                   // A missing header gives a null string, which Convert.ToInt64 turns into 0, so
                   // the download below is skipped.
                   fileSize = Convert.ToInt64(client.ResponseHeaders["Content-Length"]);
                   stream.Close();
               }
           }
           catch { }
           try
           {
               // The header request above still runs under a debugger; only the comparison and
               // download are skipped, leaving the debug build's upgrader untouched.
               if (Debugger.IsAttached)
                   return;
               if (fileSize > 0)
               {
                   bool needDownload = false;
                   if (File.Exists(PathToUpgradeExe) == false)
                       needDownload = true;
                   if (needDownload == false)
                   {
                       long localFileSize = new FileInfo(PathToUpgradeExe).Length;
                       // Example: host reports 120000 bytes, local file is 118500 bytes, so
                       // needDownload is true and the local file is overwritten in full.
                       needDownload = fileSize != localFileSize;
                   }
                   if (needDownload)
                   {
                       // The whole file is buffered in memory and then written, so a failure
                       // during download leaves the existing local file unchanged.
                       byte[] res = client.DownloadData(downloadFrom);
                       File.WriteAllBytes(PathToUpgradeExe, res);
                   }
               }
           }
           catch { }
       }

        /// <summary>
        /// Folder of the executing assembly; used as the upgrader's location and working directory.
        /// </summary>
        internal static string CurrentPath
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

       internal string PathToUpgradeExe
       {
           get
           {
               // Relative path, resolved against the process's current directory rather than
               // CurrentPath.
               if (Debugger.IsAttached)
                   return "..\\..\\..\\..\\UpgradeAlravioMgr\\bin\\debug\\UpgradeDataSyncManager.exe";
               return Path.Combine(CurrentPath,_upgradeDataSyncManagerFile);
           }
       }

       /// <summary>
       /// Starts the upgrader with the newest upgrade file name as its quoted single argument, then
       /// terminates this process with exit code 0; nothing after a call to this method runs.
       /// </summary>
       internal void Upgrade()
       {
           var manifests = GetUpgradeStatus();

           if (File.Exists(PathToUpgradeExe))
           {                
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = PathToUpgradeExe;
                info.WorkingDirectory = CurrentPath;
                info.CreateNoWindow = false;
                // Reading LastUpdateAvailable here downloads the manifest again, separately from
                // the call above.
                info.Arguments = "\"" + LastUpdateAvailable.UpgradeFile + "\"";
                Process.Start(info);
           }
           else throw new Exception("Please check that UpgradeDataSyncManager.exe is correctly installed");

           Environment.Exit(0);
       }

       //for  debug
       private AlravioUpgradeManifest MockStatusUpgrade
       {
           get
           {
               AlravioUpgradeManifest upgrade = new AlravioUpgradeManifest();
               upgrade.Description = "This is a MOCK upgrade. ";
               upgrade.MajorVersion = 1;
               upgrade.MinorVersion = 0;
               upgrade.BuildVersion = 6178;
               upgrade.RevisionVersion = 33113;
               upgrade.ReleasedOn = DateTime.UtcNow;
               upgrade.SystemCode = "ENZOMGR";
               upgrade.UpgradeFile = "AlravioManager-1.0.6178.33113.zip";
               return upgrade;
           }
       }

       internal string CurrentVersion
       {
           get {
               return Assembly.GetExecutingAssembly().GetName().Version.ToString();
           }
       }

       internal string CummulativeDescription
       {
           get
           {
               var version = Assembly.GetExecutingAssembly().GetName().Version;
               int major = version.Major;
               int minor = version.Minor;
               int revision = version.Revision;
               int build = version.Build;

               AlravioUpgradeManifests manifests = GetUpgradeStatus();

               string description = "";
               foreach (AlravioUpgradeManifest man in manifests.upgrades)
               {
                   // Compares major, then minor, then build, then revision; a later part counts
                   // only when all earlier parts are equal.
                   if ((major < man.MajorVersion) ||
                       ((major == man.MajorVersion) && (minor < man.MinorVersion)) ||
                       ((major == man.MajorVersion) && (minor == man.MinorVersion) && (build < man.BuildVersion)) ||
                        ((major == man.MajorVersion) && (minor == man.MinorVersion) && (build == man.BuildVersion) && (revision < man.RevisionVersion)) 
                       )
                       description += man.Description + Environment.NewLine;


               }



               return description;
           }
       }

       /// <summary>
       /// True only when the latest-dated manifest is newer than the running version. Example:
       /// running 1.0.6178.0 against 1.0.6179.0 gives equal major and minor and a smaller build, so
       /// true.
       /// </summary>
       internal bool UpgradeAvailable
       {
           get
           {
               bool available = false;
               AlravioUpgradeManifest status = this.LastUpdateAvailable;
               if (status != null)
               {
                   var version = Assembly.GetExecutingAssembly().GetName().Version;
                   int major = version.Major;
                   int minor = version.Minor;
                   int revision = version.Revision;
                   int build = version.Build;
                   
                   if ((major < status.MajorVersion) ||
                       ((major == status.MajorVersion) && (minor < status.MinorVersion)) ||
                       ((major == status.MajorVersion) && (minor == status.MinorVersion) && (build < status.BuildVersion)) ||
                        ((major == status.MajorVersion) && (minor == status.MinorVersion) && (build == status.BuildVersion) && (revision < status.RevisionVersion)) 
                       )
                       available = true;
               }
               return available;
           }
       }

       
    }

    /// <summary>
    /// Talks to a sync service agent at _serviceUri, optionally with a token, and compares the
    /// agent's reported version with the server upgrade manifest.
    /// </summary>
    class UpgradeAlravioDSManager
    {
        internal const string _syncServiceDirectory = "SyncService";
        internal const string _upgradeAlravioDSManifest = "enzods.json";
        internal static string _manifestURI => UpgradeManager.DownloadsBaseUri + "manifestds2/";
        /// <summary>
        /// Different folder from UpgradeManager's upgrader path, while the manifest folder is
        /// shared.
        /// </summary>
        internal static string _upgradeURI => UpgradeManager.DownloadsBaseUri + "upgradeserverds2/";


        internal string _serviceUri = null;
        internal AgentVersion _version = null;
        internal AgentStatusResult _status = null;

        internal string _token = null;

        /// <summary>
        /// Queries the agent once here; _version stays null when there is no status or no Status,
        /// and UpgradeAvailable then returns false.
        /// </summary>
        public UpgradeAlravioDSManager(string serviceUri, string token = null)
        {
            _serviceUri = serviceUri;
            _token = token;
            DataSyncStore ds = new DataSyncStore(_serviceUri, 5, _token);
            _status = ds.GetAgentStatus(10);
            if (_status != null && _status.Status != null)
                _version = _status.Status.Version;            
        }

        /// <summary>
        /// For an assembly in folder X\Manager this yields X\Manager\..\SyncService, the
        /// SyncService folder next to Manager.
        /// </summary>
        internal static string WorkingDirectory
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\..\\" + _syncServiceDirectory;
            }
        }

        /// <summary>
        /// Sends the agent only the file name, the text after the last '/' of AlravioZipFile.
        /// Example: "a/b/pkg-2.1.zip" gives "pkg-2.1.zip"; with no '/', LastIndexOf returns -1 and
        /// the whole string is kept.
        /// </summary>
        internal void Upgrade(bool forceUpgrade)
        {
            DataSyncStore ds = new DataSyncStore(_serviceUri, 5, _token);
            // Each LastUpdateAvailable read downloads the manifest list again, so this line
            // fetches it twice.
            string upgradeFile = LastUpdateAvailable.AlravioZipFile.Substring(LastUpdateAvailable.AlravioZipFile.LastIndexOf("/") + 1);

            ds.Upgrade(upgradeFile, forceUpgrade);
        }

        /// <summary>
        /// Same four-part comparison as UpgradeManager, but against the agent's version; any
        /// exception, such as a non-numeric version part, yields false.
        /// </summary>
        internal bool UpgradeAvailable
        {
            get
            {
                bool available = false;
                try
                {
                    AlravioServerUpdateManifest status = this.LastUpdateAvailable;
                    var version = _version;
                    if (version != null && status != null)
                    {
                        int major = version.Major;
                        int minor = version.Minor;
                        int revision = version.Revision;
                        int build = version.Build;

                        if ((major < status.MajorVersion) ||
                            ((major == status.MajorVersion) && (minor < status.MinorVersion)) ||
                            ((major == status.MajorVersion) && (minor == status.MinorVersion) && (build < status.BuildVersion)) ||
                                ((major == status.MajorVersion) && (minor == status.MinorVersion) && (build == status.BuildVersion) && (revision < status.RevisionVersion))
                            )
                            available = true;
                    }
                }
                catch {}
                return available;
            }
        }

        /// <summary>
        /// Same download-and-deserialize path as GetUpgradeStatus, using the server manifest; any
        /// failure gives null.
        /// </summary>
        internal AlravioServerUpdateManifestList GetAlravioUpgradeManifestList()
        {
            AlravioServerUpdateManifestList alravioUpgradeManifest = null;
            string downloadFrom = _manifestURI + _upgradeAlravioDSManifest;
            try
            {
                WebClient client = new WebClient();
                byte[] res = client.DownloadData(downloadFrom);
                string json = Encoding.UTF8.GetString(res);
                alravioUpgradeManifest = JsonConvert.DeserializeObject(json, typeof(AlravioServerUpdateManifestList)) as AlravioServerUpdateManifestList;
            }
            catch { }
            return alravioUpgradeManifest;
        }

        /// <summary>
        /// ReleasedOn is a string here, so Max uses string ordering and the newest entry is the one
        /// whose text sorts last; a null upgrades array throws inside the try and yields null.
        /// </summary>
        internal AlravioServerUpdateManifest LastUpdateAvailable
        {
            get
            {
                AlravioServerUpdateManifest status = null;
                try
                {
                    AlravioServerUpdateManifestList list = GetAlravioUpgradeManifestList();
                    if (list != null)
                    {
                        String maxVersion = list.upgrades.Max(p => p.ReleasedOn);
                        status = list.upgrades.First(p => p.ReleasedOn == maxVersion);
                    }
                }
                catch { }
                return status;
            }
        }

        /// <summary>
        /// Lists descriptions of entries newer than the agent version, in list order; this property
        /// has no try, so a missing manifest, a null _version or a bad version part throws to the
        /// caller.
        /// </summary>
        internal string CummulativeDescription
        {
            get
            {
                var alravioManifests = GetAlravioUpgradeManifestList();

                string description = "";
                foreach (AlravioServerUpdateManifest man in alravioManifests.upgrades)
                {
                    if ((_version.Major < man.MajorVersion) ||
                        ((_version.Major == man.MajorVersion) && (_version.Minor < man.MinorVersion)) ||
                        ((_version.Major == man.MajorVersion) && (_version.Minor == man.MinorVersion) && (_version.Build < man.BuildVersion)) ||
                         ((_version.Major == man.MajorVersion) && (_version.Minor == man.MinorVersion) && (_version.Build == man.BuildVersion) && (_version.Revision < man.RevisionVersion))
                        )
                        description += man.Description + Environment.NewLine;
                }
                return description;
            }
        }
    }

    /// <summary>
    /// Field name must match the JSON key "upgrades" for Json.NET to fill it.
    /// </summary>
    public class AlravioUpgradeManifests
    {
        public List<AlravioUpgradeManifest> upgrades;
    }

    public class AlravioUpgradeManifest
    {
        public string SystemCode { get; set; }
        /// <summary>
        /// Maps the one known code to a display name and gives an empty string for any other code.
        /// </summary>
        public string SystemName
        {
            get
            {
                if (SystemCode == "ENZOMGR")
                    return "Alravio Manager";
                return "";
            }
        }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int RevisionVersion { get; set; }

        public int BuildVersion { get; set; }

        /// <summary>
        /// Formatted in Major.Minor.Build.Revision order, the same order the comparisons use.
        /// </summary>
        public string Version
        {
            get {
                return MajorVersion.ToString() + "." + MinorVersion.ToString() + "." + BuildVersion.ToString() + "." + RevisionVersion.ToString();
            }
        }
        public DateTime ReleasedOn { get; set; }
        public string UpgradeFile { get; set; }
        public string Description { get; set; }

        public string MinManagerVersion { get; set; }

    }
    /// <summary>
    /// Its AlravioDBScript property holds plain strings, not the AlravioDBScript class below.
    /// </summary>
    public class PastServerUpgrades
    {
        public string UpgradeNumber {get;set;}
        public string AppliedOn {get;set;}
        public string AlravioServerVersionDLL {get;set;}
        public string[] AlravioDBScript { get; set; }
    }

    public class AlravioServerUpdateManifestList
    {
        public AlravioServerUpdateManifest[] upgrades { get; set; }
    }

    /// <summary>
    /// Version parts come from the dotted AlravioDLLVersion text, not from separate JSON fields.
    /// </summary>
    public class AlravioServerUpdateManifest
    {
        public string UpdateNumber { get; set; }
        public string Scope { get; set; }
        public string Description { get; set; }
        public bool HasAlravioDLL { get; set; }
        public bool HasDBScripts { get; set; }
        public string AlravioDLLVersion { get; set; }
        public string ReleasedOn { get; set; }
        public string SystemCode { get; set; }

        public string AlravioZipFile { get; set; }

        /// <summary>
        /// Example: "2.1" gives major 2, minor 1 and build and revision 0; a null or empty text
        /// gives 0 for every part.
        /// </summary>
        public int MajorVersion
        {
            get
            {
                if(AlravioDLLVersion?.Length>0)
                    return Int32.Parse(AlravioDLLVersion.Split('.')[0]);
                return 0;
            }
        }

        public int MinorVersion
        {
            get
            {
                if (AlravioDLLVersion?.Length > 0)
                {
                    if (AlravioDLLVersion.Split('.').Length > 1)
                        return Int32.Parse(AlravioDLLVersion.Split('.')[1]);
                }
                return 0;
            }
        }

        public int BuildVersion
        {
            get
            {
                if (AlravioDLLVersion?.Length > 0)
                {
                    if (AlravioDLLVersion.Split('.').Length > 2)
                        return Int32.Parse(AlravioDLLVersion.Split('.')[2]);
                }
                return 0;
            }
        }

        public int RevisionVersion
        {
            get
            {
                if (AlravioDLLVersion?.Length > 0)
                {
                    if (AlravioDLLVersion.Split('.').Length > 3)
                        return Int32.Parse(AlravioDLLVersion.Split('.')[3]);
                }
                return 0;
            }
        }
    }

    /// <summary>
    /// Data holder only; all four properties are plain strings with no checks.
    /// </summary>
    public class AlravioDBScript
    {
        public string Database { get; set; }
        public string ScriptType { get; set; }
        public string ScriptPath { get; set; }
        public string Name { get; set; }
    }
}
