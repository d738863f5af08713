/*
 * Holds target-file options for JSON output, tagged as json. The JSON writer reads
 * SingleRecordPerFile from it to choose between array and bare-object output.
 */
using ZALBEFEN.DataSync.Dynamic.MessageParser;

namespace ZALBEFEN.DataSync.Drive.File.Json
{
    public class JSONTargetFile : TargetFileOptions, ITargetFileOperation
    {
        public JSONTargetFile() : base("")
        {
            SystemType = "json";
            SystemTypeDisplay = "JSON";
        }

        public JSONTargetFile(ITargetFileOperation options) : base(options)
        {
            SystemType = "json";
            SystemTypeDisplay = "JSON";
        }
    }
}
