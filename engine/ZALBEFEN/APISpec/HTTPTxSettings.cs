/*
 * Works out where the record array sits in an HTTP response for a transformation step. ToDynamic
 * returns an object whose usesTransformation is always true and whose rootPath comes from one of
 * three places: the array properties of a JSON schema, the last segment of the request path, or
 * the first configured response node. It returns null only when operation names are off and no
 * response nodes are set.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Dynamic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;

namespace ZALBEFEN.APISpec
{
    public class HTTPTxSettings
    {
        public HTTPTxSettings()
        {
        }
        public string[] responseNodes { get; set; }
        public bool usesOperationName { get; set; }
        public bool assumeFlatWhenNoPaging { get; set; }        
        /// <summary>
        /// When several array names match, they are joined with commas. A schema whose type is not
        /// object, or an object schema with no matching array, gives an empty rootPath.
        /// </summary>
        public dynamic ToDynamic(string currentPath, dynamic refSchema, dynamic pagingStrategy)
        {
            dynamic response = new ExpandoObject();
            var usesTransformation = true;  // always uses xform
            var rootPath = "";
            if (usesOperationName)
            {
                if (refSchema != null)
                {
                    if (((JToken)refSchema)["type"] != null && ((JToken)refSchema)["type"].ToString() == "object")
                    {
                        var arrNodes = ((JToken)refSchema)["properties"]?.SelectTokens("..[?(@.type=='array')]").ToArray();
                        if (arrNodes != null && arrNodes.Length > 0)
                        {
                            foreach (var node in arrNodes)
                            {
                                // The query finds array-typed objects at any depth under
                                // properties. Each one's parent is its JProperty, whose last
                                // dotted path segment is the property name, e.g. "users".
                                var path = node.Parent.Path;
                                var nodeName = path.Split('.').Last();
                                if (currentPath.Replace("/", "") == nodeName)
                                    rootPath += (rootPath.Length > 0 ? "," : "") + nodeName;
                            }
                            // If no name matches exactly, fall back to any array name contained in
                            // the path: "/users/list" contains "users".
                            if (rootPath == "")
                            {
                                var bestMatch = "";
                                foreach (var node in arrNodes)
                                {
                                    var path = node.Parent.Path;
                                    var nodeName = path.Split('.').Last();
                                    if (currentPath.Contains(nodeName.Replace("/", "")))
                                        bestMatch += (bestMatch.Length > 0 ? "," : "") + nodeName;
                                }
                                rootPath = bestMatch;
                            }
                        }
                    }
                    else if (((JToken)refSchema)["type"] != null && ((JToken)refSchema)["type"].ToString() == "array")
                    {
                        rootPath = "";
                    }
                }
                else
                {
                    // Without a schema, the root is the last path segment once the query string
                    // and any ":param" suffix are removed, e.g. "/api/users/:id?x=1" gives
                    // "users".
                    rootPath = currentPath;
                    if (rootPath.Contains('?'))
                        rootPath = rootPath.Split('?')[0];
                    if (rootPath.Contains("/:"))
                        rootPath = rootPath.Substring(0, rootPath.IndexOf("/:"));
                    if (rootPath.Contains('/'))
                        rootPath = rootPath.Split('/')[rootPath.Split('/').Length - 1];
                }
            }
            else
            {
                // Otherwise the first response node is the root, except that a missing paging
                // strategy with assumeFlatWhenNoPaging set leaves the root empty.
                if (responseNodes == null || responseNodes.Length == 0) // Other flows handle this, no need for transformation
                {
                    return null;
                }
                else if (!(pagingStrategy == null && assumeFlatWhenNoPaging))
                    rootPath = responseNodes[0];
            }

            response.usesTransformation = usesTransformation;
            response.rootPath = rootPath;
            return response;
        }
        
    }
}
