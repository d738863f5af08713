/*
 * Returns a parameter schema's allowed enum values as an array, read from its own "enum" or,
 * failing that, from its "items" entry's "enum".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        public dynamic[] values
        {
            get
            {
                // Schemas where isArray is false give null even if they declare an enum.
                if(!isArray)
                    return null;

                if (this.schema["enum"] == null && (schema["items"] == null || schema["items"]["enum"] == null))
                    return null;

                // A top-level "enum" takes precedence over "items"."enum" when both exist.
                dynamic enums = this.schema["enum"] ?? schema["items"]["enum"];

                List<dynamic> finalEnums = new List<dynamic>();
                foreach (dynamic enumm in enums){
                    finalEnums.Add(enumm);
                }
                
                return finalEnums.ToArray();
            }
        }
    }
}
