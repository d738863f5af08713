/*
 * Plain option holder for a target file, used as the JSON shape that TargetFileOptions reads and
 * as the options type that the writer and managers consume.
 */
using ZALBEFEN.DataSync.Drive.File.CSV;
using Newtonsoft.Json;
using System.Collections.Generic;
 

namespace ZALBEFEN.DataSync.Drive.File
{
    // Json Serialization for transport purposes
    public class BaseTargetFile : ITargetFileOperation
    {
        public string SystemType { get; set; }

        public string SystemTypeDisplay { get; set; }

        public bool UseRuntimeDate { get; set; }
        public string DistributionFieldName { get; set; }

        public string ContainerName { get; set; }

        public string FileName { get; set; }

        public bool UseShadowCopy { get; set; }

        /// <summary>
        /// In the writer, 0 skips fetching a local copy under shadow copy; otherwise an existing
        /// copy is fetched again once it is older than this many units of ShadowCopyFrequency.
        /// </summary>
        public int ShadowCopyTTL { get; set; }

        public string ShadowCopyFrequency { get; set; }

        public bool SingleRecordPerFile { get; set; }

        public string RootNodeName { get; set; }

        public string ElementNodeName { get; set; }

        public object ExtendedOptions { get; set; }

        public  Dictionary< string,string> ColumnsMapping { get; set;}
    }
}
