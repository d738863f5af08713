using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Dynamic.MessageParser;
using ZALBEFEN.DataSync.Sources.Engines;

namespace Tests.Engine.Connectors
{
    /// <summary>DriveSource staging the files of a local folder.</summary>
    public class DriveSourceTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, so tests running in parallel never see each
        /// other's files; Dispose deletes it recursively.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "h3drive-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// HasHeaderRow matches the "id,name" line that WriteCsv always puts first.
        /// </summary>
        static readonly CSVFlatFileParser.CSVOptions Comma = new CSVFlatFileParser.CSVOptions { ColumnDelimiters = ",", HasHeaderRow = true, QuotedIdentifier = true };

        public DriveSourceTests() { Directory.CreateDirectory(_folder); }

        public void Dispose() { Directory.Delete(_folder, true); }

        void WriteCsv(string name, DateTime modifiedUtc, params string[] rows)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllLines(path, new[] { "id,name" }.Concat(rows));
            // The time is set after writing, because writing the file updates it; the
            // updated-files-only mode compares these times with the pointer.
            File.SetLastWriteTimeUtc(path, modifiedUtc);
        }

        List<string> Run(ReaderDriveOptions options, string lastTsPointer, out DriveSource source)
        {
            var stage = new InMemoryStagingArea("id", false, "drivejob");
            source = new DriveSource(FileRoundTripTests.LocalPath, stage, options, "id");
            var results = source.Start(0, lastTsPointer, CancellationToken.None);
            Assert.All(results, r => Assert.True(r.Success));
            var names = new List<string>();
            // Rows may be staged under more than one key, so names are gathered from every table
            // and sorted ordinally to keep the assertions independent of file order.
            foreach (string key in stage.TMPDataStores.Keys)
            {
                DataTable table = stage[key];
                foreach (DataRow row in table.Rows) names.Add(row["name"].ToString());
            }
            names.Sort(StringComparer.Ordinal);
            return names;
        }

        [Fact]
        public void StagesTheFilesMatchingThePattern()
        {
            WriteCsv("a.csv", DateTime.UtcNow.AddMinutes(-5), "1,alpha", "2,beta");
            WriteCsv("b.csv", DateTime.UtcNow.AddMinutes(-4), "3,gamma");
            // c.txt does not match "*.csv", so "ignored" must not show up.
            WriteCsv("c.txt", DateTime.UtcNow.AddMinutes(-3), "4,ignored");
            var options = new ReaderDriveOptions { DriveFileFormat = "csv", ExtendedOptions = Comma, DriveFileContainer = _folder, DriveFilePattern = "*.csv" };

            Assert.Equal(new[] { "alpha", "beta", "gamma" }, Run(options, null, out _));
        }

        [Fact]
        public void UpdatedFilesOnly_StagesJustTheFilesChangedAfterThePointer()
        {
            DateTime old = new DateTime(2024, 1, 1, 10, 0, 0, DateTimeKind.Utc);
            WriteCsv("a.csv", old, "1,alpha");
            WriteCsv("b.csv", old.AddMinutes(1), "2,beta");
            var options = new ReaderDriveOptions { DriveFileFormat = "csv", ExtendedOptions = Comma, DriveFileContainer = _folder, DriveFilePattern = "*.csv", DriveUpdatedFilesOnly = true };

            Assert.Equal(new[] { "alpha", "beta" }, Run(options, null, out DriveSource first));
            string pointer = first.LastHighWatermark;
            // The watermark is the newest modification time among the staged files, written so
            // RoundtripKind parses it back as UTC: here b.csv's, old plus one minute.
            Assert.Equal(old.AddMinutes(1), DateTime.Parse(pointer, null, System.Globalization.DateTimeStyles.RoundtripKind));

            // nothing changed: nothing staged, the watermark stays
            Assert.Empty(Run(options, pointer, out DriveSource second));
            Assert.Equal(pointer, second.LastHighWatermark);

            // Only a.csv is now newer than the pointer (old+5 min against old+1 min), so b.csv is
            // skipped and the watermark moves to a.csv's time.
            WriteCsv("a.csv", old.AddMinutes(5), "1,alpha2");
            Assert.Equal(new[] { "alpha2" }, Run(options, pointer, out DriveSource third));
            Assert.Equal(old.AddMinutes(5), DateTime.Parse(third.LastHighWatermark, null, System.Globalization.DateTimeStyles.RoundtripKind));
        }

        [Fact]
        public void ArchiveOnSuccess_MovesTheStagedFiles()
        {
            WriteCsv("a.csv", DateTime.UtcNow, "1,alpha");
            string archive = Path.Combine(_folder, "archive");
            var options = new ReaderDriveOptions { DriveFileFormat = "csv", ExtendedOptions = Comma, DriveFileContainer = _folder, DriveFilePattern = "*.csv", ArchiveOnSuccess = true, ArchiveFolder = archive };

            Assert.Equal(new[] { "alpha" }, Run(options, null, out _));
            // A successful run moves a.csv into the archive folder, so the source folder no longer
            // holds it.
            Assert.False(File.Exists(Path.Combine(_folder, "a.csv")));
            Assert.True(File.Exists(Path.Combine(archive, "a.csv")));
        }
    }
}
