using System;
using System.Data.SqlClient;

namespace ZALBEFEN.DataSync.Sources.Engines.CDC.SQLServer
{
    /// <summary>
    /// Interface for a SQL Server change capture source
    /// </summary>
    public interface ICDCSource
    {
        /// <summary>
        /// Gets a value indicating whether CDC is supported.
        /// </summary>
        bool IsCDCSupported { get; }

        /// <summary>
        /// Gets or sets the name of the database.
        /// </summary>
        string DatabaseName { get; set; }

        /// <summary>
        /// Gets the type of change capture used.
        /// </summary>
        SQLServerCDCTableType SQLServerCDCTableType { get; }

        /// <summary>
        /// Enables change capture on the specified table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="idxToUse">The index to use.</param>
        void EnableTableCDC(string table, string idxToUse = null);

        /// <summary>
        /// Gets the available databases.
        /// </summary>
        /// <param name="enabledOnly">if set to <c>true</c> only enabled databases are returned.</param>
        /// <returns></returns>
        CDCDatabase[] GetAvailableDatabases(bool enabledOnly);

        /// <summary>
        /// Gets the available tables.
        /// </summary>
        /// <param name="enabledOnly">if set to <c>true</c> only enabled tables are returned.</param>
        /// <returns></returns>
        CDCTable[] GetAvailableTables(bool enabledOnly);

        /// <summary>
        /// Gets the capture tables.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="table">The table.</param>
        /// <returns></returns>
        CDCTrackingTable[] GetCaptureTables(string schema, string table);

        /// <summary>
        /// Enables change capture on the database.
        /// </summary>
        void EnableDatabaseCDC();

        /// <summary>
        /// Gets the unique indexes for the object.
        /// </summary>
        /// <param name="objectId">The object identifier.</param>
        /// <returns></returns>
        string[] GetUniqueIndexesForObject(string objectId);

        /// <summary>
        /// Gets the SQL for a capture instance.
        /// </summary>
        string GetCDCSQLForCaptureInstance(string databaseName, string captureTableName, string columnsToCapture = "*", string keyColumns = null, bool addInternalCDCFields = true, bool inserts = true, bool updates = true, bool deletes = true);
    }

    /// <summary>
    /// Type of change capture
    /// </summary>
    public enum SQLServerCDCTableType
    {
        /// <summary>
        /// Change data capture
        /// </summary>
        CDC,
        /// <summary>
        /// Change tracking
        /// </summary>
        CHANGETRACKING
    }
}
