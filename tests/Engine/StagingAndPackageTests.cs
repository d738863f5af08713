/*
 * Tests InMemoryStagingArea as it stages DataTable batches and raises upsert and delete events,
 * including CDC batches split by operation code. Other tests write packages with FinalizeStaging
 * or SyncFileManager.CreateFile and load them back through the InMemoryStagingArea file
 * constructor, both plain and PGP-encrypted. The encrypted cases use RSA keys made with
 * BouncyCastle. Each test instance works in its own temp folder, which is created in the
 * constructor and deleted in Dispose. Helpers build small Id/Name batches and gzipped stage files
 * inside that folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using BriteVio.SyncFile;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Xunit;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources.Engines.CDC;

namespace Tests.Engine
{
    public class StagingAndPackageTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder; the "N" format
        /// leaves the guid without dashes.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "h1tests_" + Guid.NewGuid().ToString("N"));

        public StagingAndPackageTests() { Directory.CreateDirectory(_dir); }
        /// <summary>
        /// Cleanup errors are swallowed so a locked file cannot fail a test that has already
        /// passed.
        /// </summary>
        public void Dispose() { try { Directory.Delete(_dir, true); } catch { } }

        /// <summary>
        /// Each row's Name is "n" plus its id; for example, Batch(1, 2) gives rows (1, "n1") and
        /// (2, "n2").
        /// </summary>
        static DataTable Batch(params int[] ids)
        {
            var t = new DataTable("batch");
            t.Columns.Add("Id", typeof(int));
            t.Columns.Add("Name", typeof(string));
            foreach (int id in ids) t.Rows.Add(id, "n" + id);
            return t;
        }

        [Fact]
        public void InMemoryStagingRaisesUpsertAndCdcDeleteEvents()
        {
            var upserts = new List<long>();
            var stage = new InMemoryStagingArea("Id", false, "job1");
            // The handler records each event's row count, so one Add of three rows should show as
            // a single entry of 3.
            stage.OnUpsertDataReady += (key, count, data) => upserts.Add(count);
            string key = stage.Add(Batch(1, 2, 3), new FetchResult() { ExecutionId = "e1" }, CancellationToken.None);

            Assert.Equal(new long[] { 3 }, upserts);
            Assert.Equal(3, stage.UpsertCount);
            Assert.Equal(3, stage[key].Rows.Count);

            // CDC: a batch is split into runs of upserts and deletes as it is staged
            var cdc = new CDCSourceSettings();
            var t = Batch(1, 2, 3);
            t.Columns.Add(cdc.OperationCol, typeof(int));
            // The operation codes are 2, 1, 4; the expected events further down treat 1 as a
            // delete and 2 and 4 as upserts.
            t.Rows[0][cdc.OperationCol] = 2; t.Rows[1][cdc.OperationCol] = 1; t.Rows[2][cdc.OperationCol] = 4;
            var events = new List<string>();
            var cdcStage = new InMemoryStagingArea("Id", false, "job1", false, cdc);
            cdcStage.OnUpsertDataReady += (k, count, data) => events.Add("upsert:" + count);
            cdcStage.OnDeletedDataReady += (k, count, data) => events.Add("delete:" + count);
            cdcStage.Add(t, new FetchResult() { ExecutionId = "e2" }, CancellationToken.None);

            // Rows of the same kind form one run, and here the kinds alternate, so the batch gives
            // three runs of one row each, in row order.
            Assert.Equal(new[] { "upsert:1", "delete:1", "upsert:1" }, events);
            Assert.Equal(2, cdcStage.UpsertCount);
            Assert.Equal(1, cdcStage.DeleteCount);
        }

        [Fact]
        public void PackageRoundTripWithoutPgp()
        {
            // A null key file writes the package unencrypted, and it is then loaded with no secret
            // key and no passphrase.
            string file = WritePackage(null);
            var loaded = new InMemoryStagingArea(file, null, null);
            AssertPackage(loaded);
        }

        [Fact]
        public void PackageRoundTripWithPgp()
        {
            string pub = Path.Combine(_dir, "pub.asc"), sec = Path.Combine(_dir, "sec.asc");
            MakeKeys(pub, sec, "secret");
            string file = WritePackage(pub);

            // Read without a key, the encrypted file fails in the JSON reader, so the encrypted
            // bytes are not the plain JSON wrapper; a wrong passphrase may fail in any way.
            Assert.Throws<Newtonsoft.Json.JsonReaderException>(() => SyncFileManager.LoadFile(file, null, null));
            Assert.ThrowsAny<Exception>(() => SyncFileManager.LoadFile(file, sec, "wrong"));
            AssertPackage(new InMemoryStagingArea(file, sec, "secret"));
        }

        [Fact]
        public void PackageHoldingAnotherTypeIsRefused()
        {
            byte[] bytes;
            using (var ms = new MemoryStream()) { new BinaryFormatter().Serialize(ms, new System.Collections.ArrayList { "x" }); bytes = ms.ToArray(); }
            string file = Path.Combine(_dir, "other.pkg");
            // The wrapper has the current version, but its payload is a serialized ArrayList
            // rather than a package, and LoadFile must refuse it with SerializationException.
            File.WriteAllText(file, Newtonsoft.Json.JsonConvert.SerializeObject(new CDCPackageWrapper_V1 { Version = SyncFileManager.PackageVersion, Package = bytes }));
            Assert.Throws<SerializationException>(() => SyncFileManager.LoadFile(file, null, null));
        }

        [Fact]
        public void StageReaderReadsOnlyTheStoresOfItsKind()
        {
            // One upsert store and one delete store, the latter flagged IsDeletedOp, each backed
            // by a real gzipped stage file.
            var stores = new Dictionary<string, StgOperationStatus>
            {
                ["u"] = new StgOperationStatus { Key = "u", Category = "upsert", RecordsAvailable = 2, Path = StageFile(Batch(1, 3)) },
                ["d"] = new StgOperationStatus { Key = "d", Category = "delete", RecordsAvailable = 1, IsDeletedOp = true, Path = StageFile(Batch(2)) }
            };
            string file = SyncFileManager.CreateFile("job1", "e1", false, "Id", SyncStrategy.Standard, stores, null, Path.Combine(_dir, "d.pkg"), null, "dbo.src", null);
            var loaded = new InMemoryStagingArea(file, null, null);

            // A reader built with (0, true) returns the delete store's rows (id 2), and the
            // default reader returns the upsert rows (ids 1 and 3).
            var deletes = new StageReader(loaded, 0, true);
            Assert.True(deletes.MoveNext());
            Assert.Equal(new[] { 2 }, deletes.Data.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Id"])));
            var upserts = new StageReader(loaded);
            Assert.True(upserts.MoveNext());
            Assert.Equal(new[] { 1, 3 }, upserts.Data.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Id"])));
        }

        // a stage file as the staging areas write it: the table's XML with its schema, gzipped
        string StageFile(DataTable t)
        {
            string path = Path.Combine(_dir, Guid.NewGuid().ToString("N"));
            // The GZipStream is disposed before the file, so the compressed data is flushed before
            // the file closes.
            using (var f = File.Create(path)) using (var z = new GZipStream(f, CompressionMode.Compress)) t.WriteXml(z, XmlWriteMode.WriteSchema);
            return path;
        }

        string WritePackage(string encKeyFile)
        {
            var stage = new InMemoryStagingArea("Id", true, "job1");
            // Two Adds under one execution id give the two operations and three upserts that
            // AssertPackage expects.
            stage.Add(Batch(1, 2), new FetchResult() { ExecutionId = "e1" }, CancellationToken.None);
            stage.Add(Batch(3), new FetchResult() { ExecutionId = "e1" }, CancellationToken.None);
            string file = stage.FinalizeStaging("e1", true, true, Path.Combine(_dir, "p_" + Guid.NewGuid().ToString("N") + ".pkg"), encKeyFile, null, "dbo.src");
            Assert.True(File.Exists(file));
            return file;
        }

        static void AssertPackage(InMemoryStagingArea loaded)
        {
            Assert.Equal("Id", loaded.UpsertColumns);
            Assert.Equal(2, loaded.Package.Operations.Length);
            Assert.Equal("dbo.src", loaded.Package.SourceObject);
            Assert.Equal(3, loaded.UpsertCount);
            // Rows from every store are gathered and sorted, so the check does not depend on the
            // order of the stores.
            var ids = loaded.TMPDataStores.Keys.SelectMany(k => loaded[k].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Id"]))).OrderBy(i => i);
            Assert.Equal(new[] { 1, 2, 3 }, ids);
        }

        static void MakeKeys(string pubFile, string secFile, string pass)
        {
            var gen = new RsaKeyPairGenerator();
            // The key is RSA-2048 with public exponent 65537 and a prime certainty of 12.
            gen.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(0x10001), new SecureRandom(), 2048, 12));
            var pair = gen.GenerateKeyPair();
            // The secret key is locked with the passphrase under AES-256; WritePackage encrypts to
            // the public half, and loading needs the secret file and the passphrase.
            var secret = new PgpSecretKey(PgpSignature.DefaultCertification, PublicKeyAlgorithmTag.RsaGeneral, pair.Public, pair.Private,
                DateTime.UtcNow, "test", SymmetricKeyAlgorithmTag.Aes256, pass.ToCharArray(), null, null, new SecureRandom());
            // Both keys are written ASCII-armored; the inner armored stream closes first so its
            // trailer is written.
            using (var f = File.Create(secFile)) using (var s = new ArmoredOutputStream(f)) secret.Encode(s);
            using (var f = File.Create(pubFile)) using (var s = new ArmoredOutputStream(f)) secret.PublicKey.Encode(s);
        }
    }
}
