/*
 * Filters the rows of a DataTable into a new table with the same schema, using one of four
 * strategies chosen by FilterType (SQL by default). SQL mode passes Filter to DataTable.Select.
 * Each column mode reads one column, located by name or numeric index through GetColumnName. A row
 * is kept when that column's text matches the Filter regex, when it parses as a document whose
 * converted table has rows matching Filter through ApplySQLFilter, or when a document query with
 * Filter returns objects. In the column modes, KeepRowOnNullOrEmpty decides what happens to DBNull
 * or empty values. KeepRowOnConvertionError decides rows whose processing throws and, in the two
 * document modes, rows whose content is a flat file. A null table yields null, and an empty table
 * is returned as the same instance rather than a clone.
 */
using ZALBEFEN.DataSync.Connections;

using ZALBEFEN.DataSync.Dynamic.MessageParser;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading;

namespace ZALBEFEN.DataSync.Transformation
{
    public class DataFilter : BaseTransformation<DataFilter>, ITransformation, ITransformationExternal
    {
        #region Member Declarations

        /// <summary>
        /// Selects which filter method Apply runs; the meaning of Filter changes with each value.
        /// </summary>
        public enum DataFilterTypes
        {
            SQL,
            ColumnDocumentAsTable,
            ColumnDocumentQuery,
            ColumnRegularExpression
        }

#    pragma warning disable 0414
        /// <summary>
        /// Token used by the short Apply overload.
        /// </summary>
        private CancellationToken DefaultCancellationToken = CancellationToken.None;
#    pragma warning restore 0414

        #endregion Member Declarations

        [DebuggerNonUserCode()]
        public DataFilter()
        {
            Name = nameof(DataFilter);
            // Instances start in SQL mode unless FilterType is set afterwards.
            FilterType = DataFilterTypes.SQL;
        }

        /// <summary>
        /// Holds a DataTable.Select expression, a regular expression pattern, or a document query,
        /// depending on FilterType.
        /// </summary>
        public string Filter { get; set; }
        /// <summary>
        /// Either a column name or a zero-based column index written as text; see GetColumnName.
        /// </summary>
        public string Column { get; set; }

        public bool KeepRowOnConvertionError { get; set; }

        public bool KeepRowOnNullOrEmpty { get; set; }

        public bool RegexIgnoreCase { get; set; }
        /// <summary>
        /// When false, the regex is built with Multiline instead, so the two options are never
        /// combined.
        /// </summary>
        public bool RegexSingleLine { get; set; }
        public List<ConnectionItem> PipelineConnections { get; set; }
        public DataFilterTypes FilterType { get; set; }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections = null)
        {
            return Apply(table, pipelineConnections, DefaultCancellationToken, null, null);
        }

        public DataTable Apply(DataTable table, List<ConnectionItem> pipelineConnections, CancellationToken token, ExecutionDebugOutputDelegate onOutput = null, List<KeyValuePair<string, object>> pipelineStateBag = null)
        {
            PipelineConnections = pipelineConnections;
            switch (FilterType)
            {
                case DataFilterTypes.SQL:
                    return ApplySQLFilter(table);

                case DataFilterTypes.ColumnDocumentAsTable:
                    return ApplyColumnFilter(table);

                case DataFilterTypes.ColumnDocumentQuery:
                    return ApplyDocumentQuery(table);
                
                    case DataFilterTypes.ColumnRegularExpression:
                    return ApplyRegularExpression(table);

                default:
                    // Only reachable for a value outside the four declared members, e.g. an
                    // integer cast to DataFilterTypes.
                    throw new NotImplementedException("'" + Enum.GetName(typeof(DataFilterTypes), FilterType) + "' is a valid Filter Type");
            }
        }

        public DataTable ApplySQLFilter(DataTable table)
        {
            // Null in gives null out, and a table with zero rows is returned as the same instance,
            // not as a clone.
            if (table == null)
                return null;
            else if (table.Rows.Count == 0)
                return table;

            // DataTable.Select with a null or empty filter returns every row, so an unset Filter
            // keeps all rows.
            DataRow[] rows = table.Select(Filter);

            // Clone copies only the schema; ImportRow then copies each selected row's values and
            // row state into it.
            DataTable customtable = table.Clone();

            foreach (DataRow row in rows)
                customtable.ImportRow(row);

            return customtable;
        }

