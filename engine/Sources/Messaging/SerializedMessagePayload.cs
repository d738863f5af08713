/*
 * Data holder pairing a local file name with an array of message payloads.
 */
using Newtonsoft.Json.Linq;
using System.Messaging;
using System.Net.Http;

namespace ZALBEFEN.DataSync.Sources.Messaging
{
    public class SerializedMessagePayload
    {
        public string LocalFileName { get; set; }
        public MessagePayload[] Messages { get; set; }
    }
}
