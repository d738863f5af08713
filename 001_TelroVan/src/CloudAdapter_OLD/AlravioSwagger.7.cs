using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace TelroVan.CloudAdapter_OLD
{
    public partial class AlravioSwagger
    {
        public partial class SchemaReference
        {
            public string description { get; set; }

            public string type { get; set; }

            /// <summary>
            /// Newtonsoft binds the JSON "properties" key here by exact-case match, not to
            /// Properties.
            /// </summary>
            public object properties { get; set; }

            public List<PropertyReference> Properties { get; set; }
        }

        public partial class PropertyReference
        {
        }
    }
}
