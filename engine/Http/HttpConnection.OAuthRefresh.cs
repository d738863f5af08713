/*
 * Requests an OAuth bearer token from a provider's token endpoint, using either a new
 * authorization code or a saved refresh token. OAuthRefreshInfo.Build supplies the provider's
 * per-grant behavior. That behavior, with settings as fallback, fixes the auth header, URL,
 * method, content type, headers, query and payload, which are sent once through HttpOperation. A
 * 2xx JSON reply is read into a BearerTokenResult. Any exception, or a null info, ends in an
 * InvalidProgramException rather than a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using ZALBEFEN.DataSync.Http.OAuth;
using System.Diagnostics;

namespace ZALBEFEN.DataSync.Http
{
    public partial class HttpConnection
    {
        /// <summary>
        /// Builds, sends and parses the token request in one pass; the optional code is passed to
        /// placeholder replacement and is used for the authorization-code grant.
        /// </summary>
        public static BearerTokenResult RefreshBearerToken(OAuthSettings settings, string code = null)
        {
            OAuthRefreshInfo info = null;

            try
            {
                // recupera a instância de configurações codificadas para o provedor informado
                info = OAuthRefreshInfo.Build(settings);

                if (info != null)
                {
                    // Refresh mode needs both a refresh behavior for the provider and a non-empty
                    // saved refresh token; otherwise the token behavior and authorization-code
                    // defaults apply.
                    bool useRefreshTokenBehavior = info.refreshToken_behavior != null && !String.IsNullOrEmpty(settings.RefreshToken);

                    // Success starts false and is set to true only by a 2xx JSON-object reply, so
                    // a returned result with Success false still carries status, reason and body.
                    var result = new BearerTokenResult() { Success = false };

                    // ================================================================================================ //
                    // configura o comportamento que será observado para o comando de requisição POST do access-token  //
                    // ================================================================================================ //
                    var behavior = useRefreshTokenBehavior ? (OAuth.behavior)info.refreshToken_behavior : info.token_behavior;
                    // The default connection sends no auth header; only a behavior whose
                    // authorization is "basic", in any letter case, replaces it with client
                    // credentials.
                    var XCON = new HttpConnection() { AuthMode = "None" };

                    if (behavior != null && behavior.authorization != null)
                    {
                        string authorizationMode = behavior.authorization;

                        if (authorizationMode.ToLower() == "basic")
                        {
                            // se tivermos um cabeçalho de basic authentication, ajustamos as credenciais
                            // administradas pelo provedor do serviço de autenticação.
                            XCON = new HttpConnection() { AuthMode = "Basic", KeyName = settings.Client_Value, Secret = settings.ClientSecret, EncodePwd64 = true };
                        }
                    }

                    List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();

                    // ================================================================================================ //
                    // configura a url, método, conteúdo, query e payload                                               //
                    // ================================================================================================ //
                    string url = (string.IsNullOrEmpty(behavior?.uri) ? settings.OAuthTokenURL : behavior.uri);
                    // Each request field comes from the behavior when it has one, otherwise from
                    // settings or a fixed default such as POST and form-urlencoded content.
                    string method = (string.IsNullOrEmpty(behavior?.method) ? "POST" : behavior.method);
                    string contentType = (string.IsNullOrEmpty(behavior?.contentType) ? "application/x-www-form-urlencoded" : behavior.contentType);
                    // The encode flags come from settings only when behavior is null; with a
                    // behavior present, its own flags win even when they are false.
                    bool query_encode = (behavior == null ? settings.TokenQueryEncode : behavior.query_encode);
                    bool payload_encode = (behavior == null ? settings.TokenPayloadEncode : behavior.payload_encode);
                    string query = behavior?.query ?? "";
                    string payload = behavior?.payload ?? "";

                    // caso o refresh-token esteja presente e os parâmetros de query e payload não foram informados, usamos os parâmetros que foram salvos.
                    //
                    if (useRefreshTokenBehavior && query.Length == 0 && payload.Length == 0)
                    {
                        // Refresh calls with an empty query and payload reuse the parameters saved
                        // in settings, so the refresh request repeats the original one.
                        query = settings.SavedQueryParams;
                        payload = settings.SavedPayload;
                    }

                    //  obtém os cabeçalhos de agente e de aceite
                    //
                    string userAgent = (String.IsNullOrEmpty(behavior?.userAgent) ? "DataZen" : behavior.userAgent);
                    // Accept is sent only when the behavior names one, while User-Agent always
                    // falls back to "DataZen".
                    string acceptAs = (String.IsNullOrEmpty(behavior?.accept) ? null : behavior.accept);

                    // adiciona os cabeçalhos de requisição 
                    //
                    if (!String.IsNullOrEmpty(userAgent))
                        requestHeaders.Add(new KeyValuePair<string, string>("User-Agent", userAgent));

                    if (!String.IsNullOrEmpty(acceptAs))
                        requestHeaders.Add(new KeyValuePair<string, string>("Accept", acceptAs));

                    // obtém as configurações de query e payload conforme os tokens informados
                    //
                    if (query != null && query.Contains("{") && query.Contains("}"))
                        query = PerformParameterReplacement(query, settings, behavior?.grant_type ?? (useRefreshTokenBehavior ? "refresh_token" : "authorization_code"), code);

                    // Placeholders are replaced only when a brace pair appears; the grant type is
                    // the behavior's own, else "refresh_token" in refresh mode, else
                    // "authorization_code".
                    if (payload != null && payload.Contains("{") && payload.Contains("}"))
                        payload = PerformParameterReplacement(payload, settings, behavior?.grant_type ?? (useRefreshTokenBehavior ? "refresh_token" : "authorization_code"), code);

                    // configura a url carregando a consulta e se necessário o payload
                    string uri = url, fmtQuery = query;

                    // Encoding here covers the whole query string at once, unlike the payload
                    // below, which is encoded one value at a time.
                    if (query.Trim().Length > 0 & query_encode)
                        fmtQuery = EncodeQueryString(query);

                    if (fmtQuery.Trim().Length > 0)
                    {
                        // The query is appended with "&" when the URL already holds a query, so
                        // "host/token?x=1" plus "a=1" becomes "host/token?x=1&a=1".
                        uri += (uri.Contains("?") ? "&" : "?");
                        uri += fmtQuery;
                    }

                    // Only values are URL-encoded, so separators survive: "a=x y&b" becomes
                    // "a=x+y&b".
                    if (payload.Trim().Length > 0 & payload_encode)
                    {
                        // = signs will be encoded, so we explode keys and values to emulate it
                        //
                        string cPayload = "";
                        foreach (string cmp in payload.Split(new char[] { '&' }))
                        {
                            if (cmp.Contains("="))
                            {
                                // Splitting with a limit of 2 keeps any later "=" in the value, so
                                // "k=a=b" gives field "k" and value "a=b", sent as "k=a%3Db".
                                string field = cmp.Split(new char[] { '=' })[0];
                                string value = (cmp.Contains("=") ? cmp.Split(new char[] { '=' }, 2)[1] : "");
                                value = System.Net.WebUtility.UrlEncode(value);
                                cPayload += (cPayload.Length > 0 ? "&" : "") + field + "=" + value;
                            }
                            else
                            {
                                // Parts with no "=" are copied unchanged, keeping flags or
                                // pre-encoded text intact.
                                cPayload += (cPayload.Length > 0 ? "&" : "") + cmp;
                            }
                        }

                        payload = cPayload;
                    }

                    // The debug trace logs the provider name, the URL without its query, and only
                    // the body's length, so token values in the payload stay out of the log.
                    Debug.WriteLine("<Refresh Bearer Token>");
                    Debug.WriteLine("<name>" + info.name + "</name>");
                    Debug.WriteLine("<uri>" + url + "</uri>");
                    Debug.WriteLine("<body>" + payload.Length + " chars</body>");
                    Debug.WriteLine("</Refresh Bearer Token>");

                    var cmd = new HttpOperation(XCON);

                    // Passing null for throwErrorIfStatusNotIn lets every status return here to be
                    // recorded, instead of being turned into an error by the send.
                    cmd.ExecSend(
                        body: payload,
                        method: method,
                        uri: uri,
                        contentType: contentType,
                        headers: JsonConvert.SerializeObject(requestHeaders),
                        throwErrorIfStatusNotIn: null
                    );

                    // The raw body is stored on the result before any status check, so failed
                    // calls can still be inspected.
                    string response = result.LastResponseString = cmd.LastResponseString;

                    Debug.WriteLine("*** RefreshToken Response: " + cmd.LastStatusCode);
                    result.LastReasonPhrase = cmd.LastReasonPhrase;
                    result.LastStatusCode = cmd.LastStatusCode;

                    // Only a 2xx body that begins with "{" is parsed; a JSON array or HTML error
                    // page leaves Success false.
                    if (result.LastStatusCode >= 200 && result.LastStatusCode < 300 && response.StartsWith("{"))
                    {
                        result.Success = true;
                        // The current refresh token is kept in advance, so it carries over when
                        // the reply does not include a new one.
                        result.RefreshToken = settings.RefreshToken;

                        // atribuímos o status de sucesso da requisição

                        dynamic jsonResponse = JObject.Parse(response);

                        // ============================================================== //
                        //  verificamos o retorno e capturamos o access-token se presente //
                        // ============================================================== //

                        if (jsonResponse.access_token == null && jsonResponse.data != null) jsonResponse = jsonResponse.data; // some providers wrap the values in a "data" label.

                        if (
                            jsonResponse.access_token != null
                        )
                            result.Token = jsonResponse.access_token.ToString();

                        // ============================================================== //
                        //  verificamos o retorno e capturamos o refresh-token se presente//
                        // ============================================================== //
                        if (
                            jsonResponse.refresh_token != null
                        )
                            result.RefreshToken = jsonResponse.refresh_token.ToString();

                        // =============================================================================== //
                        //  verificamos o retorno e capturamos os segundos restantes p/ expiração do token //
                        // =============================================================================== //
                        if (
                            jsonResponse.expires_in != null
                        )
                        {
                            try
                            {
                                // A non-numeric expires_in is ignored and leaves ExpiresIn at its
                                // default, while "3600" gives 3600.
                                result.ExpiresIn = long.Parse(jsonResponse.expires_in.ToString());
                            }
                            catch { };
                        }

                        // ============================================================= //
                        //  verificamos o retorno e capturamos qual é o escopo do token  //
                        // ============================================================= //
                        if (
                            jsonResponse.scope != null
                        )
                        {
                            // Scope and token type are copied as text only when present; absent
                            // fields leave the result's defaults.
                            result.Scope = jsonResponse.scope.ToString();
                        }

                        // ================================================= //
                        //  verificamos o retorno e capturamos o "token_type"//
                        // ================================================= //
                        if (
                            jsonResponse.token_type != null
                        )
                        {
                            result.TokenType = jsonResponse.token_type.ToString();
                        }
                    }
                    // This return is reached for every completed request, success or not; only a
                    // null info or an exception reaches the throw below.
                    return result;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged only by message and then dropped, so callers see the
                // generic exception below, not the original.
                Debug.WriteLine("*** RefreshToken ERROR: " + ex.Message);
            }
            // Callers get this exception both when Build returns null and when any step above
            // throws, such as a send failure or a JSON parse error.
            throw new System.InvalidProgramException($"CHECK CALLING LOGIC -- THIS ERROR IS LOGGED WHEN REFRESH BEARER TOKEN SETTINGS ARE INCORRECT OR OUTDATED");
        }
    }
}
