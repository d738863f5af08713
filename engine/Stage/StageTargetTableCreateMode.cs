using System.Data.SqlClient;

namespace ZALBEFEN.DataSync.Stage
{
    /// <summary>
    /// Mode for creating the target STG table
    /// </summary>
    public enum StageTargetTableCreateMode
    {
        /// <summary>
        /// The create if not exists
        /// </summary>
        CreateIfNotExists,
        /// <summary>
        /// The recreate
        /// </summary>
        Recreate,
        /// <summary>
        /// The ignore
        /// </summary>
        Ignore
    }

}
