using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALBEFEN.DataSync.ScriptBuilder
{
    /// <summary>
    /// Generic scriptbuilder for a multitude of databases.
    /// Generates standard ANSI SQL where possible for easy compatibility with traditional databses
    /// </summary>
    public class GenericScriptBuilder : BaseScriptBuilder, IScriptBuilder
    {
        #region SQL Templates
        /// <summary>
        /// Template for upsert to standard (typical ANSI standard supported by many)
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
        /// Template for insert to standard (typical ANSI standard supported by many)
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

        #region Types
        /// <summary>
        /// String data type handling. Can be legacy Access type etc.
        /// </summary>
        private string TYPE_STRING = "varchar";
        /// <summary>
        /// Date time data type handling. MS Access don't have native datetime types but use double.. SQLServer has datetime type.
        /// </summary>
        private string TYPE_DATETIME = "datetime";
        /// <summary>
        /// Integer data type handling. 
        /// </summary>
        private string TYPE_INTEGER = "integer";
        /// <summary>
        /// Long/Int64 data type handling. some databases MS Access/.....numeric.  some SQL Server....Int64
        /// </summary>
        private string TYPE_LONG = "bigint";
        /// <summary>
        /// GUID or unique identifier type
        /// </summary>
        private string TYPE_GUID = "guid";
        /// <summary>
        /// Boolean data type handling
        /// </summary>
        private string TYPE_BOOLEAN = "bit";
        /// <summary>
        /// Decimal data type handling - typical in SQL Server
        /// </summary>
        private string TYPE_DECIMAL = "decimal";
        /// <summary>
        /// Double data type for (numeric 11,4) in MS Access. 
        /// </summary>
        private string TYPE_DOUBLE = "double";
        /// <summary>
        /// Float data type handling..in Access , can be numeric (7,2)
        /// </summary>
        private string TYPE_FLOAT = "float";
        /// <summary>
        /// Single type.. in MS Access numeric(7,2) or similar. SQL Server..float(4)
        /// </summary>
        private string TYPE_SINGLE = "float(4)";
        /// <summary>
        /// Byte array data handling.. 
        /// </summary>
        private string TYPE_BYTEARR = "varbinary";
        #endregion

        //Note the ctor here is not IOC friendly. Consider it as deprecated and dont use.
        public GenericScriptBuilder(List<SourceColumn> columns, string[] upsertColumns)
            : base(columns, upsertColumns)
        {
            // Identifiers stay unquoted until SetMarkLeft and SetMarkRight are called. The table
            // and database list queries are empty for this dialect.
            OBJECT_MARK_RIGHT = "";
            OBJECT_MARK_LEFT = "";
            SQL_GET_TABLE_LIST = "";
            SQL_GET_DATABASE_LIST = "";
        }

        public void SetMarkLeft(string mark)
        {
            OBJECT_MARK_LEFT= mark;
        }

        public void SetMarkRight(string mark)
        {
            OBJECT_MARK_RIGHT= mark;
        }

        /// <summary>
        /// Overrides the SQL type name that later DDL builds emit for one category. A value with no
        /// matching case changes nothing, and DDL built earlier keeps the old name.
        /// </summary>
        public void SetType(DATA_TYPES type, string val)
        {
            switch (type)
            {
                case DATA_TYPES.TYPE_BOOLEAN:
                    TYPE_BOOLEAN= val;
                    break;
                case DATA_TYPES.TYPE_BYTEARR:
                    TYPE_BYTEARR= val;
                    break;
                case DATA_TYPES.TYPE_DATETIME:
                    TYPE_DATETIME= val;
                    break;
                case DATA_TYPES.TYPE_DECIMAL:
                    TYPE_DECIMAL= val;
                    break;
                case DATA_TYPES.TYPE_DOUBLE:
                    TYPE_DOUBLE= val;
                    break;
                case DATA_TYPES.TYPE_FLOAT:
                    TYPE_FLOAT= val;
                    break;
                case DATA_TYPES.TYPE_GUID:
                    TYPE_GUID= val;
                    break;
                case DATA_TYPES.TYPE_INTEGER:
                    TYPE_INTEGER= val;
                    break;
                case DATA_TYPES.TYPE_LONG:
                    TYPE_LONG= val;
                    break;
                case DATA_TYPES.TYPE_SINGLE:
                    TYPE_SINGLE= val;
                    break;
                case DATA_TYPES.TYPE_STRING:
                    TYPE_STRING= val;
                    break;

            }
        }

        #region Public Methods

        /// <summary>
        /// Returns a drop table DDL statement (specific to DB dialect)
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public string BuildDropTableDDL(string table)
        {
            // Plain DROP TABLE with no existence guard.
            return BuildDropTableDDL(table, "DROP TABLE");
        }

        /// <summary>
        /// Builds DDL for create table
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="colsToExclude"></param>
        /// <param name="extraFieldsSQL"></param>
        /// <returns></returns>
        public string BuildCreateTableDDL(string table, List<string> colsToExclude=null, string extraFieldsSQL = "", TreatStringAs treatStringAs=TreatStringAs.UseSourcePrecision)
        {
            // A null exclusion list means every column is emitted.
            colsToExclude= colsToExclude ?? new List<string>();
            string ddlSqlPart = BuildDDLSQLPartFromColumns(_columns, colsToExclude, treatStringAs);
            return BuildCreateTableDDL(table,ddlSqlPart, extraFieldsSQL, "CREATE TABLE");
        }

        /// <summary>
        /// Builds the upsert command using generic style with PSQL-DBDataAdmin parameters
        /// Example: {{COLUMNNAME}} will make a paramater called "COLUMNNAME" which will be filled by the driver
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string BuildUpsertCommand(string schemaName, string tableName)
        {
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

            // Existing quote marks are stripped before the name is wrapped again, so a name passed
            // already quoted is not quoted twice.
            schemaName = Unmark(schemaName);
            tableName = Unmark(tableName);
            // An empty schema gives only the table name. Otherwise schema and table are wrapped
            // separately, e.g. with marks [ and ] this gives [sales].[orders].
            string object_name = (schemaName.Length > 0 ? OBJECT_MARK_LEFT + schemaName + OBJECT_MARK_RIGHT + "." : "") + OBJECT_MARK_LEFT + tableName + OBJECT_MARK_RIGHT;

            // Without upsert columns a plain insert is produced and the update clause is not used.
            string template = HasUpsertColumns ? SQL_UPSERT_TEMPLATE : SQL_INSERT_TEMPLATE;
            
            string fields_update = "";

            string fields_insert = "";
            string fields_insertval = "";
            string key_clause = GetUpsertKeyCheck(false, null);

            //Build the 3 clauses we need

            if (HasUpsertColumns)
            {
                 foreach (var col in _columns)
                {
                    // Key columns are left out of the update list; they identify the duplicate row
                    // and keep their values.
                    if (!IsUpsertColumn(col))
                    {
                        fields_update += fields_update.Length == 0 ? "" : $",{Environment.NewLine}";
                        bool needs_name_quotes = ColumnRequiresQuotes(col, SourceSystemType.Generic);
                        // The doubled braces in the interpolated string emit literal double
                        // braces, so column Id yields the placeholder {{Id}}. It is wrapped in
                        // FIELD_QUOTE when the column needs quoted values.
                        fields_update += $"  {OBJECT_MARK_LEFT}{col.ColumnName}{OBJECT_MARK_RIGHT} = {GetTypeMappingForEngineLeft(col, SourceSystemType.MySQL)}{(needs_name_quotes ? FIELD_QUOTE : "")}{{{{{col.ColumnName}}}}}{(needs_name_quotes ? FIELD_QUOTE : "")}{GetTypeMappingForEngineRight(col, SourceSystemType.MySQL)}";
                    }
                }
                if (fields_update.Length == 0)
                {
                    string keyCol = $"{OBJECT_MARK_LEFT}{_columns[0].ColumnName}{OBJECT_MARK_RIGHT}";
                    fields_update = $"  {keyCol} = {keyCol}";
                }
            }

            // Column names and value placeholders are both taken from _columns in the same order,
            // so each value matches its column by position. Both loops must keep that order.
            foreach (var col in _columns)
            {
                fields_insert += fields_insert.Length == 0 ? "" : $",{Environment.NewLine}";
                fields_insert+= $"  {OBJECT_MARK_LEFT}{col.ColumnName}{OBJECT_MARK_RIGHT}";
            }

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
            return BuildDeleteCommand(null,schemaName,tableName);
        }

        /// <summary>
        /// Returns a delete command which only works if we are supporting upsert/deletes. Requires upsert columns to be set.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="tableName"></param>
        /// <returns>A valid deletion statement</returns>
        public string BuildDeleteCommand(string dbName, string schemaName, string tableName)
        {
            //Quotes not supported in some systems. AWS Athena, databricks
            if (!string.IsNullOrEmpty(dbName))
                dbName = dbName.Replace("[", "").Replace("]", "");

            string template = "";
            // With no upsert columns there is no key to delete by, and an empty string is returned
            // instead of a statement. Callers must check for it.
            if (HasUpsertColumns) 
            {
                template = SQL_DELETE_TEMPLATE;
                schemaName = Unmark(schemaName);
                tableName = Unmark(tableName);
                string object_name = (schemaName.Length > 0 ? OBJECT_MARK_LEFT + schemaName + OBJECT_MARK_RIGHT + "." : "") + OBJECT_MARK_LEFT + tableName +  OBJECT_MARK_RIGHT;
                string key_clause = GetUpsertKeyCheck(false, null);
                template = template.Replace("$object_name$", object_name);
                template = template.Replace("$key_clause$", key_clause);
            }

            return template;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds the comma-separated column definitions for CREATE TABLE, one line per column not
        /// excluded, using the configurable type names.
        /// </summary>
        internal string BuildDDLSQLPartFromColumns(List<SourceColumn> cols, List<string> colsToExclude=null, TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            string ddlSqlpart = "";
            colsToExclude= colsToExclude ?? new List<string>();

            int ctr = 0;
            foreach (var col in cols)
            {
                // Exclusion names are compared against the lowercased column name, so
                // colsToExclude must hold lowercase entries. "OrderId" is skipped only when the
                // list holds "orderid".
                if (colsToExclude.Contains(col.ColumnName.ToLower())) continue;

                string template = "  " + OBJECT_MARK_LEFT + "{0}" + OBJECT_MARK_RIGHT + " {1} ";
                string ddltype = "";
                string colName = col.ColumnName;
                // Normalises CLR type names so full and short forms hit the same case:
                // "System.Int32" becomes "int32" and "String" becomes "string".
                string dataType = col.DataType.ToLower().Replace("system.", "");

                switch (dataType)
                {
                    case "string":
                        // A size of zero or less emits the bare string type without a length.
                        if (col.ColumnSize > 0)
                        {
                            ddltype = TYPE_STRING + "(" + col.ColumnSize + ")";
                        }
                        else
                        {
                            ddltype = TYPE_STRING;
                        }
                        break;
                    case "byte":
                    case "short":
                    case "int16":
                        ddltype = TYPE_INTEGER;
                        break;
                    case "int":
                    case "int32":
                        ddltype = TYPE_INTEGER;
                        break;
                    case "long":
                    case "int64":
                        ddltype = TYPE_LONG;
                        break;
                    case "uniqueidentifier":
                    case "guid":
                        ddltype = TYPE_GUID;
                        break;
                    case "datetime":
                        ddltype = TYPE_DATETIME;
                        break;
                    case "bool":
                    case "boolean":
                        ddltype = TYPE_BOOLEAN;
                        break;
                    case "byte[]":
                        ddltype = TYPE_BYTEARR;
                        // A positive size is appended as a length, e.g. size 16 gives
                        // "varbinary(16)"; otherwise the bare binary type is used.
                        if (col.ColumnSize > 0)
                        {
                            ddltype = TYPE_BYTEARR + "(" + col.ColumnSize + ")";
                        }
                        break;
                    case "decimal":
                        ddltype = TYPE_DECIMAL;
                        // Without a positive precision the bare decimal type is emitted. A missing
                        // or zero scale emits only the precision, e.g. "decimal (10)".
                        if (col.NumericPrecision.HasValue && col.NumericPrecision.Value > 0)
                        {
                            ddltype = ddltype + " (" + col.NumericPrecision;
                            if (col.NumericScale.HasValue && col.NumericScale.Value > 0)
                            {
                                // A scale of 255 with precision 19, or any scale larger than the
                                // precision, cannot be expressed, so scale 4 is used instead.
                                // (19,255) gives "decimal (19,4)", (10,12) gives "decimal (10,4)",
                                // and (18,2) stays "decimal (18,2)".
                                if (col.NumericPrecision == 19 && col.NumericScale.Value == 255)
                                {
                                    ddltype += ",4";
                                }
                                else if (col.NumericScale.Value > col.NumericPrecision)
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
                        ddltype = TYPE_DOUBLE;
                        break;
                    case "float":
                        ddltype = TYPE_FLOAT;
                        break;
                    case "single":
                        ddltype = TYPE_SINGLE;
                        break;
                    case "datetimeoffset":
                    case "timespan":
                        ddltype = TYPE_DATETIME;
                        break;
                    case "char":
                        if (col.ColumnSize > 0)
                        {
                            ddltype = TYPE_STRING + "(" + col.ColumnSize + ")";
                        }else
                            ddltype = TYPE_STRING + "(1)";
                    break;
                    default:
                        // Any type not listed aborts the whole DDL build; no partial column list
                        // is returned.
                        throw new Exception("Unsupported data type: " + col.DataType);

                }
                template = string.Format(template, colName, ddltype);
                // The first emitted column gets no separator, and every later one is prefixed with
                // a comma and a newline. Because only emitted columns are counted, an excluded
                // first column leaves no leading comma.
                template = ((ctr++ == 0) ? "" : ", " + Environment.NewLine) + template;
                ddlSqlpart += template;
            }

            return ddlSqlpart;

        }

        #endregion

        #region Enums
        /// <summary>
        /// Categories that SetType can override; the trailing comments give the default names.
        /// </summary>
        public enum DATA_TYPES
        {
            TYPE_STRING, //varchar

            TYPE_DATETIME, //datetime

            TYPE_INTEGER, //integer

            TYPE_LONG, //bigint

            TYPE_GUID, //guid

            TYPE_BOOLEAN, //bit

            TYPE_DECIMAL, //decimal

            TYPE_DOUBLE, //double
            
            TYPE_FLOAT, //float
            
            TYPE_SINGLE, //float(4)

            TYPE_BYTEARR, //varbinary
        }
        #endregion
    }
}
