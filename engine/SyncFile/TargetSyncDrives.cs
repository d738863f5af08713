/*
 * Gives one API over two kinds of sync-file stores, chosen by SyncFilePathInfo.SyncFilePathType: a
 * local directory searched with Directory.GetFiles, or a cloud drive reached through DriveManager.
 * Source package files are named jobName_execId with an .eds or .efs extension. GetAllFileNames
 * lists matches in descending name order, GetAvailableExecIds extracts the ids from those names,
 * and GetNextAvailableExecId picks the id after the last applied one. GetNextPackage and
 * GetPackage then turn an id into a file, fetching drive files through the drive's GetFile. On the
 * target side UploadFile pushes a file to the drive.
 */
#pragma warning disable CS1591


using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;

using System.Security;
using System.Net;

using Newtonsoft.Json;

using ZALBEFEN.DataSync.Drive;
using System.Threading;

namespace ZALBEFEN.DataSync.SyncFile
{
    public class TargetSyncDrives
    {
        /// <summary>
        /// Returns the file name as is when the target is a drive; otherwise an empty string.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns>The remote file reference.</returns>
        public string GetRemoteFileURI(string fileName)
        {
            string returnVal = "";
            // A null path info and any non-drive type both fall through to the empty string.
            if (_syncFileInfo != null)
            {
                switch (_syncFileInfo.SyncFilePathType)
                {
                    case SyncFilePathType.Drive:
                        return fileName;
                    default:
                        break;
                }
            }
            return returnVal;
        }

        private SyncFilePathInfo _syncFileInfo = null;
        /// <summary>
        /// Never null after construction: a missing source is replaced by a fresh one that nothing
        /// in this class cancels.
        /// </summary>
        private CancellationTokenSource _cancellation;
        private string _jobGuid = null;
        public TargetSyncDrives(SyncFilePathInfo syncFileInfo, CancellationTokenSource cancellation, string jobGuid = null)
        {
            _syncFileInfo = syncFileInfo;
            _cancellation = cancellation ?? new CancellationTokenSource();
            _jobGuid = jobGuid;
        }

        /// <summary>
        /// Resolved on every access, so each use calls DriveManager.Get again;
        /// GetFileForSourceExecId, for example, may do so three times.
        /// ResolvedDriveConnectionString must be set on the path info before any drive operation.
        /// </summary>
        private IDriveConnection CurrentCloudDrive
        {
            get
            {
                string connectionString = _syncFileInfo.ResolvedDriveConnectionString;
                return DriveManager.Get(connectionString, _cancellation.Token);
            }
        }

        #region "SOURCE ONLY"
        /// <summary>
        /// Returns the file reference where job name and execId match the file name.
        /// </summary>
        /// <param name="jobName"></param>
        /// <param name="execId"></param>
        /// <returns></returns>
        public string GetFileForSourceExecId(string jobName, string execId, bool forceDownload = false)
        {
            // Local lookup is by pattern: job Job1 with id 0200 becomes Job1_0200*.*, which
            // accepts any extension and also longer ids such as Job1_02001.eds. The first entry of
            // the returned array wins, and no match gives an empty string.
            if (_syncFileInfo.SyncFilePathType == SyncFilePathType.Default)
            {
                string filter = jobName + "_" + execId + "*.*";
                string[] files = Directory.GetFiles(_syncFileInfo.Path, filter, SearchOption.TopDirectoryOnly);
                if (files.Count() > 0)
                    return files[0];
                else
                    return "";
            }
            else
            {
                // Drive lookup checks the exact names, .eds before .efs, and returns null rather
                // than an empty string when neither exists.
                string eds = jobName + "_" + execId + ".eds";
                string efs = jobName + "_" + execId + ".efs";
                string returnVal = null;
                if (CurrentCloudDrive.FileExists(eds, _syncFileInfo.SubFolder))
                    returnVal = CurrentCloudDrive.GetFile(eds, _syncFileInfo.SubFolder);
                else if (CurrentCloudDrive.FileExists(efs, _syncFileInfo.SubFolder))
                    returnVal = CurrentCloudDrive.GetFile(efs, _syncFileInfo.SubFolder);
                return returnVal;
            }
        }

        public string GetFile(string fileName, bool forceDownload = false)
        {
            if (_syncFileInfo.SyncFilePathType == SyncFilePathType.Default)
            {
                // fileName is passed as a search pattern, so any wildcards in it are applied; no
                // match returns an empty string, while the drive branch returns null.
                string[] files = Directory.GetFiles(_syncFileInfo.Path, fileName, SearchOption.TopDirectoryOnly);

                if (files.Count() > 0)
                    return files[0];
                else
                    return "";
            }
            else
            {
                // Drive files go through a temp-folder cache keyed only by file name.
                string returnVal = DownloadFileCloudDrive(fileName, forceDownload);
                return returnVal;
            }
        }

