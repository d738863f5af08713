/*
 * Publishes a batch of payloads to RabbitMQ using the connection settings and options given to the
 * three-argument constructor. With the parameterless constructor, _connection and _options stay
 * null. Send opens a connection and channel for the whole batch. For each payload it works out the
 * row's routing keys and publishes once per comma-separated key. Before each publish it calls
 * SetChannelProperties to declare the exchange or queue, then BuildMessageProperties to layer
 * option values, payload metadata and payload headers into the message properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;

using ZALBEFEN.DataSync.Sources.Messaging;

using RabbitMQ.Client;

namespace ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ
{
    public class RabbitMQOperation : BaseMessagingWriteOperation, IMessagingOperation
    {

        #region "Local Properties"

        /// <summary>
        /// Passed to FailedSettingKey when a metadata or header value cannot be applied to the
        /// message properties.
        /// </summary>
        public event ExecutionDebugOutputDelegate OnOutput;

        public int MAX_BATCH_COUNT { get { return 1000; } }

        private protected RabbitMQConnection _connection = null;
        private protected MessagingOptionsRabbitMQ _options = null;

        #endregion

        #region "Constructors"

        public RabbitMQOperation()
        {
        }

        public RabbitMQOperation(IMessagingConnection connection, MessagingOptionsRabbitMQ options, CancellationToken token)
        {
            // A direct cast, so a connection of any other type throws InvalidCastException here.
            _connection = (RabbitMQConnection) connection;
            _options = options;
            _token = token;
        }
        #endregion

        #region "Interface Methods"

        public object BuildMessageObject(string payload, DataRow dr)
        {
            // The payload argument is not read: in passthrough mode the row is hydrated into a
            // message payload, otherwise the result is null.
            return (IsPassthrough ? PayloadTransformation.HydrateToMessagePayload(dr) : null);
        }

        public void Send(List<object> payloadArray, int timeout)
        {
            // Only zero is replaced, so 0 means a 5-second socket write timeout, while any other
            // value is used as given in seconds.
            if (timeout == 0) timeout = 5;

            //Set routing key!
            string routingKey = _options.RoutingKey;
            string exchange = _connection.Exchange;
            string exchangeType = _connection.ExchangeType;
            string replyTo = _options.ReplyTo;
            // For example, 0 becomes "0", which BuildMessageProperties parses to 0 and so sets no
            // per-message expiration.
            string expiration = _options.Expiration.ToString();
            // Empty becomes null, and a null AppId stays null because the ?. comparison is false.
            string appId = (_options.AppId?.Length == 0 ? null : _options.AppId);
            string priority = _options.Priority.ToString();
            string messageId = (string.IsNullOrEmpty(_options.MessageId) ? null : _options.MessageId);
            string userId = _connection.UserId;
            string password = _connection.Password;
            string hostName = _connection.HostName;
            string queueName = _connection.QueueName;
            // Turned into "1" or "0" here and matched back against "1", "true" and "yes" below, so
            // persistMsg ends up equal to _options.Persist.
            string persist = (_options.Persist ? "1" : "0");

            //check for routing used in 'direct' or 'topic'
            if (exchangeType.Trim() == "")
            {
                // On the default exchange a message is routed by queue name, so a missing routing
                // key falls back to the connection's queue.
                if (string.IsNullOrEmpty(routingKey)) routingKey = queueName;
            }
            else if (exchangeType.ToLower().Trim() == "fanout")
            {
                //used by fanout exchanges
                routingKey = "";
            }

            // Checked only after the routing key is resolved, and before any connection is opened.
            if (string.IsNullOrEmpty(hostName) || string.IsNullOrEmpty(queueName))
            {
                throw new Exception("Hostname and/or queue name is not defined.");
            }

            var factory = new ConnectionFactory()
            {
                HostName = hostName,
                UserName = userId,
                Password = password,
                SocketWriteTimeout = TimeSpan.FromSeconds(timeout)
            };

            // Connection and channel live only for this one batch and are disposed when it ends,
            // even when a publish throws.
            using (var connection = factory.CreateConnection())
            {
                using (var channel = connection.CreateModel())
                {
                    bool persistMsg = new[] { "1", "true", "yes" }.Contains(persist.ToLower());
                    //Send each message
                    foreach (object payload in payloadArray)
                    {
                        // Each item must be a PayloadContainer, otherwise the cast throws and the
                        // remaining items are not sent.
                        PayloadContainer pc = (PayloadContainer)payload;

                        // For a MessagePayload its Content bytes are sent and its metadata and
                        // headers can override properties. Any other message is sent as UTF-8
                        // bytes with messagePayload null, so no overrides apply.
                        MessagePayload messagePayload = (pc.Message is MessagePayload ? pc.Message : null);
                        DataRow row = pc.DataRow;
                        byte[] data = (pc.Message is MessagePayload ? messagePayload.Content : Encoding.UTF8.GetBytes(((PayloadContainer)payload).Message));

                        string rowRoutingKey = BaseTargetSystem.ParseRaw(routingKey, row);
                        // For example, "orders, audit" gives two publishes, to "orders" and
                        // "audit". A null result becomes a single empty key.
                        var routingKeys = (rowRoutingKey ?? "").Split(',');
                        foreach (var item in routingKeys)
                        {
                            // Runs once per key because, with no exchange, the key itself is the
                            // queue name that must be declared.
                            SetChannelProperties(_connection, channel, item.Trim(), _options.Expiration);

                            //get variable-based properties set as needed
                            string appId2 = BaseTargetSystem.ParseRaw(appId, row);
                            string messageId2 = BaseTargetSystem.ParseRaw(messageId, row);
                            if(messageId2 == null)
                            {
                                // A fresh GUID is made per publish, so one row sent to two keys
                                // gets two different message ids.
                                messageId2 = Guid.NewGuid().ToString();
                            }
                            string replyTo2 = BaseTargetSystem.ParseRaw(replyTo, row);
                            IBasicProperties basicProperties = BuildMessageProperties(channel, messagePayload
                                , persistMsg, replyTo2, priority, messageId2, expiration, appId2);

                            //send to exchange to queue
                            channel.BasicPublish(exchange, item.Trim(), basicProperties, data);
                        }
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Sets properties in three layers where each later layer wins: first the option values
        /// passed in, then the payload's Metadata, then its Headers. A MessageId that is still
        /// empty at the end gets a new GUID.
        /// </summary>
        private protected IBasicProperties BuildMessageProperties(IModel channel, object payload, bool persistMsg, string replyTo, string priority, string messageId, string msgExpiration, string appId)
        {
            //basicProperties
            IBasicProperties basicProperties = channel.CreateBasicProperties();
            basicProperties.Persistent = persistMsg;
            if (!string.IsNullOrEmpty(replyTo)) basicProperties.ReplyTo = replyTo;
            // Throws FormatException or OverflowException (e.g. "300") outside the try blocks, so
            // the error ends the whole Send.
            basicProperties.Priority = Convert.ToByte(priority);
            basicProperties.MessageId = messageId;
            //msgExpiration can come from options or from dataSync.x.expiration
            if (msgExpiration != null)
            {
                //msgExpiration is in milliseconds, not seconds!
                int timeInMSec = 0;
                // A failed parse leaves 0, so non-numeric values or values beyond Int32 set no
                // expiration. "60000" sets Expiration to "60000".
                Int32.TryParse(msgExpiration, out timeInMSec);
                if (timeInMSec > 0) basicProperties.Expiration = timeInMSec.ToString();
            }
            if (!string.IsNullOrEmpty(appId)) basicProperties.AppId = appId;

            //Check to see if message has settings that override defaults
            if(payload is MessagePayload)
            {
                MessagePayload messagePayload = (MessagePayload)payload;
                if(messagePayload.Metadata != null)
                {
                    foreach (var prop in messagePayload.Metadata)
                    {
                        // Keys are matched in lower case, but unknown keys keep their original
                        // case in the header name.
                        string kname = prop.Key.ToLower();
                        object val = prop.Value;
                        try
                        {
                            switch (kname)
                            {
                                //table 1 are known properties of IBasicProperties
                                case "contentencoding":  //string
                                    basicProperties.ContentEncoding = val.ToString();
                                    break;
                                case "deliverymode":
                                    // An unboxing cast, so a value boxed as int rather than byte
                                    // throws InvalidCastException. The catch below reports it and
                                    // the loop goes on to the next key.
                                    basicProperties.DeliveryMode = (byte)val;
                                    break;
                                case "expiration":
                                    basicProperties.Expiration = val.ToString();
                                    break;
                                case "persistent":
                                    basicProperties.Persistent = (bool)val;
                                    break;
                                case "priority":
                                    basicProperties.Priority = (byte)val;
                                    break;
                                case "userid":
                                    basicProperties.UserId = val.ToString();
                                    break;
                                default:
                                    //everything else goes into Header
                                    if (basicProperties.Headers == null) basicProperties.Headers = new Dictionary<string, object>();
                                    // Unknown metadata keys are stored with _metaPrefix in front.
                                    // A duplicate name throws ArgumentException from Add, which is
                                    // reported like any other failure.
                                    basicProperties.Headers.Add(_metaPrefix + prop.Key, val);
                                    break;
                            }

                        }
                        catch (Exception ex)
                        {
                            // A failing key is only reported, and the message is still published
                            // with the properties set so far.
                            FailedSettingKey(OnOutput, prop.Key, ex);
                        }
                    }

                }
                // Handled after Metadata, so for example a "messageid" header replaces a message
                // id set from options or metadata.
                if(messagePayload.Headers != null)
                {
                    foreach (var prop in messagePayload.Headers)
                    {
                        string kname = prop.Key.ToLower();
                        object val = prop.Value;
                        try
                        {
                            switch (kname)
                            {
                                //table 3 are known properties of IBasicProperties
                                case "appid":   //string
                                    basicProperties.AppId = val.ToString();
                                    break;
                                case "messageid":   //string
                                    basicProperties.MessageId = val.ToString();
                                    break;
                                case "replyto":   //string
                                    basicProperties.ReplyTo = val.ToString();
                                    break;
                                case "contenttype":   //string
                                    basicProperties.ContentType = val.ToString();
                                    break;
                                case "correlationid":   //string
                                    basicProperties.CorrelationId = val.ToString();
                                    break;
                                default:
                                    //everything else goes into Header
                                    if (basicProperties.Headers == null) basicProperties.Headers = new Dictionary<string, object>();
                                    // Added without the prefix, so a header whose key equals a
                                    // prefixed metadata name collides and is reported as a
                                    // failure.
                                    basicProperties.Headers.Add(prop.Key, val);
                                    break;
                            }

                        }
                        catch (Exception ex)
                        {
                            FailedSettingKey(OnOutput, prop.Key, ex);
                        }
                    }

                }
            }
            else
            {
            }

            //Check for empty MessageID...if not set, generate a random one
            if (string.IsNullOrEmpty(basicProperties.MessageId)) basicProperties.MessageId = Guid.NewGuid().ToString();
            return basicProperties;
        }

        #region "helpers"

        //special parameters that may be different depending on how we send...
        internal static void SetChannelProperties(RabbitMQConnection connection, IModel channel, string queueName, long expiration = 0)
        {
            //the connection doesn't know the queue (destination.y), so we must pass it for QueueDeclare

            Dictionary<string, object> args = null;

            // Declares what the broker needs before a publish: the exchange when one is set,
            // otherwise the queue named by the routing key passed in.
            string exchange = connection.Exchange;
            string exchangeType = connection.ExchangeType;
            // Compared lower-cased but not trimmed, so an empty type passes while " fanout "
            // throws here even though Send trims it.
            if (!(new[] { "", "direct", "fanout", "topic" }.Contains(exchangeType.ToLower()))) throw new Exception("Exchange type is not supported.");

            bool durable = connection.Durable;
            bool exclusive = connection.Exclusive;
            bool autoDelete = connection.AutoDelete;
            string dlx = connection.DLX;
            string dlxr = connection.DLXR;

            // Zero or negative expiration leaves args null, so nothing but the dead-letter
            // settings can add arguments.
            if (expiration > 0)
            {
                args = new Dictionary<string, object>();
                //expiration is in millisec
                args.Add("x-message-ttl", expiration);
            }

            //if exchange is defined, use it
            if (!string.IsNullOrEmpty(exchange))
            {
                // Unlike the queue branch below, an empty dead-letter exchange name is still added
                // here. No queue is declared or bound in this branch.
                if(dlx != null)
                {
                    if (args == null) args = new Dictionary<string, object>();
                    args.Add("x-dead-letter-exchange", dlx);
                    if (dlxr != null) args.Add("x-dead-letter-routing-key", dlxr);
                }
                channel.ExchangeDeclare(exchange, exchangeType.ToLower(), durable, autoDelete, args);
            }
            else
            {
                if (!string.IsNullOrEmpty(dlx))
                {
                    if (args == null) args = new Dictionary<string, object>();
                    args.Add("x-dead-letter-exchange", dlx);
                    if (dlxr != null) args.Add("x-dead-letter-routing-key", dlxr);
                }
                // queueName is the trimmed routing-key piece from Send, so each comma-separated
                // key declares its own queue.
                channel.QueueDeclare(queueName, durable, exclusive, autoDelete, args);
            }
        }
        #endregion
    }
}
