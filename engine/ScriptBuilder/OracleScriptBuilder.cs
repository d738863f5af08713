/*
 * Generates Oracle SQL text from a list of source columns: CREATE TABLE and DROP TABLE DDL, a
 * MERGE or INSERT statement per row, and a DELETE keyed on the upsert columns. The constructor
 * passes the columns and upsert-column names to the base class and sets double-quote identifier
 * marks and catalog queries. Every builder method reads that shared state. Object and column names
 * are uppercased before quoting, so DDL and DML name the same quoted identifiers. Row values are
 * not embedded: each is left in the returned text as a {{ColumnName}} token, optionally wrapped in
 * quotes and type-mapping text.
 */
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.ScriptBuilder
{            
    public class OracleScriptBuilder : BaseScriptBuilder, IScriptBuilder
    {
        #region === Templates ===
        /// <summary>
        /// MERGE against dual upserts a single row: the key clause decides whether the existing row
        /// is updated or a new one is inserted. The INSERT branch has no column list, so its values
        /// are matched to the table's columns by position, in _columns order.
        /// </summary>
        private string SQL_UPSERT_TEMPLATE = @"

MERGE INTO $object_name$ USING dual ON ($key_clause$)
WHEN MATCHED THEN UPDATE SET 
    $fields_update$
WHEN NOT MATCHED THEN INSERT
    VALUES($fields_insertval$);
";
        /// <summary>
        /// Used instead of the MERGE when no upsert columns are set, so every call inserts a new
        /// row.
        /// </summary>
        private string SQL_INSERT_TEMPLATE = @"
INSERT INTO $object_name$ 
   ($fields_insert$)
   VALUES 
   ($fields_insertval$);
";
        /// <summary>
        /// Only filled when upsert columns exist; the key clause limits the delete to rows matching
        /// the key.
        /// </summary>
        private string SQL_DELETE_TEMPLATE = @"DELETE FROM $object_name$ WHERE $key_clause$;";
        #endregion

        #region === Constructors ===
        #endregion

        public OracleScriptBuilder(List<SourceColumn> columns, string[] upsertColumns) : base(columns, upsertColumns)
        {
            // Double quotes make Oracle treat names as case-sensitive, which is why the builders
            // uppercase every name they quote.
            OBJECT_MARK_LEFT = "\"";
            OBJECT_MARK_RIGHT = "\"";
            // Lists tables and views owned by the connected user as owner/name pairs, sorted by
            // name.
            SQL_GET_TABLE_LIST = @"SELECT OWNER, TABLE_NAME FROM all_tables WHERE OWNER = user 
UNION ALL
SELECT OWNER, VIEW_NAME FROM all_views WHERE OWNER = user 
ORDER BY TABLE_NAME;";
            // The database list is built from the distinct owners of visible tables.
            SQL_GET_DATABASE_LIST = @"select distinct owner FROM all_tables ORDER BY 1;";
        }

        public string BuildCreateIndexDDL(string table, string indexedColumns)
        {
            // Uppercases the column list so it matches the uppercased, quoted column names that
            // the DDL builder creates.
            return base.BuildCreateIndexDDL(table, indexedColumns.ToUpper());
        }

        public string BuildDropTableDDL(string table)
        {
            return BuildDropTableDDL(table, "DROP TABLE");
        }

        public string BuildCreateTableDDL(string table, List<string> colsToExclude = null, string extraFieldsSQL = "", TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            colsToExclude = colsToExclude ?? new List<string>();            
            // Column definitions are built here and passed, with extraFieldsSQL, to the base
            // overload that produces the statement.
            string fieldSQL = BuildDDLSQLPartFromColumns(_columns, colsToExclude, treatStringAs);
            return BuildCreateTableDDL(table, fieldSQL, extraFieldsSQL, "CREATE TABLE");
        }

        public string BuildUpsertCommand(string schemaName, string tableName)
        {
            return BuildUpsertCommand(null, schemaName, tableName);
        }

        public string BuildUpsertCommand(string dbName, string schemaName, string tableName)
        {
            if (!string.IsNullOrEmpty(dbName)) dbName = dbName.Replace("[", "").Replace("]", "");
            // Existing quote marks are stripped and the name is uppercased, so input like "hr" or
            // hr both become "HR".
            schemaName = schemaName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "").ToUpper();
            tableName = tableName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "").ToUpper();
            // An empty schema gives just "TABLE"; otherwise the result is "SCHEMA"."TABLE". For
            // example, hr and emp become "HR"."EMP".
            string targetObjectFullName = (schemaName.Length > 0 ? OBJECT_MARK_LEFT + schemaName +OBJECT_MARK_RIGHT + "." : "") +
                            OBJECT_MARK_LEFT + tableName + OBJECT_MARK_RIGHT;// [schema].[table] or [table]

            // With no upsert columns there is no key to match on, so a plain INSERT is used.
            string sql = (HasUpsertColumns ? SQL_UPSERT_TEMPLATE : SQL_INSERT_TEMPLATE);
            string fields_update = "", fields_insert = "", fields_insertval = "";
            // The key clause comes from the base class and becomes the MERGE ON condition.
            string keyCheck = GetUpsertKeyCheck(true, null);

            if (HasUpsertColumns)
            {
                foreach (SourceColumn col in _columns)
                {
                    // Key columns are left out of the SET list because they form the ON condition
                    // of the MERGE.
                    if (!IsUpsertColumn(col))
                    {
                        fields_update += fields_update.Length == 0 ? "" : "," + Environment.NewLine;
                        // Update values are checked with the Oracle quoting rule, while insert
                        // values below use the Generic rule.
                        bool hasQuotes = ColumnRequiresQuotes(col, SourceSystemType.Oracle);
                        
                        // Each entry reads "NAME" = <left mapping>{{Name}}<right mapping>, with
                        // FIELD_QUOTE around the token only when the column needs quotes. The
                        // token keeps the column's original case.
                        fields_update += "  " + OBJECT_MARK_LEFT + col.ColumnName.ToUpper() + OBJECT_MARK_RIGHT + " = " + GetTypeMappingForEngineLeft(col,SourceSystemType.Oracle) + 
                          (hasQuotes ? FIELD_QUOTE : "") + "{{" + col.ColumnName + "}}" + (hasQuotes ? FIELD_QUOTE : "") + GetTypeMappingForEngineRight(col, SourceSystemType.Oracle);
                    }
                }
                // Oracle cannot update ON columns; with nothing else to update, drop WHEN MATCHED.
                if (fields_update.Length == 0)
                    sql = sql.Remove(sql.IndexOf("WHEN MATCHED"), sql.IndexOf("WHEN NOT MATCHED") - sql.IndexOf("WHEN MATCHED"));
            }
            // Builds the column list for the plain INSERT template, uppercased to match the DDL
            // names.
            foreach (SourceColumn col in _columns)
            {
                fields_insert += fields_insert.Length == 0 ? "" :  "," + Environment.NewLine;
                fields_insert += "  " + OBJECT_MARK_LEFT + col.ColumnName.ToUpper() + OBJECT_MARK_RIGHT;
            }

            // Values follow _columns order, the same order as the column list, so the nth value
            // lands in the nth column.
            foreach (SourceColumn col in _columns)
            {
                fields_insertval += fields_insertval.Length == 0 ? "" : "," + Environment.NewLine;
                bool hasQuotes = ColumnRequiresQuotes(col, SourceSystemType.Generic);

                fields_insertval += GetTypeMappingForEngineLeft(col, SourceSystemType.Oracle) +
                  (hasQuotes ? FIELD_QUOTE : "") + "{{" + col.ColumnName + "}}" + (hasQuotes ? FIELD_QUOTE : "") + GetTypeMappingForEngineRight(col, SourceSystemType.Oracle);
            }

            /*Lets replace the metadata*/
            sql = sql.Replace("$object_name$", targetObjectFullName);
            // Replacing a token the chosen template lacks leaves the text unchanged, so one
            // sequence of Replace calls serves both templates.
            sql = sql.Replace("$key_clause$", keyCheck);
            sql = sql.Replace("$fields_update$", fields_update);
            sql = sql.Replace("$fields_insert$", fields_insert);
            sql = sql.Replace("$fields_insertval$", fields_insertval);
            return sql;
        }

        public string BuildDeleteCommand(string schemaName, string tableName)
        {
            return BuildDeleteCommand(null, schemaName, tableName);
        }

        public string BuildDeleteCommand(string dbName, string schemaName, string tableName)
        {
            if (!string.IsNullOrEmpty(dbName)) dbName = dbName.Replace("[", "").Replace("]", "");

            string sql = "";
            // Without upsert columns there is no key to delete by, and an empty string is
            // returned.
            if (HasUpsertColumns)
            {
                sql = SQL_DELETE_TEMPLATE;
                // Names are normalized the same way as in BuildUpsertCommand, so the DELETE and
                // the MERGE address the same object.
                schemaName = schemaName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "").ToUpper();
                tableName = tableName.Replace(OBJECT_MARK_LEFT, "").Replace(OBJECT_MARK_RIGHT, "").ToUpper();
                string targetObjectFullName = (schemaName.Length > 0 ? OBJECT_MARK_LEFT + schemaName + OBJECT_MARK_RIGHT + "." : "") +
                        OBJECT_MARK_LEFT + tableName + OBJECT_MARK_RIGHT;// [schema].[table] or [table]

                string keyCheck = GetUpsertKeyCheck(true, null);

                /*Lets replace the metadata*/
                sql = sql.Replace("$object_name$", targetObjectFullName);
                sql = sql.Replace("$key_clause$", keyCheck);
            }
            return sql;
        }

        #region === Helpers ===
        /// <summary>
        /// Builds the comma-separated column definitions for CREATE TABLE, one line per column that
        /// is not excluded, mapping each .NET type name to an Oracle type.
        /// </summary>
        internal string BuildDDLSQLPartFromColumns(List<SourceColumn> cols, List<string> colsToExclude = null, TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            string fieldSQL = "";

            colsToExclude = colsToExclude ?? new List<string>();

            int cnt = 0;
            foreach (SourceColumn col in cols)
            {
                // Exclusion names are compared with the lowercased column name, so entries in
                // colsToExclude only match when written in lowercase.
                if (colsToExclude.Contains(col.ColumnName.ToLower()))
                    continue;

                // Once formatted, this gives a line such as   "NAME" varchar2(50)  with the
                // uppercased name.
                string planeTemplate = "  " + OBJECT_MARK_LEFT + "{0}" + OBJECT_MARK_RIGHT + " {1} ";
                string type = "", fieldname = col.ColumnName.ToUpper(); ;
                // Type names like System.Int32 become int32, so both short and full .NET names
                // reach the cases below.
                string dateType = col.DataType.ToLower().Replace("system.", "");
                switch (dateType)
                {
                    case "string":
                        // TreatAsNvarchar4000 gives varchar2(4000) and TreatAsNvarcharMax gives
                        // CLOB, whatever the size. Under UseSourcePrecision, size 50 gives
                        // varchar2(50), and size 0 or over 4000 gives varchar2(4000).
                        if (treatStringAs == TreatStringAs.TreatAsNvarchar4000)
                            type = "varchar2(4000)";
                        else if (treatStringAs == TreatStringAs.TreatAsNvarcharMax)
                            type = "CLOB";
                        else if ((col.ColumnSize > 0) && (col.ColumnSize <= 4000))
                            type = "varchar2(" + col.ColumnSize + ")";
                        else
                            type = "varchar2(4000)";
                        break;
                    case "byte":
                        type = "INTEGER";
                        break;
                    case "short": //Int16
                    case "int16":
                        type = "INTEGER";
                        break;
                    case "int": //Int32
                    case "int32":
                        type = "NUMBER(38)";
                        break;
                    case "long": //Int64
                    case "int64":
                        type = "INTEGER";
                        break;
                    case "uniqueidentifier":
                    case "guid":
                        type = "NVARCHAR2(36)";
                        break;
                    case "datetime":
                        type = "DATE";
                        break;
                    case "bool":
                    case "boolean":
                        type = "NUMBER(1,0)";
                        break;
                    case "byte[]":
                        type = "BLOB";
                        break;
                    case "decimal":
                        type = "NUMBER";
                        // Without a precision the type stays plain NUMBER. For example, precision
                        // 18 and scale 2 give NUMBER (18,2), and precision 10 with no scale gives
                        // NUMBER (10).
                        if (col.NumericPrecision != null && col.NumericPrecision > 0)
                        {
                            type += " (" + col.NumericPrecision;
                            if (col.NumericScale != null && col.NumericScale > 0)
                            {
                                // handle possibility of money type mapping
                                if (col.NumericPrecision == 19 && col.NumericScale == 255)
                                {
                                    type += ",4";
                                } 
                                else if (col.NumericScale > col.NumericPrecision)//Precision refers to the total number of digits, which must be at least 1. Scale refers to the maximum number of digits to the right of the decimal point. Scale must be a value from 0 to the precision of the variable.
                                {
                                    // A scale above the precision is replaced by 4, so precision 5
                                    // and scale 8 give NUMBER (5,4).
                                    type += ",4";
                                }
                                else
                                {
                                    type += "," + col.NumericScale;
                                }
                            }
                            type += ")";
                        }
                        break;
                    case "double":
                        type = "BINARY_DOUBLE";
                        break;
                    case "single": // Reals are stored as a 4-byte floating point number. Floats are stored as a  8-byte floating point number.
                        type = "BINARY_FLOAT";
                        break;
                    case "float": // Reals are stored as a 4-byte floating point number. Floats are stored as a  8-byte floating point number.
                        type = "NUMBER";
                        break;
                    default:
                        // Any type not listed, such as timespan or char, stops the whole DDL build
                        // with the original DataType in the message.
                        throw new Exception("Unsupported data type: " + col.DataType);
                }

                // cnt counts only written columns, so excluded ones never cause a leading comma;
                // every later line gets a comma and newline before it.
                planeTemplate = (cnt++ == 0 ? "" : ", " + Environment.NewLine) + string.Format(planeTemplate, fieldname, type);
                fieldSQL += planeTemplate;

            }//foreach
            return fieldSQL;
        }
        #endregion
    }
}
