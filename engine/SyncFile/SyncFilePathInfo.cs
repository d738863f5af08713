/*
 * Describes where sync files live: either a plain local path or a cloud drive given as a small
 * JSON object, which the string constructor detects and unpacks. TargetSyncDrives reads
 * SyncFilePathType to choose between local directory access and drive calls, and opens drives with
 * ResolvedDriveConnectionString, which neither constructor fills in.
 */
#pragma warning disable CS1591

using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.SyncFile
{
    public class SyncFilePathInfo
    {
        /// <summary>
        /// If set to drive then we have a drive.
        /// </summary>
        public SyncFilePathType SyncFilePathType { get; set; } = SyncFilePathType.Default;

        /// <summary>
        /// Local target path
        /// </summary>
        public string Path { get; set; } = null;

        public string EnzoConnectionString { get; set; } = null;
        public string EnzoAdapter { get; set; } = null;
        public string EnzoConfig { get; set; } = null;

        public string SubFolder { get; set; } = null;
        /// <summary>
        /// The string constructor sets this to true for every drive value, even when the JSON has
        /// no subfolder member.
        /// </summary>
        public bool HasSubFolder { get; set; } = false;

        public byte[] EnzoSalt { get; set; } = null;
        public byte[] DriveSalt { get; set; } = null;
        public string DriveConnectionString { get; set; } = null;
        public string ResolvedDriveConnectionString { get; set; } = null;

        public string FTPPath { get; set; } = null;
        public string FTPUserId { get; set; } = null;
        public string FTPPassword { get; set; } = null;
        public bool FTPPassive { get; set; } = false;
        public bool FTPIgnoreSSLErrors { get; set; } = false;
        public byte[] FTPSalt { get; set; } = null;

        public SyncFilePathInfo()
        {

        }

        public SyncFilePathInfo(string value)
        {
            
            // Only text whose first character is an opening brace is parsed as JSON; null, a
            // leading space or any other text is kept verbatim as Path.
            if (value != null && value.StartsWith("{"))
            {
                dynamic drivePath = JsonConvert.DeserializeObject(value);
                
                // Is the target of type drive
                switch ((drivePath.type ?? drivePath.PathType).ToString())
                {
                    // Both camel-case and Pascal-case member names are accepted (type or PathType,
                    // subFolder or SubFolder, connectionString or ConnectionString), and the match
                    // on "drive" is case-sensitive.
                    case "drive":
                        this.SyncFilePathType = SyncFilePathType.Drive;
                        this.SubFolder = drivePath.subFolder ?? drivePath.SubFolder;
                        this.HasSubFolder = true;
                        this.DriveConnectionString = drivePath.connectionString ?? drivePath.ConnectionString;
                        break;
                    default:
                        // JSON of any other type stays Default, and Path receives the whole JSON
                        // text rather than one of its fields.
                        this.Path = value;
                        break;
                }
            } 
            else
            {
                this.Path = value;
            }
        }
        public override string ToString()
        {
            // A drive prints as "Drive: " plus its connection string; otherwise Path is returned
            // and may be null.
            if (this.SyncFilePathType == SyncFilePathType.Drive)
            {
                return "Drive: " + this.DriveConnectionString;
            }
            return this.Path;
        }
    }
}
