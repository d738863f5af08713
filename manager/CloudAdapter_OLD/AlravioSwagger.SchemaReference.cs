/*
 * Builds a schema's property list from a Swagger JSON node, taking properties from the first
 * source present: the node's own "properties", those under its "items", or those of the schema its
 * "$ref" names, resolved through GetSchemaRef. Description and type are copied afterwards
 * whichever source was used.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace TelroVan.CloudAdapter_OLD
{
    public partial class AlravioSwagger
    {
        public partial class SchemaReference
        {
            public SchemaReference(dynamic node, dynamic doc)
            {
                // Created before the branches so the list is empty, not null, when no source
                // exists.
                Properties = new List<PropertyReference>();
                if (node.properties != null)
                {
                    foreach (dynamic reference in node.properties)
                    {
                        Properties.Add(new PropertyReference(reference, doc));
                    }
                    // The raw properties node is kept only in this branch.
                    properties = node.properties;
                }
                else if (node.items != null)
                {
                    dynamic itemsNode = ((JObject)node.items)["properties"];
                    // With no first child, the node's own properties are read; otherwise those of
                    // its first child.
                    JProperty[] itemsProperties = (itemsNode.First == null
                        ? ((JObject)itemsNode).Properties()
                        : ((JObject)itemsNode.First).Properties()).ToArray();
                    foreach (JProperty reference in itemsProperties)
                    {
                        PropertyReference property = new PropertyReference(reference, doc);
                        if (property != null)
                            Properties.Add(property);
                    }
                }
                else if (node["$ref"] != null)
                {
                    // Reached only when the node has neither "properties" nor "items".
                    var refNode = GetSchemaRef(node["$ref"].ToString(), doc);
                    if (refNode.properties != null)
                    {
                        foreach (var refProperty in refNode.properties)
                        {
                            Properties.Add(new PropertyReference(refProperty, doc));
                        }
                    }
                }

                // Runs after every branch; fields stay unset when absent.
                if (node.description != null) description = node.description;
                if (node.type != null) type = node.type;
            }
        }
    }
}
