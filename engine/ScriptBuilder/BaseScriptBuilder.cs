/*
 * Builds SQL and document text for data-sync scripts in which each column value appears as a
 * "{{ColumnName}}" placeholder. The identifier marks and listing queries start as null and can be
 * set only from this class or its derived classes. The DDL methods wrap object names in those
 * marks, while whether a value is quoted depends on the column's data-type name.
 * ColumnRequiresQuotes caches its answer per column name in _columnQuotes, and GetUpsertKeyCheck
 * uses it to turn the upsert keys into an AND-joined match condition. The static JSON, XML and
 * object-name helpers use no instance state.
 */
namespace ZALBEFEN.DataSync.ScriptBuilder
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using ZALBEFEN.Utilities.Data;
    using System.Net.NetworkInformation;
    using System.Linq.Expressions;
    using Newtonsoft.Json;
    using System.Security.Policy;

    public class BaseScriptBuilder
    {

        /// <summary>
        /// Opening identifier mark. String concatenation turns a null mark into nothing, while the
        /// table-part parsing below falls back to '[' for it.
        /// </summary>
        public string OBJECT_MARK_LEFT { get; private protected set; } = null;
        public string OBJECT_MARK_RIGHT { get; private protected set; } = null;
        // Strips the marks from a name; an empty mark (unquoted dialects) strips nothing.
        protected string Unmark(string name) => string.IsNullOrEmpty(OBJECT_MARK_LEFT) || string.IsNullOrEmpty(OBJECT_MARK_RIGHT) ? name : name.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "");
        public string SQL_GET_TABLE_LIST { get; private protected set; } = null;
        public string SQL_GET_DATABASE_LIST { get; private protected set; } = null;


        /// <summary>
        /// Type names in these lists are compared after lowercasing and removing "system.", so
        /// "System.DateTime" matches "datetime"; this static list serves the JSON builder.
        /// </summary>
        private static string[] _jsonQuotedDataTypes = new string[] { "string", "guid", "uniqueidentifier", "datetime", "timespan", "datetimeoffset" };
        private string[] _genericQuotedDataTypes = new string[] { "string", "guid", "uniqueidentifier", "datetime", "timespan", "datetimeoffset" };
        /// <summary>
        /// Oracle and Teradata also quote "byte[]"; the other lists don't.
        /// </summary>
        private string[] _oracleQuotedDataTypes = new string[] { "byte[]", "string", "guid", "uniqueidentifier", "datetime", "timespan", "datetimeoffset" };
        private string[] _mysqlQuotedDataTypes = new string[] { "string", "guid", "uniqueidentifier", "datetime", "timespan", "datetimeoffset" };
        private string[] _teradataQuotedDataTypes = new string[] { "byte[]", "string", "guid", "uniqueidentifier", "datetime", "timespan", "datetimeoffset" };
        private protected List<SourceColumn> _columns = null;
        private protected string[] _upsertColumns = null;
        /// <summary>
        /// Quoting decisions keyed by exact column name; once a column is stored, later calls
        /// return that value whatever system type they pass.
        /// </summary>
        private protected Dictionary<string, bool> _columnQuotes = new Dictionary<string, bool>();
        /// <summary>
        /// Wraps quoted placeholders in GetUpsertKeyCheck.
        /// </summary>
        private protected string FIELD_QUOTE = "'";

        public BaseScriptBuilder(List<SourceColumn> columns, string[] upsertColumns)
        {
            this._columns = columns;
            this._upsertColumns = upsertColumns;
            // An empty array keeps HasUpsertColumns false and keeps the Contains calls off a null
            // array.
            if (_upsertColumns == null) _upsertColumns = new string[] { };
        }

        public bool HasUpsertColumns { get { return _upsertColumns != null && _upsertColumns.Length > 0; } }
        public bool IsUpsertColumn (SourceColumn col) 
        {
            // Matching ignores case under the current culture, so a column "ID" matches a key
            // "id".
            if (HasUpsertColumns && _upsertColumns.Contains(col.ColumnName, StringComparer.CurrentCultureIgnoreCase)) return true;
            return false;
        }

        /// <summary>
        /// Example: columns Id (System.Int32) and Name (System.String) give { "Id": {{Id}}, "Name":
        /// "{{Name}}" }, or [ {{Id}}, "{{Name}}" ] with arrayOfValues; only the listed string-like
        /// types get quotes around the placeholder.
        /// </summary>
        public static string BuildJsonFromColumns(List<SourceColumn> columns, bool arrayOfValues, bool prettyFormatting = false)
        {
            string outStr = "";
            foreach (SourceColumn col in columns)
            {
                string valStr = "\"" + col.ColumnName + "\"";
                valStr += ": ";
                if (arrayOfValues) valStr = "";
                    
                    string type = col.DataType.ToLower().Replace("system.","");
                bool shouldQuote = _jsonQuotedDataTypes.Contains(type);

                valStr += (shouldQuote ? "\"" : "") + "{{" + col.ColumnName + "}}" + (shouldQuote ? "\"" : "");

                // Pretty output puts each entry after the first on its own line, after the comma.
                if (prettyFormatting)
                    outStr += (outStr.Length == 0 ? "" : ", " + Environment.NewLine) + valStr;
                else
                    outStr += (outStr.Length == 0 ? "" : ", ") + valStr;
            }
            // An empty column list yields "{  }" or "[  ]".
            return (arrayOfValues ? "[ " + (prettyFormatting ? Environment.NewLine : "") + outStr + (prettyFormatting ? Environment.NewLine : "") + " ]" : "{ " + (prettyFormatting ? Environment.NewLine : "") + outStr + (prettyFormatting ? Environment.NewLine : "") + " }");
        }

        /// <summary>
        /// Emits one element per column, named after it and holding its placeholder,
        /// newline-separated inside one row element, e.g. &lt;row&gt;&lt;Id&gt;{{Id}}&lt;/Id&gt;
        /// then &lt;Name&gt;{{Name}}&lt;/Name&gt;&lt;/row&gt;.
        /// </summary>
        public static string BuildXmlFromColumns(List<SourceColumn> columns)
        {
            string outStr = "";
            foreach (SourceColumn col in columns)
            {
                string valStr = "<" + col.ColumnName + ">";
                valStr += "{{" + col.ColumnName + "}}";
                valStr += "</" + col.ColumnName + ">";
                outStr += (outStr.Length == 0 ? "" : Environment.NewLine) + valStr;
            }
            return ("<row>" + outStr + "</row>");
        }

        public string BuildDropTableDDL(string table, string dropTableCommand = "DROP TABLE")
        {
            // The flag is false only when the left mark is exactly empty. The characters passed on
            // are the first characters of the marks, '[' and ']' when they are null, or '"' when
            // they are empty, because the appended quote then becomes the first character.
            string[] tableParts = DBUtility.GetNormalizedTableParts(table, OBJECT_MARK_LEFT != "", "", "", ((OBJECT_MARK_LEFT ?? "[") + "\"")[0], ((OBJECT_MARK_RIGHT ?? "]") + "\"")[0]);

            string descCmd = dropTableCommand + " " + BuildFullObjectName(tableParts) + ";";

            return descCmd;
        }

        /// <summary>
        /// Expects three parts, from database to object. Traces: {"db","dbo","t"} gives db.dbo.t,
        /// {"","dbo","t"} gives dbo.t, and {"db","","t"} gives db..t, the double dot keeping the
        /// database prefix when no schema part is given.
        /// </summary>
        public static string BuildFullObjectName(string[] tableParts)
        {
            string fullName = tableParts[2];
            if (tableParts[1].Length > 0)
            {
                fullName = tableParts[1] + "." + fullName;
            }

            if (tableParts[0].Length > 0)
            {
                fullName = tableParts[0] + "." + (tableParts[1].Length == 0 ? "." : "") + fullName;
            }

            return fullName;
        }


        public string BuildCreateSchema(string schemaName, string createSchemaCommand = "CREATE SCHEMA")
        {
            // Null marks leave the schema name bare; the name goes in as a format argument, so
            // braces in it stay as text.
            string createDDL = createSchemaCommand + " " + OBJECT_MARK_LEFT + "{0}" + OBJECT_MARK_RIGHT;
            createDDL = string.Format(createDDL, schemaName);
            return createDDL;
        }

        public string BuildCreateTableDDL(string table, string colsSql, string extraFieldsSQL, string createTableCommand = "CREATE TABLE" )
        {
            string[] tableParts = DBUtility.GetNormalizedTableParts(table, OBJECT_MARK_LEFT != "", "", "", ((OBJECT_MARK_LEFT ?? "[") + "\"")[0], ((OBJECT_MARK_RIGHT ?? "]") + "\"")[0]);
            string fullName = BuildFullObjectName(tableParts);

            extraFieldsSQL = extraFieldsSQL ?? "";
            // Example: "Created DATETIME" becomes ", Created DATETIME", giving CREATE TABLE t
            // (cols, Created DATETIME); text already starting with a comma is used as given.
            if (extraFieldsSQL.Trim().Length > 0 && !extraFieldsSQL.Trim().StartsWith(","))
                extraFieldsSQL = ", "+ extraFieldsSQL;

            string createDDL = createTableCommand + " " + fullName + " ({0}" + extraFieldsSQL + ");";
            createDDL = string.Format(createDDL, colsSql);
            return createDDL;
        }

        public string BuildCreateIndexDDL(string table, string indexedColumns)
        {
            string[] tableParts = DBUtility.GetNormalizedTableParts(table, OBJECT_MARK_LEFT != "", "", "", ((OBJECT_MARK_LEFT ?? "[") + "\"")[0], ((OBJECT_MARK_RIGHT ?? "]") + "\"")[0]);
            string fullName = BuildFullObjectName(tableParts);

            string indexName = "ENZO_IDX_";
            // A new GUID without dashes (32 hex digits) gives each call a different index name, so
            // repeated runs don't collide on it.
            indexName += Guid.NewGuid().ToString().Replace("-", "");

            string indexSql = "CREATE UNIQUE INDEX {0} ON " + fullName + " ({1})";

            string idxCols = "";
            string[] cols = indexedColumns.Split(',');
            foreach (string c in cols)
            {
                // Blank entries, such as from a trailing comma, are skipped.
                if (c.Trim().Length == 0) continue;
                // Each entry is unmarked and then marked again, so with marks [ and ] both "[a],b"
                // and "a,b" give [a],[b].
                idxCols += (idxCols.Length == 0 ? "" : ",") + OBJECT_MARK_LEFT + Unmark(c) + OBJECT_MARK_RIGHT;
            }
            indexSql = string.Format(indexSql, indexName, idxCols);
            return indexSql;
        }

        /// <summary>
        /// Example with marks [ and ], alias "t" and keys Id (Int32) and Name (String): t.[Id] =
        /// {{Id}} AND t.[Name] = '{{Name}}'. forceUpperCase changes only the left-hand name, not
        /// the placeholder; no keys give an empty string.
        /// </summary>
        public string GetUpsertKeyCheck(bool forceUpperCase = false, string alias = null)
        {
            string joinCond = "";
            if (HasUpsertColumns)
            {
                foreach (string key in _upsertColumns)
                {
                    if (!string.IsNullOrEmpty(key))
                    {
                        string fieldClean = Unmark(key);
                        
                        string field = OBJECT_MARK_LEFT + fieldClean + OBJECT_MARK_RIGHT;
                        if (forceUpperCase) field = field.ToUpper();
                        bool hasFieldQuotes = false;
                        // Each key, once its marks are removed, must match a column name, ignoring
                        // case as IsUpsertColumn does; the placeholder takes the column's own name.
                        SourceColumn c = _columns.FirstOrDefault(q => string.Equals(q.ColumnName, fieldClean, StringComparison.CurrentCultureIgnoreCase));
                        // Uses the Generic quoting rules unless the column was already cached
                        // under another system type.
                        hasFieldQuotes = ColumnRequiresQuotes(c);

                        joinCond += (joinCond.Length == 0 ? "" : " AND ") + (string.IsNullOrEmpty(alias) ? "" : alias + ".") + field + " = " + (hasFieldQuotes ? FIELD_QUOTE : "") + "{{" + c.ColumnName + "}}" + (hasFieldQuotes ? FIELD_QUOTE : "");
                    }
                }
            }
            return joinCond;
        }

        /// <summary>
        /// systemType chooses the list, with anything other than Oracle, Teradata or MySQL using
        /// the generic one; the result is stored on first use.
        /// </summary>
        public bool ColumnRequiresQuotes(SourceColumn c, SourceSystemType systemType = SourceSystemType.Generic)
        {
            bool hasFieldQuotes = false;
            // This lookup is case-sensitive, unlike the upsert-key matching.
            if (_columnQuotes.Keys.Contains(c.ColumnName)) {
                hasFieldQuotes = _columnQuotes[c.ColumnName];
            } else
            {
                string type = c.DataType.ToLower().Replace("system.", "");
                if (systemType == SourceSystemType.Oracle)
                    hasFieldQuotes = _oracleQuotedDataTypes.Contains(type);
                else if (systemType == SourceSystemType.Teradata)
                    hasFieldQuotes = _teradataQuotedDataTypes.Contains(type);
                else if (systemType == SourceSystemType.MySQL)
                    hasFieldQuotes = _mysqlQuotedDataTypes.Contains(type);
                else
                    hasFieldQuotes = _genericQuotedDataTypes.Contains(type);

                _columnQuotes.Add(c.ColumnName, hasFieldQuotes);
            }
            return hasFieldQuotes;
        }

        /// <summary>
        /// Paired with GetTypeMappingForEngineRight around a value: for Oracle a datetime becomes
        /// TO_TIMESTAMP(value, 'YYYY-MM-DD HH24:MI:SS.FF7') and a byte[] becomes
        /// TO_BLOB(utl_raw.cast_to_raw(value)). Every other case returns empty strings from both,
        /// so both calls need the same column and system type for the parentheses to balance.
        /// </summary>
        public string GetTypeMappingForEngineLeft(SourceColumn col, SourceSystemType systemType)
        {
            if (systemType == SourceSystemType.Oracle)
            {
                if (col.DataType.ToLower().Replace("system.", "") == "datetime")
                    return "TO_TIMESTAMP(";
                else if (col.DataType.ToLower().Replace("system.", "") == "byte[]")
                    return "TO_BLOB(utl_raw.cast_to_raw(";
            }
            return "";
        }

        public string GetTypeMappingForEngineRight(SourceColumn col, SourceSystemType systemType)
        {
            if (systemType == SourceSystemType.Oracle)
            {
                if (col.DataType.ToLower().Replace("system.", "") == "datetime")
                    return ", 'YYYY-MM-DD HH24:MI:SS.FF7')";
                else if (col.DataType.ToLower().Replace("system.", "") == "byte[]")
                    return "))";
            }
            return "";
        }

    }
}
