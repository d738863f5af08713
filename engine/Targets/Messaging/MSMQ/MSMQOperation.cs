/*
 * Sends a batch of rows to an MSMQ queue. Send resolves one queue name for the whole batch, then
 * turns each PayloadContainer into a System.Messaging Message and sends it. A MessagePayload goes
 * through Build; any other content becomes the message body directly. Build chooses a stream or
 * string body from the formatter the connection picks, then copies recognised metadata keys onto
 * message properties and reports failed casts through FailedSettingKey and OnOutput. Build and
 * Send both read _connection and _options, so they need the constructor that takes a connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Messaging;
using System.Text;
using System.Threading;
using ZALBEFEN.DataSync.Sources.Messaging;

namespace ZALBEFEN.DataSync.Targets.Messaging.MSMQ
{
    public class MSMQOperation : BaseMessagingWriteOperation, IMessagingOperation
    {
        public event ExecutionDebugOutputDelegate OnOutput;
        public int MAX_BATCH_COUNT => 1000;
        private MSMQConnection _connection = null;
        private MessagingOptionsMSMQ _options = null;

        public MSMQOperation() { }
        /// <summary>
        /// The cast throws InvalidCastException if the connection is not an MSMQConnection. The
        /// token is stored in the inherited _token field.
        /// </summary>
        public MSMQOperation(IMessagingConnection connection, MessagingOptionsMSMQ options, CancellationToken token)
        {
            _connection = (MSMQConnection)connection;
            _options = options;
            _token = token;
        }

        /// <summary>
        /// In passthrough mode the row is hydrated into a MessagePayload for Build to handle later;
        /// otherwise this returns null and the payload string is not consulted.
        /// </summary>
        public object BuildMessageObject(string payload, DataRow dr)
        {
            return IsPassthrough ? PayloadTransformation.HydrateToMessagePayload(dr) : null;
        }

        //
        // Build the payload as an object - this is an object that can be serialized
        public object Build(MessagePayload payload)
        {
            // With BinaryMessageFormatter the content bytes go into BodyStream unchanged. Any
            // other formatter gets the bytes decoded as UTF-8 text and serializes that string
            // itself.
            IMessageFormatter formatterOptions = _connection.GetFormatterToUse(_options.Formatter);
            Message msg = formatterOptions is BinaryMessageFormatter ? new Message() { BodyStream = new MemoryStream(payload.Content) } : new Message() { Body = Encoding.UTF8.GetString(payload.Content), Formatter = formatterOptions };

            // 
            // Process MSMQ Message Properties
            foreach (KeyValuePair<string, object> kvp in payload.Metadata)
            {
                // Keys are matched case-insensitively, so "AppSpecific" and "APPSPECIFIC" both
                // reach the first case. If two keys differ only by case, the later one overwrites
                // the earlier.
                string kvpKey = kvp.Key.ToLower();
                switch (kvpKey)
                {
                    //
                    // An application-specific integer,
                    // for use by the sending and receiving applications.
                    case "appspecific":
                        {
                            // This is a direct unboxing cast, so a boxed 5 succeeds but 5L or "5"
                            // throws. The exception is reported and the key is skipped, leaving
                            // the rest of the message intact.
                            try { msg.AppSpecific = (int)kvp.Value; }
                            catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    //
                    // The sender information, including the sender ID and certificate,
                    // is appended to the message before it is sent
                    case "attachsenderid":
                        {
                            try { msg.AttachSenderId = (bool)kvp.Value; }
                            catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    case "bodytype":
                        {
                            try { msg.BodyType = (int)kvp.Value; }
                            catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    //
                    // Represents the unique identification
                    //  of the message to which this response corresponds.
                    case "correlationid":
                        {
                            // A null value is skipped without a report; a value the property
                            // rejects is reported through the catch.
                            try { if (kvp.Value != null) msg.CorrelationId = kvp.Value.ToString(); }
                            catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    //
                    // A byte array reserved for an application to write additional data.
                    //  for the cases that more than one stream is needed.
                    case "extension":
                        {
                            // A null extension is skipped silently. A value that is not a byte
                            // array is reported through the catch.
                            if (kvp.Value != null)
                                try { msg.Extension = (byte[])kvp.Value; }
                                catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    case "formatter":
                        {
                            if (kvp.Value != null)
                                try { }
                                catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    //
                    // Application-defined label of the message.
                    case "label":
                        {
                            // A null value throws on ToString and is reported instead of stopping
                            // the message.
                            try { msg.Label = kvp.Value.ToString(); }
                            catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    //
                    // Message priority.
                    //  - Can be any value from 0-7, where 7 is the highest priority.
                    case "priority":
                        {
                            // Convert.ToInt32 accepts strings and other numeric types, so "6" or
                            // 6L both become priority 6. Send later replaces this with Normal.
                            if (kvp.Value != null)
                                try { msg.Priority = (MessagePriority)Convert.ToInt32(kvp.Value); }
                                catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    //
                    // Whether the message is durable or not.
                    //  NOTE: Only used in non-transactional queues.
                    case "recoverable":
                        {
                            try { msg.Recoverable = (bool)kvp.Value; }
                            catch (Exception ex) { FailedSettingKey(OnOutput, kvp.Key, ex); }
                            break;
                        }

                    //
                    // Unused/unsupported if in this context - access connection
                    //  settings for these settings
                    case "administrationqueue":
                    case "acknowledgetype":
                    case "responsequeue":
                    case "timetobereceived":
                    case "timetobereachqueue":
                    case "timetoreachqueue":
                    case "usedeadletterqueue":
                    case "usedejournalqueue":
                    // The listed keys and any unrecognised key fall through here and are ignored
                    // without a report.
                    default:
                        {
                            try { }
                            catch { }
                            break;
                        }
                }
            }

            return msg;
        }

        public void Send(List<object> payloadArray, int timeout)
        {
            // A timeout of 0 becomes 5. The value is later used as seconds for TimeToReachQueue.
            if (timeout == 0) timeout = 5;
            string queueName = _connection.GetQueueName(_options.QueueName);

            // Only the first container's row is used to expand the queue name, so the whole batch
            // goes to one queue. An empty list throws ArgumentOutOfRangeException here.
            DataRow dr = ((PayloadContainer)payloadArray[0]).DataRow;
            if (dr != null) queueName = BaseTargetSystem.ParseRaw(queueName, dr);

            IMessageFormatter formatterOptions = _connection.GetFormatterToUse(_options.Formatter);
            using (MessageQueue msgQReal = new MessageQueue(queueName))
            {
                // This filter only affects which properties are read back when receiving through
                // this instance; it has no effect on sending.
                msgQReal.MessageReadPropertyFilter.SentTime = true;
                foreach (object o in payloadArray)
                {
                    PayloadContainer payloadContainer = (PayloadContainer)o;
                    DataRow currentDataRow = payloadContainer.DataRow;
                    // MessagePayload content goes through Build. Other content is sent as UTF-8
                    // bytes when the formatter is binary, and otherwise as its string form with
                    // that formatter.
                    Message payload = payloadContainer.Message is MessagePayload ? Build(payloadContainer.Message) : formatterOptions is BinaryMessageFormatter ? new Message() { BodyStream = new MemoryStream(Encoding.UTF8.GetBytes(payloadContainer.Message)) } : new Message() { Body = payloadContainer.Message.ToString(), Formatter = formatterOptions };

                    // The option label takes precedence over the connection's default. It is
                    // expanded against each message's own row, so labels can differ within a
                    // batch. An empty result keeps any label Build set from metadata.
                    string label = string.IsNullOrEmpty(_options.Label) ? _connection.DefaultLabel : _options.Label;

                    label = BaseTargetSystem.ParseRaw(label, currentDataRow);
                    if (!string.IsNullOrEmpty(label))
                    {
                        payload.Label = label;
                    }
                    // These fixed settings overwrite the Recoverable and Priority values that
                    // Build may have taken from metadata.
                    payload.AcknowledgeType = AcknowledgeTypes.FullReachQueue;
                    payload.Recoverable = false;
                    payload.Priority = MessagePriority.Normal;
                    payload.TimeToReachQueue = TimeSpan.FromSeconds(timeout);

                    // Each message gets its own transaction and commit. If a send fails partway
                    // through a batch, earlier messages are already committed.
                    if (msgQReal.Transactional)
                    {
                        MessageQueueTransaction msgTxn = new MessageQueueTransaction();
                        msgTxn.Begin();
                        msgQReal.Send(payload, msgTxn);
                        msgTxn.Commit();
                    }
                    else
                    {
                        msgQReal.Send(payload);
                    }
                }
                // Errors from Close are swallowed; the using block still disposes the queue
                // afterwards.
                try
                {
                    msgQReal.Close();
                }
                catch { }
            }
        }
    }
}
