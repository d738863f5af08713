/*
 * Reports whether a parameter schema holds a date string, either directly or as the element type
 * of an array.
 */
using ZALBEFEN;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Readers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using System.Runtime;
using System.Security.Policy;

namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        /// <summary>
        /// Needs an exact format of "date", so "date-time" gives false; an array branch checks the
        /// items' type and format instead.
        /// </summary>
        public bool isDate { get { return (schema != null && (schema.type != null && schema.type == "string" && schema.format == "date")) || (isArray && schema.items != null && schema.items.type == "string" && schema.items.format == "date"); } }
    }
}
