/*
 * Reports whether the parameter's schema, or an array parameter's item schema, is a string in
 * "date-time" format.
 */
using System.Dynamic;

namespace ZALBEFEN.APISpec {
    public partial class HTTPParameterSchema {
        public bool isDateTime {
            get {
                // The string comparisons are exact and case-sensitive, so a format such as "date"
                // yields false.
                return (schema != null &&
                    (schema.type != null &&
                     schema.type == "string" && schema.format == "date-time")) ||
                    (isArray && schema.items != null &&
                     schema.items.type == "string" && schema.items.format == "date-time");
            }
        }

    }
}
