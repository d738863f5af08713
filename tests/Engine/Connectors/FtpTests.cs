/*
 * Exercises ConnectionFTP through the IDriveConnection methods against a local FTP server whose
 * address and credentials come from Services. Ftp builds a new connection from a JSON connection
 * string on each call, so tests share no connection state. The tests create nested folders, upload
 * through Copy, filter by pattern, download through GetFile and list recursively, and check that
 * missing files, missing local sources and a wrong password all throw.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Xunit;
using ZALBEFEN.DataSync.Drive;

namespace Tests.Engine.Connectors
{
    /// <summary>A file uploaded and listed through ConnectionFTP (WinSCP stand-in over FluentFTP) against the local FTP server.</summary>
    public class FtpTests
    {
        [Fact]
        public void FileUploadedAndListed()
        {
            string folder = Services.Unique("h3ftp");
            IDriveConnection ftp = Ftp();
            // DriveManager chooses the class from the "ftp" service value.
            Assert.IsType<ConnectionFTP>(ftp);

            ftp.CreateContainerIfNotExists(folder);
            Assert.True(ftp.ContainerExists(folder));
            Assert.Contains(folder, ftp.GetContainers(null));

            string local = Path.GetTempFileName();
            File.WriteAllText(local, "id,name\n1,alpha\n");
            // A .csv and a .txt file are uploaded so the "*.csv" filter has something to leave
            // out.
            ftp.Copy(local, "orders.csv", folder);
            ftp.Copy(local, "notes.txt", folder);

            Assert.Equal(new[] { "orders.csv" }, ftp.GetFiles(folder, "*.csv"));
            Assert.True(ftp.FileExists("orders.csv", folder));
            // GetFile downloads to a local path whose text must equal what was uploaded.
            Assert.Equal("id,name\n1,alpha\n", File.ReadAllText(ftp.GetFile("orders.csv", folder)));
            // ListFiles takes the folder and pattern as a single path, and only orders.csv
            // matches.
            var listed = ftp.ListFiles(folder + "/*.csv", false, null, false);
            Assert.Equal("orders.csv", listed.Single().FileName);
        }

        /// <summary>
        /// Passive mode is requested, and certificate errors are not ignored.
        /// </summary>
        private static IDriveConnection Ftp() => DriveManager.Get(JsonConvert.SerializeObject(new { service = "ftp", uri = Services.FtpUri, userId = Services.FtpUser, password = Services.FtpPassword, passive = true, ignoreSSLErrors = false }), CancellationToken.None);

        [Fact]
        public void GetFile_MissingRemoteFileThrows()
        {
            // This uses the one-argument GetFile overload with no folder, for a name that does not
            // exist on the server.
            Assert.ThrowsAny<System.Exception>(() => Ftp().GetFile(Services.Unique("missing") + ".csv"));
        }

        [Fact]
        public void Copy_MissingLocalFileThrows()
        {
            string local = Path.Combine(Path.GetTempPath(), Services.Unique("missing") + ".csv");
            // The local path is never created, so Copy must fail rather than upload an empty file.
            Assert.ThrowsAny<System.Exception>(() => Ftp().Copy(local, "orders.csv", Services.Unique("h3ftp")));
        }

        [Fact]
        public void ContainerExists_NestedSlashedAndDefault()
        {
            string folder = Services.Unique("h3ftp");
            IDriveConnection ftp = Ftp();
            ftp.CreateContainerIfNotExists(folder);
            // The parent is created first, then the nested "sub" folder inside it.
            ftp.CreateContainerIfNotExists(folder + "/sub");

            Assert.True(ftp.ContainerExists(folder + "/sub"));
            // A leading slash must resolve to the same folder, and the call with no argument
            // checks the connection's default folder.
            Assert.True(ftp.ContainerExists("/" + folder));
            Assert.True(ftp.ContainerExists());
            Assert.False(ftp.ContainerExists(folder + "/none"));
        }

        [Fact]
        public void ListFiles_FirstFileFoundInALaterSubfolder()
        {
            string folder = Services.Unique("h3ftp");
            IDriveConnection ftp = Ftp();
            string local = Path.GetTempFileName();
            File.WriteAllText(local, "id\n1\n");
            // Neither subfolder exists before these uploads; folder a gets only notes.txt and
            // folder z gets the csv.
            ftp.Copy(local, "notes.txt", folder + "/a");
            ftp.Copy(local, "orders.csv", folder + "/z");

            // A recursive listing must pass over folder a, which has no match, and return the
            // single csv from folder z.
            Assert.Equal("orders.csv", ftp.ListFiles(folder + "/*.csv", true, null, true).Single().FileName);
        }

        [Fact]
        public void WrongPasswordFails()
        {
            string cs = JsonConvert.SerializeObject(new { service = "ftp", uri = Services.FtpUri, userId = Services.FtpUser, password = "wrong", passive = true, ignoreSSLErrors = false });
            // The lambda covers both DriveManager.Get and TryConnection, so a throw from either of
            // them passes the test.
            Assert.ThrowsAny<System.Exception>(() => DriveManager.Get(cs, CancellationToken.None).TryConnection());
        }
    }
}
