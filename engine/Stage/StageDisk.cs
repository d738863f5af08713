/*
 * Saves a DataTable to a temp file as XML with its schema, optionally gzip-compressed, and loads
 * it back. The compression flag must match on both calls.
 */
using System.Data;
using System.IO;

namespace ZALBEFEN.DataSync.Stage
{
    public class StageDisk
    {
        internal static DataTable LoadFromDisk(string fileName, bool uncompress = true)
        {
            DataTable dt = new DataTable();
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
            {
                Stream s;
                if (uncompress)
                {
                    s = new System.IO.Compression.GZipStream(fileStream, System.IO.Compression.CompressionMode.Decompress);
                }
                else
                    s = fileStream;

                dt.ReadXml(s);
                s.Close();
            }
            return dt;
        }
        internal static string PersistToDisk(DataTable dt, string tableName, bool compress = true)
        {

            // The file is the temp folder plus tableName and ".tmp". FileMode.Create overwrites an
            // earlier file for the same table name.
            string fileName = System.IO.Path.GetTempPath() + tableName + ".tmp";
            dt.TableName = tableName;

            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
                Stream s;
                if (compress)
                {
                    s = new System.IO.Compression.GZipStream(fileStream, System.IO.Compression.CompressionMode.Compress);
                }
                else
                    s = fileStream;
                // Writing the schema lets ReadXml rebuild column names and types without a
                // predefined table.
                dt.WriteXml(s, XmlWriteMode.WriteSchema, false);
                s.Close();
            }

            return fileName;
        }
    }
}
