/*
 * Turns DocumentationNode entries into handler objects that describe HTTP-backed operations, and
 * serializes them to JSON with Newtonsoft. ToHandler maps the HTTP verb to an options value,
 * builds an httpRequest with an optional content transform and paging, and adds EXEC/SELECT usage
 * examples. The ToJson overloads call ToHandler once per node. EnsureUniqueOperationName checks a
 * candidate name against the existing GET entries and may rename either the candidate or an
 * existing entry.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelroVan.CloudAdapter_OLD
{
    public static class DocumentationConverter
    {

        public static string EnsureUniqueOperationName(this List<DocumentationNode> documentation, string name, bool hasPaging)
        {
            var n = name;

            // Only existing GET entries count as clashes; the new operation's own verb is not
            // checked. Example: a paged GET "Users" exists and a non-paged name "Users" is passed,
            // so "Users_single" is returned.
            if (documentation.Count(p => p.Name == name && p.HttpVerb == "GET") > 0)//disambiguate Name_2, Name(_single) or Name_GET
            {
                // A paged match is preferred, so a paged entry decides the suffix when paged and
                // non-paged GETs share the name.
                var first = documentation.FirstOrDefault(p => p.Name == name && p.HttpVerb == "GET" && p.HasPaging) ?? documentation.First(p => p.Name == name && p.HttpVerb == "GET");
                // When only the new operation is paged, the existing list element is renamed in
                // place to "Users_single" and the name is returned unchanged.
                if (first.HasPaging && hasPaging)
                    n += "_2";
                else
                if (hasPaging)
                    first.Name += "_single";
                else
                if (first.HasPaging)
                    n += "_single";
                else
                    n += "_GET";
            }

            return n;
        }

        public static handler ToHandler(this DocumentationNode node, string adapter)
        {
            // GET and any unrecognised verb stay "Select"; PATCH maps to an empty string.
            string options = "Select";

            if (node.HttpVerb.ToUpper() == "POST")
                options = "Insert";
            else
                if (node.HttpVerb.ToUpper() == "PUT")
                options = "Update";
            else
                if (node.HttpVerb.ToUpper() == "PATCH")
                options = "";
            else
                if (node.HttpVerb.ToUpper() == "DELETE")
                options = "Delete";

            string tableName = node.Name;

            // PATCH gets no table name, so it never gets a SELECT example below.
            if (node.HttpVerb.ToUpper() == "PATCH")
                tableName = null;



            applyContentTx applyContentTx = null;
            List<string> outputArgs = null;

            List<KeyValuePair<string, string>> hdrs = node.Headers;

            // An empty header list is normalised to null.
            if (hdrs != null && hdrs.Count == 0) hdrs = null;

            if (node.OutputArgs != null && node.OutputArgs.Length > 0)
            {
                outputArgs = node.OutputArgs.ToList();
                // "_raw" is appended once, so the output list always ends up including the
                // raw-content column that applyContentTx writes to.
                if (!outputArgs.Contains("_raw"))
                    outputArgs.Add("_raw");

                applyContentTx = new applyContentTx { rootPath = "$", sourceColumn = "0", rawColumn = "_raw" };

                if (!String.IsNullOrEmpty(node.ResultPath) && node.ResultPath != "$")
                {
                    // Example: ResultPath "data" becomes "$.data", while "$.items" is kept as it
                    // is.
                    applyContentTx.rootPath = (node.ResultPath.StartsWith("$.") ? "" : "$.") + node.ResultPath;
                }
            }

            pagingInfo pi = null;

            if (node.HasPaging)
            {
                pi = new pagingInfo
                {
                    strategy = node.PagingStrategy,
                    paramName = node.ParamName,
                    path = node.PagingPath
                };
            }

            var httpReq = new httpRequest
            {
                method = node.HttpVerb,
                uri = node.Command,
                headers = hdrs,
                applyContentTx = applyContentTx,
                paging = pi,
                httpPayload = node.HasRequestBody ? node.HttpRequestPayload : null,
                httpContentType = node.ContentType
            };


            // Keeps the verb's original case, e.g. "GET_Users"; only the comparisons above are
            // case-insensitive.
            string name = node.HttpVerb + "_" + node.Name;

            List<string> examples = new List<string>();
            examples.Add("EXEC " + adapter + "." + name);


            if (tableName != null)
            {
                if (node.HttpVerb.ToUpper() == "GET")
                    examples.Add("SELECT * FROM " + adapter + ".[" + tableName + "]");
            }

            var item = new handler
            {
                name = name,
                description = node.Description,
                examples = examples.ToArray(),
                groupName = "API",
                options = options,
                tableName = tableName,
                httpRequest = httpReq,
                inputArgs = node.InputArgs,
                outputArgs = (outputArgs == null ? null : outputArgs.ToArray())
            };

            return item;
        }


        public static string ToJson(this DocumentationNode node, string adapter, Formatting f = Formatting.None)
        {
            var item = node.ToHandler(adapter);
            string json = JsonConvert.SerializeObject(item, f);
            return json;
        }

        public static string ToJson(this List<DocumentationNode> doc, string adapter, Formatting f = Formatting.None)
        {
            // Delegates to the array overload, so both produce the same JSON.
            return doc.ToArray().ToJson(adapter, f);
        }


        public static string ToJson(this DocumentationNode[] doc, string adapter, Formatting f = Formatting.None)
        {
            string json = "";

            List<handler> items = new List<handler>();
            foreach (DocumentationNode node in doc)
            {
                items.Add(node.ToHandler(adapter));
            }

            // Each node is converted on its own, so name clashes are not resolved here.
            json = JsonConvert.SerializeObject(items, f);

            return json;
        }



    }
}
