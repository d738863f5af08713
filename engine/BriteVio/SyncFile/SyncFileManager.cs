using BriteVio.PGP;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources.Engines.CDC;

namespace BriteVio.SyncFile
{
    /// <summary>
    /// Writes the change package of a reader run (the staged batches, read from their stage files,
    /// with the job, strategy and schema) and reads it back for writers. A package is a JSON
    /// CDCPackageWrapper_V1 around the binary-serialized CDCPackage_V1a, PGP-encrypted when a
    /// key file is given.
    /// </summary>
    public static class SyncFileManager
    {
        public const string PackageVersion = "V1a";

        /// <summary>
        /// Writes the package to fileOut (a new file in the temp folder when null) and returns its
        /// path. Each batch's data is the content of its stage file (Path); a batch without one
        /// gets an empty block. With encKeyFile (a PGP public key) the file is encrypted.
        /// </summary>
        public static string CreateFile(string jobKey, string executionId, bool resync, string upsertCols, SyncStrategy strategy,
            Dictionary<string, StgOperationStatus> dataStores, string encKeyFile, string fileOut, DataTable schema, string sourceObject,
            CDCSourceSettings cdcSettings)
        {
            var package = new CDCPackage_V1a()
            {
                ExecutionId = executionId,
                CreatedOn = DateTime.UtcNow,
                JobKey = jobKey,
                Strategy = strategy.ToString(),
                UpsertColumns = upsertCols,
                FullSync = resync,
                Schema = schema,
                SourceObject = sourceObject,
                CDCSettings = cdcSettings,
                Operations = (dataStores ?? new Dictionary<string, StgOperationStatus>()).Values.Select(s => new StgOperationStatusSummary_V1a()
                {
                    Key = s.Key,
                    Category = s.Category,
                    RecordsAvailable = s.RecordsAvailable,
                    IsDeletedOp = s.IsDeletedOp
                }).ToArray(),
                Content = new Dictionary<string, byte[]>()
            };
            if (package.Schema != null && string.IsNullOrEmpty(package.Schema.TableName)) package.Schema.TableName = "Schema";
            if (dataStores != null)
                foreach (var kv in dataStores)
                {
                    string path = kv.Value.Path;
                    package.Content[kv.Value.Key ?? kv.Key] = !string.IsNullOrEmpty(path) && File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
                }

            byte[] binary;
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, package);
                binary = ms.ToArray();
            }
            string json = JsonConvert.SerializeObject(new CDCPackageWrapper_V1() { Version = PackageVersion, Package = binary });

            if (string.IsNullOrEmpty(fileOut))
                fileOut = Path.Combine(Path.GetTempPath(), (jobKey ?? "job") + "_" + executionId + "_" + DateTime.UtcNow.Ticks + ".pkg");

            if (string.IsNullOrEmpty(encKeyFile))
            {
                File.WriteAllText(fileOut, json);
            }
            else
            {
                string tmp = Path.GetTempFileName();
                try
                {
                    File.WriteAllText(tmp, json);
                    EnzoPGP.EncryptFile(tmp, encKeyFile, fileOut);
                }
                finally
                {
                    try { File.Delete(tmp); } catch { }
                }
            }
            return fileOut;
        }

        /// <summary>
        /// Reads the whole package. An encrypted package needs the PGP secret key file and its
        /// passphrase.
        /// </summary>
        public static CDCPackage_V1a LoadFile(string file, string encKeyFile, string pwd)
        {
            string json = ReadText(file, encKeyFile, pwd);
            var wrapper = JsonConvert.DeserializeObject<CDCPackageWrapper_V1>(json);
            if (wrapper?.Package == null) throw new InvalidDataException("The file is not a change package: " + file);

            var bf = new BinaryFormatter();
            bf.Binder = new DBUtility.AllowAllAssemblyVersionsDeserializationBinder();
            using (var ms = new MemoryStream(wrapper.Package))
            {
                var package = bf.Deserialize(ms) as CDCPackage_V1a;
                if (package == null) throw new InvalidDataException("The file holds no V1a change package: " + file);
                return package;
            }
        }

        /// <summary>
        /// The data block of one stage key; an empty array when the batch had no rows.
        /// </summary>
        public static byte[] LoadData(string file, string key, string encKeyFile, string pwd)
        {
            var package = LoadFile(file, encKeyFile, pwd);
            if (package.Content == null || !package.Content.ContainsKey(key))
                throw new KeyNotFoundException("The package holds no data for key " + key);
            return package.Content[key] ?? new byte[0];
        }

        private static string ReadText(string file, string encKeyFile, string pwd)
        {
            if (string.IsNullOrEmpty(encKeyFile) || string.IsNullOrEmpty(pwd))
                return File.ReadAllText(file);

            string tmp = Path.GetTempFileName();
            try
            {
                EnzoPGP.DecryptFile(file, encKeyFile, pwd.ToCharArray(), tmp);
                return File.ReadAllText(tmp);
            }
            finally
            {
                try { File.Delete(tmp); } catch { }
            }
        }
    }
}
