using System;

namespace TelroVan.Common
{
    /// <summary>
    /// States of a list-view group (the LVGS_* values of the Windows list view).
    /// </summary>
    [Flags]
    public enum ListViewGroupState
    {
        Normal = 0,
        Collapsed = 1,
        Hidden = 2,
        NoHeader = 4,
        Collapsible = 8,
        Focused = 16,
        Selected = 32,
        SubSeted = 64,
        SubSetLinkFocused = 128
    }
}
