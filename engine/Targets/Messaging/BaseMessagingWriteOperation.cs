/*
 * Provides shared state for messaging write operations: a cancellation token, the source metadata
 * prefix, a passthrough flag and the last response text. It also keeps a per-instance record of
 * header keys whose failures have already been reported.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Task = System.Threading.Tasks.Task;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
    public class BaseMessagingWriteOperation
    {
        /// <summary>
        /// A default CancellationToken can never be cancelled.
        /// </summary>
        internal CancellationToken _token = new CancellationToken();
        private protected string _metaPrefix = "dz_srcmeta.";
        private protected List<string> _silenceForHeaderKey = new List<string>();
        public bool IsPassthrough { get; set; } = false;
        public string LastResponseString { get; set; }
        /// <summary>
        /// Only the first failure for a given key is reported; later failures for it stay silent
        /// for the life of this instance.
        /// </summary>
        public void FailedSettingKey(ExecutionDebugOutputDelegate output, string key, Exception ex)
        {
            if (!_silenceForHeaderKey.Contains(key))
            {

                output?.Invoke(null, null, MessageLevel.Warning, "Failed to set attribute " + key + ": " + ex.Message + " -- further errors for this key will be silenced for the remainder of this job.");
                _silenceForHeaderKey.Add(key);
            }

        }
    }
}
