/*
 * Provides the utcnow function for the IFunctionDefinition contract, returning the current UTC
 * time.
 */
using System;

namespace ZALBEFEN.DataSync.AlravioFunctions
{
    public class f_utcnow : IFunctionDefinition
    {
        public string Name => "utcnow";
        public string Description => "Returns the current date in UTC";
        public string[] Examples => new string[] { "#utcnow()" };

        public string GroupName => "Date Functions";

        public bool IsInternal => false;

        /// <summary>
        /// The command text is ignored, so every call returns DateTime.UtcNow boxed as object.
        /// </summary>
        public object Parse(string command)
        {
            return DateTime.UtcNow;
        }
    }
}
