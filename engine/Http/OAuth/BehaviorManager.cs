/*
 * Builds a token-request behavior of type T from loosely typed settings by copying each recognized
 * field and filling gaps with fixed or caller-supplied defaults. Anonymous-object settings are
 * first round-tripped through JSON, so every later field read goes through dynamic access on the
 * resulting JSON value. Headers may arrive as a list, a JSON array or a JSON string, and header
 * data that fails to convert is silently dropped.
 */
using ZALBEFEN.Utilities.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Http.OAuth
{
    public class BehaviorManager<T> where T : ITokenBehavior, new()
    {
        public static ITokenBehavior Build(dynamic settingsData, string defaultTokenURI = null, string defaultGrant = null, string defaultQuery = null, string defaultPayload = null)
        {
            var behavior = new T() as ITokenBehavior;

            dynamic behaviorData = null;

            // The JSON round trip turns an anonymous object into a JSON object, on which a member
            // it lacks reads as null through dynamic access rather than raising a binder error.
            if (((Type)settingsData.GetType()).IsAnonymousType())
            {
                string hasJsonData = JsonConvert.SerializeObject(settingsData);
                behaviorData = JsonConvert.DeserializeObject(hasJsonData);
            }
            else behaviorData = settingsData;

            #region grant_type
            // An empty string counts as absent, so an empty grant_type falls back to defaultGrant
            // exactly as a missing one does; the same empty-means-absent rule holds for the other
            // string fields below.
            var hasGrantType = behaviorData.grant_type != null && ((string)behaviorData.grant_type).Length > 0;
            if (hasGrantType) behavior.grant_type = behaviorData.grant_type;
            else behavior.grant_type = defaultGrant;
            #endregion

            #region contentType
            var hasContentType = behaviorData.contentType != null && ((string)behaviorData.contentType).Length > 0;
            if (hasContentType) behavior.contentType = behaviorData.contentType;
            else behavior.contentType = "application/x-www-form-urlencoded";
            #endregion

            #region authorization
            var hasAuth = behaviorData.authorization != null && ((string)behaviorData.authorization).Length > 0;
            if (hasAuth) behavior.authorization = behaviorData.authorization;
            else behavior.authorization = "none";
            #endregion

            #region headers
            // Headers that match none of the accepted shapes, or that fail to convert, leave
            // behavior.headers at whatever T's constructor set.
            if (behaviorData.headers != null)
            {
                if (behaviorData.headers is List<KeyValuePair<string, string>>) behavior.headers = behaviorData.headers;
                else if (behaviorData.headers is JArray)
                {
                    try { behavior.headers = ((JArray)behaviorData.headers).ToObject<List<KeyValuePair<string, string>>>(); }
                    catch { }
                }
                else if ((behaviorData.headers is string || behaviorData.headers is JValue) && ((string)behaviorData.headers).Length > 0)
                {
                    // A header string is parsed only if its text contains both the lowercase
                    // substrings "key" and "value"; otherwise it is ignored without an attempt.
                    if (behaviorData.headers.ToString().Contains("key") && behaviorData.headers.ToString().Contains("value"))
                    {
                        try { behavior.headers = JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>((string)behaviorData.headers); }
                        catch { }
                    }
                }
            }
            #endregion

            #region method
            var hasMethod = behaviorData.method != null && ((string)behaviorData.method).Length > 0;
            if (hasMethod) behavior.method = behaviorData.method;
            else behavior.method = "POST";
            #endregion

            #region encoding
            var hasPayload = behaviorData.payload != null && ((string)behaviorData.payload).Length > 0;
            if (hasPayload) behavior.payload = behaviorData.payload;

            var hasQuery = behaviorData.query != null && ((string)behaviorData.query).Length > 0;
            if (hasQuery) behavior.query = behaviorData.query;

            // Absent encode flags become false.
            if (behaviorData.query_encode != null) behavior.query_encode = behaviorData.query_encode;
            else behavior.query_encode = false;

            if (behaviorData.payload_encode != null) behavior.payload_encode = behaviorData.payload_encode;
            else behavior.payload_encode = false;

            // The defaults apply together and only when neither payload nor query was given;
            // supplying just a query leaves payload null instead of taking defaultPayload.
            if (behavior.payload == null && behavior.query == null)
            {
                behavior.payload = defaultPayload;
                behavior.query = defaultQuery;
            }
            #endregion

            #region hasUserName
            // There is no default here, so an absent hasUserName keeps the value from T's
            // constructor.
            if (behaviorData.hasUserName != null) behavior.hasUserName = behaviorData.hasUserName;
            #endregion

            #region uri
            var hasUri = behaviorData.uri != null && ((string)behaviorData.uri).Length > 0;
            // With no uri in the settings, the behavior takes defaultTokenURI, which is null when
            // the caller passes none.
            if (hasUri) behavior.uri = behaviorData.uri;
            else behavior.uri = defaultTokenURI;
            #endregion

            return behavior;
        }
    }
}
