/*
 * Holds a dynamic message together with a DataRow so that both travel as one object.
 */
using System.Data;

namespace ZALBEFEN.DataSync.Targets.Messaging
{
    public class PayloadContainer
    {
        public dynamic Message
        {
            get;
            set;
        }

        public DataRow DataRow
        {
            get;
            set;
        }
    }
}
