/*
 * Holds the target settings for Google Pub/Sub, with SystemType fixed to "gcpubsub" by the
 * constructor.
 */
namespace ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub
{
    public class GCPubSubOptions : IMessagingTargetOptions
    {
        public GCPubSubOptions()
        {
            this.SystemType = "gcpubsub";
            this.SystemTypeDisplay = "Google PubSub";
        }

        public string SystemType { get; set; }

        public string SystemTypeDisplay { get; set; }

        /// <summary>
        /// When set, this overrides the connection's topic at send time.
        /// </summary>
        public string TopicName { get; set; }
    }
}
