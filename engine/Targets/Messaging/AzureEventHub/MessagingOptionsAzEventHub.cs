/*
 * Settings for the Event Hub target: an optional hub name that overrides the connection's, and
 * MessageId and CorrelationId templates that Send resolves against each row.
 */
namespace ZALBEFEN.DataSync.Targets.Messaging.AzureEventHub
{
    public class MessagingOptionsAzEventHub : IMessagingTargetOptions
    {
        public MessagingOptionsAzEventHub()
        {
            SystemType = "azeventhub";
            SystemTypeDisplay = "Azure Event Hub";
        }


        //meta
        public string SystemType { get; set; }
        public string SystemTypeDisplay { get; set; }



        public string EventHubName { get; set; }


        public string MessageId { get; set; }
        public string CorrelationId { get; set; }


    }
}
