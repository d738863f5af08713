/*
 * Helpers for the Parquet reader: they check and repair a Parquet byte stream, map Parquet type
 * names to .NET column types, and turn an untyped list into a typed array. TryGetParquetFile
 * copies a stream into memory. If the Parquet library cannot open the copy, it cuts it right after
 * a PAR1 marker found in the last 25 bytes and tries again. ConvertStringToDataType reads the same
 * DZ_CAST_ metadata keys that ParquetReader.ReadFile uses to convert values, so both must agree on
 * which keys switch a column to Guid or DateTime.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ZALBEFEN.DataSync.Drive.File.ParquetFile
{
    public static class ParquetUtility
    {
        /// <summary>
        /// item must not be null, since its runtime type name picks the array type. For example, an
        /// int item gives "int32" and an int array of the list's ints.
        /// </summary>
        public static object ConvertList<T>(this T item, IList list)
        {
            var result = ConverTypeString(list, item.GetType().Name.ToLower());
            return result;
        }

        public static bool IsValidParquetFile(string localFileName)
        {
            // Success means only that a Parquet reader could be built on the file; any exception,
            // including a missing file, gives false.
            try
            {
                using (Stream fileStream = System.IO.File.OpenRead(localFileName))
                {
                    using (var reader = new Parquet.ParquetReader(fileStream))
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        public static MemoryStream TryGetParquetFile(Stream fileStream)
        {
            // The whole input is copied into memory, so it can be checked and trimmed without
            // changing the source stream.
            MemoryStream serieMemory = new MemoryStream();
            fileStream.Position = 0;
            fileStream.CopyTo(serieMemory);

            // INICIO: Reformat Corrupt Parquet File...
            try
            {
                // Building a reader is the validity test; nothing is read from the data pages.
                using (Parquet.ParquetReader reader = new Parquet.ParquetReader(serieMemory)) { }
            }
            catch
            {
                // Only the last 25 bytes, or the whole stream if it is shorter, are searched for
                // the PAR1 marker that ends a Parquet file.
                int size = (int)Math.Min(25, serieMemory.Length);
                byte[] trailer = new byte[size];
                serieMemory.Position = serieMemory.Length - size;
                serieMemory.Read(trailer, 0, size);

                string s = Encoding.UTF8.GetString(trailer);
                // The repair is tried only when the marker lies past the first trailer byte and at
                // least two bytes follow it; otherwise the result is an empty stream.
                int l = s.IndexOf("PAR1");

                // Check if the trailer text "PAR1" is there, otherwise just leave the MemoryStream in an empty state...
                if (l > 0 && l < size - 5)
                {
                    // Found it! Time to trim the file to remove junk...
                    serieMemory.Position = 0;
                    // Keeping length - size + l + 4 bytes cuts the stream right after the marker.
                    // For example, length 1000, size 25 and l 10 keep 989 bytes.
                    byte[] arrayBytes = serieMemory.ToArray();
                    using (MemoryStream newMemStream = new MemoryStream())
                    {
                        newMemStream.Write(arrayBytes, 0, arrayBytes.Length - size + l + 4);
                        serieMemory = new MemoryStream(newMemStream.ToArray());
                    }
                    try
                    {
                        // If the Parquet reader still rejects the trimmed copy, it is replaced by
                        // an empty stream, which the caller treats as an invalid file.
                        using (Parquet.ParquetReader reader = new Parquet.ParquetReader(serieMemory)) { }
                    }
                    catch
                    {
                        serieMemory = new MemoryStream();
                    }
                }
                else
                {
                    serieMemory = new MemoryStream();
                }
            }
            // END: Reformat Corrupt Parquet File...
            serieMemory.Position = 0;
            // Both streams are rewound, so the caller reads the copy from the start and the source
            // is left at position 0.
            fileStream.Position = 0;
            return serieMemory;
        }

        /// <summary>
        /// Expects a lowercased Parquet type name. Unknown names map to string. DZ_CAST_ keys use
        /// the same name match as the reader.
        /// </summary>
        public static Type ConvertStringToDataType(string type, string columnName = null, Dictionary<string, string> metadata = null)
        {
            // For example, "string" with a key DZ_CAST_GUID::Id and column 'id' gives Guid, while
            // the same key with another column name gives string.
            switch (type)
            {
                case "string":
                    var t = typeof(string);
                    if (columnName != null && metadata != null)
                    {
                        var metadataKey = metadata.Keys.FirstOrDefault(p => p.ToUpper().StartsWith("DZ_CAST_") && p.ToUpper().EndsWith("::" + columnName.ToUpper()));
                        if (metadataKey != null)
                        {
                            if (metadataKey.ToUpper().StartsWith("DZ_CAST_GUID::"))
                            {
                                t = typeof(Guid);
                            }
                        }
                    }
                    return t;
                case "datetime":
                case "datetimeoffset":
                    // Date types default to DateTimeOffset and become DateTime only with a
                    // DZ_CAST_DT:: or DZ_CAST_DT_UTC:: key; ReadFile then converts the
                    // DateTimeOffset values to fit.
                    var d = typeof(DateTimeOffset);
                    if (columnName != null && metadata != null)
                    {
                        var metadataKey = metadata.Keys.FirstOrDefault(p => p.ToUpper().StartsWith("DZ_CAST_") && p.ToUpper().EndsWith("::" + columnName.ToUpper()));
                        if (metadataKey != null)
                        {
                            if (metadataKey.ToUpper().StartsWith("DZ_CAST_DT::") || metadataKey.ToUpper().StartsWith("DZ_CAST_DT_UTC::"))
                            {
                                d = typeof(DateTime);
                            }
                        }
                    }
                    return d;
                // The remaining cases ignore metadata. "int16" and "short" both give Int16, and
                // "int64" and "long" both give Int64.
                case "int32":
                    return typeof(int);
                case "int16":
                    return typeof(Int16);
                case "int64":
                    return typeof(long);
                case "short":
                    return typeof(short);
                case "long":
                    return typeof(long);
                case "decimal":
                    return typeof(decimal);
                case "float":
                case "single":
                    return typeof(float);
                case "double":
                    return typeof(double);
                case "boolean":
                    return typeof(bool);
                case "byte":
                    return typeof(byte);
                case "signedbyte":
                    return typeof(sbyte);
                case "unsignedbyte":
                    return typeof(byte);
                case "bytearray":
                    return typeof(byte[]);
                case "timespan":
                    return typeof(TimeSpan);
                // Any name not listed, e.g. "uint32" or "sbyte", maps to string.
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// "string" uses Cast, which throws on non-string elements. Every other case uses OfType,
        /// which drops nulls and mismatches, so the array can be shorter than the list.
        /// </summary>
        public static object ConverTypeString(IList lst, string type)
        {
            // For example, type "int32" with a list of 1, null, 2 gives an int array of 1 and 2.
            switch (type)
            {
                case "string":
                    // A null element passes through Cast as a null string, while a non-string
                    // element throws InvalidCastException.
                    return lst.Cast<string>().ToArray();
                case "datetime":
                case "datetimeoffset":
                    return lst.OfType<DateTimeOffset>().ToArray();
                case "int32":
                    return lst.OfType<Int32>().ToArray();
                case "int16":
                    return lst.OfType<Int16>().ToArray();
                case "int64":
                    return lst.OfType<Int64>().ToArray();
                case "short":
                    return lst.OfType<short>().ToArray();
                case "long":
                    return lst.OfType<long>().ToArray();
                case "decimal":
                    return lst.OfType<decimal>().ToArray();
                case "float":
                case "single":
                    return lst.OfType<float>().ToArray();
                case "double":
                    return lst.OfType<double>().ToArray();
                case "boolean":
                    return lst.OfType<bool>().ToArray();
                case "byte":
                case "unsignedbyte":
                    return lst.OfType<byte>().ToArray();
                // "sbyte", "uint16", "uint32", "uint64" and "char" are accepted here even though
                // ConvertStringToDataType maps those names to string.
                case "sbyte":
                case "signedbyte":
                    return lst.OfType<sbyte>().ToArray();
                case "uint16":
                    return lst.OfType<UInt16>().ToArray();
                case "uint32":
                    return lst.OfType<UInt32>().ToArray();
                case "uint64":
                    return lst.OfType<UInt64>().ToArray();
                case "char":
                    return lst.OfType<char>().ToArray();
                case "bytearray":
                case "byte[]":
                    return lst.OfType<byte[]>().ToArray();
                case "timespan":
                    return lst.OfType<TimeSpan>().ToArray();
                // Unknown names keep only string elements, so for such a type a list of
                // non-strings yields an empty array.
                default:
                    return lst.OfType<string>().ToArray();
            }
        }
    }
}
