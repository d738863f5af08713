using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync.DesiredState
{
    /// <summary>
    /// Compares the columns of a source table with those of an existing SQL Server table (read
    /// with SQL_TEMPLATE_COLUMNS) and scripts the ALTER TABLE statements that bring the target in
    /// line: new columns, and columns whose type differs.
    /// </summary>
    public class DSTable
    {
        /// <summary>
        /// Lists the columns of table {0}: name, type name, max_length (bytes, -1 for max),
        /// precision and scale. No row means the table does not exist.
        /// </summary>
        public const string SQL_TEMPLATE_COLUMNS = @"SELECT c.name AS ColumnName, t.name AS TypeName, c.max_length AS MaxLength, c.precision AS NumericPrecision, c.scale AS NumericScale FROM sys.columns c INNER JOIN sys.types t ON c.user_type_id = t.user_type_id WHERE c.object_id = OBJECT_ID('{0}') ORDER BY c.column_id";

        private readonly DataTable _source;
        private readonly DataTable _target;

        public DSTable(DataTable source, DataTable target)
        {
            _source = source;
            _target = target;
        }

        public string[] GenerateScript(string tableName, bool includeNewColumns, bool includeUpdatedColumns)
        {
            var scripts = new List<string>();
            if (_source == null || _target == null || _target.Rows.Count == 0) return scripts.ToArray();

            var builder = new SQLServerScriptBuilder(SourceColumn.Build(_source), null);
            string fullName = BaseScriptBuilder.BuildFullObjectName(DBUtility.GetNormalizedTableParts(tableName, true, "", "", '[', ']'));
            var existing = _target.Rows.Cast<DataRow>().ToDictionary(r => r["ColumnName"].ToString(), r => r, StringComparer.OrdinalIgnoreCase);

            foreach (DataColumn col in _source.Columns)
            {
                string ddl = builder.BuildDDLSQLPartFromColumns(SourceColumn.Build(new List<DataColumn>() { col })).Trim();
                DataRow current;
                if (!existing.TryGetValue(col.ColumnName, out current))
                {
                    if (includeNewColumns) scripts.Add("ALTER TABLE " + fullName + " ADD " + ddl + " NULL");
                }
                else if (includeUpdatedColumns && !SameType(ddl, current))
                {
                    scripts.Add("ALTER TABLE " + fullName + " ALTER COLUMN " + ddl + " NULL");
                }
            }
            return scripts.ToArray();
        }

        // The type part of "[col] nvarchar(50)" against the target's type name and size.
        private static bool SameType(string ddl, DataRow current)
        {
            string wanted = ddl.Substring(ddl.IndexOf(']') + 1).Trim().ToLower().Replace(" ", "");
            string typeName = current["TypeName"].ToString().ToLower();
            int maxLength = Convert.ToInt32(current["MaxLength"]);
            string actual = typeName;
            switch (typeName)
            {
                case "nvarchar":
                case "nchar":
                    actual += maxLength < 0 ? "(max)" : "(" + (maxLength / 2) + ")"; break;
                case "varchar":
                case "char":
                case "varbinary":
                case "binary":
                    actual += maxLength < 0 ? "(max)" : "(" + maxLength + ")"; break;
                case "decimal":
                case "numeric":
                    actual = "decimal(" + current["NumericPrecision"] + "," + current["NumericScale"] + ")"; break;
            }
            if (wanted.StartsWith("decimal") && !wanted.Contains(",")) wanted = wanted.Replace(")", ",0)");
            return wanted == actual;
        }
    }
}
