using System.Collections.Generic;

namespace TelroVan.CloudAdapter_OLD
{
    /// <summary>
    /// One documented API operation built by AlravioSwagger.Create; DocumentationConverter turns it into a handler.
    /// </summary>
    public class DocumentationNode
    {
        public int _refid { get; set; }
        public string _uniqueid { get; set; }
        public string RootName { get; set; }
        public string Name { get; set; }
        public string Command { get; set; }
        public string HttpVerb { get; set; }
        public string ContentType { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A list of pairs rather than a dictionary, so header order is kept and a name may repeat.
        /// </summary>
        public List<KeyValuePair<string, string>> Headers { get; set; }
        public string HttpRequestPayload { get; set; }
        public bool HasRequestBody { get; set; }
        public string[] InputArgs { get; set; }
        public string[] OutputArgs { get; set; }
        public string ResultPath { get; set; }
        public bool HasPaging { get; set; }
        /// <summary>
        /// These three paging fields match, by name, the three that pagingInfo holds.
        /// </summary>
        public string PagingStrategy { get; set; }
        public string ParamName { get; set; }
        public string PagingPath { get; set; }
    }
}
