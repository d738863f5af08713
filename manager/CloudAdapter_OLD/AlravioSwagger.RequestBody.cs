/*
 * Wraps a request-body JSON node, reading its description and content and resolving the schema of
 * its first content type into a SchemaReference built against the whole document.
 */
using System.Linq;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroVan.CloudAdapter_OLD
{
    public partial class AlravioSwagger{
        public partial class APIRequestBody{
            public APIRequestBody(dynamic node,dynamic doc ){
                Debug.Assert(node is JObject);
                originalNode=node;
                description=node.description;
                // does not seem to comply to spec.  content should be an dictionar x content type -> mime specificatoin
                content=node.content;
                // The schema fields stay null when content is missing, because ContentType is then
                // empty.
                if(!string.IsNullOrEmpty(ContentType)){
                    schema=node.content==null?null: node.content[ContentType]["schema"];
                    // refLink holds the raw $ref string when the schema points elsewhere, and null
                    // otherwise.
                    refLink=schema!=null && schema["$ref"]!=null ? schema["$ref"].ToString() : null;
                    schemaReference=schema==null ? null : new SchemaReference(schema,doc);
                }
            }
            public SchemaReference schemaReference { get; set; }
            public string ContentType{
                get{
                    // Only the first property name counts: for content with application/json then
                    // text/plain keys, this returns application/json.
                    return  content==null ? "" : ((JObject)content).Properties().ToArray()[0].Name;
                }
            }
            public string description { get; set; }
            public dynamic content { get; set; }
            public dynamic schema { get; set; }
            public string refLink { get; set; }
        }
    }
}
