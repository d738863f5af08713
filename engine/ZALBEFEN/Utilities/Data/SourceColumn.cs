using System;
using System.Collections.Generic;
using System.Data;

namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// One column of a schema, as the script builders and the schema editors see it. DataType is
    /// the .NET type name (for example "System.String"); ColumnSize is -1 when unknown.
    /// </summary>
    public class SourceColumn
    {
        public string ColumnName { get; set; }
        public string DataType { get; set; }
        public int ColumnSize { get; set; } = -1;
        public int? NumericPrecision { get; set; }
        public int? NumericScale { get; set; }
        public bool IsUnique { get; set; }
        public bool AllowDBNull { get; set; } = true;
        public bool IsLong { get; set; }
        public object DefaultValue { get; set; }

        /// <summary>
        /// The columns of a table (its data is not read).
        /// </summary>
        public static List<SourceColumn> Build(DataTable table)
        {
            var cols = new List<DataColumn>();
            if (table != null)
                foreach (DataColumn c in table.Columns) cols.Add(c);
            return Build(cols);
        }

        public static List<SourceColumn> Build(List<DataColumn> columns)
        {
            var result = new List<SourceColumn>();
            if (columns == null) return result;
            foreach (DataColumn c in columns)
            {
                result.Add(new SourceColumn()
                {
                    ColumnName = c.ColumnName,
                    DataType = c.DataType.ToString(),
                    ColumnSize = c.MaxLength,
                    IsUnique = c.Unique,
                    AllowDBNull = c.AllowDBNull,
                    DefaultValue = c.DefaultValue == DBNull.Value ? null : c.DefaultValue
                });
            }
            return result;
        }

        /// <summary>
        /// The rows of a detailed schema (a reader's schema table: one row per column with
        /// ColumnName, DataType, ColumnSize, NumericPrecision, NumericScale, IsUnique, AllowDBNull,
        /// IsLong). Column names are matched ignoring case.
        /// </summary>
        public static List<SourceColumn> Load(DataRowCollection rows)
        {
            var result = new List<SourceColumn>();
            if (rows == null) return result;
            foreach (DataRow r in rows)
            {
                object type = Get(r, "DataType");
                var col = new SourceColumn()
                {
                    ColumnName = Get(r, "ColumnName")?.ToString(),
                    DataType = type is Type ? ((Type)type).ToString() : type?.ToString(),
                    ColumnSize = ToInt(Get(r, "ColumnSize")) ?? -1,
                    NumericPrecision = ToInt(Get(r, "NumericPrecision")),
                    NumericScale = ToInt(Get(r, "NumericScale")),
                    IsUnique = ToBool(Get(r, "IsUnique")) ?? false,
                    AllowDBNull = ToBool(Get(r, "AllowDBNull")) ?? true,
                    IsLong = ToBool(Get(r, "IsLong")) ?? false,
                    DefaultValue = Get(r, "DefaultValue")
                };
                result.Add(col);
            }
            return result;
        }

        /// <summary>
        /// Columns of the recorded types (string when the type name is unknown), for pickers that
        /// show a schema without data.
        /// </summary>
        public static List<DataColumn> ToDataColumns(SourceColumn[] columns)
        {
            var result = new List<DataColumn>();
            if (columns == null) return result;
            foreach (var c in columns)
            {
                Type t = string.IsNullOrEmpty(c.DataType) ? null : Type.GetType(c.DataType, false, true);
                var dc = new DataColumn(c.ColumnName, t ?? typeof(string));
                if (dc.DataType == typeof(string) && c.ColumnSize > 0) dc.MaxLength = c.ColumnSize;
                result.Add(dc);
            }
            return result;
        }

        private static object Get(DataRow r, string name)
        {
            DataColumn c = r.Table.Columns.Find(name, true);
            if (c == null || r[c] == DBNull.Value) return null;
            return r[c];
        }

        private static int? ToInt(object v)
        {
            if (v == null) return null;
            return int.TryParse(v.ToString(), out int i) ? i : (int?)null;
        }

        private static bool? ToBool(object v)
        {
            if (v == null) return null;
            return bool.TryParse(v.ToString(), out bool b) ? b : (bool?)null;
        }
    }
}
