using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Security;
using System;
using System.IO;

namespace BriteVio.PGP
{
    /// <summary>
    /// OpenPGP file encryption for change packages (Portable.BouncyCastle): a package is encrypted
    /// with a public key file and decrypted with the matching secret key file and its passphrase.
    /// Key files may be armored or binary key rings.
    /// </summary>
    public static class EnzoPGP
    {
        /// <summary>
        /// The compressed literal packet is built whole in memory so its length can be passed to
        /// the encryptor. The input file is therefore held in memory in full.
        /// </summary>
        public static void EncryptFile(string inFile, string publicKeyFile, string outFile, bool armor = false, bool withIntegrityCheck = true)
        {
            PgpPublicKey key;
            using (Stream keyIn = File.OpenRead(publicKeyFile))
                key = ReadPublicKey(keyIn);

            using (Stream fileOut = File.Create(outFile))
            {
                // With armor on, the armored stream wraps fileOut, and everything below writes
                // through it.
                Stream output = armor ? new ArmoredOutputStream(fileOut) : fileOut;
                byte[] literal;
                using (var bOut = new MemoryStream())
                {
                    var comData = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip);
                    using (Stream cos = comData.Open(bOut))
                    {
                        var lData = new PgpLiteralDataGenerator();
                        var fi = new FileInfo(inFile);
                        using (Stream pOut = lData.Open(cos, PgpLiteralData.Binary, fi.Name, fi.Length, fi.LastWriteTime))
                        using (Stream fIn = File.OpenRead(inFile))
                            fIn.CopyTo(pOut);
                    }
                    // Closing the generator finishes the compressed packet before bOut is read.
                    comData.Close();
                    literal = bOut.ToArray();
                }

                // Packages are always AES-256. withIntegrityCheck adds the check that DecryptFile
                // verifies.
                var encGen = new PgpEncryptedDataGenerator(SymmetricKeyAlgorithmTag.Aes256, withIntegrityCheck, new SecureRandom());
                encGen.AddMethod(key);
                using (Stream cOut = encGen.Open(output, literal.Length))
                    cOut.Write(literal, 0, literal.Length);
                // Disposing the armored stream writes its closing lines before the file is closed.
                if (armor) output.Dispose();
            }
        }

        /// <summary>
        /// Uses the first recipient entry whose key id is in keyFile. A wrong passphrase makes
        /// ExtractPrivateKey throw.
        /// </summary>
        public static void DecryptFile(string inFile, string keyFile, char[] passPhrase, string outFile)
        {
            using (Stream input = File.OpenRead(inFile))
            using (Stream keyIn = File.OpenRead(keyFile))
            {
                PgpObjectFactory pgpF = new PgpObjectFactory(PgpUtilities.GetDecoderStream(input));
                PgpObject o = pgpF.NextPgpObject();
                // The first object can be a marker packet, so the encrypted list may come second.
                PgpEncryptedDataList enc = o as PgpEncryptedDataList ?? (PgpEncryptedDataList)pgpF.NextPgpObject();

                PgpSecretKeyRingBundle pgpSec = new PgpSecretKeyRingBundle(PgpUtilities.GetDecoderStream(keyIn));
                PgpPrivateKey sKey = null;
                PgpPublicKeyEncryptedData pbe = null;
                foreach (PgpPublicKeyEncryptedData pked in enc.GetEncryptedDataObjects())
                {
                    PgpSecretKey secret = pgpSec.GetSecretKey(pked.KeyId);
                    if (secret != null)
                    {
                        sKey = secret.ExtractPrivateKey(passPhrase);
                        pbe = pked;
                        break;
                    }
                }
                if (sKey == null) throw new PgpException("The secret key for this package is not in " + keyFile);

                using (Stream clear = pbe.GetDataStream(sKey))
                {
                    PgpObjectFactory plainFact = new PgpObjectFactory(clear);
                    PgpObject message = plainFact.NextPgpObject();
                    // Only one level of compression is unwrapped.
                    if (message is PgpCompressedData)
                        message = new PgpObjectFactory(((PgpCompressedData)message).GetDataStream()).NextPgpObject();
                    if (!(message is PgpLiteralData))
                        throw new PgpException("The package holds no literal data.");

                    using (Stream unc = ((PgpLiteralData)message).GetInputStream())
                    using (Stream fOut = File.Create(outFile))
                        unc.CopyTo(fOut);

                    // The check can run only after the whole stream is read, so outFile is already
                    // written when it fails.
                    if (pbe.IsIntegrityProtected() && !pbe.Verify())
                        throw new PgpException("The package failed its integrity check.");
                }
            }
        }

        /// <summary>
        /// Returns the first encryption-capable key across all rings and throws when there is none.
        /// </summary>
        private static PgpPublicKey ReadPublicKey(Stream input)
        {
            var bundle = new PgpPublicKeyRingBundle(PgpUtilities.GetDecoderStream(input));
            foreach (PgpPublicKeyRing ring in bundle.GetKeyRings())
                foreach (PgpPublicKey k in ring.GetPublicKeys())
                    if (k.IsEncryptionKey) return k;
            throw new ArgumentException("No encryption key in the public key file.");
        }
    }
}
