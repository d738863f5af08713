/*
 * Builds a descriptor for one Swagger parameter or schema property from a dynamic JSON node,
 * copying its name, description, type, schema type and format, and its location flag. When the
 * node points to another schema through "$ref", either directly or through array items, and a
 * document is given, the constructor looks that schema up and wraps each of its properties in a
 * nested PropertyReference, applying the same steps recursively.
 */
using DZOpenAPIControls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows.Forms;

namespace TelroVan.CloudAdapter_OLD
{
    public partial class AlravioSwagger
    {
        public partial class PropertyReference
        {
            public PropertyReference(dynamic node, dynamic doc = null)
            {
                // For a JProperty, the key becomes the name and its value becomes the node read
                // from here on.
                originalNode = node;
                if (node is JProperty)
                {
                    name = node.Name;
                    originalNode = node.First;
                }
                if (originalNode.schema != null)
                {
                    schema = originalNode.schema;
                    if (schema.type != null)
                    {
                        schema_type = schema.type;
                    }

                    if (schema.format != null)
                    {
                        schema_format = schema.format;
                    }
                }
                // A "name" field inside the node overrides the name taken from a JProperty key.
                if (originalNode.name != null)
                {
                    name = originalNode.name;
                }

                if (originalNode.description != null)
                {
                    description = originalNode.description;
                }

                if (originalNode.type != null)
                {
                    type = originalNode.type;
                }

                if (originalNode["in"] != null)
                {
                    // At most one flag is set; any other "in" value leaves all three false.
                    if (originalNode["in"] == "header")
                    {
                        isHeader = true;
                    }
                    else if (originalNode["in"] == "query")
                    {
                        isQuery = true;
                    }
                    else if (originalNode["in"] == "path")
                    {
                        isPath = true;
                    }
                }

                string refSchemaName = null;
                // A direct "$ref" wins over one on array items, and items are checked only when
                // type is "array".
                if (originalNode["$ref"] != null)
                {
                    refSchemaName = originalNode["$ref"];
                }
                else if (type == "array" && originalNode.items != null && originalNode.items["$ref"] != null)
                {
                    refSchemaName = originalNode.items["$ref"];
                }
                // Without a document, nothing is resolved and refSchema and refSchemaProperties
                // stay unassigned.
                if (refSchemaName != null && doc != null)
                {

                    refSchema = AlravioSwagger.GetSchemaRef(refSchemaName, doc);
                    refSchemaProperties = new List<PropertyReference>();
                    if (refSchema.properties != null)
                    {
                        // Each schema property arrives as a JProperty, so the recursive call takes
                        // its name from the key.
                        foreach (var prop in refSchema.properties)
                        {
                            refSchemaProperties.Add(new PropertyReference(prop, doc));
                        }
                    }
                }
            }
        }
    }
}
