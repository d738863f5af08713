/*
 * Holds the settings for writing to an MSMQ target, with the constructor fixing the system type to
 * "msmq" and its display name to "MSMQ". The rest are plain values: queue name, label, formatter,
 * correlation id, authentication flag and headers.
 */
using System.Collections.Generic;
using System.Messaging;

using ZALBEFEN.DataSync.Sources.Messaging;

namespace ZALBEFEN.DataSync.Targets.Messaging.MSMQ
{
    public class MessagingOptionsMSMQ : IMessagingTargetOptions
    {
        public MessagingOptionsMSMQ()
        {
            SystemType = "msmq";
            SystemTypeDisplay = "MSMQ";
        }
        public string SystemType { get; set; }
        public string SystemTypeDisplay { get; set; }

        public string CorrelationId { get; set; }
        public string QueueName { get; set; }
        public bool IsAuthenticated { get; set; }
        public string Label { get; set; }
        public string Formatter { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<KeyValuePair<string, string>> Headers { get; set; }
    }
}
