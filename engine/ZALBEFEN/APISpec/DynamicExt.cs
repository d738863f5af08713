/*
 * Resolves OpenAPI "$ref" pointers inside a spec held as a JObject, with the item given as an
 * object, a property or JSON text, and pulls placeholder names out of delimited strings.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ZALBEFEN.APISpec
{
    public static class DynamicExt
    {
        public static object FindAPIReferenceIfAny(this JObject openApiSpec, JObject item)
        {
            object definition = null;
            if (item["$ref"] != null )
            {
                var key = item["$ref"].ToString();
                // Drops the leading character and turns slashes into dots, so "#/a/b" becomes the
                // path ".a.b".
                definition = openApiSpec.SelectToken(key.Substring(1).Replace("/", "."));
            }
            else
                definition = item;
            return definition;
        }
        public static object FindAPIReferenceIfAny(this JObject openApiSpec, JProperty item)
        {
            // Wraps the property text in braces so it parses as a one-property object.
            return openApiSpec.FindAPIReferenceIfAny(JObject.Parse($@"{{{item}}}"));
        }
        public static object FindAPIReferenceIfAny(this JObject openApiSpec, string item)
        {
            return openApiSpec.FindAPIReferenceIfAny(JObject.Parse(item));
        }
        public static string FindNextToken(this string name, string left = "{{", string right = "}}")
        {
            var left_begin = name.IndexOf(left);
            if (left_begin == -1) { return null; }

            var right_begin = name.IndexOf(right, left_begin);
            // A missing closing delimiter makes IndexOf return -1, which throws.
            if (right_begin <= 0) { throw new Exception("FileName naming error: field is missing closing brackets"); }

            // For "a{{ x }}b", left_begin 1 and right_begin 6 give " x ", trimmed to "x".
            var token = name.Substring(left_begin + left.Length, right_begin - left_begin - right.Length).Trim();
            return token;
        }
    }
}
