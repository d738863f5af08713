/*
 * Gives HttpConnection a public static way to get a bearer token from OAuth settings, handing all
 * of the work to GetBearerToken_OLD.
 */
using System.Net.Http;
using System.Net.Http.Headers;

using ZALBEFEN.DataSync.Http.OAuth;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.Http {
	/// <summary>
	/// https://www.c-sharpcorner.com/UploadFile/a48aaa/call-web-api2-using-httpclient/
	/// http://www.codeguru.com/csharp/csharp/cs_data/working-with-access-tokens.htm
	/// </summary>
	public partial class HttpConnection {

		/// <summary>
		/// The optional code defaults to null, and both it and settings are passed on unchanged, so
		/// the result comes from GetBearerToken_OLD.
		/// </summary>
		public static BearerTokenResult GetBearerToken(OAuthSettings settings, string code = null) {
			return GetBearerToken_OLD(settings, code);
		}
	}

}
