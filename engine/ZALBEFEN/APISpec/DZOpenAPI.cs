/*
 * Holds an API specification, taking either JSON text, which is deserialized, or an already-built
 * object. Each constructor then calls Parse, optionally with verbs, paging and transformation
 * settings, an icon URI and a service-URI filter.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.OpenApi.Models;

namespace ZALBEFEN.APISpec
{
    public partial class DZOpenAPI : IDZApi
    {
        public string title { get; set; }
        public string description { get; set; }
        public string version { get; set; }
        public string serviceUri { get; set; }
        public string logo { get; set; }
        public string server { get; set; }

        /// <summary>
        /// Each non-empty constructor sets this before calling Parse. The parameterless constructor
        /// leaves it null.
        /// </summary>
        private object _spec = null;

        public DZOpenAPI() { }
        public DZOpenAPI(dynamic spec, string verbs = null)
        {
            if (spec is string)
                _spec = JsonConvert.DeserializeObject(spec);
            else
                _spec = spec;
            this.Parse(verbs: verbs);
        }
        public DZOpenAPI(dynamic spec, HTTPPagingSettings pagingSettings, HTTPTxSettings transformationSettings, string iconUri = null, dynamic serviceUriContains = null, string verbs = null)
        {
            // Text with no line break, such as a single-line name, goes to AllComponents.Get.
            // Multi-line text is deserialized as JSON, and any other object is kept as is.
            if (!spec.ToString().Contains("\n"))
                _spec = AllComponents.Get(spec.ToString(), false, false);
            else 
            if (spec is string)
                _spec = JsonConvert.DeserializeObject(spec);
            else
                _spec = spec;

            this.Parse(pagingSettings, transformationSettings, iconUri, serviceUriContains, verbs);
        }
        public List<HTTPSourceDisplay> SpecDisplays { get; set; }
        public HTTPPagingSettings PagingSettings { get; set; }
        public HTTPTxSettings TransformationSettings { get; set; }
    }
}
