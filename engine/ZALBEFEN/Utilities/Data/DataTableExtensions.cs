using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// DataTable helpers shared by the readers, the stage and the writers.
    /// </summary>
    public static class DataTableExtensions
    {
        /// <summary>
        /// The column with that name, or null. With ignoreCase an exact match is preferred.
        /// </summary>
        public static DataColumn Find(this DataColumnCollection columns, string name, bool ignoreCase)
        {
            if (columns == null || name == null) return null;
            foreach (DataColumn c in columns)
                if (c.ColumnName == name) return c;
            if (!ignoreCase) return null;
            foreach (DataColumn c in columns)
                if (string.Equals(c.ColumnName, name, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        /// <summary>
        /// Adds a column shaped like the given one, with the value as default for every row, when
        /// no column of that name exists yet.
        /// </summary>
        public static void AddWithDefaultIfNotExists(this DataColumnCollection columns, DataColumn column, object defaultValue)
        {
            if (columns.Contains(column.ColumnName)) return;
            DataColumn ctoAdd = new DataColumn(column.ColumnName, column.DataType);
            ctoAdd.AllowDBNull = column.AllowDBNull;
            columns.Add(ctoAdd);
            object value = defaultValue ?? DBNull.Value;
            if (value != DBNull.Value && ctoAdd.DataType != value.GetType() && value is IConvertible)
                value = Convert.ChangeType(value, ctoAdd.DataType, CultureInfo.InvariantCulture);
            ctoAdd.DefaultValue = value;
            foreach (DataRow r in ctoAdd.Table.Rows) r[ctoAdd] = value;
        }

        /// <summary>
        /// Appends the rows of source into table. Columns of source that table lacks are added,
        /// skipped or refused as missingScheme says. CaseInsensitive matches column names ignoring
        /// case and converts values to the target column's type; RowFilter uses DataTable.Merge.
        /// </summary>
        public static void Merge2(this DataTable table, DataTable source, MissingSchemaAction missingScheme = MissingSchemaAction.Add, SchemaMergeMode mode = SchemaMergeMode.CaseInsensitive)
        {
            if (source == null) return;
            if (mode == SchemaMergeMode.RowFilter)
            {
                // Files read one by one may infer different types for a column (5 and 10.5): both
                // sides become decimal (numbers) or text so the framework merge keeps every value.
                var numbers = new[] { typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal) };
                foreach (DataColumn sc in source.Columns.Cast<DataColumn>().ToList())
                {
                    DataColumn tc = table.Columns.Find(sc.ColumnName, false);
                    if (tc != null && tc.DataType != sc.DataType)
                    {
                        Type common = numbers.Contains(tc.DataType) && numbers.Contains(sc.DataType) ? typeof(decimal) : typeof(string);
                        table.ConvertColumnToDataType(common, tc, false);
                        source.ConvertColumnToDataType(common, sc, false);
                    }
                }
                table.Merge(source, false, missingScheme);
                return;
            }

            var map = new List<KeyValuePair<DataColumn, DataColumn>>();
            foreach (DataColumn sc in source.Columns)
            {
                DataColumn tc = table.Columns.Find(sc.ColumnName, true);
                if (tc == null)
                {
                    if (missingScheme == MissingSchemaAction.Error)
                        throw new InvalidOperationException("Column '" + sc.ColumnName + "' is missing in the target table.");
                    if (missingScheme == MissingSchemaAction.Ignore) continue;
                    tc = table.Columns.Add(sc.ColumnName, sc.DataType);
                    if (sc.DataType == typeof(string) && sc.MaxLength > 0) tc.MaxLength = sc.MaxLength;
                }
                map.Add(new KeyValuePair<DataColumn, DataColumn>(sc, tc));
            }

            table.BeginLoadData();
            try
            {
                foreach (DataRow sr in source.Rows)
                {
                    if (sr.RowState == DataRowState.Deleted) continue;
                    DataRow nr = table.NewRow();
                    foreach (var m in map)
                        nr[m.Value] = ConvertValue(sr[m.Key], m.Value.DataType);
                    table.Rows.Add(nr);
                }
            }
            finally
            {
                table.EndLoadData();
            }
        }

        /// <summary>
        /// Converts the column to T in place (same name and position). With rollbackOnError a
        /// value that does not convert leaves the column as it was and returns false; otherwise
        /// such values become null.
        /// </summary>
        public static bool ConvertColumnToDataType<T>(this DataTable table, string columnName, bool rollbackOnError)
        {
            DataColumn col = table.Columns.Find(columnName, true);
            if (col == null) return false;
            return ConvertColumnToDataType(table, typeof(T), col, rollbackOnError);
        }

        public static bool ConvertColumnToDataType(this DataTable table, Type newType, DataColumn column, bool rollbackOnError = true)
        {
            if (column == null || newType == null) return false;
            if (column.DataType == newType) return true;

            var values = new object[table.Rows.Count];
            bool ok = true;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow r = table.Rows[i];
                if (r.RowState == DataRowState.Deleted) continue;
                object v = r[column];
                try { values[i] = ConvertValue(v, newType, true); }
                catch
                {
                    ok = false;
                    if (rollbackOnError) return false;
                    values[i] = DBNull.Value;
                }
            }

            string name = column.ColumnName;
            int ordinal = column.Ordinal;
            var keys = table.PrimaryKey;
            bool isKey = keys.Contains(column);
            if (isKey) table.PrimaryKey = new DataColumn[0];

            DataColumn newCol = new DataColumn(name + "_" + Guid.NewGuid().ToString("N"), newType);
            newCol.AllowDBNull = true;
            table.Columns.Add(newCol);
            for (int i = 0; i < table.Rows.Count; i++)
                if (table.Rows[i].RowState != DataRowState.Deleted) table.Rows[i][newCol] = values[i] ?? DBNull.Value;
            table.Columns.Remove(column);
            newCol.ColumnName = name;
            newCol.SetOrdinal(ordinal);
            if (isKey) table.PrimaryKey = keys.Select(k => k == column ? newCol : k).ToArray();
            return ok;
        }

        /// <summary>
        /// Removes from table the rows whose key values (comma-separated key columns, or every
        /// column of rows when none are given) match a row of rows.
        /// </summary>
        public static DataTableChanges DeleteRows(this DataTable table, DataTable rows, string keys)
        {
            var result = new DataTableChanges();
            if (rows == null || rows.Rows.Count == 0 || table.Rows.Count == 0) return result;
            string[] keyCols = KeyColumns(keys, rows);

            var toDelete = new HashSet<string>(rows.Rows.Cast<DataRow>().Select(r => RowKey(r, keyCols)));
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                if (toDelete.Contains(RowKey(table.Rows[i], keyCols)))
                {
                    table.Rows.RemoveAt(i);
                    result.DeletedCount++;
                }
            }
            table.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Updates the rows of table whose key values match a row of rows, and adds the others.
        /// Without keys every row is added. addMissingColumns adds the columns table lacks.
        /// </summary>
        public static DataTableChanges UpsertRows(this DataTable table, DataTable rows, string keys, bool addMissingColumns)
        {
            var result = new DataTableChanges();
            if (rows == null || rows.Rows.Count == 0) return result;

            if (addMissingColumns)
                foreach (DataColumn sc in rows.Columns)
                    if (table.Columns.Find(sc.ColumnName, true) == null)
                        table.Columns.Add(sc.ColumnName, sc.DataType);

            string[] keyCols = string.IsNullOrEmpty(keys) ? new string[0] : KeyColumns(keys, rows);
            var index = new Dictionary<string, DataRow>();
            if (keyCols.Length > 0)
                foreach (DataRow r in table.Rows)
                    index[RowKey(r, keyCols)] = r;

            foreach (DataRow sr in rows.Rows)
            {
                DataRow target = null;
                string key = keyCols.Length > 0 ? RowKey(sr, keyCols) : null;
                bool isNew = key == null || !index.TryGetValue(key, out target);
                if (isNew) target = table.NewRow();
                foreach (DataColumn sc in rows.Columns)
                {
                    DataColumn tc = table.Columns.Find(sc.ColumnName, true);
                    if (tc != null) target[tc] = ConvertValue(sr[sc], tc.DataType);
                }
                if (isNew)
                {
                    table.Rows.Add(target);
                    if (key != null) index[key] = target;
                    result.InsertedCount++;
                }
                else result.UpdatedCount++;
                result.UpsertedCount++;
            }
            table.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Adds the column when missing and fills it from defaultOrFunc: a Func&lt;DataRow, object&gt;
        /// computed for each row, or one value for all. With overwrite an existing column is
        /// filled again.
        /// </summary>
        public static DataTable AddColumnIfMissing(this DataTable table, string columnName, Type type, object defaultOrFunc, bool overwrite)
        {
            DataColumn col = table.Columns.Find(columnName, true);
            if (col != null && !overwrite) return table;
            if (col == null) col = table.Columns.Add(columnName, type);

            var func = defaultOrFunc as Func<DataRow, object>;
            foreach (DataRow r in table.Rows)
            {
                object v = func != null ? func(r) : defaultOrFunc;
                r[col] = ConvertValue(v, col.DataType);
            }
            return table;
        }

        /// <summary>
        /// Adds each column of the row's table that this table lacks, holding the row's value in
        /// every row.
        /// </summary>
        public static DataTable AppendColumns(this DataTable table, DataRow row)
        {
            if (row == null) return table;
            foreach (DataColumn c in row.Table.Columns)
                table.Columns.AddWithDefaultIfNotExists(c, row[c]);
            return table;
        }

        /// <summary>
        /// Drops the columns of the target table that no source column feeds. reverseMapping maps
        /// a target column to its source column; unmapped target columns are fed by the source
        /// column of the same name.
        /// </summary>
        public static DataTable RemoveMissingColumnsInTarget(this DataTable target, DataTable source, Dictionary<string, string> reverseMapping)
        {
            if (target == null || source == null) return target;
            foreach (DataColumn tc in target.Columns.Cast<DataColumn>().ToList())
            {
                string sourceName = tc.ColumnName;
                if (reverseMapping != null && reverseMapping.ContainsKey(tc.ColumnName)) sourceName = reverseMapping[tc.ColumnName];
                if (source.Columns.Find(sourceName, true) == null && !target.PrimaryKey.Contains(tc))
                    target.Columns.Remove(tc);
            }
            return target;
        }

        /// <summary>
        /// A copy a grid can show: columns of types a grid cannot render (byte arrays, objects,
        /// nested tables) become text.
        /// </summary>
        public static DataTable ToSafeTableForDisplay(this DataTable table)
        {
            if (table == null) return null;
            DataTable result = table.Clone();
            foreach (DataColumn c in result.Columns)
            {
                if (!IsDisplayable(c.DataType))
                {
                    c.DataType = typeof(string);
                    c.MaxLength = -1;
                }
                c.Expression = "";
                c.ReadOnly = false;
            }
            result.PrimaryKey = new DataColumn[0];
            result.Constraints.Clear();
            foreach (DataRow r in table.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                DataRow nr = result.NewRow();
                foreach (DataColumn c in table.Columns)
                {
                    object v = r[c];
                    if (v == DBNull.Value || IsDisplayable(c.DataType)) nr[c.ColumnName] = v;
                    else if (v is byte[]) nr[c.ColumnName] = Convert.ToBase64String((byte[])v);
                    else nr[c.ColumnName] = v.ToString();
                }
                result.Rows.Add(nr);
            }
            return result;
        }

        private static bool IsDisplayable(Type t)
        {
            return t.IsPrimitive || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                || t == typeof(DateTimeOffset) || t == typeof(TimeSpan) || t == typeof(Guid);
        }

        private static string[] KeyColumns(string keys, DataTable rows)
        {
            if (string.IsNullOrEmpty(keys))
                return rows.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            return keys.Split(',').Select(k => k.Trim().RemoveSurrounding('[', ']')).Where(k => k.Length > 0).ToArray();
        }

        private static string RowKey(DataRow r, string[] keyCols)
        {
            var parts = new string[keyCols.Length];
            for (int i = 0; i < keyCols.Length; i++)
            {
                DataColumn c = r.Table.Columns.Find(keyCols[i], true);
                object v = c == null ? null : r[c];
                parts[i] = v == null || v == DBNull.Value ? "\0" : Convert.ToString(v, CultureInfo.InvariantCulture);
            }
            return string.Join("\u0001", parts);
        }

        private static object ConvertValue(object value, Type type, bool throwOnError = false)
        {
            if (value == null || value == DBNull.Value) return DBNull.Value;
            if (type.IsInstanceOfType(value)) return value;
            try
            {
                if (type == typeof(string)) return value is byte[] ? Convert.ToBase64String((byte[])value) : Convert.ToString(value, CultureInfo.InvariantCulture);
                if (type == typeof(Guid)) return Guid.Parse(value.ToString());
                if (type == typeof(DateTimeOffset)) return DateTimeOffset.Parse(value.ToString(), CultureInfo.InvariantCulture);
                if (type == typeof(TimeSpan)) return TimeSpan.Parse(value.ToString(), CultureInfo.InvariantCulture);
                if (type == typeof(DateTime) && value is string) return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
                if (type == typeof(byte[]) && value is string) return Convert.FromBase64String((string)value);
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch
            {
                if (throwOnError) throw;
                return DBNull.Value;
            }
        }
    }
}
