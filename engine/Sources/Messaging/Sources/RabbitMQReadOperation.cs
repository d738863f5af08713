/*
 * Reads messages from a RabbitMQ queue in two ways: a push consumer that runs until it is stopped,
 * and a one-off peek. StartRead opens a connection and a channel that stay open and registers a
 * consumer. For each delivery, the consumer converts the message to a MessagePayload, passes it to
 * EnqueueToDisk and then acknowledges it. StopRead cancels the token and that consumer and closes
 * the channel and connection. Peek opens its own short-lived connection and pulls messages with
 * BasicGet, without acknowledging them. Both paths convert deliveries through the same private
 * Build method.
 */
using System;
using System.Collections.Generic;
using System.Threading;


using ZALBEFEN.DataSync.Targets.File;
using ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ;

using ZALBEFEN.DataSync.Sources.Messaging.Storage;

using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace ZALBEFEN.DataSync.Sources.Messaging.Sources
{
    public class RabbitMQReadOperation : BaseQueueConsumerOperation, IMessagingReadOperation
    {
        /// <summary>
        /// Created unsignaled in auto-reset mode, so each Set releases exactly one waiting thread
        /// before the handle resets.
        /// </summary>
        public EventWaitHandle OnMessagesReady { get; private set; }
        /// <summary>
        /// Set to true when the consumer is cancelled, when the channel shuts down, or when
        /// StartRead fails, so a caller polling it knows to restart the read. StartRead clears it
        /// again at its start.
        /// </summary>
        public bool ReinitializeConnection { get; private set; }

        /// <summary>
        /// ConsumerTag is assigned only after BasicConsume succeeds and is cleared by StopRead, so
        /// this is true exactly while a consumer is registered.
        /// </summary>
        public bool IsRunning { get { return (ConsumerTag != null); } }

        internal string ConsumerTag { get; private set; }
        internal IConnection QueueConnection { get; private set; }
        internal IModel QueueChannel { get; private set; }


        public RabbitMQReadOperation(RabbitMQConnection connection, MessagingOptions options)
        {
            HasHeaders = true;
            HasMetadata = true;
            UsesGroupId = false;

            QueueDisplayName = "Queue Name:";

            // These names match the keys that Build adds to Metadata. "ConsumerTag" is added only
            // for pushed deliveries, not for messages returned by Peek.
            MetadataList = new string[] { "AppId", "ConsumerTag", "ContentEncoding", "ContentType", "CorrelationId", "DeliveryMode",
                "DeliveryTag", "Exchange", "Expiration", "MessageId", "Persistent", "Priority", "ProtocolClassId", "ProtocolClassName",
                "Redelivered", "ReplyTo", "RoutingKey", "Timestamp", "UserId" };


            _connection = connection;
            Options = options;

            LastFlushDateMarker = DateTime.UtcNow;

            OnMessagesReady = new EventWaitHandle(false, EventResetMode.AutoReset);
        }

        internal override void AckMessages(MessagePayload[] messages)
        {
            base.AckMessages(messages);
        }


        public void StartRead(BatchDataQueue storageQueue, CancellationTokenSource token)
        {
            try
            {
                ReinitializeConnection = false;

                Token = token;
                // A null or already-cancelled token is replaced with a new one, so restarting
                // after StopRead does not begin in a cancelled state.
                if ((Token == null) || Token.IsCancellationRequested) { Token = new CancellationTokenSource(); }

                _storageQueue = storageQueue;

                string username = ((RabbitMQConnection)_connection).UserId;
                string password = ((RabbitMQConnection)_connection).Password;
                string hostname = ((RabbitMQConnection)_connection).HostName;
                string queueName = ((RabbitMQConnection)_connection).QueueName;
                // A non-empty QueueNameOverride in the options takes precedence over the queue
                // named on the connection.
                if (!string.IsNullOrEmpty(Options.QueueNameOverride)) { queueName = Options.QueueNameOverride; }

                if (string.IsNullOrEmpty(hostname) || string.IsNullOrEmpty(queueName)) { throw new Exception("Hostname and/or queue name is not defined."); }

                ConnectionFactory factory = new ConnectionFactory() { HostName = hostname, UserName = username, Password = password };

                QueueConnection = factory.CreateConnection();
                QueueChannel = QueueConnection.CreateModel();

                // Any failure while applying channel properties is ignored, so consuming still
                // proceeds on the default channel settings.
                try { RabbitMQOperation.SetChannelProperties((RabbitMQConnection)_connection, QueueChannel, queueName); } catch { }

                EventingBasicConsumer consumer = new EventingBasicConsumer(QueueChannel);
                consumer.Received += (ch, ea) =>
                {
                    MessagePayload message = Build(queueName, ea);
                    EnqueueToDisk(message);
                    // The ack is sent only after EnqueueToDisk returns. The delivery tag is
                    // recovered by parsing MessageTagOrId, which Build filled with
                    // DeliveryTag.ToString().
                    QueueChannel.BasicAck(ulong.Parse(message.MessageTagOrId), false);
                };
                consumer.ConsumerCancelled += (ch, ea) =>
                {
                    ReinitializeConnection = true;
                };
                consumer.Shutdown += (ch, ea) =>
                {
                    ReinitializeConnection = true;
                };
                consumer.Unregistered += (ch, ea) =>
                {
                };

                // Passing false for autoAck leaves every delivery unacknowledged until the
                // Received handler acks it.
                ConsumerTag = QueueChannel.BasicConsume(queueName, false, consumer);
            }
            catch (Exception ex)
            {
                // The failure is recorded for callers, and a partly opened channel or connection
                // is closed before the exception is rethrown. ConsumerTag stays null, so IsRunning
                // stays false.
                ReinitializeConnection = true;
                LastException = ex;

                try { if (QueueChannel != null) { QueueChannel.Close(); } } catch { }
                try { if (QueueConnection != null) { QueueConnection.Close(); } } catch { }

                throw ex;
            }
        }

        public void StopRead()
        {
            if (IsRunning)
            {
                // The token is cancelled first. Cancelling the consumer and closing the channel
                // and connection are then each guarded separately, so an error in one step does
                // not skip the others.
                if (!Token.IsCancellationRequested) { Token.Cancel(); }

                try { QueueChannel.BasicCancel(ConsumerTag); } catch { }

                try { if (QueueChannel != null) { QueueChannel.Close(); } } catch { }
                try { if (QueueConnection != null) { QueueConnection.Close(); } } catch { }
            }

            // This is cleared even when nothing was running, which leaves the object ready for
            // another StartRead.
            ConsumerTag = null;
        }



        /// <summary>
        /// Typed dynamic so it accepts both a BasicDeliverEventArgs from the consumer and a
        /// BasicGetResult from Peek. Members that both types share, such as Body, DeliveryTag,
        /// RoutingKey, Exchange and Redelivered, are resolved at runtime.
        /// </summary>
        private MessagePayload Build(string queueName, dynamic result)
        {
            if (result == null) { return null; }

            var resultMessage = result;

            IBasicProperties properties = resultMessage.BasicProperties;


            MessagePayload message = new MessagePayload()
            {
                Content = resultMessage.Body.ToArray(),

                SourceQueue = "RABBITMQ",
                QueueName = queueName,

                AppId = properties.AppId,
                ContentType = properties.ContentType,
                CorrelationId = properties.CorrelationId,
                EnqueuedTime = DateTimeOffset.MinValue,
                Formatter = null,
                MessageId = properties.MessageId,
                Offset = 0,
                Persistent = properties.Persistent,
                Priority = properties.Priority,
                ReplyTo = properties.ReplyTo,

                PartitionKey = resultMessage.RoutingKey,
                SequenceNumber = 0,

                MessageTagOrId = ((((dynamic)resultMessage).DeliveryTag)).ToString(),

                Metadata = new Dictionary<string, object>(),
                Headers = new Dictionary<string, object>()
            };


            message.Metadata.Add("AppId", properties.AppId);
            // Only pushed deliveries carry a consumer tag. A BasicGetResult has none, so the key
            // is skipped for peeked messages.
            if (result is BasicDeliverEventArgs) { message.Metadata.Add("ConsumerTag", result.ConsumerTag); }
            message.Metadata.Add("ContentEncoding", properties.ContentEncoding);
            message.Metadata.Add("ContentType", properties.ContentType);
            message.Metadata.Add("CorrelationId", properties.CorrelationId);
            message.Metadata.Add("DeliveryMode", properties.DeliveryMode);
            message.Metadata.Add("DeliveryTag", resultMessage.DeliveryTag);
            message.Metadata.Add("Exchange", result.Exchange);
            message.Metadata.Add("Expiration", properties.Expiration);
            message.Metadata.Add("MessageId", properties.MessageId);
            message.Metadata.Add("Persistent", properties.Persistent);
            message.Metadata.Add("Priority", properties.Priority);
            message.Metadata.Add("ProtocolClassId", properties.ProtocolClassId);
            message.Metadata.Add("ProtocolClassName", properties.ProtocolClassName);
            message.Metadata.Add("Redelivered", result.Redelivered);
            message.Metadata.Add("ReplyTo", properties.ReplyTo);
            message.Metadata.Add("RoutingKey", result.RoutingKey);
            // Stores the AMQP timestamp as Unix time in seconds rather than as a DateTime.
            message.Metadata.Add("Timestamp", properties.Timestamp.UnixTime);
            message.Metadata.Add("UserId", GetValue(result.BasicProperties, "UserId"));


            if (properties.Headers != null)
            {
                // Header values that arrive as byte arrays are decoded as UTF-8 strings, while
                // other values are copied as they are. A header such as "source" sent as a string
                // therefore appears here as a readable string.
                foreach (KeyValuePair<string, object> header in properties.Headers) { message.Headers.Add(header.Key, header.Value is byte[] ? System.Text.Encoding.UTF8.GetString((byte[])header.Value) : header.Value); }
            }


            return message;
        }

        /// <summary>
        /// Hands the payload back as dynamic, with no conversion.
        /// </summary>
        public static dynamic Build(MessagePayload payload)
        {
            return payload;
        }


        public MessagePayload[] Peek(int count = 1)
        {
            // As in StartRead, a missing or cancelled token is replaced before use.
            if ((Token == null) || Token.IsCancellationRequested) { Token = new CancellationTokenSource(); }

            List<MessagePayload> messages = new List<MessagePayload>();

            string username = ((RabbitMQConnection)_connection).UserId;
            string password = ((RabbitMQConnection)_connection).Password;
            string hostname = ((RabbitMQConnection)_connection).HostName;
            string queueName = ((RabbitMQConnection)_connection).QueueName;

            if (!string.IsNullOrEmpty(Options.QueueNameOverride)) { queueName = Options.QueueNameOverride; }

            if (string.IsNullOrEmpty(hostname) || string.IsNullOrEmpty(queueName)) { throw new Exception("Hostname and/or queue name is not defined."); }

            ConnectionFactory factory = new ConnectionFactory() { HostName = hostname, UserName = username, Password = password };

            // The using blocks close the channel and the connection on exit. The broker then
            // requeues the messages fetched without an ack, so they remain in the queue.
            using (var queueConnection = factory.CreateConnection())
            {
                using (var queueChannel = queueConnection.CreateModel())
                {
                    // Unlike StartRead, errors here are not caught and propagate to the caller.
                    RabbitMQOperation.SetChannelProperties((RabbitMQConnection)_connection, queueChannel, queueName);

                    // Post-decrement runs the loop count times. For example, count = 3 makes at
                    // most three BasicGet calls, and the loop stops early at the first null
                    // result, meaning the queue is empty.
                    while (count-- > 0)
                    {
                        bool noAck = false;
                        BasicGetResult result = queueChannel.BasicGet(queueName, noAck);
                        if (result == null) { break; }

                        MessagePayload message = Build(queueName, result);

                        messages.Add(message);
                    }
                }
            }

            return messages.ToArray();
        }
    }
}
