namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// Turns a document column (JSON or XML) into a result set: the column that holds the
    /// documents, the root path to read from, and for message payloads the content column and
    /// its schema.
    /// </summary>
    public class Column2TableTxSettings
    {
        public string TxDocumentSourceColumn { get; set; }
        public string TxDocumentRootPath { get; set; }
        public string TxDocumentMsgContentCol { get; set; }
        public string TxDocumentMsgSchema { get; set; }
    }
}
