using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALBEFEN.APISpec;

namespace Tests.Engine
{
    /// <summary>
    /// The catalog's offline copy (useLocalCache), read from the resources shipped in the engine.
    /// </summary>
    public class CatalogCacheTests
    {
        [Fact]
        public void LocalCache_ServesEveryCatalogDocument()
        {
            // A catalog downloaded by an earlier test stays in the static cache and would be served instead.
            typeof(AllComponents).GetField("_allComponents", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, System.Activator.CreateInstance(typeof(AllComponents), true));
            JArray connections = AllComponents.Get(AllComponents.DocumentType.HTTPConnection, false, true);
            Assert.True(connections.Count >= 2);
            Assert.All(connections, c => Assert.False(string.IsNullOrEmpty((string)c["name"])));
            Assert.NotEmpty((JArray)AllComponents.Get(AllComponents.DocumentType.HTTPDataSources, false, true));
            Assert.NotEmpty((JArray)AllComponents.Get(AllComponents.DocumentType.OAuthSettings, false, true));
            Assert.NotEmpty((JArray)AllComponents.Get(AllComponents.DocumentType.FULL, false, true));
            Assert.Equal("3.0.1", (string)AllComponents.Get("constantcontact_v3", false, true)["openapi"]);
        }
    }
}
