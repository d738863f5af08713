using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TelroVan.Common
{
    /// <summary>
    /// Group state and footer of a list-view group. WinForms exposes neither, so they are set with
    /// LVM_SETGROUPINFO on the native Windows list view. Other platforms draw no group states or
    /// footers, and there these calls change nothing.
    /// </summary>
    public static class ListViewExtensions
    {
        const int LVM_SETGROUPINFO = 0x1000 + 147;
        const int LVGF_FOOTER = 0x2;
        const int LVGF_STATE = 0x4;
        const int LVGF_GROUPID = 0x10;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct LVGROUP
        {
            public int cbSize;
            public int mask;
            public IntPtr pszHeader;
            public int cchHeader;
            [MarshalAs(UnmanagedType.LPWStr)] public string pszFooter;
            public int cchFooter;
            public int iGroupId;
            public int stateMask;
            public int state;
            public int uAlign;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref LVGROUP lParam);

        public static void SetGroupState(this ListView listView, ListViewGroup group, ListViewGroupState state)
        {
            SetGroupInfo(listView, group, LVGF_STATE, null, (int)state);
        }

        public static void SetGroupFooter(this ListView listView, ListViewGroup group, string footer)
        {
            SetGroupInfo(listView, group, LVGF_FOOTER, footer, 0);
        }

        static void SetGroupInfo(ListView listView, ListViewGroup group, int mask, string footer, int state)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || !listView.IsHandleCreated) return;
            // The native group id is kept in the group's internal ID property.
            PropertyInfo idProperty = typeof(ListViewGroup).GetProperty("ID", BindingFlags.NonPublic | BindingFlags.Instance);
            if (idProperty == null) return;
            LVGROUP info = new LVGROUP();
            info.cbSize = Marshal.SizeOf(typeof(LVGROUP));
            info.mask = mask | LVGF_GROUPID;
            info.iGroupId = (int)idProperty.GetValue(group, null);
            info.pszFooter = footer;
            info.stateMask = state;
            info.state = state;
            SendMessage(listView.Handle, LVM_SETGROUPINFO, (IntPtr)info.iGroupId, ref info);
        }
    }
}
