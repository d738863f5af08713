/*
 * Keeps settings in a file of encrypted text holding JSON. DataZenSyncSettings loads that file
 * into a BaseEnzoSyncSettings object when it is constructed, and Save writes it back.
 * EnzoSyncSettings holds two values in the .NET per-user application settings store instead.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using ZALBEFEN.DataSync.Security;

namespace TelroVan
{
    /// <summary>
    /// JSON shape of the settings file. Properties missing from the JSON keep their defaults, which
    /// are null for lists and strings and false for the flag.
    /// </summary>
    public class BaseEnzoSyncSettings
    {
        public bool BypassUpgradeChecks { get; set; }

        public List<string> SyncAgents { get; set; }

        public string DefaultSyncPath { get; set; }

        public string DefaultPGPPath { get; set; }

        public string DefaultDLQPath { get; set; }

        public string DefaultOpenAPIFolder { get; set; }

        public List<System.Collections.Generic.KeyValuePair<string, string>> CustomAPIs { get; set; }
    }
    /// <summary>
    /// Not linked to the file-backed settings. Values are stored through ApplicationSettingsBase
    /// under the same key as the property name.
    /// </summary>
    public class EnzoSyncSettings : System.Configuration.ApplicationSettingsBase
    {
        [UserScopedSetting()]
        public List<string> SyncAgents
        {
            get
            {
                // The settings provider finds the value by this indexer key, so the key must match
                // the property name.
                return ((System.Collections.Generic.List<string>)(this["SyncAgents"]));
            }
            set
            {
                this["SyncAgents"] = value;
            }
        }

        [UserScopedSetting()]
        public List<System.Collections.Generic.KeyValuePair<string, string>> CustomAPIs
        {
            get
            {
                return ((System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>)(this["CustomAPIs"]));
            }
            set
            {
                this["CustomAPIs"] = value;
            }
        }
    }
    public class DataZenSyncSettings
    {
        public string SettingsFile { get; private set; }

        public BaseEnzoSyncSettings Settings { get; private set; }

        private string _defaultFile = "settingsmgr.enzo";

        public DataZenSyncSettings()
        {
            // Without a debugger the file sits in the registered app folder. With one, the bare
            // name resolves against the working directory.
            if (!Debugger.IsAttached)
            {
                SettingsFile = Path.Combine(Registration.DataZenAppFolder, _defaultFile);
            }
            else
            {
                SettingsFile = _defaultFile;
            }
            Load();
        }

        public DataZenSyncSettings(string settingsFile)
        {
            SettingsFile = settingsFile;
            Load();
        }

        private void Load()
        {
            try
            {
                if (File.Exists(SettingsFile))
                {
                    string encryptedText = File.ReadAllText(SettingsFile);
                    // An empty file leaves Settings null, so the fallback below supplies defaults.
                    if (encryptedText.Length > 0)
                    {
                        string jsonString = Encryption.DecryptBase64(encryptedText, null, null);
                        Settings = JsonConvert.DeserializeObject<BaseEnzoSyncSettings>(jsonString);
                    }
                }

                Settings = Settings ?? new BaseEnzoSyncSettings();
            }
            catch
            {
                // Errors in reading, decrypting or parsing are swallowed, so a corrupt file yields
                // empty defaults that the next Save writes over.
                Settings = Settings ?? new BaseEnzoSyncSettings();
            }
        }

        /// <summary>
        /// Encrypts the whole serialized Settings the way Load expects and replaces the file. Write
        /// errors reach the caller.
        /// </summary>
        public void Save()
        {
            try
            {
                string jsonString = JsonConvert.SerializeObject(Settings);
                string encryptedText = Encryption.EncryptBase64(jsonString, null, null);
                File.WriteAllText(SettingsFile, encryptedText);
            }
            finally
            {

            }
        }
    }
}