        public DataTable ApplyRegularExpression(DataTable table)
        {
            // Column is validated before the table null check, so a missing Column throws even
            // when the table is null.
            if (string.IsNullOrEmpty(Column))
                throw new InvalidOperationException("A column name or index must be specified to apply a Column level filter.");

            if (table == null)
                return null;
            else if (table.Rows.Count == 0)
                return table;

            // The column is resolved once before the loop; an unknown name or out-of-range index
            // throws before any row is read.
            string colName = GetColumnName(table);

            DataTable customtable = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                // DBNull is checked before ToString so that null values are governed by
                // KeepRowOnNullOrEmpty and not by the regex.
                if (row[colName] == DBNull.Value)
                {
                    if (KeepRowOnNullOrEmpty)
                        customtable.ImportRow(row);
                }
                else
                {
                    try
                    {
                        string json = row[colName].ToString();
                        if (json.Length == 0)
                        {
                            if (KeepRowOnNullOrEmpty)
                                customtable.ImportRow(row);
                        }
                        else
                        {
                            // The options are rebuilt and the Regex is constructed for every
                            // non-empty row. Singleline makes "." match newlines, while Multiline
                            // makes "^" and "$" match at each line break.
                            RegexOptions options = 0;
                            if (RegexIgnoreCase)
                                options |= RegexOptions.IgnoreCase;
                            if (RegexSingleLine)
                                options |= RegexOptions.Singleline;
                            else
                                options |= RegexOptions.Multiline;

                            // A null Filter becomes the empty pattern, which matches every string,
                            // so every non-empty value is kept.
                            Regex regex = new Regex(Filter ?? "", options);

                            // Success means a match anywhere in the text, not a full match; e.g.
                            // pattern "ab" keeps a row whose value is "xxabyy".
                            if (regex.Match(json).Success)
                                customtable.ImportRow(row);
                        }
                    }
                    catch
                    {
                        // An invalid pattern throws from the Regex constructor and lands here on
                        // every non-empty row, so KeepRowOnConvertionError then decides all of
                        // those rows.
                        if (KeepRowOnConvertionError)
                            customtable.ImportRow(row);
                    }
                }
            }
            return customtable;
        }


        public DataTable ApplyColumnFilter(DataTable table)
        {
            if (string.IsNullOrEmpty(Column))
                throw new InvalidOperationException("A column name or index must be specified to apply a Column level filter.");

            if (table == null)
                return null;
            else if (table.Rows.Count == 0)
                return table;

            string colName = GetColumnName(table);

            DataTable customtable = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                if (row[colName] == DBNull.Value)
                {
                    if (KeepRowOnNullOrEmpty)
                        customtable.ImportRow(row);
                }
                else
                {
                    try
                    {
                        string json = row[colName].ToString();
                        if (json.Length == 0)
                        {
                            if (KeepRowOnNullOrEmpty)
                                customtable.ImportRow(row);
                        }
                        else
                        {
                            // The parser is chosen from the column's text, and its MessageType
                            // says what kind of content was detected.
                            IMessageParser parser = MessageParserManager.Get(json);
                            // Flat-file content is not converted; it is handled as though
                            // conversion had failed, so KeepRowOnConvertionError decides it.
                            if (parser.MessageType != MessageContentType.FlatFile)
                            {
                                // The column's document is turned into its own DataTable, and
                                // Filter is then applied to that table as a Select expression.
                                DataTable converted = parser.ToDataTable(json, null);

                                // create table using remaining filters
                                DataTable filtered = ApplySQLFilter(converted);
                                // The outer row is kept when at least one row of the converted
                                // document matches; an empty converted table comes back from
                                // ApplySQLFilter with zero rows, so the row is dropped.
                                if (filtered != null && filtered.Rows.Count > 0)
                                    customtable.ImportRow(row);
                            }
                            else if (KeepRowOnConvertionError)
                                customtable.ImportRow(row);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse failures and invalid Select expressions both end here, so
                        // KeepRowOnConvertionError decides rows whose document or filter could not
                        // be processed.
                        if (KeepRowOnConvertionError)
                            customtable.ImportRow(row);
                    }
                }
            }
            return customtable;
        }

        public DataTable ApplyDocumentQuery(DataTable table)
        {
            if (string.IsNullOrEmpty(Column))
                throw new InvalidOperationException("A column name or index must be specified to apply a Column level filter.");

            if (table == null)
                return null;
            else if (table.Rows.Count == 0)
                return table;

            string colName = GetColumnName(table);

            DataTable customtable = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                if (row[colName] == DBNull.Value)
                {
                    if (KeepRowOnNullOrEmpty)
                        customtable.ImportRow(row);
                }
                else
                {
                    try
                    {
                        string json = row[colName].ToString();
                        if (json.Length == 0)
                        {
                            if (KeepRowOnNullOrEmpty)
                                customtable.ImportRow(row);
                        }
                        else
                        {
                            IMessageParser parser = MessageParserManager.Get(json);
                            if (parser.MessageType != MessageContentType.FlatFile)
                            {
                                // Filter is used as a query over the parsed document; the result
                                // is dynamic, so Count is resolved at run time.
                                dynamic objects = parser.GetObjectsForDocument(json, Filter);
                                // The row is kept only when the query returns a non-null result
                                // with at least one object.
                                if ((objects != null) && (objects != null) && (objects.Count > 0))
                                    customtable.ImportRow(row);
                            }
                            else if (KeepRowOnConvertionError)
                                customtable.ImportRow(row);
                        }
                    }
                    catch
                    {
                        if (KeepRowOnConvertionError)
                            customtable.ImportRow(row);
                    }
                }
            }
            return customtable;
        }

        /// <summary>
        /// Resolves Column by name first and tries it as an index only when no column has that
        /// name; e.g. with columns A, B, C, "2" gives "C" and "3" throws.
        /// </summary>
        internal string GetColumnName(DataTable table)
        {
            string colName = Column;

            // find the column either by name or by ordinal position
            if (!table.Columns.Contains(Column))
            {
                // maybe it's an index?
                if (int.TryParse(Column, out int index))
                {
                    if (table.Columns.Count > index)
                    {
                        colName = table.Columns[index].ColumnName;
                    }
                    else
                        throw new Exception(string.Format("Column '{0}' not found in the data set and Column Index {1} too large for number of columns available ({2}).", Column, index, table.Columns.Count));
                }
                else
                    throw new Exception("Column '" + Column + "' not found in the data set.");
            }

            return colName;
        }
    }
}
