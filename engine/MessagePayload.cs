using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.DataSync.Sources.Messaging;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// One message read from a queue or stream, with its payload (Content), its identity and
    /// routing fields, and the broker's metadata and user headers. GetDataTable turns it into rows
    /// as the messaging options ask; a passthrough row holds ExpectedColumns, which
    /// PayloadTransformation reads back.
    /// </summary>
    public class MessagePayload
    {
        /// <summary>
        /// The prefixes keep metadata and header columns apart from payload columns, e.g. key "ttl"
        /// becomes "__meta_ttl".
        /// </summary>
        public const string PayloadMetadataPrefix = "__meta_";
        public const string PayloadHeaderPrefix = "__hdr_";

        /// <summary>
        /// Same names in the same order as the columns of BuildPassthroughTable. Keep both in step.
        /// </summary>
        public static readonly string[] ExpectedColumns = new string[]
        {
            "timestamp", "Id", "Payload", "SourceQueue", "QueueName", "AppId", "ContentType", "CorrelationId", "EnqueuedTime",
            "Formatter", "MessageId", "Offset", "PartitionKey", "Persistent", "Priority", "ReplyTo", "SequenceNumber"
        };

        /// <summary>
        /// Timestamp defaults to the current Unix time in milliseconds.
        /// </summary>
        public MessagePayload() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) { }

        public MessagePayload(long timestamp)
        {
            Timestamp = timestamp;
            // Until the broker's value is set, EnqueuedTime is the construction time.
            EnqueuedTime = DateTimeOffset.UtcNow;
            Metadata = new Dictionary<string, object>();
            Headers = new Dictionary<string, object>();
        }

        /// <summary>Unix time in milliseconds when the message was read.</summary>
        public long Timestamp { get; set; }
        public byte[] Content { get; set; }
        public string SourceQueue { get; set; }
        public string QueueName { get; set; }
        public string MessageTagOrId { get; set; }
        public string MessageId { get; set; }
        public string AppId { get; set; }
        public string ContentType { get; set; }
        public string CorrelationId { get; set; }
        public string ReplyTo { get; set; }
        public string Formatter { get; set; }
        public string PartitionKey { get; set; }
        public DateTimeOffset EnqueuedTime { get; set; }
        public long Offset { get; set; }
        public long SequenceNumber { get; set; }
        public int Priority { get; set; }
        public bool Persistent { get; set; }
        public Dictionary<string, object> Metadata { get; set; }
        public Dictionary<string, object> Headers { get; set; }

        /// <summary>The payload as UTF-8 text.</summary>
        public string ContentAsString => Content == null ? null : Encoding.UTF8.GetString(Content);

        /// <summary>
        /// Passthrough: one row of ExpectedColumns. MessageToDataSet: the payload parsed (JSON,
        /// XML or flat file) into rows. PayloadToDataSet: one row whose first column is the
        /// payload, for DataColumnParser to parse with the options' root path. Metadata and
        /// header columns (prefixed, optionally only the listed fields) are added when the options
        /// include them.
        /// </summary>
        public DataTable GetDataTable(MessagingOptions options)
        {
            // A null options behaves as a default MessagingOptions.
            options = options ?? new MessagingOptions();
            DataTable table;
            switch (options.MessageProcessing)
            {
                case MessageProcessingOption.MessageToDataSet:
                    table = ParsePayload(options);
                    break;
                case MessageProcessingOption.PayloadToDataSet:
                    table = new DataTable();
                    table.Columns.Add("Payload", typeof(string));
                    table.Columns.Add("Id", typeof(string));
                    table.Columns.Add("SourceQueue", typeof(string));
                    table.Columns.Add("QueueName", typeof(string));
                    table.Columns.Add("EnqueuedTime", typeof(string));
                    // The round-trip "o" format keeps the offset and parses back in any culture.
                    table.Rows.Add(ContentAsString, MessageTagOrId, SourceQueue, QueueName, EnqueuedTime.ToString("o"));
                    break;
                default:
                    table = BuildPassthroughTable();
                    break;
            }

            // Added after the base table so every row, parsed ones included, gets the same values.
            if (options.IncludeMetadata) AddDictionary(table, Metadata, PayloadMetadataPrefix, options.MetadataFields);
            if (options.IncludeHeaders) AddDictionary(table, Headers, PayloadHeaderPrefix, options.HeaderFields);
            return table;
        }

        private DataTable BuildPassthroughTable()
        {
            var table = new DataTable();
            table.Columns.Add("timestamp", typeof(long));
            table.Columns.Add("Id", typeof(string));
            table.Columns.Add("Payload", typeof(string));
            table.Columns.Add("SourceQueue", typeof(string));
            table.Columns.Add("QueueName", typeof(string));
            table.Columns.Add("AppId", typeof(string));
            table.Columns.Add("ContentType", typeof(string));
            table.Columns.Add("CorrelationId", typeof(string));
            table.Columns.Add("EnqueuedTime", typeof(string));
            table.Columns.Add("Formatter", typeof(string));
            table.Columns.Add("MessageId", typeof(string));
            table.Columns.Add("Offset", typeof(long));
            table.Columns.Add("PartitionKey", typeof(string));
            table.Columns.Add("Persistent", typeof(bool));
            table.Columns.Add("Priority", typeof(int));
            table.Columns.Add("ReplyTo", typeof(string));
            table.Columns.Add("SequenceNumber", typeof(long));
            // Values must follow the column order above. Id and Payload become "" when null; other
            // null strings become DBNull.
            table.Rows.Add(Timestamp, MessageTagOrId ?? "", ContentAsString ?? "", DbNullIfNull(SourceQueue), DbNullIfNull(QueueName), DbNullIfNull(AppId), DbNullIfNull(ContentType), DbNullIfNull(CorrelationId),
                EnqueuedTime.ToString("o"), DbNullIfNull(Formatter), DbNullIfNull(MessageId), Offset, DbNullIfNull(PartitionKey), Persistent, Priority, DbNullIfNull(ReplyTo), SequenceNumber);
            return table;
        }

        private DataTable ParsePayload(MessagingOptions options)
        {
            string text = ContentAsString;
            // The parser is picked from the text itself. When none fits, the raw text becomes a
            // single Payload row.
            IMessageParser parser = MessageParserManager.Get(text);
            // An empty content column name is passed as null.
            DataTable table = parser?.ToDataTable(text, options.RootPath, -1, string.IsNullOrEmpty(options.MessagingContentColumn) ? null : options.MessagingContentColumn);
            if (table == null)
            {
                table = new DataTable();
                table.Columns.Add("Payload", typeof(string));
                table.Rows.Add(text);
            }
            return table;
        }

        private static void AddDictionary(DataTable table, Dictionary<string, object> values, string prefix, string fields)
        {
            // A null or empty dictionary adds no columns.
            if (values == null || values.Count == 0) return;
            // fields is a comma list, trimmed, with blanks dropped and matched ignoring case:
            // "ttl, ,Label" keeps ttl and Label.
            string[] wanted = string.IsNullOrWhiteSpace(fields) ? null : fields.Split(',').Select(f => f.Trim()).Where(f => f.Length > 0).ToArray();
            foreach (var kv in values)
            {
                if (wanted != null && !wanted.Contains(kv.Key, StringComparer.OrdinalIgnoreCase)) continue;
                string name = prefix + kv.Key;
                // An existing column of that name is left as it is.
                if (table.Columns.Contains(name)) continue;
                var col = table.Columns.Add(name, typeof(string));
                // byte[] values are decoded as UTF-8, others use ToString, and null becomes
                // DBNull. All rows get the same value.
                string value = kv.Value == null ? null : (kv.Value is byte[] ? Encoding.UTF8.GetString((byte[])kv.Value) : kv.Value.ToString());
                foreach (DataRow r in table.Rows) r[col] = (object)value ?? DBNull.Value;
            }
        }

        private static object DbNullIfNull(string value) => (object)value ?? DBNull.Value;
    }
}
