/*
 * Holds the settings RabbitMQOperation reads for each publish, with the constructor fixing the
 * system type to "rabbitmq". RoutingKey, ReplyTo, AppId and MessageId may be filled in per row
 * before use.
 */
using System.Collections.Concurrent;

using ZALBEFEN.DataSync.Sources.Messaging;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;

namespace ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ
{
    public class MessagingOptionsRabbitMQ : IMessagingTargetOptions
    {
        public MessagingOptionsRabbitMQ()
        {
            SystemType = "rabbitmq";
            SystemTypeDisplay = "RabbitMQ";
        }
        public string SystemType { get; set; }
        public string SystemTypeDisplay { get; set; }

        public string RoutingKey { get; set; }
        public string ReplyTo { get; set; }
        /// <summary>
        /// Sent through Convert.ToByte, so values outside 0–255 throw when a message is built.
        /// </summary>
        public int Priority { get; set; }
        public string MessageId { get; set; }
        public string AppId { get; set; }
        /// <summary>
        /// In milliseconds: used both as the queue or exchange "x-message-ttl" argument and as each
        /// message's expiration, but the per-message value is dropped when it exceeds Int32 range.
        /// </summary>
        public long Expiration { get; set; }
        public bool Persist { get; set; }
    }
}
