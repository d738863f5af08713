/*
 * Builds an HTTP connection from a JSON string. The parameterless constructor leaves every setting
 * at its default. The string constructor parses the JSON dynamically and rejects any object whose
 * displayName is not "HTTP" in any letter case. It then copies the URI, auth type and optional
 * key. For any auth type other than "none", it also reads the credentials, the Base64 flag, two
 * optional throttling limits and the optional OAuth, JWT, session, response-auth and logout
 * blocks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Dynamic;

using Newtonsoft.Json;
using ZALBEFEN.DataSync.Throttling;

namespace ZALBEFEN.DataSync.Http
{
	public partial class HttpConnection
	{
		public HttpConnection() { }

		public HttpConnection(string connection)
		{
			var jObj = (dynamic)JsonConvert.DeserializeObject(connection);
			if (jObj.displayName == null || jObj.displayName.ToString().ToUpper() != "HTTP")
			{
				// When displayName is absent, the message names "DB" instead.
				throw new Exception(string.Format("Expected HTTP connection object but received '{0}'", (jObj.displayName ?? "DB")));
			}
			URI = (string)jObj.uri;
			AuthMode = jObj.authType.ToString();

			if (jObj.key != null)
			{
				Key = (string)jObj.key.ToString();
			}

			switch (AuthMode.ToLower())
			{
				case "none":
					break;
				default:
					// The switch compares in lowercase, but only an auth type spelled exactly
					// "apikey" reads useQuery.
					if (AuthMode == "apikey")
					{
						SendKeyAsQueryString = (bool)jObj.useQuery;
					}
					// keyName and keyVal must be present for every auth type except "none".
					KeyName = (string)jObj.keyName.ToString();
					Secret = (string)jObj.keyVal.ToString();
					// Base64 encoding is on unless encodePwd64 is given.
					EncodePwd64 = true;
					if (jObj.encodePwd64 != null)
					{
						EncodePwd64 = (bool)jObj.encodePwd64;
					}
					if (jObj.throttlingCallsLimit != null)
					{
						// A missing bursting flag means false and missing units mean 1, so
						// {maxRate: 10, rateWindow: 1} yields Units 1 with no bursting.
						ThrottlingSettings t = new ThrottlingSettings();
						t.MaxRate = (double)jObj.throttlingCallsLimit.maxRate;
						t.RateWindow = (RateTimeWindow)(int)jObj.throttlingCallsLimit.rateWindow;
						t.AllowBursting = jObj.throttlingCallsLimit.bursting != null && (bool)jObj.throttlingCallsLimit.bursting;
						t.Units = jObj.throttlingCallsLimit.units != null ? (int)jObj.throttlingCallsLimit.units : 1;
						ThrottlingCallsLimit = t;

					}
					if (jObj.throttlingKBLimit != null)
					{
						ThrottlingSettings t = new ThrottlingSettings();
						t.MaxRate = (double)jObj.throttlingKBLimit.maxRate;
						t.RateWindow = (RateTimeWindow)(int)jObj.throttlingKBLimit.rateWindow;
						t.AllowBursting = jObj.throttlingKBLimit.bursting != null && (bool)jObj.throttlingKBLimit.bursting;
						t.Units = jObj.throttlingKBLimit.units != null ? (int)jObj.throttlingKBLimit.units : 1;
						ThrottlingKBLimit = t;

					}

					CallTokenForRefresh = jObj.callTokenForRefresh != null ? (bool)jObj.callTokenForRefresh : false;

					if (jObj.oauth != null)
					{
						OAuthSettings = ((Newtonsoft.Json.Linq.JObject)jObj.oauth).ToObject<OAuth.OAuthSettings>();
					}

					if (jObj.jwt != null)
					{
						JWTConfig = ((Newtonsoft.Json.Linq.JObject)jObj.jwt).ToObject<JWT.JWTConfig>();
					}

					if (jObj.sessionAuth != null)
					{
						HTTPSessionAuth = ((Newtonsoft.Json.Linq.JObject)jObj.sessionAuth).ToObject<HTTPSessionAuth>();
					}

					if (jObj.responseAuth != null)
					{
						HTTPResponseAuth = ((Newtonsoft.Json.Linq.JObject)jObj.responseAuth).ToObject<HTTPResponseAuth>();
					}

					if (jObj.sessionLogout != null)
					{
						// The logout block is read into the same HTTPSessionAuth shape as
						// sessionAuth.
						HTTPSessionLogout = ((Newtonsoft.Json.Linq.JObject)jObj.sessionLogout).ToObject<HTTPSessionAuth>();
					}


					break;
			}

		}
	}
}
