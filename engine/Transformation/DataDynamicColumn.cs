/*
 * Adds one new column to a DataTable and fills it either through a DataColumn expression or by
 * evaluating a template against each row. Apply first checks whether the column already exists. If
 * it does, the table is returned unchanged when IgnoreIfExists is set, and an exception is thrown
 * otherwise. Apply then maps the DataType text to a CLR type and builds a nullable column. In SQL
 * mode the function-evaluated SQLExpression becomes the column Expression. In the other mode each
 * row's value comes from BaseTargetSystem.ParseRaw followed by FunctionProcessor.EvalFunctions.
 * The table passed in is modified in place and returned.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.AlravioFunctions;

using ZALBEFEN.DataSync.Targets;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;

namespace ZALBEFEN.DataSync.Transformation

{
    public class DataDynamicColumn : BaseTransformation<DataDynamicColumn>, ITransformation, ITransformationExternal

    {
        #region Member Declarations

        /// <summary>
        /// Token used by the short Apply overload, which offers no way to cancel.
        /// </summary>
        private CancellationToken DefaultCancellationToken = CancellationToken.None;

        #endregion Member Declarations

        [DebuggerNonUserCode()]
        public DataDynamicColumn()
        {
            Name = nameof(DataDynamicColumn);
        }

        public string ColumnName { get; set; }
        public string DataType { get; set; }
        public string ExpressionType { get; set; }
        public string SQLExpression { get; set; }
        public int MaxLength { get; set; }
        public bool IgnoreIfExists { get; set; }

        public List<ConnectionItem> PipelineConnections { get; set; }

        /// <summary>
        /// Convenience overload that forwards with CancellationToken.None and no output delegate or
        /// state bag.
        /// </summary>
        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections = null)
        {
            return Apply(table, pipelineConnections, DefaultCancellationToken, null, null);
        }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, CancellationToken token, ExecutionDebugOutputDelegate onOutput = null, List<KeyValuePair<string, object>> pipelineStateBag = null)
        {
            // The existence check comes first, so an existing column is detected before any type
            // mapping or function evaluation runs; PipelineConnections is still stored on the
            // early-return path.
            bool exists = table.Columns.Contains(ColumnName);
            PipelineConnections = pipelineConnections;
            if (exists && IgnoreIfExists)
                return table;

            if (exists)
                throw new Exception("Column '" + ColumnName + "' already exists; failed to add column.");

            // Unrecognised or null DataType falls back to string; matching is on the lowercased
            // text, so "Int" maps to int while "integer" stays string, and both "float" and
            // "single" map to float.
            Type columnType = typeof(string);
            switch (DataType?.ToLower())
            {
                case "int":
                    columnType = typeof(int);
                    break;

                case "long":
                    columnType = typeof(long);
                    break;

                case "datetime":
                    columnType = typeof(DateTime);
                    break;

                case "guid":
                    columnType = typeof(Guid);
                    break;

                case "char":
                    columnType = typeof(char);
                    break;

                case "bool":
                    columnType = typeof(bool);
                    break;

                case "float":
                case "single":
                    columnType = typeof(float);
                    break;

                case "double":
                    columnType = typeof(double);
                    break;

                case "byte[]":
                    columnType = typeof(byte[]);
                    break;
            }
            DataColumn column = new DataColumn(ColumnName, columnType);
            // Rows that already exist get DBNull in the new column until a value is written, so a
            // missing expression leaves the column empty rather than failing.
            column.AllowDBNull = true;
            column.DefaultValue = DBNull.Value;
            // Only a positive MaxLength is applied; zero or a negative value leaves the DataColumn
            // default.
            if (MaxLength > 0)
                column.MaxLength = MaxLength;
            // A null ExpressionType is treated as "sql expression", so SQL mode is the default;
            // any text containing "sql" in any case selects it, e.g. "SQL Expression" does,
            // "Function" does not.
            bool expIsSql = (ExpressionType ?? "sql expression").ToLower().Contains("sql");
            if (SQLExpression?.Length > 0 & expIsSql)
            {
                string exp = SQLExpression;
                // Functions inside the expression are resolved once, before the expression is
                // assigned; the DataTable then computes the column itself for every row.
                exp = FunctionProcessor.EvalFunctions(exp, pipelineConnections, onOutput, token);
                column.Expression = exp;
            }
            table.Columns.Add(column);
            // AcceptChanges commits pending changes on every row of the table, not just the new
            // column, so all rows end up in the Unchanged state.
            table.AcceptChanges();
            table.Columns[column.ColumnName].SetOrdinal(table.Columns.Count - 1);

            // if expression is not a sql expression
            if (SQLExpression?.Length > 0 && !expIsSql)
            {
                // determine index of new column
                int colIndex = table.Columns[column.ColumnName].Ordinal;

                // compute value for each record in the DataTable individually
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    // Cancelling returns the table with rows before r already filled and the
                    // remaining rows still DBNull.
                    if (token.IsCancellationRequested)
                        return table;

                    // The template is first resolved against the current row and then its
                    // functions are evaluated; the pipeline state bag is passed to EvalFunctions
                    // only on this per-row path.
                    string val = BaseTargetSystem.ParseRaw(SQLExpression, table.Rows[r]);
                    var result = FunctionProcessor.EvalFunctions(val, pipelineConnections, onOutput, token, pipelineStateBag);

                    // Each cell write is made while holding a lock on the table instance.
                    lock (table)
                    {
                        // determine if a specific type needs to be applied
                        switch (DataType?.ToLower())
                        {
                            // For byte[] columns the result's text is stored as its UTF-8 bytes,
                            // e.g. "AB" becomes { 0x41, 0x42 }.
                            case "byte[]":
                                // convert it to byte[]
                                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(result.ToString());
                                table.Rows[r][colIndex] = bytes;
                                break;

                            // Other column types receive the raw result, so the DataRow assignment
                            // has to be able to convert it to the column's type.
                            default:
                                // set value exactly as returned by the function
                                table.Rows[r][colIndex] = result;
                                break;
                        }
                    };
                }
            }
            return table;
        }
    }
}
