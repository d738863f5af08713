/*
 * Generates Teradata SQL text for the sync engine: CREATE TABLE column definitions, index and drop
 * DDL, a MERGE-based upsert or plain INSERT, a key-based DELETE, and catalog queries over
 * DBC.TablesV. The constructor passes the column list and upsert key names to the base class and
 * sets double quotes as identifier marks, which the upsert, delete and DDL code use to wrap
 * upper-cased names. The upsert and delete builders fill $token$ placeholders in fixed templates,
 * and value positions are emitted as {{ColumnName}} tokens rather than literal data. Whether
 * upsert columns exist decides between MERGE and INSERT, whether any DELETE is produced, and which
 * DDL columns become primary keys.
 */
using ZALBEFEN.Utilities.Data;
using System.Collections.Generic;
using System;

namespace ZALBEFEN.DataSync.ScriptBuilder
{

    /// <summary>
    /// AlravioUnified version of the DBSync script builder for Teradata source system
    /// </summary>
    public class TeradataScriptBuilder : BaseScriptBuilder, IScriptBuilder
    {
        /// <summary>
        /// Used when upsert columns exist: S is a one-row derived table of the incoming values, T
        /// is the target, and placeholders marked &lt;T&gt; or &lt;S&gt; take alias-qualified
        /// variants of the field lists.
        /// </summary>
        private string SQL_UPSERT_TEMPLATE = @"
MERGE INTO $object_name$ T
USING (SELECT $fields_select$) S
ON $key_clause<T>$
WHEN MATCHED THEN
 UPDATE SET 
 $fields_update<S>$
WHEN NOT MATCHED THEN
 INSERT ($fields_insert$) 
    VALUES ($fields_insert<S>$);
";
        private string SQL_UPSERT_TEMPLATE_OLD = @"

UPDATE $object_name$ 
SET 
    $fields_update$
WHERE 
    $key_clause$
ELSE
INSERT INTO $object_name$ ($fields_insert$) 
    VALUES ($fields_insertval$);
";
        /// <summary>
        /// Used instead of MERGE when no upsert columns are set; each value position is a
        /// {{ColumnName}} token.
        /// </summary>
        private string SQL_INSERT_TEMPLATE = @"
INSERT INTO $object_name$ 
   ($fields_insert$)
   VALUES 
   ($fields_insertval$);
";
        /// <summary>
        /// Only produced when upsert columns exist, because the WHERE clause is the key match.
        /// </summary>
        private string SQL_DELETE_TEMPLATE = "DELETE FROM $object_name$ WHERE $key_clause$;";

        public TeradataScriptBuilder(List<SourceColumn> columns, string[] upsertColumns) : 
            base(columns, upsertColumns) {

            // Double quotes delimit Teradata identifiers; the same marks are stripped from
            // incoming names before they are wrapped again.
            OBJECT_MARK_LEFT = "\"";
            OBJECT_MARK_RIGHT = "\"";

            // Lists tables and views (TableKind 'T' and 'V') from the Teradata dictionary view,
            // ordered by name.
            SQL_GET_TABLE_LIST = @"

SELECT  DatabaseName,
        TableName
FROM    DBC.TablesV
WHERE   TableKind IN ('T', 'V') AND DatabaseName = database 
ORDER BY    TableName;";
            SQL_GET_DATABASE_LIST = "select distinct DatabaseName FROM DBC.TablesV ORDER BY DatabaseName;";
        }

        /// <summary>
        /// Specific to Teradata that indexes can be case sensitive, treat as all caps to stay consistent
        /// </summary>
        public string BuildCreateIndexDDL(string table, string indexedColumns)
        {
            // Only the column list is upper-cased; the table name is passed through as given.
            return base.BuildCreateIndexDDL(table, indexedColumns.ToUpper());
        }

        public string BuildDropTableDDL(string table)
        {
            // Delegates to the base overload, supplying the DROP TABLE keyword.
            return BuildDropTableDDL(table, "DROP TABLE");
        }

        public string BuildCreateTableDDL(string table, List<string> colsToExclude = null, string extraFieldsSQL = "", TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            // A null exclusion list is treated as empty, so no column is skipped.
            colsToExclude = colsToExclude ?? new List<string>();
            string colDesc = BuildDDLSQLPartFromColumns(_columns, colsToExclude, treatStringAs);

            // MULTISET lets the created table hold duplicate rows.
            return BuildCreateTableDDL(table, colDesc, extraFieldsSQL, "CREATE MULTISET TABLE");
        }

