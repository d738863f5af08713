/*
 * Extension helpers for the sync engine's tables and strings: handing fetched tables to a staging
 * area, pruning columns, running an ordered list of transformations, expanding {{@param.x}} and
 * @conn(name) placeholders, and finding and applying a high-water mark on one column. Most table
 * helpers change a Copy and return it, but their guard paths return the caller's own instance. The
 * placeholder helpers build regexes from the start and end delimiters and capture the shortest
 * text between them. The only shared mutable state is the static ExternalDLLLoader, which is
 * pushed into each external step before it runs.
 */
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace ZALBEFEN.DataSync.Transformation
{
    public static class TxManager
    {
        public const string FUNC_CONNECTION = "@conn";


        /// <summary>
        /// Only non-empty input is staged: it optionally initialises the staging table, passing
        /// true when the staging area holds no temp stores yet, and is then added, with the result
        /// kept on res.TMPTable. A null or row-less table is returned unchanged and nothing is
        /// staged. The non-empty path clears res.LastErrorMessage and returns null.
        /// </summary>
        public static DataTable CDCMapReduce(this DataTable table, FetchResult res, IStagingArea StagingArea, CancellationToken token, bool captureDeletes, bool initializeStage)
        {

            if ((table != null && (table.Rows).Count > 0))
            {
                DataTable deletedIds = null;
                if (initializeStage)
                    StagingArea.InitializeSTGTable(table, (StagingArea.TMPDataStores.Count == 0)); ;

                 // Copy is a deep copy taken before Add, so AddIDs gets the rows as they were
                 // fetched, whatever Add does with the original.
                 deletedIds = table.Copy();
                res.TMPTable = StagingArea.Add(table, res, token);
                
               

                if ((StagingArea.PropagateDeletes == true && captureDeletes == true))
                { 
                    StagingArea.AddIDs(deletedIds, token);
                }

                deletedIds = null;

               

                // Forces a garbage collection on every non-empty batch, after the local copy
                // reference has been dropped.
                GC.Collect();

                res.LastErrorMessage = null;

                return deletedIds;

            }
            else
                return table;
            
        }

        

        /// <summary>
        /// Expands one column of structured content into a new table through DataColumnParser. A
        /// null txSettings returns the input itself; every other path returns null unless parsing
        /// yields columns. Problems go into messages, which is never null.
        /// </summary>
        public static DataTable ApplyContentTransformation(this DataTable table, Column2TableTxSettings txSettings, out List<string> messages)
        {
            messages = new List<string>();
            if (txSettings == null)
                return table;

            string colName = txSettings.TxDocumentSourceColumn;

            //Check if this is an index
            int colIndex = 0;
            // A name that is not an existing column but parses as an integer is read as a
            // zero-based position: with columns Id, Name, Body, a setting of "2" resolves to Body.
            if (!table.Columns.Contains(colName) && int.TryParse(colName, out colIndex))
                colName = table.Columns[colIndex].ColumnName; 

            DataTable retTable = null;

            if (table.Columns.Contains(colName))
            {
               
                if ((table.Rows).Count > 0)
                {
                    DataColumnParser parser = new DataColumnParser();
                    try
                    {
                        // The -1 is passed straight to the parser along with the root path,
                        // message content column and message schema from the settings.
                        var tblData = parser.ToDataTable(table, colName, txSettings.TxDocumentRootPath, 
                            -1, txSettings.TxDocumentMsgContentCol, txSettings.TxDocumentMsgSchema);                                             

                        //Invalid Contents, or at least some schema mismatch during massage
                        if ((tblData.Columns).Count == 0)
                        {
                            messages.Add("Column Document transformation failed; invalid source data found");
                        }
                        else
                        {
                            retTable = tblData;
                        }
                    }
                    catch(Exception ex)
                    {
                        // Exceptions from the parser are not rethrown; the caller sees null plus
                        // the exception text.
                        messages.Add(ex.Message);
                    }
                }
                else
                {
                    // Reached when the column exists but the table has no rows; the messages list
                    // the columns joined with " - " and a record count of 0. If the column does
                    // not exist at all, no message is added.
                    messages.Add("Source data did not return expected column: " + colName);

                    string colnames = "";
                    foreach (DataColumn col in (table.Columns))
                        colnames += (colnames.Length == 0 ? "" : " - ") + col.ColumnName;

                    messages.Add("Source columns available were: " + colnames);
                    messages.Add("Source record count: " + table.Rows.Count);
                }
            }
            

  
            return retTable;

        }
        /// <summary>
        /// Keeps only the listed columns, matched case-insensitively: columns A, B, C with ["a",
        /// "c"] give a copy holding A and C. A null table, a table with no columns or a null or
        /// empty list returns the same instance, not a copy.
        /// </summary>
        public static DataTable RemoveColumnsNotIn(this DataTable table, string[] columnsToInclude)
        {

            if (table == null)
                return table;
            if ((table.Columns).Count == 0)
                return table;
            if (columnsToInclude == null || columnsToInclude.Length == 0)
                return table;
                
            var tableData = table.Copy();          
            // The loop walks the original's columns while removing from the copy, so the
            // collection being enumerated is never modified.
            foreach (DataColumn col in (table.Columns))
            {
                if (!columnsToInclude.Contains(col.ColumnName, StringComparer.InvariantCultureIgnoreCase))
                    tableData.Columns.Remove(col.ColumnName);
            }

            return tableData;
        }

        /// <summary>
        /// Same pruning as the string overload, but the allowed names come from another table's
        /// columns; a null or column-less target returns the input instance.
        /// </summary>
        public static DataTable RemoveColumnsNotIn(this DataTable table, DataTable targetTable)
        {

            if (table == null)
                return table;
            if ((table.Columns).Count == 0)
                return table;
            if (targetTable == null || (targetTable.Columns).Count == 0)
                return table;

            var tableData = table.Copy();
            foreach (DataColumn col in (table.Columns))
            {
                // A column survives when Find on the target's columns returns a match for its
                // name; the true flag is passed through unchanged.
                if (targetTable.Columns.Find(col.ColumnName, true) == null)
                    tableData.Columns.Remove(col.ColumnName);
            }

            return tableData;
        }

        /// <summary>
        /// Inverse of RemoveColumnsNotIn: drops every listed column, matched case-insensitively,
        /// from a copy; names not present are ignored.
        /// </summary>
        public static DataTable RemoveColumnsIn(this DataTable table, string[] columnsToRemove)
        {

            if (table == null)
                return table;
            if ((table.Columns).Count == 0)
                return table;
            if (columnsToRemove == null || columnsToRemove.Length == 0)
                return table;

            var tableData = table.Copy();
            foreach (DataColumn col in (table.Columns))
            {
                if (columnsToRemove.Contains(col.ColumnName, StringComparer.InvariantCultureIgnoreCase))
                    tableData.Columns.Remove(col.ColumnName);
            }

            return tableData;
        }

        /// <summary>
        /// Adds a column with the given name, type, AllowDBNull and default only when no column of
        /// that name exists, otherwise does nothing.
        /// </summary>
        public static void AddWithDefaultIfNotExists_OLD(this DataColumnCollection columns, DataColumn column, object defaultValue)
        {
            if (!columns.Contains(column.ColumnName))
            {
                // A new DataColumn is built because a DataColumn that already belongs to another
                // table cannot be added to a second one.
                DataColumn ctoAdd = new DataColumn(column.ColumnName, column.DataType);
                ctoAdd.DefaultValue = defaultValue;
                ctoAdd.AllowDBNull = column.AllowDBNull;
                columns.Add(ctoAdd);
                
            }
        }
        


        /// <summary>
        /// Static, so one assignment applies to every later ApplyTxPipeline call on any thread; it
        /// is copied onto each ExternalTransformation just before that step runs.
        /// </summary>
        public static ExternalDLLLoaderDelegate ExternalDLLLoader = null;

        /// <summary>
        /// Runs the enabled steps in list order, each receiving the table the previous step
        /// returned. A null or empty pipeline returns the input instance uncopied; otherwise the
        /// result starts from a Copy, so the input table is not handed to the steps.
        /// </summary>
        public static DataTable ApplyTxPipeline(this DataTable table, List<ITransformation> dataPipeline,
            List<ConnectionItem> pipelineConnections, CancellationToken token, ExecutionDebugOutputDelegate onOutput = null)
        {
            // One lookup cache is created per call and passed to every step, so steps in the same
            // run can share entries while separate runs start empty.
            List<KeyValuePair<string, object>> cacheLookups = new List<KeyValuePair<string, object>>();


            if (dataPipeline != null && dataPipeline.Count > 0)
            {
                DataTable dt = table.Copy();

                foreach (var p in dataPipeline)
                {
                    if (p.Disabled == false)
                    {
                        if (p is ExternalTransformation)
                            ((ExternalTransformation)p).ExternalDLLLoader = ExternalDLLLoader;

                        dt = p.Apply(dt, pipelineConnections, token, onOutput, cacheLookups);
                    }
                }


                table = dt;
            }


            return table;
        }

        public static string[] GetUniqueParameterNames(this string input, string startsWith = "{{@param.", string endsWith = "}}")
        {
            List<string> matches = null;

            // Only "(" and "." in startsWith and ")" in endsWith are escaped; for startsWith
            // "@conn(" and endsWith ")" the pattern is @conn\((.+?)\), and the lazy group stops at
            // the first closing delimiter.
            string search = startsWith.Replace("(", "\\(").Replace(".", "\\.") + "(.+?)" + endsWith.Replace(")", "\\)");

            if (Regex.Match(input, search, RegexOptions.IgnoreCase).Success)
            {
                matches = new List<string>();

                MatchCollection ms = Regex.Matches(input, search, RegexOptions.IgnoreCase);
                foreach (Match m in ms)
                {
                    if (m.Groups.Count == 2)
                    {
                        string paramName = m.Groups[1].Value;
                        if (matches.Count(p => p.ToLower() == paramName.ToLower()) == 0)
                            matches.Add(paramName);
                    }
                }

            }

            return matches == null ? null : matches.ToArray();
        }

        /// <summary>
        /// Get the first parameter name found without any other pre-processing
        /// </summary>
        public static string GetNextParameterName(this string input, string startsWith = "{{@param.", string endsWith = "}}")
        {
            string ret = null;

            // Unlike GetUniqueParameterNames, only dots in startsWith are escaped and endsWith is
            // used as raw pattern text; with the defaults, "x {{@param.a}} {{@param.b}}" yields
            // "a", and no match yields null.
            string search = startsWith.Replace(".", "\\.") + "(.+?)" + endsWith;

            if (Regex.Match(input, search, RegexOptions.IgnoreCase).Success)
            {
                MatchCollection ms = Regex.Matches(input, search, RegexOptions.IgnoreCase);
                foreach (Match m in ms)
                {
                    if (m.Groups.Count == 2)
                    {
                        ret = m.Groups[1].Value;
                        break;
                    }
                }

            }

            return ret;
        }


        /// <summary>
        /// The uri argument is not read. The row comes from a one-column Int64 table whose default
        /// is value, so NewRow already holds it: SetPagingParam(uri, 5, "page") gives a detached
        /// row with page = 5, a shape ReplaceParametersWithValues accepts.
        /// </summary>
        public static DataRow SetPagingParam(this string uri, long value = 1, string parameterName = "start")
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn(parameterName, typeof(Int64)) { DefaultValue = value });

            return dt.NewRow();

        }

        /// <summary>
        /// Drops query parameters whose value is empty or the literal text null, keeping the path
        /// and other parameters: "/api?a=&amp;b=1&amp;c=null" becomes "/api?b=1". A uri without a
        /// query comes back unchanged; when there is a query, any "#" fragment is not carried into
        /// the result.
        /// </summary>
        public static string RemoveEmptyOrNullParams(this string uri)
        {
            string ret = uri;

            string u = uri;

            if (!u.StartsWith("http://") || !u.StartsWith("https://"))
            {
                // The prefixed form only lets Uri parse the query; the result is rebuilt from the
                // original uri string.
                u = "https://www.placeholder.example" + (uri.StartsWith("/") ? "" : "/") + uri;
            }

            

            Uri x = new Uri(u);
            if (x.Query?.Length > 0)
            {
                // Query text from the first "?" up to any "#", trimmed, while ret keeps everything
                // before the "?".
                string qstring = uri.Substring(uri.IndexOf('?')).Split('#')[0].Trim();

                ret = uri.Split('?')[0];

                var qs = HttpUtility.ParseQueryString(x.Query);
                foreach (string key in qs.AllKeys)
                {                                  
                    // Middle forms are replaced by their leading separator: for "?a=&b=1", key a
                    // turns "?a=&" into "?", giving "?b=1".
                    if(qstring.Contains("&" + key + "=&"))
                        qstring = qstring.Replace("&" + key + "=&", "&");

                    if (qstring.Contains("?" + key + "=&"))
                        qstring = qstring.Replace("?" + key + "=&", "?");

                    if (qstring.Contains("&" + key + "=null&"))
                        qstring = qstring.Replace("&" + key + "=null&", "&");

                    if (qstring.Contains("?" + key + "=null&"))
                        qstring = qstring.Replace("?" + key + "=null&", "?");

                    // End forms are removed outright, except after "?", which is kept so the
                    // string still begins with "?"; for "?b=1&c=null", key c leaves "?b=1".
                    if (qstring.EndsWith("&" + key + "="))
                        qstring = qstring.Replace("&" + key + "=", "");

                    if (qstring.EndsWith("?" + key + "="))
                        qstring = qstring.Replace("?" + key + "=", "?");

                    if (qstring.EndsWith("&" + key + "=null"))
                        qstring = qstring.Replace("&" + key + "=null", "");

                    if (qstring.EndsWith("?" + key + "=null"))
                        qstring = qstring.Replace("?" + key + "=null", "?");

                }

                // If every parameter was removed only "?" remains, which is dropped so no bare "?"
                // is appended.
                if (qstring == "?")
                    qstring = "";

                ret += qstring;
            }


            return ret;
        }

        public static string ReplaceParametersWithValues(this string input, DataRow dataRowValues,
            string startsWith = "{{@param.", string endsWith = "}}")
        {
            string ret = input;

            string search = startsWith.Replace(".", "\\.") + "(.+?)" + endsWith.Replace(".", "\\.");

            if (dataRowValues != null && (dataRowValues.Table.Columns).Count > 0)
            {
                if (Regex.Match(ret, search, RegexOptions.IgnoreCase).Success)
                {
                    // Matches are taken once from the starting text; because each replacement
                    // covers every occurrence of that name, a repeated name finds nothing left on
                    // later passes.
                    MatchCollection ms = Regex.Matches(ret, search, RegexOptions.IgnoreCase);
                    foreach (Match m in ms)
                    {
                        if (m.Groups.Count == 2)
                        {
                            string paramName = m.Groups[1].Value;

                            if (!dataRowValues.Table.Columns.Contains(paramName))
                                throw new Exception("Failed to execute. Expected to find column name '" + paramName + "' in Dynamic Parameters.");

                            string s = startsWith.Replace(".", "\\.").Replace("$", "\\$") + paramName.Replace(".", "\\.").Replace("$", "\\$") + endsWith.Replace(".", "\\.").Replace("$", "\\$");
                            // An evaluator is used so "$" in a value is inserted literally rather
                            // than read as a substitution group.
                            ret = Regex.Replace(ret, s, m2 => (dataRowValues[paramName]?.ToString()));

                        }
                    }

                }
            }

            return ret;
        }


        public static string ReplaceConnectionStrings(this string input,
            List<KeyValuePair<string, string>> allConnections)
        {
            string ret = input;            


            if (allConnections != null)
            {
                string[] reqConns = input.GetUniqueParameterNames(startsWith: FUNC_CONNECTION + "(", endsWith: ")");

                if (reqConns != null)
                {
                    foreach (string connName in reqConns)
                    {

                        // The check runs before First so a missing name raises the descriptive
                        // message instead of First's own exception; when keys repeat, the first
                        // matching entry wins.
                        if (allConnections.Count(p => p.Key.ToLower() == connName.ToLower()) == 0)
                        {
                            throw new Exception("Pipeline processing was expecting Central Connection String '" + connName
                                + "' but it doesn't exist. Cannot proceed.");
                        }

                        var item = allConnections.First(p => p.Key.ToLower() == connName.ToLower());

                        // The token is escaped so the name is matched literally, and a null
                        // connection value is written as an empty string.
                        ret = Regex.Replace(ret, Regex.Escape(FUNC_CONNECTION + "(" + connName + ")"), m => item.Value ?? "", RegexOptions.IgnoreCase);
                    }
                }

            }

            return ret;
        }


        public static string ReplaceParametersWithString(this string input, string newValue,           
           string startsWith = "{{@param.", string endsWith = "}}")
        {
            string ret = input;

            string search = startsWith.Replace("(", "\\(").Replace(".", "\\.") + "(.+?)" + endsWith.Replace(")", "\\)");

            if (Regex.Match(ret, search, RegexOptions.IgnoreCase).Success)
            {
                MatchCollection ms = Regex.Matches(ret, search, RegexOptions.IgnoreCase);
                foreach (Match m in ms)
                {
                    if (m.Groups.Count == 2)
                    {
                        string paramName = m.Groups[1].Value;

                        // This call rewrites all matches at once, so later loop passes find
                        // nothing new to change.
                        ret = Regex.Replace(ret, search, m2 => (newValue ?? ""));
                    }
                }

            }

            return ret;
        }

        /// <summary>
        /// Used for LastValue synch pointers.
        /// </summary>
        public static object GetMaxValue(this DataTable table, string columnName, object lastMaxVal)
        {

            string column = columnName;
            object defaultValue = lastMaxVal;
            // The column's CLR type name in lower case, such as "int32", "datetime" or "byte[]",
            // chooses how values are compared; rows holding DBNull are skipped and an empty table
            // returns lastMaxVal.
            string type = table.Columns[column].DataType.Name.ToLower();

            foreach (DataRow dr in (table.Rows))
            {
                if (dr[column] != DBNull.Value)
                {
                    // With no starting value, the first non-null row value becomes the running
                    // maximum.
                    if (defaultValue == null)
                    {
                        defaultValue = dr[column];
                    }
                    else
                    {
                        if (type == "byte[]")
                        {
                            // Byte arrays are compared element by element through
                            // IStructuralComparable.
                            if (((IStructuralComparable)(byte[])defaultValue).CompareTo((byte[])dr[column], Comparer<byte>.Default) < 0)
                                defaultValue = dr[column];
                        }
                        else
                        if (type == "datetime")
                        {
                            DateTime dt1;
                            // The cast handles DateTime values, and Convert covers a starting
                            // value held in another form such as a string.
                            try { dt1 = (DateTime)defaultValue; }
                            catch { dt1 = Convert.ToDateTime(defaultValue); }

                            DateTime dt2;
                            try { dt2 = (DateTime)dr[column]; }
                            catch { dt2 = Convert.ToDateTime(dr[column]); }


                            if (dt1 < dt2)
                                defaultValue = dr[column];
                        }
                        else if (type == "int16" || type == "int32" || type == "int64" || type == "single" || type == "decimal" || type == "double" || type == "byte" || type == "sbyte" || type == "uint16" || type == "uint32" || type == "uint64")
                        {
                            // All numeric types compare as double, so a starting value of "10"
                            // against rows 7 and 12 returns 12, while 7 leaves "10" in place.
                            if (Convert.ToDouble(defaultValue) < Convert.ToDouble(dr[column]))
                                defaultValue = dr[column];
                        }
                        else
                        {
                            // Any other type falls back to a culture-sensitive string comparison
                            // of the ToString forms.
                            if (String.Compare(defaultValue.ToString(), dr[column].ToString()) < 0)
                            {
                                defaultValue = dr[column];
                            }
                        }
                    }
                } 
            }

            // The result is either the untouched lastMaxVal or a value taken from a row, in the
            // column's own type.
            return defaultValue;
        }

        /// <summary>
        /// Used for LastValue
        /// </summary>
        public static DataTable FilterByHighWatermark(this DataTable table, string column, string pointer)
        {
            // Type names whose pointer is wrapped in single quotes in the Select filter; other
            // types, such as numbers, are inserted bare.
            string[] readAsColumnNames = new string[] {
                typeof(String).Name.ToLower()
                ,typeof(DateTime).Name.ToLower()
                ,typeof(TimeSpan).Name.ToLower()
                ,typeof(DateTimeOffset).Name.ToLower()
                ,typeof(Guid).Name.ToLower()
                ,"uniqueidentifer"
            };

            if (table == null)
                return null;

            // An empty column name or, below, a null pointer returns an unfiltered copy; a null
            // table returns null.
            if (string.IsNullOrEmpty(column))
                return table.Copy();

            bool useBracketsInSelect = (!column.StartsWith("["));

            // A name given as "[Col]" has its outer brackets stripped so it can index the Columns
            // collection.
            if(!useBracketsInSelect)
                column = column.Substring(1, column.Length - 2);


            string type = table.Columns[column].DataType.Name.ToLower();

            DataTable dt = table.Copy();

            if (pointer != null)
            {
                string initialTsPointer = pointer.ToString();

                if (type == "byte[]")
                {
                    // Both the pointer and each row value are turned into hex strings without "0x"
                    // or dashes: bytes 07 D2 give "07D2", which is kept against a pointer of
                    // "0x07D1" because it compares greater.
                    if (initialTsPointer.StartsWith("0x"))
                        initialTsPointer = initialTsPointer.Substring(2);

                    initialTsPointer = initialTsPointer.Replace("-", "").ToString();

                    var rows = dt.Rows.Cast<DataRow>().Where(d => d[column] != DBNull.Value && BitConverter.ToString((byte[])d[column]).Replace("-", "").CompareTo(initialTsPointer) > 0).ToArray();

                    // Clone copies only the schema, so the result holds just the rows that passed
                    // the comparison.
                    dt = dt.Clone();
                    if (rows != null)
                    {
                        foreach (var r in rows)
                            dt.Rows.Add(r.ItemArray);
                    }

                    
                }
                else
                {
                    bool useQuotes = readAsColumnNames.Contains(type);
                    string valueClause = (useQuotes ? "'" : "") + initialTsPointer + (useQuotes ? "'" : "");

                    string columnClause = "[" + column + "]";

                    // For an int column Id with pointer "100" the filter reads NOT([Id] IS NULL)
                    // AND [Id] > 100, and a string column gets > '100'.
                    string where = "NOT(" + columnClause + " IS NULL) AND " + columnClause + " > " + valueClause + " ";


                    // CopyToDataTable throws on an empty sequence, so no match clears the rows
                    // instead, keeping the schema.
                    if (dt.Select(where).Length > 0)
                        dt = dt.Select(where).AsEnumerable().CopyToDataTable();
                    else
                        dt.Rows.Clear();
                }

            }

            return dt;
        }

    }


}
