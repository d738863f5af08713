/*
 * Converts a batch of message payloads to and from the encrypted byte form kept in storage.
 * Writing serializes the array to JSON, encrypts that text to a Base64 string and returns its
 * UTF-8 bytes. Reading reverses each step in the opposite order, so the two methods only work as a
 * pair.
 */
using System.IO;
using ZALBEFEN.DataSync.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Encoding = System.Text.Encoding;

namespace ZALBEFEN.DataSync.Sources.Messaging.Storage
{
    public static class BatchDataContainer
    {
        public static byte[] AsEncryptedPayload(this MessagePayload[] incomingMessages)
        {            
            string serializedMessage = JsonConvert.SerializeObject(incomingMessages);
            byte[] serializedMessageBytes = Encoding.UTF8.GetBytes(serializedMessage);
            var serializedMessageBytesStream = new MemoryStream(serializedMessageBytes);
            string enc = Encryption.EncryptBase64(Encoding.UTF8.GetString(serializedMessageBytesStream.ToArray()), null, null);
            return Encoding.UTF8.GetBytes(enc);
        }

        public static MessagePayload[] AsDecryptedMessages(this byte[] data)
        {
            // Input must be UTF-8 Base64 text produced by AsEncryptedPayload, with the same null
            // arguments to the encryption call.
            string decMsg = Encryption.DecryptBase64(Encoding.UTF8.GetString(data), null, null);
            byte[] serializedMessageToBytes = Encoding.UTF8.GetBytes(decMsg);
            var serializedMessageBytesStream = new MemoryStream(serializedMessageToBytes);
            
            string msgdata = Encoding.UTF8.GetString(serializedMessageBytesStream.ToArray());
            return JsonConvert.DeserializeObject<MessagePayload[]>(msgdata);
        }
    }
}
