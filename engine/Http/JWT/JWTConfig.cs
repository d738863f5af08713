using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json.Linq;

namespace ZALBEFEN.DataSync.Http.JWT
{
    /// <summary>
    /// The JWT a session connection signs and sends to its login call (the {jwt} placeholder),
    /// saved as the connection's "jwt" node.
    /// </summary>
    public class JWTConfig
    {
        public string Issuer { get; set; }
        public string Subject { get; set; }
        public string Audience { get; set; }
        /// <summary>
        /// Extra claims as a JSON object, e.g. {"scope":"read"}.
        /// </summary>
        public string Claims { get; set; }
        public int ExpiresInSeconds { get; set; } = 3600;
        /// <summary>
        /// HS256, HS384 or HS512 sign with Secret; RS256, RS384 or RS512 with the private key of
        /// the PFX file CertificateFile.
        /// </summary>
        public string Algorithm { get; set; } = "HS256";
        public string Secret { get; set; }
        public string CertificateFile { get; set; }
        public string CertificatePassword { get; set; }

        public string BuildJWTToken(out SecurityToken token)
        {
            string alg = (Algorithm ?? "HS256").ToUpper();
            SigningCredentials credentials;
            if (alg.StartsWith("RS"))
            {
                var cert = new X509Certificate2(CertificateFile, CertificatePassword, X509KeyStorageFlags.Exportable);
                credentials = new SigningCredentials(new X509SecurityKey(cert), alg);
            }
            else
                credentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Secret ?? "")), alg);

            var claims = new List<Claim>();
            if (!string.IsNullOrEmpty(Subject))
                claims.Add(new Claim(JwtRegisteredClaimNames.Sub, Subject));
            if (!string.IsNullOrEmpty(Claims))
            {
                foreach (var p in JObject.Parse(Claims).Properties())
                    claims.Add(new Claim(p.Name, p.Value.ToString()));
            }

            DateTime now = DateTime.UtcNow;
            var jwt = new JwtSecurityToken(Issuer, Audience, claims, now, now.AddSeconds(ExpiresInSeconds), credentials);
            token = jwt;
            return new JwtSecurityTokenHandler().WriteToken(jwt);
        }
    }
}
