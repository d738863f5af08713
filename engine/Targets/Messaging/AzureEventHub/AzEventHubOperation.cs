/*
 * Writes rows or prebuilt payloads to Azure Event Hubs in size-limited batches. Build turns a
 * MessagePayload into EventData, mapping known metadata keys to event fields and all other keys to
 * application properties. Send wraps each PayloadContainer this way, stamps message and
 * correlation ids, and packs the events into batches that it sends as they fill. The connection,
 * options and cancellation token come from the three-argument constructor, and Send depends on all
 * three.
 */
using Azure.Messaging.EventHubs;
using Azure.Messaging.EventHubs.Producer;
using ZALBEFEN.DataSync.Sources.Messaging;
using ZALBEFEN.DataSync.Targets.Messaging.Kafka;

using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets.Messaging.AzureEventHub
{
    public class AzEventHubOperation : BaseMessagingWriteOperation, IMessagingOperation
    {

        public int MAX_BATCH_COUNT { get { return 1000; } }



        private AzEventHubConnection _connection = null;
        private MessagingOptionsAzEventHub _options = null;


        public AzEventHubOperation()
        { }


        /// <summary>
        /// The connection must be an AzEventHubConnection or the cast throws. The token is kept for
        /// batch creation and sends.
        /// </summary>
        public AzEventHubOperation(IMessagingConnection connection, MessagingOptionsAzEventHub options, CancellationToken token)
        {
            _connection = (AzEventHubConnection)connection;
            _options = options;
            _token = token;
        }


        /// <summary>
        /// In passthrough mode the row is hydrated into a message payload; otherwise the result is
        /// null.
        /// </summary>
        public object BuildMessageObject(string payload, DataRow dr)
        {
            if (IsPassthrough)
            {
                return PayloadTransformation.HydrateToMessagePayload(dr);
            }
            else
            {
                return null;
            }
        }


        public object Build(MessagePayload payload)
        {
            EventData dz = new EventData(new System.BinaryData(payload.Content));


            if (payload.Metadata != null)
            {
                foreach (KeyValuePair<string, object> kv in payload.Metadata)
                {
                    // Keys compare case-insensitively, so "ContentType" and "contenttype" both set
                    // the event's content type.
                    switch (kv.Key.ToLower())
                    {
                        case "contenttype":
                            dz.ContentType = kv.Value.ToString();
                            break;
                        case "correlationid":
                            dz.CorrelationId = kv.Value.ToString();
                            break;
                        case "messageid":
                            dz.MessageId = kv.Value.ToString();
                            break;
                        default:
                            // Other metadata keys get _metaPrefix in front so they stay apart from
                            // header names. Add throws on a duplicate key. That failure is
                            // reported through OnOutput and the loop goes on, so one bad key does
                            // not drop the event.
                            try
                            {
                                dz.Properties.Add(_metaPrefix + kv.Key, kv.Value);
                            }
                            catch (Exception adde)
                            {
                                FailedSettingKey(OnOutput, _metaPrefix + kv.Key, adde);
                            }
                            break;
                    }
                }
            }


            if (payload.Headers != null)
            {
                foreach (KeyValuePair<string, object> kv in payload.Headers)
                {
                    try
                    {
                        // Headers are added under their own names. A header whose name is already
                        // in Properties fails here and is reported instead.
                        dz.Properties.Add(kv.Key, kv.Value);
                    }
                    catch (Exception adde)
                    {
                        FailedSettingKey(OnOutput, kv.Key, adde);
                    }
                }
            }


            
            return dz;
        }


        public void Send(List<object> payloadArray, int timeout)
        {
            // Zero means a 5-second timeout for each try.
            if (timeout == 0) timeout = 5;


            EventHubProducerClientOptions opts = new EventHubProducerClientOptions()
            {
                ConnectionOptions = new EventHubConnectionOptions()
                {
                    TransportType = EventHubsTransportType.AmqpTcp,
                },
                RetryOptions = new EventHubsRetryOptions()
                {
                    Delay = TimeSpan.FromSeconds(_connection.RetryDelay),
                    MaximumRetries = _connection.MaxRetries,
                    TryTimeout = TimeSpan.FromSeconds(timeout),
                    Mode = EventHubsRetryMode.Fixed,
                }
            };


            string eventHubName = _connection.EventHubName;


            // The hub name from the options wins over the connection's. Placeholders are resolved
            // only against the first item's row, when that row is present, so the whole call goes
            // to one hub. payloadArray must therefore hold at least one PayloadContainer.
            if (!string.IsNullOrEmpty(_options.EventHubName))
                eventHubName = _options.EventHubName;



            DataRow dr = ((PayloadContainer)payloadArray[0]).DataRow;
            if (dr != null)
                eventHubName = BaseTargetSystem.ParseRaw(eventHubName, dr);


            var producerClient = new EventHubProducerClient(_connection.ConnectionString, eventHubName, opts);
            try
            {
                var curBatch = producerClient.CreateBatchAsync(_token).Result;


                foreach (var arrItem in payloadArray)
                {
                    PayloadContainer obj = (PayloadContainer)arrItem;
                    // Loops until the event fits. When TryAdd fails on a non-empty batch, that
                    // batch is sent and a fresh one created, and then the event is rebuilt and
                    // tried again. A failure on an empty batch means the event alone exceeds the
                    // limit. Example: with room for two events, items one and two fill the batch,
                    // item three triggers a send of both and starts a new batch, and the final
                    // send after the loop delivers item three.
                    while (true)
                    {
                        dynamic msg = obj.Message is MessagePayload ? Build(obj.Message) : new EventData(obj.Message);
                        EventData evt = (EventData)msg;

                        // An option template replaces the event's own id. If resolving it against
                        // the row gives null, a new GUID is used.
                        evt.CorrelationId = BaseTargetSystem.ParseRaw(string.IsNullOrEmpty(_options.CorrelationId) ? evt.CorrelationId : _options.CorrelationId, obj.DataRow) ?? Guid.NewGuid().ToString();
                        evt.MessageId = BaseTargetSystem.ParseRaw(string.IsNullOrEmpty(_options.MessageId) ? evt.MessageId : _options.MessageId, obj.DataRow) ?? Guid.NewGuid().ToString();

                        if (curBatch.TryAdd(evt))
                        {
                            break;
                        }

                        if (curBatch.Count == 0)
                            throw new InvalidOperationException("The event is larger than the maximum batch size.");

                        producerClient.SendAsync(curBatch, _token).GetAwaiter().GetResult();


                        curBatch = producerClient.CreateBatchAsync().Result;
                    }
                }


                // Sends the last, partly filled batch.
                producerClient.SendAsync(curBatch, _token).GetAwaiter().GetResult();
            }
            finally
            {
                // Disposing in finally closes the producer even when a send throws.
                producerClient.DisposeAsync().AsTask().GetAwaiter().GetResult();
            }

        }


        /// <summary>
        /// Passed to FailedSettingKey so that property failures reach any subscriber.
        /// </summary>
        public event ExecutionDebugOutputDelegate OnOutput;

    }
}
