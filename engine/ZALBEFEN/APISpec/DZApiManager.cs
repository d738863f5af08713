/*
 * Sorts an API description into a Postman collection or an OpenAPI document and returns the
 * matching IDZApi. GetApi first turns the spec into parsed JSON, converting YAML to OpenAPI v3
 * JSON through YamlToOpenApi, then checks top-level keys to choose the handler. Unrecognised or
 * unparsable input yields null.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Readers;
using Microsoft.OpenApi.Writers;
using System.IO;
using System.Dynamic;

namespace ZALBEFEN.APISpec
{
    public class DZApiManager
    {
        public static IDZApi GetApi(dynamic spec, HTTPPagingSettings pagingSettings, HTTPTxSettings transformationSettings, string iconUri = null, dynamic serviceUriContains = null, string verbs = null)
        {
            var openApi = false;
            var postman = false;
            dynamic json = null;
            try
            {
                // A spec with no newline is first passed through AllComponents.Get. Only when that
                // result does not begin with "{" is it treated as YAML and converted.
                if (!spec.ToString().Contains("\n"))
                {
                    string yaml = spec.ToString();
                    json = AllComponents.Get(yaml, false, false);
                    if (!json.ToString().StartsWith("{"))
                    {
                        // spec is replaced by the converted JSON, so the handler built below
                        // receives JSON rather than the YAML text.
                        spec = YamlToOpenApi(json);
                        json = JsonConvert.DeserializeObject<dynamic>(spec);
                    }
                }
                else
                {
                    if (spec.ToString().Trim().StartsWith("{"))
                    {
                        json = JsonConvert.DeserializeObject<dynamic>(spec.ToString());
                    }
                    else
                    {
                        spec = YamlToOpenApi(spec);
                        json = JsonConvert.DeserializeObject<dynamic>(spec);
                    }
                }
            }
            catch
            {
                // Not YAML or JSON
            }
            // Parse failures are swallowed above, so json may still be null here, and the method
            // then returns null.
            if (json != null)
            {
                // Postman is checked first, so a document with both a top-level item (or
                // collection.item) and paths becomes DZPostman.
                postman = json.item != null || (json.collection != null && json.collection.item != null);
                openApi = json.paths != null;
            }
            if (postman)
            {
                return new DZPostman(spec, pagingSettings, transformationSettings, iconUri, serviceUriContains, verbs);
            }
            else if (openApi)
            {
                return new DZOpenAPI(spec, pagingSettings, transformationSettings, iconUri, serviceUriContains, verbs);
            }
            else
            {
                return null;
            }
        }
        public static IDZApi GetApi(string spec, string verbs = null)
        {
            // Passes null for the paging, transformation, icon and service-URI arguments and
            // forwards only verbs.
            return GetApi(spec, null, null, null, null, verbs);
        }
        
        public static string YamlToOpenApi (string yaml)
        {
            OpenApiDocument openApiDocument;
            var readerSettings = new OpenApiReaderSettings();
            var reader = new OpenApiStringReader(readerSettings);
            // Reader diagnostics are discarded, and the document is written out as OpenAPI v3 JSON
            // whatever version it was read as.
            openApiDocument = reader.Read(yaml, out _);
            var outputString = new StringBuilder();
            var textWriter = new StringWriter(outputString);
            var openApiJsonWriter = new OpenApiJsonWriter(textWriter);
            openApiDocument.SerializeAsV3(openApiJsonWriter);
            return outputString.ToString();
        }
    }
}
