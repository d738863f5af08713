/*
 * Turns one DataRow into a MessagePayload, or returns null when the row is null or lacks any
 * column named in MessagePayload.ExpectedColumns. The expected columns fill the payload's fixed
 * properties. Every other column is then sorted by name: prefixed ones go into Metadata or Headers
 * with the prefix removed, and the rest go into Headers under their own names.
 */
using ZALBEFEN.DataSync.Sources.Messaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
    public class PayloadTransformation
    {
        public static MessagePayload HydrateToMessagePayload(DataRow dr)
        {
            bool isValid = false;
            MessagePayload mp = null;
            // The column count check rejects short tables cheaply before each expected name is
            // looked up.
            isValid = dr != null && dr.Table.Columns.Count >= MessagePayload.ExpectedColumns.Length;
            if (isValid)
            {
                foreach (String col in MessagePayload.ExpectedColumns)
                {
                    // The &= keeps a single miss sticky, so one absent column leaves isValid false
                    // even though the loop carries on.
                    isValid &= dr.Table.Columns.Contains(col);
                }
                if (isValid)
                {
                    // The direct casts for timestamp, Offset, Persistent, Priority and
                    // SequenceNumber throw InvalidCastException if the cell is DBNull or holds
                    // another type. EnqueuedTime throws FormatException if its text does not parse
                    // as a date.
                    mp = new MessagePayload((Int64)dr["timestamp"])
                    {
                        Content = Encoding.UTF8.GetBytes(dr["Payload"].ToString()),
                        MessageTagOrId = dr["Id"].ToString(),
                        SourceQueue = dr["SourceQueue"] == DBNull.Value ? null : dr["SourceQueue"].ToString(),
                        QueueName = dr["QueueName"] == DBNull.Value ? null : dr["QueueName"].ToString(),
                        AppId = dr["AppId"] == DBNull.Value ? null : (String)dr["AppId"],
                        ContentType = dr["ContentType"] == DBNull.Value ? null : (String)dr["ContentType"],
                        CorrelationId = dr["CorrelationId"] == DBNull.Value ? null : (String)dr["CorrelationId"],
                        EnqueuedTime = DateTimeOffset.Parse(dr["EnqueuedTime"].ToString()),
                        Formatter = dr["Formatter"] == DBNull.Value ? null : (String)dr["Formatter"],
                        MessageId = dr["MessageId"] == DBNull.Value ? null : (String)dr["MessageId"],
                        Offset = (Int64)dr["Offset"],
                        PartitionKey = dr["PartitionKey"] == DBNull.Value ? null : (String)dr["PartitionKey"],
                        Persistent = (Boolean)dr["Persistent"],
                        Priority = (Int32)dr["Priority"],
                        ReplyTo = dr["ReplyTo"] == DBNull.Value ? null : (String)dr["ReplyTo"],
                        SequenceNumber = (Int64)dr["SequenceNumber"],
                        Metadata = new Dictionary<string, object>(),
                        Headers = new Dictionary<string, object>(),
                    };
                    // the rest are metadata or header columns
                    foreach (DataColumn col in dr.Table.Columns)
                    {
                        // The lowered name is used for the prefix tests and the Metadata and
                        // Headers keys. Dictionary.Add throws if two columns map to the same key.
                        String cName = col.ColumnName.ToLower();
                        if (cName.ToLower().StartsWith(MessagePayload.PayloadMetadataPrefix))
                            mp.Metadata.Add(cName.Substring(MessagePayload.PayloadMetadataPrefix.Length), dr[cName]);
                        else if (cName.ToLower().StartsWith(MessagePayload.PayloadHeaderPrefix))
                            mp.Headers.Add(cName.Substring(MessagePayload.PayloadHeaderPrefix.Length), dr[cName]);
                        else if (!MessagePayload.ExpectedColumns.Contains(col.ColumnName))
                        {
                            // add unexpected headers in case this wasn't a clean sync
                            if (!mp.Headers.ContainsKey(col.ColumnName))
                            {
                                // ContainsKey stops Add from throwing when a prefixed header
                                // column already produced this key.
                                mp.Headers.Add(col.ColumnName, dr[cName]);
                            }
                        }
                    }
                }
            }
            // Null means the row failed validation.
            return mp;
        }
    }
}
