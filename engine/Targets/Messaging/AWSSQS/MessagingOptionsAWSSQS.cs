namespace ZALBEFEN.DataSync.Targets.Messaging.AWSSQS
{
    /// <summary>
    /// Target options for SQS. The constructor fixes the system type. MessageGroupId is applied
    /// only to FIFO queues and may hold row placeholders. DeduplicationIdField names the row field
    /// whose value is a FIFO message's deduplication id.
    /// </summary>
    public class MessagingOptionsAWSSQS : IMessagingTargetOptions
    {
        public MessagingOptionsAWSSQS()
        {
            this.SystemType = "awssqs";
            this.SystemTypeDisplay = "AWS SQS";
        }

        public string SystemType { get; set; }
        public string SystemTypeDisplay { get; set; }
        public string QueueName { get; set; }
        public string MessageGroupId { get; set; }
        public string DeduplicationIdField { get; set; }
    }
}
