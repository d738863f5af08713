using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.APISpec
{
    public partial class DZOpenAPI
    {
        /// <summary>
        /// Reads the document into title, description, version, server and one SpecDisplays entry
        /// per operation whose verb is in verbs (default get, put, post, delete, patch). A Swagger
        /// 2.0 or YAML document is first converted to OpenAPI 3 JSON.
        /// </summary>
        public void Parse(HTTPPagingSettings pagingSettings = null, HTTPTxSettings transformationSettings = null, string iconUri = null, dynamic serviceUriContains = null, string verbs = null)
        {
            PagingSettings = pagingSettings;
            TransformationSettings = transformationSettings;
            // SpecDisplays stays null without a spec and is an empty list when the document has no
            // paths.
            SpecDisplays = null;
            if (_spec == null)
                return;

            string text = _spec is string ? (string)_spec : _spec.ToString();
            JObject doc = _spec as JObject;
            // Text specs and Swagger 2.0 objects go through the conversion; an OpenAPI 3 JObject
            // is used directly.
            if (doc == null || doc["swagger"] != null)
                doc = JObject.Parse(DZApiManager.YamlToOpenApi(text));

            title = (string)doc["info"]?["title"];
            description = (string)doc["info"]?["description"];
            version = (string)doc["info"]?["version"];
            // The document's x-logo wins over iconUri.
            logo = (string)doc["info"]?["x-logo"]?["url"] ?? iconUri;
            // Only the first server is used.
            server = (string)doc["servers"]?.FirstOrDefault()?["url"];
            serviceUri = server;

            string[] verbList = new string[] { "get", "put", "post", "delete", "patch" };
            if (verbs != null)
                verbList = verbs.Replace(" ", "").ToLower().Split(',');

            SpecDisplays = new List<HTTPSourceDisplay>();
            JObject paths = doc["paths"] as JObject;
            if (paths == null)
                return;

            foreach (JProperty path in paths.Properties())
            {
                JObject pathItem = doc.FindAPIReferenceIfAny((JObject)path.Value) as JObject;
                if (pathItem == null)
                    continue;
                foreach (JProperty op in pathItem.Properties())
                {
                    // Keys such as "parameters" or "summary" fail the verb or object check and are
                    // skipped.
                    if (!verbList.Contains(op.Name.ToLower()) || !(op.Value is JObject))
                        continue;
                    SpecDisplays.Add(Build(doc, path.Name, op.Name.ToUpper(), (JObject)op.Value, pathItem["parameters"] as JArray, iconUri, serviceUriContains));
                }
            }
        }

        private HTTPSourceDisplay Build(JObject doc, string path, string verb, JObject op, JArray pathParameters, string iconUri, dynamic serviceUriContains)
        {
            // Without operationId the key is verb and path, e.g. "GET /pets". Paging's
            // operationsList is matched against this key.
            string key = (string)op["operationId"] ?? verb + " " + path;
            string name = (string)op["summary"] ?? key;

            // Operation parameters override path-level ones of the same name and location.
            List<HTTPParameter> parameters = new List<HTTPParameter>();
            // Entries whose reference does not resolve to an object are dropped.
            var declared = (pathParameters ?? new JArray()).Concat((op["parameters"] as JArray) ?? new JArray())
                .Select(p => doc.FindAPIReferenceIfAny((JObject)p) as JObject).Where(p => p != null)
                .GroupBy(p => (string)p["name"] + "|" + (string)p["in"]).Select(g => g.Last());
            foreach (JObject p in declared)
                parameters.Add(new HTTPParameter((dynamic)p.DeepClone()));

            // Each top-level property of the JSON request body becomes a body parameter.
            string contentType = "application/json";
            JObject requestBody = op["requestBody"] is JObject ? doc.FindAPIReferenceIfAny((JObject)op["requestBody"]) as JObject : null;
            // Only the body's first content type is used, and its name replaces the JSON default.
            JProperty bodyContent = (requestBody?["content"] as JObject)?.Properties().FirstOrDefault();
            if (bodyContent != null)
            {
                contentType = bodyContent.Name;
                JObject bodySchema = bodyContent.Value["schema"] is JObject ? doc.FindAPIReferenceIfAny((JObject)bodyContent.Value["schema"]) as JObject : null;
                foreach (JProperty prop in (bodySchema?["properties"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    parameters.Add(new HTTPParameter((dynamic)new JProperty(prop.Name, prop.Value.DeepClone())) { inBody = true });
            }

            // The schema of the first 2xx JSON reply.
            JObject responseSchema = null;
            // The first response key starting with "2" in document order, so "200", "201" or
            // "2XX".
            JProperty okResponse = (op["responses"] as JObject)?.Properties().FirstOrDefault(r => r.Name.StartsWith("2"));
            if (okResponse != null && okResponse.Value is JObject)
            {
                JObject response = doc.FindAPIReferenceIfAny((JObject)okResponse.Value) as JObject;
                JToken schema = (response?["content"] as JObject)?.Properties().Select(c => c.Value["schema"]).FirstOrDefault(s => s is JObject);
                if (schema != null)
                    responseSchema = doc.FindAPIReferenceIfAny((JObject)schema) as JObject;
            }
            bool isArray = (string)responseSchema?["type"] == "array";
            // For an array reply the record schema is its items; otherwise it is the reply schema
            // itself.
            JObject recordSchema = isArray && responseSchema["items"] is JObject ? doc.FindAPIReferenceIfAny((JObject)responseSchema["items"]) as JObject : responseSchema;

            // Paging applies to the operations listed in operationsList (all when none is listed),
            // and, when pagingTestProperty is set, only to replies that have that property.
            dynamic cachePaging = null;
            dynamic transformation = null;
            // A strategy of "none", in any case, turns paging off.
            if (PagingSettings != null && PagingSettings.pagingStrategy != null && PagingSettings.pagingStrategy.ToLower() != "none"
                && (PagingSettings.operationsList == null || PagingSettings.operationsList.Length == 0 || PagingSettings.operationsList.Contains(key))
                && (string.IsNullOrEmpty(PagingSettings.pagingTestProperty) || recordSchema?["properties"]?[PagingSettings.pagingTestProperty] != null))
                cachePaging = PagingSettings.ToDynamic();

            // Built when paging applies, or when assumeFlatWhenNoPaging is set even without it.
            if (TransformationSettings != null && (cachePaging != null || TransformationSettings.assumeFlatWhenNoPaging))
                transformation = TransformationSettings.ToDynamic(path, responseSchema, cachePaging);

            dynamic settings = new ExpandoObject();
            dynamic serviceSettings = new ExpandoObject();
            serviceSettings.uri = path;
            serviceSettings.verb = verb;
            serviceSettings.pagingStrategy = cachePaging;
            serviceSettings.highWatermark = null;
            serviceSettings.transformation = transformation;
            serviceSettings.httpHeaders = null;
            serviceSettings.contentType = contentType;
            serviceSettings.parameters = parameters;
            serviceSettings.isArray = isArray;
            serviceSettings.hasPaging = cachePaging != null;

            settings.iconUri = iconUri;
            settings.key = key;
            // Name and key are the same; the summary is only the display text.
            settings.name = key;
            settings.display = name;
            settings.serviceUriContains = serviceUriContains;
            settings.serviceSettings = serviceSettings;

            HTTPSourceDisplay build = new HTTPSourceDisplay();
            build.Key = key;
            build.Name = key;
            build.DisplayName = name;
            build.IsDevOnly = false;
            build.Settings = settings;
            // Comma-separated and lowercased: "A,b" gives "a" and "b".
            build.URIFilters = (serviceUriContains == null ? new string[0] : serviceUriContains.ToString().ToLower().Split(','));
            build.OpenApiSpec = null;
            build.OpenApiSpecDisplay = null;
            build.HTTPParameters = parameters.ToArray();
            // Null when there is no record schema or it has no properties.
            build.ResponseSchema = (recordSchema?["properties"] as JObject)?.Properties().Select(p => HTTPResponseSchema.Build(p)).ToArray();
            return build;
        }
    }
}
