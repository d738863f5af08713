using System.Security.Cryptography;
using Xunit;
using ZALBEFEN.DataSync.Security;

namespace Tests.Engine
{
    public class EncryptionTests
    {
        [Fact]
        public void RoundTripsWithItsOwnKeyAndWithASalt()
        {
            string text = "Driver={MariaDB};Server=127.0.0.1;Pwd=p@ss;";
            // With a null key the class uses its own key; a new salt per call makes two
            // encryptions of the same text differ.
            string b64 = Encryption.EncryptBase64(text, null, null);
            Assert.NotEqual(text, b64);
            Assert.NotEqual(b64, Encryption.EncryptBase64(text, null, null)); // fresh salt each time
            Assert.Equal(text, Encryption.DecryptBase64(b64, null, null));

            // A salt passed separately must be given again, unchanged, to Decrypt.
            byte[] salt = Encryption.GenerateSalt(16);
            byte[] cipher = Encryption.Encrypt(text, salt, null);
            Assert.Equal(text, Encryption.Decrypt(cipher, salt, null));
        }

        [Fact]
        public void AnotherKeyOrSaltDoesNotDecrypt()
        {
            // A wrong key usually fails on the padding; now and then the padding happens to fit, but never the text.
            string b64 = Encryption.EncryptBase64("secret", "key-a", null);
            // DecryptOrNull turns a CryptographicException into null, so a padding failure and
            // wrong text both count as not decrypting.
            Assert.NotEqual("secret", DecryptOrNull(() => Encryption.DecryptBase64(b64, "key-b", null)));

            byte[] cipher = Encryption.Encrypt("secret", Encryption.GenerateSalt(16), null);
            // A second, freshly generated salt stands in for the wrong one.
            Assert.NotEqual("secret", DecryptOrNull(() => Encryption.Decrypt(cipher, Encryption.GenerateSalt(16), null)));
        }

        private static string DecryptOrNull(System.Func<string> decrypt)
        {
            try { return decrypt(); }
            catch (CryptographicException) { return null; }
        }
    }
}
