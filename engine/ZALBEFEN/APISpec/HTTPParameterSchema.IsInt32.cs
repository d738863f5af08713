/*
 * Reports whether a parameter's schema describes a 32-bit integer, either directly or through the
 * item type of an array schema.
 */
using System.Net.Http;
using ZALBEFEN.APISpec;
using Microsoft.OpenApi.Readers;
using Newtonsoft.Json;
namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {

        public bool isInt32
        {
            get
            {
                // A missing format counts as int32, so "integer" with format "int64" gives false;
                // item types are checked only when isArray is true.
                return (schema != null && schema.type != null && schema.type == "integer" && (schema.format == null || schema.format == "int32"))
                    || (isArray && schema.items != null && schema.items.type == "integer" && (schema.items.format == null || schema.items.format == "int32"));
            }

        }
    }
}
