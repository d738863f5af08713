/*
 * Reads MessagingOptions from the MessagingOptions member of JSON data and returns null when that
 * member or the source is absent. Get takes an object exposing JsonData, and GetFromJsonData takes
 * JSON text or an already parsed object. Both hand a dynamic JSON object to BuildFromJsonObject,
 * which maps it onto this class with Json.NET.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Dynamic;
using ZALBEFEN.DataSync.Sources.Messaging;
using ZALBEFEN.Utilities.Data;

namespace ZALBEFEN.DataSync.Sources
{
    public class MessagingOptions
    {
        // Processing Options
        public MessageProcessingOption MessageProcessing { get; set; }
        public string MessagingColumns { get; set; }
        public int MessagingFlushTTL { get; set; }
        public string RootPath { get; set; }
        public string MessagingContentColumn { get; set; }
        public bool MessagingBatchEnabled { get; set; }
        public int MessagingBatchCount { get; set; }
        public string MessagingSampleMsg { get; set; }
        public string QueueNameOverride { get; set; }
        public string MessagingGroupName { get; set; }

        public string PartitionKeys { get; set; }

        public bool IncludeMetadata { get; set; }

        public bool IncludeHeaders { get; set; }

        public string MetadataFields { get; set; }

        public string HeaderFields { get; set; }

        public static MessagingOptions Get(dynamic data)
        {
            MessagingOptions messagingOptions = null;
            // Without JsonData no options are built and the caller gets null.
            if (data.JsonData != null)
            {
                dynamic jsondata = data.JsonData;
                // An anonymous object is not a JObject, so it is serialized and parsed back into
                // one, letting the cast in BuildFromJsonObject succeed.
                if (((Type)data.JsonData.GetType()).IsAnonymousType())
                {
                    string json = JsonConvert.SerializeObject(data.JsonData);
                    jsondata = JsonConvert.DeserializeObject<JObject>(json);
                }
                messagingOptions = MessagingOptions.BuildFromJsonObject(jsondata);
            }
            return messagingOptions;
        }

        public static MessagingOptions GetFromJsonData(dynamic jsonDataText)
        {
            MessagingOptions messagingOptions = null;

            // Text is parsed first; for a JSON object this gives a JObject, whose members dynamic
            // access can read. Non-string input is used as given.
            if (jsonDataText is string)
                jsonDataText = JsonConvert.DeserializeObject<object>(jsonDataText);

            dynamic jsondata = jsonDataText;
            messagingOptions = MessagingOptions.BuildFromJsonObject(jsondata);
            return messagingOptions;
        }

        internal static MessagingOptions BuildFromJsonObject(dynamic jsonData)
        {
            MessagingOptions messagingOptions = null;
            if (jsonData.MessagingOptions != null)
            {
                // ToObject fills properties by name, so {"MessagingBatchCount":10} sets
                // MessagingBatchCount to 10 and leaves the rest at defaults; a member that is not
                // a JObject makes the cast throw.
                messagingOptions = ((JObject)jsonData.MessagingOptions).ToObject<MessagingOptions>();
            }
            return messagingOptions;
        }

    }
}
