/*
 * Validates fixed-length license key strings and reads the fields packed into them, and also
 * offers encryption and hex conversion helpers. A key is a 16-character serial, then a payload
 * whose width depends on the total key length, then an 8-character check value. Payload slices are
 * parsed as hexadecimal into issue date, validity days, user count and a flag. IsValid hashes
 * serial plus payload, with Product appended when it is set, and compares the result with the
 * check value, so Product must be assigned before validating. IsActive combines that check with
 * the evaluation expiry computed by DaysLeft.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;

namespace ZALBEFEN.License
{
    public class EnzoLicense
    {
        protected const string defaultPassphrase = "PLACEHOLDER_PASSPHRASE";
        internal string _key = "";

        internal EnzoLicense() { }
        internal EnzoLicense(string key) { _key = key; }

        internal string Key { get { return _key; } set { _key = value; } }
        /// <summary>
        /// The payload always starts at index 16: a 39-character key gives 15 characters (16–30), a
        /// 38-character key gives 14 (16–29), and any other key longer than 30, such as a
        /// 34-character key, gives 10 (16–25).
        /// </summary>
        internal string Payload { get {
                if (_key.Length == 39)
                    return _key.Substring(16, 15);
                else if (_key.Length == 38)
                    return _key.Substring(16, 14);
                else if (_key.Length > 30)
                    return _key.Substring(16, 10);
                else
                    return ""; } }
        /// <summary>
        /// Payload characters 6–9 are read as hex, minus 123; for example "00E7" is 231, giving
        /// 108. A parse failure, or a field of 123 or less, yields 0 or below, which IsEvaluation
        /// treats as a key without expiry.
        /// </summary>
        internal int DaysValid { get { int d = 0; try { d = Int32.Parse(Payload.Substring(6, 4), System.Globalization.NumberStyles.HexNumber); d -= 123; } catch { } return d; } }
        internal int DaysLeft
        {
            get
            {
                int encryptdate;
                int encryptyear;
                DateTime sysDate;
                int encrypt_days;
                int believe_days;
                int ret_days;
                try
                {
                    encryptdate = Int32.Parse(Payload.Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
                    // Characters 4–5 are read as hex and shifted: "16" is 22, giving year 2002.
                    encryptyear = 2000 + Int32.Parse(Payload.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) - 20;
                    sysDate = DateTime.Now;
                    // Days are counted as year*365 plus the date field, with leap days ignored.
                    // For example, year 2002 with date 100, checked on day 130 of 2002, has 30
                    // days elapsed; with DaysValid 60, DaysLeft is 30.
                    encrypt_days = encryptyear * 365 + encryptdate;
                    believe_days = DaysValid - ((sysDate.Year * 365 + sysDate.DayOfYear) - encrypt_days);
                    ret_days = believe_days;
                }
                catch
                {
                    ret_days = 0;
                }
                return ret_days;
            }
        }
        internal int UserCount
        {
            get
            {
                int result;
                try
                {
                    // A 10-character payload has no user count field, so the count is reported as
                    // 0.
                    if (Payload.Length <= 10) return 0;
                    int count = Int32.Parse(Payload.Substring(10, 4), System.Globalization.NumberStyles.HexNumber);
                    result = count;
                }
                catch
                {
                    result = 0;
                }
                return result;
            }
        }
        internal bool IsActive
        {
            get
            {
                if (!IsValid) return false;
                // Non-evaluation keys never expire, so only evaluation keys reach the DaysLeft
                // test.
                if (!IsEvaluation) return true;
                if (DaysLeft <= 0) return false;
                else return true;
            }
        }
        internal bool IsValid
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_key)) return false;
                // Only lengths 34, 38 and 39 are accepted; the check value is the last 8
                // characters of each of these layouts.
                if (_key.Length != 34 && Key.Length != 38 && Key.Length != 39) return false;
                string serial = _key.Substring(0, 16);
                string check;
                if (Key.Length == 34)
                    check = _key.Substring(26, 8);
                else if (Key.Length == 38)
                    check = _key.Substring(30, 8);
                else
                    check = _key.Substring(31, 8);
                string check1;
                if (string.IsNullOrWhiteSpace(Product))
                {
                    // The hash is rendered as uppercase hex without dashes and cut to its first 8
                    // characters, which must match the key's check value exactly.
                    check1 = BitConverter.ToString(System.Security.Cryptography.HashAlgorithm.Create().ComputeHash(System.Text.Encoding.ASCII.GetBytes(serial + Payload))).Replace("-", "").Remove(8);
                }
                else
                {
                    check1 =  BitConverter.ToString(System.Security.Cryptography.HashAlgorithm.Create().ComputeHash(System.Text.Encoding.ASCII.GetBytes(serial + Payload + Product))).Replace("-", "").Remove(8);
                }
                return (check1 == check);
            }
        }
        internal string Product { get; set; }
        internal string Flag { get {
                string result = "0";
                try
                {
                    if (Payload.Length <= 10) return "0";
                    // Only a 15-character payload has index 14. For a 14-character payload,
                    // Substring throws, the exception is swallowed and "0" is returned.
                    result = Payload.Substring(14, 1);
                }
                catch
                { }
                return result; } }
        internal bool IsEvaluation { get { return DaysValid > 0; } }

        /// <summary>
        /// The 8 random bytes are drawn from RandomNumberGenerator with zero excluded.
        /// </summary>
        protected internal byte[] CreateSalt()
        {
            byte[] bytes = new byte[8];
            RandomNumberGenerator rng =  RandomNumberGenerator.Create();
            rng.GetNonZeroBytes(bytes);
            return bytes;
        }

        /// <summary>
        /// Text and passphrase are both converted as UTF-16 bytes, and the passphrase bytes become
        /// the cipher key directly. The salt is passed through as the IV, so the caller must keep
        /// it alongside the returned ciphertext.
        /// </summary>
        internal byte[] Encrypt(string toEncrypt, byte[] salt)
        {
            byte[] payload = Encoding.Unicode.GetBytes(toEncrypt);
            byte[] hash = Encoding.Unicode.GetBytes(defaultPassphrase);
            byte[] encrypted = Encrypt(payload, hash, salt);
            return encrypted;
        }
        internal byte[] Encrypt(byte[] payload, byte[] hash, byte[] iv)
        {
            Rijndael cipher = new RijndaelManaged();
            cipher.Padding = PaddingMode.PKCS7;
            cipher.Mode = CipherMode.CBC;
            cipher.Key = hash;
            cipher.IV = iv;
            MemoryStream ms = new MemoryStream();
            RijndaelManagedTransform encryptor = (RijndaelManagedTransform)cipher.CreateEncryptor();
            CryptoStream cs = new CryptoStream(ms,
               encryptor, CryptoStreamMode.Write);
            cs.Write(payload, 0, payload.Length);
            // FlushFinalBlock writes the final PKCS7-padded block; ms.ToArray still works after
            // the streams are closed.
            cs.FlushFinalBlock();
            cs.Close();
            return ms.ToArray();
        }

        internal string Bytes2Hex(byte[] bytes)
        {
            if (bytes == null) throw new ArgumentNullException("bytes");
            if (bytes.Length == 0) throw new ArgumentOutOfRangeException("bytes", "The value must be greater than 0 bytes.");
            System.Text.StringBuilder builder = new System.Text.StringBuilder(bytes.Length * 2);
            // Each byte becomes two uppercase hex digits, so {0x0F, 0xA0} becomes "0FA0".
            for (int i = 0; i < bytes.Length; i++) builder.Append(bytes[i].ToString("X2", System.Globalization.CultureInfo.CurrentCulture));
            return builder.ToString();
        }
        internal byte[] Hex2Bytes(string hexadecimalNumber)
        {
            if (string.IsNullOrEmpty(hexadecimalNumber)) throw new System.ArgumentNullException("hexadecimalNumber");
            // The input is upper-cased first, so lowercase digits and a "0x" prefix are accepted;
            // "0x0f99" becomes {0x0F, 0x99}.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(hexadecimalNumber.ToUpper(System.Globalization.CultureInfo.CurrentCulture));
            if (builder[0].Equals('0') && builder[1].Equals('X')) builder.Remove(0, 2);
            // An odd digit count cannot be split into whole bytes, so it is rejected before
            // parsing.
            if (builder.Length % 2 != 0) throw new System.ArgumentException("String must represent a valid hexadecimal (e.g. : 0F99DD)");
            byte[] result = new byte[builder.Length / 2];
            try
            {
                for (int i = 0; i < result.Length; i++)
                {
                    int currentDigit = i * 2;
                    result[i] = Convert.ToByte(builder.ToString(currentDigit, 2), 16);
                }
            }
            catch (System.FormatException exception) { throw new System.ArgumentException("String must represent a valid hexadecimal (e.g. : 0F99DD)", exception); }
            return result;
        }

    }
}
