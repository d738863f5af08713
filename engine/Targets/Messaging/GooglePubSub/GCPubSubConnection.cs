/*
 * Wraps the settings for one Google Pub/Sub project and lists its topics and subscriptions through
 * the Pub/Sub admin API. Load fills the settings from a JSON string, either from the constructor
 * or called directly. GetPublisherServiceAPISettings builds a fresh publisher client from
 * ServiceEndpoint and the Json credentials each time it is called, so each listing call and each
 * publish creates its own client.
 */
using System;
using System.Collections.Generic;
using Google.Cloud.PubSub.V1;
using Newtonsoft.Json;

namespace ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub
{
    public class GCPubSubConnection : IMessagingConnection
    {
        public GCPubSubConnection()
        {

        }

        public GCPubSubConnection(string connectionString)
        {
            Load(connectionString);
        }

        public string Service { get; set; }
        public string TopicName { get; set; }
        public string SubscriptionName { get; set; }
        public string ProjectId { get; set; }
        public string Json { get; set; }
        public string ServiceEndpoint { get; set; }
        
        public PublisherServiceApiClient GetPublisherServiceAPISettings()
        {
            var publisherClientBuilder = new PublisherServiceApiClientBuilder
            {
                Endpoint = ServiceEndpoint,
                JsonCredentials = Json
            };

            var publisherServiceApi = publisherClientBuilder.Build();
            
            return publisherServiceApi;
        }
        
        /// <summary>
        /// JSON keys are read with their exact casing (serviceEndpoint, topicName,
        /// SubscriptionName, projectId, Json); only SubscriptionName may be absent, and a missing
        /// one leaves the property null.
        /// </summary>
        public void Load(string connectionString)
        {
            dynamic buildConnection = JsonConvert.DeserializeObject(connectionString);
            Service = "gcpubsub";
            ServiceEndpoint = buildConnection.serviceEndpoint.ToString();
            TopicName = buildConnection.topicName.ToString();
            SubscriptionName = buildConnection.SubscriptionName?.ToString();
            ProjectId = buildConnection.projectId.ToString();
            Json = buildConnection.Json.ToString();
        }

        public List<string> GetTopics()
        {
            var setTopics = new List<string>();

            // Enumerating the paged response fetches further pages as needed, so every topic in
            // the project is listed, not just the first page.
            var response = this.GetPublisherServiceAPISettings().ListTopics(new ListTopicsRequest
            {
                Project = $"projects/{this.ProjectId}"
            });

            foreach (Topic t in response)
            {
                if(t.TopicName.TopicId != null)  setTopics.Add(t.TopicName.TopicId);
            }

            return setTopics;
        }

        public List<string> GetSubscriptions()
        {
            var setTopics = new List<string>();

            // Lists the subscriptions attached to the connection's own TopicName, not to any topic
            // override.
            var response = this.GetPublisherServiceAPISettings().ListTopicSubscriptions(new ListTopicSubscriptionsRequest
            {
                Topic = $"projects/{this.ProjectId}/topics/{this.TopicName}"
            });

            foreach (string subscr in response)
            {
                // Each entry is a full path such as "projects/p/subscriptions/orders", so the text
                // after the last slash gives "orders".
                setTopics.Add(subscr.Substring(subscr.LastIndexOf("/") + 1).ToString());
            }

            return setTopics;
        }
        
        /// <summary>
        /// Checks the connection by listing topics; any client or credential error propagates to
        /// the caller.
        /// </summary>
        public void TryConnection()
        {
            this.GetTopics();
        }

    }
}
