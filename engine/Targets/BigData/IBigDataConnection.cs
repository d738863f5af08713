using ZALBEFEN.DataSync.Throttling;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Targets.BigData
{
	/// <summary>
	/// Interface for Big DAta conection
	/// </summary>
	public interface IBigDataConnection
	{
        /// <summary>
        /// Gets the service used for connections.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        string service { get; }

		/// <summary>
		/// Gets the databases.
		/// </summary>
		/// <returns></returns>
		List<string> GetDatabases();

		/// <summary>
		/// Gets the tables of a database.
		/// </summary>
		/// <param name="database">The database.</param>
		/// <returns></returns>
		List<string> GetTables(string database);

		/// <summary>
		/// Loads the specified connection string.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		void Load(string connectionString);

		/// <summary>
		/// Tries the connection.
		/// </summary>
		void TryConnection();

		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		/// <value>
		/// The name of the table.
		/// </value>
		string TableName { get; }

		/// <summary>
		/// Gets the name of the database.
		/// </summary>
		/// <value>
		/// The name of the database.
		/// </value>
		string DatabaseName { get; }

		/// <summary>
		/// Gets or sets the throttling maximum calls.
		/// </summary>
		/// <value>
		/// The throttling maximum calls.
		/// </value>
		ThrottlingSettings ThrottlingMaxCalls { get; set; }

		/// <summary>
		/// Gets or sets the maximum kb.
		/// </summary>
		/// <value>
		/// The maximum kb.
		/// </value>
		ThrottlingSettings ThrottlingMaxKB { get; set; }

		/// <summary>
		/// Gets the throttling engine calls limit.
		/// </summary>
		/// <value>
		/// The throttling engine calls limit.
		/// </value>
		RateLimitingEngine ThrottlingEngineCallsLimit { get; }

		/// <summary>
		/// Gets the throttling engine kb limit.
		/// </summary>
		/// <value>
		/// The throttling engine kb limit.
		/// </value>
		RateLimitingEngine ThrottlingEngineKBLimit { get; }
	}


}
