/*
 * Declares the write side for target files: row writes and deletes driven by a keys string, each
 * returning an int, plus per-file finalization that accepts a CancellationToken and a string-keyed
 * FileState dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace ZALBEFEN.DataSync.Drive.File {
    public interface ITargetFileWriter {

        Dictionary<string,ProcessingFileStatus> FileState { get; set; }
        int DeleteData(DataTable data, string keys);
        void FinalizeWrite(ProcessingFileStatus fileStatus, CancellationToken token);
        int WriteData(DataTable data, string keys, bool resyncRequested);
        /// <summary>
        /// An implementation must assign both out parameters before it returns, in addition to
        /// returning its own string.
        /// </summary>
        string GetExpectedFileName(DataRow row, DateTime runtime, ITargetFileOperation targetFile,
                                   out string fileName, out string containerNamer);
    }
}
