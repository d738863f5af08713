/*
 * Settings for writing to Azure Service Bus: the target queue or topic, how to treat it, and fixed
 * message properties. The constructor sets SystemType to "azbus", the same value
 * AzBusConnection.Load assigns to Service.
 */
namespace ZALBEFEN.DataSync.Targets.Messaging.AzureBus
{
    public class AzBusMessagingOptions : IMessagingTargetOptions
    {
        public AzBusMessagingOptions()
        {
            SystemType = "azbus";
            SystemTypeDisplay = "Azure Service Bus";
        }


        //meta
        public string SystemType { get; set; }
        public string SystemTypeDisplay { get; set; }


        public string QueueOrTopicName { get; set; }
        public AzBusConnection.AzBusQueueKind AzBusQueueKind { get; set; }



        public bool ForwardProperties { get; set; }


        public string MessageId { get; set; }
        public string Subject { get; set; }


        public string To { get; set; }
        public string ReplyTo { get; set; }



        public string CorrelationId { get; set; }

    }
}
