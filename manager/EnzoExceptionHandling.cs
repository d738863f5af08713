/*
 * Turns an exception into its own message plus its innermost exception's message, and shows the
 * result in a modal error box owned by the given window.
 */
using System;

namespace TelroVan
{
    public class EnzoExceptionHandling
    {
        public static string GetExceptionMsg(Exception ex)
        {
            Exception iex = ex;
            string msg = iex.Message;

            // Stops when the messages match. The innermost exception is its own base, so this loop
            // runs at most once.
            while (iex.GetBaseException().Message != iex.Message)
            {
                iex = iex.GetBaseException();
                msg += Environment.NewLine;
                msg += iex.Message;
            }

            return msg;
        }
        public static void DisplayException(System.Windows.Forms.IWin32Window owner,Exception ex)
        {
            string msg = GetExceptionMsg(ex);

            System.Windows.Forms.MessageBox.Show(owner, msg, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
    }
}
