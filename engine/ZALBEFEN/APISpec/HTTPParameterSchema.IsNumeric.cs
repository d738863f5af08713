/*
 * Reports whether a parameter's schema, or its array item schema, is an "integer" with an accepted
 * format.
 */
using ZALBEFEN.APISpec;

namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        public bool isNumeric
        {
            get
            {
                // Because && binds tighter than ||, either branch alone makes this true; format
                // "int64" fails both, giving false.
                return schema != null && (
                    schema.type != null && schema.type == "integer" &&
                    (schema.format == null || schema.format == "float" || schema.format == "double")
                    ) ||
                    isArray && schema.items != null && schema.items.type == "integer" &&
                    (schema.items.format == null || schema.items.format == "float" || schema.items.format == "double");
            }
        }//property END
    }//class END
}//namespace END
