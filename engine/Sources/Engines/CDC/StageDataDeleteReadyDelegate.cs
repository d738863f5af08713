using System.Data;

namespace ZALBEFEN.DataSync.Sources.Engines.CDC
{
    /// <summary>
    /// Raised when staged deletes are ready: the stage key, its record count, and the rows when
    /// they are handed on directly (null when they must be read through the stage key).
    /// </summary>
    public delegate void StageDataDeleteReadyDelegate(string key, long recordCount, DataTable data);
}
