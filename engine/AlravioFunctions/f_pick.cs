/*
 * Describes a function named pick through read-only metadata only; this class declares no
 * evaluation logic.
 */
namespace ZALBEFEN.DataSync.AlravioFunctions
{
    public class f_pick
    {
        public string Name => "pick";
        public string Description => "Returns one of the values provided randomly";
        /// <summary>
        /// The examples pass comma-separated arguments, either text or numbers.
        /// </summary>
        public string[] Examples => new string[] { "#pick(a,b,c)", "#pick(11.25,44,0,50,9)" };
        public string GroupName => "Data Operations";
        public bool IsInternal => false;
    }
}
