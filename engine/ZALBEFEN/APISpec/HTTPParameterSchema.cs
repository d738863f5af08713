/*
 * Wraps a dynamically typed parameter schema and reports whether it describes string values,
 * either directly or as array items.
 */
using System;
using Microsoft.OpenApi;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Readers;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace ZALBEFEN.APISpec
{
	public partial class HTTPParameterSchema
	{
		public HTTPParameterSchema(dynamic s)
		{
			this.schema = s;
		}
		public dynamic schema { get; set; }
		/// <summary>
		/// True when the schema's own type is "string", or when isArray holds and the items' type
		/// is "string"; a null schema fails the first test.
		/// </summary>
		public Boolean isString { get { return (this.schema != null && this.schema.type != null && this.schema.type == "string") || (this.isArray && this.schema.items != null && this.schema.items.type == "string"); } }
	}
}
