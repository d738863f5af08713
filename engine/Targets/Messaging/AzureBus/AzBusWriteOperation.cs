/*
 * Turns payload containers into Service Bus messages and sends them to one queue or topic in
 * size-limited batches. Build maps metadata keys, matched without regard to case, onto the
 * message's fixed properties and puts all other keys and headers into application properties. Send
 * creates a client with fixed retries and works out the queue name. It then builds each message,
 * lets non-empty option values override its fields and resolves them against the row, filling
 * batches and sending each full one before starting the next. The connection, options and token
 * come from the second constructor, which Send needs.
 */
using Azure.Messaging.ServiceBus;
using ZALBEFEN.DataSync.Sources.Messaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets.Messaging.AzureBus
{
    public class AzBusWriteOperation : BaseMessagingWriteOperation, IMessagingOperation
    {
        /// <summary>
        /// Receives warnings about keys that could not be set and payloads too large for any batch.
        /// </summary>
        public event ExecutionDebugOutputDelegate OnOutput;

        public int MAX_BATCH_COUNT => 1000;

        /// <summary>
        /// These stay null with the parameterless constructor, so Send can only run on an instance
        /// built with the other one.
        /// </summary>
        private protected AzBusConnection _connection = null;
        private protected AzBusMessagingOptions _options = null;

        public AzBusWriteOperation()
        {
        }

        public AzBusWriteOperation(
            IMessagingConnection connection,
            AzBusMessagingOptions options,
            CancellationToken token)
        {
            // The connection must be an AzBusConnection, or the cast throws.
            _connection = (AzBusConnection)connection;
            _options = options;
            _token = token;
        }

        public object BuildMessageObject(string payload, DataRow dr)
        {
            // Returns a hydrated payload built from the row only in passthrough mode, otherwise
            // null.
            return IsPassthrough ? PayloadTransformation.HydrateToMessagePayload(dr) : null;
        }

        public object Build(MessagePayload payload)
        {
            ServiceBusMessage message = new ServiceBusMessage();

            message.Body = BinaryData.FromBytes(payload.Content);

            if (payload.Metadata != null)
                foreach (var kvp in payload.Metadata)
                {
                    // Lower-casing makes "MessageId" and "messageid" reach the same case.
                    var lurl = kvp.Key.ToLower();

                    try
                    {
                        switch (lurl)
                        {
                            case "contenttype":
                                message.ContentType = kvp.Value.ToString();
                                break;

                            case "correlationid":
                                message.CorrelationId = kvp.Value.ToString();
                                break;

                            case "messageid":
                                message.MessageId = kvp.Value.ToString();
                                break;

                            case "partitionkey":
                                message.PartitionKey = kvp.Value.ToString();
                                break;

                            case "replyto":
                                message.ReplyTo = kvp.Value.ToString();
                                break;

                            case "replytosessionid":
                                message.ReplyToSessionId = kvp.Value.ToString();
                                break;

                            case "sessionid":
                                message.SessionId = kvp.Value.ToString();
                                break;

                            case "subject":
                                message.Subject = kvp.Value.ToString();
                                break;

                            case "to":
                                message.To = kvp.Value.ToString();
                                break;

                            case "transactionpartitionkey":
                                message.TransactionPartitionKey = kvp.Value.ToString();
                                break;

                            default:
                                // Unrecognised metadata keys carry the prefix, which keeps them
                                // apart from headers with the same name.
                                message.ApplicationProperties.Add(_metaPrefix + kvp.Key, kvp.Value);
                                break;

                        }
                    }
                    catch (Exception e)
                    {
                        // A failed key, such as a duplicate application property, is reported and
                        // skipped, and the rest of the message is still built.
                        FailedSettingKey(OnOutput, _metaPrefix + kvp.Key, e);
                    }
                }

            if (payload.Headers != null)
                foreach (var kvp in payload.Headers)
                {
                    try
                    {
                        // Headers are added without the prefix, so a header that repeats an
                        // earlier key fails here and is reported.
                        message.ApplicationProperties.Add(kvp.Key, kvp.Value);
                    }
                    catch (Exception e)
                    {
                        FailedSettingKey(OnOutput, kvp.Key, e);
                    }
                }

            return message;
        }

        public void Send(List<dynamic> payloadArray, int timeout)
        {
            // A timeout of zero means five seconds per attempt, with up to three retries spaced
            // five seconds apart.
            if (timeout == 0)
                timeout = 5;

            //first we need a client for the connection
            var options = new ServiceBusClientOptions
            {
                RetryOptions = new ServiceBusRetryOptions
                {
                    TryTimeout = TimeSpan.FromSeconds(timeout),
                    Delay = TimeSpan.FromSeconds(5), // retry delay time.
                    MaxRetries = 3,
                    Mode = ServiceBusRetryMode.Fixed
                }
            };

            var client = new ServiceBusClient(
                _connection.ConnectionString,
                options);

            var queue = _connection.QueueNameToUse(_options.QueueOrTopicName);

            // Keeps only the part before a colon, so "orders:sub1" becomes "orders"; a colon in
            // the first position is left alone.
            if (queue.IndexOf(':') > 0)
                queue = queue.Split(':')[0];

            // Only the first element's row is used to resolve the queue name, so the list must not
            // be empty and all messages go to that one queue.
            var dr = payloadArray[0] is PayloadContainer ? ((PayloadContainer)payloadArray[0]).DataRow : null;
            if (dr != null)
                queue = BaseTargetSystem.ParseRaw(queue, dr);

            // The sender and client are disposed in the finally block at the end, but an exception
            // while batching leaves that block unreached.
            var sender = client.CreateSender(queue);

            //this queue is fixed into one topic/queue; a new batch is started whenever the current one fills
            var batch = sender.CreateMessageBatchAsync(_token).GetAwaiter().GetResult();

            // now add the messages to the batch.
            for (var i = 1; i <= payloadArray.Count; i++)
            {
                //if there is metadata in the options, it needs to override the settings in the message.
                // Create a message that we can send. UTF-8 encoding is used when providing a string.
                var record = (PayloadContainer)payloadArray[i - 1];

                var dataRow = record.DataRow;
                // A MessagePayload goes through Build; any other value is passed to the
                // ServiceBusMessage constructor, and because it is dynamic the overload is chosen
                // at runtime from its actual type.
                ServiceBusMessage message = record.Message is MessagePayload ? Build(record.Message) : new ServiceBusMessage(record.Message);

                // Option values replace what the payload metadata set, but only when they are
                // non-empty.
                if (!string.IsNullOrEmpty(_options.MessageId)) message.MessageId = _options.MessageId;
                if (!string.IsNullOrEmpty(_options.Subject)) message.Subject = _options.Subject;
                if (!string.IsNullOrEmpty(_options.To)) message.To = _options.To;
                if (!string.IsNullOrEmpty(_options.ReplyTo)) message.ReplyTo = _options.ReplyTo;
                if (!string.IsNullOrEmpty(_options.CorrelationId)) message.CorrelationId = _options.CorrelationId;

                // Each field is resolved against the row, and when resolving the message ID gives
                // null, a new GUID is used so every message has an ID.
                message.MessageId = BaseTargetSystem.ParseRaw(message.MessageId, dataRow) ?? Guid.NewGuid().ToString();
                message.Subject = BaseTargetSystem.ParseRaw(message.Subject, dataRow);
                message.To = BaseTargetSystem.ParseRaw(message.To, dataRow);
                message.ReplyTo = BaseTargetSystem.ParseRaw(message.ReplyTo, dataRow);
                message.CorrelationId = BaseTargetSystem.ParseRaw(message.CorrelationId, dataRow);

                // A message that does not fit causes the current batch to be sent and a new one
                // started. A message too large even for an empty batch is dropped with a warning.
                // The counter starts at 1 so the warning uses 1-based positions.
                if (!batch.TryAddMessage(message))
                {
                    // A full batch is sent and replaced before the same message is tried again in
                    // a fresh, empty batch.
                    if (batch.Count > 0)
                    {
                        sender.SendMessagesAsync(batch, _token).GetAwaiter().GetResult();
                        batch.Dispose();
                        batch = sender.CreateMessageBatchAsync(_token).GetAwaiter().GetResult();
                    }

                    // Failing a second time means the message cannot fit even in an empty batch,
                    // so it is dropped and the loop goes on.
                    if (!batch.TryAddMessage(message))
                    {
                        // if it is too large for the batch
                        OnOutput?.Invoke(null, null, MessageLevel.Warning, $"Payload {i} is too large to fit in the batch.");
                    }
                }
            }

            try
            {

                // Use the sender to send the batch of messages to the Service Bus queue
                sender.SendMessagesAsync(batch, _token).GetAwaiter().GetResult();

            }
            finally
            {
                // Errors during disposal are swallowed so they cannot hide an exception thrown by
                // the final send.
                try
                {
                    sender.DisposeAsync().GetAwaiter().GetResult();
                    client.DisposeAsync().GetAwaiter().GetResult();
                }
                catch { }
            }
        }
    }
}
