// Stand-in for the WinSCP .NET assembly: SessionOptions and its enums, as the engine sets them.
using System;

namespace WinSCP
{
    public enum Protocol { Sftp, Scp, Ftp, Webdav, S3 }
    public enum FtpSecure { None, Implicit, Explicit }
    public enum FtpMode { Passive, Active }

    public sealed class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public int PortNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public FtpSecure FtpSecure { get; set; }
        public FtpMode FtpMode { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(15);
        public string SshHostKeyFingerprint { get; set; }
        public string SshPrivateKeyPath { get; set; }
        public string PrivateKeyPassphrase { get; set; }

        /// <summary>Reads protocol, user, password, host and port from a URL such as ftp://user:pass@host:21/.</summary>
        public void ParseUrl(string url)
        {
            var uri = new Uri(url);
            switch (uri.Scheme.ToLowerInvariant())
            {
                case "ftp": Protocol = Protocol.Ftp; break;
                case "ftps": Protocol = Protocol.Ftp; FtpSecure = FtpSecure.Implicit; break;
                case "ftpes": Protocol = Protocol.Ftp; FtpSecure = FtpSecure.Explicit; break;
                case "sftp": Protocol = Protocol.Sftp; break;
                case "scp": Protocol = Protocol.Scp; break;
                default: throw new ArgumentException("Unknown protocol " + uri.Scheme);
            }
            HostName = uri.Host;
            if (!uri.IsDefaultPort && uri.Port > 0) PortNumber = uri.Port;
            if (!string.IsNullOrEmpty(uri.UserInfo))
            {
                string[] parts = uri.UserInfo.Split(new[] { ':' }, 2);
                UserName = Uri.UnescapeDataString(parts[0]);
                if (parts.Length > 1) Password = Uri.UnescapeDataString(parts[1]);
            }
        }
    }

    public sealed class TransferOptions { }

    public sealed class TransferOperationResult
    {
        public bool IsSuccess { get; internal set; }
        internal Exception Failure { get; set; }

        /// <summary>Throws what made the transfer fail; does nothing when it succeeded.</summary>
        public void Check()
        {
            if (!IsSuccess) throw Failure;
        }
    }
}
