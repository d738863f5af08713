using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Xunit;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.DataSync.Sources.Messaging;
using ZALBEFEN.DataSync.Sources.Messaging.Sources;
using ZALBEFEN.DataSync.Targets.Messaging;
using ZALBEFEN.DataSync.Targets.Messaging.RabbitMQ;

namespace Tests.Engine.Connectors
{
    /// <summary>A message written by the RabbitMQ write operation and read by RabbitMQReadOperation (local rabbitmq-server).</summary>
    public class RabbitMQTests
    {
        [Fact]
        public void MessageWrittenIsReadBack()
        {
            // A unique queue keeps this run from reading messages left by earlier runs.
            string queue = Services.Unique("h3q");
            // An empty exchange name publishes to the broker's default exchange, which routes by
            // queue name; a queue that is neither exclusive nor auto-deleted stays for the reader.
            string cs = JsonConvert.SerializeObject(new { service = "rabbitmq", hostName = Services.RabbitMQHost, exchange = "", exchangeType = "", queueName = queue, userId = "guest", password = "guest", Durable = false, Exclusive = false, AutoDelete = false });
            IMessagingConnection connection = MessagingConnectionManager.Get(cs);

            var writer = new RabbitMQOperation(connection, new MessagingOptionsRabbitMQ(), CancellationToken.None);
            writer.Send(new List<object> { new PayloadContainer { Message = "{\"id\":1,\"name\":\"alpha\"}" } }, 5);

            IMessagingReadOperation reader = MessagingReadOperationManager.Get(connection, new MessagingOptions());
            Assert.IsType<RabbitMQReadOperation>(reader);
            // Up to 5 messages are requested; exactly one must arrive.
            var messages = reader.Peek(5);

            Assert.Single(messages);
            Assert.Equal("{\"id\":1,\"name\":\"alpha\"}", Encoding.UTF8.GetString(messages[0].Content));
            Assert.Equal(queue, messages[0].QueueName);
        }

        [Fact]
        public void UnsupportedExchangeTypeIsRefused()
        {
            // "headers" is refused when Send is called; creating the operation does not throw.
            string cs = JsonConvert.SerializeObject(new { service = "rabbitmq", hostName = Services.RabbitMQHost, exchange = "x", exchangeType = "headers", queueName = "q", userId = "guest", password = "guest" });
            var writer = new RabbitMQOperation(MessagingConnectionManager.Get(cs), new MessagingOptionsRabbitMQ(), CancellationToken.None);
            var ex = Assert.ThrowsAny<System.Exception>(() => writer.Send(new List<object> { new PayloadContainer { Message = "x" } }, 5));
            Assert.Contains("Exchange type is not supported", ex.Message);
        }
    }
}
