using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using Confluent.Kafka;
using ZALBEFEN.DataSync.Sources.Messaging;

namespace ZALBEFEN.DataSync.Targets.Messaging.Kafka
{
    /// <summary>
    /// Produces rows to a topic. Each Send call builds its own producer from the connection's
    /// producer config, queues every message and waits until all are delivered or have failed.
    /// </summary>
    public class KafkaOperation : BaseMessagingWriteOperation, IMessagingOperation
    {
        public event ExecutionDebugOutputDelegate OnOutput;

        public int MAX_BATCH_COUNT => 5000;

        private KafkaConnection _connection = null;
        private MessagingOptionsKafka _options = null;

        public KafkaOperation() { }

        public KafkaOperation(IMessagingConnection connection, MessagingOptionsKafka options, CancellationToken token)
        {
            _connection = (KafkaConnection)connection;
            _options = options;
            _token = token;
        }

        public object BuildMessageObject(string payload, DataRow dr)
        {
            return IsPassthrough ? PayloadTransformation.HydrateToMessagePayload(dr) : null;
        }

        /// <summary>
        /// A non-empty topic in the options overrides the connection's topic.
        /// </summary>
        public string TopicNameToUse => string.IsNullOrEmpty(_options.TopicName) ? _connection.TopicName : _options.TopicName;

        /// <summary>
        /// Every payloadArray item must be a PayloadContainer. The timeout is in seconds and sets
        /// the broker request timeout; zero means 5. Delivery of each message is bounded by the
        /// connection's MessageTimeoutSec.
        /// </summary>
        public void Send(List<object> payloadArray, int timeout)
        {
            if (timeout == 0) timeout = 5;

            // The topic is resolved from the first item's row only, so the whole batch goes to
            // one topic.
            string topicName = TopicNameToUse;
            DataRow dr = ((PayloadContainer)payloadArray[0]).DataRow;
            if (dr != null) topicName = BaseTargetSystem.ParseRaw(topicName, dr);

            ProducerConfig config = _connection.BuildProducerConfig();
            config.RequestTimeoutMs = timeout * 1000;

            int failed = 0;
            string firstError = null;
            Action<DeliveryReport<string, byte[]>> onDelivery = report =>
            {
                if (report.Error.IsError)
                {
                    if (Interlocked.Increment(ref failed) == 1) firstError = report.Error.Reason;
                }
            };

            using (var producer = new ProducerBuilder<string, byte[]>(config).Build())
            {
                foreach (object payload in payloadArray)
                {
                    PayloadContainer pc = (PayloadContainer)payload;
                    // A MessagePayload sends its Content bytes. Any other message is sent as
                    // UTF-8 text.
                    byte[] data = pc.Message is MessagePayload ? ((MessagePayload)pc.Message).Content : Encoding.UTF8.GetBytes((string)pc.Message);

                    var message = new Message<string, byte[]>
                    {
                        Key = BuildKey(pc.DataRow),
                        Value = data,
                        Headers = BuildHeaders(pc.Message as MessagePayload)
                    };
                    producer.Produce(topicName, message, onDelivery);
                }

                // Returns once every message is delivered or has failed (at most
                // MessageTimeoutSec each); a cancelled token throws.
                producer.Flush(_token);
            }

            if (failed > 0)
            {
                LastResponseString = $"Kafka Error: failed to send {failed} of {payloadArray.Count} messages. First message error is: {firstError}";
                throw new Exception(LastResponseString);
            }
        }

        /// <summary>
        /// The values of the FieldKey columns, joined by KeyFieldSeparator: "Id,Region" with "|"
        /// gives "7|EU". No key columns (or no row) give a null key.
        /// </summary>
        private string BuildKey(DataRow row)
        {
            if (row == null || string.IsNullOrEmpty(_options.FieldKey)) return null;
            var values = _options.FieldKey.Split(',').Select(c => row[c.Trim()].ToString());
            return string.Join(_options.KeyFieldSeparator ?? "", values);
        }

        /// <summary>
        /// Option headers first, then the payload's headers unprefixed and its metadata under
        /// _metaPrefix. A value that can't be set is reported through FailedSettingKey.
        /// </summary>
        private Headers BuildHeaders(MessagePayload payload)
        {
            Headers headers = new Headers();
            if (_options.Headers != null)
            {
                foreach (KeyValuePair<string, string> kv in _options.Headers)
                {
                    try { headers.Add(kv.Key, kv.Value == null ? null : Encoding.UTF8.GetBytes(kv.Value)); }
                    catch (Exception ex) { FailedSettingKey(OnOutput, kv.Key, ex); }
                }
            }
            if (payload?.Headers != null)
            {
                foreach (KeyValuePair<string, object> kv in payload.Headers)
                {
                    try { headers.Add(kv.Key, ToBytes(kv.Value)); }
                    catch (Exception ex) { FailedSettingKey(OnOutput, kv.Key, ex); }
                }
            }
            if (payload?.Metadata != null)
            {
                foreach (KeyValuePair<string, object> kv in payload.Metadata)
                {
                    try { headers.Add(_metaPrefix + kv.Key, ToBytes(kv.Value)); }
                    catch (Exception ex) { FailedSettingKey(OnOutput, _metaPrefix + kv.Key, ex); }
                }
            }
            return headers;
        }

        private static byte[] ToBytes(object value)
        {
            return value is byte[] ? (byte[])value : Encoding.UTF8.GetBytes(value.ToString());
        }
    }
}
