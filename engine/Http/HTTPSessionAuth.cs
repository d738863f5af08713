namespace ZALBEFEN.DataSync.Http
{
    /// <summary>
    /// The session login (or logout) call of a session connection. URI and Payload may hold the
    /// {code}, {jwt} and {grant_type} placeholders.
    /// </summary>
    public class HTTPSessionAuth
    {
        public string URI { get; set; }
        public string Verb { get; set; }
        public string ContentType { get; set; }
        public string Payload { get; set; }
    }
}
