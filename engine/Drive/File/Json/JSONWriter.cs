/*
 * Serializes DataTables and single DataRows to indented JSON text with Newtonsoft's
 * JsonTextWriter. Write renders the whole table in memory and then writes it to the target file.
 * The target file's SingleRecordPerFile setting decides whether row objects are enclosed in a JSON
 * array.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File.Json
{
    public class JsonWriter : BaseFileWriter, ITargetFileWriter
    {
        public JsonWriter(string connectionString,
                            ITargetFileOperation optionsData,
                            CancellationToken token = new CancellationToken(),
                            int numberOfParallelDownloads = 4) : base(connectionString, token, numberOfParallelDownloads)
        {
            _targetFile = new JSONTargetFile(optionsData);
        }


        public override void CreateEmptyLocalFile(string tmpFileName, DataTable table)
        {
            System.IO.File.WriteAllText(tmpFileName, "");
        }

        public override void Write(DataTable table, string fileName)
        {
            // The full text is built in memory before writing, and any existing file at fileName
            // is overwritten.
            string json = Serialize(table, _targetFile);
            System.IO.File.WriteAllText(fileName, json);
        }

        public static string Serialize(DataTable table, ITargetFileOperation operation)
        {
            // When SingleRecordPerFile is set, no enclosing array is written, and each row's
            // object is written one after another.
            bool createArray = !((JSONTargetFile)operation).SingleRecordPerFile;

            return Serialize(table, createArray);
        }

        public static string Serialize(DataTable table, bool createArray = true)
        {
            var sb = new StringBuilder();
            var sw = new StringWriter(sb);
            var writer = new Newtonsoft.Json.JsonTextWriter(sw);
            writer.Formatting = Newtonsoft.Json.Formatting.Indented;

            var columns = new List<string>();
            
            foreach (DataColumn column in table.Columns)
                columns.Add(column.ColumnName);

            if (createArray)
                writer.WriteStartArray();

            foreach (DataRow row in table.Rows)
            {
                writer.WriteStartObject();

                // Each column becomes one property, in the table's column order.
                foreach (string col in columns)
                {
                    writer.WritePropertyName(col);

                    try
                    {
                        // If the writer rejects a value, the property is written as null instead
                        // of aborting the row.
                        writer.WriteValue(row[col]);
                    }
                    catch { writer.WriteNull(); }

                }
                writer.WriteEndObject();
            }

            if (createArray)
                writer.WriteEndArray();

            return sb.ToString();
        }


        // serialize a single object
        public static string Serialize(DataRow row, List<string> columns=null)
        {
            var data = new Dictionary<string, string>();

            var sb = new StringBuilder();
            var sw = new StringWriter(sb);
            var writer = new Newtonsoft.Json.JsonTextWriter(sw);
            writer.Formatting = Newtonsoft.Json.Formatting.Indented;

            if(columns == null || columns.Count == 0)
                columns = (from DataColumn col in row.Table.Columns select col.ColumnName).ToList();
            
            writer.WriteStartObject();

            foreach (string col in columns)
            {
                writer.WritePropertyName(col);

                try
                {
                    writer.WriteValue(row[col]);
                }
                catch { writer.WriteNull(); }

            }

            writer.WriteEndObject();

            return sb.ToString();
        }

    }
}
