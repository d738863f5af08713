/*
 * Holds target-file options for CSV output and marks the system type as csv. When extended options
 * are present it turns them into CSVOptions, converting a JObject or casting an already typed
 * value. Without extended options CSVOptions stays null, and the CSV writer then uses its
 * tab-delimited defaults.
 */
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.Drive.File.CSV
{
    public class CSVTargetFile : TargetFileOptions, ITargetFileOperation
    {
        public CSVFlatFileParser.CSVOptions CSVOptions { get; set; }

        public CSVTargetFile() : base("")
        {
            SystemType = "csv";
            SystemTypeDisplay = "CSV";
        }

        public CSVTargetFile(ITargetFileOperation options) : base(options)
        {
            SystemType = "csv";
            SystemTypeDisplay = "CSV";

            if (options.ExtendedOptions != null)
            {
                if(options.ExtendedOptions is JObject)
                    CSVOptions = ((JObject)options.ExtendedOptions).ToObject<CSVFlatFileParser.CSVOptions>();
                else
                    CSVOptions = (CSVFlatFileParser.CSVOptions)options.ExtendedOptions;
            }
        }
    }
}
