using System.Linq;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.APISpec
{
    /// <summary>
    /// One HTTP request offered to the user: a catalogue entry (Load) or an operation of a parsed
    /// OpenAPI document or Postman collection. Settings holds the entry as the reader editors read
    /// it (key, name, display, iconUri, serviceSettings.uri/verb/parameters/...).
    /// </summary>
    public class HTTPSourceDisplay
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool IsDevOnly { get; set; }
        public bool Hidden { get; set; }
        public dynamic Settings { get; set; }
        public dynamic URIFilters { get; set; }
        /// <summary>
        /// The OpenAPI document a catalogue entry points at; its operations are in
        /// OpenApiSpecDisplay.
        /// </summary>
        public dynamic OpenApiSpec { get; set; }
        public HTTPSourceDisplay[] OpenApiSpecDisplay { get; set; }
        public HTTPParameter[] HTTPParameters { get; set; }
        public HTTPResponseSchema[] ResponseSchema { get; set; }

        /// <summary>
        /// Builds the display of a catalogue entry. An entry with serviceSettings.openapi has its
        /// document parsed into OpenApiSpecDisplay, with the entry's pagingSettings and
        /// transformationSettings.
        /// </summary>
        public static HTTPSourceDisplay Load(dynamic entry)
        {
            if (entry == null)
                return null;
            JObject e = entry is JObject ? (JObject)entry : JObject.FromObject(entry);
            JToken service = e["serviceSettings"];

            HTTPSourceDisplay display = new HTTPSourceDisplay();
            display.Key = (string)e["key"];
            display.Name = (string)e["name"] ?? display.Key;
            display.DisplayName = (string)e["display"] ?? display.Name;
            display.IsDevOnly = e["devOnly"] != null && (bool)e["devOnly"];
            display.Hidden = e["hidden"] != null && (bool)e["hidden"];
            display.Settings = e;
            string serviceUriContains = (string)e["serviceUriContains"];
            display.URIFilters = serviceUriContains == null ? new string[0] : serviceUriContains.ToLower().Split(',');

            JArray parameters = service?["parameters"] as JArray;
            if (parameters != null)
                display.HTTPParameters = parameters.Select(p => new HTTPParameter((dynamic)p)).ToArray();

            if (service?["openapi"] != null && service["openapi"].Type != JTokenType.Null)
            {
                display.OpenApiSpec = service["openapi"];
                HTTPPagingSettings paging = service["pagingSettings"]?.ToObject<HTTPPagingSettings>();
                HTTPTxSettings tx = service["transformationSettings"]?.ToObject<HTTPTxSettings>();
                string spec = service["openapi"].Type == JTokenType.String ? (string)service["openapi"] : service["openapi"].ToString();
                IDZApi api = DZApiManager.GetApi(spec, paging, tx, (string)e["iconUri"], serviceUriContains);
                display.OpenApiSpecDisplay = api?.SpecDisplays?.ToArray();
            }
            return display;
        }

        public override string ToString()
        {
            return DisplayName ?? Name ?? Key;
        }
    }
}
