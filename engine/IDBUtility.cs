using System.Data;
using System.Threading;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Runs a SQL read against the connection the utility was built for.
    /// </summary>
    public interface IDBUtility
    {
        DataTable GetDataTableFromSQL(string sql, CancellationToken token, bool silence = false);
    }
}
