/*
 * Reports whether a parameter's schema describes boolean values.
 */
namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        public bool isBoolean
        {
            // Arrays also qualify when their items are typed boolean.
            get => (schema != null && schema.type != null && schema.type == "boolean")
                || (isArray && schema.items != null && schema.items.type == "boolean");
        }
    }
}
