using System;
using System.Net.Http;

namespace ZALBEFEN.DataSync
{
    /// <summary>
    /// Result of a /status call: the status, the response, or the exception met.
    /// </summary>
    public class AgentStatusResult
    {
        public AgentStatus Status { get; set; }
        public HttpResponseMessage HttpResponse { get; set; }
        public Exception Exception { get; set; }
    }
}
