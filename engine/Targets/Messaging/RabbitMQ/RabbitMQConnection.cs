/*
 * Holds RabbitMQ connection settings read from a JSON connection string, and checks that a broker
 * can be reached with them. Load fills the properties, either from the string constructor or from
 * a later call. TryConnection reads those properties directly, so it must run after they are set.
 */
using System;
using RabbitMQ.Client;
using Newtonsoft.Json;

namespace ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ
{
    public class RabbitMQConnection : IMessagingConnection
    {
        public RabbitMQConnection()
        {
        }

        public RabbitMQConnection(string connectionString)
        {
            Load(connectionString);
        }


        public string Service { get; set; }

        public string HostName { get; set; }

        public string Exchange { get; set; }

        public string ExchangeType { get; set; }

        public string QueueName { get; set; }

        public string UserId { get; set; }

        public string Password { get; set; }

        public string DLX { get; set; }

        public string DLXR { get; set; }

        public bool Durable { get; set; }

        public bool Exclusive { get; set; }

        public bool AutoDelete { get; set; }


        public void Load(string connectionString)
        {
            // Connection string

            dynamic c = JsonConvert.DeserializeObject(connectionString);

            // These keys must be present in the JSON; only DLX and DLXR may be absent, and then
            // they are set to null.
            Service = "rabbitmq";
            HostName = c.hostName.ToString();
            Exchange = c.exchange.ToString();
            ExchangeType = c.exchangeType.ToString();
            QueueName = c.queueName.ToString();
            UserId = c.userId.ToString();
            Password = c.password.ToString();
            DLX = (c.DLX == null ? null : c.DLX.ToString());
            DLXR = (c.DLXR == null ? null : c.DLXR.ToString());

            try
            {
                // A missing or non-boolean flag is ignored. Flags assigned before the failing one
                // keep their new value, and later ones keep their old value (false on a new
                // instance).
                Durable = (bool)c.Durable;
				Exclusive = (bool)c.Exclusive;
				AutoDelete = (bool)c.AutoDelete;
			}
            catch 
            { }
        }

        public void TryConnection()
        {
            string rtKey = "";
            string exchange = Exchange;
            string exchangeType = ExchangeType;
            string userId = UserId;
            string password = Password;
            string hostName = HostName;
            string queueName = QueueName;

            // A blank exchange type makes the routing key the queue name, so queue "orders" gives
            // key "orders". A fanout exchange leaves the key empty.
            if (exchangeType.Trim() == "")
            {
                if (String.IsNullOrEmpty(rtKey))
                    rtKey = queueName;
            }
            else if (exchangeType.ToLower().Trim() == "fanout")
            {
                rtKey = "";
            }

            // User name and password are not checked here.
            if (String.IsNullOrEmpty(hostName)
                || String.IsNullOrEmpty(queueName))
                throw new Exception("Hostname and/or queue name is not defined.");

            ConnectionFactory factory = new ConnectionFactory();
            factory.HostName = hostName;
            factory.UserName = userId;
            factory.Password = password;

            // The test is opening and then disposing one connection; a broker that cannot be
            // reached surfaces as the exception from CreateConnection.
            using (IConnection connection = factory.CreateConnection())
            {
                var serverProperties = connection.ServerProperties;
            }
        }
    }
}
