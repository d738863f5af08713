/*
 * Reads an Azure IoT Hub target from a JSON connection string. Load pulls the connectionString,
 * defaultDeviceId and transport fields into properties and fixes Service to "aziot".
 */
using Newtonsoft.Json;
using System;

namespace ZALBEFEN.DataSync.Targets.Messaging.AzureIoTHub
{
    public class AzureIoTConnection : IMessagingConnection
    {
        /// <summary>
        /// All properties stay null until Load is called.
        /// </summary>
        public AzureIoTConnection() { }
        public AzureIoTConnection(string connectionString)
        {
            Load(connectionString);
        }

        public string Service { get; set; }

        public string ConnectionString { get; set; }

        public string DefaultDeviceId { get; set; }

        public string Transport { get; set; }

        public void Load(string connectionString)
        {
            // Parsed as dynamic, so a missing field reads as null, and its ToString call then
            // throws a RuntimeBinderException.
            dynamic config = JsonConvert.DeserializeObject(connectionString);

            this.Service = "aziot";
            this.ConnectionString = config.connectionString.ToString();

            this.DefaultDeviceId = config.defaultDeviceId.ToString();
            this.Transport = config.transport.ToString();
        }

        public void TryConnection()
        {
            throw new System.NotImplementedException("The AzureIoT Messaging strategy has not been implemented yet.");
        }
    }
}
