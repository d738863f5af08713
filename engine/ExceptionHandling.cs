/*
 * Extension methods that find the innermost exception under a wrapper chain, returning it or
 * joining messages with newlines; the walk depends on whether the outer exception is an
 * AggregateException.
 */
using System;

namespace ZALBEFEN.DataSync
{
    public static class ExceptionHandling
    {
        public static Exception GetRootException(this Exception ex)
        {
            Exception result = ex;

            if (result is AggregateException)
            {
                // An AggregateException's InnerException is its first inner exception, so only
                // that branch is followed.
                while (result.InnerException != null)
                    result = result.InnerException;
            }
            else
            {
                // Stops once the base exception reports the same message, even if it is another
                // object.
                while (result.GetBaseException().Message != result.Message)
                    result = result.GetBaseException();
            }

            return result;
        }

        public static string GetRootExceptionMsg(this Exception ex)
        {
            var aex = ex;

            string result = aex.Message;
            if (aex is AggregateException)
            {
                while (aex.InnerException != null)
                {
                    aex = aex.InnerException;
                    result += Environment.NewLine;
                    result += aex.Message;
                }
            }
            else
            {
                // GetBaseException usually jumps straight to the innermost exception, so messages
                // in between are not appended.
                while (aex.GetBaseException().Message != aex.Message)
                {
                    aex = aex.GetBaseException();
                    result += Environment.NewLine;
                    result += aex.Message;
                }
            }

            return result;
        }
    }
}
