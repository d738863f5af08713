/*
 * Sends registration data to a remote HTTP service and keeps a local marker of a completed user
 * registration. Each request method builds a labelled text from its inputs and hashes it with
 * EnzoLicenseManager.GenerateHash. It then POSTs a JSON body with the fields and that hash to
 * RegistrationBaseUri plus an endpoint name, with the functions key as a header. RegisterUser also
 * writes the encrypted JSON to registration.txt under DataZenAppFolder, and
 * HasRegisteredPreviously checks only for that file.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using ZALBEFEN.DataSync.Security;
using ZALBEFEN.License;
using System.Dynamic;
using Newtonsoft.Json;
namespace TelroVan
{
    class Registration
    {
        /// <summary>
        /// Sent as the x-functions-key header on every request below.
        /// </summary>
        readonly string AZ_KEY = "<functions-key>";
        // Base of the registration functions; set with the appSettings key "RegistrationBaseUri"
        // (or the environment variable REGISTRATION_BASEURI) to point a run at a stand-in.
        internal static string RegistrationBaseUri { get; set; } = System.Configuration.ConfigurationManager.AppSettings["RegistrationBaseUri"]
            ?? Environment.GetEnvironmentVariable("REGISTRATION_BASEURI") ?? "http://127.0.0.1:9580/api/";
        internal Registration()
        {

        }

        internal static string ExtractEmailFromLicenseFile(string licenseKey)
        {
            string email = null;
            var lines = licenseKey.Split('\n');
            foreach (string line in lines)
            {
                if (line.Contains("@") && line.Contains("."))
                {
                    email = line.Trim();
                    break;
                }
            }

            return email;
        }

        internal void RegisterLicenseKey(string email, string licenseFile)
        {
            // The parsed key feeds both the license manager, which reports evaluation status, and
            // the key field of the request.
            ZALBEFEN.License.EnzoLicenseManager.LicenseFileInfo fi = ZALBEFEN.License.EnzoLicenseManager.LicenseFileInfo.Parse(licenseFile);
            EnzoLicenseManager lm = new EnzoLicenseManager(fi.LicenseKey);
            string licenseKey = fi.LicenseKey;
            // These defaults describe a permanent key; for an evaluation key, validFor becomes the
            // manager's day count.
            string licType = "permanent";
            string validFor = "0";
            if (lm.IsEvaluation)
            {
                licType = "evaluation";
                validFor = lm.DaysValid.ToString();
            }

            // The edition comes from a case-insensitive substring search of the whole license
            // file. The first match in the order enterprise, advanced, professional wins, so a
            // file containing both ";enterprise" and ";advanced" reports enterprise, and a file
            // with neither gives standard.
            string edition = "standard";
            if (licenseFile.ToLower().Contains(";enterprise"))
                edition = "enterprise";
            else if (licenseFile.ToLower().Contains(";advanced"))
                edition = "advanced";
            else if (licenseFile.ToLower().Contains(";professional"))
                edition = "professional";



            // The hash uses the email as passed, before the Trim applied to json.email below.
            string datastring2 = "Email: {0}\r\nLicense Key: {1}";
            datastring2 = String.Format(datastring2, email, licenseKey);

            string hash = EnzoLicenseManager.GenerateHash(datastring2);

            string server = RegistrationBaseUri + "RegisterLicenseKey";
            // This setting is process-wide, so it also applies to every later connection the
            // process makes.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            dynamic json = new ExpandoObject();
            json.email = email.Trim();
            json.licenseKey = licenseKey;
            json.licenseFile = licenseFile;
            json.edition = edition;
            json.licType = licType;
            json.validFor = validFor;
            json.hash = hash;
            string js = JsonConvert.SerializeObject(json);
            using (var wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;
                wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                wc.Headers.Add("x-functions-key", AZ_KEY);
                // UploadString throws a WebException on a non-success status, so a rejected
                // request reaches the caller as an exception.
                var response = wc.UploadString(new Uri(server), "POST", js);

            }

        }



        /// <summary>
        /// Returns the TelroVan folder under LocalApplicationData and creates it on first access.
        /// Creation errors are swallowed, so the path is returned even if the folder could not be
        /// made.
        /// </summary>
        public static string DataZenAppFolder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TelroVan");
                try
                {
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                }
                catch { }
                return folder;
            }
        }

        internal void RegisterUser(string fullName, string email, string company, string phone, string title)
        {
            // The labels and field order here make up the hashed text, so changing either changes
            // the hash sent with the request.
            string datastring = "Full Name: {0}\r\nEmail: {1}\r\nCompany: {2}\r\nPhone: {3}\r\nTitle: {4}";
            datastring = String.Format(datastring, fullName, email, company, phone, title);

            string hash = EnzoLicenseManager.GenerateHash(datastring);

            string server = RegistrationBaseUri + "RegisterDataZen";
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            dynamic json = new ExpandoObject();
            json.fullName = fullName;
            json.email = email;
            json.company = company;
            json.phone = phone;
            json.title = title;
            json.hash = hash;

            string js = JsonConvert.SerializeObject(json);
            string response;
            using (var wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                wc.Headers.Add("x-functions-key", AZ_KEY);
                response = wc.UploadString(server, js);
            }


            // This file is written only after the request returns without throwing. Its content is
            // the same JSON that was sent, encrypted to Base64.
            string registrationFilePath = Path.Combine(DataZenAppFolder, "registration.txt");
            string encryptedRegistration = ZALBEFEN.DataSync.Security.Encryption.EncryptBase64(js, null, null);
            File.WriteAllText(registrationFilePath, encryptedRegistration);
            return;

        }

        /// <summary>
        /// Only the presence of the file is checked; its content is never decrypted or read.
        /// </summary>
        internal bool HasRegisteredPreviously()
        {
            string registrationFilePath = Path.Combine(DataZenAppFolder, "registration.txt");
            if (File.Exists(registrationFilePath))
            {
                return true;
            }
            return false;
        }


        internal bool IsEmailRegistered(string email)
        {
            string server = RegistrationBaseUri + "IsEmailRegistered";
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            string datastring = "Email: {0}";
            datastring = String.Format(datastring, email);

            string hash = EnzoLicenseManager.GenerateHash(datastring);




            dynamic json = new ExpandoObject();
            json.email = email;
            json.hash = hash;
            string js = JsonConvert.SerializeObject(json);
            using (var wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                wc.Headers.Add("x-functions-key", AZ_KEY);

                string response = wc.UploadString(server, js);
                // The reply is compared case-insensitively with "yes". Any other body, including
                // one with whitespace or quotes, returns false.
                if (response.ToLower() == "yes")
                {

                    return true;
                }
            }

            return false;
        }
    }
}
