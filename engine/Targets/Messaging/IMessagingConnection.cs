namespace ZALBEFEN.DataSync.Targets.Messaging
{
	/// <summary>
	/// Interface for a Messaging Connection
	/// </summary>
	public interface IMessagingConnection
	{
        /// <summary>
        /// Gets the service used for connections.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        string Service { get; }

		/// <summary>
		/// Loads the specified connection string.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		void Load(string connectionString);
		/// <summary>
		/// Tries the connection.
		/// </summary>
		void TryConnection();
	}

}
