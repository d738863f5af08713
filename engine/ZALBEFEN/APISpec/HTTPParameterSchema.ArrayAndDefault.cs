/*
 * Derives from the parameter's schema whether its value counts as a list and what its declared
 * default is.
 */
namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        public bool isArray
        {
            get
            {
                // With no schema or no type, nothing counts as an array, even if an enum is
                // present.
                if (schema == null || schema.type == null) return false;
                if (schema.type == "array")
                {
                    return true;
                }
                // Comma-separated strings such as "a,b,c" also count as arrays.
                if (schema.type == "string" && schema.format == "csv")
                {
                    return true;
                }
                // Any enum entry makes the parameter count as an array, whatever its type.
                if (schema["enum"] != null)
                {
                    return true;
                }
                return false;
            }
        }

        public dynamic defaultValue
        {
            get
            {
                if (schema != null)
                {
                    return schema["default"];
                }
                return null;
            }
        }
    }
}
