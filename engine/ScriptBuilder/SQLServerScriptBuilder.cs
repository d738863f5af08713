/*
 * Generates SQL Server T-SQL from a list of source columns: a guarded CREATE TABLE (plus CREATE
 * SCHEMA when needed), DROP TABLE, an upsert or insert per row, and a key-based DELETE. The
 * constructor passes the columns and upsert-column names to the base class and sets square-bracket
 * identifier marks and catalog queries. The builder methods read that shared state and substitute
 * $token$ placeholders in the templates. Row values stay as {{ColumnName}} tokens, quoted when the
 * base class says so. TableExists is static and, unlike the other members, opens a connection and
 * queries the server.
 */
using ZALBEFEN.Utilities;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.ScriptBuilder
{
    public class SQLServerScriptBuilder : BaseScriptBuilder, IScriptBuilder
    {
        #region === Templates ===
        /// <summary>
        /// The key clause appears twice, in the EXISTS test and in the UPDATE filter, and Replace
        /// fills both. A row with a matching key is updated; otherwise a new row is inserted.
        /// </summary>
        private string SQL_UPSERT_TEMPLATE = @"
IF (EXISTS(SELECT * FROM $object_name$ WHERE $key_clause$))
BEGIN
    UPDATE $object_name$ SET
    $fields_update$
    WHERE
    $key_clause$
END 
ELSE
BEGIN
  INSERT INTO $object_name$ 
    (
$fields_insert$
    ) 
VALUES 
    (
$fields_insertval$
    )
END
";

        /// <summary>
        /// Used alone when no upsert columns are set, or behind an IF NOT EXISTS guard when every
        /// column is a key column.
        /// </summary>
        private string SQL_INSERT_TEMPLATE = @"
INSERT INTO $object_name$ 
(
$fields_insert$
) 
VALUES 
(
$fields_insertval$
)
";
        private string SQL_DELETE_TEMPLATE = @"DELETE FROM $object_name$ WHERE $key_clause$";        
        #endregion

        #region === Constructors ===
        #endregion

        public SQLServerScriptBuilder(List<SourceColumn> columns, string[] upsertColumns):base(columns, upsertColumns)
        {
            OBJECT_MARK_LEFT = "[";            
            OBJECT_MARK_RIGHT = "]";            
            // Lists user tables ('U') and views ('V') with their schema names, sorted by schema
            // and then by name.
            SQL_GET_TABLE_LIST = "SELECT schema_name(schema_id), name FROM sys.objects WHERE type IN ('U', 'V') ORDER BY 1,2";
            // Starting at dbid 5 skips the four system databases master, tempdb, model and msdb.
            SQL_GET_DATABASE_LIST = "SELECT name from sys.sysdatabases WHERE dbid >= 5 ORDER BY 1";
        }

        /// <summary>
        /// Returns true only when the query yields 1, meaning a user table with that name exists in
        /// the given schema of the chosen database.
        /// </summary>
        public static bool TableExists(string connectionString, string tableName, string defaultDB)
        {            
            bool outp = false;
            // The parts are used as database (0), schema (1) and table (2). defaultDB and "dbo"
            // are handed to the helper as defaults.
            string[] nmz = DBUtility.GetNormalizedTableParts(tableName, false, defaultDB, "dbo", '[', ']');
            string sqlTest =  @"
IF EXISTS (SELECT 1 FROM sys.tables WHERE name = @tableName AND schema_id = SCHEMA_ID(@schemaName) AND type = 'U') SELECT 1 ELSE SELECT 0";
            // When there is a database part, a USE statement switches to it before the check.
            // Without one, {0} formats to an empty line, so the same Format call works either way.
            if (nmz[0].Length > 0)
            {
                sqlTest = "USE [{0}]" + Environment.NewLine + sqlTest;
            }
            else
            {
                sqlTest = "{0}" + Environment.NewLine + sqlTest;
            }
            // Doubling ] keeps a database name that contains ] inside the bracketed identifier.
            sqlTest = string.Format(sqlTest, nmz[0].Replace("]", "]]"));
            using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(connectionString))
            {
                con.Open();
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sqlTest, con);
                // Table and schema are sent as parameters rather than spliced into the text; a
                // null table or schema part becomes an empty string.
                cmd.Parameters.AddWithValue("@tableName", nmz[2] ?? "");
                cmd.Parameters.AddWithValue("@schemaName", nmz[1] + "");
                outp = cmd.ExecuteScalar().ToString().Equals("1");                
            }
            return outp;
        }

        public string BuildDropTableDDL(string table)
        {
            return BuildDropTableDDL(table, "DROP TABLE");
        }
        
        public string BuildCreateTableDDL(string table, List<string> colsToExclude = null, string extraFieldsSQL = "", TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            colsToExclude = colsToExclude ?? new List<string>();
            // Column definitions are built here and passed, with extraFieldsSQL, to the base
            // overload that produces the CREATE TABLE text.
            string fieldSQL = BuildDDLSQLPartFromColumns(_columns, colsToExclude, treatStringAs);
            string output = BuildCreateTableDDL(table, fieldSQL, extraFieldsSQL, "CREATE TABLE");


            // Templates for the existence guards. The table guard wraps the CREATE TABLE, so
            // running the script a second time creates nothing.
            string qt = "IF (NOT EXISTS(SELECT * FROM sys.tables WHERE schema_name(schema_id) = '{0}' AND name = '{1}')) BEGIN ";
            string qts = "IF (NOT EXISTS(SELECT * FROM sys.schemas WHERE schema_name(schema_id) = '{0}')) BEGIN ", 
                schema = "dbo";
            // If the marks are null, [ and ] are used. The parts are read as schema (1) and table
            // (2), with "dbo" passed as the default schema.
            string[] nmz = DBUtility.GetNormalizedTableParts(table, false, "", "dbo", (OBJECT_MARK_LEFT ?? "[")[0], (OBJECT_MARK_RIGHT ?? "]")[0]);
            // Only a schema part longer than one character fills both guards; otherwise the table
            // is checked in dbo and no schema guard is made.
            if (nmz[1].Length > 1)
            {                
                schema = nmz[1].Trim();
                string tbl = nmz[2].Trim();
                // Single quotes are doubled because the names go inside string literals.
                qt = string.Format(qt, schema.Replace("'", "''"), tbl.Replace("'", "''"));
                qts = string.Format(qts, schema.Replace("'", "''"));
            }
            else
            {                
                qts = "";
                qt = "IF (NOT EXISTS(SELECT * FROM sys.tables WHERE schema_name(schema_id) = 'dbo' AND name = '{0}')) BEGIN ";
                qt = string.Format(qt, (nmz[2] ?? "").Replace("'", "''"));
            }            
            // The result is IF (NOT EXISTS(...)) BEGIN, then the CREATE TABLE, then END.
            output = qt + Environment.NewLine + output + Environment.NewLine + "END";
            
            // dbo always exists, so a schema is only created for other names; the check ignores
            // case, so DBO counts as dbo.
            if (qts.Length > 0 && schema.ToLower() != "dbo") // we've got a schema
            {
                string cs = BuildCreateSchema(schema, "CREATE SCHEMA");                
                // CREATE SCHEMA must be alone in its batch, so it runs through sp_executesql, with
                // its quotes doubled for the N'' literal. For [sales].[Orders], the script checks
                // for and creates schema sales, then checks for and creates the table.
                output = qts + Environment.NewLine + "EXEC sp_executesql N'" + cs.Replace("'", "''") + "'" + Environment.NewLine + "END"+Environment.NewLine + output;
            }

            return output;
        }
                
        public string BuildUpsertCommand(string schemaName, string tableName)
        {
            return BuildUpsertCommand(null, schemaName, tableName);
        }

        public string BuildUpsertCommand(string dbName, string schemaName, string tableName)
        {
            // Brackets are stripped here and added again below, so bracketed and bare names give
            // the same result.
            if (!string.IsNullOrEmpty(dbName)) dbName = dbName.Replace("[", "").Replace("]", "");
            schemaName = schemaName.Replace("[", "").Replace("]", "");
            tableName = tableName.Replace("[", "").Replace("]", "");
            // db Shop, an empty schema and table Orders give [Shop].[dbo].[Orders]; with no db the
            // result is [dbo].[Orders]. Unlike the Oracle builder, case is kept.
            string targetObjectFullName = ((dbName ?? "").Length > 0 ? "[" + dbName + "]." : "") +
                            (schemaName.Length > 0 ? "[" + schemaName + "]." : "[dbo].") +
                            "[" + tableName + "]";// [schema].[table] or [table]

            string sql = (HasUpsertColumns ? SQL_UPSERT_TEMPLATE : SQL_INSERT_TEMPLATE);            
            string fields_update = "", fields_insert="", fields_insertval="";
            // The key clause fills both the EXISTS test and the UPDATE filter of the template.
            string keyCheck = GetUpsertKeyCheck(false, null);

            if (HasUpsertColumns)
            {
                foreach (SourceColumn col in _columns)
                {
                    // Key columns are only matched on, never set, so they are left out of the SET
                    // list.
                    if (!IsUpsertColumn(col))
                    {
                        fields_update += fields_update.Length == 0 ? "" : "," + Environment.NewLine;
                        bool hasQuotes = ColumnRequiresQuotes(col, SourceSystemType.Generic);
                        fields_update += "  [" + col.ColumnName + "] = " + 
                            (hasQuotes ? FIELD_QUOTE : "") + "{{" + col.ColumnName + "}}" + (hasQuotes ? FIELD_QUOTE : "");
                    }
                }
                // When every column is a key there is nothing to update, so the statement becomes
                // an insert guarded by IF NOT EXISTS on the key.
                if (fields_update.Length == 0)
                    sql = "IF (NOT EXISTS(SELECT * FROM $object_name$ WHERE $key_clause$))" + SQL_INSERT_TEMPLATE;
            }
            foreach (SourceColumn col in _columns)
            {
                fields_insert += fields_insert.Length == 0 ? "" : "," + Environment.NewLine;
                fields_insert += "  [" + col.ColumnName + "]";
            }

            // Values follow _columns order, the same order as the column list above, so each value
            // lines up with its column.
            foreach (SourceColumn col in _columns)
            {
                fields_insertval += fields_insertval.Length == 0 ? "" : "," + Environment.NewLine;
                bool hasQuotes = ColumnRequiresQuotes(col, SourceSystemType.Generic);
                fields_insertval += (hasQuotes ? FIELD_QUOTE : "") + "{{" + col.ColumnName + "}}" + (hasQuotes ? FIELD_QUOTE : "");
            }

            /*Lets replace the metadata*/
            sql = sql.Replace("$object_name$", targetObjectFullName);
            // Tokens missing from the chosen template are left alone, so the same replacements
            // serve all three statement forms.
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
            // No upsert columns means no key to filter on, so an empty string is returned instead
            // of a DELETE.
            if (HasUpsertColumns)
            {
                sql = SQL_DELETE_TEMPLATE;
                schemaName = schemaName.Replace("[", "").Replace("]", "");
                tableName = tableName.Replace("[", "").Replace("]", "");
                string targetObjectFullName = ((dbName ?? "").Length > 0 ? "[" + dbName + "]." : "") +
                                (schemaName.Length > 0 ? "[" + schemaName + "]." : "[dbo].") +
                                "[" + tableName + "]";// [schema].[table] or [table]

                string keyCheck = GetUpsertKeyCheck(false, null);

                /*Lets replace the metadata*/
                sql = sql.Replace("$object_name$", targetObjectFullName);
                sql = sql.Replace("$key_clause$", keyCheck);
            }
            return sql;
        }

        #region === Helpers ===
        /// <summary>
        /// Builds the column definitions for CREATE TABLE, one line per column that is not
        /// excluded, mapping each .NET type name to a SQL Server type.
        /// </summary>
        internal string BuildDDLSQLPartFromColumns(List<SourceColumn> cols, List<string> colsToExclude = null, TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision)
        {
            string fieldSQL = "";
            colsToExclude = colsToExclude ?? new List<string>();

            int cnt = 0;
            foreach (SourceColumn col in cols)
            {
                // Exclusion names are compared with the lowercased column name, so only lowercase
                // entries in colsToExclude match.
                if (colsToExclude.Contains(col.ColumnName.ToLower()))
                    continue;

                // Once formatted, this gives a line such as   [Name] nvarchar(50)  with the
                // column's case kept.
                string planeTemplate = "  [{0}] {1} ";
                string type = "", fieldname = col.ColumnName; ;
                // System.String becomes string, so short and full type names reach the same case.
                string dateType = col.DataType.ToLower().Replace("system.", "");
                switch (dateType)
                {
                    case "string":
                        // The two TreatAs options override the size. Otherwise size 50 gives
                        // nvarchar(50), while size 5000 or a size of 0 or below gives
                        // nvarchar(max).
                        if (treatStringAs == TreatStringAs.TreatAsNvarchar4000)
                            type = "nvarchar(4000)";
                        else if (treatStringAs == TreatStringAs.TreatAsNvarcharMax)
                            type = "nvarchar(max)";
                        else if (col.ColumnSize > 0)
                        {
                            if (col.ColumnSize > 4000)
                                type = "nvarchar(max)";
                            else
                                type = "nvarchar(" + col.ColumnSize + ")";
                        }
                        else
                            type = "nvarchar(max)";
                        break;
                    case "byte":
                        type = "tinyint";
                        break;
                    case "short": //Int16
                    case "int16":
                        type = "smallint";
                        break;
                    case "int": //Int32
                    case "int32":
                        type = "int";
                        break;
                    case "long": //Int64
                    case "int64":
                        type = "bigint";
                        break;
                    case "uniqueidentifier":
                    case "guid":
                        type = "uniqueidentifier";
                        break;
                    case "datetime":
                        type = "datetime";
                        break;
                    case "bool":
                    case "boolean":
                        type = "bit";
                        break;
                    case "byte[]":
                        // Size 100 gives varbinary(100), size 8000 or 0 keeps varbinary(8000), and
                        // size 9000 gives varbinary(max).
                        type = "varbinary(8000)";
                        if (col.ColumnSize > 0 && col.ColumnSize < 8000)
                            type = "varbinary(" + col.ColumnSize + ")";
                        else if (col.ColumnSize > 8000)
                            type = "varbinary(max)";
                        break;
                    case "decimal":
                        type = "decimal";
                        // Precision 18 and scale 2 give decimal (18,2), precision 10 with no scale
                        // gives decimal (10), and no precision gives decimal (38,5).
                        if (col.NumericPrecision != null && col.NumericPrecision > 0)
                        {
                            type += " (" + col.NumericPrecision;
                            if (col.NumericScale != null && col.NumericScale > 0)
                            {
                                // handle possibility of money type mapping
                                if(col.NumericPrecision == 19 && col.NumericScale == 255)
                                {
                                    type += ",4";
                                }else if(col.NumericScale > col.NumericPrecision)//Precision refers to the total number of digits, which must be at least 1. Scale refers to the maximum number of digits to the right of the decimal point. Scale must be a value from 0 to the precision of the variable.
                                {
                                    // A scale above the precision is replaced by 4, so precision 5
                                    // and scale 8 give decimal (5,4).
                                    type += ",4";
                                }
                                else
                                {
                                    type += "," + col.NumericScale;
                                }
                            }
                            type += ")";
                        }
                        else
                        {
                            type += " (38,5)";
                        }
                        break;
                    case "double":
                        type = "float";
                        // A double whose NumericPrecision is 7 is created as real instead of
                        // float.
                        if (col.NumericPrecision == 7)
                            type = "real";
                        break;
                    case "float": // Reals are stored as a 4-byte floating point number. Floats are stored as a  8-byte floating point number.                    
                        type = "float";
                        break;
                    case "single": // Reals are stored as a 4-byte floating point number. Floats are stored as a  8-byte floating point number.
                        type = "real";
                        break;
                    case "datetimeoffset":
                        type = "datetimeoffset";
                        break;
                    case "timespan":
                        type = "time";
                        break;
                    case "char":
                        // A char column of unknown size becomes nvarchar(1), and sizes over 4000
                        // become nvarchar(max).
                        if (col.ColumnSize > 0)
                        {
                            if (col.ColumnSize > 4000)
                                type = "nvarchar(max)";
                            else
                                type = "nvarchar(" + col.ColumnSize + ")";
                        }
                        else
                            type = "nvarchar(1)";
                        break;
                    default:
                        // An unlisted type aborts the whole DDL build with the original DataType
                        // in the message.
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
