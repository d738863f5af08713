/*
 * Reports whether a parameter's schema, or the item schema of an array parameter, is declared as
 * an integer with the int64 format.
 */
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        public bool isInt64
        {
            get
            {
                // Type and format must both match exactly, so an integer with no format or another
                // format gives false.
                return (schema != null && (schema.type != null && schema.type == "integer" && schema.format == "int64"))
                    || (isArray && schema.items != null && schema.items.type == "integer" && schema.items.format == "int64");
            }
        }
    }
}
