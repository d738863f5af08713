/*
 * Holds the settings for sending to an Azure Event Hub, read from a JSON string, and checks that
 * the service can be reached with them. Load must run first, directly or through the string
 * constructor, so TryConnection has a connection string, hub name and retry values. TryConnection
 * builds a producer client with fixed-interval retries, asks for the hub's properties and lets any
 * failure propagate.
 */
using Azure.Messaging.EventHubs;
using Azure.Messaging.EventHubs.Producer;
using Newtonsoft.Json;
using System;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets.Messaging.AzureEventHub
{
    public class AzEventHubConnection : BaseAzureConnection, IMessagingConnection
    {
        public AzEventHubConnection() { }
        public AzEventHubConnection(string connectionString)
        {
            Load(connectionString);
        }

        public string EventHubName { get; set; }
        public int MaxRetries { get; set; }
        /// <summary>
        /// Read as seconds when building the retry options.
        /// </summary>
        public int RetryDelay { get; set; }

        string DefaultPartitionIds { get { return "0,1"; } }

        public string ConsumerGroupName { get; set; }	

        public void Load(string connectionString)
        {
            // The JSON must carry connectionString, eventHubName, maxRetries and retryDelay; if
            // one is missing, ToString on null throws, and a non-numeric retry value makes
            // int.Parse throw.
            dynamic connectionStringInfo = JsonConvert.DeserializeObject(connectionString);

            Service = "azeventhub";
            ConnectionString = connectionStringInfo.connectionString.ToString();
            EventHubName = connectionStringInfo.eventHubName.ToString();
            MaxRetries = int.Parse(connectionStringInfo.maxRetries.ToString());
            RetryDelay = int.Parse(connectionStringInfo.retryDelay.ToString());

            // An absent or empty consumerGroupName falls back to "$Default", the consumer group
            // every Event Hub has.
            ConsumerGroupName = connectionStringInfo.consumerGroupName != null ? connectionStringInfo.consumerGroupName.ToString() : "";
            if (string.IsNullOrEmpty(ConsumerGroupName))
                ConsumerGroupName = "$Default";
        }

        public void TryConnection()
        {
            // A default token is never cancelled, so only the retry settings bound the wait.
            CancellationToken cancellationToken = new CancellationToken();
            EventHubProducerClientOptions clientOptions = new EventHubProducerClientOptions
            {
                ConnectionOptions = new EventHubConnectionOptions()
                {
                    TransportType = EventHubsTransportType.AmqpTcp,
                },
                RetryOptions = new EventHubsRetryOptions()
                {
                    Delay = TimeSpan.FromSeconds(RetryDelay),
                    MaximumRetries = MaxRetries,
                    TryTimeout = TimeSpan.FromSeconds(5),
                    Mode = EventHubsRetryMode.Fixed,
                }
            };

            string eventHubName = EventHubName;
            bool skipEventHubNameCheck = false;
            // Without a hub name, a placeholder is used so the namespace credentials can still be
            // tested.
            if (string.IsNullOrEmpty(eventHubName))
            {
                skipEventHubNameCheck = true;
                eventHubName = "TEST";
            }

            EventHubProducerClient client = new EventHubProducerClient(ConnectionString, eventHubName, clientOptions);

            //  Test the connection
            try
            {
                EventHubProperties eventHubProperties = client.GetEventHubPropertiesAsync(cancellationToken).GetAwaiter().GetResult();
            }
            catch (Exception err)
            {
                // ResourceNotFound for the placeholder hub means the namespace answered, so it
                // counts as success.
                if (err is EventHubsException && ((EventHubsException)err).Reason == EventHubsException.FailureReason.ResourceNotFound && skipEventHubNameCheck)
                {
                    return;
                }
                throw;
            }

        }
    }
}
