// Stand-in for the Google BigQuery client: the Google.Apis.Bigquery.v2.Data resource types the engine uses.
using System.Collections.Generic;

namespace Google.Apis.Bigquery.v2.Data
{
    public class TableSchema
    {
        public IList<TableFieldSchema> Fields { get; set; }
    }

    /// <summary>
    /// Unlike the real class, this has no nested Fields for RECORD columns.
    /// </summary>
    public class TableFieldSchema
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Mode { get; set; }
        public string Description { get; set; }
        public long? MaxLength { get; set; }
        public long? Precision { get; set; }
        public long? Scale { get; set; }
    }

    public class TableReference
    {
        public string ProjectId { get; set; }
        public string DatasetId { get; set; }
        public string TableId { get; set; }
    }

    public class DatasetReference
    {
        public string ProjectId { get; set; }
        public string DatasetId { get; set; }
    }

    public class JobReference
    {
        public string ProjectId { get; set; }
        public string JobId { get; set; }
    }

    public class ErrorProto
    {
        public string Message { get; set; }
        public string Reason { get; set; }
    }

    public class JobStatus
    {
        public string State { get; set; }
        public ErrorProto ErrorResult { get; set; }
        public IList<ErrorProto> Errors { get; set; }
    }
}
