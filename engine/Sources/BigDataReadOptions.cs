/*
 * Holds the settings for reading one big-data table and builds them from JSON that carries them
 * under a BigDataSourceSettings property. Get and GetFromJsonData accept different input shapes,
 * and both pass the result to BuildFromJsonObject, which returns null when that property is
 * absent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync.Sources
{
    public class BigDataReadOptions
    {
        public BigDataReadOptions()
        {

        }

        public string DatabaseName { get; set; }

        public string TableName { get; set; }

        public string PartitionKey { get; set; }

        public string SelectCommand { get; set; }

        public ResultDataTypeEnum ResultDataType { get; set; }

        public bool ApplyContentTx { get; set; }

        public string HighWaterMarkField { get; set; }

        public Column2TableTxSettings PayloadTxSettings { get; set; }

        public static BigDataReadOptions Get(dynamic data)
        {
            BigDataReadOptions spec = null;

            if (data != null && data.JsonData != null)
            {
                var jsonData = data.JsonData;
                // A JSON round trip turns an anonymous object into a JObject, so the cast to
                // JObject in BuildFromJsonObject can work.
                if (((Type)jsonData.GetType()).IsAnonymousType())
                {
                    string jdata = JsonConvert.SerializeObject(jsonData);
                    jsonData = JsonConvert.DeserializeObject<JObject>(jdata);
                }

                spec = BuildFromJsonObject(jsonData);
            }
            return spec;
        }
        public static BigDataReadOptions GetFromJsonData(dynamic jsonDataText)
        {
            BigDataReadOptions spec = null;
            // Text is parsed into a dynamic JSON object, and any other value is used unchanged. A
            // null input yields a null result.
            dynamic jsonData = (jsonDataText is string) ? JsonConvert.DeserializeObject<dynamic>(jsonDataText) : jsonDataText;
            spec = BuildFromJsonObject(jsonData);
            return spec;
        }

        internal static BigDataReadOptions BuildFromJsonObject(dynamic jsonData)
        {
            BigDataReadOptions spec =  null;
            if (jsonData != null && jsonData.BigDataSourceSettings != null)
            {
                // The cast throws if the property is present but is not a JSON object, for example
                // an array.
                var sourceSettings = (JObject)jsonData.BigDataSourceSettings;
                // Properties of this class that the JSON does not name keep their default values.
                spec = sourceSettings.ToObject<BigDataReadOptions>();
            }
            return spec;
        }

    }
}
