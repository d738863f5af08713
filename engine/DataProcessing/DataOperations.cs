using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync.DataProcessing
{
    /// <summary>
    /// Helpers for high-watermark pointers and for mapping source columns onto a target table.
    /// </summary>
    public static class DataOperations
    {
        /// <summary>
        /// The value as a pointer string that the SQL modifiers can put in a filter: dates as
        /// ISO text (yyyy-MM-ddTHH:mm:ss.fff for SQL Server, yyyy-MM-dd HH:mm:ss.fff otherwise),
        /// SQL Server row versions (byte arrays) as 0x hex, numbers in invariant form.
        /// </summary>
        public static string AsStringPointer(object value, bool isSqlServer)
        {
            if (value == null || value == DBNull.Value) return null;
            if (value is DateTime)
                return ((DateTime)value).ToString(isSqlServer ? "yyyy-MM-ddTHH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            if (value is DateTimeOffset)
                return ((DateTimeOffset)value).ToString(isSqlServer ? "yyyy-MM-ddTHH:mm:ss.fffzzz" : "yyyy-MM-dd HH:mm:ss.fffzzz", CultureInfo.InvariantCulture);
            if (value is byte[])
                return "0x" + BitConverter.ToString((byte[])value).Replace("-", "");
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>
        /// Maps each target column to the source column that feeds it: the mapping's key whose
        /// value names the target column (ignoring case), else the column of the same name.
        /// </summary>
        public static Dictionary<string, string> BuildReverseLookup(DataTable target, Dictionary<string, string> mapping)
        {
            var result = new Dictionary<string, string>();
            if (target == null) return result;
            foreach (DataColumn col in target.Columns)
            {
                string source = mapping?.FirstOrDefault(p => string.Equals(p.Value, col.ColumnName, StringComparison.OrdinalIgnoreCase)).Key;
                result[col.ColumnName] = source ?? col.ColumnName;
            }
            return result;
        }

        /// <summary>
        /// The target table to write: the remote one when it has columns, else the source's
        /// structure with the mapped names. Target columns that no source column feeds are dropped,
        /// and columnMapping maps every remaining target column to its source column.
        /// </summary>
        public static DataTable GetMappedTargetTableToUse(DataTable source, Dictionary<string, string> mapping, DataTable target, out Dictionary<string, string> columnMapping)
        {
            if (target == null || target.Columns.Count == 0)
            {
                target = source.Clone();
                if (mapping != null)
                {
                    foreach (DataColumn col in target.Columns)
                    {
                        var mapped = mapping.FirstOrDefault(p => string.Equals(p.Key, col.ColumnName, StringComparison.OrdinalIgnoreCase));
                        if (!string.IsNullOrEmpty(mapped.Value)) col.ColumnName = mapped.Value;
                    }
                }
            }

            columnMapping = BuildReverseLookup(target, mapping);
            target = target.RemoveMissingColumnsInTarget(source, columnMapping);
            foreach (var key in columnMapping.Keys.ToList())
                if (!target.Columns.Contains(key)) columnMapping.Remove(key);
            return target;
        }
    }
}