        /// <summary>
        /// Builds a merge command based on upsert columns from one table to the other
        /// </summary>
        public string BuildUpsertCommand(string schemaName, string tableName)
        {
            // No database name is passed, so the object name is built from schema and table only.
            return BuildUpsertCommand(null, schemaName, tableName);
        }

        public string BuildUpsertCommand(string dbName, string schemaName, string tableName)
        {
            // Teradata dbName doesn't support encaps, take em off
            if (!string.IsNullOrEmpty(dbName)) dbName = dbName.Replace("[", "").Replace("]", "");

            // Existing quote marks are removed and the name upper-cased before quoting again, so
            // schema sales and table "Orders" give "SALES"."ORDERS", and an empty schema gives
            // just "ORDERS"; null names fail at Replace, so pass "" for no schema.
            schemaName = schemaName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "").ToUpper();
            tableName = tableName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "").ToUpper();

            // Start with FQN
            var objectName = (schemaName.Length > 0 ? OBJECT_MARK_LEFT + schemaName + OBJECT_MARK_RIGHT + "." : "") + OBJECT_MARK_LEFT + tableName + OBJECT_MARK_RIGHT;

            var sql = HasUpsertColumns ?                             
                    SQL_UPSERT_TEMPLATE:
                    SQL_INSERT_TEMPLATE;

            string fieldsSelect = "";
            string fieldsUpdate = "";
            string fieldsUpdate2 = "";
            string fieldsInsert = "";
            string fieldsInsert2 = "";
            string fieldsInsertVal = "";

            // Two key clauses are built: an unqualified one for the plain templates and one built
            // with alias "T" for the MERGE ON clause.
            var keyClause = GetUpsertKeyCheck(true, null);
            var keyClauseST = GetUpsertKeyCheck(true, "T");            
            
            // Update and insert use different rules
            if (HasUpsertColumns)
            {
                // Runs only when keys exist: the SELECT list takes every column, while the SET
                // lists skip key columns because those form the match condition.
                foreach (SourceColumn col in _columns)
                {
                    // The quote flag is computed once per column and reused for both the select
                    // and update parts.
                    bool reqs_quotes = ColumnRequiresQuotes(col, SourceSystemType.Teradata);

                    fieldsSelect += (fieldsSelect.Length == 0 ? "" : "," + Environment.NewLine);
                    // The token keeps the column's original casing while the alias is upper-cased,
                    // so each S column matches the upper-cased target column names.
                    fieldsSelect += "  " + GetTypeMappingForEngineLeft(col, SourceSystemType.Teradata) + (reqs_quotes ? FIELD_QUOTE : "") + "{{" + col.ColumnName + "}}" + (reqs_quotes ? FIELD_QUOTE : "") + GetTypeMappingForEngineRight(col, SourceSystemType.Teradata) + " AS " +
                        OBJECT_MARK_LEFT + col.ColumnName.ToUpper() + OBJECT_MARK_RIGHT;                    

                    if (!IsUpsertColumn(col))
                    {
                        // The first entry gets no separator and later ones are prefixed with a
                        // comma and newline; every list here follows this pattern.
                        fieldsUpdate += (fieldsUpdate .Length == 0 ? "" : "," + Environment.NewLine);
                        fieldsUpdate += "  " + OBJECT_MARK_LEFT + col.ColumnName.ToUpper() + OBJECT_MARK_RIGHT + " = " + 
                            GetTypeMappingForEngineLeft(col, SourceSystemType.Teradata) + (reqs_quotes ? FIELD_QUOTE : "") + "{{" + col.ColumnName + "}}" + (reqs_quotes ? FIELD_QUOTE : "") + GetTypeMappingForEngineRight(col, SourceSystemType.Teradata);

                        // This list assigns from the S alias for the MERGE SET clause, whereas the
                        // list above places the value token directly.
                        fieldsUpdate2 += (fieldsUpdate2.Length == 0 ? "" : "," + Environment.NewLine);
                        fieldsUpdate2 += "  " + OBJECT_MARK_LEFT + col.ColumnName.ToUpper() + OBJECT_MARK_RIGHT + " = S." +
                            OBJECT_MARK_LEFT + col.ColumnName.ToUpper() + OBJECT_MARK_RIGHT;                        
                    }
                }
            }

