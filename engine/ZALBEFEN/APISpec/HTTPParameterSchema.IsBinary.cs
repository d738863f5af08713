/*
 * Reports whether a parameter schema holds binary data, either directly or as array items.
 */
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Readers;

namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        public bool isBinary
        {
            get
            {
            // Because && binds tighter than ||, either clause alone makes this true.
            return schema != null && schema.type != null && schema.type == "string" && schema.format == "binary" || isArray && schema.items != null && schema.items.type == "string" && schema.items.format == "binary";
            }
        }
    }
}
