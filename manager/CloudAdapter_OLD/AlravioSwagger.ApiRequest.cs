/*
 * Wraps one operation of a parsed Swagger/OpenAPI JSON document. The constructor reads a
 * Newtonsoft JProperty, whose name is the HTTP verb and whose value is the operation object, and
 * copies that object's fields into properties. It builds the body and parameter wrappers only when
 * those sections are present.
 */
using System;
using System.Collections.Generic;

namespace TelroVan.CloudAdapter_OLD
{
    public partial class AlravioSwagger
    {

        public partial class APIRequestBody
        {

        }



        public class APIRequest
        {
            public dynamic originalNode { get; set; }

            #region constructor
            public APIRequest()
            {

            }

            public APIRequest(dynamic node, dynamic doc)
            {
                // The assert runs only in debug builds, but Name and First below need a JProperty
                // anyway.
                System.Diagnostics.Debug.Assert(node is Newtonsoft.Json.Linq.JProperty);

                // Upper-casing makes a key such as "get" become "GET", which IsGETRequest expects.
                verb = node.Name.ToString().ToUpper();

                // First is the property's value, the operation object itself.
                originalNode = node.First;

                summary = originalNode.summary;
                description = originalNode.description;
                operationId = originalNode.operationId;

                parameters = originalNode.parameters;
                responses = originalNode.responses;

                requestBody = originalNode.requestBody;
                // Left null when the operation has no requestBody section.
                RequestBody = requestBody != null ? new APIRequestBody(requestBody, doc) : null;

                RequestParameters = parameters != null ? new APIRequestParameters(parameters, doc) : null;


            }
            #endregion
            public bool IsGETRequest
            {
                // An instance from the parameterless constructor has a null verb, so this returns
                // false.
                get { return this.verb == "GET"; }
            }
            public APIRequestBody RequestBody { get; set; }
            public APIRequestParameters RequestParameters
            {
                get; set;
            }
            public string verb { get; set; }
            public string summary { get; set; }
            public string description { get; set; }
            public string operationId { get; set; }
            public dynamic parameters { get; set; }
            public dynamic requestBody { get; set; }
            public dynamic responses { get; set; }


        }

        public partial class SchemaReference
        {
            public List<PropertyReference> Properties { get; set; }
            public SchemaReference()
            {
                Properties = new List<PropertyReference>();
            }
        }

    }
}
