using System.Data;

namespace TelroVan.UI.Controls.Connection.Messaging.Search
{
    /// <summary>
    /// Queue search panel shown by FormSearchQueues. Search returns one row per queue, the queue
    /// name in the first column.
    /// </summary>
    public interface ISearchQueue
    {
        bool NoUIOptions { get; }
        bool AutoSearch { get; }
        DataTable Search();
    }
}
