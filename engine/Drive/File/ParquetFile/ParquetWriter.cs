/*
 * Writes DataTables to Parquet files with the Parquet library, as one typed column array per table
 * column in a single row group. Guid values are stored as strings and DateTime values as
 * DateTimeOffset. Each such column is marked in the file's custom metadata under a key prefixed
 * DZ_CAST_DT, DZ_CAST_DT_UTC or DZ_CAST_GUID. CreateEmptyLocalFile writes only the schema and
 * these markers, so the columns can still be read from an empty file. Compression is Gzip unless
 * the target file's Parquet options say none.
 */
using Parquet;
using Parquet.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using DataColumn = System.Data.DataColumn;

namespace ZALBEFEN.DataSync.Drive.File.ParquetFile
{

    public class ParquetWriter : BaseFileWriter, ITargetFileWriter
    {
        public ParquetWriter(string connectionString,
                            ITargetFileOperation optionsData,
                            CancellationToken token = new CancellationToken(),
                            int numberOfParallelDownloads = 4) : base(connectionString, token, numberOfParallelDownloads)
        {
            _targetFile = new ParquetTargetFile(optionsData);
        }

        /// <summary>
        /// Builds the schema from the table's columns and writes an uncompressed file that holds no
        /// row groups.
        /// </summary>
        public override void CreateEmptyLocalFile(string tmpFileName, DataTable table)
        {
            // create empty with columns so it reads schema
            List<Parquet.Data.Field> fields = new List<Parquet.Data.Field>();
            Dictionary<string, string> data = new Dictionary<string, string>();

            foreach (DataColumn column in table.Columns)
            {
                var type = column.DataType;
                var listType = typeof(List<>).MakeGenericType(type);

                var isDate = column.DataType == typeof(DateTime);
                var isGuid = column.DataType == typeof(Guid);
                var isByteArray = column.DataType == typeof(byte[]);

                // DateTime columns keep their type here; only the metadata key marks them.
                if (isDate)
                {
                    data.Add("DZ_CAST_DT::" + column.ColumnName, "");
                }

                // Guid columns become string fields, so this schema matches the one Write
                // produces.
                if (isGuid)
                {
                    type = typeof(string); // STRING
                    listType = typeof(List<>).MakeGenericType(type);
                    data.Add("DZ_CAST_GUID::" + column.ColumnName, "");
                }

                fields.Add(new DataField(column.ColumnName, type));
            }

            Parquet.Data.Field[] oFields = fields.ToArray();
            var schema = new Schema(oFields);

            System.Diagnostics.Debug.WriteLine("** Parquet.CreateEmptyFile: " + tmpFileName);

            using (Stream fileStream = System.IO.File.Create(tmpFileName))
            {
                using (var parquetWriter = new global::Parquet.ParquetWriter(schema, fileStream))
                {
                    parquetWriter.CompressionMethod = Parquet.CompressionMethod.None;

                    // add any of our datetime fields that have been cast to a generic type.
                    parquetWriter.CustomMetadata = data;
                }
            }
        }

        public override void Write(DataTable table, string fileName)
        {
            Write(table, fileName, false);
        }

