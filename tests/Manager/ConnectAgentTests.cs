using System;
using System.IO;
using TelroVan;
using Xunit;

namespace Tests.Manager
{
    /// <summary>
    /// Registering an agent through FormConnectAgent's own code writes DataZenSyncSettings.
    /// </summary>
    public class ConnectAgentTests : IDisposable
    {
        readonly string _file = Path.Combine(Path.GetTempPath(), "settingsmgr-" + Guid.NewGuid().ToString("N") + ".enzo");

        public void Dispose()
        {
            if (File.Exists(_file)) File.Delete(_file);
        }

        [Fact]
        public void RegisterAgent_SavesEntry_AndReplacesTheSameUrl()
        {
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(_file), "http://127.0.0.1:9560/", "key1");
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(_file), "http://127.0.0.1:9561/", null);
            FormConnectAgent.RegisterAgent(new DataZenSyncSettings(_file), "http://127.0.0.1:9560/", "key2");

            var agents = new DataZenSyncSettings(_file).Settings.SyncAgents;
            Assert.Equal(new[] { "http://127.0.0.1:9561/", "http://127.0.0.1:9560/|key2" }, agents);
            Assert.Equal("http://127.0.0.1:9560/", agents[1].GetDataSyncUrl());
        }

        [Fact]
        public void RegisterAgent_RejectsAUrlThatIsNotHttp()
        {
            Assert.ThrowsAny<Exception>(() => FormConnectAgent.RegisterAgent(new DataZenSyncSettings(_file), "ftp://127.0.0.1/", null));
            Assert.False(File.Exists(_file));
        }
    }
}
