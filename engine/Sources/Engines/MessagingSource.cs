/*
 * Turns payloads dequeued from a BatchDataQueue into one staged table per Start call. Start asks
 * the queue for one payload or, when batching is enabled, the configured batch count; each message
 * inside becomes a DataTable, optionally expanded from its payload document, and all are merged
 * into one table. That table goes through the optional transformation pipeline and into the
 * staging area, and the dequeued payloads are finalized on the queue only after staging succeeds.
 * The pipeline is deserialized from a definition given at construction; InitializeSource and
 * schema extraction do nothing here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Xml.Schema;
using ZALBEFEN.DataSync.Connections;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;
using ZALBEFEN.DataSync.Sources.Messaging;
using ZALBEFEN.DataSync.Sources.Messaging.Storage;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.Utilities.Data;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.Sources.Engines
{
    public class MessagingSource : ISourceSystem
    {
        public event ExecutionDebugOutputDelegate OnOutput;

        public string ExecutionId { get; set; }

        public IStagingArea StagingArea { get; set; }
        public BatchDataQueue DataQueue { get; private set; }
        public List<ITransformation> DataPipeline { get; private set; }

        public MessagingOptions MessagingOptions { get; set; }
        public string JobKey { get; private set; }

        public int MaxFetchCount { get; set; }

        /// <summary>
        /// Always reports no further pending work, whatever remains on the queue.
        /// </summary>
        public bool HasMoreToProcess => false;

        public string SourceObject { get; private set; }

        public string LastHighWatermarkReset { get; private set; }
        public string LastHighWatermark { get; private set; }

        public string LastDelHighWatermark { get; private set; }

        public List<ConnectionItem> _pipelineConnections { get; set; }


        public MessagingSource(
            IStagingArea stagingArea,
            MessagingOptions messagingOptions,
            BatchDataQueue dataQueue,
            string pipelineDefinition = null,
            List<ConnectionItem> pipelineConnections = null)
        {
            // Construction time in Unix milliseconds, copied into every FetchResult this instance
            // produces.
            this.ExecutionId = $"{DateTimeOffset.Now.ToUnixTimeMilliseconds()}";
            this.StagingArea = stagingArea;
            this.DataQueue = dataQueue;
            this.MessagingOptions = messagingOptions;
            // stagingArea must not be null, since its JobKey is read here.
            this.JobKey = stagingArea.JobKey;
            this._pipelineConnections = pipelineConnections;

            // Without a pipeline definition DataPipeline stays null and Start skips
            // transformations.
            if (!string.IsNullOrEmpty(pipelineDefinition))
            {
                List<ITransformation> pipeline = TransformationManager.DeserializeAll(pipelineDefinition);
                DataPipeline = pipeline;
            }
            
        }

        public void InitializeSource(IStagingArea stagingArea, string connectionString, object sourceSettings, object pipelineConnections = null,
                                            object pipelineDefinition = null, object execOptions = null)
        {
            ;
        }

        public DataTable ExtractDetailedSourceSchema()
        {
            return null;
        }

        public FetchResult[] Start(int topNHeuristic, string lastTsPointer, CancellationToken token)
        {
            List<FetchResult> results = new List<FetchResult>();

            // When Dequeue returns null or an empty array, Start returns an empty array and stages
            // nothing.
            SerializedMessagePayload[] messages = DataQueue.Dequeue(MessagingOptions.MessagingBatchEnabled ? MessagingOptions.MessagingBatchCount : 1);
            if(messages != null && messages.Length != 0)
            {
                Stopwatch opTime = new Stopwatch();
                opTime.Start();

                FetchResult srcResult = new FetchResult();
                srcResult.ExecutionId = this.ExecutionId;

                try
                {
                    // SourceObject comes from the first message only, as SourceQueue or
                    // SourceQueue:QueueName such as orders:inbound; any exception while reading it
                    // is swallowed and leaves whatever was already assigned.
                    this.SourceObject = "";
                    if (messages[0].Messages.Length > 0)
                    {
                        this.SourceObject = messages[0].Messages[0].SourceQueue;
                        if(!string.IsNullOrEmpty(messages[0].Messages[0].QueueName)) this.SourceObject = messages[0].Messages[0].SourceQueue + ":" + messages[0].Messages[0].QueueName;
                    }
                }
                catch { }


                // Collects rows from every message of every payload; Merge2 is called to add
                // missing columns and match names case-insensitively, so messages of differing
                // shapes combine into one wide table.
                DataTable dataTable = new DataTable();
                foreach (SerializedMessagePayload message in messages)
                {
                    foreach (MessagePayload data in message.Messages)
                    {
                        DataTable mTable = data.GetDataTable(MessagingOptions);
                        // "Payload to DataSet": the payload (first column) is parsed as the editor
                        // parses it; the header and metadata columns go onto every parsed row.
                        if (MessagingOptions.MessageProcessing == MessageProcessingOption.PayloadToDataSet)
                        {
                            DataTable parsed = new DataColumnParser().ToDataTable(mTable, mTable.Columns[0].ColumnName, MessagingOptions.RootPath, -1, MessagingOptions.MessagingContentColumn, null);
                            // Header and metadata values are taken from the message table's first
                            // row, and a name the parse already produced keeps its parsed values.
                            foreach (DataColumn col in mTable.Columns)
                                if ((col.ColumnName.StartsWith(MessagePayload.PayloadHeaderPrefix) || col.ColumnName.StartsWith(MessagePayload.PayloadMetadataPrefix)) && !parsed.Columns.Contains(col.ColumnName))
                                {
                                    DataColumn pc = parsed.Columns.Add(col.ColumnName, col.DataType);
                                    foreach (DataRow r in parsed.Rows) r[pc] = mTable.Rows[0][col];
                                }
                            mTable = parsed;
                        }

                        dataTable.Merge2(mTable, MissingSchemaAction.Add, SchemaMergeMode.CaseInsensitive);
                    }                    
                }

                //Execute the data pipeline if specified
                if (this.DataPipeline != null && this.DataPipeline.Count > 0)
                {
                    dataTable = TxManager.ApplyTxPipeline(dataTable, this.DataPipeline, _pipelineConnections, token, OnOutput);
                }

                // The second argument is true only while the staging area has no temporary data
                // stores yet.
                this.StagingArea.InitializeSTGTable(dataTable, this.StagingArea.TMPDataStores.Count == 0);

                srcResult.Count = dataTable.Rows.Count;
                // srcResult is new, so TotalCount equals Count: three messages yielding five rows
                // report five for both.
                srcResult.TotalCount += dataTable.Rows.Count;
                // Messages are finalized only after Add returns, so an exception in parsing,
                // transformation or staging propagates with the dequeued messages left
                // unfinalized.
                srcResult.TMPTable = this.StagingArea.Add(dataTable, srcResult, token);

                OnOutput?.Invoke(StagingArea.JobKey, "Messaging Source", MessageLevel.Debug, $"Stage table created: {srcResult.TMPTable}");

                //Once all data is finalized from the queue, clear the buffer
                foreach (var msg in messages)
                    DataQueue.Finalize(msg);

                opTime.Stop();

                // Duration covers parsing, transformation, staging and finalizing the messages.
                srcResult.Duration = opTime.Elapsed;
                srcResult.Success = true;
                results.Add(srcResult);

                OnOutput?.Invoke(StagingArea.JobKey, "Messaging Source", MessageLevel.Debug, $"Consumed {srcResult.Count} records");
            }

            return results.ToArray();
        }
    }
}
