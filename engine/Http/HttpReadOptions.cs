/*
 * Holds the settings for reading from an HTTP source, and builds them from JSON. Get and
 * GetFromJsonData each turn their input into a JSON object and pass it to BuildFromJsonObject.
 * That method reads only the HttpSourceSettings member and maps it onto a new instance with
 * Newtonsoft's ToObject. Anonymous-typed input is first serialized to JSON text and parsed back as
 * a JObject, so its members can be read the same way.
 */
using System;
using ZALBEFEN.DataSync.Http.Paging;
using ZALBEFEN.Utilities.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.Http
{
    public class HttpReadOptions
    {
        public HttpReadOptions()
        {
        }

        public bool IsRESTRequest
        {
            // True only when the URI contains "{{". A null URI counts as empty, so it gives false.
            get { return (HTTPURI ?? "").Contains("{{"); }
        }

        public string HTTPURI { get; set; }
        public string HTTPVerb { get; set; }
        public string HTTPContentType { get; set; }
        public string HTTPHeaders { get; set; }
        public string HighWaterMark { get; set; }
        public string HighWaterMarkParam { get; set; }
        public HttpPagingStrategy PagingStrategy { get; set; }
        public dynamic OffsetStrategy { get; set; }
        public string HTTPPayload { get; set; }
        public bool ApplyContentTx { get; set; }
        public string SelectedColumns { get; set; }
        public SourceColumn[] LastKnownHTTPParameters { get; set; }
        public SourceColumn[] LastKnownParameterFields { get; set; }
        public SourceColumn[] LastKnownSourceFields { get; set; }
        public Column2TableTxSettings PayloadTxSettings { get; set; }
        public bool IncludeByteOutput { get; set; }

        public static HttpReadOptions Get(dynamic data)
        {
            HttpReadOptions cOptions = null;
            // When the wrapper has no JsonData, no options are built and null is returned.
            if (data.JsonData != null)
            {
                dynamic oSourceSettings = data.JsonData;
                if (((Type)data.JsonData.GetType()).IsAnonymousType())
                {
                    string json = JsonConvert.SerializeObject(data.JsonData);
                    oSourceSettings = JsonConvert.DeserializeObject<JObject>(json);
                }

                cOptions = BuildFromJsonObject(oSourceSettings);
            }

            return cOptions;
        }

        public static HttpReadOptions GetFromJsonData(dynamic jsonDataText)
        {
            HttpReadOptions oHttpOptions = null;
            // A string is parsed as JSON text. Any other value, such as an already parsed object,
            // is passed on unchanged.
            dynamic oSourceSettings = (jsonDataText is string) ? JsonConvert.DeserializeObject<object>(jsonDataText) : jsonDataText;
            oHttpOptions = BuildFromJsonObject(oSourceSettings);
            return oHttpOptions;
        }

        internal static HttpReadOptions  BuildFromJsonObject(dynamic jsonData)
        {
            HttpReadOptions oReturn = null;
            if (((Type)jsonData.GetType()).IsAnonymousType())
            {
                string json = JsonConvert.SerializeObject(jsonData);
                jsonData = JsonConvert.DeserializeObject<JObject>(json);
            }

            // Gives null when the input is null or has no HttpSourceSettings. The cast below
            // requires that member to be a JObject.
            if (jsonData != null && jsonData.HttpSourceSettings != null)
            {
                var tempData = (JObject)jsonData.HttpSourceSettings;
                oReturn = tempData.ToObject<HttpReadOptions>();
            }

            return oReturn;
        }
    }
}
