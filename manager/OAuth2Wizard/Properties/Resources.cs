using System.Drawing;

namespace OAuth2Wizard.Properties
{
    /// <summary>
    /// Images the controls of this part show. The icon files are not in the tree, so each is a
    /// blank 16x16 placeholder, created once and shared.
    /// </summary>
    internal static class Resources
    {
        static Bitmap Blank16()
        {
            return new Bitmap(16, 16);
        }

        static Bitmap _CloseSolution_16x;
        internal static Bitmap CloseSolution_16x { get { return _CloseSolution_16x ?? (_CloseSolution_16x = Blank16()); } }

        static Bitmap _Copy_16x;
        internal static Bitmap Copy_16x { get { return _Copy_16x ?? (_Copy_16x = Blank16()); } }

        static Bitmap _PasswordBox_16x;
        internal static Bitmap PasswordBox_16x { get { return _PasswordBox_16x ?? (_PasswordBox_16x = Blank16()); } }

    }
}
