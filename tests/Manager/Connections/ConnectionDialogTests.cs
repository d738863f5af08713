using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using TelroVan;
using Xunit;
using ZALBEFEN.DataSync;

namespace Tests.Manager.Connections
{
    /// <summary>
    /// Each connection dialog saved through its own OK handler to the agent replacement, then read
    /// back through DataSyncStore.
    /// </summary>
    public class ConnectionDialogTests : IDisposable
    {
        readonly global::Agent.AgentServer _agent;
        readonly string _data;
        readonly DataSyncStore _store;

        public ConnectionDialogTests()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            _data = Path.Combine(Path.GetTempPath(), "conn-test-" + Guid.NewGuid().ToString("N"));
            _agent = new global::Agent.AgentServer(url, _data, null);
            _agent.Start();
            _store = new DataSyncStore(url);
        }

        public void Dispose()
        {
            _agent.Stop();
            try { Directory.Delete(_data, true); } catch { }
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static void SetProperty(object o, string name, object value)
        {
            o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        static void ClickOK(Form f)
        {
            // Shown as the user sees it: panel visibility decides what the dialog saves.
            f.Show();
            f.GetType().GetMethod("buttonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { f, EventArgs.Empty });
            Assert.Equal(DialogResult.OK, f.DialogResult);
        }

        CentralConnectionString Saved(string key)
        {
            return _store.GetConnectionStrings().Single(p => p.Key == key);
        }

        [Fact]
        public void DatabaseDialogSavesOdbcConnection()
        {
            var f = new FormConnect(true, null, _store, false);
            ((TextBox)Field(f, "textBoxConnectionName")).Text = "mariadb";
            SetProperty(f, "SystemType", "MySQL");
            SetProperty(f, "ConnectionString", "Driver={MariaDB};Server=127.0.0.1;Database=test;Uid=test;Pwd=test;");
            ClickOK(f);

            var cs = Saved("mariadb");
            Assert.Equal("DB", cs.ConnectionType);
            Assert.Equal("MySQL", cs.System);
            Assert.StartsWith("Driver={MariaDB}", _store.ResolveConnectionString("mariadb"));
        }

        [Fact]
        public void MessagingDialogSavesRabbitMQWithService()
        {
            var f = new FormMessagingConnection(null, _store, false, "RabbitMQ");
            ((TextBox)Field(f, "textBoxConnectionName")).Text = "rabbit";
            SetProperty(f, "ConnectionString", "{\"service\":\"rabbitmq\",\"hostName\":\"127.0.0.1\",\"exchange\":\"\",\"exchangeType\":\"direct\",\"queueName\":\"orders\",\"userId\":\"guest\",\"password\":\"guest\"}");
            ClickOK(f);

            Assert.Equal("MESSAGING", Saved("rabbit").ConnectionType);
            var json = JObject.Parse(_store.ResolveConnectionString("rabbit"));
            Assert.Equal("rabbitmq", (string)json["service"]);
            Assert.Equal("orders", (string)json["queueName"]);
        }

        [Fact]
        public void MessagingDialogRefusesMissingPassword()
        {
            var f = new FormMessagingConnection(null, _store, false, "RabbitMQ");
            ((TextBox)Field(f, "textBoxConnectionName")).Text = "rabbit";
            SetProperty(f, "ConnectionString", "{\"service\":\"rabbitmq\",\"hostName\":\"127.0.0.1\",\"exchange\":\"\",\"exchangeType\":\"direct\",\"queueName\":\"orders\",\"userId\":\"guest\",\"password\":\"\"}");
            var ex = Assert.Throws<TargetInvocationException>(() => f.GetType().GetMethod("TryConnect", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, null));
            Assert.Equal("Please provide a password.", ex.InnerException.Message);
        }

        [Fact]
        public void CloudStoreDialogSavesS3StoreTheEngineCanRead()
        {
            var f = new FormCloudStoreConnection(null, _store, false, "AWS S3 Bucket");
            ((TextBox)Field(f, "textBoxConnectionName")).Text = "s3";
            SetProperty(f, "ConnectionString", "{\"service\":\"awss3\",\"bucket\":\"data\",\"accessKey\":\"key\",\"accessSecret\":\"secret\",\"region\":\"us-east-1\"}");
            ClickOK(f);

            Assert.Equal("DRIVE", Saved("s3").ConnectionType);
            var conn = ZALBEFEN.DataSync.Drive.DriveManager.Get(_store.ResolveConnectionString("s3"), System.Threading.CancellationToken.None);
            Assert.Equal("awss3", conn.StoreInternalName);
        }

        [Fact]
        public void HttpDialogSavesConnectionTheEngineCanRead()
        {
            var f = new FormHttpEndpoint(true, null, _store, false);
            ((TextBox)Field(f, "textBoxConnectionName")).Text = "api";
            ((TextBox)Field(f, "textBoxURI")).Text = "http://127.0.0.1:1/items";
            ((ComboBox)Field(f, "comboBoxAuthMode")).SelectedIndex = 2;
            ((TextBox)Field(f, "textBoxParamName")).Text = "user";
            ((TextBox)Field(f, "textBoxParamKey")).Text = "pwd";
            ClickOK(f);

            Assert.Equal("HTTP", Saved("api").ConnectionType);
            var conn = new ZALBEFEN.DataSync.Http.HttpConnection(_store.ResolveConnectionString("api"));
            Assert.Equal("basic", conn.AuthMode);
            Assert.Equal("user", conn.KeyName);
            Assert.Equal("pwd", conn.Secret);
        }
    }
}
