using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZALBEFEN.License
{
    /// <summary>
    /// A licence key with its checks (EnzoLicense), plus the reading of the licence file the agent
    /// serves and the hash that signs registration requests. It only reads keys; it makes none.
    /// </summary>
    public class EnzoLicenseManager : EnzoLicense
    {
        public EnzoLicenseManager(string key) : base(key) { }

        /// <summary>
        /// Hex SHA-256 of the UTF-8 text, sent with a registration request so the server can
        /// tell the fields arrived unchanged.
        /// </summary>
        public static string GenerateHash(string data)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(data ?? ""))).Replace("-", "");
            }
        }

        /// <summary>
        /// A licence file is text: the first non-empty line is the licence key, the second the
        /// products it covers separated by ';' (for example "SyncSource;SyncTarget;enterprise");
        /// further lines (such as the licensee's e-mail) are free text.
        /// </summary>
        public class LicenseFileInfo
        {
            public string LicenseKey { get; set; }

            public string Products { get; set; }

            public static LicenseFileInfo Parse(string licenseFile)
            {
                string[] lines = (licenseFile ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
                if (lines.Length == 0)
                    throw new FormatException("The licence file is empty.");
                return new LicenseFileInfo
                {
                    LicenseKey = lines[0],
                    Products = lines.Length > 1 ? lines[1] : ""
                };
            }
        }
    }
}
