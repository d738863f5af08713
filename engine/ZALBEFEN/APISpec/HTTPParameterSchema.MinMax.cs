/*
 * Reads the schema's "minimum" and "maximum" bounds as nullable doubles, giving null when the
 * schema or the entry is absent.
 */
using System;

namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        public double? minimum { get
            {
                // Converted again on every read; nothing is cached.
                double? min = (schema != null && schema["minimum"] != null) ? Convert.ToDouble(schema["minimum"]) : (double?)null;
                return min;
            }
        }
        public double? maximum { get
            {
                double? max = (schema != null && schema["maximum"] != null) ? Convert.ToDouble(schema["maximum"]) : (double?)null;
                return max;
            }
        }
    }
}
