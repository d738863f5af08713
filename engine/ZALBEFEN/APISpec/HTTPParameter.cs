/*
 * Wraps one API parameter, either built from a name, description and required flag or taken from a
 * dynamic JSON object, and exposes its name, location and schema. Both forms keep the location
 * under the "in" key, so the location getters and setters read and write the same slot whichever
 * form is stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using Microsoft.OpenApi.Readers;
using Microsoft.OpenApi.Interfaces;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi;
using System.Xml.Serialization;


namespace ZALBEFEN.APISpec
{
	public class HTTPParameter
	{
		/// <summary>
		/// Builds the parameter as an expando with no location and no schema; hasNoSchema makes
		/// schema return null for it.
		/// </summary>
		public HTTPParameter( string name, string description = null, bool required = false, object defaultVal = null )
		{
			dynamic p = new ExpandoObject();
			p.name = name;
			p.description = description;
			p.required = required;
			( p as IDictionary<string, object> )[ "in" ] = null;
			p.schema = null;

			defaultValue = defaultVal;
			parameter = p;
			hasNoSchema = true;
		}

		public HTTPParameter( dynamic p )
		{
			// For a JProperty the value object is kept, and its name falls back to the property
			// key, so {"id": {...}} gets the name "id".
			if ( p is JProperty )
			{
				parameter = p.First;
				parameter.name = parameter.name ?? ( (JProperty)p ).Name;
			}
			else
				parameter = p;
		}

		public object defaultValue { get; set; }
		bool hasNoSchema { get; set; }

		public dynamic parameter { get; set; }

		/// <summary>
		/// The name match is case-sensitive, so "accept" is not ignored.
		/// </summary>
		public bool ignoreHeader => inHeader && new string[] { "Accept", "Content-Type", "Authorization" }.Contains( name );
		public string name => parameter != null ? parameter.name : null;
		public string description => parameter != null ? parameter.description : null;

		string In => parameter != null && parameter is ExpandoObject ? (string)( parameter as IDictionary<string, object> )[ "in" ] : parameter != null ? (string)parameter[ "in" ] : null;

		/// <summary>
		/// Setting false writes null whatever the current location is, so inHeader = false also
		/// clears a "path" value.
		/// </summary>
		public bool inHeader { get => In == "header"; set { if ( parameter is ExpandoObject ) ( parameter as IDictionary<string, object> )[ "in" ] = value ? "header" : null; else parameter[ "in" ] = value ? "header" : null; } }
		public bool inPath { get => In == "path"; set { if ( parameter is ExpandoObject ) ( parameter as IDictionary<string, object> )[ "in" ] = value ? "path" : null; else parameter[ "in" ] = value ? "path" : null; } }
		public bool inBody { get => In == "body"; set { if ( parameter is ExpandoObject ) ( parameter as IDictionary<string, object> )[ "in" ] = value ? "body" : null; else parameter[ "in" ] = value ? "body" : null; } }
		public bool inQuery { get => In == "query"; set { if ( parameter is ExpandoObject ) ( parameter as IDictionary<string, object> )[ "in" ] = value ? "query" : null; else parameter[ "in" ] = value ? "query" : null; } }
		public bool inCookie { get => In == "cookie"; set { if ( parameter is ExpandoObject ) ( parameter as IDictionary<string, object> )[ "in" ] = value ? "cookie" : null; else parameter[ "in" ] = value ? "cookie" : null; } }

		/// <summary>
		/// A missing or null required flag counts as false.
		/// </summary>
		public bool isRequired => parameter != null && parameter.required != null && (bool)parameter.required;

		/// <summary>
		/// Without a nested schema, the parameter object itself is passed to HTTPParameterSchema.
		/// </summary>
		public HTTPParameterSchema schema => parameter != null && !hasNoSchema
			? new HTTPParameterSchema( parameter.schema == null ? parameter : parameter.schema ) : null;
	}
}
