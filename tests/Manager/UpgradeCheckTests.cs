using System;
using System.Linq;
using System.Reflection;
using Tests.Engine.Http;
using Xunit;

namespace Tests.Manager
{
    /// <summary>
    /// The manager's start-up upgrade check (UpgradeManager) against a download host on this
    /// machine, set through its DownloadsBaseUri setting.
    /// </summary>
    public class UpgradeCheckTests
    {
        static readonly Type Upgrade = typeof(TelroVan.FormMain).Assembly.GetType("TelroVan.Upgrade.UpgradeManager");

        static object Check(string manifest, string property, out string path)
        {
            string requested = null;
            using (var server = new LocalHttpServer((req, body) => { requested = req.Url.AbsolutePath; return LocalHttpServer.Reply(200, manifest); }))
            {
                var setting = Upgrade.GetProperty("DownloadsBaseUri", BindingFlags.Static | BindingFlags.NonPublic);
                object old = setting.GetValue(null);
                setting.SetValue(null, server.BaseUrl + "/");
                try
                {
                    object manager = Activator.CreateInstance(Upgrade, true);
                    object result = Upgrade.GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
                    path = requested;
                    return result;
                }
                finally { setting.SetValue(null, old); }
            }
        }

        static string Manifest(int major, string description)
        {
            return "{\"upgrades\":[{\"SystemCode\":\"ENZOMGR\",\"MajorVersion\":" + major + ",\"MinorVersion\":0,\"BuildVersion\":0,\"RevisionVersion\":0,"
                 + "\"ReleasedOn\":\"2024-01-01T00:00:00Z\",\"UpgradeFile\":\"\",\"Description\":\"" + description + "\"}]}";
        }

        [Fact]
        public void NewerRelease_IsOffered_WithItsDescription()
        {
            string path;
            Assert.True((bool)Check(Manifest(99, "Newer release"), "UpgradeAvailable", out path));
            Assert.Equal("/manifestds2/datasyncmanager.json", path);
            Assert.Contains("Newer release", (string)Check(Manifest(99, "Newer release"), "CummulativeDescription", out path));
        }

        [Fact]
        public void CurrentRelease_OffersNoUpgrade()
        {
            int major = typeof(TelroVan.FormMain).Assembly.GetName().Version.Major;
            string path;
            Assert.False((bool)Check(Manifest(major, "Current"), "UpgradeAvailable", out path));
        }
    }
}
