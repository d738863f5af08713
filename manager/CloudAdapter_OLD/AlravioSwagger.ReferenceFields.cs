/*
 * Holds metadata for schema and property entries, and turns each property into template text. A
 * property records where it is sent through its header, query and path flags. It can hold a nested
 * list of properties of its own kind, so properties can form a tree. Two members render a
 * property, one as a request-body entry and one as an argument string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace TelroVan.CloudAdapter_OLD
{
    public partial class AlravioSwagger
    {
        public partial class SchemaReference
        {
            public string description { get; set; }

            public string type { get; set; }

            public object properties { get; set; }
        }

        public partial class PropertyReference
        {
            public dynamic originalNode { get; set; }
            public string name { get; set; }
            public string description { get; set; }
            public string type { get; set; }
            public dynamic schema { get; set; }
            public string schema_type { get; set; }
            public string schema_format { get; set; }
            public bool isHeader { get; set; }
            public bool isQuery { get; set; }
            public bool isPath { get; set; }
            public dynamic refSchema { get; set; }
            /// <summary>
            /// Each entry is itself a PropertyReference, so nesting can go to any depth.
            /// </summary>
            public List<PropertyReference> refSchemaProperties { get; set; }

            /// <summary>
            /// The payload entry for the request body, e.g. "name": "{{name}}"; only strings get quotes.
            /// </summary>
            public string AsPayloadItem
            {
                // Any type other than "string", including null, leaves the placeholder unquoted:
                // name "id" with type "integer" gives "id": {{id}}.
                get { return "\"" + name + "\": " + (type == "string" ? "\"{{" + name + "}}\"" : "{{" + name + "}}"); }
            }

            /// <summary>
            /// The argument entry, pipe-separated like the raw "json|description" argument.
            /// </summary>
            public override string ToString()
            {
                // Pipes are removed from the description so the first "|" is the only separator:
                // name "x" with description "a|b" gives "x|ab".
                return description != null ? name + "|" + description.Replace("|", "") : name;
            }
        }
    }
}
