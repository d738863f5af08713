using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xunit;
using ZALBEFEN.DataSync.Targets.Messaging;
using ZALBEFEN.DataSync.Targets.Messaging.Kafka;

namespace Tests.Engine.Connectors
{
    /// <summary>A Kafka target is resolved by MessagingOperationManager, and a send to a broker that isn't there fails through the operation's error path.</summary>
    public class KafkaTests
    {
        [Fact]
        public void SendToUnreachableBrokerFailsWithinMessageTimeout()
        {
            // Port 0 lets the OS pick a free port; stopping the listener leaves a port that
            // nothing listens on.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // msgTimeout 2 with maxRetries 0 lets the send fail within seconds; the 60-second wait
            // below only bounds a hang.
            string cs = JsonConvert.SerializeObject(new { service = "kafka", servers = "127.0.0.1:" + port, topicName = "t1", userId = "", password = "",
                maxRetries = 0, retryDelay = 1, authMode = 2, mechanism = 0, compression = 0, msgTimeout = 2 });
            var options = new MessagingOptionsKafka { TopicName = "t1", FieldKey = "Id,Region", KeyFieldSeparator = "|" };
            IMessagingOperation op = MessagingOperationManager.Get(MessagingConnectionManager.Get(cs), options, CancellationToken.None, false);
            Assert.IsType<KafkaOperation>(op);

            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Region", typeof(string));
            DataRow row = table.Rows.Add(7, "EU");

            var send = Task.Run(() => op.Send(new List<object> { new PayloadContainer { DataRow = row, Message = "{\"Id\":7}" } }, 5));
            // A send that hangs fails the test here instead of blocking the run.
            Assert.True(Task.WhenAny(send, Task.Delay(TimeSpan.FromSeconds(60))).Result == send, "Send did not return");
            Assert.NotNull(send.Exception);
            // The Task wraps the thrown error in an AggregateException, so the message is read
            // from InnerException; LastResponseString must hold the same text.
            Assert.StartsWith("Kafka Error: failed to send 1 of 1 messages", send.Exception.InnerException.Message);
            Assert.Equal(send.Exception.InnerException.Message, op.LastResponseString);
        }
    }
}
