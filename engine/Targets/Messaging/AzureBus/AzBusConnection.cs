/*
 * Holds Azure Service Bus connection settings parsed from a JSON string and answers administrative
 * questions about the namespace. Load fills ConnectionString, DefaultQueueName and BusKind. Each
 * lookup method then builds its own ServiceBusAdministrationClient from ConnectionString, so Load
 * (or the string constructor) must run first. Every lookup blocks on its async call and is
 * cancelled after 30 seconds.
 */
using Azure.Messaging.ServiceBus.Administration;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Threading;




namespace ZALBEFEN.DataSync.Targets.Messaging.AzureBus
{
    public class AzBusConnection : BaseAzureConnection, IMessagingConnection
    {
        #region constructors


        public AzBusConnection()
        { }


        public AzBusConnection(string connectionString)
        {
            Load(connectionString);
        }


        #endregion



        public string DefaultQueueName { get; set; }


        public string BusKind { get; set; }

        public enum AzBusQueueKind
        {
            Dynamic = 0,
            Queue = 1,
            Topic = 2
        }

        /// <summary>
        /// Null or empty both fall back to DefaultQueueName.
        /// </summary>
        public string QueueNameToUse(string queueName)
        {
            return string.IsNullOrEmpty(queueName) ? DefaultQueueName : queueName;
        }


        /// <summary>
        /// The JSON must carry connectionString and defaultQueueName, while busKind is optional and
        /// defaults to "dynamic". Service is set to "azbus" whatever the input says.
        /// </summary>
        public void Load(string connectionString)
        {

            dynamic tmp = JsonConvert.DeserializeObject(connectionString);

            Service = "azbus";

            ConnectionString = tmp.connectionString.ToString();
            DefaultQueueName = tmp.defaultQueueName.ToString();



            BusKind = "dynamic";
            if (tmp.busKind != null)
            {
                BusKind = tmp.busKind.ToString();
            }


        }




        public enum AzBusQueueKindResult
        {
            NotFound = 0,
            Queue = 1,
            Topic = 2
        }


        /// <summary>
        /// A plain name is tried as a queue before a topic, so a name that exists as both resolves
        /// to Queue. A name with a slash is read as topic/subscription: for "orders/audit" only the
        /// topic "orders" is checked, and the subscription is not; SubcriptionExists covers that.
        /// </summary>
        public AzBusQueueKindResult ResolveQueueKind(string queueOrTopicName)
        {

            ServiceBusAdministrationClient client = new ServiceBusAdministrationClient(this.ConnectionString);


            CancellationTokenSource tcs = new CancellationTokenSource();
            tcs.CancelAfter(30000);

            if (queueOrTopicName.IndexOf('/') == -1)
            {
                //try queue

                var q = client.QueueExistsAsync(queueOrTopicName, tcs.Token).Result;
                if (q.Value)
                    return AzBusQueueKindResult.Queue;

                var t = client.TopicExistsAsync(queueOrTopicName, tcs.Token).Result;
                if (t.Value)
                    return AzBusQueueKindResult.Topic;
            }
            else
            {
                //try to resolve subscription
                var t = client.TopicExistsAsync(queueOrTopicName.Split('/')[0], tcs.Token).Result;
                if (t.Value)
                    return AzBusQueueKindResult.Topic;
            }




            return AzBusQueueKindResult.NotFound;
        }



        /// <summary>
        /// Returns whether the subscription exists under the topic.
        /// </summary>
        public bool SubcriptionExists(string topicName, string subscription)
        {

            CancellationTokenSource cts = new CancellationTokenSource();
            cts.CancelAfter(30000);


            ServiceBusAdministrationClient client = new ServiceBusAdministrationClient(this.ConnectionString);

            var res = client.SubscriptionExistsAsync(topicName, subscription, cts.Token).Result;
            return res.Value;
        }



        /// <summary>
        /// Probes the namespace by fetching the first page of queues. It returns normally when that
        /// works and lets any exception from the administration client reach the caller.
        /// </summary>
        public void TryConnection()
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            cts.CancelAfter(30000);


            ServiceBusAdministrationClient client = new ServiceBusAdministrationClient(this.ConnectionString);


            bool zero = client.GetQueuesAsync(cts.Token).GetAsyncEnumerator(cts.Token).MoveNextAsync().AsTask().GetAwaiter().GetResult();
                
                
                
        }


    }
}
