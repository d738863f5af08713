/*
 * Reads SQS connection settings from a JSON string and uses them to build clients for listing
 * queues, reading queue attributes and checking connectivity. Load fills the properties, which
 * every later call reads. GetQueueClient builds a new client on each call, so Search,
 * GetAttributes and TryConnection each get their own. QueueURL joins the service URL, the optional
 * account ID and the queue name.
 */
using Amazon.SQS;
using Amazon.SQS.Model;
using ZALBEFEN.DataSync.Sources.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Targets.Messaging.AWSSQS
{
    public class AWSSQSConnection : IMessagingConnection
    {
        public AWSSQSConnection() { }

        public AWSSQSConnection(string connectionString)
        {
            Load(connectionString);
        }

        public string Service { get; set; }
        public string ServiceURL { get; set; }
        public string AccessKey { get; set; }
        public string AccessSecret { get; set; }
        public string AccountID { get; set; }
        public string QueueName { get; set; }

        public void Load(string connectionString)
        {
            // Each of the five keys must be present, because calling ToString on a missing member
            // fails; Service is fixed and not read from the JSON.
            dynamic json = JsonConvert.DeserializeObject(connectionString);

            Service = "awssqs";
            ServiceURL = json.serviceUrl.ToString();
            AccessKey = json.accessKey.ToString();
            AccessSecret = json.accessSecret.ToString();
            AccountID = json.accountId.ToString();
            QueueName = json.queueName.ToString();
        }

        /// <summary>
        /// The timeout limits each read or write on the connection and defaults to five seconds.
        /// </summary>
        internal AmazonSQSClient GetQueueClient(int timeoutSec = 5)
        {
            var config = new AmazonSQSConfig()
            {
                ServiceURL = ServiceURL,
                ReadWriteTimeout = TimeSpan.FromSeconds(timeoutSec)
            };

            var client = new AmazonSQSClient(
                AccessKey,
                AccessSecret,
                config);

            return client;
        }

        /// <summary>
        /// Adds a trailing slash if needed and then the account ID segment, so "X" with account
        /// "123" gives "X/123/", while an empty account ID gives "X/".
        /// </summary>
        internal string ServiceURLNormalized
        {
            get
            {
                string url = ServiceURL;
                url += url.EndsWith("/") ? "" : "/";
                url += string.IsNullOrWhiteSpace(AccountID) ? "" : $"{AccountID}/";

                return url;
            }
        }

        internal string QueueURL
        {
            get
            {
                return ServiceURLNormalized + QueueName;
            }
        }

        public List<string> Search(string prefix)
        {
            var client = GetQueueClient();

            // Returns the URLs of queues whose names begin with the prefix.
            var  results = client.ListQueues(prefix);

            return results.QueueUrls;
        }

        public bool IsFIFOQueue()
        {
            // Each call sends a fresh attributes request rather than reusing an earlier result.
            return GetAttributes().FifoQueue;
        }

        public Amazon.SQS.Model.GetQueueAttributesResponse GetAttributes()
        {
            var client = GetQueueClient();

            // Requests every attribute of the queue at QueueURL.
            var results = client.GetQueueAttributes(QueueURL, new List<string>() { "All" });

            return results;
        }

        /// <summary>
        /// Returns nothing, so a failed connection shows up only as an exception thrown to the
        /// caller.
        /// </summary>
        public void TryConnection()
        {
            var client = GetQueueClient();

            // listing the queues is a quick way to check that we can connect
            var results = client.ListQueues("");

            //if there are no exceptions, assume it is good
        }
    }    
}
