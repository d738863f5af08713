/*
 * Converts a list of transformations to a JSON array and back, picking each element's concrete
 * class from its Name value, because the interface type alone gives Json.NET no class to create.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALBEFEN.DataSync.Transformation
{
    public class TransformationManager
    {
        /// <summary>
        /// DeserializeAll reads this array back, but an element is rebuilt only if its JSON carries
        /// a Name that matches one of its cases.
        /// </summary>
        public static string SerializeAll(List<ITransformation> transformations)
        {
            return JsonConvert.SerializeObject(transformations);
        }

        public static List<ITransformation> DeserializeAll(string json)
        {
            var transformations = new List<ITransformation>();

            // Null or empty input yields an empty list instead of an error.
            if (!string.IsNullOrEmpty(json))
            {
                var items = JsonConvert.DeserializeObject<List<dynamic>>(json);
                foreach (var item in items)
                {
                    // Matching ignores case, so "DataFilter" and "datafilter" both pick
                    // DataFilter. A name with no case below is skipped silently, and the output
                    // keeps the input order.
                    switch (((string)item.Name.ToString()).ToLower())
                    {
                        case "datafilter":
                            // Each element is turned back into JSON text and parsed again as the
                            // chosen class.
                            transformations.Add(JsonConvert.DeserializeObject<DataFilter>(item.ToString()));
                            break;
                        case "datahashing":
                            transformations.Add(JsonConvert.DeserializeObject<DataHashing>(item.ToString()));
                            break;
                        case "dataquality":
                            transformations.Add(JsonConvert.DeserializeObject<DataQuality>(item.ToString()));
                            break;
                        case "datamasking":
                            transformations.Add(JsonConvert.DeserializeObject<DataMasking>(item.ToString()));
                            break;
                        case "datadynamiccolumn":
                            transformations.Add(JsonConvert.DeserializeObject<DataDynamicColumn>(item.ToString()));
                            break;
                        case "removecolumns":
                            transformations.Add(JsonConvert.DeserializeObject<RemoveColumns>(item.ToString()));
                            break;
                        case "externaltransformation":
                            transformations.Add(JsonConvert.DeserializeObject<ExternalTransformation>(item.ToString()));
                            break;
                    }
                }
            }

            return transformations;
        }
    }
}
