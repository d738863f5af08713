/*
 * Publishes a list of payloads to a Pub/Sub topic in one publish request. The constructor stores
 * the connection, options and cancellation token. Send then picks the topic, resolves it against
 * the first payload's data row, and turns each PayloadContainer into a PubsubMessage with UTF-8
 * data and string attributes. It publishes through a client that the connection builds. A header
 * or metadata entry that cannot be added is reported through OnOutput and skipped, and the rest of
 * the batch is still sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Threading;
using ZALBEFEN.DataSync.Sources.Messaging;
using Google.Api.Gax;
using Google.Api.Gax.Grpc;
using Google.Cloud.PubSub.V1;
using Google.Protobuf;
using Grpc.Core;

namespace ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub
{
    public class GCPubSubOperation : BaseMessagingWriteOperation, IMessagingOperation
    {

        public event ExecutionDebugOutputDelegate OnOutput;

        /// <summary>
        /// Fixed batch limit of 100; Send itself publishes whatever list it receives as a single
        /// request.
        /// </summary>
        public int MAX_BATCH_COUNT => 100;

        private GCPubSubConnection _connection = null;
        private GCPubSubOptions _options = null;
        
        public GCPubSubOperation() { }

        public GCPubSubOperation(GCPubSubConnection connection, GCPubSubOptions options, CancellationToken token)
        {
            this._connection = connection;
            this._options = options;
            this._token = token;
        }

        public object BuildMessageObject(string payload, DataRow dr)
        {
            // Outside passthrough mode this returns null.
            return (IsPassthrough ? PayloadTransformation.HydrateToMessagePayload(dr) : null);
        }

        public string TopicNameToUse
        {
            get
            {
                // A non-empty topic in the options overrides the connection's topic.
                if (String.IsNullOrEmpty(this._options.TopicName))
                    return this._connection.TopicName;
                else
                    return this._options.TopicName;
            }
        }

        public void Send(List<object> payloadArray, int timeout)
        {
            // A timeout of 0 means 5 seconds.
            if (timeout == 0) timeout = 5; 

            var topicName = this.TopicNameToUse;
            // An empty list fails here at index 0; only the first payload's row is used to resolve
            // the topic for the whole batch.
            var row = payloadArray[0] is PayloadContainer ? ((PayloadContainer)payloadArray[0]).DataRow : null;

            if (row != null) topicName = BaseTargetSystem.ParseRaw(topicName, row);

            TopicName topic = new TopicName(_connection.ProjectId, topicName);

            var publishRequests = new PublishRequest();
            PublishRequest request = publishRequests; 

            request.Topic = topic.ToString();

            // The expiration covers the whole call including retries; retries happen up to 3
            // attempts, 2 seconds apart, and only for StatusCode.Unavailable.
            CallSettings callSettings = new CallSettings(_token,
                                        Expiration.FromTimeout(TimeSpan.FromSeconds(timeout)),
                                        RetrySettings.FromConstantBackoff(3,
                                            TimeSpan.FromSeconds(2),
                                            RetrySettings.FilterForStatusCodes(StatusCode.Unavailable)),
                                        null, null, null);


            foreach (var payload in payloadArray)
            {
                // Every entry must be a PayloadContainer, otherwise the cast throws and nothing is
                // published.
                PayloadContainer container = (PayloadContainer)payload;

                var content = container.Message;
                var dr = container.DataRow;

                // MessagePayload bytes are decoded as UTF-8 here and re-encoded below, so
                // non-UTF-8 content will not arrive as the original bytes.
                string jsonPayload = (content is MessagePayload ? System.Text.Encoding.UTF8.GetString(((MessagePayload)content).Content) : content);
                
                PubsubMessage pubsubMessage = new PubsubMessage
                {
                    // The data is any arbitrary ByteString. Here, we're using text.
                    Data = ByteString.CopyFromUtf8(jsonPayload)
                };

                if (content is MessagePayload)
                {
                    MessagePayload messagePayload = (MessagePayload)content;
                    if (messagePayload.Headers != null)
                    {
                        foreach (KeyValuePair<string, object> header in messagePayload.Headers)
                        {
                            try
                            {
                                // A null value or a key already present throws here, so that
                                // header is reported and dropped.
                                pubsubMessage.Attributes.Add(header.Key, header.Value.ToString());
                            }
                            catch (Exception e)
                            {
                                FailedSettingKey(OnOutput, header.Key, e);
                            }
                        }
                    }
                    if (messagePayload.Metadata != null)
                    {
                        foreach (KeyValuePair<string, object> prop in messagePayload.Metadata)
                        {
                            try
                            {
                                // Metadata keys carry the _metaPrefix so they stay apart from
                                // header keys; a clash after prefixing is reported and skipped
                                // like a header.
                                pubsubMessage.Attributes.Add(this._metaPrefix + prop.Key, prop.Value.ToString());
                            }
                            catch (Exception e)
                            {
                                FailedSettingKey(OnOutput, this._metaPrefix + prop.Key, e);
                            }
                        }
                    }
                }
                request.Messages.Add(pubsubMessage);
            }

            // One publish call carries all messages; the response holds one message ID per
            // published message.
            var response = _connection.GetPublisherServiceAPISettings().Publish(request, callSettings);

            System.Diagnostics.Debug.WriteLine($"Send {response.MessageIds.Count} messages to GC PubSub endpoint");
        }
    }
}
