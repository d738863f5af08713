/*
 * Fetches API specification documents and setup catalogues over HTTP from a configurable spec
 * store, or from embedded resources when a local cache is asked for, and returns them as dynamic
 * Json.NET objects or as raw text. The static Get overloads are the entry points. The DocumentType
 * overload hands off to loaders on one shared AllComponents instance, whose fields keep the last
 * good download of each document. The name overload builds a URI from BaseUri and falls back from
 * .json to .yaml. Every synchronous remote read goes through DownloadSpecificationIfExists, which
 * puts the assembly's major version into the URI, parses text starting with { or [, and otherwise
 * returns the text itself.
 */
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Readers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using ZALBEFEN.APISpec.Properties;

namespace ZALBEFEN.APISpec
{
    public class AllComponents
    {
        /// <summary>
        /// Holds the last OAuth settings document from the store. Unlike the three fields below, it
        /// is not checked before a download; it only serves as the fallback when a download comes
        /// back empty.
        /// </summary>
        object _oauthSettings = null;
        /// <summary>
        /// Each of these holds the last non-empty result of its remote download and is returned
        /// until a forceReload. Results read from embedded resources are not stored here.
        /// </summary>
        dynamic _httpConnections = null;
        dynamic _httpDataSources = null;
        dynamic _availableComponents = null;
        /// <summary>
        /// All remote documents live under this root. GetRawURI and the named Get overload append a
        /// file name to it directly.
        /// Set with the appSettings key "SpecStoreBaseUri" (or the environment variable
        /// SPECSTORE_BASEURI); by default a spec store on this machine.
        /// </summary>
        public static string BaseUri { get; set; } = System.Configuration.ConfigurationManager.AppSettings["SpecStoreBaseUri"]
            ?? Environment.GetEnvironmentVariable("SPECSTORE_BASEURI") ?? "http://127.0.0.1:9580/httpdefinitions";
        /// <summary>
        /// Reads BaseUri on every access, so assigning BaseUri at runtime also changes every URI
        /// template below.
        /// </summary>
        private static string _baseUri => BaseUri;
        /// <summary>
        /// The {0} in each template is the version, filled in by GetURI or by
        /// DownloadSpecificationIfExists.
        /// </summary>
        private static string _uriHttpDataSources => _baseUri + "/v{0}_httpquicksetup.json";
        private static string _uriHTTPConnectionSetup => _baseUri + "/v{0}_httpsetup.json";
        private static string _uriOAuthSetup => _baseUri + "/v{0}_oauth2settings.json";
        private static string _uriAvailableComponents => _baseUri + "/v{0}_availablecomponents.json";

        /// <summary>
        /// This is the one instance the static Get dispatches to, so the documents cached in its
        /// fields are shared by all callers in the process.
        /// </summary>
        static AllComponents _allComponents = new AllComponents();
        /// <summary>
        /// Documents keyed by name for the string Get overload. The DocumentType overload replaces
        /// this with an empty dictionary on forceReload.
        /// </summary>
        static Dictionary<string, object> _documents = new Dictionary<string, object>();

        /// <summary>
        /// Only 0, 1, 3 and 4 map to a template and a loader. Any other value cast in as an integer
        /// makes GetURI and Get throw NotImplementedException.
        /// </summary>
        public enum DocumentType
        {
            HTTPDataSources = 0,
            HTTPConnection = 1,
            OAuthSettings = 3,
            /// <summary>
            /// The catalogue of API components.
            /// </summary>
            FULL = 4,
            /// <summary>
            /// The same list as HTTPDataSources: the quick-setup requests, keyed by component.
            /// </summary>
            Json = HTTPDataSources,
        }

        /// <summary>
        /// Builds the address of a versioned document. The template for the type gets
        /// versionOverride, or the major version of this assembly when that is null or empty. For
        /// example, FULL with versionOverride "3" gives BaseUri + "/v3_availablecomponents.json".
        /// </summary>
        public static string GetURI(DocumentType documentType, string versionOverride = null)
        {
            var uriToUse = "";

            switch (documentType)
            {
                case DocumentType.OAuthSettings:
                    uriToUse = _uriOAuthSetup;
                    break;
                case DocumentType.HTTPDataSources:
                    uriToUse = _uriHttpDataSources;
                    break;
                case DocumentType.HTTPConnection:
                    uriToUse = _uriHTTPConnectionSetup;
                    break;
                case DocumentType.FULL:
                    uriToUse = _uriAvailableComponents;
                    break;
                default:
                    throw new NotImplementedException();
            }

            var versionToUse = versionOverride;
            if (String.IsNullOrEmpty(versionToUse))
            {
                var assembly = Assembly.GetExecutingAssembly().GetName();
                versionToUse = assembly.Version.Major.ToString();
            }

            uriToUse = String.Format(uriToUse, versionToUse);
            return uriToUse;
        }

