/*
 * Builds a DocumentationNode that describes one HTTP operation from an OpenAPI-style JSON path
 * entry. Create turns the path template into an identifier and a camel-cased name. It copies
 * headers, the query string and non-path parameters from an APIRequest, and turns the request body
 * into either one raw JSON argument or a brace-wrapped payload of schema properties. For GET it
 * reads the 200 application/json response schema to choose a result path, output arguments and,
 * when the class's pagination field is set, paging details. The operation summary becomes the
 * description last.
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

        /// <summary>
        /// name is the path template; node is cast to JProperty, whose Name is the HTTP method and
        /// whose value (node.First) is the operation object.
        /// </summary>
        public DocumentationNode Create(string name, dynamic node, bool addAsRawHandler = false)
        {

            var apiEnty = new APIRequest(node, _obj);

            var dn = new DocumentationNode();
            // The host only makes the template parseable as an absolute Uri so its Segments can be
            // walked, so name is expected to begin with "/".
            var uri = new Uri("https://www.sample-host.example" + name);

            // For example "/pets/{id}" with method "get" gives "/pets/{id}__get".
            dn._uniqueid = name+"__"  + ((JProperty)node).Name.ToLower();

            List<string> pagingMembers = new List<string>();
            List<string> inputArgs = new List<string>();
            List<string> outArgs = new List<string>();

            dn.RootName = name;
            dn.Name = "";
            dn.Command = name;
            // Doubles braces, so "/pets/{id}" becomes "/pets/{{id}}"; the query string appended
            // later is not doubled.
            dn.Command = dn.Command.Replace("{", "{{").Replace("}", "}}");

            // Segments keep their trailing slash and may be percent-escaped, hence the unescaping.
            // Trace for "/pets/{petId}/toys": "pets/" is appended as is, "{petId}/" adds
            // "ByPetId", "toys" adds "Toys", giving "pets/ByPetIdToys" before slashes are
            // stripped.
            foreach (var seg in uri.Segments)
            {
                if (seg == "/")
                    continue;

                if (Uri.UnescapeDataString(seg).StartsWith("{"))
                {
                    var varname = Uri.UnescapeDataString(seg).Replace("{", "").Replace("}", "").Replace("/", "");
                    dn.Name += "By" + varname[0].ToString().ToUpper() + varname.Substring(1);
                }
                else
                {
                    if (dn.Name.Length > 0)
                    {
                        string nseg = seg;
                        nseg = nseg[0].ToString().ToUpper() + seg.Substring(1);
                        dn.Name += nseg;
                    }
                    else
                        dn.Name += seg;
                }
            }

            // Finishes the trace above as "petsByPetIdToys".
            dn.Name = dn.Name.Replace("/", "");

            if (dn.Name.StartsWith("/"))
                dn.Name = dn.Name.Substring(1);

            // Upper-cased so the GET check below matches whatever case the JSON uses.
            dn.HttpVerb = ((JProperty)node).Name.ToUpper();
            dn.ContentType = "";

            if (apiEnty.RequestParameters != null && apiEnty.RequestParameters.Properties != null)
            {
                dn.Headers = apiEnty.RequestParameters.Headers;
                dn.Command += apiEnty.RequestParameters.QueryString;
                // Path parameters are skipped because they already appear as placeholders in
                // Command.
                foreach (var pr in apiEnty.RequestParameters.Properties.Where(it => !it.isPath))
                {
                    inputArgs.Add(pr.ToString());
                }
            }

            if (apiEnty.RequestBody != null && apiEnty.RequestBody.ContentType?.Length > 0)
            {
                dn.ContentType = apiEnty.RequestBody.ContentType;
                string description = apiEnty.RequestBody.description;
                // Raw mode suffixes the name with "RAW" and sends the whole body through a single
                // {{json}} placeholder fed by one "json" input argument, whose pipe-separated text
                // uses the body description or a default.
                if (addAsRawHandler)
                {
                    dn.Name += "RAW";

                    dn.HttpRequestPayload = "{{json}}";
                    dn.HasRequestBody = true;

                    string json = "json";
                    json += description!=null ? "|" + description : "|The JSON Payload to send||r";
                    inputArgs.Add(json);
                    
                }
                else
                {
                    // Each schema property becomes an input argument, and their payload items are
                    // joined with ", " inside braces, e.g. two properties give "{a, b}". An empty
                    // property list leaves the payload "" and HasRequestBody false.
                    if (apiEnty.RequestBody.schemaReference != null && apiEnty.RequestBody.schemaReference.Properties != null)
                    {
                        string ps = "";
                        foreach(var sr in apiEnty.RequestBody.schemaReference.Properties)
                        {
                            {
                                inputArgs.Add(sr.ToString());
                                ps += (ps.Length == 0 ? "" : ", ") + sr.AsPayloadItem;
                            }
                        }

                        if (ps.Length > 0)
                            ps = "{" + ps + "}";
                        dn.HttpRequestPayload = ps;
                        dn.HasRequestBody = ps.Length > 0;
                    }
                }
            }
            // InputArgs is left at its default when no argument was collected.
            if (inputArgs != null && inputArgs.Count > 0)
                dn.InputArgs = inputArgs.ToArray();


            if (dn.HttpVerb == "GET")
            {
                if (node.First.responses != null && node.First.responses["200"] != null)
                {
                    // Any failure in the dynamic lookups or schema resolution is swallowed,
                    // keeping whatever output arguments were added before it.
                    try
                    {
                        if (!(node.First.responses["200"].content["application/json"] == null
                            || node.First.responses["200"].content["application/json"]["schema"] == null
                            || node.First.responses["200"].content["application/json"]["schema"]["$ref"] == null))
                        {
                            string p1 = node.First.responses["200"].content["application/json"]["schema"]["$ref"].ToString();
                            var r = GetSchemaRef(p1);
                            var sr = new SchemaReference(r, _obj);
                            // prox is true when the schema is an array with properties, has a
                            // property named exactly "items", or has any properties at all.
                            bool prox = sr.type == "array" && sr.Properties != null && sr.Properties.Count > 0;

                            PropertyReference itemsProp = null;
                            if (!prox && sr.Properties != null)
                            {
                                itemsProp = sr.Properties.FirstOrDefault(it => it.name.Equals("items", StringComparison.Ordinal));
                                prox = itemsProp != null;
                            }

                            if (!prox)
                            {
                                prox = sr.Properties != null && sr.Properties.Count > 0;
                            }
                            // Paging is only reported when pagination is configured and the
                            // response schema has a property named exactly "paging".
                            bool pagingprop = pagination != null && sr.Properties != null && sr.Properties.Count(it => it.name.Equals("paging", StringComparison.Ordinal)) > 0;
                            if (prox)
                            {
                                //might be a batch with a list property
                                if (sr.type == "object" && sr.Properties != null && sr.Properties.Count > 0)
                                {
                                    // Prefers the "items" property, otherwise the first property
                                    // with referenced schema properties; ResultPath then points at
                                    // it, e.g. "$.items".
                                    var batchprop = itemsProp ?? sr.Properties.FirstOrDefault(it => it.refSchemaProperties != null);
                                    if (batchprop != null && batchprop.refSchemaProperties != null)
                                    {
                                        dn.ResultPath = "$." + batchprop.name;

                                        // With no referenced schema on that property, the outer
                                        // schema's own properties are listed instead.
                                        var localprops = (batchprop.refSchema == null) ? sr.Properties : batchprop.refSchemaProperties;
                                        foreach (var pr in localprops)
                                        {
                                            outArgs.Add(pr.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Reached when no property carries referenced schema
                                        // properties; an "items" property is then resolved from
                                        // its original JSON node.
                                        if (itemsProp != null)
                                        {
                                            dn.Description = itemsProp.description;
                                            var schemaRef = new SchemaReference(itemsProp.originalNode, _obj);
                                            if (schemaRef.Properties != null)
                                            {
                                                foreach (var property in schemaRef.Properties)
                                                {
                                                    outArgs.Add(property.ToString());
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (var pr in sr.Properties)
                                            {
                                                outArgs.Add(pr.ToString());
                                            }
                                        }
                                    }
                                }
                                else if (sr.type == "array" && sr.Properties != null && sr.Properties.Count > 0)
                                {
                                    foreach (var pr in sr.Properties)
                                    {
                                        outArgs.Add(pr.ToString());
                                    }
                                }
                            }

                            if (pagingprop)
                            {
                                dn.HasPaging = true;
                                dn.PagingStrategy = pagination.strategy;
                                dn.ParamName = pagination.paramName;

                                 // Only the bookmark strategy gets a "$." JSON path prefix; other
                                 // strategies keep the path as given.
                                 if(pagination.strategy=="bookmark")
                                    dn.PagingPath = "$." + pagination.path;
                                else
                                    dn.PagingPath = pagination.path;

                            }

                        }
                    }
                    catch { }
                }
            }

            // Reset here so that only the operation summary, if any, ends up as the description.
            dn.Description = "";
            dn.OutputArgs = outArgs.ToArray();

            var summary = node.First.summary;
            if (summary != null)
            {
                dn.Description = node.First.summary;
                // Removes pipe characters, the same separator used in the argument strings built
                // above.
                dn.Description = dn.Description.Replace("|", "");
                // A 300-character summary becomes its first 250 characters plus "...", 253 in all.
                if (dn.Description.Length > 255)
                    dn.Description = dn.Description.Substring(0, 250) + "...";
            }

            return dn;

        }

    }
}