        private string DownloadFileCloudDrive(string remoteFileName, bool forceDownloadIfExists = false)
        {
            string fn = remoteFileName;
            // GetTempPath ends with a directory separator, so concatenation puts the file directly
            // in the temp folder. A copy already there is returned unchanged unless
            // forceDownloadIfExists is true, in which case it is deleted and fetched again.
            string localFilePath = Path.GetTempPath() + fn;
            if (File.Exists(localFilePath))
            {
                if (forceDownloadIfExists)
                {
                    File.Delete(localFilePath);
                }
                else
                {
                    return localFilePath;
                }
            }

            // The drive's GetFile result is treated as a local path: it is copied over the cache
            // location and then deleted. Null is returned when no cached file results.
            string tmpFile = CurrentCloudDrive.GetFile(remoteFileName, _syncFileInfo.SubFolder);
            if (File.Exists(tmpFile))
            {
                File.Copy(tmpFile, localFilePath, true);
                File.Delete(tmpFile);
            }

            return File.Exists(localFilePath) ? localFilePath : null;
        }

        // Download File from remote ftp to local directory
        private string DownloadFileFTP(string remoteFileName, bool forceDownloadIfExists = false)
        {
            string fn = remoteFileName;
            string localFilePath = Path.GetTempPath() + fn;
            if (File.Exists(localFilePath))
            {
                if (forceDownloadIfExists)
                {
                    File.Delete(localFilePath);
                }
                else
                {
                    return localFilePath;
                }
            }


            string ftpPath = _syncFileInfo.FTPPath;
            string user = _syncFileInfo.FTPUserId;
            string pass = _syncFileInfo.FTPPassword;
            bool isPassive = _syncFileInfo.FTPPassive;
            bool isSSL = ftpPath.ToLower().StartsWith("ftps://");
            if (isSSL)
                ftpPath = "ftp" + ftpPath.Substring(4);

            if (!ftpPath.EndsWith("/"))
                ftpPath += "/";
            if (!string.IsNullOrEmpty(_syncFileInfo.SubFolder))
            {
                ftpPath += _syncFileInfo.SubFolder;
                if (!ftpPath.EndsWith("/"))
                    ftpPath += "/";
            }
            ftpPath += remoteFileName;
            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(ftpPath);

            if (!string.IsNullOrEmpty(user))
            {
                request.Credentials = new NetworkCredential(user, pass);
            }

            string tmpGuid = Guid.NewGuid().ToString();
            if (_syncFileInfo.FTPIgnoreSSLErrors)
            {
                tmpGuid = _jobGuid;
                System.Net.ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback((s, certificate, chain, sslPolicyErrors) =>
                    {
                        if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
                            return true;
                        bool invalidCert;
                        try
                        {
                            invalidCert = ReferenceEquals(s, request) && (tmpGuid == this._jobGuid);
                        }
                        catch
                        {
                            invalidCert = false;
                        }
                        return invalidCert;
                    });
            }
            request.EnableSsl = isSSL;
            request.KeepAlive = false;
            request.UseBinary = false;
            request.UsePassive = isPassive;
            request.Method = WebRequestMethods.Ftp.DownloadFile;

            try
            {
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                using (Stream streamReader = response.GetResponseStream())
                {
                    int ByteRead = 0;
                    using (FileStream streamWriter = new FileStream(localFilePath, FileMode.Create))
                    {
                        Byte[] readBuffer = new Byte[4096 * 1024];
                        ByteRead = streamReader.Read(readBuffer, 0, 4096 * 1024);
                        while (ByteRead > 0)
                        {
                            streamWriter.Write(readBuffer, 0, ByteRead);
                            ByteRead = streamReader.Read(readBuffer, 0, 4096 * 1024);
                        }
                    }
                }
                response.Close();

            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("(550)")) //The system cannot find the file specified
                    return null;
                else
                    throw;
            }

            return localFilePath;
        }

        /// <summary>
        /// On Source: Returns the file reference where the execution is next in file execIds.
        /// </summary>
        /// <param name="lastExecutionId">The id being applied to the job.</param>
        /// <param name="executionId">The next execution id returned otherwise null.</param>