        /// <summary>
        /// Joins a file name to BaseUri with a slash, with no version substitution and no extension
        /// added.
        /// </summary>
        public static string GetRawURI(string fileName)
        {
            var uriToUse = _baseUri;
            uriToUse += "/{0}";
            uriToUse = string.Format(uriToUse, fileName);
            return uriToUse;
        }

        public static dynamic Get(DocumentType documentType, bool forceReload = false, bool useLocalCache = false)
        {
            // Forcing a reload clears the name-keyed dictionary here, and the loader then also
            // skips its own field cache.
            if (forceReload)
                _documents = new Dictionary<string, object>
                {
                };

            switch (documentType)
            {
                case DocumentType.OAuthSettings:
                    return _allComponents.GetOAuthSettings(forceReload, useLocalCache);
                case DocumentType.HTTPDataSources:
                    return _allComponents.GetHTTPDataSources(forceReload, useLocalCache);
                case DocumentType.HTTPConnection:
                    return _allComponents.GetHTTPConnections(forceReload, useLocalCache);
                case DocumentType.FULL:
                    return _allComponents.GetAvailableComponents(forceReload, useLocalCache);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Fetches a document by file name. The dictionary is checked first unless forceReload is
        /// set. With useLocalCache the name is looked up as an embedded resource and its bytes are
        /// parsed as JSON, with no network access.
        /// </summary>
        public static dynamic Get(string name, bool forceReload = false, bool useLocalCache = false)
        {
            if (!forceReload && _documents.ContainsKey(name))
                return _documents[name];

            if (useLocalCache)
            {
                dynamic data = null;
                var payload = Encoding.UTF8.GetString(Resource.ResourceManager.GetObject(name) as byte[]);
                data = JsonConvert.DeserializeObject(payload);
                return data;
            }
            else
            {
                var uri = _baseUri + "/" + name;
                // A name without a .json or .yaml ending gets .json added. For example, "petstore"
                // is requested as BaseUri/petstore.json, and if that yields nothing, as
                // BaseUri/petstore.yaml.
                var isJson = name.EndsWith(".json") || name.EndsWith(".yaml");

                if (!isJson)
                    uri += ".json";

                dynamic jsonData = DownloadSpecificationIfExists(uri);

                // A failed download comes back as an empty string. It is turned into null so that
                // callers and the YAML retry below see a single "nothing found" value.
                if (jsonData != null && jsonData.ToString() == "")
                    jsonData = null;

                // The YAML retry runs only when the caller gave no extension. A YAML body does not
                // start with { or [, so it comes back as raw text, not parsed.
                if ((jsonData == null || jsonData.ToString().Trim().Length == 0) && !isJson)
                {
                    uri = _baseUri + "/" + name + ".yaml";

                    jsonData = DownloadSpecificationIfExists(uri);

                    if (jsonData != null && jsonData.ToString() == "")
                        jsonData = null;
                }

                return jsonData;
            }
        }

        /// <summary>
        /// Downloads one URI and returns a parsed token when the body starts with { or [, and the
        /// body as a string otherwise. Exceptions are swallowed: a failure before decoding returns
        /// an empty string, and a parse failure returns the decoded text.
        /// </summary>
        private static dynamic DownloadSpecificationIfExists(string uri)
        {
            dynamic jsonData = null;
            var payload = "";

            try
            {
                var assembly = Assembly.GetExecutingAssembly().GetName();
                var major = assembly.Version.Major.ToString();
                // Replaces {0} with the assembly's major version; a URI without a placeholder
                // passes through unchanged.
                uri = string.Format(uri, major);

                byte[] data;

                using (WebClient client = new WebClient())
                {
                    data = client.DownloadData(new Uri(uri));
                }

                Debug.WriteLine("Downloading from: " + uri);

                payload = Encoding.UTF8.GetString(data);
                if (payload != null && payload != "" && (
                    payload.StartsWith("{") ||
                    payload.StartsWith("[")))
                {
                    jsonData = JsonConvert.DeserializeObject(payload);
                }
            }
            catch
            {
                ;
            }

            return jsonData ?? payload;
        }

        /// <summary>
        /// Only the empty string becomes null, so the loaders' ?? falls back to their stored value;
        /// whitespace or any other text is kept.
        /// </summary>
        private static object NullIfEmpty(object value)
        {
            return (value as string) == "" ? null : value;
        }

        /// <summary>
        /// Asynchronous form of DownloadSpecificationIfExists, with different results: parsed JSON
        /// if the completion handler produced it, otherwise the downloaded byte array, and null on
        /// any exception.
        /// </summary>
        private static async Task<dynamic> DownloadSpecificationIfExistsAsync(string uri)
        {
            dynamic jsonData = null;
            var payload = "";

            try
            {
                var assembly = Assembly.GetExecutingAssembly().GetName();
                var major = assembly.Version.Major.ToString();
                uri = string.Format(uri, major);

                byte[] data;

                using (WebClient client = new WebClient())
                {
                    // Parses the body when the download completes without error. Its result
                    // reaches the return below only if this handler has already run.
                    client.DownloadDataCompleted += (sender, e) =>
                     {
                         if (e.Error == null)
                         {
                             data = e.Result;
                             payload = Encoding.UTF8.GetString(data);
                             if (payload != null && payload != "" && (
                                 payload.StartsWith("{") ||
                                 payload.StartsWith("[")))
                             {
                                 jsonData = JsonConvert.DeserializeObject(payload);
                             }
                         }
                     };

                    data = await client.DownloadDataTaskAsync(new Uri(uri));
                    return jsonData ?? data;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// OAuth settings ignore forceReload and the stored field, so each remote call downloads
        /// again. The embedded copy is parsed fresh on each local-cache call.
        /// </summary>
        internal dynamic GetOAuthSettings(bool forceReload, bool useLocalCache = false)
        {
            if (useLocalCache)
            {
                var payload = Encoding.UTF8.GetString(Resource.OAuth2Settings);
                dynamic data = JsonConvert.DeserializeObject(payload);
                return data;
            }
            else
            {
                // An empty result keeps the previously stored settings.
                _oauthSettings = NullIfEmpty(DownloadSpecificationIfExists(_uriOAuthSetup)) ?? _oauthSettings;

                return _oauthSettings;
            }
        }

        internal dynamic GetHTTPDataSources(bool forceReload, bool useLocalCache = false)
        {
            // The field is checked before useLocalCache. After a successful remote load, a
            // local-cache request still gets the downloaded document unless forceReload is set.
            if (!forceReload && null != _httpDataSources)
                return _httpDataSources;

            if (useLocalCache)
            {
                var payload = Encoding.UTF8.GetString(Resource.httpquicksetup);
                dynamic data = JsonConvert.DeserializeObject(payload);
                return data;
            }
            else
            {
                // A failed download yields an empty string, which NullIfEmpty turns into null,
                // leaving the previous value. Non-JSON text, such as an error page, is stored as a
                // string.
                _httpDataSources = NullIfEmpty(DownloadSpecificationIfExists(_uriHttpDataSources)) ?? _httpDataSources;

                return _httpDataSources;
            }
        }

        /// <summary>
        /// Follows the same cache, local, then download steps as GetHTTPDataSources, here for the
        /// connection setup.
        /// </summary>
        internal dynamic GetHTTPConnections(bool forceReload, bool useLocalCache = false)
        {
            if (!forceReload && null != _httpConnections)
                return _httpConnections;

            if (useLocalCache)
            {
                var payload = Encoding.UTF8.GetString(Resource.httpsetup);
                dynamic data = JsonConvert.DeserializeObject(payload);
                return data;
            }
            else
            {
                _httpConnections = NullIfEmpty(DownloadSpecificationIfExists(_uriHTTPConnectionSetup)) ?? _httpConnections;

                return _httpConnections;
            }
        }

        /// <summary>
        /// Follows the same steps for the component catalogue.
        /// </summary>
        internal dynamic GetAvailableComponents(bool forceReload, bool useLocalCache = false)
        {
            if (!forceReload && null != _availableComponents)
                return _availableComponents;

            if (useLocalCache)
            {
                var payload = Encoding.UTF8.GetString(Resource.availablecomponents);
                dynamic data = JsonConvert.DeserializeObject(payload);
                return data;
            }
            else
            {
                _availableComponents = NullIfEmpty(DownloadSpecificationIfExists(_uriAvailableComponents)) ?? _availableComponents;

                return _availableComponents;
            }
        }

        /// <summary>
        /// Downloads the connection setup without reading or updating _httpConnections. It can
        /// return bytes or null, as described for the asynchronous download.
        /// </summary>
        public static async Task<dynamic> GetHTTPConnectionsAsync()
        {
            var data = await DownloadSpecificationIfExistsAsync(_uriHTTPConnectionSetup);
            return data;
        }
    }
}
