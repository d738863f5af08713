/*
 * Produces Base64 SHA-256 fingerprints for change detection: of any string, of a column schema and
 * of a data row. The schema and row hashes first build a canonical string whose entries are sorted
 * by column name, so column order does not change the result. They then hash its UTF-8 bytes. Row
 * values are normalized by type before they are joined.
 */
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZALBEFEN.DataSync.Stage
{
    public static class StageHash
    {
        /// <summary>
        /// Marker text for DBNull, so a null value hashes differently from an empty string.
        /// </summary>
        const string _TREAT_NULL_AS = "\u00a0#null#\u00a0";
        internal static string CalculateHash(byte[] input)
        {
            // Creates a new SHA-256 instance on each call; the 32-byte digest becomes a
            // 44-character Base64 string.
            var alg = SHA256.Create();
            return Convert.ToBase64String(alg.ComputeHash(input));
        }

        public static string CalculateHash(string input)
        {
            // null hashes the same as the empty string.
            return StageHash.CalculateHash(Encoding.UTF8.GetBytes(input ?? ""));
        }

        public static string CalculateSchemaHash(DataTable schemaTable, bool caseInsensitive = true, bool includeUnique = false)
        {
            var columns = SourceColumn.Build(schemaTable);
            return CalculateSchemaHash(columns, caseInsensitive, includeUnique);
        }

        public static string CalculateSchemaHash(List<SourceColumn> columns, bool caseInsensitive = true, bool includeUnique = false)
        {
            string hash = "", buffer = "";
            if (columns != null && columns.Count > 0)
            {
                // Example entry for a column Id of type int, size 4, precision 10 and scale 0:
                // '[id]&int&4&10:0', with entries joined by '$'. Sorting uses the original name
                // even when the key is lowercased.
                foreach (SourceColumn col in columns.OrderBy(p => p.ColumnName))
                {
                    string colInfo = $"[{(caseInsensitive ? col.ColumnName.ToLower() : col.ColumnName)}]";
                    colInfo += "&" + col.DataType.ToLower();
                    colInfo += "&" + col.ColumnSize.ToString();
                    colInfo += "&" + col.NumericPrecision.ToString() + ":" + col.NumericScale.ToString();
                    if (includeUnique)
                        colInfo += "&" + (col.IsUnique ? "1" : "0");
                    buffer += (buffer.Length == 0 ? "" : "$") + colInfo;
                }
                // A null or empty list returns an empty string without hashing.
                hash = CalculateHash(buffer);
            }
            return hash;
        }

        public static string CalculateHash(DataRow row, string columnsList = null, bool excludeCols = false)
        {
            string hash = "", buffer = "";
            string[] colsArray = null;
            // Three modes: no list and no exclusion hashes every column; exclusion hashes every
            // column not named in the list, comparing names without brackets and ignoring case;
            // otherwise the given list is used.
            if (!excludeCols && string.IsNullOrEmpty(columnsList))
            {
                columnsList = "";
                foreach (DataColumn col in row.Table.Columns)
                    columnsList += (columnsList.Length == 0 ? "" : ",") + col.ColumnName;
                excludeCols = false;
            }
            else if (excludeCols)
            {
                colsArray = columnsList.Split(',');
                for (int _i = 0; _i < colsArray.Count(); _i++)
                    colsArray[_i] = colsArray[_i].Replace("[", "").Replace("]", "").ToLower();
                columnsList = "";
                foreach (DataColumn col in row.Table.Columns)
                {
                    if (colsArray.Contains(col.ColumnName.ToLower()))
                        continue;
                    columnsList += (columnsList.Length == 0 ? "" : ",") + col.ColumnName;
                }
            }

            // Sorting makes the hash independent of the order of the list; brackets are stripped
            // from each name before lookup.
            foreach (string columnName in columnsList.Split(',').OrderBy(p => p))
            {
                string colName = columnName.Replace("[", "").Replace("]", "");
                string strval = "";
                if (row[colName] == DBNull.Value)
                {
                   strval = StageHash._TREAT_NULL_AS;
                }
                else if (row.Table.Columns[colName].DataType == typeof(byte[]))
                {
                    strval = Convert.ToBase64String((byte[])row[colName]);
                }
                else if (row.Table.Columns[colName].DataType == typeof(DateTime))
                {
                    DateTime tmpDT = (DateTime)row[colName];
                    // Converting to UTC and the round-trip format makes the same instant always
                    // produce the same text.
                    tmpDT = tmpDT.ToUniversalTime();
                    strval = tmpDT.ToString("o");
                }
                else
                {
                    strval = row[colName].ToString();
                }

                // Example: values 1, null and 'x' in sorted column order join as '1|<null
                // marker>|x'.
                buffer += (buffer.Length == 0 ? "" : "|") + strval;
            }

            hash = CalculateHash(buffer);
            return hash;
        }
    }
}
