/*
 * Fills per-row templates with values from a DataTable to build SQL scripts, JSON, XML or raw text
 * payloads for a target. Each parser walks the columns in name order and replaces "{{ColumnName}}"
 * tokens, formatting each value by its column type and, for SQL, by the dialect. GetScript and
 * BuildPayload choose between a plain per-row pass (GetSQLScript or GetDocument) and
 * GetConcatScript. GetConcatScript expands @concatjson, @concatjsonarr and @concatxml calls into
 * rendered row batches, then renders the surrounding template once. Batches start at fromIdx and
 * stop after batchCount rows, and itemCount reports how many rows a call consumed.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.ScriptBuilder;
using ZALBEFEN.DataSync.AlravioFunctions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZALBEFEN.DataSync.Targets
{
    public partial class BaseTargetSystem
    {
        public string TargetConnectionString { get; protected set; }
        public string DefaultDB { get; protected set; }
        public bool CreateTargetOnFirstRun { get; protected set; }
        public bool TargetCreated { get; protected set; }
        public TargetCustomOperations CustomOperations { get; set; }
        public string TargetTableName { get; protected set; }
        public string UpsertColumns { get; protected set; }
        public DataTable SourceSchema { get; set; }
        public ScriptExecOptions ScriptOptions { get; set; }
        /// <summary>
        /// Empty virtual hooks. A derived target that needs setup, teardown, truncation or dropping
        /// overrides them.
        /// </summary>
        public virtual void InitializeProcessing(CancellationToken token, bool firstRun, bool resync) { }
        public virtual void FinalizeProcessing(CancellationToken token, bool lastRun, string jobStatus) { }
        public virtual void TruncateOrRecreate() { }
        public virtual void Drop() { }

        /// <summary>
        /// Returns sqlTemplate with each {{Column}} token replaced by the row's value as literal
        /// text for the dialect. Quotes around a value come from the template, except for nulls,
        /// where a quoted token collapses to a bare null.
        /// </summary>
        public string ParseSQL(string sqlTemplate, DataColumn[] columns, DataRow row, SourceSystemType systemType)
        {
            string sql = sqlTemplate;

            // Columns are visited in name order, so the order of substitution does not depend on
            // the table's column order.
            foreach (DataColumn column in columns.OrderBy(p => p.ColumnName))
            {
                string key = "{{" + column.ColumnName + "}}";

                // Quoted forms are replaced first so their quotes disappear too. For example,
                // '{{Name}}' and {{Name}} both become null.
                if (row[column] == DBNull.Value)
                {
                    sql = sql.Replace("'" + key + "'", "null");
                    sql = sql.Replace("`" + key + "`", "null");
                    sql = sql.Replace("\"" + key + "\"", "null");
                    sql = sql.Replace(key, "null");
                }
                else if (column.DataType == typeof(byte[]))
                {
                    // Oracle gets the bytes decoded as UTF-8 text with single quotes doubled. The
                    // other dialects recompute the value as hex instead.
                    string stringValue = Encoding.UTF8.GetString((byte[])row[column]);

                    if (systemType == SourceSystemType.Oracle)
                    {
                        sql = sql.Replace(key, stringValue.Replace("'", "''"));
                    }
                    else if (systemType == SourceSystemType.Teradata)
                    {
                        // For bytes 0x0A,0xFF, BitConverter gives "0A-FF", which becomes 0AFF.
                        // Only the token followed by a quote is replaced, so a template of
                        // '{{Col}}' becomes '0AFF'XB.
                        stringValue = BitConverter.ToString((byte[])row[column]).Replace("-", "");

                        sql = sql.Replace(key + "'", stringValue + "'XB");
                    }
                    else
                    {
                        // Here the bare token becomes 0x0AFF, so the template should leave this
                        // token unquoted.
                        stringValue = BitConverter.ToString((byte[])row[column]).Replace("-", "");

                        sql = sql.Replace(key, "0x" + stringValue);
                    }
                }
                else if (column.DataType == typeof(DateTime))
                {
                    if (systemType == SourceSystemType.MySQL)
                    {
                        // The MySQL pattern uses an unpadded hour, so 02:05:09 renders as 2:05:09.
                        string stringValue = ((DateTime)row[column]).ToString("yyyy-MM-dd H:mm:ss");

                        sql = sql.Replace(key, stringValue);
                    }
                    else if (systemType == SourceSystemType.Teradata)
                    {
                        string stringValue = ((DateTime)row[column]).ToString("yyyy-MM-dd HH:mm:ss.fff");

                        sql = sql.Replace(key, stringValue);
                    }
                    else if (systemType == SourceSystemType.Oracle)
                    {
                        // The round-trip "o" format keeps seven fractional digits and, for UTC or
                        // local kinds, a zone suffix. Only the date/time separator T is swapped
                        // for a space.
                        string stringValue = ((DateTime)row[column]).ToString("o").Replace("T", " ");

                        sql = sql.Replace(key, stringValue);
                    }
                    else
                    {
                        string stringValue = ((DateTime)row[column]).ToString("yyyy-MM-dd HH:mm:ss");

                        sql = sql.Replace(key, stringValue);
                    }
                }
                else if (column.DataType == typeof(bool))
                {
                    // Any value whose lowercased text is not "false" becomes 1. For a bool column,
                    // True gives 1 and False gives 0.
                    string stringValue = (row[column].ToString()?.ToLower() == "false" ? "0" : "1");

                    sql = sql.Replace(key, stringValue);
                }
                else if (column.DataType == typeof(float) || column.DataType == typeof(double) || column.DataType == typeof(decimal))
                {
                    // Invariant culture keeps '.' as the decimal separator, so 1234.5 renders as
                    // 1234.5 under every current culture.
                    string stringValue = (column.DataType == typeof(decimal) ? ((decimal)row[column]).ToString(CultureInfo.InvariantCulture) : column.DataType == typeof(float) ? ((float)row[column]).ToString(CultureInfo.InvariantCulture) : ((double)row[column]).ToString(CultureInfo.InvariantCulture));

                    sql = sql.Replace(key, stringValue);
                }
                else
                {
                    // Strings and all remaining types are escaped per dialect. A dialect not
                    // listed here gets the value's text unchanged.
                    switch (systemType)
                    {
                        case SourceSystemType.MySQL:
                            // Backslashes are doubled first so the backslashes added by the later
                            // replacements are not doubled again. O'Brien becomes O\'Brien.
                            sql = sql.Replace(key, row[column].ToString()
                                .Replace("\\", "\\\\")
                                .Replace("`", "\\`")
                                .Replace("'", "\\'")
                                .Replace("\"", "\\\"")
                                );
                            break;
                        case SourceSystemType.SQLServer:
                        case SourceSystemType.Oracle:
                        case SourceSystemType.Teradata:
                        case SourceSystemType.Generic:
                            // These dialects escape only single quotes, by doubling them, so
                            // O'Brien becomes O''Brien.
                            sql = sql.Replace(key, row[column].ToString()
                                .Replace("'", "''")
                                );
                            break;
                        default: sql = sql.Replace(key, row[column].ToString()); break;
                    }
                }
            }

            return sql;
        }

        /// <summary>
        /// Captures each column's position keyed by column name. RestoreColumnOrdinals uses it to
        /// put the table's columns back into this layout.
        /// </summary>
        public static Dictionary<string,int> SaveColumnOrdinals(DataRow row)
        {
            var ordinals = new Dictionary<string, int>();
            foreach (DataColumn col in row.Table.Columns)
                ordinals.Add(col.ColumnName, col.Ordinal);
            return ordinals;
        }

        public static void RestoreColumnOrdinals(DataRow row, Dictionary<string, int> ordinals)
        {
            // Positions are restored in ascending saved order because each SetOrdinal shifts the
            // other columns. With a saved layout A,B,C and a current layout C,A,B, moving A to 0
            // gives A,C,B, and moving B to 1 gives A,B,C.
            foreach (string columnName in ordinals.OrderBy(p => p.Value).Select(p => p.Key))
                row.Table.Columns[columnName].SetOrdinal(ordinals[columnName]);
        }

        /// <summary>
        /// Convenience overload that renders against every column of the row's table without string
        /// escaping. An empty template or a null row returns the template unchanged.
        /// </summary>
        public static string ParseRaw(string template, DataRow row)
        {
            if (string.IsNullOrEmpty(template))
                return template;
            if (row == null)
                return template;
            var columns = GetColumnArray(row.Table);
            var ret = ParseRaw(template, columns, row);
            return ret;
        }

        /// <summary>
        /// Raw rendering: nulls become null, bytes become unquoted Base64, and dates become ISO "o"
        /// text in double quotes. Other values replace a quoted token as a double-quoted string and
        /// a bare token as plain text.
        /// </summary>
        public static string ParseRaw(string template, DataColumn[] columns, DataRow row, bool escapeStringValues = false)
        {
            if (string.IsNullOrEmpty(template))
                return template;
            if (row == null)
                return template;
            string result = template;
            foreach (DataColumn column in columns.OrderBy(p => p.ColumnName))
            {
                string key = "{{" + column.ColumnName + "}}";

                if (row[column] == DBNull.Value)
                {
                    result = result.Replace("'" + key + "'", "null");
                    result = result.Replace("`" + key + "`", "null");
                    result = result.Replace("\"" + key + "\"", "null");
                    result = result.Replace(key, "null");
                }
                else if (column.DataType == typeof(byte[]))
                {
                    string stringValue = Convert.ToBase64String((byte[])row[column]);

                    result = result.Replace(key, stringValue);
                }
                else if (column.DataType == typeof(DateTime))
                {
                    string stringValue = ((DateTime)row[column]).ToString("o");

                    // Any quote style around a date token is normalised to double quotes, and a
                    // bare date token is also given double quotes.
                    result = result.Replace("'" + key + "'", "\"" + stringValue + "\"");
                    result = result.Replace("`" + key + "`", "\"" + stringValue + "\"");
                    result = result.Replace("\"" + key + "\"", "\"" + stringValue + "\"");
                    result = result.Replace(key, "\"" + stringValue + "\"");
                }

                else
                {
                    string stringValue = row[column].ToString();

                    // Escaping applies only to string columns and only to double quotes, which
                    // gain a preceding backslash.
                    if(escapeStringValues && column.DataType == typeof(string))
                        stringValue = stringValue.Replace("\"", "\\\"");

                    result = result.Replace("'" + key + "'", "\"" + stringValue + "\"");
                    result = result.Replace("`" + key + "`", "\"" + stringValue + "\"");
                    result = result.Replace("\"" + key + "\"", "\"" + stringValue + "\"");
                    result = result.Replace(key, stringValue);
                }
            }

            return result;
        }

        /// <summary>
        /// Renders one row into a JSON fragment with the same token rules as ParseRaw, plus bool
        /// handling. escapeChar is the prefix placed before each double quote in string values;
        /// GetDocument passes a backslash, giving \".
        /// </summary>
        public static string ParseJson(string jsonTemplate, DataColumn[] columns, DataRow row, bool escapeStringValues = false, string escapeChar = "\"")
        {
            string json = jsonTemplate;
            foreach (DataColumn column in columns.OrderBy(p => p.ColumnName))
            {
                string key = "{{" + column.ColumnName + "}}";

                if (row[column] == DBNull.Value)
                {
                    json = json.Replace("'" + key + "'", "null");
                    json = json.Replace("`" + key + "`", "null");
                    json = json.Replace("\"" + key + "\"", "null");
                    json = json.Replace(key, "null");
                }
                else if (column.DataType == typeof(byte[]))
                {
                    // Base64 output replaces the bare token text only, so the template decides
                    // whether the value is quoted.
                    string stringValue = Convert.ToBase64String((byte[])row[column]);

                    json = json.Replace(key, stringValue);
                }
                else if (column.DataType == typeof(DateTime))
                {
                    // ISO 8601 format - "o"

                    string stringValue = ((DateTime)row[column]).ToString("o");

                    json = json.Replace("'" + key + "'", "\"" + stringValue + "\"");
                    json = json.Replace("`" + key + "`", "\"" + stringValue + "\"");
                    json = json.Replace("\"" + key + "\"", "\"" + stringValue + "\"");
                    json = json.Replace(key, "\"" + stringValue + "\"");
                }
                else if (column.DataType == typeof(bool))
                {
                    // A bool column's text is True or False, which lowercases to true or false. A
                    // one-character value maps 1 to true and anything else to false, and an empty
                    // value gives false. The result replaces the token bare, so the template
                    // should leave it unquoted.
                    string retVal = row[column].ToString().ToLower();
                    if (retVal.Length == 1)
                    {
                        if (retVal == "1")
                            retVal = "true";
                        else
                            retVal = "false";
                    }
                    else if (retVal.Length == 0)
                        retVal = "false";

                    json = json.Replace(key, retVal);

                }
                else
                {
                    // Numbers also take this path. '{{Qty}}' with 5 becomes "5", while a bare
                    // {{Qty}} becomes 5.
                    string stringValue = row[column].ToString();

                    if (escapeStringValues && column.DataType == typeof(string))
                        stringValue = stringValue.Replace("\"", escapeChar + "\"");

                    json = json.Replace("'" + key + "'", "\"" + stringValue + "\"");
                    json = json.Replace("`" + key + "`", "\"" + stringValue + "\"");
                    json = json.Replace("\"" + key + "\"", "\"" + stringValue + "\"");
                    json = json.Replace(key, stringValue);
                }
            }

            return json;
        }
        /// <summary>
        /// XML rendering drops the surrounding quote characters around a token. A null becomes an
        /// empty string, so '{{Col}}' disappears entirely.
        /// </summary>
        public string ParseXml(string xmlTemplate, DataColumn[] columns, DataRow row, bool escapeStringValues = false)
        {
            string xml = xmlTemplate;
            foreach (DataColumn column in columns.OrderBy(p => p.ColumnName))
            {
                string key = "{{" + column.ColumnName + "}}";

                if (row[column] == DBNull.Value)
                {
                    xml = xml.Replace("'" + key + "'", "");
                    xml = xml.Replace("`" + key + "`", "");
                    xml = xml.Replace("\"" + key + "\"", "");
                    xml = xml.Replace(key, "");
                }
                else if (column.DataType == typeof(byte[]))
                {
                    string stringValue = Convert.ToBase64String((byte[])row[column]);
                    xml = xml.Replace(key, stringValue);
                }
                else if (column.DataType == typeof(DateTime))
                {
                    string stringValue = ((DateTime)row[column]).ToString("o");
                    xml = xml.Replace("'" + key + "'", stringValue);
                    xml = xml.Replace("`" + key + "`", stringValue);
                    xml = xml.Replace("\"" + key + "\"", stringValue);
                    xml = xml.Replace(key, stringValue);
                }
                else
                {
                    string stringValue = row[column].ToString();
                    // SecurityElement.Escape replaces <, >, &, " and ' with entities, so a<b
                    // becomes a&lt;b. It applies only to string columns and only when requested.
                    if (escapeStringValues && column.DataType == typeof(string))
                        stringValue = System.Security.SecurityElement.Escape(stringValue);
                    xml = xml.Replace("'" + key + "'", stringValue);
                    xml = xml.Replace("`" + key + "`", stringValue);
                    xml = xml.Replace("\"" + key + "\"", stringValue);
                    xml = xml.Replace(key, stringValue);
                }
            }
            return xml;
        }


        public IStagingArea StagingArea { get; protected set; }
        public static string[] SupportedFunctions = new string[] { "@concatjson(", "@concatjsonarr(", "@concatxml(" };
        public static string[] FunctionMappingDocType = new string[] { "json", "jsonarr", "xml" };
        /// <summary>
        /// Picks the concat path when the template calls any supported function; otherwise every
        /// row renders the template as plain SQL.
        /// </summary>
        public StringBuilder GetScript(SourceSystemType systemType, string sqlTemplate, DataTable table, int fromIdx, int batchCount, out int itemCount, ExecutionDebugOutputDelegate onOutput)
        {
            if (SupportedFunctions.Any(p => sqlTemplate.ToLower().Contains(p)))
                return GetConcatScript(systemType, sqlTemplate, table, fromIdx, batchCount, out itemCount, onOutput);
            else
                return GetSQLScript(systemType, sqlTemplate, table, fromIdx, batchCount, out itemCount, onOutput);
        }
        /// <summary>
        /// Copies the table's column collection into an array in ordinal order, which the parsers
        /// then reorder by name.
        /// </summary>
        public static DataColumn[] GetColumnArray(DataTable table)
        {
            DataColumn[] columns = new DataColumn[table.Columns.Count];
            table.Columns.CopyTo(columns, 0);
            return columns;
        }
        /// <summary>
        /// Renders one statement per row starting at fromIdx, runs function evaluation on each, and
        /// joins the results with newlines.
        /// </summary>
        public StringBuilder GetSQLScript(SourceSystemType systemType, string sqlTemplate, DataTable table, int fromIdx, int batchCount, out int itemCount, ExecutionDebugOutputDelegate onOutput)
        {
            onOutput?.Invoke(StagingArea.JobKey, "Writer-CustomSQL-GetScript", MessageLevel.Debug, "system: " + Enum.GetName(typeof(SourceSystemType), systemType) + " - fromIdx: " + fromIdx + " - batchCount: " + batchCount);

            StringBuilder script = new StringBuilder();

            DataColumn[] columns = GetColumnArray(table);

            // A terminating semicolon is added so that consecutive rows' statements are separated.
            if (!sqlTemplate.Trim().EndsWith(";"))
                sqlTemplate += ";";

            itemCount = 0;
            foreach (DataRow row in table.Select().Skip(fromIdx))
            {
                itemCount++;

                script.Append( (script.Length > 0 ? Environment.NewLine : "") + AlravioFunctions.FunctionProcessor.EvalFunctions(ParseSQL(sqlTemplate, columns, row, systemType), null, onOutput, default(CancellationToken), null));

                // The limit is checked after a row is added, so a batchCount of zero or less still
                // yields one row. With 120 rows, fromIdx 100 and batchCount 50, rows 100 to 119
                // are rendered and itemCount is 20.
                if (itemCount >= batchCount)
                    break;
            }

            // Oracle statements are wrapped in a BEGIN ... END; block so the batch runs as one
            // unit. An empty batch stays empty because the wrapper is added only when rows were
            // rendered.
            if (itemCount > 0 && (systemType == SourceSystemType.Oracle)
                )
            {
                onOutput?.Invoke(StagingArea.JobKey, "Writer-CustomSQL-GetScript", MessageLevel.Debug, "ORA - adding BEGIN/END wrapper");

                script.Insert(0, "BEGIN" + Environment.NewLine);
                script.Append(Environment.NewLine + "END;");
            }

            return script;
        }

        /// <summary>
        /// Parses through all of the tokens in the bodyTemplate, one row at a time 
        /// </summary>
        /// <param name="bodyTemplate"></param>
        /// <param name="table"></param>
        /// <param name="fromIdx"></param>
        /// <param name="batchCount"></param>
        /// <param name="itemCount"></param>
        /// <returns></returns>
        public StringBuilder BuildPayload(string bodyTemplate, DataTable table, int fromIdx, int batchCount, out int itemCount, ExecutionDebugOutputDelegate onOutput, bool forceSingleRowOutputPerRow = false, bool escapeStringValues = false)
        {
            // If there are no concat functions, then run the body template once for each row.
            // If there is a concat function, like concatxml, then this function loops through the rows and eval's the function for each - no need to analyze the doc type in this case

            // If there is a concat function, like concaxml, loop through each row, convert it to xml and replace the function with the xml data
            if (SupportedFunctions.Any(p => bodyTemplate.ToLower().Contains(p)))
                return GetConcatScript(SourceSystemType.Generic, bodyTemplate, table, fromIdx, batchCount, out itemCount, onOutput, forceSingleRowOutputPerRow, escapeStringValues);

            else
            {
                // With no concat call, the template's outer shape decides how each row is
                // rendered.
                var docType = GetDocType(bodyTemplate);

                return GetDocument(SourceSystemType.Generic, bodyTemplate, table, fromIdx, batchCount, out itemCount, onOutput, docType, forceSingleRowOutputPerRow, escapeStringValues);
            }
        }

        
        /// <summary>
        /// Classifies by the trimmed first and last characters: &lt;...&gt; is xml, {...} is json,
        /// [...] is jsonarr, and anything else is raw. For example, [{"a":1}] gives jsonarr.
        /// </summary>
        internal static string GetDocType(string doc)
        {
            string docType = "raw";

            if (doc.Trim().StartsWith("<") && doc.Trim().EndsWith(">"))
                docType = "xml";

            if (doc.Trim().StartsWith("{") && doc.Trim().EndsWith("}"))
                docType = "json";

            if (doc.Trim().StartsWith("[") && doc.Trim().EndsWith("]"))
                docType = "jsonarr";

            return docType;
        }
        
        /// <summary>
        /// Expands each concat call in turn. The first name in SupportedFunctions order that still
        /// occurs is located, and its inner template is rendered over the batch rows. The call is
        /// replaced by the result, and the loop repeats until no function name remains.
        /// </summary>
        public StringBuilder GetConcatScript(SourceSystemType systemType, string sqlTemplate, DataTable table, int fromIdx, int batchCount, out int itemCount, ExecutionDebugOutputDelegate onOutput, bool forceSingleRowOutputPerRow = false, bool escapeStringValues = false)
        {
            string sqlTemplateToUse = sqlTemplate;

            itemCount = 0;

            while (SupportedFunctions.Any(p => sqlTemplateToUse.ToLower().Contains(p)))
            {
                string docMatch = SupportedFunctions.First(p => sqlTemplateToUse.ToLower().Contains(p));

                var docType = FunctionMappingDocType[Array.IndexOf(SupportedFunctions, docMatch)];

                int nQLocation = sqlTemplateToUse.ToLower().IndexOf(docMatch);
                if (nQLocation == -1)
                    throw new Exception("Internal Error: couldn't parse function @concat");

                // The arithmetic below treats idxClosingParen as an offset within the text that
                // starts at "(". For "@concatjson({{a}})x" with idxClosingParen 7, the inner text
                // is the 5 characters {{a}}, and the tail resumes at x.
                int idxStartSearchForClosingParen = sqlTemplateToUse.IndexOf("(", nQLocation);
                var remainingStrToEndOfTemplate = sqlTemplateToUse.Substring(idxStartSearchForClosingParen);

                // The index of the first ")" belonging to the function
                int idxClosingParen = FunctionParser.FindClosingIndex(remainingStrToEndOfTemplate);

                if (idxClosingParen < 0)
                    throw new Exception("Could not find closing parenthesis for @concatJson, @concatJsonArr, or @concatXml");

                var innerTemplate = sqlTemplateToUse.Substring(idxStartSearchForClosingParen + 1, idxClosingParen - 2);

                // itemCount ends up holding the row count from the last expanded call.
                var xml = GetDocument(systemType, innerTemplate, table, fromIdx, batchCount, out itemCount, onOutput, docType, forceSingleRowOutputPerRow, escapeStringValues);

                // The prefix before the function name, then the tail after the call, with the
                // rendered rows inserted at the name's position, gives prefix + rows + tail.
                var temp = new StringBuilder(sqlTemplateToUse.Substring(0, nQLocation));
                temp.Append(sqlTemplateToUse.Substring(idxStartSearchForClosingParen + idxClosingParen));

                temp.Insert(nQLocation, xml.ToString());

                sqlTemplateToUse = temp.ToString();
            }

            // The expanded template is then rendered once against the row at fromIdx, so tokens
            // outside the concat calls take that row's values. If no row lies at fromIdx, this
            // pass returns empty text.
            var docType2 = GetDocType(sqlTemplateToUse);

            int count = 0;
            var script = GetDocument(systemType, sqlTemplateToUse, table, fromIdx, 1, out count, onOutput, docType2, forceSingleRowOutputPerRow, escapeStringValues);
            sqlTemplateToUse = script.ToString();
            return new StringBuilder(AlravioFunctions.FunctionProcessor.EvalFunctions(sqlTemplateToUse, null, onOutput, default(CancellationToken), null));
        }


        /// <summary>
        /// Renders batchCount rows from fromIdx with the parser for docType. An unrecognised
        /// docType yields empty text for each row. Rows are joined by newlines, and json and
        /// jsonarr rows also get a preceding comma.
        /// </summary>
        public StringBuilder GetDocument(SourceSystemType systemType, string docTemplate, DataTable table, int fromIdx, int batchCount, out int itemCount, ExecutionDebugOutputDelegate onOutput, string docType, bool forceSingleRowOutputPerRow = false, bool escapeStringValues = false)
        {
            onOutput?.Invoke(StagingArea.JobKey, "Writer-CustomSQL-GetDocument", MessageLevel.Debug, "system: " + Enum.GetName(typeof(SourceSystemType), systemType) + " - fromIdx: " + fromIdx + " - batchCount: " + batchCount);

            StringBuilder output = new StringBuilder();
            DataColumn[] columns = GetColumnArray(table);

            itemCount = 0;

            // For example, "phone": {{phone}} becomes {"phone": {{phone}}} before any row is
            // rendered.
            if (docType == "json" && !docTemplate.Trim().StartsWith("{"))
            {
                // we assume they are providing an inner json string like "phone": {{phone}}
                // wrapping in squigly brackets for complete json object to facilitate processing
                docTemplate = "{" + docTemplate + "}";
            }
            else if (docType == "jsonarr" && !docTemplate.Trim().StartsWith("["))
            {
                // we assume they are providing an array

                docTemplate = "[" + docTemplate + "]";
            }

            foreach (DataRow row in table.Select().Skip(fromIdx))
            {
                string processedDocument = "";
                switch (docType)
                {
                    case "json":
                    case "jsonarr": 
                        if (itemCount > 0)
                            output.Append(","); // except for the first one, add a preceding comma like an array

                        processedDocument = ParseJson(docTemplate, columns, row, escapeStringValues, "\\");
                        break;
                    case "xml":
                        processedDocument = ParseXml(docTemplate, columns, row, escapeStringValues);
                        break;
                    case "raw":
                        processedDocument = ParseRaw(docTemplate, columns, row, escapeStringValues);
                        break;
                    default:
                        break;
                }

                // Script tokens are resolved only when script options are set; otherwise the
                // rendered row text is left as is.
                if (ScriptOptions != null)
                    processedDocument = ReplaceScriptTokens(processedDocument);

                if (forceSingleRowOutputPerRow)
                {
                    // Line feeds become spaces and carriage returns are removed, so each row
                    // occupies one output line.
                    processedDocument = processedDocument.Replace("\n", " ").Replace("\r", "");
                }

                itemCount++;

                output.Append((output.Length > 0 ? Environment.NewLine : "") + AlravioFunctions.FunctionProcessor.EvalFunctions(processedDocument, null, onOutput, default(CancellationToken), null));

                // The same limit as GetSQLScript applies: at least one row is rendered when any
                // row is available.
                if (itemCount >= batchCount)
                    break;
            }

            return output;
        }

        /// <summary>
        /// Does nothing for a null or empty script. Otherwise it resolves tokens using statusDescr
        /// and runs the script against TargetConnectionString with the timeout from
        /// CustomOperations, which must then be set.
        /// </summary>
        public void ExecuteCustomScript(string sql, Type dbType, string statusDescr = "", CancellationToken token = new CancellationToken())
        {
            if (!string.IsNullOrEmpty(sql))
            {
                sql = ReplaceScriptTokens(sql, statusDescr);

                var execTimeoutSeconds = CustomOperations.ExecutionTimeoutSec;

                DBUtility.ExecuteSQL(dbType, TargetConnectionString, sql, execTimeoutSeconds, false, token);

            }
        }

        /// <summary>
        /// Resolves tokens in the target table name
        /// </summary>
        /// <param name="targetName"></param>
        /// <returns></returns>
        public StringBuilder ResolveTargetObjectName(StringBuilder targetName, ScriptExecOptions scriptOptions, bool bypassPagingMarkers = false, bool bypassDateTokens = false)
        {
            // Works on the builder's text and returns a new builder, leaving the argument
            // unchanged.
            return new StringBuilder(ResolveTargetObjectName(targetName.ToString(), scriptOptions, bypassPagingMarkers: bypassPagingMarkers, bypassDateTokens: bypassDateTokens));
        }

        /// <summary>
        /// Resolves tokens in the target table name
        /// </summary>
        /// <param name="targetName"></param>
        /// <returns></returns>
        public string ResolveTargetObjectName(string targetName, bool bypassPagingMarkers = false, bool bypassDateTokens = false)
        {
            // Uses this target's own ScriptOptions rather than options supplied by the caller.
            return ResolveTargetObjectName(targetName, ScriptOptions, bypassPagingMarkers: bypassPagingMarkers, bypassDateTokens: bypassDateTokens);
        }

        public static string ReplaceScriptToken(string sql, string token, string value)
        {
            sql = System.Text.RegularExpressions.Regex.Replace(sql, token, value, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            return sql;
        }
    }
}
