/*
 * Drives the S3 drive connection and the SQS messaging classes end to end against a local
 * AWS-compatible server at Services.MotoUrl. The static constructor sets the SDK's S3 endpoint
 * variable before any test runs, so the S3 client that DriveManager builds talks to that server.
 * The SQS tests pass the same URL as serviceUrl and create their queues with a plain
 * AmazonSQSClient before the connector is built. The S3 writer test reuses
 * FileRoundTripTests.Orders, so three known rows go through the same file-writer path as the
 * local-folder tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Amazon.SQS;
using Newtonsoft.Json;
using Xunit;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.DataSync.Sources.Messaging;
using ZALBEFEN.DataSync.Sources.Messaging.Sources;
using ZALBEFEN.DataSync.Targets.Messaging;
using ZALBEFEN.DataSync.Targets.Messaging.AWSSQS;

namespace Tests.Engine.Connectors
{
    /// <summary>S3 through ConnectionAWSS3 and SQS through the AWSSQS classes, against the local moto_server.</summary>
    public class AwsTests
    {
        /// <summary>
        /// Put into both SQS connection strings as accountId, next to the queue name.
        /// </summary>
        const string Account = "123456789012";

        /// <summary>
        /// A static constructor runs once, before any member of the class is used, so the variable
        /// is set before the first S3 client reads its endpoint configuration.
        /// </summary>
        static AwsTests()
        {
            // The SDK's own endpoint setting points S3 at the local server (no vendor host is called).
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", Services.MotoUrl);
        }

        [Fact]
        public void S3_PutAndList()
        {
            string bucket = Services.Unique("h3bucket");
            // The "awss3" service value is what makes DriveManager.Get return ConnectionAWSS3,
            // which the next assert checks.
            string cs = JsonConvert.SerializeObject(new { service = "awss3", bucket, accessKey = "test", accessSecret = "test", region = "us-east-1" });
            IDriveConnection s3 = DriveManager.Get(cs, CancellationToken.None);
            Assert.IsType<ConnectionAWSS3>(s3);

            // The bucket must exist before Copy uploads into it, and ContainerExists confirms that
            // the create took effect.
            s3.CreateContainerIfNotExists(bucket);
            Assert.True(s3.ContainerExists(bucket));
            string local = Path.GetTempFileName();
            File.WriteAllText(local, "id,name\n1,alpha\n");
            // Two uploads with different extensions give the "*.csv" pattern below something to
            // filter out: only orders.csv may come back, and notes.txt must not.
            s3.Copy(local, "orders.csv", bucket);
            s3.Copy(local, "notes.txt", bucket);

            Assert.Equal(new[] { "orders.csv" }, s3.GetFiles(bucket, "*.csv"));
            Assert.True(s3.FileExists("orders.csv", bucket));
            // GetFile returns a local path, because the result is read with File.ReadAllText and
            // must match the uploaded text exactly.
            string back = s3.GetFile("orders.csv", bucket);
            Assert.Equal("id,name\n1,alpha\n", File.ReadAllText(back));
            Assert.Contains(bucket, s3.GetContainers(null));
        }

        [Fact]
        public void S3_FileWriterWritesIntoAFolderOfTheBucket()
        {
            string bucket = Services.Unique("h3bucket");
            string cs = JsonConvert.SerializeObject(new { service = "awss3", bucket, accessKey = "test", accessSecret = "test", region = "us-east-1" });
            IDriveConnection s3 = DriveManager.Get(cs, CancellationToken.None);
            s3.CreateContainerIfNotExists(bucket);

            // The "exports/" prefix in FileName must end up as a folder inside the bucket, and
            // FileExists checks the same path.
            var target = new ZALBEFEN.DataSync.Drive.File.CSV.CSVTargetFile { ContainerName = bucket, FileName = "exports/orders.csv" };
            var writer = ZALBEFEN.DataSync.Drive.File.TargetFileManager.Get(cs, target, CancellationToken.None);
            // WriteData returns the number of rows written, which is 3 for the three Orders rows,
            // with "id" passed as the key column.
            Assert.Equal(3, writer.WriteData(FileRoundTripTests.Orders(), "id", false));
            // FileExists is asserted only after FinalizeWrite has run for every FileState entry,
            // so the object is expected to exist once finalizing is done.
            foreach (var status in writer.FileState.Values) writer.FinalizeWrite(status, CancellationToken.None);
            Assert.True(s3.FileExists("exports/orders.csv", bucket));
        }

        [Fact]
        public void Sqs_SendAndReceive()
        {
            string queue = Services.Unique("h3sqs");
            // The admin client is used only to create the queue and is disposed straight after.
            using (var admin = new AmazonSQSClient("test", "test", new AmazonSQSConfig { ServiceURL = Services.MotoUrl }))
                admin.CreateQueueAsync(queue).GetAwaiter().GetResult();
            string cs = JsonConvert.SerializeObject(new { service = "awssqs", serviceUrl = Services.MotoUrl, accessKey = "test", accessSecret = "test", accountId = Account, queueName = queue });
            var connection = (AWSSQSConnection)MessagingConnectionManager.Get(cs);

            // Default SQS options and a single PayloadContainer are enough for a standard queue.
            var writer = new AWSSQSOperation(connection, new MessagingOptionsAWSSQS(), CancellationToken.None);
            writer.Send(new List<object> { new PayloadContainer { Message = "{\"id\":7}" } }, 5);

            // The manager chooses the reader type from the connection, and the IsType assert
            // checks that it picked the SQS read operation.
            IMessagingReadOperation reader = MessagingReadOperationManager.Get(connection, new MessagingOptions());
            Assert.IsType<AWSSQSReadOperation>(reader);
            // Peek(1) asks for at most one message, and its Content bytes are decoded as UTF-8 to
            // compare with the JSON that was sent.
            var messages = reader.Peek(1);
            Assert.Single(messages);
            Assert.Equal("{\"id\":7}", Encoding.UTF8.GetString(messages[0].Content));
        }

        [Fact]
        public void Sqs_FifoMessagesTakeTheDeduplicationIdField()
        {
            // SQS requires FIFO queue names to end in ".fifo", and the FifoQueue attribute on the
            // create request must match that suffix.
            string queue = Services.Unique("h3sqs") + ".fifo";
            using (var admin = new AmazonSQSClient("test", "test", new AmazonSQSConfig { ServiceURL = Services.MotoUrl }))
            {
                admin.CreateQueueAsync(new Amazon.SQS.Model.CreateQueueRequest(queue) { Attributes = { ["FifoQueue"] = "true" } }).GetAwaiter().GetResult();
                string cs = JsonConvert.SerializeObject(new { service = "awssqs", serviceUrl = Services.MotoUrl, accessKey = "test", accessSecret = "test", accountId = Account, queueName = queue });
                // FIFO sends need a MessageGroupId, and DeduplicationIdField names the DataRow
                // column whose value becomes each message's deduplication id.
                var writer = new AWSSQSOperation((AWSSQSConnection)MessagingConnectionManager.Get(cs), new MessagingOptionsAWSSQS { MessageGroupId = "g", DeduplicationIdField = "id" }, CancellationToken.None);
                var rows = FileRoundTripTests.Orders();
                // Messages "a" and "b" carry Orders rows 0 and 1, so their id values 1 and 2
                // should become the deduplication ids.
                writer.Send(new List<object> { new PayloadContainer { Message = "a", DataRow = rows.Rows[0] }, new PayloadContainer { Message = "b", DataRow = rows.Rows[1] } }, 5);

                // The raw client must request the MessageDeduplicationId attribute explicitly, or
                // it would be missing from the Attributes of each received message.
                var received = admin.ReceiveMessageAsync(new Amazon.SQS.Model.ReceiveMessageRequest(admin.GetQueueUrlAsync(queue).GetAwaiter().GetResult().QueueUrl) { MaxNumberOfMessages = 10, AttributeNames = { "MessageDeduplicationId" } }).GetAwaiter().GetResult();
                // The ids are sorted so the check does not depend on receive order, and "1" and
                // "2" are the ids of the two rows that were sent.
                Assert.Equal(new[] { "1", "2" }, received.Messages.Select(m => m.Attributes["MessageDeduplicationId"]).OrderBy(i => i));
            }
        }
    }
}