        public string GetNextPackage(string sourceJobKey, string initialExecutionId, string lastExecutionId, out string executionId)
        {
            string retVal = null;
            executionId = null;
            // There are three cases. With no last id but an initial id, the initial id's package
            // is used; with a last id, the next available id is looked up; with neither, both
            // executionId and the result stay null. The first branch sets executionId even when no
            // file matches it.
            if (string.IsNullOrEmpty(lastExecutionId) && !string.IsNullOrEmpty(initialExecutionId))
            {
                // No execution applied yet: start with the initial execution id
                executionId = initialExecutionId;
                string startsWith = sourceJobKey + "_" + initialExecutionId;
                string[] f = GetAllFileNames(startsWith);
                // GetAllFileNames sorts descending, so when Job1_0200.efs and Job1_0200.eds both
                // exist the .efs name is taken.
                retVal = f.Length > 0 ? f[0] : null;
            }
            else if (!string.IsNullOrEmpty(lastExecutionId))
            {
                string searchId = GetNextAvailableExecId(lastExecutionId, sourceJobKey);
                // Find the next execution Id 
                if (!string.IsNullOrEmpty(searchId))
                {
                    string startsWith = sourceJobKey + "_" + searchId;
                    string[] f = GetAllFileNames(startsWith);
                    executionId = searchId;
                    retVal = f.Length > 0 ? f[0] : null;
                }
            }

            // Local results come from Directory.GetFiles and are full paths, so this branch serves
            // drive results. Those are bare remote names, and each is replaced by whatever the
            // drive's GetFile returns for it; other path types keep the name.
            if (retVal != null && !File.Exists(retVal))
            {
                switch (_syncFileInfo.SyncFilePathType)
                {
                    case SyncFilePathType.Drive:
                        // Download.
                        retVal = CurrentCloudDrive.GetFile(retVal, _syncFileInfo.SubFolder);
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the package file for the given execution id.
        /// </summary>
        /// <param name="sourceJobKey"></param>
        /// <param name="executionId"></param>
        /// <returns></returns>

        public string GetPackage(string sourceJobKey, string executionId)
        {
            string retVal = null;
            // Unlike GetNextPackage, the id is used as given, matched as a prefix of
            // sourceJobKey_executionId; an empty id yields null.
            if (!string.IsNullOrEmpty(executionId))
            {
                string startsWith = sourceJobKey + "_" + executionId;
                string[] f = GetAllFileNames(startsWith);
                retVal = f.Length > 0 ? f[0] : null;
            }

            if (retVal != null && !File.Exists(retVal))
            {
                switch (_syncFileInfo.SyncFilePathType)
                {
                    case SyncFilePathType.Drive:
                        // Download.
                        retVal = CurrentCloudDrive.GetFile(retVal, _syncFileInfo.SubFolder);
                        break;
                }
            }

            return retVal;
        }

        public string GetNextAvailableExecId(string lastExecId, string jobName)
        {
            string returnVal = null;
            string[] allExecIds = GetAvailableExecIds(jobName);
            // allExecIds arrives sorted descending, so index 0 holds the newest id and the last
            // index the oldest.
            if (allExecIds.Count() > 0)
            {
                if (string.IsNullOrEmpty(lastExecId))
                {
                    // With no last id the oldest id is returned, e.g. 0100 from 0300, 0200, 0100.
                    returnVal = allExecIds[allExecIds.Count() - 1];
                }
                else
                {
                    if (allExecIds[0] == lastExecId)
                    {
                        // there is no potential to find a later change. The next change will get the next execution or higher.
                    }
                    else
                    {
                        // We have to sort because the GetAvailableExecIds have been sorted in desc order
                        string[] exArray = allExecIds.OrderBy(p => p).ToArray();
                        // A found id yields its successor in ascending order: 0200 in 0100, 0200,
                        // 0300 gives 0300.
                        int r = Array.BinarySearch(exArray, lastExecId);
                        if (r >= 0)
                        {
                            if (r < exArray.Length - 1) returnVal = exArray[r + 1];
                        }
                        else
                        {
                            // An absent id walks the descending array while entries compare
                            // greater than it, leaving r on the smallest greater id. For 0300,
                            // 0200, 0100 and last id 0150, r stops at 1 and 0200 is returned. If
                            // no id is greater, r stays -1 and the result is null.
                            r = -1;
                            while ((allExecIds.Length - 1 > r) && (string.Compare(allExecIds[r + 1], lastExecId) > 0))
                            {
                                ++r;
                            }
                            if (r >= 0)
                            {
                                returnVal = allExecIds[r];
                            }
                        }
                    }
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Returns the available Execution ids.
        /// </summary>
        public string[] GetAvailableExecIds(string jobName)
        {
            string[] retVal = new string[0];
            try
            {
                List<string> allVals = new List<string>();

                // Each .eds or .efs name starting with jobName_ is used. The id is the text
                // between the last underscore and the last dot, so Job1_0200.eds gives 0200.
                var allFiles = GetAllFileNames(jobName + "_");

                foreach (var item in allFiles)
                {
                    string remExt = item.ToString().Substring(0, item.ToString().LastIndexOf("."));
                    if (remExt.LastIndexOf("_") > 0)
                    {
                        string startId = remExt.Substring(remExt.LastIndexOf("_") + 1);
                        allVals.Add(startId);
                    }
                }
                // Ordering is textual, not numeric: ids of equal length order as numbers, but 900
                // is placed before 1000.
                retVal = allVals.OrderByDescending(p => p).ToArray();
            }
            catch
            {
            }
            // retVal is only assigned after the whole loop, so any exception above, including one
            // from the drive listing, yields an empty array.
            return retVal;
        }

        /// <summary>
        /// Gets a collection of file names in order of importance.
        /// </summary>
        /// <param name="startsWith">The start of the file name to search for</param>
        /// <returns></returns>
        public string[] GetAllFileNames(string startsWith)
        {
            // The single-argument form restricts results to package files with these two
            // extensions.
            string[] approvedExts = new string[] { ".eds", ".efs" };
            return GetAllFileNames(startsWith, approvedExts);
        }

        /// <summary>
        /// Gets a collection of file names in order of importance.
        /// </summary>
        /// <param name="startsWith">The start of the file name to search for.</param>
        /// <param name="extensions">List of extensions to search for files using.</param>
        public string[] GetAllFileNames(string startsWith, string[] extensions)
        {
            List<string> retVal = new List<string>();

            // In local mode, paths are listed with startsWith plus *.*; a failure such as a
            // missing directory is swallowed and leaves only the names collected so far, possibly
            // none.
            if (_syncFileInfo.SyncFilePathType == SyncFilePathType.Default)
            {
                try
                {
                    string filter = startsWith + "*.*";
                    var allFiles = Directory.GetFiles(_syncFileInfo.Path, filter, SearchOption.TopDirectoryOnly).OrderByDescending(p => p);
                    foreach (var fn in allFiles)
                    {
                        // A null or empty extensions list accepts every file. Otherwise the text
                        // from the last dot, lower-cased, must be in the list, so Job1_0200.EDS
                        // counts as .eds.
                        if (extensions == null || extensions.Length == 0 || extensions.Contains(fn.Substring(fn.LastIndexOf('.')).ToLower())) retVal.Add(fn);
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {

                // Get a file collection from the cloud drive
                DataTable dt = GetAllRemoteFiles();

                // Iterate the collection
                foreach (DataRow dr in dt.Rows)
                {
                    // Drive rows hold bare names, so the case-sensitive prefix test runs on the
                    // name itself and the results carry no directory.
                    if (dr[0].ToString().StartsWith(startsWith))
                    {
                        string fn = dr[0].ToString();
                        if (extensions == null || extensions.Length == 0 || extensions.Contains(fn.Substring(fn.LastIndexOf('.')).ToLower())) retVal.Add(fn);
                    }
                }

            }

            // The final descending sort puts later ids of equal length first, and .efs before .eds
            // for the same prefix.
            return retVal.OrderByDescending(p => p ).ToArray();
        }

        /// <summary>
        /// Obtains a collection of all files 
        /// </summary>
        public DataTable GetAllRemoteFiles()
        {
            DataTable dt = new DataTable();
            // Non-drive types get an empty table without columns. For a drive, each listed name
            // becomes one row in a single column, which GetAllFileNames reads back as dr[0].
            if (_syncFileInfo.SyncFilePathType == SyncFilePathType.Drive)
            {
                // Get a colleciton of files from the cloud drive
                var listOfFiles = CurrentCloudDrive.GetFiles(_syncFileInfo.SubFolder, "*.*");

                // Create a new table
                dt = new DataTable();

                // add columns
                dt.Columns.Add("File Name");

                // Iterate files and create a table of records to return
                foreach (string item in listOfFiles)
                {
                    dt.Rows.Add(new object[] { item });
                }
            }

            return dt;

        }
        #endregion


        #region "TARGET ONLY"

        public void UploadFile(string currentTmpSyncFile, string fullPath)
        {
            // Goes to the cloud drive whatever the path type, passing fullPath first, then
            // currentTmpSyncFile and the subfolder.
            CurrentCloudDrive.Copy(fullPath, currentTmpSyncFile, _syncFileInfo.SubFolder);
        }



        #endregion
    }
}
