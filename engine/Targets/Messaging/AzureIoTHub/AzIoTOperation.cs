/*
 * Azure IoT Hub write operation for a messaging target. It is built from a messaging connection,
 * Azure IoT options and a cancellation token, and turns data rows into message objects for sending
 * in batches.
 */
using Azure.Messaging.ServiceBus;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;

namespace ZALBEFEN.DataSync.Targets.Messaging.AzureIoTHub
{
    public class AzIoTOperation : BaseMessagingWriteOperation, IMessagingOperation
    {
        public event ExecutionDebugOutputDelegate OnOutput;

        public int MAX_BATCH_COUNT { get { return 1000; } }

        AzureIoTConnection _connection = null;
        MessagingOptionsAzIoT _options = null;

        public AzIoTOperation() { }
        public AzIoTOperation(IMessagingConnection connection, MessagingOptionsAzIoT options, System.Threading.CancellationToken token)
        {
            // The cast throws InvalidCastException if any other IMessagingConnection
            // implementation is passed in.
            _connection = (AzureIoTConnection)connection;
            _options = options;
            // _token is not declared here, so it comes from the base class.
            _token = token;
        }

        public object BuildMessageObject(string payload, DataRow dr)
        {
            // Only passthrough mode hydrates the row into a payload; otherwise null comes back.
            // The payload string goes unused either way.
            return this.IsPassthrough ? PayloadTransformation.HydrateToMessagePayload(dr) : null;
        }

        public void Send(List<object> payloadArray, int timeout)
        {
            throw new System.NotImplementedException("The AzureIoT Messaging strategy has not been implemented yet.");
        }
    }
}
