/*
 * Keeps a disk-backed queue of message batches for one job in the system temp directory, writing
 * one file per Enqueue call. File names start with the job key and end in .io, so QueueCount and
 * DequeueInternal find a job's files by that pattern. Dequeue and Peek read files and return them
 * with their file names but remove nothing. A file leaves the queue only when Finalize deletes it,
 * so every processed batch must be finalized or it will be read again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Sources.Messaging.Storage
{
    public class BatchDataQueue
    {
        internal string JobKey { get; private set; }


        public BatchDataQueue(string jobKey)
        {
            this.JobKey = jobKey;
        }

        /// <summary>
        /// Counts files, not messages: one call to the array overload of Enqueue writes a single
        /// file holding many messages.
        /// </summary>
        public int QueueCount
        {
            get
            {
                var tempDir = Path.GetTempPath();
                var fileSearch = this.JobKey + "_*.io";

                var files = Directory.GetFiles(tempDir, fileSearch, SearchOption.TopDirectoryOnly);
                return files == null ? 0 : files.Length;
            }
        }

        public void Enqueue(MessagePayload incomingMessage)
        {
            // UTC ticks followed by a GUID keep names unique even when two writes land in the same
            // tick. The file holds whatever BatchDataContainer.AsEncryptedPayload returns for a
            // one-element array.
            var tempFileName = Path.GetTempPath() + this.JobKey + "_" + DateTime.UtcNow.Ticks.ToString() + "_" + Guid.NewGuid().ToString("N") + ".io";

            var payload = BatchDataContainer.AsEncryptedPayload(new MessagePayload[] { incomingMessage });
            File.WriteAllBytes(tempFileName, payload);
        }

        public void Enqueue(MessagePayload[] incomingMessages)
        {
            var tempFileName = Path.GetTempPath() + this.JobKey + "_" + DateTime.UtcNow.Ticks.ToString() + "_" + Guid.NewGuid().ToString("N") + ".io";

            var payload = BatchDataContainer.AsEncryptedPayload(incomingMessages);
            File.WriteAllBytes(tempFileName, payload);
        }

        /// <summary>
        /// Deletes the file that a dequeued batch was read from. A missing file or a failing delete
        /// is ignored, so calling this twice for the same batch does nothing further.
        /// </summary>
        public void Finalize(SerializedMessagePayload serializedMessage)
        {
            try
            {
                if (File.Exists(serializedMessage.LocalFileName))
                {
                    Debug.WriteLine("JobKey '" + this.JobKey + "' deleting file: " + serializedMessage.LocalFileName);
                    File.Delete(serializedMessage.LocalFileName);
                }
            }
            catch (Exception)
            {
            }
        }

        internal SerializedMessagePayload[] DequeueInternal(int batchCount = 1, bool peek = false)
        {
            var tempDir = Path.GetTempPath();
            var fileSearch = this.JobKey + "_*.io";

            List<SerializedMessagePayload> msgs = new List<SerializedMessagePayload>();

            // Files are read in the order Directory.GetFiles returns them. The tick value in each
            // name plays no part in that order here.
            var files = Directory.GetFiles(tempDir, fileSearch, SearchOption.TopDirectoryOnly);
            if (files != null && files.Length > 0)
            {
                var offset = 0;

                // batchCount is clamped to the number of files. For example, asking for 5 with 3
                // files reads 3, and a count of 0 or less reads none.
                if (files.Length < batchCount) { batchCount = files.Length; }
                while (batchCount-- > 0)
                {
                    var file = files[offset++];
                    Debug.WriteLine("JobKey '" + this.JobKey + "' reading file: " + file);
                    var readFileBytes = File.ReadAllBytes(file);
                    msgs.Add( new SerializedMessagePayload { LocalFileName = file, Messages = BatchDataContainer.AsDecryptedMessages(readFileBytes) } );
                }
            }

            return msgs.ToArray();
        }

        public SerializedMessagePayload[] Dequeue(int batchCount = 1)
        {
            return this.DequeueInternal(batchCount, false);
        }

        public SerializedMessagePayload[] Peek(int batchCount = 1)
        {
            return this.DequeueInternal(batchCount, true);
        }
    }
}
