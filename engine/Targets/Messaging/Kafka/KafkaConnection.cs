/*
 * Holds Kafka connection settings parsed from a JSON connection string and turns them into
 * Confluent.Kafka consumer, producer and admin client configs. Load fills the properties, so it,
 * or setting the properties directly, must happen before any Build method, GetTopics or
 * TryConnection reads them. Every config built here passes through ApplySecuritySettings, so all
 * clients share the same protocol and credentials. TryConnection checks TCP reachability of the
 * first bootstrap server, then produces one test message and waits for its result.
 */
using System;
using System.Collections.Generic;
using Confluent.Kafka;
using Newtonsoft.Json;
using ZALBEFEN.DataSync.Sources;

namespace ZALBEFEN.DataSync.Targets.Messaging.Kafka
{
    public class KafkaConnection : IMessagingConnection
    {
        public KafkaConnection()
        {
        }

        /// <summary>
        /// Parses at construction, so malformed JSON or a missing key throws here rather than on
        /// first use.
        /// </summary>
        public KafkaConnection(string connectionString) 
        {
            Load(connectionString);
        }

        public string Service { get; set; }
        public string Servers { get; set; }
        public string TopicName { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public int MaxRetries { get; set; }
        public int RetryDelay { get; set; }
        public int AuthenticationMode { get; set; }
        public int Mechanism { get; set; }
        public int Compression { get; set; }
        public int MessageTimeoutSec { get; set; }
        public int Partitioner { get; set; }

        // Default consumer group (used if per-target MessagingOptions.MessagingGroupName is empty)
        public string DefaultConsumerGroup { get; set; }

        public void Load(string connectionString)
        {
            // Set before parsing, so every Load call resets the default group even if it was
            // changed earlier.
            DefaultConsumerGroup = "datazengroup";

            // Each key read below must exist; a missing key gives null and the ToString call
            // throws. Numbers go through their string form, so both 5 and "5" parse to 5, while a
            // non-integer value throws FormatException.
            dynamic obj = JsonConvert.DeserializeObject(connectionString);

            Service            = "kafka";
            Servers            = obj.servers.ToString();
            UserId             = obj.userId.ToString();
            TopicName          = obj.topicName.ToString();
            Password           = obj.password.ToString();
            MaxRetries         = int.Parse(obj.maxRetries.ToString());
            RetryDelay         = int.Parse(obj.retryDelay.ToString());
            AuthenticationMode = int.Parse(obj.authMode.ToString());
            Mechanism          = int.Parse(obj.mechanism.ToString());
            Compression        = int.Parse(obj.compression.ToString());
            MessageTimeoutSec  = int.Parse(obj.msgTimeout.ToString());
            // Not read from the JSON, so it is always 0 after Load.
            Partitioner        = 0;

            // Only zero is replaced: msgTimeout 0 becomes 60, which the producer config turns into
            // 60000 ms; a negative value is kept.
            if (MessageTimeoutSec == 0) MessageTimeoutSec = 60;
            // A negative mode becomes 0, which ApplySecuritySettings treats as SASL over
            // plaintext.
            if (AuthenticationMode < 0) AuthenticationMode = 0;
            if (Mechanism < 0) Mechanism = 0;
            if (Compression < 0) Compression = 0;
        }

        /// <summary>
        /// Build a consumer config for peek/consume operations.
        /// </summary>
        /// <param name="peekOnly">If true, auto-commit is disabled so messages are not consumed.</param>
        /// <param name="options">Per-target messaging options — group name is used if set.</param>
        public ConsumerConfig BuildConsumerConfig(bool peekOnly = true, MessagingOptions options = null)
        {
            // GroupId falls back to DefaultConsumerGroup when options is null or its name is
            // empty. Earliest makes a group with no committed offset start at the oldest message,
            // and with auto offset store off, offsets are stored only when the caller stores them
            // explicitly.
            var config = new ConsumerConfig
            {
                BootstrapServers    = Servers,
                GroupId             = options != null && !string.IsNullOrEmpty(options.MessagingGroupName)
                                        ? options.MessagingGroupName
                                        : DefaultConsumerGroup,
                AutoOffsetReset     = AutoOffsetReset.Earliest,
                EnableAutoCommit    = !peekOnly,
                EnableAutoOffsetStore = false
            };

            ApplySecuritySettings(config);
            return config;
        }

        /// <summary>
        /// Build a producer config for writing messages to Kafka.
        /// </summary>
        public ProducerConfig BuildProducerConfig()
        {
            // Seconds become milliseconds, e.g. RetryDelay 2 gives RetryBackoffMs 2000.
            // Compression and Partitioner are cast straight to the library enums, so the stored
            // integers must follow their numbering.
            var config = new ProducerConfig
            {
                BootstrapServers        = Servers,
                MessageTimeoutMs        = MessageTimeoutSec * 1000,
                RetryBackoffMs          = RetryDelay * 1000,
                MessageSendMaxRetries   = MaxRetries,
                CompressionType         = (CompressionType)Compression,
                Partitioner            = (Confluent.Kafka.Partitioner)Partitioner
            };

            ApplySecuritySettings(config);
            return config;
        }

        /// <summary>
        /// Takes object so one routine serves consumer, producer and admin configs, with dynamic
        /// resolving the properties at run time. Mode 0 gives SASL over plaintext, mode 1 SASL over
        /// SSL, and any other value the plain protocol; every branch sets the same credentials and
        /// the PLAIN mechanism.
        /// </summary>
        private void ApplySecuritySettings(object config)
        {
            switch (AuthenticationMode)
            {
                case 0:
                    dynamic basicConfig = config;
                    basicConfig.SecurityProtocol = SecurityProtocol.SaslPlaintext;
                    basicConfig.SaslUsername     = UserId;
                    basicConfig.SaslPassword     = Password;
                    basicConfig.SaslMechanism    = SaslMechanism.Plain;
                    break;

                case 1:
                    dynamic sslConfig = config;
                    sslConfig.SecurityProtocol = SecurityProtocol.SaslSsl;
                    sslConfig.SaslUsername     = UserId;
                    sslConfig.SaslPassword     = Password;
                    sslConfig.SaslMechanism    = SaslMechanism.Plain;
                    break;

                default:
                    dynamic plainConfig = config;
                    plainConfig.SecurityProtocol = SecurityProtocol.Plaintext;
                    plainConfig.SaslUsername     = UserId;
                    plainConfig.SaslPassword     = Password;
                    plainConfig.SaslMechanism    = SaslMechanism.Plain;
                    break;
            }
        }

        public List<string> GetTopics()
        {
            var topics = new List<string>();

            var adminConfig = new AdminClientConfig { BootstrapServers = Servers };
            ApplySecuritySettings(adminConfig);

            using (var admin = new AdminClientBuilder(adminConfig).Build())
            {
                // Asks the broker for cluster metadata with a 10-second timeout and returns the
                // name of every topic it reports.
                var metadata = admin.GetMetadata(TimeSpan.FromSeconds(10));
                foreach (var topic in metadata.Topics)
                {
                    topics.Add(topic.Topic);
                }
            }

            return topics;
        }

        /// <summary>Test the connection by checking endpoint reachability and sending a test message.</summary>
        public void TryConnection()
        {
            string testTopic = TopicName;
            if (string.IsNullOrEmpty(testTopic))
            {
                // Used when no topic is configured, so the test message still has a destination.
                testTopic = "test";
            }

            var producerConfig = BuildProducerConfig();

            // Test TCP reachability first
            try
            {
                // Only the first comma-separated entry is tested, with port 443 passed alongside
                // it.
                var firstServer = producerConfig.BootstrapServers.Split(',')[0];
                MessagingConnectionManager.TryTCPConnection(firstServer, 443);
            }
            catch (Exception ex)
            {
                // Wraps the failure so the caller sees a fixed explanation followed by the
                // underlying message.
                throw new Exception("Failed to establish a TCP connection to the target endpoint/port. " +
                                    Environment.NewLine + Environment.NewLine + ex.Message);
            }

            using (var producer = new ProducerBuilder<Null, string>(producerConfig).Build())
            {
                try
                {
                    // Blocks by spinning until the delivery result arrives, which the producer's
                    // message timeout bounds.
                    var task = producer.ProduceAsync(testTopic,
                        new Message<Null, string> { Value = "test" });

                    while (!task.IsCompleted) System.Threading.Thread.SpinWait(1000);

                    if (task.Status == System.Threading.Tasks.TaskStatus.Faulted)
                    {
                        // task.Exception is an AggregateException wrapping the delivery failure.
                        throw task.Exception;
                    }
                }
                catch (ProduceException<Null, string>)
                {
                    // Rethrows with the original stack trace intact.
                    throw;
                }
            }
        }
    }
}
