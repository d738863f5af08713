/*
 * Runs one HTTP call through an HttpOperation and returns its outcome as a single-row DataTable.
 * The URL comes from URLToUse unless the caller overrides it. The constructor relays the
 * connection's second bearer-token event to this object's own listeners. A cancellation source is
 * kept across calls and replaced only when it is missing or already cancelled.
 */
using ZALBEFEN.DataSync.Http;
using System;
using System.Diagnostics;
using System.Threading;
using System.Data;

namespace ZALBEFEN.DataSync.Http
{
    public class HttpReadOperation
    {

        public event OnTokenBearerChangeDelegate OnTokenBearerChange;
        public event OnTokenBearerChangeDelegate2 OnTokenBearerChange2;

        public HttpReadOptions Options { get; private set; } = null;
        public HttpConnection Connection { get; private set; } = null;
        /// <summary>
        /// Can be set or cancelled from outside; its token is handed to each HttpOperation that
        /// Peek creates.
        /// </summary>
        public CancellationTokenSource Token { get; set; } = null;

        public HttpReadOperation(HttpReadOptions options, HttpConnection connection)
        {
            Options = options;
            Connection = connection;
            Connection.OnTokenBearerChange2 += Connection_OnTokenBearerChange2;
        }

        private void Connection_OnTokenBearerChange(string key, string bearerToken)
        {
            OnTokenBearerChange?.Invoke(key, bearerToken);
        }

        private void Connection_OnTokenBearerChange2(string key, OAuth.BearerTokenResult bearerToken)
        {
            OnTokenBearerChange2?.Invoke(key, bearerToken);
        }

        public string URLToUse
        {
            get
            {
                if (!String.IsNullOrEmpty(Options.HTTPURI))
                {
                    string SRC = Options.HTTPURI.Trim();
                    if (SRC.Contains("://")) return SRC;
                    else
                    {
                        bool use_slash = (Connection.URI.Trim().EndsWith("/") || SRC.StartsWith("/"));
                        if (Connection.URI.Trim().EndsWith("/") && SRC.StartsWith("/")) SRC = SRC.Substring(1);
                        return Connection.URI.Trim() + (use_slash ? "" : "/") + SRC;
                    }
                }
                else
                {
                    return Connection.URI;
                }
            }
        }

        public int LastContentByteCount { get; set; }

        public DataTable Peek(int count = 1, string uriOverride = null, string payloadOverride = null)
        {
            // if token is null or has been cancelled, then we are doing something new, we need a lew token then
            if (Token == null || Token.IsCancellationRequested) Token = new CancellationTokenSource();

            DataTable TMP = new DataTable();
            HttpOperation CLV1 = new HttpOperation(Connection, Token.Token);
            string use_uri = uriOverride ?? URLToUse;
            // Only the send is timed, not the table building.
            Stopwatch SW = new Stopwatch();
            SW.Start();
            // Falls back from the override to the options' payload to an empty string, so ExecSend
            // never gets a null payload.
            payloadOverride = payloadOverride ?? Options.HTTPPayload ?? "";
            CLV1.ExecSend(
                    (object)payloadOverride,
                    Options.HTTPVerb,
                    use_uri,
                    Options.HTTPContentType,
                    Options.HTTPHeaders,
                    "200,201,202,203,204",
                    10,
                    false,
                    false
                    );
            SW.Stop();
            LastContentByteCount = CLV1.LastContentByteCount;
            TMP.Columns.Add("payload");
            TMP.Columns.Add("statusCode", typeof(Int32));
            TMP.Columns.Add("reasonPhrase");
            TMP.Columns.Add("totalBytes", typeof(Int32));
            TMP.Columns.Add("totalSeconds", typeof(Double));
            TMP.Columns.Add("headers");
            TMP.Columns.Add("bytes", typeof(byte[]));
            // Stays null when the operation reports no headers, leaving that cell null rather than
            // JSON text.
            string serializedHeaders = null;
            if (CLV1.LastResponseHeaders != null)
            {
                serializedHeaders = Newtonsoft.Json.JsonConvert.SerializeObject(CLV1.LastResponseHeaders);
            }
            // Values follow column order; the bytes cell is filled only when IncludeByteOutput is
            // set.
            TMP.Rows.Add(
                CLV1.LastResponseString,
                CLV1.LastStatusCode,
                CLV1.LastReasonPhrase,
                CLV1.LastContentByteCount,
                SW.Elapsed.TotalSeconds,
                serializedHeaders,
                (Options.IncludeByteOutput ? CLV1.LastResponseBytes : null)
                );
            return TMP;
        }

    }
}
