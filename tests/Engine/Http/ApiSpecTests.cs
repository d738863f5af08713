using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALBEFEN.APISpec;

namespace Tests.Engine.Http
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, which keeps the static BaseUri from
    /// being swapped during a test.
    /// </summary>
    [Collection("SpecStoreBaseUri")] // both set AllComponents.BaseUri
    public class ApiSpecTests
    {
        /// <summary>
        /// petId is declared at path level and shared by get and delete; get's Fields parameter
        /// comes through a component $ref.
        /// </summary>
        private const string OpenApi = @"{
  ""openapi"": ""3.0.1"",
  ""info"": { ""title"": ""Pets"", ""version"": ""1.2"" },
  ""servers"": [ { ""url"": ""https://pets.test/v1"" } ],
  ""paths"": {
    ""/pets/{petId}"": {
      ""parameters"": [ { ""name"": ""petId"", ""in"": ""path"", ""required"": true, ""schema"": { ""type"": ""integer"" } } ],
      ""get"": { ""operationId"": ""getPet"", ""summary"": ""Get a pet"",
        ""parameters"": [ { ""$ref"": ""#/components/parameters/Fields"" } ],
        ""responses"": { ""200"": { ""content"": { ""application/json"": { ""schema"": { ""$ref"": ""#/components/schemas/Pet"" } } } } } },
      ""delete"": { ""operationId"": ""deletePet"", ""responses"": { ""204"": { ""description"": ""gone"" } } }
    },
    ""/pets"": {
      ""post"": { ""operationId"": ""addPet"",
        ""requestBody"": { ""content"": { ""application/json"": { ""schema"": { ""$ref"": ""#/components/schemas/Pet"" } } } },
        ""responses"": { ""201"": { ""description"": ""added"" } } }
    }
  },
  ""components"": {
    ""parameters"": { ""Fields"": { ""name"": ""fields"", ""in"": ""query"", ""schema"": { ""type"": ""string"" } } },
    ""schemas"": { ""Pet"": { ""type"": ""object"", ""properties"": { ""id"": { ""type"": ""integer"", ""format"": ""int64"" }, ""name"": { ""type"": ""string"", ""description"": ""Pet name"" } } } }
  }
}";

        /// <summary>
        /// Postman variables use {{ }}; the HEAD request sits at the root, outside any folder.
        /// </summary>
        private const string Postman = @"{
  ""info"": { ""name"": ""Shop"", ""schema"": ""https://schema.getpostman.com/json/collection/v2.1.0/collection.json"" },
  ""item"": [
    { ""name"": ""Orders"", ""item"": [
      { ""name"": ""List orders"", ""request"": { ""method"": ""GET"", ""header"": [ { ""key"": ""Accept"", ""value"": ""application/json"" } ],
        ""url"": { ""raw"": ""{{host}}/orders?status={{status}}"", ""path"": [ ""orders"" ] } } },
      { ""name"": ""Create order"", ""request"": { ""method"": ""POST"", ""body"": { ""mode"": ""raw"", ""raw"": ""{\""sku\"":1}"" },
        ""url"": { ""raw"": ""{{host}}/orders"", ""path"": [ ""orders"" ] } } } ] },
    { ""name"": ""Ping"", ""request"": { ""method"": ""HEAD"", ""url"": { ""raw"": ""{{host}}/ping"" } } }
  ]
}";

        [Fact]
        public void ListedComponents_AreParsedIntoTheirOperations()
        {
            // The third entry has no openapi setting, so it must load without a spec.
            string catalogue = "[{\"key\":\"pets\",\"name\":\"Pets\",\"serviceSettings\":{\"openapi\":\"pets_openapi\"}},"
                             + "{\"key\":\"shop\",\"name\":\"Shop\",\"serviceSettings\":{\"openapi\":\"shop_postman\"}},"
                             + "{\"key\":\"plain\",\"name\":\"Plain\",\"serviceSettings\":{\"uri\":\"/x\",\"verb\":\"GET\"}}]";
            using (var server = new LocalHttpServer((req, body) =>
            {
                string path = req.Url.AbsolutePath;
                // Both catalogue file names are answered with the same list.
                if (path.EndsWith("_availablecomponents.json") || path.EndsWith("_httpquicksetup.json")) return LocalHttpServer.Reply(200, catalogue);
                if (path.EndsWith("/pets_openapi.json")) return LocalHttpServer.Reply(200, OpenApi);
                if (path.EndsWith("/shop_postman.json")) return LocalHttpServer.Reply(200, Postman);
                return LocalHttpServer.Reply(404, "");
            }))
            {
                // AllComponents.BaseUri is static; each test sets it to its own server.
                AllComponents.BaseUri = server.BaseUrl + "/httpdefinitions";

                var components = (JArray)AllComponents.Get(AllComponents.DocumentType.FULL, true, false);
                Assert.Equal(new[] { "pets", "shop", "plain" }, components.Select(c => (string)c["key"]).ToArray());

                var displays = ((JArray)AllComponents.Get(AllComponents.DocumentType.Json, true, false)).Select(d => HTTPSourceDisplay.Load(d)).ToList();

                // OpenAPI: one operation per verb, with path-level, referenced and body parameters.
                var pets = displays[0].OpenApiSpecDisplay;
                // Operations follow the document order of paths, then of verbs within a path.
                Assert.Equal(new[] { "getPet", "deletePet", "addPet" }, pets.Select(p => p.Key).ToArray());
                var get = pets[0];
                Assert.Equal("Get a pet", get.DisplayName);
                Assert.Equal("/pets/{petId}", (string)get.Settings.serviceSettings.uri);
                Assert.True(get.HTTPParameters.Single(p => p.name == "petId").inPath);
                Assert.True(get.HTTPParameters.Single(p => p.name == "fields").inQuery);
                // An int64 integer shows as "long id"; a description is appended after "|".
                Assert.Equal(new[] { "long id", "name|Pet name" }, get.ResponseSchema.Select(r => r.ToString()).ToArray());
                // addPet's body parameters are the properties of the referenced Pet schema.
                Assert.Equal(new[] { "id", "name" }, pets[2].HTTPParameters.Where(p => p.inBody).Select(p => p.name).ToArray());

                // Postman: requests of folders and the root, HEAD left out by default.
                var shop = displays[1].OpenApiSpecDisplay;
                Assert.Equal(new[] { "List orders", "Create order" }, shop.Select(p => p.Key).ToArray());
                // Postman's double braces become single ones in the stored uri.
                Assert.Equal("{host}/orders?status={status}", (string)shop[0].Settings.serviceSettings.uri);
                // The raw JSON body becomes the request's only parameter.
                Assert.True(shop[1].HTTPParameters.Single().inBody);

                Assert.Null(displays[2].OpenApiSpec);
                Assert.Equal("Plain", displays[2].ToString());
            }
        }

        [Fact]
        public void ApiManager_ReturnsNullForTextThatIsNoSpec()
        {
            // JSON that is neither an OpenAPI document nor a Postman collection yields null
            // instead of an exception.
            Assert.Null(DZApiManager.GetApi("{\n \"hello\": 1\n}"));
        }
    }
}
