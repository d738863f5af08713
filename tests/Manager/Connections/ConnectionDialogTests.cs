using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using TelroVan;
using Xunit;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets.Messaging;
using ZALBEFEN.DataSync.Targets.Messaging.AzureBus;
using ZALBEFEN.DataSync.Targets.Messaging.AzureEventHub;
using ZALBEFEN.DataSync.Targets.Messaging.GooglePubSub;
using ZALBEFEN.DataSync.Targets.Messaging.Kafka;
using ZALBEFEN.DataSync.Targets.Messaging.MSMQ;

namespace Tests.Manager.Connections
{
    /// <summary>
    /// Each connection dialog saved through its own OK handler to the agent replacement, then read
    /// back through DataSyncStore.
    /// </summary>
    public class ConnectionDialogTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own agent, with no key, on a free port and in its own data folder.
        /// </summary>
        readonly global::Agent.AgentServer _agent;
        readonly string _data;
        readonly DataSyncStore _store;

        public ConnectionDialogTests()
        {
            // Port 0 picks a free port, which is released for the agent to bind.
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
            // Designer controls are private fields, so they are read by reflection.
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
            // Calling the handler directly avoids ShowDialog's modal loop. A DialogResult of OK
            // means the handler accepted and saved.
            f.GetType().GetMethod("buttonOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { f, EventArgs.Empty });
            Assert.Equal(DialogResult.OK, f.DialogResult);
        }

        CentralConnectionString Saved(string key)
        {
            // Single fails if the key was saved zero times or more than once.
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
            // ResolveConnectionString gives back the connection string as entered, not the stored
            // form.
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

        /// <summary>
        /// Saves the platform's page, its boxes filled as given, through the dialog's OK and reads
        /// it back as the engine selects it by "service".
        /// </summary>
        T SaveMessagingPage<T>(string platform, string service, params (string box, string text)[] boxes)
        {
            var f = new FormMessagingConnection(null, _store, false, platform);
            ((TextBox)Field(f, "textBoxConnectionName")).Text = service;
            // MyControls is keyed by service name, e.g. "kafka". The connection name uses the same
            // text so Saved(service) finds it.
            foreach (var b in boxes)
                ((TextBox)Field(f.MyControls[service], b.box)).Text = b.text;
            ClickOK(f);
            Assert.Equal("MESSAGING", Saved(service).ConnectionType);
            // Get chooses the connection type from the "service" value. IsType requires that exact
            // type.
            return Assert.IsType<T>(MessagingConnectionManager.Get(_store.ResolveConnectionString(service)));
        }

        [Fact]
        public void MessagingDialogSavesKafkaTheEngineCanRead()
        {
            var conn = SaveMessagingPage<KafkaConnection>("Kafka", "kafka", ("textBoxServers", "127.0.0.1:9092"), ("textBoxTopicName", "orders"));
            Assert.Equal("127.0.0.1:9092", conn.Servers);
            Assert.Equal("orders", conn.TopicName);
            // Only servers and topic were entered, so 60 must come from the page or engine
            // default.
            Assert.Equal(60, conn.MessageTimeoutSec);
        }

        [Fact]
        public void MessagingDialogSavesEventHubTheEngineCanRead()
        {
            var conn = SaveMessagingPage<AzEventHubConnection>("Azure Event Hub", "azeventhub", ("textBoxConnectionString", "Endpoint=sb://127.0.0.1/;SharedAccessKeyName=k;SharedAccessKey=a2V5"), ("textBoxEventHubName", "orders"));
            Assert.Equal("orders", conn.EventHubName);
            // Consumer group and retries were not entered. "$Default" and 3 are defaults that must
            // survive the save.
            Assert.Equal("$Default", conn.ConsumerGroupName);
            Assert.Equal(3, conn.MaxRetries);
        }

        [Fact]
        public void MessagingDialogSavesServiceBusTheEngineCanRead()
        {
            var conn = SaveMessagingPage<AzBusConnection>("Azure Service Bus", "azbus", ("textBoxConnectionString", "Endpoint=sb://127.0.0.1/;SharedAccessKeyName=k;SharedAccessKey=a2V5"), ("textBoxQueueName", "orders"));
            // With null, QueueNameToUse falls back to the saved queue name.
            Assert.Equal("orders", conn.QueueNameToUse(null));
            Assert.StartsWith("Endpoint=sb://127.0.0.1/", conn.ConnectionString);
        }

        [Fact]
        public void MessagingDialogSavesPubSubTheEngineCanRead()
        {
            var conn = SaveMessagingPage<GCPubSubConnection>("Google Pub/Sub", "gcpubsub", ("textBoxServiceEndpoint", "127.0.0.1:8085"), ("textBoxProjectId", "p1"), ("textBoxTopicName", "orders"), ("textBoxJson", "{}"));
            Assert.Equal("127.0.0.1:8085", conn.ServiceEndpoint);
            Assert.Equal("p1", conn.ProjectId);
            Assert.Equal("orders", conn.TopicName);
        }

        [Fact]
        public void MessagingDialogSavesMSMQTheEngineCanRead()
        {
            var conn = SaveMessagingPage<MSMQConnection>("MSMQ", "msmq", ("textBoxQueue", @".\private$\orders"));
            Assert.Equal(@".\private$\orders", conn.GetQueueName(null));
            // The formatter was not entered, so "XML" is the default.
            Assert.Equal("XML", conn.DefaultFormatter);
        }

        [Fact]
        public void MessagingDialogRefusesMissingPassword()
        {
            var f = new FormMessagingConnection(null, _store, false, "RabbitMQ");
            ((TextBox)Field(f, "textBoxConnectionName")).Text = "rabbit";
            SetProperty(f, "ConnectionString", "{\"service\":\"rabbitmq\",\"hostName\":\"127.0.0.1\",\"exchange\":\"\",\"exchangeType\":\"direct\",\"queueName\":\"orders\",\"userId\":\"guest\",\"password\":\"\"}");
            // Reflection wraps the refusal in TargetInvocationException, so the message is checked
            // on InnerException. The empty password is refused before any connection is tried.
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
        public void CloudStoreDialogSavesLocalFolderTheEngineCanRead()
        {
            var f = new FormCloudStoreConnection(null, _store, false, "Local");
            ((TextBox)Field(f, "textBoxConnectionName")).Text = "local";
            ((TextBox)Field(f.MyControls["localpath"], "textBoxLocalPath")).Text = _data;
            ClickOK(f);

            var conn = ZALBEFEN.DataSync.Drive.DriveManager.Get(_store.ResolveConnectionString("local"), System.Threading.CancellationToken.None);
            Assert.Equal("localpath", conn.StoreInternalName);
            // The local path is the agent's data folder, which ContainerExists must find.
            Assert.True(conn.ContainerExists());
        }

        [Fact]
        public void BigDataDialogSavesCosmosConnectionTheEngineCanRead()
        {
            var f = new TelroVan.UI.Connection.FormBigDataConnection(null, _store, false, "CosmosDB");
            ((TextBox)Field(f, "textBoxConnectionName")).Text = "cosmos";
            var page = f.MyControls["azcosmosdb"];
            ((TextBox)Field(page, "textBoxConnectionString")).Text = "AccountEndpoint=https://127.0.0.1:8081/;AccountKey=a2V5;";
            ((TextBox)Field(page, "textBoxDatabase")).Text = "db";
            ((TextBox)Field(page, "textBoxContainer")).Text = "items";
            ClickOK(f);

            Assert.Equal("BIGDATA", Saved("cosmos").ConnectionType);
            var conn = ZALBEFEN.DataSync.Targets.BigData.BigDataConnectionManager.Get(_store.ResolveConnectionString("cosmos"));
            Assert.IsType<ZALBEFEN.DataSync.Targets.BigData.AzCosmosDBTarget.AzCosmosDBConnection>(conn);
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

        /// <summary>Token endpoint granting "fresh" for the client credentials, and a resource that wants it.</summary>
        static HttpListener OAuthServer(out string baseUrl)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 picks a free port, which is then released for HttpListener.
            l.Start();
            baseUrl = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            var http = new HttpListener();
            http.Prefixes.Add(baseUrl);
            http.Start();
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    HttpListenerContext ctx;
                    // Disposing the listener makes GetContext throw, which ends this background
                    // thread.
                    try { ctx = http.GetContext(); } catch { return; }
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    string reply = "{}";
                    // A token is granted only if all three client-credential fields are in the
                    // form body. Anything else, including the stale token, gets 401.
                    if (ctx.Request.Url.AbsolutePath == "/token" && body.Contains("grant_type=client_credentials") && body.Contains("client_id=cid") && body.Contains("client_secret=csecret"))
                        reply = "{\"access_token\":\"fresh\",\"token_type\":\"bearer\"}";
                    else if (ctx.Request.Url.AbsolutePath == "/items" && ctx.Request.Headers["Authorization"] == "Bearer fresh")
                        reply = "[{\"id\":1}]";
                    else
                        ctx.Response.StatusCode = 401;
                    byte[] b = System.Text.Encoding.UTF8.GetBytes(reply);
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return http;
        }

        [Fact]
        public void HttpDialogTestRenewsClientCredentialsTokenAndSavesIt()
        {
            string url;
            // Disposing the listener at the end of using stops the server thread.
            using (HttpListener server = OAuthServer(out url))
            {
                var f = new FormHttpEndpoint(true, null, _store, false);
                ((TextBox)Field(f, "textBoxConnectionName")).Text = "oauth-api";
                ((TextBox)Field(f, "textBoxURI")).Text = url + "items";
                ((ComboBox)Field(f, "comboBoxAuthMode")).SelectedIndex = 3;
                ((TextBox)Field(f, "textBoxParamKey")).Text = "stale";
                SetProperty(f, "OAuthSettings", new ZALBEFEN.DataSync.Http.OAuth.OAuthSettings
                {
                    OAuthTokenURL = url + "token", Client_Param = "client_id", Client_Value = "cid", ClientSecret = "csecret", BearerToken = "stale",
                    OAuthConfig = JObject.Parse("{\"token_behavior\":{\"grant_type\":\"client_credentials\",\"method\":\"POST\",\"payload\":\"grant_type={grant_type}&client_id={client_id}&client_secret={client_secret}\"}}")
                });

                // The dialog's own test: the stale token is refused, a new one is fetched and kept.
                f.GetType().GetMethod("TestConnection", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, null);
                // TestConnection wrote the fetched token back into the key box, and OK saves it
                // from there.
                Assert.Equal("fresh", ((TextBox)Field(f, "textBoxParamKey")).Text);
                ClickOK(f);

                var conn = new ZALBEFEN.DataSync.Http.HttpConnection(_store.ResolveConnectionString("oauth-api"));
                Assert.Equal("bearer", conn.AuthMode);
                Assert.Equal("fresh", conn.OAuthSettings.BearerToken);
            }
        }

        [Fact]
        public void HttpDialogTakesAuthenticationFromCatalogSpec()
        {
            // canTestConnection false must disable Connect, and auth mode "apikey" must select
            // index 1 with userId as the parameter name.
            var spec = JObject.Parse("{\"name\":\"Items\",\"servers\":[{\"uri\":\"http://127.0.0.1:1/items\",\"canTestConnection\":false,\"auth\":{\"mode\":\"apikey\",\"userId\":\"api_key\"}}]}");
            var f = new FormHttpEndpoint(true, null, _store, false, spec);

            Assert.Equal("http://127.0.0.1:1/items", ((TextBox)Field(f, "textBoxURI")).Text);
            Assert.Equal(1, ((ComboBox)Field(f, "comboBoxAuthMode")).SelectedIndex);
            Assert.Equal("api_key", ((TextBox)Field(f, "textBoxParamName")).Text);
            Assert.False(((Button)Field(f, "buttonConnect")).Enabled);
        }

        [Fact]
        public void OAuth2PageSavesTokenBehaviourUnderTheNamesTheEngineReads()
        {
            var page = new TelroVan.UI.Controls.Connection.ucOAuth2();
            ((TextBox)Field(page, "textBoxBearerURL")).Text = "http://127.0.0.1:1/token";
            ((TextBox)Field(page, "textBoxBearerGrant")).Text = "client_credentials";
            ((ComboBox)Field(page, "comboBoxBearerVerb")).Text = "GET";
            ((CheckBox)Field(page, "checkBoxEncodeQuery")).Checked = true;
            // OAuthSettings is a non-public property that builds settings from the page's
            // controls.
            var settings = (ZALBEFEN.DataSync.Http.OAuth.OAuthSettings)page.GetType().GetProperty("OAuthSettings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);

            // Build maps the page's fields onto the token_behavior names the engine reads.
            var behavior = ZALBEFEN.DataSync.Http.OAuth.OAuthRefreshInfo.Build(settings).token_behavior;
            Assert.Equal("client_credentials", behavior.grant_type);
            Assert.Equal("GET", behavior.method);
            Assert.True(behavior.query_encode);
        }
    }
}
