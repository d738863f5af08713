using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
	/// <summary>
	/// Interface for Queue Target Options (ActiveMQ, RabbitMQ,others)
	/// </summary>
	public interface IMessagingTargetOptions 
	{
		/// <summary>
		/// Gets the type of the system.
		/// </summary>
		/// <value>
		/// The type of the system.
		/// </value>
		string SystemType { get; }
		/// <summary>
		/// Gets the type of the system display.
		/// </summary>
		/// <value>
		/// The type of the system display.
		/// </value>
		string SystemTypeDisplay { get; }

    }
}
