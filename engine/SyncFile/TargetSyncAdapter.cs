/*
 * Holds a fixed catalogue of remote file sources and, for each one, the SQL text and path rules
 * used to list folders, list files and download a file. Each entry pairs a display label with a
 * schema prefix, query templates and flags for path building. A caller picks an entry, fills the
 * folder name into the list queries, joins folder and file with the entry's separator, and puts
 * the result into the download command.
 */
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.SyncFile
{
	public class TargetSyncAdapter
	{
		/// <summary>
		/// Builds a new list of six new instances on every read, so a caller that edits an entry or
		/// the list changes only its own copy, and later reads return the values set here.
		/// </summary>
		public static List<TargetSyncAdapter> AllAdapters
		{
			get
			{
				List<TargetSyncAdapter> allAdapters = new List<TargetSyncAdapter>();

				// This entry and the next download by passing folder and file as separate tokens;
				// the four after them pass one full path instead.
				allAdapters.Add(new TargetSyncAdapter()
				{
					DisplayName = "AWS S3 Bucket",
					AdapterName = "S3",
					HasSubfolder = true,
					SubFolderDefault = "",
					SubFolderLabel = "Bucket Name:",
					ListFoldersSQL = "SELECT name FROM S3.buckets ORDER BY name",
					ListFilesSQL = "SELECT path as name, lastModified as [Last Modified], Size FROM S3.files WHERE bucketName='{0}' ORDER BY name DESC",
					FileFolderSeparator = "/",
					AllowFolderDrillDown = false,
					DownloadFileSQL = "EXEC S3.DownloadFile '@folder', '@file', '@localFile'",
					PathMustStartWithSeparator = false
				});
				allAdapters.Add(new TargetSyncAdapter()
				{
					DisplayName = "Azure Blob Container",
					AdapterName = "AzureStorage",
					HasSubfolder = true,
					SubFolderDefault = "",
					SubFolderLabel = "Container Name:",
					ListFoldersSQL = "SELECT name FROM AzureStorage.BlobContainers ORDER BY name",
					ListFilesSQL = "SELECT name FROM AzureStorage.Blobs WHERE container='{0}' ORDER BY name DESC",
					FileFolderSeparator = "/",
					AllowFolderDrillDown = false,
					DownloadFileSQL = "EXEC AzureStorage.DownloadFile '@folder', '@file', null, '@localFile'",
					PathMustStartWithSeparator = false
				});

				// The first entry that allows drilling into subfolders; its folder query filters
				// by the current folder through {0}, so each level can be listed in turn.
				allAdapters.Add(new TargetSyncAdapter()
				{
					DisplayName = "Dropbox",
					AdapterName = "Dropbox",
					HasSubfolder = true,
					SubFolderDefault = "",
					SubFolderLabel = "Folder Name:",
					ListFoldersSQL = "SELECT filepath FROM dropbox.files WHERE folder='{0}' AND isFolder=1 ORDER BY filepath",
					ListFilesSQL = "SELECT filename as name, fileid as [File Id], createdDate as [Created On], fileSize as [Size] FROM dropbox.files WHERE folder='{0}' AND isFolder=0 ORDER BY filename DESC",
					FileFolderSeparator = "/",
					AllowFolderDrillDown = true,
					DownloadFileSQL = "EXEC dropbox.DownloadFile '@fileFullPath', '@localFile'",
					PathMustStartWithSeparator = true
				});
				allAdapters.Add(new TargetSyncAdapter()
				{
					DisplayName = "Egnyte",
					AdapterName = "Egnyte",
					HasSubfolder = true,
					SubFolderDefault = "",
					SubFolderLabel = "Folder Name:",
					ListFoldersSQL = "SELECT path FROM egnyte.folders WHERE folderName='{0}' ORDER BY path",
					ListFilesSQL = "SELECT Name, Size, EntryId as [Entry Id] FROM egnyte.files WHERE filename='{0}' ORDER BY name DESC",
					FileFolderSeparator = "/",
					AllowFolderDrillDown = true,
					DownloadFileSQL = "EXEC egnyte.DownloadFile '@fileFullPath', '@localFile'",
					PathMustStartWithSeparator = true
				});
				// Its folder query has no {0}, so it lists every folder in one pass, and it joins
				// paths with a backslash where the other five use a forward slash.
				allAdapters.Add(new TargetSyncAdapter()
				{
					DisplayName = "Google Drive",
					AdapterName = "GoogleDrive",
					HasSubfolder = true,
					SubFolderDefault = "",
					SubFolderLabel = "Folder Name:",
					ListFoldersSQL = "SELECT filePath FROM googledrive.files WHERE isFolder=1 ORDER BY filePath ",
					ListFilesSQL = "SELECT filename as Name, fileId as [File Id], fileSize as [Size], createdDate as [Created Date] FROM googledrive.files WHERE folder='{0}' AND isFolder=0 ORDER BY filename DESC",
					FileFolderSeparator = "\\",
					AllowFolderDrillDown = false,
					DownloadFileSQL = "EXEC googledrive.DownloadFile '@fileFullPath', '@localFile'",
					PathMustStartWithSeparator = true
				});
				allAdapters.Add(new TargetSyncAdapter()
				{
					DisplayName = "One Drive 365",
					AdapterName = "OneDrive365",
					HasSubfolder = true,
					SubFolderDefault = "",
					SubFolderLabel = "Folder Name:",
					ListFoldersSQL = "SELECT name FROM onedrive365.files WHERE path='{0}' AND isFolder=1 ORDER BY name",
					ListFilesSQL = "SELECT Name, Id, Size, createdDateTime as [Created On] FROM onedrive365.files WHERE path='{0}' AND isFolder=0 ORDER BY name DESC",
					FileFolderSeparator = "/",
					AllowFolderDrillDown = true,
					DownloadFileSQL = "EXEC onedrive365.DownloadFile '@fileFullPath', '@localFile'",
					PathMustStartWithSeparator = false
				});

				return allAdapters;
			}
		}
		public string DisplayName { get; set; }
		public string AdapterName { get; set; }
		public bool HasSubfolder { get; set; }
		public string SubFolderLabel { get; set; }
		public string SubFolderDefault { get; set; }
		/// <summary>
		/// May contain a {0} slot for the chosen folder or container name; some entries' queries
		/// have none.
		/// </summary>
		public string ListFoldersSQL { get; set; }
		/// <summary>
		/// Each entry's query returns a name column first, with its extra columns aliased to
		/// bracketed display headings such as Size or Created On.
		/// </summary>
		public string ListFilesSQL { get; set; }
		public string FileFolderSeparator { get; set; }
		public bool AllowFolderDrillDown { get; set; }
		public bool PathMustStartWithSeparator { get; set; }
		/// <summary>
		/// The @ tokens sit inside quoted literals, so SQL reads them as plain text; the command
		/// only works once they are replaced in the string.
		/// </summary>
		public string DownloadFileSQL { get; set; }
		/// <summary>
		/// Returns the label, so list controls and string joins show the display name.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}
	}
}
