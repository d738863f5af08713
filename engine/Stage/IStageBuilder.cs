using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;

namespace ZALBEFEN.DataSync.Stage
{
    /// <summary>
    /// Interface for Stage Builder
    /// </summary>
    public interface IStageBuilder
    {
        /// <summary>
        /// Tables the exists.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        bool TableExists(string tableName);

        /// <summary>
        /// Copies the data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        long CopyData(System.Data.DataTable data, string tableName);

        /// <summary>
        /// Gets the data table from SQL.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        System.Data.DataTable GetDataTableFromSQL(string sql);

        /// <summary>
        /// Executes the SQL.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="silence">if set to <c>true</c> [silence].</param>
        /// <returns></returns>
        long ExecuteSQL(string sql, int timeout = 0, bool silence = false);


        /// <summary>
        /// Same as the overload above, but also takes a CancellationToken. The timeout and silence
        /// defaults match, so a call that passes only sql and a token binds to this overload.
        /// </summary>
        long ExecuteSQL(string sql, CancellationToken token, int timeout = 0, bool silence = false);

        /// <summary>
        /// Builds the STG table if not exists.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="upsertCols">The upsert cols.</param>
        /// <param name="forceRecreate">if set to <c>true</c> [force recreate].</param>
        /// <returns></returns>
        string BuildSTGTableIfNotExists(
            System.Data.DataTable dt, 
            string tableName, 
            string upsertCols, 
            bool forceRecreate = false);

        /// <summary>
        /// colsToExclude defaults to null rather than an empty list because C# optional parameters
        /// must be compile-time constants. Implementations therefore need to treat null as "exclude
        /// nothing". extraFieldsSQL defaults to an empty string.
        /// </summary>
        void BuildSQLServerTableFromData(string tableName, System.Data.DataTable sourceDataTable, 
            List<string> colsToExclude = null, string extraFieldsSQL = "");
    }
}
