/*
 * Defines five named search choices, numbered zero to four in declaration order.
 */
namespace TelroVan.UI.Controls.Connection.Messaging.Search
{
    public enum SearchOptionEnum
    {
        /// <summary>
        /// Value zero, so an unassigned field of this type defaults here.
        /// </summary>
        MSMQ,
        Kafka,
        AWSSQS,
        GCPubSub,
        AzBus
    }
  
}
