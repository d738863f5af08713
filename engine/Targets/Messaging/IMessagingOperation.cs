using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
	/// <summary>
	/// Interface for Queue Data access
	/// </summary>
	public interface IMessagingOperation
	{
        /// <summary>
        /// Occurs when output messages are available.
        /// </summary>
        event ExecutionDebugOutputDelegate OnOutput;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is passthrough.
        /// When Passthrough is set to <c>true</c>, all messages will be sent raw
        /// without any further processing
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is passthrough; otherwise, <c>false</c>.
        /// </value>
        bool IsPassthrough { get; set; }

        /// <summary>
        /// Sends the specified payloads.
        /// </summary>
        /// <param name="payloadArray">The payloads.</param>
        /// <param name="timeout">The timeout.</param>
        void Send(List<object> payloadArray, int timeout);

        /// <summary>
        /// Builds the message object.
        /// </summary>
        /// <param name="payload">The payload.</param>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        object BuildMessageObject(string payload, System.Data.DataRow dr);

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
    }

}
