/*
 * Checks that each file format written by TargetFileManager's writers reads back unchanged through
 * SourceFileManager's readers, all in a temporary local folder for each test class instance.
 * RoundTrip sets the folder and file name on the target, writes the three Orders rows with "id" as
 * key, finalizes every file state, then builds reader options from the file's extension and
 * previews every row. AssertOrders sorts by id before comparing, so row order from a reader does
 * not matter. Further tests cover fixed-width CSV, Parquet column types, options read from JSON,
 * upsert by key and a missing format. Orders is public static because the AWS and BigQuery tests
 * load the same rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Drive.File;
using ZALBEFEN.DataSync.Drive.File.CSV;
using ZALBEFEN.DataSync.Drive.File.Json;
using ZALBEFEN.DataSync.Drive.File.ParquetFile;
using ZALBEFEN.DataSync.Drive.File.Xml;

namespace Tests.Engine.Connectors
{
    /// <summary>Files written by TargetFileManager's writers into a local folder and read back by SourceFileManager's readers.</summary>
    public class FileRoundTripTests : IDisposable
    {
        /// <summary>
        /// This connection string picks the local file system service for every writer and reader
        /// in this class.
        /// </summary>
        public const string LocalPath = "{\"service\":\"localpath\"}";
        readonly string _folder = Path.Combine(Path.GetTempPath(), "h3files-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The third row has a negative amount, which the BigQuery query filters out, and the ids 1
        /// to 3 are what the SQS FIFO and upsert tests key on.
        /// </summary>
        public static DataTable Orders()
        {
            var t = new DataTable("orders");
            t.Columns.Add("id", typeof(int));
            t.Columns.Add("name", typeof(string));
            t.Columns.Add("amount", typeof(double));
            t.Rows.Add(1, "alpha", 1.5);
            t.Rows.Add(2, "beta", 20.25);
            t.Rows.Add(3, "gamma", -3.0);
            return t;
        }

        DataTable RoundTrip(ITargetFileOperation target, string format, string fileName, string rootPath = null)
        {
            // For the local service the container is the folder path and FileName is relative to
            // it.
            target.ContainerName = _folder;
            target.FileName = fileName;
            ITargetFileWriter writer = TargetFileManager.Get(LocalPath, target, CancellationToken.None);
            Assert.Equal(3, writer.WriteData(Orders(), "id", false));
            // The file is asserted only after every FileState entry has been finalized.
            foreach (var status in writer.FileState.Values) writer.FinalizeWrite(status, CancellationToken.None);
            Assert.True(File.Exists(Path.Combine(_folder, fileName)));

            // The pattern comes from the extension, for example "orders.csv" gives "*.csv". Root
            // path use is switched on only when a root path is passed, which only the XML test
            // does.
            var options = new ReaderDriveOptions { DriveFileFormat = format, DriveFileContainer = _folder, DriveFilePattern = "*" + Path.GetExtension(fileName), DriveUseRootPath = rootPath != null, DriveRootPath = rootPath };
            ISourceFile reader = SourceFileManager.Get(LocalPath, options);
            // With 0 the callers expect all three written rows back.
            return reader.PreviewData(0);
        }

        static void AssertOrders(DataTable read)
        {
            Assert.Equal(3, read.Rows.Count);
            // The id column's type differs between formats, so it is converted to int before
            // sorting.
            var rows = read.Rows.Cast<DataRow>().OrderBy(r => Convert.ToInt32(r["id"])).ToList();
            Assert.Equal(new[] { "alpha", "beta", "gamma" }, rows.Select(r => r["name"].ToString()));
            // InvariantCulture makes text values such as "20.25" parse with a dot under any
            // machine culture.
            Assert.Equal(new[] { 1.5, 20.25, -3.0 }, rows.Select(r => Convert.ToDouble(r["amount"], System.Globalization.CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void Csv_WrittenAndReadBack() => AssertOrders(RoundTrip(new CSVTargetFile(), "csv", "orders.csv"));

        [Fact]
        public void Json_WrittenAndReadBack() => AssertOrders(RoundTrip(new JSONTargetFile(), "json", "orders.json"));

        [Fact]
        public void Json_NumbersKeepDoublePrecision()
        {
            // No writer runs first here, so the folder has to be created by hand.
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "precise.json"), "[{\"id\":1,\"amount\":1.23456789}]");
            var reader = SourceFileManager.Get(LocalPath, new ReaderDriveOptions { DriveFileFormat = "json", DriveFileContainer = _folder, DriveFilePattern = "precise.json" });
            // 1.23456789 has more digits than a float holds, so this fails if the JSON reader
            // narrows numbers.
            Assert.Equal(1.23456789, Convert.ToDouble(reader.PreviewData(0).Rows[0]["amount"]));
        }

        [Fact]
        public void Csv_FixedWidthWritesEveryField()
        {
            // Widths 4, 8 and 8 pad each field: "1" to 4 characters, "alpha" to 8 and "1.5" to 8,
            // giving the 20-character line checked below, in which no comma delimiter appears.
            var target = new CSVTargetFile { ExtendedOptions = new ZALBEFEN.DataSync.Dynamic.MessageParser.CSVFlatFileParser.CSVOptions { FieldWidths = "4,8,8", ColumnDelimiters = "," }, ContainerName = _folder, FileName = "fixed.csv" };
            ITargetFileWriter writer = TargetFileManager.Get(LocalPath, target, CancellationToken.None);
            writer.WriteData(Orders(), "id", false);
            foreach (var status in writer.FileState.Values) writer.FinalizeWrite(status, CancellationToken.None);
            Assert.Contains("1   alpha   1.5     ", File.ReadAllLines(Path.Combine(_folder, "fixed.csv")));
        }

        /// <summary>
        /// The XML reader needs the "/root/item" path to find one element for each row.
        /// </summary>
        [Fact]
        public void Xml_WrittenAndReadBack() => AssertOrders(RoundTrip(new XMLTargetFile(), "xml", "orders.xml", "/root/item"));

        [Fact]
        public void Parquet_WrittenAndReadBackWithTypes()
        {
            DataTable read = RoundTrip(new ParquetTargetFile(), "parquet", "orders.parquet");
            AssertOrders(read);
            // Parquet keeps the column types, unlike the text formats, so id stays int and amount
            // stays double.
            Assert.Equal(typeof(int), read.Columns["id"].DataType);
            Assert.Equal(typeof(double), read.Columns["amount"].DataType);
        }

        [Fact]
        public void Parquet_DateAndGuidColumnsComeBackAsTheirTypes()
        {
            var table = new DataTable();
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("at", typeof(DateTime));
            table.Columns.Add("ref", typeof(Guid));
            table.Columns.Add("ef", typeof(string));
            // A fixed timestamp with whole seconds, and a fresh Guid, that must come back as equal
            // values.
            var at = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            var reference = Guid.NewGuid();
            table.Rows.Add(1, at, reference, "x");
            string file = Path.Combine(_folder, "typed.parquet");
            Directory.CreateDirectory(_folder);
            // ParquetWriter is called directly with a full file path, with no TargetFileManager or
            // FinalizeWrite step.
            new ParquetWriter(LocalPath, new ParquetTargetFile()).Write(table, file);

            var reader = SourceFileManager.Get(LocalPath, new ReaderDriveOptions { DriveFileFormat = "parquet", DriveFileContainer = _folder, DriveFilePattern = "typed.parquet" });
            DataTable read = reader.PreviewData(0);
            Assert.Equal(typeof(DateTime), read.Columns["at"].DataType);
            Assert.Equal(typeof(Guid), read.Columns["ref"].DataType);
            Assert.Equal(at, read.Rows[0]["at"]);
            Assert.Equal(reference, read.Rows[0]["ref"]);
            // a column whose name ends another column's name keeps its own type
            Assert.Equal("x", read.Rows[0]["ef"]);
        }

        [Fact]
        public void TargetFileOptionsReadFromAJsonString()
        {
            string options = Newtonsoft.Json.JsonConvert.SerializeObject(new CSVTargetFile { FileName = "orders.csv", ContainerName = "out" });
            // The options are serialized twice, so TargetFileOptions receives a JSON string
            // literal that wraps the object's JSON and must read through both layers.
            var read = new TargetFileOptions(Newtonsoft.Json.JsonConvert.SerializeObject(options));
            Assert.Equal("orders.csv", read.FileName);
            Assert.Equal("out", read.ContainerName);
        }

        [Fact]
        public void Upsert_ReplacesRowsByKeyInTheExistingFile()
        {
            // This first writes ids 1, 2 and 3 to orders.csv.
            RoundTrip(new CSVTargetFile(), "csv", "orders.csv");
            var target = new CSVTargetFile { ContainerName = _folder, FileName = "orders.csv" };
            var writer = TargetFileManager.Get(LocalPath, target, CancellationToken.None);
            // DataTable.Clone copies only the schema, so the change table starts empty.
            var change = Orders().Clone();
            change.Rows.Add(2, "BETA", 99.0);
            change.Rows.Add(4, "delta", 4.0);
            // With "id" as key, id 2 must replace its old row and id 4 must be added, which leaves
            // four rows.
            writer.WriteData(change, "id", false);
            foreach (var status in writer.FileState.Values) writer.FinalizeWrite(status, CancellationToken.None);

            var reader = SourceFileManager.Get(LocalPath, new ReaderDriveOptions { DriveFileFormat = "csv", DriveFileContainer = _folder, DriveFilePattern = "*.csv" });
            // ToDictionary throws on a duplicate id, so an old id 2 row left beside the new one
            // would fail here.
            var rows = reader.PreviewData(0).Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r["id"]), r => r["name"].ToString());
            Assert.Equal(4, rows.Count);
            Assert.Equal("BETA", rows[2]);
            Assert.Equal("delta", rows[4]);
        }

        [Fact]
        public void UnknownFormatIsRefused()
        {
            // No DriveFileFormat is set, so SourceFileManager has no reader to choose and must
            // throw ArgumentException.
            var options = new ReaderDriveOptions { DriveFileContainer = _folder, DriveFilePattern = "orders.txt" };
            Assert.Throws<ArgumentException>(() => SourceFileManager.Get(LocalPath, options));
        }
    }
}
