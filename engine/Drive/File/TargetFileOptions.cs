/*
 * Builds a full set of target file options, either by copying them from another
 * ITargetFileOperation or by reading JSON text, and maps a file extension to that format's default
 * target file. Both constructors fill the properties through Load.
 */
using ZALBEFEN.DataSync.Drive.File.CSV;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace ZALBEFEN.DataSync.Drive.File
{
    // Json Serialization for transport purposes
    public class TargetFileOptions : BaseTargetFile
    {
        public TargetFileOptions(ITargetFileOperation options)
        {
            this.Load(options);
        }

        /// <summary>
        /// Null or empty text leaves every property at its default. A JSON object is read as
        /// BaseTargetFile; a JSON string is read as the BaseTargetFile JSON that it holds.
        /// </summary>
        public TargetFileOptions(string options)
        { 
            if (!string.IsNullOrEmpty(options))
            {
                // With no target type given, DeserializeObject yields a JObject for a JSON object
                // and a JValue for a JSON string.
                dynamic jsonOptions = JsonConvert.DeserializeObject(options);

                if (jsonOptions is JObject)
                {
                    var fileOptions = ((JObject)jsonOptions).ToObject<BaseTargetFile>();

                    this.Load(fileOptions);
                }
                else
                {
                    // Backward compatiable: the options object stored as JSON text in a string
                    Load(JsonConvert.DeserializeObject<BaseTargetFile>((string)jsonOptions));
                }
            }
        }

        public void Load(ITargetFileOperation options)
        {
            this.FileName = options.FileName;
            this.ContainerName = options.ContainerName;
      
            this.DistributionFieldName = options.DistributionFieldName;
            this.UseRuntimeDate = options.UseRuntimeDate;
             
            this.SystemType = options.SystemType;

            this.SystemTypeDisplay = options.SystemTypeDisplay;

            // extended json properties
            try
            {
                // Checks if not available
                this.UseShadowCopy = options.UseShadowCopy;
                this.ShadowCopyFrequency = options.ShadowCopyFrequency;
                this.ShadowCopyTTL = options.ShadowCopyTTL;
            }
            catch
            {
 
            }

            // The node names get 'root' and 'item' before the copy, so if reading an option
            // throws, the defaults stay; a throw on SingleRecordPerFile leaves RootNodeName as
            // 'root' and ElementNodeName as 'item'. A successful copy takes the option values as
            // they are, including null.
            try
            {
                this.SingleRecordPerFile = false;
                this.RootNodeName = "root";
                this.ElementNodeName = "item";

                // Checks if not available
                this.SingleRecordPerFile = options.SingleRecordPerFile;
                this.RootNodeName = options.RootNodeName;
                this.ElementNodeName = options.ElementNodeName;
            }
            catch
            {

            }
            this.ExtendedOptions = options.ExtendedOptions;
        }

        /// <summary>
        /// Matching ignores case, so 'CSV' gives a CSV target file; null or a leading dot, as in
        /// '.csv', falls to the default and returns null.
        /// </summary>
        public static ITargetFileOperation Get(string fileExtension)
        {
            switch ((fileExtension ?? "").ToLower())
            {
                case "json":
                    return new ZALBEFEN.DataSync.Drive.File.Json.JSONTargetFile();
                case "xml":
                    return new ZALBEFEN.DataSync.Drive.File.Xml.XMLTargetFile();
                case "csv":
                    return new ZALBEFEN.DataSync.Drive.File.CSV.CSVTargetFile();                
                case "parquet":
                    return new ZALBEFEN.DataSync.Drive.File.ParquetFile.ParquetTargetFile();
                default:
                    return null;
            }
        }

    }
}
