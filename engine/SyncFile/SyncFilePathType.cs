using System;
using System.Data.OleDb;

namespace ZALBEFEN.DataSync.SyncFile
{
    /// <summary>
    /// Type of path generation for drive operation
    /// </summary>
    public enum SyncFilePathType
    {
        /// <summary>
        /// The default
        /// </summary>
        Default,

        /// <summary>
        /// The drive
        /// </summary>
        Drive = 3
    }


}
