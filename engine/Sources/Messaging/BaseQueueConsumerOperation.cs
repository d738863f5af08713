/*
 * Buffers incoming message payloads for one messaging consumer in a disk-backed batch queue and
 * decides when a batch is due for processing. EnqueueToDisk appends under a lock on the queue and
 * restamps LastFlushDateMarker. ReadyToProcess then reports true once Length reaches
 * Options.MessagingBatchCount, or once Options.MessagingFlushTTL seconds pass with no new message
 * while items are still queued. It also holds the last captured exception and helpers that test
 * and read members on dynamic message objects.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using System.Threading;
using ZALBEFEN.DataSync.Targets.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Encoding = System.Text.Encoding;

namespace ZALBEFEN.DataSync.Sources.Messaging
{
    public class BaseQueueConsumerOperation
    {
        public CancellationTokenSource Token { get; internal set; }        
        public IMessagingConnection _connection { get; private protected set; }        
        public string LastSavedPointer { get; set; }
        public MessagingOptions Options { get; set; }
        internal Storage.BatchDataQueue _storageQueue { get; private protected set; }
        public DateTime LastFlushDateMarker { get; private protected set; }
        /// <summary>
        /// Measures seconds since the last enqueue against the TTL, e.g. TTL 30 and last enqueue 31
        /// s ago gives true; before any enqueue the marker is DateTime.MinValue, so this is already
        /// true.
        /// </summary>
        public bool TTLElasped => ((DateTime.UtcNow - LastFlushDateMarker).TotalSeconds > Options.MessagingFlushTTL);
        public int Length { get { return _storageQueue.QueueCount; } }
        
        
        /// <summary>
        /// Empty in this base class, so acknowledgement only happens where a derived consumer
        /// overrides it.
        /// </summary>
        internal virtual void AckMessages(MessagePayload[] messages)
        {
            
        }
        
        public void EnqueueToDisk(MessagePayload message)
        {
            lock (_storageQueue)
            {
                _storageQueue.Enqueue(message);
                // The marker moves on every enqueue, so the TTL counts idle time since the newest
                // message, not time since the last flush.
                LastFlushDateMarker = DateTime.UtcNow;
            }
        }

        public void ClearLastException()
        {
            LastException = null;
        }
        public Exception LastException { get; private protected set; }
        public bool ReadyToProcess
        {
            get
            {
                // E.g. batch count 100 with 100 queued is ready at once; with 5 queued it waits
                // until the TTL has elapsed.
                if (Length >= Options.MessagingBatchCount) return true;
                else if (TTLElasped && Length > 0)
                {
                    //long time since update.
                    return true;
                }
                else return false;
            }
        }

        public bool PropertyExists(dynamic obj, string name)
        {
            if (obj == null) return false;
            if (obj is ExpandoObject) return ((IDictionary<String, Object>)obj).ContainsKey(name);
            if (obj is IDictionary<string, object>) return ((IDictionary<string, object>)obj).ContainsKey(name);
            if (obj is IDictionary<string, JToken>) return ((IDictionary<string, JToken>)obj).ContainsKey(name);

            // Other objects are checked only for a public property with this exact case-sensitive
            // name.
            return obj.GetType().GetProperty(name) != null;
        }

        public object GetValue(dynamic obj, string name)
        {
            // Reads by reflection only, so the name must be a public property; dictionary-backed
            // objects are not handled here.
            return ((Type)obj.GetType()).GetProperty(name).GetValue(obj);
        }

        public bool UsesGroupId { get; internal set; }
        public string GroupDisplayName { get; internal set; }
        public string QueueDisplayName { get; internal set; }
        public bool HasHeaders { get; internal set; }
        public bool HasMetadata { get; internal set; }
        public bool UsesPartitionKeys { get; internal set; }
        public string[] MetadataList { get; internal set; }
    }
}
