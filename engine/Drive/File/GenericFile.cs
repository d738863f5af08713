using System;
using System.IO;

namespace ZALBEFEN.DataSync.Drive.File
{
    /// <summary>
    /// A file on a drive, together with the state of its local temp copy.
    /// </summary>
    public class GenericFile
    {
        #region Properties        
        public bool MustDownload { get; set; }

        public string FileName { get; set; }

        // Logical Drive ID
        public string Container { get; set; }
        
        // Physical Drive ID
        public string FileId { get; set; }

        // Physical Drive ID
        public string ContainerId { get; set; }

        public long Size { get; set; }

        public DateTime LastModified { get; set; }
        #endregion

        #region Clean Actions

        /// <summary>
        /// Only downloaded copies are removed, so local source files are never deleted. Delete
        /// failures are ignored.
        /// </summary>
        public void Clean()
        {
            if (this.MustDownload && this.TmpReadyForUse)
            {
                // We need to delete local copies...
                if (!string.IsNullOrEmpty(TmpFileName) && System.IO.File.Exists(TmpFileName))
                {
                    try
                    {
                        System.IO.File.Delete(this.TmpFileName);
                    }
                    catch
                    {

                    }
                }
            }
        }
        #endregion

        #region Local file management
        /// <summary>
        /// Does nothing for local files. Downloads once unless force is set, and prefers Container
        /// over ContainerId. A null result leaves TmpReadyForUse false.
        /// </summary>
        public void DownloadIfRemote(IDriveConnection connection, bool force = false)
        {
            if (this.MustDownload)
            {
                // Get file if it has not been downloaded yet (keeps track of the state)
                if (!TmpReadyForUse || force)
                {
                    TmpFileName = connection.GetFile(FileName, Container ?? ContainerId);

                    TmpReadyForUse = TmpFileName != null;
                }
            }
        }

        /// <summary>
        /// Always fetches into a new temp path, whatever MustDownload says. The container argument
        /// takes precedence over Container.
        /// </summary>
        public void Copy(IDriveConnection connection, string container = null, bool force = false)
        {
            // Get file if it has not been downloaded yet (keeps track of the state)
            if (!TmpReadyForUse || force)
            {
                var newFileName = Guid.NewGuid().ToString().Replace("-", "") + ".tmp";

                var tmpFile = System.IO.Path.GetTempPath() + "\\" + newFileName;

                TmpFileName = connection.GetFile(FileName, container ?? Container, tmpFile);

                TmpReadyForUse = TmpFileName != null;
            }
        }

        public string TmpFileName { get; set; } // eg c:\temp\abcdef.tmp

        public bool TmpReadyForUse { get; set; }

 
        #endregion
    }
}
