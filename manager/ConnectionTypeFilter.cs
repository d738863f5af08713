using System;

namespace TelroVan
{
    /// <summary>
    /// Which connection kinds a connection box lists. Callers test each flag together with All,
    /// so All is a flag of its own rather than the union of the others.
    /// </summary>
    [Flags]
    public enum ConnectionTypeFilter
    {
        All = 1,
        DB = 2,
        Drive = 4,
        BigData = 8,
        HTTP = 16,
        Messaging = 32,
        ShowNoTargetOption = 64
    }
}
