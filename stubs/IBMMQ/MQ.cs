// Stand-in for the IBM MQ .NET client (IBM.WMQ): the queue manager, queue, message and option types the
// manager's ucMQSeries sample uses. There is no MQ client library here, so opening a queue manager throws
// MQException; the message type keeps its text in memory as the real one keeps its buffer.
using System;
using System.Collections;

namespace IBM.WMQ
{
    public class MQException : Exception
    {
        public MQException(string message) : base(message) { }
    }

    public class MQQueueManager
    {
        public MQQueueManager(string queueManagerName, Hashtable properties)
        {
            throw new MQException("IBM MQ client is not available: cannot connect to queue manager '" + queueManagerName + "'.");
        }

        public MQQueue AccessQueue(string queueName, int openOptions)
        {
            throw new MQException("IBM MQ client is not available.");
        }

        public void Disconnect() { }
    }

    public class MQQueue
    {
        public void Put(MQMessage message, MQPutMessageOptions putOptions)
        {
            throw new MQException("IBM MQ client is not available.");
        }

        public void Get(MQMessage message, MQGetMessageOptions getOptions)
        {
            throw new MQException("IBM MQ client is not available.");
        }

        public void Close() { }
    }

    public class MQMessage
    {
        private string _text = "";

        public byte[] MessageId { get; set; } = new byte[24];

        public void WriteUTF(string text)
        {
            _text = text;
        }

        public string ReadUTF()
        {
            return _text;
        }
    }

    public class MQPutMessageOptions { }

    public class MQGetMessageOptions { }
}