            // The insert column list and the S-qualified value list include every column, keys
            // included, in _columns order so they pair up position by position.
            foreach (SourceColumn col in _columns)
            {                
                fieldsInsert += (fieldsInsert.Length == 0 ? "" : "," + Environment.NewLine);
                fieldsInsert += "  " + OBJECT_MARK_LEFT + col.ColumnName.ToUpper() + OBJECT_MARK_RIGHT;

                fieldsInsert2 += (fieldsInsert2.Length == 0 ? "" : "," + Environment.NewLine);
                fieldsInsert2 += "  S." + OBJECT_MARK_LEFT + col.ColumnName.ToUpper() + OBJECT_MARK_RIGHT;                
            }

            foreach (SourceColumn col in _columns)
            {
                fieldsInsertVal += (fieldsInsertVal.Length == 0 ? "" : "," + Environment.NewLine);
                // Here the quote decision uses the Generic source type, while the type mapping
                // wrappers around the token still use Teradata.
                bool reqs_quotes = ColumnRequiresQuotes(col, SourceSystemType.Generic);

                fieldsInsertVal += GetTypeMappingForEngineLeft(col, SourceSystemType.Teradata) + (reqs_quotes ? FIELD_QUOTE : "") + "{{" + col.ColumnName + "}}" + (reqs_quotes ? FIELD_QUOTE : "") + GetTypeMappingForEngineRight(col, SourceSystemType.Teradata);
            }

            // No token is a substring of another (for example $key_clause$ and $key_clause<T>$),
            // so the replacement order does not matter; tokens absent from the chosen template are
            // simply not found.
            sql = sql.Replace("$object_name$", objectName);
            sql = sql.Replace("$key_clause$", keyClause);
            sql = sql.Replace("$key_clause<T>$", keyClauseST);

            sql = sql.Replace("$fields_select$", fieldsSelect);
            sql = sql.Replace("$fields_update$", fieldsUpdate);            
            sql = sql.Replace("$fields_update<S>$", fieldsUpdate2);            
            sql = sql.Replace("$fields_insert$", fieldsInsert);
            sql = sql.Replace("$fields_insert<S>$", fieldsInsert2);
            sql = sql.Replace("$fields_insertval$", fieldsInsertVal);

