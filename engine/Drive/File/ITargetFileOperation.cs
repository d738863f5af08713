/*
 * Declares a settable set of target-file options. It pairs plain settings with a string-to-string
 * ColumnsMapping dictionary and an untyped ExtendedOptions value whose shape the interface leaves
 * to implementers.
 */
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Drive.File {
    public interface ITargetFileOperation {
        string SystemType { get; set; }
        string SystemTypeDisplay { get; set; }
        bool UseRuntimeDate { get; set; }
        string DistributionFieldName { get; set; }
        string ContainerName { get; set; }
        string FileName { get; set; }
        bool UseShadowCopy { get; set; }
        int ShadowCopyTTL { get; set; }
        string ShadowCopyFrequency { get; set; }
        bool SingleRecordPerFile { get; set; }
        string RootNodeName { get; set; }
        string ElementNodeName { get; set; }
        /// <summary>
        /// Typed as object, so a consumer must cast or inspect it before use.
        /// </summary>
        object ExtendedOptions { get; set;  }
        Dictionary<string, string> ColumnsMapping { get; set; }
    }
}
