/*
 * Serializable description of one capture instance: source and tracking object ids, the starting
 * LSN as raw bytes, net-change support, the unique index, and unique and captured column lists
 * held as comma-separated text. It displays as its bracketed CaptureInstance, not its Name.
 */
using System;
using Newtonsoft.Json;
using ZALBEFEN.DataSync.Sources.Engines.CDC.SQLServer;

namespace ZALBEFEN.DataSync.Sources.Engines.CDC
{
    [Serializable]
    public class CDCTrackingTable
    {
        public string Name { get; set; }
        public string Schema { get; set; }
        public string DatabaseName { get; set; }

        public override string ToString()
        {
            return $"[{this.CaptureInstance}]";
        }

        public string CaptureInstance { get; set; }

        public string ObjectId { get; set; }
        public string SourceObjectId { get; set; }

        public byte[] StartLSN { get; set; }

        public bool SupportsNetChanges { get; set; }

        public string IndexName { get; set; }

        //CSV
        public string UniqueColumns { get; set; }

        //CSV
        public string CapturedColumns { get; set; }

        public string[] InternalCols { get; }
    }
}
