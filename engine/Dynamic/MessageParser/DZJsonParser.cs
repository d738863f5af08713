/*
 * Turns a JSON message into a table schema and DataTable rows. GetObjectsForDocument selects an
 * optional JSONPath root, retries parsing after editing characters flagged by unexpected-character
 * errors (aimed at capitalized booleans), and always hands back a JArray of rows. Parse walks that
 * array's descendants through BuildColumn, merging columns that share a name and widening their
 * types. BuildDataTableSchema turns the result, or a supplied schema definition, into DataTable
 * columns, and ToDataTable fills one row per array element by matching token paths. Every call
 * parses the text again; the only state written between calls is MessageType.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ZALBEFEN.DataSync.Dynamic;
using ZALBEFEN.Utilities.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.Dynamic.MessageParser
{
    /// <summary>
    /// Instances hold a message and an optional JSONPath root, used by the parameterless Parse and
    /// by AsDataTableSchema; the other methods take the text and path as arguments.
    /// </summary>
    public class DZJsonParser : IMessageParser 
    {

        // Events
        public event ExecutionDebugOutputDelegate OnOutput;

        // Properties
        public string Message { get; private set; }
        public string RootPath { get; private set; }
        /// <summary>
        /// Starts as Json and is switched to JsonArray by GetObjectsForDocument when the selected
        /// document is an array; nothing here sets it back to Json.
        /// </summary>
        public MessageContentType MessageType { get; private set; }

        // Constructors
        public DZJsonParser(string message)
        {
            Message = message;
            // With a null root path, GetObjectsForDocument and GetSubJson work on the whole
            // message.
            RootPath = null;
            // default message type
            MessageType = MessageContentType.Json;
        }
        public DZJsonParser(string message, string rootPath)
        {
            Message = message;
            RootPath = rootPath;
            MessageType = MessageContentType.Json;
        }


        // Helper functions
        public bool IsTokenAColumn(JToken jtoken)
        {
            // Containers, comments, undefined tokens and properties are not columns, so Parse
            // reaches a property's data through its value token instead. Every other token type
            // returns true, and BuildColumn throws for the ones it has no data type for.
            if (jtoken.Type == JTokenType.Object || jtoken.Type == JTokenType.Array || jtoken.Type == JTokenType.Comment || jtoken.Type == JTokenType.Undefined)
            {
                return false;
            }
            else if (jtoken.Type == JTokenType.Property)
            {
                return false;
            }
            return true;
        }
        public MessageColumnDefinition BuildColumn(JToken jtoken, Dictionary<string, MessageColumnDefinition> schemaRef)
        {
            // Stays null unless the token path is a single bracket group; otherwise it is set to
            // the cleaned name and becomes the column's path.
            string columnNameForArray = null;

            if (!IsTokenAColumn(jtoken)) return null;
            if (jtoken.Type == JTokenType.Property) return null;


            // Newtonsoft paths look like "[0].name" for items of a root array, "name" under a root
            // object and "['a b']" for names that need quoting.
            string path = jtoken.Path;

            #region GENERATE COLUMN NAME AND PATH
            bool isArrayWithinArray = false;
            // ** AGENT ARRAYS **
            //  Array of JSON documents: When an array path is provided as root (ex: $.Root.agents[*]) each document within the array is produced on a row, no array column needs to be named.
            //  Array within a document: When an array path is provided as root (ex: $.Root.agents[*].EMails[*]), create a column with the name of the array "EMails", the array will be dealt with at ToDataTable()
            //  Array within a document with a path: solved by the prior condition when using an array at the last level.
            //
            // ** UCASE ARRAYS **
            //  Array of JSON document: When an array path is provided as root (ex: $.Root.ucases[*].segments[*].intervals[*]) each document within the array is produced on a row, create a column with the name of the root of a 3rd level array
            //  Array within a document: an array as a value within another array (EX: [[]]) should be flatened out.
            //  Array within a document with a path (P): If the last item in the path is an array don't use it as a column name.
            //

            if (path.StartsWith("["))
            {
                // When a dot comes before any quote, the path belongs to an element of a root
                // array and the leading index is dropped: "[0].address.city" becomes
                // "address.city". In a quoted name such as "['a.b']" the quote comes first, so the
                // bracket loop below handles it.
                int dotLevel1IndexPos = path.IndexOf('.');
                int singleQuote1IndexPos = path.IndexOf('\'');
                if (dotLevel1IndexPos >= 0 && (singleQuote1IndexPos == -1 || singleQuote1IndexPos > dotLevel1IndexPos))
                {
                    // EX: $"['Name'].Attributes['GUID].Value"
                    path = path.Substring(path.IndexOf('.') + 1);
                }
                else if (dotLevel1IndexPos == -1)
                {
                    // A path that is only one bracket, such as "[2]" for a value placed directly
                    // in the root array, keeps that text as its path and gets the placeholder
                    // "_[0]_", which the loop reduces to "__". Parse renames "__" later.
                    if (path.Count(p => p == '[') == 1 && path.EndsWith("]"))
                    {
                        columnNameForArray = path;
                        path = "_[0]_";
                    }
                }
            }

            // Each pass removes the first "[...]" group, so "a[0].b[2]" becomes "a.b[2]" and then
            // "a.b". A path that is exactly one bracket group is unwrapped instead and flagged as
            // an array within an array. For example, "[0][1]" becomes "[1]" and then "1", and
            // isSubArray stays false.
            while (path.Contains("["))
            {
                if (path.Count(p => p == ']') == 1 && path.StartsWith("[") && path.EndsWith("]"))
                {
                    isArrayWithinArray = true;
                    path = path.Substring(1, path.Length - 2);
                }
                else
                    path = path.Substring(0, path.IndexOf('[')) + path.Substring(path.IndexOf(']') + 1);
            }
            // Removes the quotes left by unwrapping a quoted name, so "'a.b'" becomes "a.b".
            if (path.StartsWith("'") && path.EndsWith("'"))
                path = path.Substring(1, path.Length - 2);

            if (columnNameForArray == null)
                columnNameForArray = path;
            #endregion


            // JSON null maps to object so that a later value can decide the type; Parse retypes
            // any column still typed object as string.
            Type dataType = typeof(string);
            switch (jtoken.Type)
            {
                case JTokenType.Null:
                    dataType = typeof(object);
                    break;
                case JTokenType.String:
                    dataType = typeof(string);
                    // Check if guid?
                    var str = jtoken.Value<string>();
                    // A string that parses as a GUID is typed Guid; other strings stay string.
                    if (str != null && Guid.TryParse(str, out var guidOut))
                        dataType = typeof(Guid);

                    break;
                case JTokenType.Boolean:
                    dataType = typeof(bool);
                    break;
                case JTokenType.Float:
                    dataType = typeof(double);
                    break;
                case JTokenType.Integer:
                    dataType = typeof(int);
                    // Integers start as int and move to long when their text does not fit:
                    // "3000000000" fails int.TryParse and yields long.
                    var str2 = jtoken.Value<string>();
                    if (!int.TryParse(str2, out int intOut))
                        dataType = typeof(long);
                    break;
                case JTokenType.Date:
                    dataType = typeof(DateTime);
                    break;
                // Any other token type aborts the whole parse with an exception.
                default:
                    throw new Exception("Unexpected data type in JSON document: " + jtoken.Type.ToString());
            }




            // columnName is the bracket-free name used in the DataTable. path is the lookup key
            // (that name, or the raw bracket text for single-bracket paths). fullPath is the
            // untouched token path that ToDataTable matches on. A value such as "[0].tags[1]" has
            // two brackets and was not unwrapped, so isSubArray is true.
            var newcol = new MessageColumnDefinition()
            {
                columnName = path,
                DataType = dataType,
                path = columnNameForArray,
                fullPath = jtoken.Path,
                isSubArray = jtoken.Path.Count(p => p == '[') >= 2 && isArrayWithinArray == false
            };


            return newcol;
        }


        #region PARSE + RELATED METHODS
        public MessageColumnDefinition[] Parse()
        {
            // The public overloads discard the schema dictionary and use the stored Message and
            // RootPath for whatever they do not override.
            return this.Parse(this.Message, this.RootPath, out _);
        }
        public MessageColumnDefinition[] Parse(string messageOverride)
        {
            return this.Parse(messageOverride, this.RootPath, out _);
        }
        public MessageColumnDefinition[] Parse(string messageOverride, string rootPathOverride)
        {
            return this.Parse(messageOverride, rootPathOverride, out _);
        }

        /// <summary>
        /// Applies the root path the same way GetObjectsForDocument does and also reports the name
        /// of the container holding the first match. An empty root path returns the JSON unchanged
        /// with a null name; a path that matches nothing returns null.
        /// </summary>
        internal string GetSubJson(string json, string rootPath, out string attributeName)
        {
            attributeName = null;

            if (!string.IsNullOrEmpty(rootPath))
            {
                var mJobject = JToken.Parse(json);
                var subTokens = mJobject.SelectTokens(rootPath);
                if (subTokens == null || subTokens.Count() == 0) return null;

                // One match is used as-is. Several matches are joined into one JSON array, so
                // "$.jobs[*].users" over two jobs gives "[ [...], [...] ]".
                if (subTokens.Count() == 1)
                    json = subTokens.First().ToString();
                else
                {
                    // Build a json array object from the query result
                    // ex: [ {"id": 1, "users": [...]}, {"id": 2, "users": [...]} ]
                    string buildJsonStr = "";
                    foreach (var t in subTokens)
                    {
                        buildJsonStr += (buildJsonStr.Length == 0 ? " " : ", ") + t.ToString();
                    }
                    json = "[" + buildJsonStr + "]";
                }

                // The substring keeps the dot, so the name is ".users" rather than "users". A
                // parent path without dots is kept whole, and a match with no parent gives null.
                attributeName = subTokens.First().Parent?.Path;
                // don't let the resulting attribute be the entire path, just get the last level
                if (attributeName?.Contains(".") == true)
                {
                    // jobs.[1].users
                    attributeName = attributeName.Substring(attributeName.LastIndexOf('.')); // .users
                }
            }
            return json;
        }
        /// <summary>
        /// Builds the column list and fills schemaRef, keyed by each column's path, with the same
        /// definition objects. A document that is an array of arrays gets positional columns; any
        /// other document gets named columns merged across all rows.
        /// </summary>
        internal MessageColumnDefinition[] Parse(string json, string rootPath, out Dictionary<string, MessageColumnDefinition> schemaRef)
        {
            List<MessageColumnDefinition> collist = new List<MessageColumnDefinition>();

            schemaRef = new Dictionary<string, MessageColumnDefinition>();

            var ienuTokens = this.GetTokensForDocument(json, rootPath);
            // GetTokensForDocument returns null only when the root path selects nothing, so an
            // unmatched path surfaces here as MissingFieldException. Malformed JSON throws
            // earlier, from GetObjectsForDocument.
            if (ienuTokens == null) throw new MissingFieldException("Could not find path '" + rootPath + "' in the JSON document.");


            string attributeName = null;
            // Selects the root path again to test the shape of the selected JSON and to get
            // attributeName, which names placeholder columns below.
            var newJson = GetSubJson(json, rootPath, out attributeName);
            if (newJson != null && IsArrayWithinArray(newJson))
            {
                //...create columns based on the number of subsections
                var rootArr = JsonConvert.DeserializeObject<object[][]>(newJson);
                int j = -1;
                int propertyArrayColumnCounter = 0;
                // Descendants come in document order, so the first JArray seen is the first inner
                // array. Its contents become the columns, and the second inner array ends the
                // scan, so later rows add no columns.
                foreach (var objRow in ienuTokens)
                {
                    if (objRow is JArray)
                    {
                        if (++j == 0)
                        {
                            //... skip building the first array within the array.
                            continue;
                        }
                        else
                        {
                            // done processing arrays on the second level.
                            break;
                        }
                    }

                    // The counter advances before the null check, so skipped tokens still use up
                    // numbers, and values inside objects also get columns. [[1, {"a":2}, 3]] gives
                    // col0 for 1, col3 for 2 and col4 for 3.
                    string colName = $"col{propertyArrayColumnCounter++}";
                    var newcol = this.BuildColumn(objRow, schemaRef);
                    if (newcol == null) continue;
                    // Positional columns keep the full token path, for example "[0][2]", as both
                    // path and fullPath; ToDataTable rewrites the leading index for each row.
                    newcol.path = newcol.fullPath;
                    newcol.columnName = colName;

                    // Full token paths differ from one token to the next, so each positional
                    // column gets its own key.
                    schemaRef.Add(newcol.path, newcol);
                    collist.Add(newcol);
                }
            }
            else
            {
                // Every scalar token in every row proposes a column; names already present,
                // compared case-insensitively, are merged instead of added.
                foreach (var jobject in ienuTokens)
                {
                    var newcol = this.BuildColumn(jobject, schemaRef);

                    if (newcol == null) continue;


                    // take JSON from row level, row level are objects
                    if (newcol.isSubArray)
                    {
                        // Values inside an array nested under a row collapse into one string
                        // column named after the leading segment Split2 returns;
                        // "[0].orders[1].id" gives "orders". That column later receives the
                        // array's JSON, and the name is lower-cased here.
                        var rootColumnTmp = newcol.columnName.ToLower().Split2('.', '\'')[0];
                        var rootColumn = newcol.path.ToLower().Split2('.', '\'')[0];

                        if (collist.Count(p => p.columnName.ToLower() == rootColumnTmp) == 0)
                        {
                            newcol.DataType = typeof(string);
                            // A "__" placeholder takes attributeName when there is one.
                            newcol.columnName = rootColumnTmp == "__" ? attributeName ?? rootColumnTmp : rootColumnTmp;
                            newcol.path = rootColumn; // because the root is the column name

                            schemaRef.Add(newcol.path, newcol);
                            collist.Add(newcol);
                        }
                        else
                        {
                            // Further values of an array that already has a column add nothing.
                            continue;
                        }
                    }
                    else if (this.IsTokenAColumn(jobject))
                    {
                        // Add the column unless one with the same name already exists
                        if (newcol != null)
                        {
                            // "__" comes from values placed directly in a root array such as
                            // ["a","b"]. They take attributeName (for example ".users"), or "col0"
                            // when there is none.
                            if (newcol.columnName == "__") newcol.columnName = attributeName ?? "col0";

                            // The first token with a new name decides that column's path and
                            // fullPath.
                            if (collist.Count(p => p.columnName.ToLower() == newcol.columnName.ToLower()) == 0)
                            {
                                // A column whose path is already registered is not added a second
                                // time.
                                if (!schemaRef.ContainsKey(newcol.path))
                                {
                                    schemaRef.Add(newcol.path, newcol);
                                    collist.Add(newcol);
                                }
                            }
                            else
                            {
                                // is there is already a column -- update the data type if we can.
                                var matchingCol = collist.First(p => p.columnName.ToLower() == newcol.columnName.ToLower());
                                // A repeated name with a different, non-null type widens the
                                // column. Object takes the new type, and int becomes long or
                                // double. The other listed types become string. So {"n":1} and
                                // then {"n":2.5} gives double, while {"n":true} and then {"n":1}
                                // gives string. Columns already typed Int64 or String match no
                                // case and keep their type.
                                if (matchingCol.DataType != newcol.DataType && newcol.DataType != typeof(object))
                                {
                                    switch (matchingCol.DataType.Name.ToLower())
                                    {
                                        case "object":
                                            matchingCol.DataType = newcol.DataType;
                                            break;
                                        case "int32":
                                            if (newcol.DataType.Name.ToLower() == "int64")
                                                matchingCol.DataType = typeof(long);
                                            else if (newcol.DataType.Name.ToLower() == "single")
                                                matchingCol.DataType = typeof(float);
                                            else if (newcol.DataType.Name.ToLower() == "double")
                                                matchingCol.DataType = typeof(double);
                                            else
                                                matchingCol.DataType = typeof(string);
                                            break;
                                        case "float":
                                        case "single":
                                        case "double":
                                        case "boolean":
                                        case "guid":
                                        case "datetime":
                                            matchingCol.DataType = typeof(string);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Columns that only ever held null end up typed string.
            foreach (var col in collist)
                if (col.DataType.Name.ToLower() == "object") col.DataType = typeof(string);

            var arr = collist.ToArray();

            return arr;
        }


        bool IsBooleanCaseError(string errMsg)
        {
            // Matches any lower-cased Newtonsoft unexpected-character error that carries a line
            // and position, not only errors caused by capitalized booleans.
            return errMsg.Contains("unexpected character") && errMsg.Contains(", line") && errMsg.Contains(", position ");
        }
        /// <summary>
        /// Parses the text repeatedly. After each unexpected-character error it edits the reported
        /// position and tries again. It stops when parsing succeeds, when an edit changes nothing,
        /// or when the error is of another kind, and returns the text as far as it got. Parse
        /// errors are never rethrown from here; an unsupported message type throws.
        /// </summary>
        string FixJsonBooleanCase(string json, MessageContentType messageType = MessageContentType.Json)
        {
            string mJson = json;
            while (true)
            {
                try
                {
                    if (messageType == MessageContentType.Json)
                        JObject.Parse(mJson);
                    else if (messageType == MessageContentType.JsonArray)
                        JArray.Parse(mJson);
                    else 
                        throw new Exception("Unexpected message type provided");
                }
                catch (JsonReaderException jre)
                {
                    string errMsg = jre.Message.ToLower();
                    if (IsBooleanCaseError(errMsg))
                    {
                        var lineText = errMsg.Substring(errMsg.IndexOf(", line "));
                        var posText = errMsg.Substring(errMsg.IndexOf(", position "));
                        var lineStr = lineText.Substring(7, lineText.IndexOf(",", 2) - 7).Trim();
                        var posStr = posText.Substring(11).Replace(".", "").Trim();
                        var line = int.Parse(lineStr);
                        var pos = int.Parse(posStr);
                        StringBuilder sbNewJson = new StringBuilder();
                        // Lines are split on '\r' (or on '\n' when there is no '\r') and rejoined
                        // with the same character. The leading '\n' of a CRLF line is removed by
                        // the Trim below.
                        char sep = mJson.IndexOf('\r') >= 0 ? '\r' : '\n';
                        var arrRows = mJson.Split(sep);
                        if (line > 1)
                        {
                            sbNewJson.Append(String.Join(sep.ToString(), arrRows.Take(line - 1).ToArray()));
                            sbNewJson.Append(sep);
                        }
                        // The faulty line is trimmed and then edited by index: the character at
                        // pos-1 becomes a space, the one at pos is lower-cased, and the rest is
                        // kept. The reported position is therefore counted against the trimmed
                        // line, whose indentation is not restored.
                        sbNewJson.Append(arrRows[line - 1].Trim().Substring(0, pos - 1) + " " + arrRows[line - 1].Trim().Substring(pos, 1).ToLower() + arrRows[line - 1].Trim().Substring(pos + 1));
                        // Lines after the faulty one are rejoined only if there are any.
                        if (arrRows.Length > line)
                        {
                            sbNewJson.Append(sep);
                            sbNewJson.Append(String.Join(sep.ToString(), arrRows.Skip(line).ToArray()));
                        }
                        // An edit that leaves the text identical would hit the same error on every
                        // pass, so the loop ends here.
                        if (String.Compare(mJson, sbNewJson.ToString()) == 0)
                        {
                            // Unable to fix...
                            break;
                        }
                        else
                        {
                            // Replace the message and try again
                            mJson = sbNewJson.ToString();
                        }
                    }
                    else
                    {
                        // Unrecoverable JSON parsing error
                        break;
                    }
                    continue;
                }
                // Reached only after a successful parse.
                break;
            }
            return mJson;
        }
        /// <summary>
        /// Returns the selected document as a JArray of rows, or null when the root path selects
        /// nothing. A root array is returned as it is, and a root object is wrapped as a
        /// one-element array, so callers can always iterate rows. When FixJsonBooleanCase cannot
        /// change the text, the first parse exception is rethrown.
        /// </summary>
        public object GetObjectsForDocument(string json, string rootPath = null)
        {

            JArray arrResult = null;

            // Let's grab root of path provided if needed (ex --- <json>\r\n $.Categories[*].Products_\r\n </json>)
            if (!string.IsNullOrEmpty(rootPath))
            {
                var mJobject = JToken.Parse(json);
                var subTokens = mJobject.SelectTokens(rootPath);
                // Parse turns this null into MissingFieldException, and ToDataTable turns it into
                // a table with no rows.
                if (subTokens == null || subTokens.Count() == 0) return null;

                if (subTokens.Count() == 1)
                    json = subTokens.First().ToString();
                else
                {
                    // Build a json array object from the query result
                    // ex: [ {"id": 1, "users": [...]}, {"id": 2, "users": [...]} ]
                    string buildJsonStr = "";
                    foreach (var t in subTokens)
                    {
                        buildJsonStr += (buildJsonStr.Length == 0 ? " " : ", ") + t.ToString();
                    }
                    json = "[" + buildJsonStr + "]";
                }
            }

            // Lets try to fix and bad Boolean cases in json
            JsonReaderException lastJre = null;
            // Leading whitespace is ignored when choosing between array and object parsing;
            // anything not starting with "[" goes to the object branch.
            if (json.Trim().StartsWith("["))
            {
                this.MessageType = MessageContentType.JsonArray;
                while (true)
                {
                    try
                    {
                        arrResult = JArray.Parse(json);
                        break;
                    }
                    catch (JsonReaderException jre)
                    {
                        // Only the first exception is kept, so the caller sees the error from the
                        // unedited text rather than one from a partly edited version.
                        lastJre = lastJre == null ? jre : lastJre;
                        var newJson = FixJsonBooleanCase(json, MessageContentType.JsonArray);
                        // Parsing is retried only while the edit changed the text.
                        if (String.Compare(newJson, json) != 0)
                        {
                            json = newJson;
                            continue;
                        }
                        throw lastJre;
                    }
                }
            }
            else
            {
                JObject jObject;
                while (true)
                {
                    try
                    {
                        jObject = JObject.Parse(json);
                        break;
                    }
                    catch (JsonReaderException jre)
                    {
                        lastJre = lastJre == null ? jre : lastJre;
                        var newJson = FixJsonBooleanCase(json, MessageContentType.Json);
                        if (String.Compare(newJson, json) != 0)
                        {
                            json = newJson;
                            continue;
                        }
                        throw lastJre;
                    }
                }
                // Wrapping the object gives the same return shape as for arrays.
                arrResult = new JArray();
                arrResult.Add(jObject);
            }

            return arrResult ;
        }


        /// <summary>
        /// True when the text opens with two '[' separated only by whitespace, as in "[ [1, 2], [3]
        /// ]". "[{...}]" and "[]" give false.
        /// </summary>
        public static bool IsArrayWithinArray(string json)
        {
            return Regex.IsMatch(json.Trim(), @"^(\[\s*){2}");
        }  
        public IEnumerable<JToken> GetTokensForDocument(string json, string rootPath = null)
        {
            JArray arrResult = (JArray)this.GetObjectsForDocument(json, rootPath);


            IEnumerable<JToken> ienuTokens = null;
            if (arrResult != null)
            {
                // Descendants flattens every nested token in document order, including objects,
                // arrays and properties, which is why BuildColumn rejects non-scalar tokens.
                ienuTokens = arrResult.Descendants();
            }

            return ienuTokens;
        }

        public DataTable BuildDataTableSchema(string message, string rootPath, string msgContentColumn = null, string schemaDef = null)
        {
            Dictionary<string, MessageColumnDefinition> schemaRef = new Dictionary<string, MessageColumnDefinition>();
            var dt = this.BuildDataTableSchema(message, rootPath, out schemaRef, msgContentColumn, schemaDef);

            return dt;
        }

        /// <summary>
        /// Rebuilt from Message and RootPath on every read.
        /// </summary>
        public DataTable AsDataTableSchema
        {
            get
            {
                return this.BuildDataTableSchema(this.Message, this.RootPath);
            }
        }


        /// <summary>
        /// With schemaDef, the columns come from MessageColumnDefinition.Parse and the dictionary
        /// is keyed by column name. Without it, the dictionary uses Parse's path keys. Columns are
        /// added in list order with each definition's type.
        /// </summary>
        public DataTable BuildDataTableSchema(string json, string rootPath, out Dictionary<string, MessageColumnDefinition> schemaRef, string msgContentColumn = null, string schemaDef = null)
        {

            MessageColumnDefinition[] arrCol = null;

            if (!string.IsNullOrEmpty(schemaDef))
            {
                arrCol = MessageColumnDefinition.Parse(schemaDef);
                schemaRef = new Dictionary<string, MessageColumnDefinition>();
                foreach (var colDef in arrCol)
                {
                    schemaRef.Add(colDef.columnName, colDef);
                }
            }
            else
            {
                arrCol = this.Parse(json, rootPath, out schemaRef);
            }

            DataTable dt = new DataTable();
            foreach (var c in arrCol) dt.Columns.Add(c.columnName, c.DataType);

            // In ToDataTable this column holds each row's JSON text. It is added, as a string
            // column, only if the schema has no column of that name.
            if (!string.IsNullOrEmpty(msgContentColumn) && !dt.Columns.Contains(msgContentColumn))
            {
                dt.Columns.Add(msgContentColumn);
            }

            return dt;
        }


        /// <summary>
        /// Builds the schema, then adds one DataRow for each element of the selected array, whether
        /// that element is an object, a value or an inner array. A maxRows above zero caps the
        /// number of rows; zero or a negative value means no limit.
        /// </summary>
        public DataTable ToDataTable(string content, string rootPath = null, int maxRows = -1, string msgContentColumn = null, string schemaDef = null)
        {
            DataTable result = new DataTable();

            JArray arrResult = null;

            bool hasMessageContentCol = !String.IsNullOrEmpty(msgContentColumn);
            // Errors from building the schema or reading the document are swallowed. The returned
            // table then has whatever columns were built, possibly none, and no rows.
            try
            {
                result = this.BuildDataTableSchema(content, rootPath, msgContentColumn, schemaDef);
                arrResult = (JArray)this.GetObjectsForDocument(content, rootPath);
            }
            catch
            {
            }
            if (arrResult == null)
                return result; // nothing to do here.

            // Build a data table schema for the content first
            // Parse it and grab the tokens using the path provided.
            var cols = this.Parse(content, rootPath);

            // * Root Path provided not an array
            //      result: {, selectedTokens: { $.Root.cars[*].[0].plates.US }

            foreach (var mRow in arrResult)
            {
                IEnumerable<JToken> ienu;
                // An object row offers its properties whose paths have at most two segments by
                // Split2, which leaves out properties of nested objects such as
                // "[0].address.city". A value row is matched on itself, and an inner array offers
                // all its descendants.
                if (mRow is JObject)
                {
                    ienu = ((JObject)mRow).DescendantsAndSelf().Where(p=>p.Type == JTokenType.Property && p.Path.Split2('.', '\'').Length <= 2);
                }
                else if (mRow is JValue)
                {
                    ienu = new JValue[] { (JValue)mRow };
                }
                else { 
                    ienu = ((JArray)mRow).Descendants(); 
                }

                // NewRow only creates the row; it joins the table at the Add below.
                DataRow nr = result.NewRow();

                if (hasMessageContentCol)
                    nr[msgContentColumn] = mRow.ToString();

                // Columns come from a separate Parse of the content rather than from the table, so
                // with schemaDef only names present in both are filled. That Parse runs outside
                // the try, so its errors reach the caller.
                foreach (var col in cols)
                {
                    if (!result.Columns.Contains(col.columnName)) continue;
                    // Matches on the exact full path, which succeeds in the row the column was
                    // taken from, or else on a path ending in "." plus the column name, so
                    // "[5].name" fills column "name" in row 5.
                    JToken jModel = ienu.FirstOrDefault(p => p.Path == col.fullPath || p.Path.EndsWith("." + col.columnName));

                    if (jModel == null)
                    {

                        // the property path could be different for i.e. object arrays within root arrays on layer-2

                        // Process
                        // 1) Get the sub document, based of its root: { "Property_1": ["a", "b"], Property_2: "Ad" } --- Get "Property_1" out of this doc: ["a", "b"]
                        // 2) Get the column path by removing the root path from the column path: $.Root.Property_1[*] -> $[0].Property_1[*] --- we start with index 0, so $.Root[0].Property_1[*] -> $[0].Property_1[*] -> [*]
                        //       -- If the original path is bogus, let's try the original column path against the doc and hope for the best.
                        //          - EX: $.Root.Address.City -> $.City, where $.Address must be an object for this to work, for$.Address._ will work, for $.Address[*] it wont'
                        string propertyRootPath = mRow.Path;
                        string propertyRowPath = col.fullPath;
                        // A full path with an index has everything up to its first ']' replaced by
                        // this row's path, so column "[0][2]" is looked up as "[1][2]" in row
                        // "[1]".
                        if (propertyRowPath.StartsWith("[0]") || Regex.IsMatch(propertyRowPath, @"(\[\d+?\])"))
                            propertyRowPath = propertyRootPath + propertyRowPath.Substring(propertyRowPath.IndexOf(']') + 1);

                        // Searches the row's tokens for that exact path; a scalar row is used
                        // directly, whatever the path.
                        jModel = mRow is JArray ? ((JArray)mRow).Descendants().FirstOrDefault(p => p.Path == propertyRowPath) : mRow is JObject ? ((JObject)mRow).DescendantsAndSelf().FirstOrDefault(p => p.Path == propertyRowPath) : mRow;
                    }
                    // Columns with no matching token are left unset, so the new row keeps DBNull
                    // there.
                    if (jModel != null)
                    {
                        if (jModel.Value<object>() == null)
                        {
                            nr[col.columnName] = System.DBNull.Value;
                        }
                        else
                        {
                            object colValue = null;

                            // A JValue yields its underlying value. A property holding an array or
                            // object yields that container's JSON text. Any other property yields
                            // its scalar value. A null value is stored as DBNull.
                            if (jModel is JValue)
                            {
                                colValue = ((JValue)jModel.Value<object>()).Value;
                            }
                            else if (((JProperty)jModel.Value<object>()).Value.Type == JTokenType.Array)
                            {
                                colValue = ((JProperty)jModel).Value.ToString();
                            }
                            else if (((JProperty)jModel.Value<object>()).Value.Type == JTokenType.Object)
                            {
                                colValue = ((JProperty)jModel).Value.ToString();
                            }
                            else
                            {
                                colValue = ((JValue)((JProperty)jModel.Value<object>()).Value).Value;
                            }
                            if (colValue == null)
                                nr[col.columnName] = System.DBNull.Value;
                            else
                                nr[col.columnName] = colValue;
                        }
                    }
                }

                result.Rows.Add(nr);
                // The limit is checked after adding, so maxRows 3 stops right after the third row.
                if (maxRows > 0 && result.Rows.Count >= (maxRows)) break;
            }

            return result;
        }
        #endregion
    }
}
