using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Throttling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets.BigData
{
	/// <summary>
	/// Interface for Big Data access
	/// </summary>
	public interface IBigDataOperation
	{
		/// <summary>
		/// Occurs when output messages are available.
		/// </summary>
		event ExecutionDebugOutputDelegate OnOutput;

		/// <summary>
		/// Sends the specified payload.
		/// </summary>
		/// <param name="payload">The payload.</param>
		/// <param name="timeout">The timeout.</param>
		/// <param name="isFirstCall">Indicates if its the first throttling call being made since POST or PUT in row contexts</param>
		/// <returns></returns>
		RateResults Send(object payload, int timeout, bool isFirstCall);

		/// <summary>
		/// Builds the message object.
		/// </summary>
		/// <param name="payload">The payload.</param>
		/// <param name="dr">The dr.</param>
		/// <returns></returns>
		object BuildMessageObject(string payload, DataRow dr);

		/// <summary>
		/// Gets the last response string.
		/// </summary>
		/// <value>
		/// The last response string.
		/// </value>
		string LastResponseString { get; }

		/// <summary>
		/// Gets the maximum batch count.
		/// </summary>
		/// <value>
		/// The maximum batch count.
		/// </value>
		int MAX_BATCH_COUNT { get; }

		/// <summary>
		/// Gets the account to use.
		/// </summary>
		/// <value>
		/// The account to use.
		/// </value>
		string AccountToUse { get; }

		/// <summary>
		/// Gets or sets the name of the production database.
		/// </summary>
		/// <value>
		/// The name of the production database.
		/// </value>
		string DatabaseNameToUse { get; set; }

		/// <summary>
		/// Gets or sets the name of the production table.
		/// </summary>
		/// <value>
		/// The name of the production table.
		/// </value>
		string TableNameToUse { get; set; }

		/// <summary>
		/// Creates the database if not exists.
		/// </summary>
		/// <param name="name">The name.</param>
		void CreateDatabaseIfNotExists(string name);

		/// <summary>
		/// Gets the production table to use.
		/// </summary>
		/// <param name="sourceTable">The source table.</param>
		/// <param name="columnMapping">The column mapping.</param>
		/// <returns>
		/// Table To Use
		/// </returns>
		DataTable GetTargetTableToUse(DataTable sourceTable, out Dictionary<string, string> columnMapping);

		/// <summary>
		/// Fills the production row from source.
		/// </summary>
		/// <param name="sourceRow">The source row.</param>
		/// <param name="targetRow">The production row.</param>
		/// <param name="reverseColumnMapping">The column mapping.</param>
		void FillTargetRowFromSource(DataRow sourceRow, DataRow targetRow, Dictionary<string, string> reverseColumnMapping);

		/// <summary>
		/// Gets the remote table schema.
		/// </summary>
		/// <returns></returns>
		DataTable GetRemoteTableSchema();

		/// <summary>
		/// Creates remote table if it doesn't exists
		/// </summary>
		/// <param name="table">The table schema.</param>
		/// <param name="options">The options.</param>
		/// <returns>Table that needs to be used</returns>
		DataTable CreateRemoteTable(DataTable table, IBigDataTargetOptions options);

		/// <summary>
		/// Gets the expected type of the payload object.
		/// </summary>
		/// <value>
		/// The type of the expected payload.
		/// </value>
		Type ExpectedPayloadType { get; }

		/// <summary>
		/// Applies the options selected for key columns in the Table to Use being part of a grid list with columns as
		/// as checkmarks/ids to choose from
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="options">The options.</param>
		/// <param name="pipelineConnections">The pipeline connections.</param>
		/// <param name="token">The token.</param>
		/// <returns>Table To Use with Custom Mapping applied which determines which <see cref="DataRow"/> are being uses by the pipeline </returns>
		DataTable ApplyKeyColumnOptions(DataTable table, IBigDataTargetOptions options, List<ConnectionItem> pipelineConnections, CancellationToken token);

		/// <summary>
		/// Builds the payload to send.
		/// </summary>
		/// <param name="sourceData">The source data.</param>
		/// <param name="options">The options.</param>
		/// <param name="start">The start.</param>
		/// <param name="batchCount">The batch count.</param>
		/// <param name="_pipelineConnections">The pipeline connections.</param>
		/// <param name="OnOutput">The on output.</param>
		/// <param name="token">The token.</param>
		/// <param name="preview">indicates if operation was invoked as Preview mode</param>
		/// <param name="dataItems">The data items.</param>
		/// <returns>Last position read successfully</returns>
		int BuildPayloadToSend(DataTable sourceData, 
            IBigDataTargetOptions options, 
            int start, 
            int batchCount, 
            List<ConnectionItem> _pipelineConnections, 
            ExecutionDebugOutputDelegate OnOutput, 
            CancellationToken token, bool preview, out object dataItems);
	}
}
