/*
 * Turns a Postman collection into a list of HTTPSourceDisplay entries, one for each request whose
 * HTTP method is in the allowed verb list. The constructors store the spec and then call Parse. A
 * string spec is deserialized, or, in the settings constructor, a JValue or single-line string is
 * fetched through AllComponents.Get. Parse deserializes the spec into the nested postman_*
 * classes, copies the info block into title, description and version, and walks top-level items
 * plus one level of folder children. Each qualifying request goes to Build, which derives headers,
 * path, query and body parameters, content type, and paging and transformation settings, and packs
 * them into an ExpandoObject settings tree. Build reads the PagingSettings and
 * TransformationSettings properties rather than Parse's arguments, so these must be assigned
 * before Parse runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using Newtonsoft.Json;
using Microsoft.OpenApi.Readers;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Extensions;
using static ZALBEFEN.APISpec.DZOpenAPI;
using System.Dynamic;

namespace ZALBEFEN.APISpec
{
    public class DZPostman : IDZApi
    {
        public string title { get; set;}
        public string description { get; set;}
        public string version { get; set;}

        public string serviceUri { get; set;}
        public string logo { get; set;}
        public string server { get; set;}
	
	    /// <summary>
	    /// Holds the collection as a JSON token or other object. Parse calls ToString on it and
	    /// deserializes that text again, so whatever is stored here must print as the collection's
	    /// JSON.
	    /// </summary>
	    private dynamic _spec = null;

        public DZPostman() { }

        /// <summary>
        /// A string spec is parsed with JsonConvert first. The verbs argument is a comma-separated
        /// method list such as "get,post"; null keeps Parse's default list. PagingSettings and
        /// TransformationSettings stay null on this path, so Build produces no paging or
        /// transformation.
        /// </summary>
        public DZPostman(dynamic spec, string verbs = null)
        {
            if (spec is string)
            {
                _spec = JsonConvert.DeserializeObject(spec);
            }
            else
            {
                _spec = spec;
            }

            Parse(verbs: verbs);
        }

        /// <summary>
        /// The nested classes mirror the Postman collection JSON so JsonConvert can map it by
        /// property name. Their lower-case names match the JSON keys.
        /// </summary>
        public class postman_info
        {
            public string name { get; set; }

            public string version { get; set; }

            public string _postman_id { get; set; }

            public string description { get; set; }

            public string schema { get; set; }
        }

        /// <summary>
        /// A top-level entry that is either a request or a folder. When item is non-null, Parse
        /// treats it as a folder and visits only its children. The children are postman_item_spec,
        /// which has no item property, so deeper folders are not walked.
        /// </summary>
        public class postman_item : postman_item_spec
        {
            public postman_item_spec[] item { get; set; }
        }

        public class postman_auth
        {
            public string type { get; set; }

            public KeyValuePair<string, string>[] awsv4 { get; set; }

            public KeyValuePair<string, string>[] basic { get; set; }

            public KeyValuePair<string, string>[] apikey { get; set; }

            public KeyValuePair<string, string>[] oauth2 { get; set; }

            public KeyValuePair<string, string>[] bearer { get; set; }

            public KeyValuePair<string, string>[] digest { get; set; }

            public KeyValuePair<string, string>[] oauth1 { get; set; }

            public KeyValuePair<string, string>[] ntlm { get; set; }

            public KeyValuePair<string, string>[] hawk { get; set; }

            public KeyValuePair<string, string>[] edgegrid { get; set; }

            public object _raw { get; set; }
        }

        public class postman_header
        {
            public string key { get; set; }

            public string value { get; set; }

            public bool disabled { get; set; }

            public string description { get; set; }

            public object _raw { get; set; }
        }

        public class postman_body
        {
            public string mode { get; set; }

            public string raw { get; set; }

            public object[] urlencoded { get; set; }

            public object[] formdata { get; set; }

            public object file { get; set; }

            public object graphql { get; set; }

            public object options { get; set; }

            public bool disabled { get; set; }
        }

        public class postman_response
        {
            public string id { get; set; }
            public object originalRequest { get; set; }
            public object responseTime { get; set; }
            public object header { get; set; }
            public object cookie { get; set; }
            public object body { get; set; }
            public string status { get; set; }
            public int code { get; set; }
        }

        public class postman_url
        {
            public string raw { get; set; }
            public string protocol { get; set; }
            public string[] path { get; set; }
            public string[] host { get; set; }
            public KeyValuePair<string,string>[] query { get; set; }
            public KeyValuePair<string,string>[] variable { get; set; }
            public string _raw { get; set; }
        }

        public class postman_request
        {
            public postman_auth auth { get; set; }
            public string method { get; set; }
            /// <summary>
            /// Kept dynamic because Build accepts either a single "Key: value" string or an array
            /// of objects with key and value members.
            /// </summary>
            public dynamic header { get; set; }
            public postman_body body { get; set; }
            public postman_url url { get; set; }
            public string description { get; set; }
            public object _raw { get; set; }
        }
        public class postman_variable
        {
            public string id { get; set; }
            public string name { get; set; }
            public string description { get; set; }
            public string key { get; set; }
            public string value { get; set; }
            public string type { get; set; }
            public bool system { get; set; }
            public bool disabled { get; set; }
        }
        public class postman_item_spec
        {
            public string id { get; set; }
            public string name { get; set; }
            public string description { get; set; }
            public postman_variable variable { get; set; }
            public postman_request request { get; set; }
            public postman_response[] response { get; set; }
        }

        public class postman_specification
        {
            public postman_info info { get; set; }
            public postman_item[] item { get; set; }
        }

        /// <summary>
        /// Wrapper form with the specification under a "collection" property. Parse tries this
        /// shape first and falls back to reading the text as a bare specification.
        /// </summary>
        public class postman_collection
        {
            public postman_specification collection { get; set; }
        }

        public List<HTTPSourceDisplay> SpecDisplays { get; set; }

        public HTTPPagingSettings PagingSettings { get; set;}

        public HTTPTxSettings TransformationSettings { get; set;}

        /// <summary>
        /// A JValue, or a string without a newline, is treated as a location and loaded through
        /// AllComponents.Get. Multi-line text or any other object is kept as the spec itself. Both
        /// settings objects are stored before Parse because Build reads them from these properties.
        /// </summary>
        public DZPostman(dynamic spec, HTTPPagingSettings pagingSettings, HTTPTxSettings transformationSettings, string iconUri = null, dynamic serviceUriContains = null, string verbs = null)		
        {
            PagingSettings = pagingSettings;
            TransformationSettings = transformationSettings;

            if (spec is Newtonsoft.Json.Linq.JValue || (spec is string && !spec.ToString().Contains("\n")))
            {
                string specUrl = spec.ToString();
                _spec = AllComponents.Get(specUrl);
            }
            else
                _spec = spec;

            Parse(pagingSettings, transformationSettings, iconUri: iconUri, serviceUriContains: serviceUriContains, verbs:verbs);
        }

        public void Parse(HTTPPagingSettings pagingSettings = null, HTTPTxSettings transformationSettings = null, string iconUri = null, dynamic serviceUriContains = null, string verbs = null)
        {
            dynamic spec = _spec;
            // Cleared first so that a null spec leaves SpecDisplays null rather than holding
            // results from an earlier call.
            SpecDisplays = null;

            if (spec != null) 
            {

                SpecDisplays = new List<HTTPSourceDisplay>();

                postman_collection pc = JsonConvert.DeserializeObject<postman_collection>(spec.ToString());

                // When the wrapper has no collection member, the same text is read again as a bare
                // specification with info and item at the top level.
                postman_specification pSpec = (pc.collection == null ? JsonConvert.DeserializeObject<postman_specification>(spec.ToString()) : pc.collection);

                // Any exception while copying info is swallowed, leaving title, description and
                // version at their previous values.
                try
                {
                    if (pSpec.info != null)
                    {
                        if (pSpec.info.name != null)
                            title = pSpec.info.name;
                        if (pSpec.info.description != null)
                            description = pSpec.info.description;
                        if (pSpec.info.version != null)
                            version = pSpec.info.version;
                    }
                } catch {}
                

                // Default verbs exclude head and options. An override such as " GET, Post "
                // becomes ["get","post"], and method names are lower-cased before the lookup.
                string[] verbList = new string[] {"get","put","post","delete","patch"};
                if (verbs != null)
                    verbList = verbs.Replace(" ","").ToLower().Split(',');

                foreach (postman_item op in pSpec.item)
                {
                    if (op.item != null)
                    {
                        foreach (postman_item_spec i in op.item)
                        {
                            // Requests without a url object or a raw url string are skipped and
                            // produce no display.
                            if (i.request != null && i.request.url != null && i.request.url.raw != null)
                            {
                                if (!verbList.Contains(i.request.method.ToLower()))
                                    continue;

                                HTTPSourceDisplay s = Build(i, iconUri, serviceUriContains);
                                if (s != null)
                                    SpecDisplays.Add(s);
                            }
                        }
                    }
                    else
                    {
                        if (op.request != null && op.request.url != null && op.request.url.raw != null)
                        {
                            if (!verbList.Contains(op.request.method.ToLower()))
                                continue;

                            HTTPSourceDisplay s = Build(op, iconUri, serviceUriContains);
                            if (s != null)
                                SpecDisplays.Add(s);
                        }
                    }
                }

            }
        }

        private HTTPSourceDisplay Build(postman_item_spec op, string iconUri, dynamic serviceUriContains)
        {
            // The stored verb is upper-case, whatever casing the collection uses.
            string verb = op.request.method.ToUpper();

            // Postman variable markers collapse to single braces, e.g. "{{baseUrl}}/users/:id"
            // becomes "{baseUrl}/users/:id". The brace-scanning branch below depends on this.
            string path = op.request.url.raw.Replace("{{","{").Replace("}}","}");

            string key = op.name;
            string name = op.name;

            dynamic cachePaging = null;
            dynamic transformation = null;

            bool isArray = false;
            bool hasPaging = false;
            List<HTTPParameter> parameters = new List<HTTPParameter>();

            List<dynamic> headers = new List<dynamic>();

            // This default stays unless the header array holds a Content-Type entry.
            string contentType = "application/json";

            if (op.request.header != null)
            {
                // A single header string is split on ':' into key and trimmed value, e.g. "Accept:
                // text/plain" gives key "Accept" and value "text/plain". Only the segment between
                // the first and second colon becomes the value.
                if (op.request.header is String)
                {
                    string specHeader = op.request.header;

                    if (specHeader.Contains(":"))
                    {
                        string hKey = specHeader.Split(':')[0];
                        string hValue = specHeader.Split(':')[1].Trim();

                        dynamic h = new ExpandoObject();
                        h.key = hKey;
                        h.value = hValue;
                        headers.Add(h);

                        parameters.Add(new HTTPParameter(hKey, "Enter a value for this header", false, hValue){ inHeader = true});
                    }
                }
                else
                {
                    try {                    
                        // Content-Type is matched case-insensitively and moved into contentType
                        // instead of becoming a header or parameter. Values that start with "{{"
                        // are Postman variable references and are skipped. Any exception ends the
                        // loop, and headers added before it are kept.
                        foreach (var h in op.request.header)
                        {
                            string hKey = h.key;

                            if (((string)h.key).ToLower() == "content-type")
                            {
                                contentType = h.value;
                                continue;
                            }
                            
                            string hValue = h.value;
                            
                            if (hValue.StartsWith("{{"))
                                continue;

                            dynamic header = new ExpandoObject();
                            header.key = hKey;
                            header.value = hValue;
                            headers.Add(header);
                            parameters.Add(new HTTPParameter(hKey, "Enter a value for this header", false, hValue){ inHeader = true});
                        }
                    }
                    catch {}
                }
            }

            // With a path array, only variable segments become parameters: "{{id}}" or ":id".
            // Plain segments such as "users" are ignored.
            if (op.request.url.path != null)
            {
                foreach (string p in op.request.url.path)
                {
                    string pName = p;

                    if (p.StartsWith("{{"))
                    {
                        // The braces are stripped from the name. A segment counts as a path
                        // parameter when its name occurs in the URI before '?'. For
                        // "{baseUrl}/users/{id}?x=1" and segment "{{id}}", "id" is found in
                        // "{baseUrl}/users/{id}", so it is in the path. IndexOf is a substring
                        // test, so the name occurring anywhere in that part also qualifies.
                        pName = pName.Replace("{{","").Replace("}}","").Replace("{","").Replace("}","");

                        string pDescrip = "Value for "+pName;
                        bool isP = path.Split('?')[0].IndexOf(pName) >= 0;
                        var param = new HTTPParameter(pName, pDescrip, isP);
                        if (isP)
                            param.inPath = true;
                        else
                            param.inQuery = true;
                        parameters.Add(param);
                    }
                    else if (p.StartsWith(":"))
                    {
                        // ":id" becomes "id". When url.variable has a pair keyed "id" with a
                        // non-empty value, that value replaces "Value for id" as the second
                        // constructor argument.
                        pName = pName.Substring(1);

                        string value = "Value for "+pName;
                        if (op.request.url.variable != null && op.request.url.variable.Count(x => x.Key == pName) > 0)
                        {
                            var pVar = op.request.url.variable.FirstOrDefault(x => x.Key == pName);
                            if (!string.IsNullOrEmpty(pVar.Value))
                                value = pVar.Value;
                        }
                            
                        // This check uses the raw URL, since colon segments are left unchanged by
                        // the brace rewrite. For example, ":id" must appear before '?' in
                        // "/users/:id?x=1".
                        bool isP = op.request.url.raw.Split('?')[0].Contains(":"+pName);
                        var param = new HTTPParameter(pName, value, isP);
                        if (isP)
                            param.inPath = true;
                        else
                            param.inQuery = true;
                        parameters.Add(param);
                    }
                }
            }
            else
            {
                // With no path array, {name} tokens are pulled from the rewritten URI. For
                // "{baseUrl}/users/{id}?q={q}" this gives baseUrl and id as path parameters and q
                // as a query parameter. isP is computed before the token is removed.
                string remainPath = path;
                while (remainPath.Contains("{"))
                {
                    string pName = DynamicExt.FindNextToken(remainPath, "{", "}");
                    pName = pName.Replace("{","").Replace("}","");

                    bool isP = remainPath.Split('?')[0].IndexOf("{"+pName+"}") >= 0;

                    string beforeReplace = remainPath;
                    // Removes every occurrence of the token, so a repeated name yields one
                    // parameter. If nothing was removed, the first '{' is deleted so that each
                    // pass shortens the string and the loop ends.
                    remainPath = remainPath.Replace("{"+pName+"}","");
                    if (remainPath == beforeReplace)
                    {
                        remainPath = remainPath.Remove(remainPath.IndexOf("{"), 1);
                        continue;
                    }
                        
                    string pDescrip = "Value for "+pName;

                    var param = new HTTPParameter(pName, pDescrip, isP);
                        
                    if (isP)
                        param.inPath = true;
                    else
                        param.inQuery = true;

                    parameters.Add(param);
                }
            }
            
            // Only POST, PUT and PATCH with a raw body get a "body" parameter. It takes the
            // request description, and the raw body text is passed as its fourth argument.
            if (op.request.method.ToUpper() == "POST" || op.request.method.ToUpper() == "PUT" || op.request.method.ToUpper() == "PATCH")
            {
                if (op.request.body != null && op.request.body.raw != null)
                {
                    string bDescrip = op.request.description;
                    var param = new HTTPParameter("body", bDescrip, false, op.request.body.raw.ToString()){ inBody = true};
                    parameters.Add(param);
                }
            }

            // Paging Settings

            dynamic pagingSettings = PagingSettings;
            // Paging applies only when a strategy is set and is not "none" in any casing.
            if (pagingSettings != null && pagingSettings.pagingStrategy != null && pagingSettings.pagingStrategy.ToLower() != "none")
                cachePaging = pagingSettings.ToDynamic();

            dynamic txSettings = TransformationSettings;
            if (txSettings != null)
            {
                // A transformation is built when paging is present, or when there is no paging and
                // assumeFlatWhenNoPaging is true.
                if (cachePaging != null || (txSettings.assumeFlatWhenNoPaging && cachePaging == null))
                    transformation = txSettings.ToDynamic(path, null, cachePaging);
            }

            dynamic settings = new ExpandoObject();
            dynamic serviceSettings = new ExpandoObject();
            serviceSettings.uri = path;
            serviceSettings.verb = verb;
            serviceSettings.pagingStrategy = cachePaging;
            serviceSettings.highWatermark = null;
            serviceSettings.transformation = transformation;

            // An empty header list is stored as null rather than as an empty array.
            serviceSettings.httpHeaders = (headers.Count == 0 ? null : headers.ToArray());
            serviceSettings.contentType = contentType;

            serviceSettings.parameters = parameters;
            serviceSettings.isArray = isArray;
            serviceSettings.hasPaging = hasPaging;

            settings.iconUri = iconUri;
            // Key, name and display all come from the request name. Requests sharing a name are
            // not told apart here.
            settings.key = key;
            settings.name = key;
            settings.display = name;
            settings.serviceUriContains = serviceUriContains;
            settings.serviceSettings = serviceSettings;

            HTTPSourceDisplay build = new HTTPSourceDisplay();

            build.Key = key;
            build.Name = name;
            build.DisplayName = name;
            build.IsDevOnly = false;
            build.Settings = settings;
            // The filter string is lower-cased and split on commas, e.g. "Orders,V2" becomes
            // ["orders","v2"]. A null filter gives an empty array.
            build.URIFilters = (serviceUriContains == null ? new string[0] : serviceUriContains.ToString().ToLower().Split(','));

            // This converter fills no OpenAPI document or response schema, so these fields are
            // left null.
            build.OpenApiSpec = null;
            build.OpenApiSpecDisplay = null;
            build.HTTPParameters = (parameters == null ? null : parameters.ToArray());
            build.ResponseSchema = null;

            return build;
        }
    }
}
