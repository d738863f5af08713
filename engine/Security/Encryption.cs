using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZALBEFEN.DataSync.Security
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) encryption of connection strings, settings and buffered messages. The
    /// key is derived (PBKDF2, SHA-1, 10000 rounds) from the password and the salt; callers pass
    /// null for the password, which selects this class's own passphrase, so the manager, the agent
    /// and the engine read each other's data.
    /// </summary>
    public static class Encryption
    {
        private const string DefaultPassphrase = "ZALBEFEN.DataSync.Security.Encryption/local-store";
        private const int Iterations = 10000;
        private const int SaltSize = 16;

        public static byte[] GenerateSalt(int size)
        {
            byte[] salt = new byte[size];
            using (var rng = new RNGCryptoServiceProvider())
                rng.GetBytes(salt);
            return salt;
        }

        public static byte[] Encrypt(string plainText, byte[] salt, string password)
        {
            if (plainText == null) return null;
            using (Aes aes = CreateAes(salt, password))
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    cs.Write(data, 0, data.Length);
                }
                return ms.ToArray();
            }
        }

        public static string Decrypt(byte[] cipher, byte[] salt, string password)
        {
            if (cipher == null) return null;
            using (Aes aes = CreateAes(salt, password))
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    cs.Write(cipher, 0, cipher.Length);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Encrypts the text with a fresh salt and returns salt and cipher as one base64 string.
        /// key and iv (either may be null) make up the password.
        /// </summary>
        public static string EncryptBase64(string data, string key, string iv)
        {
            if (data == null) return null;
            byte[] salt = GenerateSalt(SaltSize);
            byte[] cipher = Encrypt(data, salt, Password(key, iv));
            byte[] all = new byte[salt.Length + cipher.Length];
            Buffer.BlockCopy(salt, 0, all, 0, salt.Length);
            Buffer.BlockCopy(cipher, 0, all, salt.Length, cipher.Length);
            return Convert.ToBase64String(all);
        }

        public static string DecryptBase64(string data, string key, string iv)
        {
            if (data == null) return null;
            byte[] all = Convert.FromBase64String(data);
            if (all.Length < SaltSize) throw new CryptographicException("The encrypted text is too short.");
            byte[] salt = new byte[SaltSize];
            byte[] cipher = new byte[all.Length - SaltSize];
            Buffer.BlockCopy(all, 0, salt, 0, SaltSize);
            Buffer.BlockCopy(all, SaltSize, cipher, 0, cipher.Length);
            return Decrypt(cipher, salt, Password(key, iv));
        }

        private static string Password(string key, string iv)
        {
            return (string.IsNullOrEmpty(key) ? DefaultPassphrase : key) + (iv ?? "");
        }

        private static Aes CreateAes(byte[] salt, string password)
        {
            if (salt == null || salt.Length < 8) throw new ArgumentException("The salt must hold at least 8 bytes.", nameof(salt));
            using (var kdf = new Rfc2898DeriveBytes(string.IsNullOrEmpty(password) ? DefaultPassphrase : password, salt, Iterations))
            {
                Aes aes = Aes.Create();
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = kdf.GetBytes(32);
                aes.IV = kdf.GetBytes(16);
                return aes;
            }
        }
    }
}
