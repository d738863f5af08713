using System.Collections.Generic;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync.ScriptBuilder
{
    /// <summary>
    /// Builds the DDL and the upsert and delete templates ({{Column}} placeholders) for one
    /// database engine.
    /// </summary>
    public interface IScriptBuilder
    {
        string OBJECT_MARK_LEFT { get; }
        string OBJECT_MARK_RIGHT { get; }
        string SQL_GET_TABLE_LIST { get; }
        string SQL_GET_DATABASE_LIST { get; }
        bool HasUpsertColumns { get; }

        string BuildDropTableDDL(string table);
        /// <summary>
        /// By default no columns are excluded, no extra SQL is added, and string lengths follow the
        /// source.
        /// </summary>
        string BuildCreateTableDDL(string table, List<string> colsToExclude = null, string extraFieldsSQL = "", TreatStringAs treatStringAs = TreatStringAs.UseSourcePrecision);
        string BuildUpsertCommand(string schemaName, string tableName);
        /// <summary>
        /// This overload also names the database.
        /// </summary>
        string BuildUpsertCommand(string dbName, string schemaName, string tableName);
        string BuildDeleteCommand(string schemaName, string tableName);
        string BuildDeleteCommand(string dbName, string schemaName, string tableName);
    }
}
