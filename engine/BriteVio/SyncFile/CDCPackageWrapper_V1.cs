using System;

namespace BriteVio.SyncFile
{
    /// <summary>
    /// What a package file holds (as JSON): the binary-serialized package.
    /// </summary>
    [Serializable]
    public class CDCPackageWrapper_V1
    {
        public string Version { get; set; }
        public byte[] Package { get; set; }
    }
}
