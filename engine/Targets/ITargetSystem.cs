using ZALBEFEN.DataSync.Http;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets
{
    /// <summary>
    /// Interface for implementing a target system
    /// </summary>
    public interface ITargetSystem
    {

        /// <summary>
        /// Occurs when debug details are ready to view
        /// </summary>
        event ExecutionDebugOutputDelegate OnOutput;

        /// <summary>
        /// Occurs when [on token bearer change].
        /// </summary>
        event OnTokenBearerChangeDelegate2 OnTokenBearerChange;

        /// <summary>
        /// Gets the target connection string.
        /// </summary>
        /// <value>
        /// The target connection string.
        /// </value>
        string TargetConnectionString { get; }

        /// <summary>
        /// Gets the default database.
        /// </summary>
        /// <value>
        /// The default database.
        /// </value>
        string DefaultDB { get; }

        /// <summary>
        /// Gets the name of the target table.
        /// </summary>
        /// <value>
        /// The name of the target table.
        /// </value>
        string TargetTableName { get; }

        /// <summary>
        /// Merges the specified Stage table name.
        /// </summary>
        /// <param name="stgTableName">Name of the stg table.</param>
        /// <param name="table">The table.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        long Merge(string stgTableName, DataTable table, CancellationToken token);

        /// <summary>
        /// Determines what upsert or upsert like fields are observed in order to both detect data changes
        /// and allow for source-target merge operations
        /// </summary>
        string UpsertColumns { get; }

        /// <summary>
        /// Deletes the specified stg table name.
        /// </summary>
        /// <param name="stgTableName">Name of the stg table.</param>
        /// <param name="table">The table.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        long Delete(string stgTableName, DataTable table, CancellationToken token);

        /// <summary>
        /// Gets the source schema.
        /// </summary>
        /// <value>
        /// The source schema.
        /// </value>
        DataTable SourceSchema { get; set; }

        /// <summary>
        /// Gets or sets the script options.
        /// </summary>
        /// <value>
        /// The script options.
        /// </value>
        ScriptExecOptions ScriptOptions { get; set; }

        /// <summary>
        /// Performs initialization operations before CDC is executed
        /// </summary>
        void InitializeProcessing(CancellationToken token, bool firstRun, bool resync);

        /// <summary>
        /// Performs finalization operations after CDC is executed
        /// </summary>
        void FinalizeProcessing(CancellationToken token, bool lastRun, string jobStatus);
    }

    /// <summary>
    /// Set of possible Target Systems (E.g. SQLServer, Oracle, etc)
    /// </summary>
    public enum TargetSystem
    {
        /// <summary>
        /// SQL BulkCopy Based Target
        /// </summary>
        SQLServerOptimized = 1,

        /// <summary>
        /// Custom target code is used
        /// </summary>
        SQLServerCustom,

        /// <summary>
        /// HTTP Endpoint (via POST or PUT)
        /// </summary>
        HttpEndpoint,

        /// <summary>
        /// The ODBC custom
        /// </summary>
        ODBCCustom,

        /// <summary>
        /// The OLE DB custom
        /// </summary>
        OleDBCustom,

        /// <summary>
        /// ACtive/MQ/Rabbit/Kafka Based Target
        /// </summary>
        Messaging,

        /// <summary>
        /// CSV/TXT/XML/JSON/BSON/Others Drive
        /// </summary>
        Drive,

        /// <summary>
        /// Big Data (Snowflake, BigQuery and others)
        /// </summary>
        BigData
    }
}
