/*
 * Reads events from Azure Event Hub partitions and turns each one into a MessagePayload. StartRead
 * runs a background task that reads every partition in parallel, writes each payload to disk
 * through the base class, and records the highest offset read per partition as JSON in
 * LastSavedPointer so a later StartRead resumes after it. Peek instead reads from the earliest
 * event and returns up to a requested number of payloads without writing them to disk. Both paths
 * share the single `_consumer` client and the `Token` source, so StartRead, StopRead and Peek all
 * act on the same connection and cancellation state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Azure.Messaging.EventHubs;
using Azure.Messaging.EventHubs.Producer;
using Azure.Messaging.EventHubs.Consumer;

using ZALBEFEN.DataSync.Targets.Messaging.AzureEventHub;
using ZALBEFEN.DataSync.Sources.Messaging.Storage;

using System.Messaging;

namespace ZALBEFEN.DataSync.Sources.Messaging.Sources
{
    /// <summary>
    /// Progress is kept as per-partition offsets rather than acknowledgements, so the consumer side
    /// of the base class only needs payloads to be built and stored.
    /// </summary>
    public class AzEventHubReadOperation : BaseQueueConsumerOperation, IMessagingReadOperation
    {
        public EventWaitHandle OnMessagesReady { get; private set; }
        /// <summary>
        /// Reset to false at each StartRead and set to true when a partition loop fails for any
        /// reason other than cancellation, so callers can see that the connection needs rebuilding.
        /// </summary>
        public bool ReinitializeConnection { get; private set; }
        public int ReceivePeekTimeoutDefaultSec { get; set; }
        public int ReceiveTimeoutDefaultSec { get; set; }



        /// <summary>
        /// Reports true only while the background read task is in the Running state; a task that
        /// was never created, has faulted or has completed reads as false.
        /// </summary>
        public bool IsRunning => ReadTask == null ? false : ReadTask.Status == TaskStatus.Running;



        internal Task ReadTask { get; private set; }

        public AzEventHubReadOperation(AzEventHubConnection connection, MessagingOptions options)
        {
            HasHeaders = true;
            HasMetadata = true;
            UsesGroupId = true;
            UsesPartitionKeys = true;
            GroupDisplayName = "Message Group Id:";
            QueueDisplayName = "Topic Name:";
            // These names match the metadata keys that Build adds for each event.
            MetadataList = new string[] { "ContentType", "CorrelationId", "EnqueuedTime", "MessageId", "Offset", "PartitionId", "PartitionKey", "SequenceNumber" };
            _connection = connection;
            Options = options;

            LastFlushDateMarker = System.DateTime.UtcNow;
            OnMessagesReady = new EventWaitHandle(false, EventResetMode.AutoReset);
            ReceivePeekTimeoutDefaultSec = 30;  // The time between reads Choices:[15,30,45,60] 
            ReceiveTimeoutDefaultSec = 60;      // The timeout for getting messages Choices:[15,30,45,60] 
        }

        /// <summary>
        /// Resuming is driven by the offsets saved in LastSavedPointer, so there is nothing to
        /// confirm back to the hub.
        /// </summary>
        internal override void AckMessages(MessagePayload[] messages)
        {
            // no ack is needed for azure event hub. No-Op.
        }

        /// <summary>
        /// Uses the per-operation override when one is set, otherwise the event hub name from the
        /// connection.
        /// </summary>
        string QueueNameToUse
        {
            get
            {
                var conn = (AzEventHubConnection)_connection;
                return string.IsNullOrEmpty(Options.QueueNameOverride) ? conn.EventHubName : Options.QueueNameOverride; // target topic or queue        
            }
        }

        /// <summary>
        /// Builds AMQP-over-TCP options with a fixed retry delay taken from the connection; each
        /// attempt may last ReceiveTimeoutDefaultSec, so at the default each try gets 60 seconds
        /// before a retry.
        /// </summary>
        public EventHubConsumerClientOptions GetClientOptions()
        {
            var conn = (AzEventHubConnection)_connection;

            var clientOptions = new EventHubConsumerClientOptions
            {
                ConnectionOptions = new EventHubConnectionOptions
                {
                    TransportType = EventHubsTransportType.AmqpTcp
                },
                RetryOptions = new EventHubsRetryOptions
                {
                    Delay = TimeSpan.FromSeconds(conn.RetryDelay),
                    MaximumRetries = conn.MaxRetries,
                    TryTimeout = TimeSpan.FromSeconds(ReceiveTimeoutDefaultSec), // 60 Seconds
                    Mode = EventHubsRetryMode.Fixed
                }
            };


            return clientOptions;
        }



        /// <summary>
        /// Shared by StartRead, StopRead and Peek; it is created only when missing or closed, so a
        /// live client is reused across calls.
        /// </summary>
        EventHubConsumerClient _consumer = null;

        /// <summary>
        /// Sets up the client and saved offsets synchronously, then starts a task that reads all
        /// partitions until the token is cancelled; setup errors cancel the token and are rethrown
        /// to the caller.
        /// </summary>
        public void StartRead(BatchDataQueue storageQueue, CancellationTokenSource token)
        {
            try
            {
                ReinitializeConnection = false;

                Token = token;
                _storageQueue = storageQueue;
                // A missing or already cancelled source is replaced, otherwise the read loops
                // would stop at once.
                if (Token == null || Token.IsCancellationRequested) Token = new CancellationTokenSource();

                var conn = (AzEventHubConnection)_connection;

                var clientOptions = GetClientOptions();

                var clientReadOptions = new ReadEventOptions();

                String consumerGroup = conn.ConsumerGroupName;
                if (!string.IsNullOrEmpty(Options.MessagingGroupName))
                    consumerGroup = Options.MessagingGroupName;
                // The consumer group from the options wins over the connection's; if both are
                // empty the hub's built-in "$Default" group is used.
                if (string.IsNullOrEmpty(consumerGroup)) consumerGroup = "$Default";

                if (_consumer == null || _consumer.IsClosed)
                {
                    _consumer = new EventHubConsumerClient(consumerGroup, conn.ConnectionString, QueueNameToUse, clientOptions);
                }

                // A comma list in PartitionKeys limits reading to those partitions, e.g. " 0,1 "
                // gives ["0","1"]; with no list the hub is asked for all of its partition ids.
                var partitionIds = (Options.PartitionKeys?.Trim().Length > 0) ? Options.PartitionKeys.Trim().Split(',') : _consumer.GetPartitionIdsAsync(default(CancellationToken)).GetAwaiter().GetResult();

                Dictionary<string, long> offsets = null;
                EventPosition ep = EventPosition.Earliest;
                // LastSavedPointer holds a JSON map of partition id to offset, e.g.
                // {"0":1024,"1":512}; text that fails to parse is ignored and reading starts from
                // the earliest event.
                if (!string.IsNullOrEmpty(LastSavedPointer))
                {
                    try
                    {
                        offsets = JsonConvert.DeserializeObject<Dictionary<string, long>>(LastSavedPointer);
                    }
                    catch
                    {
                        // no offsets
                    }
                }

                ReadTask = new Task(() =>
                {
                    // Parallelism equals the partition count, with a floor of 1, so every
                    // partition loop can run at once instead of one waiting behind another that
                    // never ends.
                    var opts = new ParallelOptions()
                    {
                        CancellationToken = Token.Token,
                        MaxDegreeOfParallelism = Math.Max(1, partitionIds.Length)  // one worker per partition, as each partition loop runs until cancelled
                    };
                    Parallel.ForEach(partitionIds, opts, partitionId =>
                    {
                        try
                        {
                            EventPosition partitionPosition = ep;
                            if (offsets != null)
                            {
                                if (offsets.ContainsKey(partitionId.ToString().Trim()))
                                {
                                    long os = offsets[partitionId.ToString().Trim()];
                                    // The saved offset is exclusive, so with {"0":1024} partition
                                    // 0 resumes at the first event after offset 1024 and does not
                                    // read that event again.
                                    partitionPosition = EventPosition.FromOffset(os, false);
                                }
                            }

                            IAsyncEnumerator<PartitionEvent> enumerator;
                            Task<bool> task;

                            try
                            {
                                // No maximum wait time is set on the read options, so each
                                // MoveNextAsync blocks until an event arrives or the token is
                                // cancelled.
                                var se = _consumer.ReadEventsFromPartitionAsync(partitionId, partitionPosition, clientReadOptions, Token.Token);

                                enumerator = se.GetAsyncEnumerator(default(CancellationToken));
                                task = enumerator.MoveNextAsync().AsTask();
                            }
                            catch (Exception _x)
                            {
                                Debug.WriteLine(_x.Message);
                                throw;
                            }

                            while (task.Result)
                            {
                                if (Token.IsCancellationRequested) break;
                                // An event with no data ends this partition's loop.
                                if (enumerator.Current.Data == null) break;

                                // Read the message and save it
                                var mp = Build(enumerator.Current.Partition.PartitionId + ":" + QueueNameToUse, enumerator.Current);
                                EnqueueToDisk(mp);

                                // Not thread safe
                                lock (this)
                                {
                                    // With no loaded map, the first event starts a fresh map;
                                    // later events add to it, because the map then exists.
                                    if (offsets == null)
                                    {
                                        offsets = new Dictionary<string, long>();
                                    }

                                    // The map is shared by all partition loops, so it is created,
                                    // changed and serialized only under the lock; the stored
                                    // offset only ever grows, e.g. 1024 is replaced by 2048 but
                                    // not by 512.
                                    var os = enumerator.Current.Data.Offset;
                                    if (!offsets.ContainsKey(partitionId))
                                    {
                                        offsets.Add(partitionId, os);
                                    }
                                    else
                                    {
                                        if (offsets[partitionId] < os) offsets[partitionId] = os;
                                    }

                                    // Serialized after every event, so LastSavedPointer always
                                    // reflects the newest offsets read so far.
                                    LastSavedPointer = JsonConvert.SerializeObject(offsets);
                                }

                                task = enumerator.MoveNextAsync().AsTask();
                            }
                        }
                        catch (Exception _ex)
                        {
                            // Cancellation raises exceptions from the read calls; only failures
                            // while the token is still live are recorded and mark the connection
                            // for reinitialization.
                            if (!Token.IsCancellationRequested)
                            {
                                Debug.WriteLine(_ex.GetBaseException().Message);
                                LastException = ExceptionHandling.GetRootException(_ex);
                                ReinitializeConnection = true;
                            }
                            else
                            {
                                // Task cancellation exceptions occur due to the token cancellation, we can safely ignore.
                            }
                        }
                    });
                });
                ReadTask.Start();

            }
            catch (Exception ex)
            {
                // Cancelling here stops any partition loops that may already be running before the
                // error is rethrown.
                if (!Token.IsCancellationRequested) Token.Cancel();
                LastException = ex;
                throw ex;
            }
        }

        public void StopRead()
        {
            // Nothing happens unless the read task is running; cancelling the token ends the
            // partition loops, and closing errors are swallowed so the client is always dropped
            // and rebuilt on the next start.
            if (ReadTask != null && ReadTask.Status == TaskStatus.Running)
            {
                if (!Token.IsCancellationRequested) Token.Cancel();

                if (_consumer != null)
                {
                    try
                    {
                        if (!_consumer.IsClosed)
                            _consumer.CloseAsync().Wait();
                    }
                    catch
                    {
                        // dont throw closing errors
                    }

                    _consumer = null;
                }
            }
        }



        /// <summary>
        /// Always reads from the earliest event of each partition and stops when `count` payloads
        /// are collected or a partition waits ReceivePeekTimeoutDefaultSec with no new event;
        /// nothing is written to disk or saved as an offset.
        /// </summary>
        public MessagePayload[] Peek(int count = 1)
        {
            // A fresh source means an earlier cancellation cannot stop the peek, but it also
            // replaces the source StartRead used.
            Token = new CancellationTokenSource();
            List<MessagePayload> messages = new List<MessagePayload>();

            var conn = (AzEventHubConnection)_connection;

            var clientOptions = GetClientOptions();

            // With a maximum wait set, the reader yields an event with no data after 30 seconds of
            // silence, which ends that partition's loop instead of blocking forever.
            var clientReadOptions = new ReadEventOptions
            {
                MaximumWaitTime = TimeSpan.FromSeconds(ReceivePeekTimeoutDefaultSec) // 30 Seconds   
            };

            String consumerGroup = conn.ConsumerGroupName;
            if (!string.IsNullOrEmpty(Options.MessagingGroupName))
                consumerGroup = Options.MessagingGroupName;
            if (string.IsNullOrEmpty(consumerGroup)) consumerGroup = "$Default";

            if (_consumer == null || _consumer.IsClosed)
            {
                _consumer = new EventHubConsumerClient(consumerGroup, conn.ConnectionString, QueueNameToUse, clientOptions);
            }

            var partitionIds = (Options.PartitionKeys?.Trim().Length > 0) ? Options.PartitionKeys.Trim().Split(',') : _consumer.GetPartitionIdsAsync(default(CancellationToken)).GetAwaiter().GetResult();

            Dictionary<string, long> offsets = null;
            if (!string.IsNullOrEmpty(LastSavedPointer))
            {
                try
                {
                    offsets = JsonConvert.DeserializeObject<Dictionary<string, long>>(LastSavedPointer);
                }
                catch
                {
                    // no offsets
                }
            }


            // Counts partitions still reading so that only the last one to finish closes the
            // shared client.
            int remaining = partitionIds.Length;
            Parallel.ForEach(partitionIds, (partitionId) =>
            {
                try
                {
                    EventPosition ep = EventPosition.Earliest;

                    IAsyncEnumerator<PartitionEvent> enumerator;
                    Task<bool> task;

                    try
                    {
                        var se = _consumer.ReadEventsFromPartitionAsync(partitionId, ep, clientReadOptions, Token.Token);

                        enumerator = se.GetAsyncEnumerator(Token.Token);
                        task = enumerator.MoveNextAsync().AsTask();
                    }
                    catch (Exception _ex)
                    {
                        throw _ex;
                    }

                    while (task.Result)
                    {
                        if (Token.IsCancellationRequested) break;
                        if (enumerator.Current.Data == null) break;

                        var mp = Build(partitionId + ":" + QueueNameToUse, enumerator.Current);
                        lock (messages)
                        {
                            // Another partition may already have filled the list, so the count is
                            // checked before adding; with count 2, a third event is dropped and
                            // its loop ends.
                            if (messages.Count == count) break;
                            messages.Add(mp);
                            if (messages.Count == count) break;
                        }

                        task = enumerator.MoveNextAsync().AsTask();
                    }

                    // Disposing the enumerator releases this partition's receive link before the
                    // client may be closed.
                    enumerator.DisposeAsync().GetAwaiter().GetResult();

                    if (Interlocked.Decrement(ref remaining) == 0 && !_consumer.IsClosed)
                        _consumer.CloseAsync().GetAwaiter().GetResult();

                }
                catch (Exception _ex)
                {
                    if (!Token.IsCancellationRequested)
                    {
                        Debug.WriteLine(_ex.GetBaseException().Message);
                        throw new Exception(_ex.GetBaseException().Message);
                    }
                }
            });
            // The client is disposed after every peek, and disposal errors are ignored, so the
            // next call builds a new one.
            try
            {
                if (_consumer != null)
                    _consumer.DisposeAsync().GetAwaiter().GetResult();
            }
            catch
            {
            }
            return messages.ToArray();
        }

        /// <summary>
        /// The queue name arrives as "partitionId:queueName"; the partition part is used for the
        /// message tag and the rest becomes QueueName.
        /// </summary>
        MessagePayload Build(string queueName, dynamic result)
        {
            PartitionEvent evnt = result;

            var partitionsId = queueName.Split(':')[0];
            var _q = queueName.Split(':')[1];



            // MessageTagOrId joins partition and offset, e.g. "3:4096", which identifies the event
            // within the hub.
            var mp = new MessagePayload()
            {
                Content = evnt.Data.EventBody.ToArray(),
                SourceQueue = "AZEVENTHUB",
                QueueName = _q,
                AppId = null,
                ContentType = evnt.Data.ContentType,
                CorrelationId = evnt.Data.CorrelationId,
                EnqueuedTime = evnt.Data.EnqueuedTime,
                Formatter = null,
                MessageId = evnt.Data.MessageId,
                Offset = evnt.Data.Offset,
                Persistent = false,
                Priority = 0,
                ReplyTo = null,
                PartitionKey = evnt.Data.PartitionKey,
                SequenceNumber = evnt.Data.SequenceNumber,
                MessageTagOrId = partitionsId + ":" + evnt.Data.Offset.ToString(),
            };
            // Fixed metadata keys come first, in the order listed in MetadataList, followed by the
            // event's application properties.
            mp.Metadata.Add("ContentType", evnt.Data.ContentType);
            mp.Metadata.Add("CorrelationId", evnt.Data.CorrelationId);
            mp.Metadata.Add("EnqueuedTime", evnt.Data.EnqueuedTime);
            mp.Metadata.Add("MessageId", evnt.Data.MessageId);
            mp.Metadata.Add("Offset", evnt.Data.Offset);
            mp.Metadata.Add("PartitionId", evnt.Partition.PartitionId);
            mp.Metadata.Add("PartitionKey", evnt.Data.PartitionKey);
            mp.Metadata.Add("SequenceNumber", evnt.Data.SequenceNumber);



            if (evnt.Data.Properties != null)
            {
                foreach (KeyValuePair<string, object> p in evnt.Data.Properties)
                    mp.Metadata.Add(p.Key, p.Value);
            }


            // System properties set by the hub go to Headers rather than Metadata, keeping them
            // apart from application properties.
            if (evnt.Data.SystemProperties != null)
            {
                foreach (KeyValuePair<string, object> p in evnt.Data.SystemProperties)
                    mp.Headers.Add(p.Key, p.Value);
            }

            return mp;
        }
    }
}
