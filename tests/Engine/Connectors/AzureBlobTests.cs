using System.IO;
using System.Threading;
using Newtonsoft.Json;
using Xunit;
using ZALBEFEN.DataSync.Drive;

namespace Tests.Engine.Connectors
{
    /// <summary>Containers listed and created through ConnectionAzContainer against Azurite.</summary>
    public class AzureBlobTests
    {
        // Azurite's published development account (not a secret).
        const string DevKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";
        /// <summary>
        /// BlobEndpoint sends blob traffic to the local Azurite URL. The account name and key must
        /// be Azurite's development account for requests to authenticate.
        /// </summary>
        static string AzConnectionString => $"DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey={DevKey};BlobEndpoint={Services.AzuriteBlobUrl};";

        [Fact]
        public void ContainerCreatedAndListed()
        {
            string container = Services.Unique("h3c");
            string cs = JsonConvert.SerializeObject(new { service = "azcontainer", container, connectionString = AzConnectionString });
            IDriveConnection blob = DriveManager.Get(cs, CancellationToken.None);
            Assert.IsType<ConnectionAzContainer>(blob);

            // The unique name guarantees the container is absent before it is created.
            Assert.False(blob.ContainerExists(container));
            blob.CreateContainerIfNotExists(container);
            Assert.True(blob.ContainerExists(container));
            // GetContainers filters by name prefix, and the first five characters of the unique
            // name must match.
            Assert.Contains(container, blob.GetContainers(container.Substring(0, 5)));

            string local = Path.GetTempFileName();
            File.WriteAllText(local, "[{\"id\":1}]");
            blob.Copy(local, "rows.json", container);
            Assert.Equal(new[] { "rows.json" }, blob.GetFiles(container, "*.json"));
            Assert.Equal("[{\"id\":1}]", File.ReadAllText(blob.GetFile("rows.json", container)));
        }
    }
}