        public void Write(DataTable table, string fileName, bool convertUtc2Timestamp = false)
        {
            List<Parquet.Data.DataField> fields = new List<Parquet.Data.DataField>();
            List<Parquet.Data.DataColumn> columns = new List<Parquet.Data.DataColumn>();
            Dictionary<string, string> data = new Dictionary<string, string>();

            foreach (DataColumn column in table.Columns)
            {
                var isDate = column.DataType == typeof(DateTime);
                var isUtcDate = column.DataType == typeof(DateTime) && column.DateTimeMode == DataSetDateTime.Utc;

                var isGuid = column.DataType == typeof(Guid);
                var isByteArray = column.DataType == typeof(byte[]);

                var type = column.DataType;
                var listType = typeof(List<>).MakeGenericType(type);

                // Each column is copied into a one-column table through a DataView, so its values
                // can be taken as an array in row order.
                var view = new DataView(table);
                var targetTable = view.ToTable(false, column.ColumnName);

                var dataItems = targetTable.AsEnumerable().Select(x => 
                    {
                        // Null and DBNull become the type's default for value types, such as 0,
                        // false, DateTime.MinValue or Guid.Empty, and null for reference types
                        // such as string or byte[].
                        if (x.ItemArray[0] == null || x.ItemArray[0] == DBNull.Value)
                        {
                            if (type.IsValueType)
                                return Activator.CreateInstance(type);
                            else
                                return null;
                        }
                        else
                            return x.ItemArray[0];

                }).ToArray();

                System.Collections.IList data2 = dataItems;

                if (isDate)
                {

                    type = typeof(DateTime);
                    listType = typeof(List<>).MakeGenericType(type);

                    // Only the first value's Kind picks the key. Local or Unspecified, or an empty
                    // column, gives DZ_CAST_DT, and Utc gives DZ_CAST_DT_UTC; both keys map to the
                    // column name.
                    if (dataItems.Length == 0 || ((DateTime)dataItems[0]).Kind == DateTimeKind.Local || ((DateTime)dataItems[0]).Kind == DateTimeKind.Unspecified)
                        data.Add("DZ_CAST_DT::" + column.ColumnName, column.ColumnName); 
                    else
                        data.Add("DZ_CAST_DT_UTC::" + column.ColumnName, column.ColumnName);

                    // Converting DateTime to DateTimeOffset gives Utc values a zero offset and
                    // treats Local and Unspecified values as local time.
                    data2 = dataItems.Select(p => (DateTimeOffset)((DateTime)p)).ToArray();
                }
                else if (isGuid)
                {
                    type = typeof(string);
                    listType = typeof(List<>).MakeGenericType(type);
                    data.Add("DZ_CAST_GUID::" + column.ColumnName, "");
                    
                    // Guids are stored in their default hyphenated string form.
                    data2 = dataItems.Select(p => ((System.Guid)p).ToString()).ToArray();

                }

                DataField f = new DataField(column.ColumnName, type);
                // The stored field takes the data type resolved by f and its nullability from the
                // column's AllowDBNull.
                var f2 = new DataField(column.ColumnName, f.DataType, column.AllowDBNull, false);
                // ConvertList receives GetDefault's value for the field type along with the
                // prepared values, and its result becomes the column's array.
                var item = ParquetUtility.ConvertList(GetDefault(type), data2);
                var dataColumn = new Parquet.Data.DataColumn(f2, (Array)item);

                fields.Add(f2);
                columns.Add(dataColumn);
            }

            Parquet.Data.Field[] oFields = fields.ToArray();
            var schema = new Schema(oFields);

            // If the target already exists, its custom metadata replaces the dictionary built
            // above. The cast markers written earlier are kept, and those just built for this
            // table are discarded.
            if (System.IO.File.Exists(fileName))
            {
                // Reuse the metadata of the existing file
                using (Stream fileStream = System.IO.File.OpenRead(fileName))
                {
                    using (var parquetReader = new global::Parquet.ParquetReader(fileStream))
                    {
                        data = parquetReader.CustomMetadata;
                    }
                }
            }

            // Gzip stays unless the option is "none" in any letter case; other values keep their
            // current setting, and errors while reading the options are ignored.
            var compression = CompressionMethod.Gzip;

            try
            {
                if (((ParquetTargetFile)_targetFile).ParquetOptions != null)
                {
                   if (((ParquetTargetFile)_targetFile).ParquetOptions.compression != null)
                   {
                        var compressionSetting = ((ParquetTargetFile)_targetFile).ParquetOptions.compression;

                        if (compressionSetting.ToLower() == "none")
                            compression = Parquet.CompressionMethod.None;

                        else if (compressionSetting.ToLower() == "gzip")
                            compression = Parquet.CompressionMethod.Gzip;
                   }                
                }
            }
            catch (Exception ex)
            {

            }

            System.Diagnostics.Debug.WriteLine("** Parquet.Write: " + fileName);

            // File.Create truncates an existing file, so each call rewrites the whole file with
            // one row group holding every row.
            using (Stream fileStream = System.IO.File.Create(fileName))
            {
                using (var parquetWriter = new global::Parquet.ParquetWriter(schema, fileStream))
                {
                    parquetWriter.CompressionMethod = compression;

                    // add any of our datetime fields that have been cast to a generic type.
                    parquetWriter.CustomMetadata = data;

                    // The columns are written in the same order as the schema fields, because both
                    // lists are filled in the same loop.
                    using (ParquetRowGroupWriter groupWriter = parquetWriter.CreateRowGroup())
                    {
                        //write columns AFTER creating a row group
                        foreach (var column in columns)
                        {
                            groupWriter.WriteColumn(column);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Value types give their default instance, byte[] gives an empty array, and every other
        /// type gives an empty string; for example int gives 0 and string gives "".
        /// </summary>
        public object GetDefault(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }

            else if (type == typeof(byte[]))
            {
                return new byte[0];
            }

            return "";
        }

    }

}
