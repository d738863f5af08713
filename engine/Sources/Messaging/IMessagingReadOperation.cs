using ZALBEFEN.DataSync.Sources.Messaging.Storage;
using System;
using System.Threading;

namespace ZALBEFEN.DataSync.Sources.Messaging
{
    /// <summary>
    /// Contract for a message reader that fills a BatchDataQueue between StartRead and StopRead. It
    /// reports its state through IsRunning, ReadyToProcess, ReinitializeConnection and
    /// LastException, and exposes the cancellation source it was started with as Token.
    /// </summary>
    public interface IMessagingReadOperation
    {
        /// <summary>
        /// Callers can wait on this handle instead of polling Length or ReadyToProcess. Whether it
        /// stays signalled after a wait depends on the reset mode the implementation chooses when
        /// it creates the EventWaitHandle, so callers should not assume either behaviour.
        /// </summary>
        EventWaitHandle OnMessagesReady { get; }

        /// <summary>
        /// Determines whether the connection should say reset because of an error.
        /// </summary>
        bool ReinitializeConnection { get; }

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        MessagingOptions Options { get; set; }

        /// <summary>
        /// Gets the last exception.
        /// </summary>
        /// <value>
        /// The last exception.
        /// </value>
        Exception LastException { get; }

        /// <summary>
        /// Position of the last saved message, held as a string. The interface puts no format on
        /// it, so each implementation decides what it means. It is settable as well as readable, so
        /// a caller can assign a position and not only observe one.
        /// </summary>
        string LastSavedPointer { get; set; }

        /// <summary>
        /// Starts the read.
        /// </summary>
        void StartRead(BatchDataQueue storageQueue, CancellationTokenSource token);

        /// <summary>
        /// Gets the token.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
        CancellationTokenSource Token { get; }

        /// <summary>
        /// Stops the read.
        /// </summary>
        void StopRead();

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        bool IsRunning { get;}

        /// <summary>
        /// Gets a value indicating whether this instance is ready to process.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is ready to process; otherwise, <c>false</c>.
        /// </value>
        bool ReadyToProcess { get; }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        int Length { get; }

        /// <summary>
        /// Peeks the specified count.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        MessagePayload[] Peek(int count = 1);

        /// <summary>
        /// Gets a value indicating whether [uses group identifier].
        /// </summary>
        /// <value>
        /// <c>true</c> if [uses group identifier]; otherwise, <c>false</c>.
        /// </value>
        bool UsesGroupId  { get; }
        /// <summary>
        /// Gets a value indicating whether [uses partition keys].
        /// </summary>
        /// <value>
        /// <c>true</c> if [uses partition keys]; otherwise, <c>false</c>.
        /// </value>
        bool UsesPartitionKeys { get; }
        
		/// <summary>
		/// Gets the name of the group display.
		/// </summary>
		/// <value>
		/// The name of the group display.
		/// </value>
		string GroupDisplayName { get; }

        /// <summary>
        /// Gets the name of the queue display.
        /// </summary>
        /// <value>
        /// The name of the queue display.
        /// </value>
        string QueueDisplayName { get; }

        /// <summary>
        /// Gets a value indicating whether [supports headers].
        /// </summary>
        /// <value>
        /// <c>true</c> if [supports headers]; otherwise, <c>false</c>.
        /// </value>
        bool HasHeaders { get; }

        /// <summary>
        /// Gets a value indicating whether [supports metadata].
        /// </summary>
        /// <value>
        /// <c>true</c> if [supports metadata]; otherwise, <c>false</c>.
        /// </value>
        bool HasMetadata { get; }

        /// <summary>
        /// Gets the metadata list.
        /// </summary>
        /// <value>
        /// The metadata list.
        /// </value>
        string[] MetadataList { get; }


    }

    /// <summary>
    /// Defines how read messages are processed
    /// </summary>
    public enum MessageProcessingOption
    {
        /// <summary>
        /// Messages are passed through as is
        /// </summary>
        Passthrough,
        /// <summary>
        /// The whole message is converted to a data set
        /// </summary>
        MessageToDataSet,
        /// <summary>
        /// The payload is converted to a data set
        /// </summary>
        PayloadToDataSet
    }
}
