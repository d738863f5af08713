using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;


namespace TelroVan.CloudAdapter_OLD
{
    public partial class AlravioSwagger
    {
        public string[] responseNodeTokens { get; set; }
        public pagingInfo pagination { get; set; }
        string _json = "{}";
        dynamic _obj = null;

        /// <summary>
        /// a private member declared when the system first accesses the SchemaRef definition.
        /// </summary>
        Dictionary<string, dynamic> _schemaRef = null;
        string[] holdsContent = { "POST", "PUT", "PATCH" };

        public AlravioSwagger()
        {
        }

        public AlravioSwagger(string json)
        {
            // DocumentationNodes and SchemaRef read _obj, which only this constructor sets; the
            // text is parsed once and kept as an indented copy for Json.
            _obj = JsonConvert.DeserializeObject(json);
            _json = JsonConvert.SerializeObject(_obj, Formatting.Indented);
        }

        /// <summary>
        /// The json object based on the swagger api specification
        /// </summary>
        public string Json
        {
            get { return _json; }
        }

        /// <summary>
        /// The documentation nodes, defines [paths] and the described operations, for each path. For operations that
        /// carry content (POST, PUT, PATCH), two different nodes will be created. The first node describes the operation,
        /// the second node describes the result payload.
        /// </summary>
        public DocumentationNode[] DocumentationNodes
        {
            // The list is rebuilt on every read, so each call returns a new array with refids
            // starting again at 0.
            get
            {
                List<DocumentationNode> nodes = new List<DocumentationNode>();
                // Ids run across all paths. A POST taking id 0 also gives its payload node id 1,
                // and the next operation gets 2.
                int refid = 0;
                foreach (var path in _obj.paths)
                {
                    string name = ((JProperty)path).Name;
                    foreach (JToken item in ((JProperty)path).Value.Children())
                    {
                        // An operation whose Create throws is skipped. If only the payload node
                        // fails, the operation node stays.
                        try
                        {
                            var node = Create(name, item, false);
                            node._refid = refid++;
                            nodes.Add(node);

                            // The comparison is case-sensitive, so HttpVerb must be upper case to
                            // get a payload node.
                            if (holdsContent.Contains(node.HttpVerb))
                            {
                                // make the node again, but with the "result payload"
                                var node2 = Create(name, item, true);
                                node2._refid = refid++;
                                nodes.Add(node2);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                return nodes.ToArray();

            }
        }

        /// <summary>
        /// all the objects defined in the open api specification.
        /// </summary>
        public Dictionary<string, dynamic> SchemaRef
        {
            get
            {
                // Built once per instance; later reads return the cached dictionary.
                if (_schemaRef != null)
                    return _schemaRef;

                _schemaRef = new Dictionary<string, dynamic>();

                if (_obj.components != null && _obj.components.schemas != null)
                {
                    foreach (var item in _obj.components.schemas)
                    {
                        string name = ((JProperty)item).Name;
                        foreach (JToken item2 in ((JProperty)item).Value.Children())
                        {

                        }
                    }
                }
                return _schemaRef;
            }
        }


    }
}