            return sql;
        }

        public string BuildDeleteCommand(string schemaName, string tableName)
        {
            return BuildDeleteCommand(null, schemaName, tableName);
        }

        public string BuildDeleteCommand(string dbName, string schemaName, string tableName)
        {
            // Teradata dbName doesn't support encaps, take em off
            if (!string.IsNullOrEmpty(dbName)) dbName = dbName.Replace("[", "").Replace("]", "");

            // Without upsert columns there is no key to match on, so an empty string is returned.
            string sql = "";

            if (HasUpsertColumns)
            {
                sql = SQL_DELETE_TEMPLATE;

                schemaName = schemaName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "").ToUpper();
                tableName = tableName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "").ToUpper();

                // Start with FQN
                var objectName = (schemaName.Length > 0 ? OBJECT_MARK_LEFT + schemaName + OBJECT_MARK_RIGHT + "." : "") + OBJECT_MARK_LEFT + tableName + OBJECT_MARK_RIGHT;
                // The unqualified key clause is used because the DELETE statement has no alias.
                var keyClause = GetUpsertKeyCheck(true, null);

                sql = sql.Replace("$object_name$", objectName);
                sql = sql.Replace("$key_clause$", keyClause);
            }            

            return sql;
        }

        /// <summary>
        /// Produces the comma-separated column definitions for CREATE TABLE, mapping each .NET type
        /// name to a Teradata type and marking key columns.
        /// </summary>
        internal string BuildDDLSQLPartFromColumns(List<SourceColumn> cols, List<string> colsToExclude = null, TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            string sql = "";
            colsToExclude = colsToExclude ?? new List<string>();
            int i = 0;
            foreach (SourceColumn col in cols)
            {
                // The lower-cased column name is compared, so exclusion entries must be lowercase
                // to match.
                if (colsToExclude.Contains(col.ColumnName.ToLower()))
                    continue;

                // Format string where {0} is the quoted upper-cased name and {1} the Teradata
                // type.
                string sqlpart = "  " + OBJECT_MARK_LEFT + "{0}" + OBJECT_MARK_RIGHT + " {1} ";

                string dataType = "";
                string colName = col.ColumnName.ToUpper();
                // Type names are lower-cased with "system." removed, so "System.Int32" becomes
                // "int32" and maps to INTEGER.
                string theValue = col.DataType.ToLower().Replace("system.", "");

                switch (theValue)
                {
                    case "string":
                        // The treatment flags override the source size; otherwise sizes from 1 to
                        // 4000 are kept, so ColumnSize 50 gives VARCHAR(50), while 0, a negative
                        // size or 5000 fall back to VARCHAR(32000).
                        if (treatStringAs == TreatStringAs.TreatAsNvarchar4000)
                            dataType = "VARCHAR(32000)";
                        else if (treatStringAs == TreatStringAs.TreatAsNvarcharMax)
                            dataType = "CLOB";                        
                        else
                        {
                            if (col.ColumnSize > 0 && col.ColumnSize <= 4000)
                                dataType = "VARCHAR(" + col.ColumnSize + ")";
                            else
                                dataType = "VARCHAR(32000)";
                        }
                        break;
                    case "byte":
                        dataType = "BYTEINT";
                        break;
                    case "short":
                    case "int16":
                        dataType = "SMALLINT";
                        break;
                    case "int":
                    case "int32":
                        dataType = "INTEGER";
                        break;
                    case "long":
                    case "int64":
                        dataType = "BIGINT";
                        break;
                    case "uniqueidentifier":
                    case "guid":
                        dataType = "VARCHAR(36)";
                        break;
                    case "datetime":
                        dataType = "TIMESTAMP";
                        break;
                    case "bool":
                    case "boolean":
                        // Booleans are stored as a one-digit number.
                        dataType = "NUMBER(1,0)";
                        break;
                    case "byte[]":
                        dataType = "BLOB";
                        break;
                    case "decimal":
                        dataType = "NUMBER";
                        // Precision and scale are appended only when positive: precision 10 with
                        // scale 2 gives "NUMBER (10,2)", scale 0 gives "NUMBER (10)", and no
                        // precision gives plain NUMBER.
                        if (col.NumericPrecision.HasValue && col.NumericPrecision.Value > 0)
                        {
                            dataType += " (" + col.NumericPrecision;
                            if (col.NumericScale.HasValue && col.NumericScale.Value > 0)
                            {
                                // Jira: DSYNC-267 bad case using MS 255 scale .. bump down or just treat as float at that point really
                                // Det precision for some bad case that sometimes leaks in from some places
                                if (col.NumericPrecision == 19 && col.NumericScale == 255)
                                {
                                    // The 19/255 pair and any scale larger than the precision are
                                    // both capped to scale 4, so precision 5 with scale 8 gives
                                    // "NUMBER (5,4)".
                                    dataType += ",4";
                                }
                                else if (col.NumericScale.Value > col.NumericPrecision)
                                {
                                    dataType += ",4";                                    
                                }
                                else
                                {
                                    dataType += "," + col.NumericScale;
                                }
                            }
                            dataType += ")";
                        }
                        break;
                    case "double":
                        dataType = "FLOAT";
                        break;
                    case "single":
                        dataType = "FLOAT";
                        break;
                    case "float":
                        dataType = "FLOAT";
                        break;
                    default:
                        // Any other type name stops the whole DDL build, and the message shows the
                        // unmodified DataType.
                        throw new Exception("Unsupported data type: " + col.DataType);
                }

                sqlpart = string.Format(sqlpart, colName, dataType);
                
                if (IsUpsertColumn(col))
                {
                    // Each upsert column gets its own inline NOT NULL PRIMARY KEY clause.
                    sqlpart += " NOT NULL PRIMARY KEY";
                }
                // i counts only emitted columns, so excluded leading columns leave no stray comma
                // before the first definition.
                sqlpart = (i++ == 0 ? "" : ", " + Environment.NewLine) + sqlpart;
                sql += sqlpart;                
            }
            return sql;
        }
    }

}
