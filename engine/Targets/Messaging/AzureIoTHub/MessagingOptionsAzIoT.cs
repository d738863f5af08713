/*
 * Options for the Azure IoT Hub messaging target. The constructor sets the system type "aziot",
 * which matches the Service value AzureIoTConnection sets, along with a display name. All other
 * fields start null.
 */
namespace ZALBEFEN.DataSync.Targets.Messaging.AzureIoTHub
{
    public class MessagingOptionsAzIoT : IMessagingTargetOptions
    {
        public MessagingOptionsAzIoT() 
        {
            this.SystemType = "aziot";
            this.SystemTypeDisplay = "Azure IoT Hub";
        }

        public string SystemType { get; set; }
        public string SystemTypeDisplay { get; set; }

        public string DeviceId { get; set; }
        public string MessageId { get; set; }
        public string To { get; set; }
        public string UserId { get; set; }
        public string CorrelationId { get; set; }
        public string Properties { get; set; }
    }
}
