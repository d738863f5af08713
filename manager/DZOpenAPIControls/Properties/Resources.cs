using System.Drawing;

namespace DZOpenAPIControls.Properties
{
    /// <summary>
    /// Images the controls of this part show. The icon files are not in the tree, so each is a
    /// blank 16x16 placeholder, created once and shared.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Every call makes a new bitmap. Only the properties below cache one.
        /// </summary>
        static Bitmap Blank16()
        {
            return new Bitmap(16, 16);
        }

        static Bitmap _ASX_Paste_blue_16x;
        /// <summary>
        /// Built on the first read and returned on every later read, so a caller must not dispose
        /// it. Two threads reading at once may each build one.
        /// </summary>
        internal static Bitmap ASX_Paste_blue_16x { get { return _ASX_Paste_blue_16x ?? (_ASX_Paste_blue_16x = Blank16()); } }

        static Bitmap _Cancel_16x;
        internal static Bitmap Cancel_16x { get { return _Cancel_16x ?? (_Cancel_16x = Blank16()); } }

        static Bitmap _Collapse_16x;
        internal static Bitmap Collapse_16x { get { return _Collapse_16x ?? (_Collapse_16x = Blank16()); } }

        static Bitmap _ExpandArrow_16x;
        internal static Bitmap ExpandArrow_16x { get { return _ExpandArrow_16x ?? (_ExpandArrow_16x = Blank16()); } }

        static Bitmap _ImportFile_16x;
        internal static Bitmap ImportFile_16x { get { return _ImportFile_16x ?? (_ImportFile_16x = Blank16()); } }

        static Bitmap _Question_16x;
        internal static Bitmap Question_16x { get { return _Question_16x ?? (_Question_16x = Blank16()); } }

        static Bitmap _Refresh_16x;
        internal static Bitmap Refresh_16x { get { return _Refresh_16x ?? (_Refresh_16x = Blank16()); } }

        static Bitmap _RemoveGuide_16x;
        internal static Bitmap RemoveGuide_16x { get { return _RemoveGuide_16x ?? (_RemoveGuide_16x = Blank16()); } }

        static Bitmap _Save_16x;
        internal static Bitmap Save_16x { get { return _Save_16x ?? (_Save_16x = Blank16()); } }

        static Bitmap _StatusWarning_16x;
        internal static Bitmap StatusWarning_16x { get { return _StatusWarning_16x ?? (_StatusWarning_16x = Blank16()); } }

    }
}
