/*
 * Turns the base class's column list and upsert key columns into MySQL SQL text: drop and create
 * table DDL, an insert or insert-with-ON DUPLICATE KEY UPDATE statement, and a keyed delete. The
 * constructor sets backtick identifier marks and the catalogue queries, and every builder method
 * uses those marks when wrapping names. Create-table DDL comes from BuildDDLSQLPartFromColumns,
 * which maps each column's .NET type name to a MySQL type before the base overload wraps the list.
 * Upsert and delete text is made by replacing $...$ placeholders in fixed templates, and values
 * are written as {{ColumnName}} markers rather than literals.
 */
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALBEFEN.DataSync.ScriptBuilder
{
    public class MySQLScriptBuilder: BaseScriptBuilder, IScriptBuilder
    {
        #region SQL Templates
        /// <summary>
        /// Template for upsert to MySQLServer
        /// </summary>
        private string SQL_UPSERT_TEMPLATE = @"

INSERT INTO $object_name$ 
   ($fields_insert$)
   VALUES 
   ($fields_insertval$)
  ON DUPLICATE KEY UPDATE 
     $fields_update$
 ;
";
        /// <summary>
        /// Template for insert to MySQLServer
        /// </summary>
        private string SQL_INSERT_TEMPLATE = @"
INSERT INTO $object_name$ 
   ($fields_insert$)
   VALUES 
   ($fields_insertval$);
";

        /// <summary>
        /// Template for delete action
        /// </summary>
      
        private string SQL_DELETE_TEMPLATE = "DELETE FROM $object_name$ WHERE $key_clause$;";
        #endregion

        //Note the ctor here is not IOC friendly. Consider it as deprecated and dont use.
        public MySQLScriptBuilder(List<SourceColumn> columns, string[] upsertColumns)
            : base(columns, upsertColumns)
        {
            // Backticks are MySQL's identifier quote. Both marks are the same character, so
            // stripping them from a name removes every backtick in it.
            OBJECT_MARK_RIGHT = "`";
            OBJECT_MARK_LEFT = "`";
            // database() is the schema selected on the connection, so only that database's tables
            // and views are listed, ordered by schema and then name.
            SQL_GET_TABLE_LIST = "select TABLE_SCHEMA, TABLE_NAME from information_schema.tables WHERE table_schema = database() AND TABLE_TYPE IN ('BASE TABLE', 'VIEW') ORDER BY 1,2";
            // In MySQL SHOW SCHEMAS is a synonym for SHOW DATABASES.
            SQL_GET_DATABASE_LIST = "show schemas;";
        }

        #region Public Methods

        /// <summary>
        /// Returns a drop table DDL statement (specific to DB dialect)
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public string BuildDropTableDDL(string table)
        {
            // IF EXISTS makes dropping a table that is not there a no-op instead of an error.
            return BuildDropTableDDL(table, "DROP TABLE IF EXISTS");
        }

        /// <summary>
        /// Builds DDL for create table
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="colsToExclude"></param>
        /// <param name="extraFieldsSQL"></param>
        /// <returns></returns>
        public string BuildCreateTableDDL(string table, List<string> colsToExclude=null, string extraFieldsSQL = "", TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            // A null exclusion list becomes an empty one, so the Contains check in the column loop
            // never runs on null.
            colsToExclude= colsToExclude ?? new List<string>();
            string ddlSqlPart = BuildDDLSQLPartFromColumns(_columns, colsToExclude, treatStringAs);
            // IF NOT EXISTS leaves an existing table as it is; its columns are not compared with
            // this DDL.
            return BuildCreateTableDDL(table, ddlSqlPart, extraFieldsSQL, "CREATE TABLE IF NOT EXISTS");
        }

        /// <summary>
        /// Builds the upsert command using generic style with PSQL-DBDataAdmin parameters
        /// Example: {{COLUMNNAME}} will make a paramater called "COLUMNNAME" which will be filled by the driver
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string BuildUpsertCommand(string schemaName, string tableName)
        {
            // Delegates with no database name.
            return BuildUpsertCommand(null, schemaName, tableName);
        }

        /// <summary>
        /// Builds the upsert command using generic style with DBDataAdmin parameters
        /// Example: {{COLUMNNAME}} will make a paramater called "COLUMNNAME" which will be filled by the driver
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string BuildUpsertCommand(string dbName, string schemaName, string tableName)
        {

            //Quotes not supported in some systems. AWS Athena, databricks
            if (!string.IsNullOrEmpty(dbName))
                dbName = dbName.Replace("[", "").Replace("]", "");

            // Strips any backticks the caller already added so they are not doubled when the name
            // is wrapped below. For example "`sales`" becomes "sales" and then "`sales`".
            // schemaName must not be null; an empty schema gives the table name alone.
            schemaName = schemaName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "");
            tableName = tableName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "");
            // Schema "app" and table "orders" give `app`.`orders`; an empty schema gives `orders`.
            string object_name = (schemaName.Length > 0 ? OBJECT_MARK_LEFT + schemaName + OBJECT_MARK_RIGHT + "." : "") + OBJECT_MARK_LEFT + tableName + OBJECT_MARK_RIGHT;


            // With no upsert keys a plain insert is built. Its template has no $fields_update$, so
            // the later Replace for that placeholder changes nothing.
            string template = HasUpsertColumns ? SQL_UPSERT_TEMPLATE : SQL_INSERT_TEMPLATE;
            
            string fields_update = "";
            string fields_insert = "";
            string fields_insertval = "";
            string key_clause = GetUpsertKeyCheck(false, null);

            //Build the 3 clauses we need

            if (HasUpsertColumns)
            {
                // Only non-key columns are assigned in the update list, because the key columns
                // identify the row that already exists.
                foreach (var col in _columns)
                {
                    if (!IsUpsertColumn(col))
                    {
                        // A comma and a newline go before every entry except the first, so the
                        // list has no trailing comma.
                        fields_update += fields_update.Length == 0 ? "" : $",{Environment.NewLine}";
                        // When the base says the column's values need quoting, FIELD_QUOTE is
                        // placed on both sides of the value marker.
                        bool needs_name_quotes = ColumnRequiresQuotes(col, SourceSystemType.Generic);
                        // In the interpolated string "{{{{" outputs "{{" and "}}}}" outputs "}}",
                        // so column Price yields `Price` = {{Price}} inside the MySQL type-mapping
                        // text from the base.
                        fields_update += $"  {OBJECT_MARK_LEFT}{col.ColumnName}{OBJECT_MARK_RIGHT} = {GetTypeMappingForEngineLeft(col, SourceSystemType.MySQL)}{(needs_name_quotes ? FIELD_QUOTE : "")}{{{{{col.ColumnName}}}}}{(needs_name_quotes ? FIELD_QUOTE : "")}{GetTypeMappingForEngineRight(col, SourceSystemType.MySQL)}";
                    }
                }
                // If every column is a key, the update list would be empty and the statement
                // invalid. Assigning the first column to itself keeps the syntax valid and makes a
                // duplicate a no-op. This needs _columns to have at least one entry.
                if (fields_update.Length == 0)
                {
                    string keyCol = $"{OBJECT_MARK_LEFT}{_columns[0].ColumnName}{OBJECT_MARK_RIGHT}";
                    fields_update = $"  {keyCol} = {keyCol}";
                }
            }

            // The insert list covers all columns, keys included, in _columns order.
            foreach (var col in _columns)
            {
                fields_insert += fields_insert.Length == 0 ? "" : $",{Environment.NewLine}";
                fields_insert += $"  {OBJECT_MARK_LEFT}{col.ColumnName}{OBJECT_MARK_RIGHT}";
            }

            // Walks the columns in the same order as the insert list, so each value marker lines
            // up by position with its column.
            foreach (var col in _columns)
            {
                fields_insertval += fields_insertval.Length == 0 ? "" : $",{Environment.NewLine}";
                bool needs_name_quotes = ColumnRequiresQuotes(col, SourceSystemType.Generic);
                fields_insertval += $"{GetTypeMappingForEngineLeft(col, SourceSystemType.MySQL)}{(needs_name_quotes ? FIELD_QUOTE : "")}{{{{{col.ColumnName}}}}}{(needs_name_quotes ? FIELD_QUOTE : "")}{GetTypeMappingForEngineRight(col, SourceSystemType.MySQL)}";
            }

            template= template.Replace("$object_name$", object_name);
            template = template.Replace("$key_clause$", key_clause);
            template = template.Replace("$fields_update$", fields_update);
            template = template.Replace("$fields_insert$", fields_insert);
            template = template.Replace("$fields_insertval$", fields_insertval);

            return template;
        }

        /// <summary>
        /// Returns a delete command which only works if we are supporting upsert/deletes. Requires upsert columns to be set.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="tableName"></param>
        /// <returns>A valid deletion statement</returns>
        public string BuildDeleteCommand(string schemaName, string tableName)
        {
            return BuildDeleteCommand(null, schemaName, tableName);
        }

        /// <summary>
        /// Returns a delete command which only works if we are supporting upsert/deletes. Requires upsert columns to be set.
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="schemaName"></param>
        /// <param name="tableName"></param>
        /// <returns>A valid deletion statement</returns>
        public string BuildDeleteCommand(string dbName, string schemaName, string tableName)
        {
            //Quotes not supported in some systems. AWS Athena, databricks
            if (!string.IsNullOrEmpty(dbName))
                dbName = dbName.Replace("[", "").Replace("]", "");

            // Without upsert keys no WHERE clause can identify the rows, so an empty string is
            // returned instead of a statement; callers must check for it.
            string template = "";
            if (HasUpsertColumns) 
            {
                template = SQL_DELETE_TEMPLATE;
                schemaName = schemaName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "");
                tableName = tableName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "");
                string object_name = (schemaName.Length > 0 ? OBJECT_MARK_LEFT + schemaName + OBJECT_MARK_RIGHT + "." : "") + OBJECT_MARK_LEFT + tableName + OBJECT_MARK_RIGHT;
                string key_clause = GetUpsertKeyCheck(false, null);

                template = template.Replace("$object_name$", object_name);
                template = template.Replace("$key_clause$", key_clause);
            }

            return template;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns only the comma-separated column definitions, without CREATE TABLE or the
        /// surrounding parentheses.
        /// </summary>
        internal string BuildDDLSQLPartFromColumns(List<SourceColumn> cols, List<string> colsToExclude=null, TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            string ddlSqlpart = "";
            colsToExclude= colsToExclude ?? new List<string>();

            int ctr = 0;
            foreach (var col in cols)
            {
                // The match uses the lower-cased column name, so an exclusion entry containing
                // capitals never matches anything.
                if (colsToExclude.Contains(col.ColumnName.ToLower())) continue;

                // {0} takes the column name and {1} the MySQL type when string.Format is applied
                // after the switch.
                string template = "  " + OBJECT_MARK_LEFT + "{0}" + OBJECT_MARK_RIGHT + " {1} ";
                string ddltype = "";
                string colName = col.ColumnName;
                // "System.Int32" becomes "int32", so both C# aliases such as "int" and framework
                // names reach the same case.
                string dataType = col.DataType.ToLower().Replace("system.", "");

                switch (dataType)
                {
                    case "string":

                        // These two options ignore the source length: the first maps strings to
                        // TEXT, the second to LONGTEXT.
                        if (treatStringAs == TreatStringAs.TreatAsNvarchar4000)
                            ddltype = "TEXT";
                        else if (treatStringAs == TreatStringAs.TreatAsNvarcharMax)
                            ddltype = "LONGTEXT";
                        else 
                        {
                          // From the source size: 50 gives VARCHAR(50); 2000 gives TEXT because
                          // the check is strictly below 2000; 70000 gives LONGTEXT; a size of zero
                          // or less gives TEXT.
                          if(col.ColumnSize > 0)
                            {
                                if (col.ColumnSize > 65535)
                                    ddltype = "LONGTEXT"; //max
                                else
                                {
                                    if (col.ColumnSize < 2000)
                                        ddltype = "VARCHAR(" + col.ColumnSize + ")";
                                    else
                                        ddltype = "TEXT";
                                }
                            }
                          else
                                ddltype= "TEXT"; //MAX if we dont have a col size
                        }


                            break;
                    case "byte":
                        // A byte holds 0 to 255, which is exactly the unsigned tinyint range.
                        ddltype = "tinyint unsigned";
                        break;
                    case "short":
                    case "int16":
                        ddltype = "smallint";
                        break;
                    case "int":
                    case "int32":
                        ddltype = "int";
                        break;
                    case "long":
                    case "int64":
                        ddltype = "bigint";
                        break;
                    case "uniqueidentifier":
                    case "guid":
                        // 36 characters hold a GUID in its hyphenated text form: 32 hex digits
                        // plus 4 hyphens.
                        ddltype = "char(36)";
                        break;
                    case "datetime":
                        ddltype = "datetime";
                        break;
                    case "bool":
                    case "boolean":
                        // Booleans are stored as tinyint values 0 and 1.
                        ddltype = "tinyint";
                        break;
                    case "byte[]":
                        ddltype = "blob";
                        // Sizes from 1 to 2000 bytes get a sized varbinary; larger or unknown
                        // sizes stay blob.
                        if (col.ColumnSize > 0 && col.ColumnSize <= 2000)
                        {
                            ddltype = "varbinary(" + col.ColumnSize + ")";
                        }
                        break;
                    case "decimal":
                        ddltype = "decimal";
                        // Traces: precision 19 with scale 255 gives decimal (19,4); precision 10
                        // with scale 12 gives (10,4); 18 with 2 gives (18,2); 18 with scale 0 or
                        // none gives (18); no precision gives plain decimal.
                        if (col.NumericPrecision.HasValue && col.NumericPrecision.Value > 0)
                        {
                            ddltype = ddltype + " (" + col.NumericPrecision;
                            if (col.NumericScale.HasValue && col.NumericScale.Value > 0)
                            {
                                if (col.NumericPrecision == 19 && col.NumericScale.Value == 255) //odd case for netezza
                                {
                                    ddltype += ",4";
                                }else if (col.NumericScale.Value > col.NumericPrecision)
                                {
                                    ddltype += ",4";
                                }
                                else
                                {
                                    ddltype += "," + col.NumericScale;
                                }
                            }
                            ddltype += ")";
                        }
                        break;
                    case "double":
                        ddltype = "double";
                        break;
                    case "float":
                        ddltype = "float";
                        break;
                    case "single":
                        ddltype = "float(4)";
                        break;
                    case "datetimeoffset":
                        ddltype = "timestamp";
                        break;
                    case "timespan":
                        // MySQL time spans roughly plus or minus 839 hours, so longer timespans do
                        // not fit.
                        ddltype = "time";
                        break;
                    case "char":
                        // A sized char becomes varchar of that size, or longtext above 65535; an
                        // unknown size becomes varchar(1), room for one character.
                        if (col.ColumnSize > 0)                       
                        {
                            if (col.ColumnSize > 65535)
                                ddltype = "longtext"; //max
                            else
                                ddltype = "varchar(" + col.ColumnSize + ")";
                        }
                        else
                            ddltype= "varchar(1)";
                        break;
                    default:
                        // Any type not listed stops the whole DDL build with an exception, so no
                        // partial column list is returned.
                        throw new Exception("Unsupported data type: " + col.DataType);

                }
                template = string.Format(template, colName, ddltype);
                // ctr only counts columns that pass the exclusion check, so the first kept column
                // gets no leading separator even when earlier columns were skipped.
                template = ((ctr++ == 0) ? "" : ", " + Environment.NewLine) + template;
                ddlSqlpart += template;
            }

            return ddlSqlpart;

        }

        #endregion
    
    }
   
}
