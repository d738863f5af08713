/*
 * Reports whether the parameter's schema marks it as required.
 */
using Microsoft.OpenApi.Any;
using System;

namespace ZALBEFEN.APISpec
{
    public partial class HTTPParameterSchema
    {
        /// <summary>
        /// False when the schema or its required flag is null.
        /// </summary>
        public Boolean isRequired { get { return schema != null && schema.required != null && (bool)schema.required; } }
    }
}
