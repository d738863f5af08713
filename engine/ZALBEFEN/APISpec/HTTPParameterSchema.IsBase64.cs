/*
 * Flags a parameter as base64 when its schema, or the schema of its array items, is a string with
 * OpenAPI format byte.
 */
using ZALBEFEN.APISpec;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        public bool isBase64
        {
            get
            {
                // Either branch alone yields true.
                return schema != null && (schema.type != null && schema.type == "string" && schema.format == "byte") || (isArray && schema.items != null && schema.items.type == "string" && schema.items.format == "byte");
            }
        }
    }
}
