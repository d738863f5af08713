/*
 * Declares a parser contract that turns string content read under a root path into column
 * definitions, a schema DataTable or a filled DataTable, and emits output through the OnOutput
 * event.
 */
using System.Data;

namespace ZALBEFEN.DataSync.Dynamic.MessageParser
{
    /// <summary>
    /// Unknown is the first member, so it is the default value (0) of any unassigned
    /// MessageContentType.
    /// </summary>
    public enum MessageContentType {
        Unknown,
        Json,
        JsonArray,
        XML,
        FlatFile
    }

    public interface IMessageParser {

        event ExecutionDebugOutputDelegate OnOutput;
        object GetObjectsForDocument(string content, string rootPath);
        MessageContentType MessageType { get; }

        DataTable BuildDataTableSchema(string message, string rootPath,
                                      string msgContentColumn = null,
                                      string schemaDef = null);
        DataTable AsDataTableSchema { get; }
        /// <summary>
        /// maxRows defaults to -1, and the message-content column and schema definition default to
        /// null, the same optional pair BuildDataTableSchema takes.
        /// </summary>
        DataTable ToDataTable(string content, string rootPath,
                              int maxRows = -1,
                              string msgContentColumn = null,
                              string schemaDef = null);
        MessageColumnDefinition[] Parse(string message, string rootPath);
    }
}
