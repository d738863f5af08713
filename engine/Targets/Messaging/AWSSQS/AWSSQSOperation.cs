/*
 * Sends a list of payload containers to an AWS SQS queue as a single SendMessageBatch call per
 * Send, using a client obtained from the connection. The queue URL is built from the connection's
 * service URL, an optional account id and a queue name. That queue name may carry row
 * placeholders, which are resolved from the first container's row. Each container becomes one
 * batch entry, with FIFO group and deduplication ids when the target is a FIFO queue, and with
 * message attributes taken from a MessagePayload's headers and metadata. A non-OK HTTP status or
 * any failed entry ends the call with an exception.
 */
using Amazon.SQS.Model;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Sources.Messaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Threading;

namespace ZALBEFEN.DataSync.Targets.Messaging.AWSSQS
{
    public class AWSSQSOperation : BaseMessagingWriteOperation, IMessagingOperation
    {
        public event ExecutionDebugOutputDelegate OnOutput;
        /// <summary>
        /// Reports 10, the SQS limit of entries per batch request; Send itself adds every payload
        /// it is given and does not split the list.
        /// </summary>
        public int MAX_BATCH_COUNT { get { return 10; } }

        private AWSSQSConnection _connection = null;
        private MessagingOptionsAWSSQS _options = null;
        private bool _isFIFO = false;
        private bool _firstTimeCall = true;

        public AWSSQSOperation() { }
        public AWSSQSOperation(AWSSQSConnection connection, MessagingOptionsAWSSQS options, CancellationToken token)
        {
            _connection = connection;
            _options = options;
            _token = token;
        }

        public object BuildMessageObject(string payload, DataRow dr)
        {
            // A message object is built from the row only in passthrough mode; otherwise null is
            // returned and the payload string is not used here.
            return IsPassthrough ? PayloadTransformation.HydrateToMessagePayload(dr) : (object)null;
        }

        public void Send(List<object> payloadArray, int timeout)
        {
            // A timeout of 0 is replaced by 5 before it is passed to the client factory.
            if (timeout == 0)
                timeout = 5;

            var client = this._connection.GetQueueClient(timeout);

            // The default queue's type is looked up only on the first Send and cached for the life
            // of this instance.
            if (this._firstTimeCall)
            {
                this._isFIFO = this._connection.IsFIFOQueue();
                this._firstTimeCall = false;
            }

            // build request
            string url = this._connection.ServiceURL;
            // Parts are joined with single slashes. A service URL "S/" with account "A" and queue
            // "Q" gives "S/A/Q", because no second slash is added after a trailing one.
            if (this._connection.AccountID?.Trim().Length > 0)
            {
                url += url.EndsWith("/") ? "" : "/";
                url += this._connection.AccountID;
            }


            // The options' queue name takes priority over the connection's. Its placeholders are
            // filled from the first container's row only, so one batch goes to a single queue.
            string queueName = string.IsNullOrEmpty(this._options.QueueName) ? this._connection.QueueName : this._options.QueueName;
            DataRow dr = payloadArray[0] is PayloadContainer ? ((PayloadContainer)payloadArray[0]).DataRow : null;
            if (dr != null)
                queueName = BaseTargetSystem.ParseRaw(queueName, dr);

            // SQS requires FIFO queue names to end with ".fifo".
            bool isFIFO = queueName == this._connection.QueueName ? this._isFIFO : queueName.EndsWith(".fifo", StringComparison.OrdinalIgnoreCase);

            // An empty queue name leaves the URL at the service or account level.
            if (queueName.Length > 0)
            {
                url += url.EndsWith("/") ? "" : "/";
                url += queueName;
            }

            SendMessageBatchRequest request = new SendMessageBatchRequest();
            request.QueueUrl = url;

            foreach (dynamic o in payloadArray)
            {
                var oObj = (PayloadContainer)o;
                var oMsg = oObj.Message;
                var dr2 = oObj.DataRow;

                // Each entry gets a fresh GUID as its batch id, which keeps ids unique within the
                // request. A MessagePayload's content bytes are decoded as UTF-8 for the body; any
                // other message is used as it is.
                SendMessageBatchRequestEntry e = new SendMessageBatchRequestEntry()
                {
                    Id = Guid.NewGuid().ToString(),
                    MessageBody = oMsg is MessagePayload ? System.Text.Encoding.UTF8.GetString(((MessagePayload)oMsg).Content).ToString() : oMsg
                };

                if (isFIFO)
                {
                    // Without a configured group id, no MessageGroupId is set. Placeholders in the
                    // group id are resolved from the entry's own row, and only for MessagePayload
                    // messages.
                    if (!string.IsNullOrEmpty(this._options.MessageGroupId))
                    {
                        string groupId = this._options.MessageGroupId;
                        if (oMsg is MessagePayload)
                        {
                            groupId = BaseTargetSystem.ParseRaw(groupId, dr2);
                        }
                        e.MessageGroupId = groupId;
                    }
                    // The deduplication id is the value of the named field in the entry's row.
                    if (!string.IsNullOrEmpty(this._options.DeduplicationIdField))
                        e.MessageDeduplicationId = dr2[this._options.DeduplicationIdField].ToString();
                }

                if (oMsg is MessagePayload)
                {
                    MessagePayload x = oMsg as MessagePayload;

                    // add headers
                    e.MessageAttributes = new Dictionary<string, MessageAttributeValue>();
                    if (x.Headers != null)
                    {
                        foreach (KeyValuePair<string, object> kv in x.Headers)
                        {
                            try
                            {
                                // A duplicate key or a null value throws. The error is reported
                                // through FailedSettingKey, and the remaining attributes are still
                                // added.
                                e.MessageAttributes.Add(kv.Key, new MessageAttributeValue() { StringValue = kv.Value.ToString() });
                            }
                            catch (Exception ex)
                            {
                                FailedSettingKey(OnOutput, kv.Key, ex);
                            }
                        }
                    }
                    if (x.Metadata != null)
                    {
                        foreach (KeyValuePair<string, object> kv in x.Metadata)
                        {
                            try
                            {
                                e.MessageAttributes.Add(_metaPrefix + kv.Key, new MessageAttributeValue() { StringValue = kv.Value.ToString() });
                            }
                            catch (Exception ex)
                            {
                                FailedSettingKey(OnOutput, _metaPrefix + kv.Key, ex);
                            }
                        }
                    }
                }

                request.Entries.Add(e);
            }

            // All entries go in one request, and a null response is not treated as an error.
            SendMessageBatchResponse response = client.SendMessageBatch(request);

            if (response != null)
            {
                if (response.HttpStatusCode != HttpStatusCode.OK)
                {
                    throw new Exception($"AWS SQS Error: received HTTP Code {Enum.GetName(typeof(HttpStatusCode), response.HttpStatusCode)}");
                }

                // SQS can accept the request yet reject single entries. The exception reports the
                // failure count but only the first failure's code and message.
                if (response.Failed != null && response.Failed.Count > 0)
                {
                    string ex2 = string.Format("AWS SQS Messages Error: failed to send {0} messages. ", response.Failed.Count);
                    ex2 += " First message error is: ";
                    ex2 += Environment.NewLine;
                    ex2 += $"Code: {response.Failed[0].Code} - Message: {response.Failed[0].Message}";

                    throw new Exception(ex2);
                }
            }
        }
    }
}
