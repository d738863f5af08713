/*
 * Lets the user choose where sync files live: a local or UNC folder, typed or picked, or a cloud
 * drive connection plus a folder/container/bucket name. The folder-type combo index (0 local, 1
 * drive) decides which panel is shown, how SyncFolderSettings serializes, and what
 * ValidateSettings checks. An embedded ucConnectionString supplies the drive connection, and its
 * login-text event resets the folder combo from the resolved connection JSON. GetAllFiles and
 * DownloadFile rebuild a SyncFilePathInfo from SyncFolderSettings, so they follow the current UI
 * state rather than any stored value. Named connections pass through
 * DataSyncStore.ResolveConnectionString before their JSON is read or handed to DriveManager.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.SyncFile;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TelroVan
{
    public partial class ucSyncFolder : UserControl
    {

        /// <summary>
        /// Child control hosted in panelDriveConnection; created in the constructor and used by
        /// every drive-related member.
        /// </summary>
        ucConnectionString _connection = null;
        DataSyncStore _syncStore = null;

        /// <summary>
        /// Setting SelectedIndex to 0 raises comboBoxFolderType_SelectedIndexChanged before
        /// _connection exists, which is fine because that handler does not touch _connection.
        /// </summary>
        public ucSyncFolder(DataSyncStore syncStore)
        {
            InitializeComponent();
            this.comboBoxFolderType.SelectedIndex = 0;
            this.panelLocalPath.Dock = DockStyle.Fill;

            this._syncStore = syncStore;

            _connection = new ucConnectionString(syncStore,false, ConnectionTypeFilter.Drive);
            this.panelDriveConnection.Controls.Add(_connection);

            _connection.OnLoginTextChanged += _connection_OnLoginTextChanged;
            // Called once by hand with null args so the folder combo's enabled state and default
            // text match the initial connection before any user edit.
            _connection_OnLoginTextChanged(this, null);
        }

        /// <summary>
        /// Disables the folder combo and create link first, then re-enables them only when the
        /// connection resolves to non-empty text. If the resolved text fails to parse as JSON, the
        /// catch leaves both disabled and skips the text update.
        /// </summary>
        private void _connection_OnLoginTextChanged(object sender, EventArgs e)
        {
            try
            {
                string folder = "";

                this.comboBoxDriveFolders.Items.Clear();
                this.comboBoxDriveFolders.Enabled = this.linkLabelCreateIfNeeded.Enabled = false;

                if (!string.IsNullOrEmpty(_connection.ConnectionString))
                {
                    string conn = this._syncStore.ResolveConnectionString(_connection.ConnectionString);
                    // The null-conditional makes this false for both null and empty strings.
                    if (conn?.Length > 0)
                    {
                        dynamic connProps = JsonConvert.DeserializeObject(conn);

                        this.comboBoxDriveFolders.Enabled = this.linkLabelCreateIfNeeded.Enabled = true;

                        // A bucket property wins over container; if neither is present, folder
                        // stays empty.
                        if (connProps.bucket != null)
                        {
                            folder = connProps.bucket.ToString();
                        }
                        else if (connProps.container != null)
                        {
                            folder = connProps.container.ToString();
                        }
                    }
                }

                // Writing an empty string here clears a folder name left over from a previous
                // connection.
                this.comboBoxDriveFolders.Text = folder;
            }
            catch { }
        }

        /// <summary>
        /// Locks the selector to the local option and relabels the path fields for temporary-folder
        /// use; SetAllSyncOptions re-enables the selector but does not restore these labels.
        /// </summary>
        public void SetDirectSyncOptionsOnly()
        {
            this.comboBoxFolderType.SelectedIndex = 0;
            this.comboBoxFolderType.Enabled = false;

            this.labelOutputPathDesc.Text = "A folder where temporary files will be created during replication";
            this.labelOutputPath.Text = "Temporary Folder:";
        }

        public void SetAllSyncOptions()
        {
            this.comboBoxFolderType.Enabled = true;
        }
        
        /// <summary>
        /// Returns the raw path for index 0, JSON such as
        /// {"ConnectionString":"c1","SubFolder":"data","PathType":"drive"} for index 1, and null
        /// for any other index such as -1.
        /// </summary>
        public string SyncFolderSettings
        {
            get
            {
                string folderConn = null;
                switch (this.comboBoxFolderType.SelectedIndex)
                {
                    case 0:
                        folderConn = this.textBoxPath.Text;
                        break;
                    case 1:
                        var info = new { ConnectionString = this._connection.ConnectionString, SubFolder = this.comboBoxDriveFolders.Text, PathType = "drive"};
                        folderConn = JsonConvert.SerializeObject(info);
                        break;

                }
                return folderConn;
            }
            // Null or empty input is ignored, leaving the current UI as it is; SyncFilePathInfo
            // decides whether the value is a drive setting or a plain path.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    SyncFilePathInfo path = new SyncFilePathInfo(value);

                    switch (path.SyncFilePathType)
                    {
                        case SyncFilePathType.Drive:
                            this.panelDriveSettings.BringToFront();
                            try
                            {
                                // Errors from assigning the connection are swallowed so the
                                // subfolder and folder type are still applied.
                                this._connection.ConnectionString = path.DriveConnectionString;
                            }
                            catch { }
                            // Assigned after the connection so that, if the login-text handler
                            // fires and writes a default bucket/container, the saved subfolder
                            // replaces it.
                            this.comboBoxDriveFolders.Text = path.SubFolder;
                            // Setting the index raises SelectedIndexChanged, which also docks the
                            // drive panel to fill.
                            this.comboBoxFolderType.SelectedIndex = 1;
                            break;
                        default:
                            this.panelLocalPath.BringToFront();
                            this.comboBoxFolderType.SelectedIndex = 0;
                            // The whole setting string is stored as the path, not path.Path.
                            this.textBoxPath.Text = value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// For the drive option, a non-empty folder name is checked against the drive, and a
        /// missing container is created, so validation can change remote state. With an empty
        /// folder name, only the connection-type check applies.
        /// </summary>
        public bool ValidateSettings(bool throwError = false)
        {
            bool valid = false;

            switch (this.comboBoxFolderType.SelectedIndex)
            {
                case 0:
                    valid = !string.IsNullOrEmpty(this.textBoxPath.Text.Trim());
                    if (!valid && throwError)
                        throw new Exception("Please enter a local folder or UNC path where the Sync File will be created");
                    break;
                case 1:
                    valid = this._connection.SelectedConnectionType != ConnectionTypes.None;
                    if (!valid && throwError)
                        throw new Exception("Please select a connection to the cloud drive where the Sync File will be created");
                    if(this.comboBoxDriveFolders.Text.Length > 0)
                    {
                        string conn = this._syncStore.ResolveConnectionString(this._connection.ConnectionString);
                        var driveConn = conn?.Length > 0 ? DriveManager.Get(conn) : null;
                        valid = driveConn != null && driveConn.ContainerExists(this.comboBoxDriveFolders.Text);
                        // A missing container is created and then counted as valid; an exception
                        // from creation propagates to the caller.
                        if(!valid && driveConn != null)
                        {
                            driveConn.CreateContainerIfNotExists(this.comboBoxDriveFolders.Text);
                            valid = true;
                        }
                    }

                    if (!valid && throwError)
                        throw new Exception("The name of the cloud drive folder (container/bucket) does not exist. Please create it before saving.");

                    break;
                default:
                    break;
            }

            return valid;
        }

        /// <summary>
        /// Only index 1 maps to Drive; every other index, including -1, maps to Default.
        /// </summary>
        public SyncFilePathType SelectedFolderType
        {
            get
            {
                return this.comboBoxFolderType.SelectedIndex == 1 ? SyncFilePathType.Drive : SyncFilePathType.Default;
            }
        }

        #region local utility functions
        /// <summary>
        /// Local folders give a single "name" column holding full file paths; drive folders are
        /// delegated to TargetSyncDrives with a resolved connection.
        /// </summary>
        public DataTable GetAllFiles()
        {
            DataTable ret = new DataTable();
            SyncFilePathInfo path = new SyncFilePathInfo(this.SyncFolderSettings);

            if (this.SelectedFolderType == SyncFilePathType.Default)
            {
                // Directory.GetFiles returns full paths, so the sort is descending by the whole
                // path string.
                var files = Directory.GetFiles(path.Path).OrderByDescending(p => p);

                ret.Columns.Add("name");

                foreach (var f in files)
                    ret.Rows.Add(f);
            }
            else
            {
                if (this.SelectedFolderType == SyncFilePathType.Drive)
                    path.ResolvedDriveConnectionString = this._syncStore.ResolveConnectionString(path.DriveConnectionString);

                // The token source is never cancelled here, so the listing runs to completion or
                // throws.
                TargetSyncDrives tsd = new TargetSyncDrives(path, new CancellationTokenSource());
                ret = tsd.GetAllRemoteFiles();
            }

            return ret;
        }
        
        /// <summary>
        /// An existing temp copy is reused unless forceDownloadIfExists is set, in which case it is
        /// deleted first. The returned path assumes GetFile writes the file under the same name in
        /// the temp folder; this method does not check that.
        /// </summary>
        public string DownloadFile(string remoteFileName, bool forceDownloadIfExists=false)
        {
            string localName = remoteFileName;

            // GetTempPath ends with a separator, so "sync_01.zip" becomes "%TEMP%\sync_01.zip"; a
            // remote name containing folders would need those folders to exist.
            string localPath = Path.GetTempPath() +localName;
            if (File.Exists(localPath))
            {
                if (forceDownloadIfExists)
                {
                    File.Delete(localPath);
                }
                else
                {
                    return localPath;
                }
            }

            SyncFilePathInfo path = new SyncFilePathInfo(this.SyncFolderSettings);

            // Only drive settings are resolved; a local path is passed to TargetSyncDrives as is.
            if (this.SelectedFolderType == SyncFilePathType.Drive)
                path.ResolvedDriveConnectionString = this._syncStore.ResolveConnectionString(path.DriveConnectionString);
            
            TargetSyncDrives tsd = new TargetSyncDrives(path, new CancellationTokenSource());
            tsd.GetFile(remoteFileName, false);

            return localPath;
        }
        #endregion


        /// <summary>
        /// Dock is set on every switch because both panels have fixed designer sizes; an index of
        /// -1 changes nothing.
        /// </summary>
        private void comboBoxFolderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                switch (this.comboBoxFolderType.SelectedIndex)
                {
                    case 0:
                        this.panelLocalPath.BringToFront();
                        this.panelLocalPath.Dock = DockStyle.Fill;
                        break;
                    case 1:
                        this.panelDriveSettings.BringToFront();
                        this.panelDriveSettings.Dock = DockStyle.Fill;
                        break;
                }
            }
            catch { }
        }

        private void linkLabelPickPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                this.folderBrowserDialog1.ShowNewFolderButton = true;
                this.folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
                this.folderBrowserDialog1.Description = "Data Sync Path";

                // Seeds the dialog with the current text only when it is non-blank; an invalid
                // seed path raises an error that the catch swallows.
                if (this.textBoxPath.Text.Trim().Length > 0)
                    this.folderBrowserDialog1.SelectedPath = this.textBoxPath.Text;

                if (this.folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    this.textBoxPath.Text = this.folderBrowserDialog1.SelectedPath;
                }
            }
            catch { }
        }

        /// <summary>
        /// Repopulates the folder list each time it opens. Typed text is saved before Items.Clear
        /// and written back at the end. Unlike the login-text handler, a path property is preferred
        /// here over bucket and container.
        /// </summary>
        private void comboBoxDriveFolders_DropDown(object sender, EventArgs e)
        {
            try
            {
                string text = this.comboBoxDriveFolders.Text;
                this.comboBoxDriveFolders.Items.Clear();
                string conn = this._syncStore.ResolveConnectionString(this._connection.ConnectionString);
                if (conn?.Length > 0)
                {
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    dynamic connProps = JsonConvert.DeserializeObject(conn);
                    string folder = "";

                    if (connProps.path != null)
                    {
                        folder = connProps.path.ToString();
                    }
                    else if (connProps.bucket != null)
                    {
                        folder = connProps.bucket.ToString();
                    }
                    else if (connProps.container != null)
                    {
                        folder = connProps.container.ToString();
                    }

                    // Null text gives null == 0, which is false, so only an empty string is
                    // replaced by the default folder.
                    if (text?.Length == 0)
                        text = folder;

                    var drive = DriveManager.Get(conn);

                    if(drive != null)
                    {
                        var containers = drive.GetContainers(null);
                        foreach (var c in containers.OrderBy(p => p))
                        {
                            this.comboBoxDriveFolders.Items.Add(c);
                        }
                    }
                }

                // Runs even when the connection does not resolve, restoring the text that
                // Items.Clear may have cleared.
                this.comboBoxDriveFolders.Text = text;

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                // Resets the wait cursor on every path, including after an error.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }
         
        /// <summary>
        /// Needs a selected connection and a non-blank name. Existence is checked first so the
        /// message can tell a new container from an existing one. Any failure, including from the
        /// drive, is shown in an error box.
        /// </summary>
        private void linkLabelCreateIfNeeded_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (this._connection.SelectedConnectionType == ConnectionTypes.None)
                    throw new Exception("Please select a connection to the cloud drive before proceeding");

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                if (this.comboBoxDriveFolders.Text.Trim() == "")
                    throw new Exception("Please enter the name of a folder/container/bucket");

                string conn = this._syncStore.ResolveConnectionString(this._connection.ConnectionString);
                var drive = DriveManager.Get(conn);
                if (!drive.ContainerExists(this.comboBoxDriveFolders.Text))
                {
                    drive.CreateContainerIfNotExists(this.comboBoxDriveFolders.Text);
                    MessageBox.Show(this, "The folder/container/bucket was successfully created", "Information", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show(this, "The folder/container/bucket already exists", "Information", MessageBoxButtons.OK);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

        }
    }
}
