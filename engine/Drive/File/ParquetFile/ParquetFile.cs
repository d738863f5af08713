/*
 * Wraps target-file options for Parquet output. The compression setting is taken from the options'
 * extended section, which may arrive as a JSON object to deserialize or as a ready ParquetOptions
 * instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.Drive.File.ParquetFile
{
    public class ParquetTargetFile : TargetFileOptions, ITargetFileOperation
    {
        public ParquetTargetFile() : base("")
        {
            SystemType = "parquet";
            SystemTypeDisplay = "Parquet";
        }
        public ParquetTargetFile(ITargetFileOperation options) : base(options)
        {
            SystemType = "parquet";
            SystemTypeDisplay = "Parquet";

            if (options.ExtendedOptions != null)
            {
                // A JObject is mapped onto ParquetOptions by property name; any other non-null
                // value must already be a ParquetOptions, or the cast throws.
                if (options.ExtendedOptions is JObject)
                {
                    this.ParquetOptions = ((JObject)(options.ExtendedOptions)).ToObject<ParquetFile.ParquetOptions>();
                }
                else
                {
                    this.ParquetOptions = ((ParquetFile.ParquetOptions)(options.ExtendedOptions));
                }
            }
        }

        public ParquetOptions ParquetOptions { get; set; }
    }

    public class ParquetOptions
    {
        public string compression { get; set; }
    }
}
