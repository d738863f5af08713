// Stand-in for the WinSCP .NET assembly: Session and its listing types, as the engine calls them.
// FTP (plain or TLS) is handed on to FluentFTP.
using System;
using System.Collections.Generic;
using System.Linq;
using FluentFTP;
using FluentFTP.Exceptions;

namespace WinSCP
{
    public sealed class RemoteFileInfo
    {
        public string Name { get; internal set; }
        public bool IsDirectory { get; internal set; }
        public bool IsParentDirectory { get; internal set; }
        public long Length { get; internal set; }
        public DateTime LastWriteTime { get; internal set; }
    }

    public sealed class RemoteDirectoryInfo
    {
        public IList<RemoteFileInfo> Files { get; internal set; }
    }

    public sealed class Session : IDisposable
    {
        FtpClient _client;

        public bool DisableVersionCheck { get; set; }

        public void Open(SessionOptions options)
        {
            if (options.Protocol != Protocol.Ftp)
                throw new NotSupportedException($"This WinSCP stand-in handles FTP only, not {options.Protocol}.");
            _client = new FtpClient(options.HostName, options.UserName ?? "anonymous", options.Password ?? "anonymous@", options.PortNumber > 0 ? options.PortNumber : 0);
            _client.Config.EncryptionMode = options.FtpSecure == FtpSecure.Explicit ? FtpEncryptionMode.Explicit
                : options.FtpSecure == FtpSecure.Implicit ? FtpEncryptionMode.Implicit : FtpEncryptionMode.None;
            _client.Config.DataConnectionType = options.FtpMode == FtpMode.Passive ? FtpDataConnectionType.AutoPassive : FtpDataConnectionType.AutoActive;
            int timeout = (int)options.Timeout.TotalMilliseconds;
            _client.Config.ConnectTimeout = timeout;
            _client.Config.ReadTimeout = timeout;
            _client.Config.DataConnectionConnectTimeout = timeout;
            _client.Config.DataConnectionReadTimeout = timeout;
            _client.Connect();
        }

        /// <summary>Lists a folder; like WinSCP the listing starts with the ".." entry.</summary>
        public RemoteDirectoryInfo ListDirectory(string path)
        {
            var files = new List<RemoteFileInfo> { new RemoteFileInfo { Name = "..", IsDirectory = true, IsParentDirectory = true } };
            foreach (FtpListItem item in _client.GetListing(path))
            {
                if (item.Name == "." || item.Name == "..") continue;
                files.Add(new RemoteFileInfo
                {
                    Name = item.Name,
                    IsDirectory = item.Type == FtpObjectType.Directory,
                    Length = item.Size,
                    LastWriteTime = item.Modified,
                });
            }
            return new RemoteDirectoryInfo { Files = files };
        }

        /// <summary>
        /// Only one file is uploaded and the transfer options are ignored, unlike WinSCP, whose
        /// PutFiles accepts wildcards and folders and applies the given TransferOptions.
        /// </summary>
        public TransferOperationResult PutFiles(string localPath, string remotePath, bool remove, TransferOptions options)
        {
            TransferOperationResult result = Transfer(() => _client.UploadFile(localPath, remotePath, FtpRemoteExists.Overwrite, true), $"Upload of {localPath} to {remotePath} failed.");
            if (result.IsSuccess && remove) System.IO.File.Delete(localPath);
            return result;
        }

        /// <summary>
        /// As with PutFiles, one file is fetched and the options are ignored, unlike WinSCP, which
        /// expands wildcards in the remote path and applies TransferOptions.
        /// </summary>
        public TransferOperationResult GetFiles(string remotePath, string localPath, bool remove, TransferOptions options)
        {
            TransferOperationResult result = Transfer(() => _client.DownloadFile(localPath, remotePath, FtpLocalExists.Overwrite), $"Download of {remotePath} to {localPath} failed.");
            if (result.IsSuccess && remove) _client.DeleteFile(remotePath);
            return result;
        }

        /// <summary>A failed transfer (a missing file, a refused path) is reported in the result, for Check to throw, not thrown here.</summary>
        static TransferOperationResult Transfer(Func<FtpStatus> transfer, string failedMessage)
        {
            try
            {
                return transfer() == FtpStatus.Success ? new TransferOperationResult { IsSuccess = true } : new TransferOperationResult { Failure = new FtpException(failedMessage) };
            }
            catch (FtpException ex)
            {
                return new TransferOperationResult { Failure = ex };
            }
        }

        public void CreateDirectory(string path) => _client.CreateDirectory(path);

        public void RemoveFile(string path) => _client.DeleteFile(path);

        public bool FileExists(string path) => _client.FileExists(path) || _client.DirectoryExists(path);

        public void Dispose()
        {
            if (_client != null)
            {
                if (_client.IsConnected) _client.Disconnect();
                _client.Dispose();
            }
        }
    }
}
