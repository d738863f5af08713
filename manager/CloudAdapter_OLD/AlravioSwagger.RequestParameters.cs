/*
 * Wraps an OpenAPI-style operation's parameter list as PropertyReference objects and derives
 * request pieces from it: path parameter strings and names, a query string template, and header
 * name and placeholder pairs. The constructor takes either a JArray of parameters or an operation
 * node, optionally a JProperty whose value is used, and reads that node's parameters member. The
 * derived properties filter Properties by the isPath, isQuery or isHeader flag each time they are
 * read. Schema references of the form "#/components/schemas/Name" are resolved by indexing the
 * document's components.schemas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroVan.CloudAdapter_OLD
{
    public partial class AlravioSwagger
    {
        public class APIRequestParameters
        {
            public APIRequestParameters()
            {

            }

            /// <summary>
            /// A JArray is taken as the parameter list itself; for any other node, a missing
            /// parameters member leaves Properties empty.
            /// </summary>
            public APIRequestParameters(dynamic node, dynamic doc)
            {
                originalNode = node;

                if (node is JArray)
                {
                    foreach (dynamic child in node)
                    {
                        PropertyReference param = new PropertyReference(child);
                        Properties.Add(param);
                    }
                }
                else
                {
                    if (node is JProperty)
                    {
                        // For a JProperty such as "get": {...}, First is the operation object, so
                        // parameters is read from the value rather than from the property.
                        originalNode = node.First;
                    }

                    if (originalNode.parameters != null)
                    {
                        foreach (dynamic child in originalNode.parameters)
                        {
                            PropertyReference param = new PropertyReference(child);
                            Properties.Add(param);
                        }
                    }
                }
            }

            public dynamic originalNode { get; set; }
            /// <summary>
            /// Filled by the constructor; the getters below re-filter it on every read, so later
            /// edits to this list show up in their results.
            /// </summary>
            public List<PropertyReference> Properties = new List<PropertyReference>();

            public List<string> PathParameters
            {
                get
                {
                    List<string> result = new List<string>();
                    if (Properties != null)
                    {
                        foreach (PropertyReference p in Properties.Where(x => x.isPath))
                        {
                            // Each entry is PropertyReference.ToString() text, while
                            // PathParametersKeys gives the bare names.
                            result.Add(p.ToString());
                        }
                    }
                    return result;
                }
            }

            public List<string> PathParametersKeys
            {
                get
                {
                    // Unlike PathParameters, this returns null rather than an empty list when
                    // there is no path parameter.
                    List<string> result = null;
                    if (Properties != null)
                    {
                        foreach (PropertyReference p in Properties.Where(x => x.isPath))
                        {
                            if (result == null) result = new List<string>();
                            result.Add(p.name);
                        }
                    }
                    return result;
                }
            }

            public string QueryString
            {
                get
                {
                    string result = "";
                    if (Properties != null)
                    {
                        foreach (PropertyReference p in Properties.Where(x => x.isQuery))
                        {
                            // With query parameters a and b this builds "?a={{a}}&b={{b}}"; with
                            // none it stays an empty string.
                            result += (result.Length == 0 ? "?" : "&") + p.name + "={{" + p.name + "}}";
                        }
                    }
                    return result;
                }
            }

            public List<KeyValuePair<string, string>> Headers
            {
                get
                {
                    List<KeyValuePair<string, string>> result = null;
                    if (Properties != null)
                    {
                        foreach (PropertyReference p in Properties.Where(x => x.isHeader))
                        {
                            // The list is created on the first header parameter even if that one
                            // is skipped, so only excluded headers yield an empty list, while no
                            // header parameters yield null.
                            if (result == null) result = new List<KeyValuePair<string, string>>();
                            // The comparison is case-sensitive, so a header named "content-type"
                            // is still added.
                            if (p.name != "Content-Type" && p.name != "Accept" && p.name != "Authorization") result.Add(new KeyValuePair<string, string>(p.name, "{{" + p.name + "}}"));

                        }
                    }
                    return result;
                }
            }
        }

        public partial class APIRequestBody
        {
            public APIRequestBody()
            {

            }

            public dynamic originalNode { get; set; }
        }

        public static dynamic GetSchemaRef(string schemaRef, dynamic doc)
        {
            // Only that exact prefix is removed: "#/components/schemas/Pet" gives the key "Pet",
            // and a string without the prefix is used whole as the key.
            string key = schemaRef.Replace("#/components/schemas/", "");
            return doc.components.schemas[key];
        }

        public dynamic GetSchemaRef(string schemaRef)
        {
            // Resolves against the document held in _obj.
            return GetSchemaRef(schemaRef, _obj);
        }


        public string BuildParameter(dynamic node)
        {
            string result = "";

            return result;
        }
    }
}
