/*
 * Pulls messages from an Amazon SQS queue on a background task and hands each one to storage,
 * deleting it from the queue once it is stored. StartRead builds one receive request. A task then
 * loops, long-polling for one message at a time. Each message is converted by Build, passed to
 * EnqueueToDisk and then deleted by its receipt handle. StopRead cancels the shared token; any
 * exception ends the loop, records LastException and sets ReinitializeConnection so the owner can
 * start reading again. Peek receives up to ten messages and returns them without deleting them.
 */
using Amazon.SQS;
using ZALBEFEN.DataSync.Targets.Messaging.AWSSQS;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace ZALBEFEN.DataSync.Sources.Messaging.Sources
{
    /// <summary>
    /// Connection details come from the AWSSQSConnection given to the constructor. The queue name,
    /// queue URL and client are worked out from it on each use and never cached.
    /// </summary>
    public class AWSSQSReadOperation : BaseQueueConsumerOperation, IMessagingReadOperation
    {
        /// <summary>
        /// Created unsignalled in auto-reset mode, so each Set releases one waiting thread and then
        /// resets.
        /// </summary>
        public EventWaitHandle OnMessagesReady { get; private set; } = null;

        /// <summary>
        /// Cleared by each StartRead and set by the read task when an exception stops it, which
        /// tells the owner the loop has ended and must be started again.
        /// </summary>
        public bool ReinitializeConnection { get; private set; } = false;

        /// <summary>
        /// Sets or Gets the default receive timeout in seconds for the consumer client.
        /// Default: 15 seconds
        /// </summary>
        public int ReceiveTimeoutDefaultSec { get; set; } = 15;

        /// <summary>
        /// Sets or gets the default visibility timeout in seconds for the read message for the consumer client.
        /// Default: 15 seconds
        /// </summary>
        public int VisibilityTimeoutDefaultSec { get; set; } = 15;

        /// <summary>
        /// Sets or gets the default peek timeout in seconds for the read message for the consumer client.
        /// Default: 15 seconds
        /// </summary>
        public int PeekTimeoutDefaultSec { get; set; } = 15;

        /// <summary>
        /// True only while the task is executing. A task that is still waiting to be scheduled, or
        /// has finished or faulted, reads as false, so this can be false just after StartRead.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return this.ReadTask != null && this.ReadTask.Status == TaskStatus.Running;
            }
        }

        internal Task ReadTask { get; private set; }

        /// <summary>
        /// The connection is stored untyped in the base field, and every helper below casts it back
        /// to AWSSQSConnection.
        /// </summary>
        public AWSSQSReadOperation(AWSSQSConnection connection, MessagingOptions options) : base()
        {
            this.HasHeaders = true;
            this.HasMetadata = true;
            this.UsesGroupId = false;
            this.QueueDisplayName = "Queue Name:";
            this.MetadataList = new string[] { "MessageDeduplicationId", "MessageGroupId", "SenderId", "SentTimestamp", "SequenceNumber" };
            _connection = connection;
            this.Options = options;
            this.LastFlushDateMarker = DateTime.UtcNow;
            this.OnMessagesReady = new EventWaitHandle(false, EventResetMode.AutoReset);
        }

        internal override void AckMessages(MessagePayload[] messages)
        {
            base.AckMessages(messages);
        }

        public void StartRead(Storage.BatchDataQueue storageQueue, CancellationTokenSource token)
        {
            try
            {
                this.ReinitializeConnection = false;
                this.Token = token;
                this._storageQueue = storageQueue;

                // A missing or already cancelled source is replaced, so a restart after StopRead
                // gets a live token. The caller's source is not updated.
                if (this.Token == null || this.Token.IsCancellationRequested) { this.Token = new CancellationTokenSource(); }

                // Built once and reused for every poll, including the queue URL worked out here.
                // It asks for one message per receive and long-polls up to
                // ReceiveTimeoutDefaultSec (15 s by default). The message stays hidden from other
                // consumers for VisibilityTimeoutDefaultSec while it is stored and deleted.
                var recvRequest = new Amazon.SQS.Model.ReceiveMessageRequest
                {
                    QueueUrl = this.QueueURLToUse,
                    MaxNumberOfMessages = 1,
                    WaitTimeSeconds = this.ReceiveTimeoutDefaultSec,
                    AttributeNames = new List<string>() { "All" },
                    MessageAttributeNames = new List<string>() { "All" },
                    VisibilityTimeout = this.VisibilityTimeoutDefaultSec
                };

                // ReadTask is assigned before Start, so IsRunning and StopRead can see the task as
                // soon as the loop begins.
                this.ReadTask = new Task(() =>
                {
                    AmazonSQSClient client = null;
                    try
                    {
                        client = this.GetClient();
                        // The token is checked only after a receive completes. Because the token
                        // is also passed to ReceiveMessageAsync, a cancel during the long poll can
                        // end the wait with an exception that is handled by the catch below.
                        while (true)
                        {
                            var result = client.ReceiveMessageAsync(recvRequest, this.Token.Token).GetAwaiter().GetResult();
                            if (result != null)
                            {
                                foreach (var msg in result.Messages)
                                {
                                    var nextMsg = this.Build(this.QueueNameToUse, msg);

                                    // Storing happens before deleting. If anything fails between
                                    // the two, the message stays in SQS and reappears after the
                                    // visibility timeout, so it may be stored twice but not lost.
                                    this.EnqueueToDisk(nextMsg);

                                    // The delete needs the receipt handle from this receive, which
                                    // Build copied into MessageTagOrId. The delete is not given
                                    // the cancellation token.
                                    client.DeleteMessageAsync(this.QueueURLToUse, nextMsg.MessageTagOrId).GetAwaiter().GetResult();
                                }
                            }

                            if (this.Token.IsCancellationRequested)
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        // The exception is kept in LastException and not rethrown, so the task
                        // itself completes normally even after a failure.
                        Debug.WriteLine(err.Message);
                        this.LastException = err;
                        this.ReinitializeConnection = true;
                    }
                    finally
                    {
                        // Each StartRead makes its own client, which is disposed when the loop
                        // ends for any reason.
                        client?.Dispose();
                    }
                });

                this.ReadTask.Start();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only signals the token and does not wait, so the loop may still finish a
        /// receive-store-delete step after this returns. A task that is not in the Running state is
        /// left alone.
        /// </summary>
        public void StopRead()
        {
            if (this.ReadTask != null && this.ReadTask.Status == TaskStatus.Running)
            {
                if (!this.Token.IsCancellationRequested) { this.Token.Cancel(); }
            }
        }

        /// <summary>
        /// A non-empty QueueNameOverride in Options takes precedence over the connection's queue
        /// name.
        /// </summary>
        private string QueueNameToUse
        {
            get
            {
                var connTyped = (AWSSQSConnection)_connection;
                return string.IsNullOrEmpty(this.Options.QueueNameOverride) ? connTyped.QueueName : this.Options.QueueNameOverride;
            }
        }

        /// <summary>
        /// Joins ServiceURL, AccountID and the queue name, adding a slash only where one is missing
        /// and skipping empty parts. For example, "svc/" with account 123 and queue orders gives
        /// "svc/123/orders".
        /// </summary>
        private string QueueURLToUse
        {
            get
            {
                var connTyped = (AWSSQSConnection)_connection;
                var url = connTyped.ServiceURL;
                if (connTyped.AccountID?.Trim().Length > 0)
                {
                    url += url.EndsWith("/") ? "" : "/";
                    url += connTyped.AccountID;
                }

                var queueName = this.QueueNameToUse;
                if (queueName.Length > 0)
                {
                    url += url.EndsWith("/") ? "" : "/";
                    url += queueName;
                }

                return url;
            }
        }

        /// <summary>
        /// Builds a new client on every call from the stored key and secret, pointed at ServiceURL.
        /// The caller owns the client and must dispose it.
        /// </summary>
        private AmazonSQSClient GetClient()
        {
            var connTyped = (AWSSQSConnection)_connection;
            var clientConfig = new AmazonSQSConfig() { ServiceURL = connTyped.ServiceURL };
            var amazonSQSClient = new AmazonSQSClient(connTyped.AccessKey, connTyped.AccessSecret, clientConfig);
            return amazonSQSClient;
        }

        /// <summary>
        /// The parameter is dynamic but is cast straight to Message. Attributes supply the typed
        /// fields and Metadata, and MessageAttributes become Headers. When Attributes is null,
        /// EnqueuedTime falls back to DateTimeOffset.MinValue and SequenceNumber to 0.
        /// SentTimestamp is read as Unix epoch milliseconds.
        /// </summary>
        private MessagePayload Build(string queueName, dynamic result)
        {
            Amazon.SQS.Model.Message msg = result;

            MessagePayload ret = new MessagePayload
            {
                Content = System.Text.UTF8Encoding.UTF8.GetBytes(msg.Body),
                SourceQueue = "AWSSQS",
                QueueName = queueName,
                MessageTagOrId = msg.ReceiptHandle.ToString(),
                AppId = msg.Attributes == null ? null : msg.Attributes.TryGet("SenderId"),
                ContentType = null,
                CorrelationId = null,
                EnqueuedTime = msg.Attributes == null ? DateTimeOffset.MinValue : DateTimeOffset.FromUnixTimeMilliseconds(msg.Attributes.TryGetLong("SentTimestamp")),
                Formatter = null,
                MessageId = msg.MessageId,
                Offset = 0,
                Persistent = false,
                Priority = 0,
                ReplyTo = null,
                PartitionKey = null,
                SequenceNumber = msg.Attributes == null ? 0 : msg.Attributes.TryGetLong("SequenceNumber")
            };

            if (msg.Attributes != null)
            {
                // Copied after the typed fields, so values such as SenderId appear both as a
                // property and in Metadata.
                foreach (var item in msg.Attributes) { ret.Metadata.Add(item.Key, item.Value); }
            }

            if (msg.MessageAttributes != null)
            {
                // Header values are the SDK's MessageAttributeValue objects, not strings.
                foreach (var hdr in msg.MessageAttributes) { ret.Headers.Add(hdr.Key, hdr.Value); }
            }

            return ret;
        }

        /// <summary>
        /// Returns up to ten waiting payloads without deleting them
        /// </summary>
        public MessagePayload[] Peek(int count=1)
        {
            // Peeked messages are received but not deleted. They are hidden for only 5 seconds, so
            // they soon return to the queue for StartRead or another consumer.
            if (this.Token == null || this.Token.IsCancellationRequested) { this.Token = new CancellationTokenSource(); }

            List<MessagePayload> ret = new List<MessagePayload>();

            // Ten is the most SQS returns per receive. The call waits up to PeekTimeoutDefaultSec
            // for at least one message.
            var recvRequest = new Amazon.SQS.Model.ReceiveMessageRequest
            {
                QueueUrl = this.QueueURLToUse,
                MaxNumberOfMessages = 10,
                WaitTimeSeconds = this.PeekTimeoutDefaultSec,
                AttributeNames = new List<string>() { "All" },
                MessageAttributeNames = new List<string>() { "All" },
                VisibilityTimeout = 5
            };

            Amazon.SQS.Model.ReceiveMessageResponse result;
            // A short-lived client is disposed as soon as the receive returns.
            using (var client = this.GetClient())
                result = client.ReceiveMessageAsync(recvRequest, this.Token.Token).GetAwaiter().GetResult();
            if (result != null)
            {
                foreach (var msg in result.Messages)
                {
                    var nextMsg = this.Build(this.QueueNameToUse, msg);
                    ret.Add(nextMsg);
                }
            }

            return ret.ToArray();
        }
    }
}
