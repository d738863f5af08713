using System;

namespace Tests.Engine.Connectors
{
    /// <summary>Addresses of the local services (.ci/services.sh starts them on loopback).</summary>
    static class Services
    {
        /// <summary>
        /// An empty variable counts as unset and falls back to the default.
        /// </summary>
        static string Env(string name, string fallback) => string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name)) ? fallback : Environment.GetEnvironmentVariable(name);

        public static string RabbitMQHost => Env("RABBITMQ_HOST", "127.0.0.1");
        public static string MotoUrl => Env("MOTO_URL", "http://127.0.0.1:5050");
        public static string AzuriteBlobUrl => Env("AZURITE_BLOB_URL", "http://127.0.0.1:10000/devstoreaccount1");
        public static string FtpUri => Env("FTP_URI", "ftp://127.0.0.1:2121/");
        public static string FtpUser => Env("FTP_USER", "ftptest");
        public static string FtpPassword => Env("FTP_PASSWORD", "ftptest");
        /// <summary>
        /// Doubled braces in the interpolated string emit literal ones, e.g. Driver={MariaDB
        /// Unicode}.
        /// </summary>
        public static string MariaDb => $"Driver={{{Env("MARIADB_ODBC_DRIVER", "MariaDB Unicode")}}};Server={Env("MARIADB_HOST", "127.0.0.1")};Port={Env("MARIADB_PORT", "3306")};Database={Env("MARIADB_DATABASE", "telrovan_test")};Uid={Env("MARIADB_USER", "telrovan")};Pwd={Env("MARIADB_PASSWORD", "telrovan")};";

        /// <summary>
        /// The first 12 hex characters of a hyphen-free GUID, e.g. "h3q" plus 12 gives 15
        /// characters.
        /// </summary>
        public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 12);
    }
}
