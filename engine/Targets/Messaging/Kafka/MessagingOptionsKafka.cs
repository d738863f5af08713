using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Targets.Messaging.Kafka
{
    /// <summary>
    /// Send options for a streaming-topic target. SystemType "kafka" identifies this target type.
    /// FieldKey names the upsert columns whose values, joined by KeyFieldSeparator, form the
    /// message key.
    /// </summary>
    public class MessagingOptionsKafka : IMessagingTargetOptions
    {
        public MessagingOptionsKafka()
        {
            SystemType = "kafka";
            SystemTypeDisplay = "Kafka";
        }
        public string SystemType { get; set; }
        public string SystemTypeDisplay { get; set; }

        public string TopicName { get; set; }
        public string FieldKey { get; set; }
        public string KeyFieldSeparator { get; set; }
        public List<KeyValuePair<string, string>> Headers { get; set; }
    }
}
