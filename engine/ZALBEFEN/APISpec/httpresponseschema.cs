/*
 * Builds and formats a short text entry for one named property of a JSON schema. Build reads the
 * property's name, its "format" or "type" as the data type, and its "description". ToString then
 * renders these as an optional type keyword, the name, and an optional "|description" suffix.
 */
using System;
using Newtonsoft.Json.Linq;
namespace ZALBEFEN.APISpec{
    public class HTTPResponseSchema
    {
        
        
        public string name { get; set; }
        
        
        public  string altName { get; set; }
        
        
        public  string dataType { get; set; }
        
        
        public  string description { get; set; }
        
        /// <summary>
        /// Unrecognized types and "string" leave just the bare name. For example, name "id",
        /// dataType "int64" and description "a|b's" give "long id|ab`s".
        /// </summary>
        public override string ToString()
        {
            string response = name;

            if(dataType?.Length > 0)
            {
                if (dataType == "string")
                {
                    //do nothing
                }
                else if (dataType == "integer" || dataType == "int32" || dataType == "int")
                {
                    response = "int " + name;
                }
                else if (dataType == "decimal" || dataType == "double" || dataType == "single" || dataType == "float" || dataType == "currency")
                {
                    response = "double " + name;
                }
                else if (dataType == "uuid" || dataType == "guid")
                {
                    response = "guid " + name;
                }
                else if (dataType == "long" || dataType == "int64")
                {
                    response = "long " + name;
                }
                else if (dataType == "object")
                {
                    response = "object " + name;
                }

                else if (dataType == "byte[]")
                {
                    response = "byte[] " + name;
                }
                else if (dataType == "datetime" || dataType == "date-time" || dataType == "time")
                {
                    response = "datetime " + name;
                }
                else if (dataType == "boolean" || dataType == "bool")
                {
                    response = "bool " + name;
                }
                else
                {
                }
            }
            


            if (description?.Length > 0) {
                string desc = description;

                // The description is cut to 250 characters before the pipes are removed. The kept
                // text can end up shorter than 250 characters, but never longer.
                if (desc.Length > 250) desc = desc.Substring(0, 250);

                // Pipes are stripped so that the one "|" added here stays the only separator in
                // the result.
                response = response + "|" + desc.Replace("|", "").Replace("'", "`");
            }

            return response;
        }
        public static HTTPResponseSchema Build(dynamic p)
        {
            dynamic property = p;

            if (!(p is JProperty))
            {
                property = (JProperty)p;
            }

            var response = new HTTPResponseSchema {name =  property.Name};
            // A data type is recorded only when "type" exists. A "format" without a "type" is
            // ignored.
            if (property.Value["type"] != null)
            {
                
                // When both are present, "format" wins. For example, type "string" with format
                // "date-time" stores "date-time", which ToString prints as "datetime".
                if (property.Value["format"] != null)
                {
                    response.dataType = property.Value["format"].ToString();
                }
                else
                {
                    response.dataType = property.Value["type"].ToString();
                }
                 
            }

            response.description = property.Value["description"];

            


            return response;
        }
    }
}
