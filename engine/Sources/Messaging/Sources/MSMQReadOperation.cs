/*
 * Drains an MSMQ queue into disk-backed batch storage on a background task, and can also peek at
 * messages without removing them. StartRead resolves the queue path once. It then loops: open the
 * queue, apply the formatter and property filter through ConfigureConnection, walk a message
 * enumerator, turn each message into a MessagePayload with Build, pass it to EnqueueToDisk, then
 * receive it by id so MSMQ drops it. The shared Token is checked after each message and after each
 * pass, and StopRead cancels it. Any exception in the loop ends the task, storing LastException
 * and raising ReinitializeConnection so the owner can restart reading.
 */
using ZALBEFEN.DataSync.Sources.Messaging.Storage;
using ZALBEFEN.DataSync.Targets.Messaging.MSMQ;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Messaging;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZALBEFEN.DataSync.Sources.Messaging.Sources
{
    /// <summary>
    /// Queue consumer for MSMQ that exposes no headers and no group id, but does expose metadata,
    /// whose names are listed in MetadataList and filled per message by Build.
    /// </summary>
    public class MSMQReadOperation : BaseQueueConsumerOperation, IMessagingReadOperation
    {
        /// <summary>
        /// Auto-reset handle created unsignalled in the constructor; nothing in this class sets it.
        /// </summary>
        public EventWaitHandle OnMessagesReady { get; private set; }
        /// <summary>
        /// Cleared at each StartRead and set to true only when the read task exits because of an
        /// exception.
        /// </summary>
        public bool ReinitializeConnection { get; private set; }

        /// <summary>
        /// Seconds Peek waits for each next message before giving up; 15 unless changed.
        /// </summary>
        public int ReceivePeekTimeoutDefaultSec { get; set; }
        /// <summary>
        /// Seconds the read loop waits for the next message before ending a pass and reopening the
        /// queue; 15 unless changed.
        /// </summary>
        public int ReceiveTimeoutDefaultSec { get; set; }
        /// <summary>
        /// False before StartRead and once the task has finished, faulted or returned after an
        /// error, so it reports only a live loop.
        /// </summary>
        public bool IsRunning => ReadTask == null ? false : ReadTask.Status == TaskStatus.Running;
        internal Task ReadTask { get; private set; }

        public MSMQReadOperation(MSMQConnection connection, MessagingOptions options)
        {
            HasHeaders = false;
            HasMetadata = true;
            UsesGroupId = false;
            QueueDisplayName = "Queue Name:";
            MetadataList = new string[] {"AcknowledgeType",
"Acknowledgment",
"AppSpecific",
"ArrivedTime",
"AttachSenderId",
"Authenticated",
"BodyType",
"CorrelationId",
"DestinationSymmetricKey",
"DigitalSignature",
"EncryptionAlgorithm",
"Extension",
"Formatter",
"HashAlgorithm",
"Id",
"IsFirstInTransaction",
"IsLastInTransaction",
"Label",
"LookupId",
"MessageType",
"Priority",
"Recoverable",
"ResponseQueue",
"SenderCertificate",
"SenderId",
"SenderVersion",
"SentTime",
"Site",
"TimeToBeReceived",
"TimeToReachQueue",
"TransactionId",
"TransactionStatusQueue",
"UseAuthentication",
"UseDeadLetterQueue",
"UseEncryption",
"UseJournalQueue",
"UseTracing"};
            _connection = connection;
            Options = options;
            LastFlushDateMarker = DateTime.UtcNow;
            // AutoReset means a single Set releases one waiter and the handle then clears itself.
            OnMessagesReady = new EventWaitHandle(false, EventResetMode.AutoReset);

            ReceivePeekTimeoutDefaultSec = 15;
            ReceiveTimeoutDefaultSec = 15;
        }

        /// <summary>
        /// Adds no behaviour; acknowledgement is entirely the base class's work.
        /// </summary>
        internal override void AckMessages(MessagePayload[] messages)
        {
            base.AckMessages(messages);
        }

        /// <summary>
        /// Starts the background drain and returns at once; failures inside the task do not reach
        /// the caller and show up only through ReinitializeConnection and LastException.
        /// </summary>
        public void StartRead(BatchDataQueue storageQueue, CancellationTokenSource token)
        {
            try
            {
                ReinitializeConnection = false;

                Token = token;
                _storageQueue = storageQueue;
                // A null or already-cancelled source is replaced by a fresh one, so the loop can
                // still run; from then on only StopRead, which cancels Token, can stop it.
                if (Token == null || Token.IsCancellationRequested) Token = new CancellationTokenSource();
                var queuePath = ((MSMQConnection)_connection).GetQueueName(Options.QueueNameOverride);
                ReadTask = new Task(()=> {
                    while (true)
                    {

                        // A new MessageQueue is opened for every pass and disposed at the end of
                        // it, so each pass reconnects after an idle timeout.
                        using (var mq = new MessageQueue(queuePath, false, false))
                        {
                            ConfigureConnection(mq);
                            try
                            {
                                try
                                {
                                    using (var it = mq.GetMessageEnumerator2())
                                    {
                                        // MoveNext returns false when nothing arrives within the
                                        // timeout; with the default 15 an idle queue is reopened
                                        // about every 15 seconds.
                                        while (it.MoveNext(TimeSpan.FromSeconds(ReceiveTimeoutDefaultSec)))
                                        {
                                            var onMessageCallbackObj = it.Current;
                                          // Reading through the enumerator does not remove the
                                          // message; it stays in MSMQ until the ReceiveById below.
                                          var payload = Build(queuePath, onMessageCallbackObj);

                                            // Storage comes before removal, so an exception here
                                            // leaves the message in MSMQ to be read again after a
                                            // restart instead of losing it.
                                            EnqueueToDisk(payload);

                                          try
                                          {
                                              // A failed receive is ignored; the message then
                                              // stays in the queue and may be stored a second time
                                              // on a later pass.
                                              mq.ReceiveById(payload.MessageTagOrId);
                                          }
                                          catch { }

                                          // Checked per message, so a cancel during a busy stream
                                          // takes effect after the current message is stored and
                                          // removed.
                                          if (Token.IsCancellationRequested)
                                          {
                                              break;
                                          }
                                      }
                                  }
                              }
                              catch (Exception err)
                              {
                                  // Opening, enumerating, building or storing failures all land
                                  // here; the task returns normally rather than faulting, so
                                  // callers must look at ReinitializeConnection.
                                  System.Diagnostics.Debug.WriteLine(err.Message);
                                  LastException = err;
                                  ReinitializeConnection = true;
                                  return;
                              }
                          }
                          finally
                          {

                          }
                      }

                      // Reached after an idle timeout ends a pass; without this check a cancelled
                      // reader would keep reopening the queue.
                      if (Token.IsCancellationRequested) return;
                  }
              });
                ReadTask.Start();
            }
            catch (Exception)
            {
                // Rethrows only exceptions raised while setting up the task, such as from
                // GetQueueName, keeping their stack trace.
                throw;
            }
        }

        public void StopRead()
        {
            // Does nothing unless the task is running. It only signals cancellation, so the loop
            // stops at its next check, which can be up to one receive timeout later.
            if (ReadTask != null && ReadTask.Status == TaskStatus.Running)
            {
                if (!Token.IsCancellationRequested) Token.Cancel();
            }
        }

        /// <summary>
        /// The dynamic argument is converted to Message at runtime, so passing anything that is not
        /// a Message throws here.
        /// </summary>
        MessagePayload Build(string queueName, dynamic result)
        {
            Message msg = result;
            byte[] contentBytes;

            // XML-formatted bodies are deserialized and turned into UTF-8 text; if that fails, the
            // raw body stream is read as UTF-8 text instead.
            if (msg.Formatter is XmlMessageFormatter)
            {
                try
                {
                    contentBytes = Encoding.UTF8.GetBytes(msg.Body.ToString());
                }
                catch
                {
                    // Rewound because the failed Body access may have moved the stream position.
                    msg.BodyStream.Position = 0;
                    contentBytes = Encoding.UTF8.GetBytes(new StreamReader(msg.BodyStream).ReadToEnd());
                }

            }
            else
            {
                // For every other formatter the body bytes are copied unchanged from the start of
                // the stream.
                msg.BodyStream.Position = 0;
                using (var ms = new MemoryStream())
                {
                    msg.BodyStream.CopyTo(ms);
                    contentBytes = ms.ToArray();
                }
            }

            // MessageTagOrId carries the MSMQ id string that the read loop passes to ReceiveById.
            // Fields MSMQ does not supply are fixed: EnqueuedTime is MinValue, while Offset and
            // SequenceNumber are 0.
            var payload = new MessagePayload()
            {
                Content = contentBytes,
                SourceQueue = "MSMQ",
                QueueName = queueName,
                MessageTagOrId = msg.Id.ToString(),
                AppId = msg.Label,
                ContentType = null,
                CorrelationId = msg.CorrelationId,
                EnqueuedTime = DateTimeOffset.MinValue,
                Formatter = msg.Formatter.ToString(),
                MessageId = msg.Id,
                Offset = 0,
                Persistent = msg.Recoverable,
                Priority = (int)msg.Priority,
                ReplyTo = msg.ResponseQueue?.QueueName,
                PartitionKey = null,
                SequenceNumber = 0,
            };

            // Enum values are stored as their names, Priority as an int, and ResponseQueue and
            // Site as names or null. Most other values are stored as the raw property objects.
            payload.Metadata.Add("AcknowledgeType", msg.AcknowledgeType.ToString());
            payload.Metadata.Add("Acknowledgment", msg.Acknowledgment.ToString());
            payload.Metadata.Add("AppSpecific", msg.AppSpecific);
            payload.Metadata.Add("ArrivedTime", msg.ArrivedTime);
            payload.Metadata.Add("AttachSenderId", msg.AttachSenderId);
            payload.Metadata.Add("Authenticated", msg.Authenticated);
            payload.Metadata.Add("BodyType", msg.BodyType.ToString());
            payload.Metadata.Add("CorrelationId", msg.CorrelationId);
            payload.Metadata.Add("DestinationSymmetricKey", msg.DestinationSymmetricKey);
            payload.Metadata.Add("DigitalSignature", msg.DigitalSignature);
            payload.Metadata.Add("EncryptionAlgorithm", msg.EncryptionAlgorithm.ToString());
            payload.Metadata.Add("Extension", msg.Extension);
            payload.Metadata.Add("Formatter", msg.Formatter);
            payload.Metadata.Add("HashAlgorithm", msg.HashAlgorithm);
            payload.Metadata.Add("Id", msg.Id);
            payload.Metadata.Add("IsFirstInTransaction", msg.IsFirstInTransaction);
            payload.Metadata.Add("IsLastInTransaction", msg.IsLastInTransaction);
            payload.Metadata.Add("Label", msg.Label);
            payload.Metadata.Add("LookupId", msg.LookupId);
            payload.Metadata.Add("MessageType", msg.MessageType.ToString());
            payload.Metadata.Add("Priority", (int)msg.Priority);
            payload.Metadata.Add("Recoverable", msg.Recoverable);
            payload.Metadata.Add("ResponseQueue", msg.ResponseQueue?.QueueName);
            payload.Metadata.Add("SenderCertificate", msg.SenderCertificate);
            payload.Metadata.Add("SenderId", msg.SenderId);
            payload.Metadata.Add("SenderVersion", msg.SenderVersion);
            payload.Metadata.Add("SentTime", msg.SentTime);
            payload.Metadata.Add("Site", msg.Site?.Name);
            payload.Metadata.Add("TimeToBeReceived", msg.TimeToBeReceived);
            payload.Metadata.Add("TimeToReachQueue", msg.TimeToReachQueue);
            payload.Metadata.Add("TransactionId", msg.TransactionId);
            payload.Metadata.Add("UseAuthentication", msg.UseAuthentication);
            payload.Metadata.Add("UseDeadLetterQueue", msg.UseDeadLetterQueue);
            payload.Metadata.Add("UseEncryption", msg.UseEncryption);
            payload.Metadata.Add("UseJournalQueue", msg.UseJournalQueue);
            payload.Metadata.Add("UseTracing", msg.UseTracing);

            return payload;

        }

        void ConfigureConnection(MessageQueue mq)
        {
            // Applied before any read so that Body in Build is decoded with the connection's
            // chosen formatter.
            mq.Formatter = ((MSMQConnection)_connection).GetFormatterToUse(null);

            //pulls all the received messages into the callback object of type System.Messaging.Message
            //You can use each of these values normally to filter with in messaging, whereas here, we just
            //save the entire set of properties into the metadata.
            mq.MessageReadPropertyFilter.AppSpecific = true;
            mq.MessageReadPropertyFilter.AcknowledgeType = true;
            mq.MessageReadPropertyFilter.Acknowledgment = true;
            mq.MessageReadPropertyFilter.ArrivedTime = true;
            mq.MessageReadPropertyFilter.Authenticated = true;
            mq.MessageReadPropertyFilter.SentTime = true;
            mq.MessageReadPropertyFilter.AttachSenderId = true;
            mq.MessageReadPropertyFilter.AuthenticationProviderName = true;
            mq.MessageReadPropertyFilter.AuthenticationProviderType = true;
            mq.MessageReadPropertyFilter.ConnectorType = true;
            mq.MessageReadPropertyFilter.DestinationSymmetricKey = true;
            mq.MessageReadPropertyFilter.DigitalSignature = true;
            mq.MessageReadPropertyFilter.EncryptionAlgorithm = true;
            mq.MessageReadPropertyFilter.IsFirstInTransaction = true;
            mq.MessageReadPropertyFilter.IsLastInTransaction = true;
            mq.MessageReadPropertyFilter.ResponseQueue = true;
            mq.MessageReadPropertyFilter.SenderCertificate = true;
            mq.MessageReadPropertyFilter.SenderVersion = true;
            mq.MessageReadPropertyFilter.TransactionStatusQueue = true;
            mq.MessageReadPropertyFilter.UseJournalQueue = true;
            mq.MessageReadPropertyFilter.UseTracing = true;
            mq.MessageReadPropertyFilter.TransactionId = true;
            mq.MessageReadPropertyFilter.UseAuthentication = true;
            mq.MessageReadPropertyFilter.UseDeadLetterQueue = true;
            mq.MessageReadPropertyFilter.UseEncryption = true;
            mq.MessageReadPropertyFilter.TimeToReachQueue = true;
            mq.MessageReadPropertyFilter.TimeToBeReceived = true;
            mq.MessageReadPropertyFilter.SenderId = true;
            mq.MessageReadPropertyFilter.Recoverable = true;
            mq.MessageReadPropertyFilter.Priority = true;
            mq.MessageReadPropertyFilter.MessageType = true;
            mq.MessageReadPropertyFilter.LookupId = true;
            mq.MessageReadPropertyFilter.Label = true;
            mq.MessageReadPropertyFilter.Id = true;
            mq.MessageReadPropertyFilter.HashAlgorithm = true;
            mq.MessageReadPropertyFilter.Extension = true;
            mq.MessageReadPropertyFilter.CorrelationId = true;
            // Each property Build reads must be enabled in this filter, because System.Messaging
            // throws when a property that was not retrieved is read. Removing a line here breaks
            // Build for that property.
            mq.MessageReadPropertyFilter.Body = true;

        }

        /// <summary>
        /// Returns up to count messages from the front of the queue without removing them. It stops
        /// early on a wait timeout, on cancellation, or on any error.
        /// </summary>
        public MessagePayload[] Peek(int count = 1)
        {
            List<MessagePayload> peekedItems = new List<MessagePayload>();
            var queuePath = ((MSMQConnection)_connection).GetQueueName(Options.QueueNameOverride);

            // Uses the reader's token while it is live; otherwise a fresh one that nothing
            // cancels, leaving count and timeout as the only stop conditions.
            var peekToken = (Token == null || Token.IsCancellationRequested) ? new CancellationTokenSource() : Token;
            using (var mq = new MessageQueue(queuePath, false, false))
            {
                ConfigureConnection(mq);
                //Peek timeout
                int secondsTimeout = ReceivePeekTimeoutDefaultSec;
                try
                {
                    using (var it = mq.GetMessageEnumerator2())
                    {
                        // For example, with count 5 and only 2 messages queued, both are built and
                        // the third wait lasts 15 seconds before the 2 are returned.
                        while (it.MoveNext(TimeSpan.FromSeconds(secondsTimeout)))
                        {
                            var onMessageCallbackObj = it.Current;
                            var payload = Build(queuePath, onMessageCallbackObj);
                            
                            // Add this payload to the collection
                            peekedItems.Add(payload);

                            if (peekedItems.Count == count)
                            {
                                break;
                            }

                            if (peekToken.IsCancellationRequested)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // Errors are swallowed, so the caller receives whatever was collected before
                    // the failure, possibly an empty array.
                    System.Diagnostics.Debug.WriteLine(err.Message);
                }
                finally
                {
                    try {
                        // Close failures are ignored; the using block still disposes the queue
                        // afterwards.
                        mq.Close();
                    }
                    catch {
                        
                    }
                }
            }

            return peekedItems.ToArray();
        }
    }
}
