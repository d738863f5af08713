/*
 * Sets the contract for a storage drive used by the file readers and writers. The reader
 * constructors obtain one through DriveManager.Get and then call SetPathOverride with the
 * configured container. It covers listing, fetching, checking, copying and deleting files within
 * named containers, and creating and listing containers. It also has a connection test, and debug
 * output is raised through OnOutput.
 */
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Drive
{
    public interface IDriveConnection
    {
        event ExecutionDebugOutputDelegate OnOutput;

        bool MustDownload { get; }

        string StoreInternalName { get; }

        string StoreDisplayName { get; }

        string ConnectionString { get; }

        void SetPathOverride(string pathOverride);

        void TryConnection();

        string[] GetFiles();

        string[] GetFiles(string prefix);

        string[] GetFiles(string container, string prefix);

        string GetFile(string fileName);

        string GetFile(string fileName, string container);

        string GetFile(string fileName, string container, string localTmpFile);

        bool FileExists(string fileName);

        bool FileExists(string fileName, string containerName);

        void Copy(string localFileName, string remoteFileName, string container);

        void Delete(string remoteFileName, string container);

        bool ContainerExists();

        bool ContainerExists(string containerName);

        void CreateContainerIfNotExists(string containerName);

        List<string> GetContainers(string nameStartsWith = null);

        ZALBEFEN.DataSync.Drive.File.GenericFile[] ListFiles(string pattern, bool includeSubdirectories, string lastTsPointer, bool firstFileOnly);
    }
}
