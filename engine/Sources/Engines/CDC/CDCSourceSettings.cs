/*
 * Settings for a change-capture source, read from a JSON object through Get. The IsChangeTracking
 * flag switches every derived value between change-tracking names (SYS_CHANGE_*) and CDC names
 * (__$...): the internal column list, the timestamp and operation columns, and the delete and
 * upsert SQL filters. Derived properties have no setters, so they always follow the flag rather
 * than any stored JSON value.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ZALBEFEN.DataSync.Sources.Engines.CDC.SQLServer;

namespace ZALBEFEN.DataSync.Sources.Engines.CDC
{
    [Serializable]
    public class CDCSourceSettings
    {
        public CDCSourceSettings()
        {

        }

        public string[] InternalCols
        {
            get
            {
                return this.IsChangeTracking ? ChangeTrackingSource._CDC_INTERNAL_COLUMNS : CDCSource._CDC_INTERNAL_COLUMNS;
            }
        }

        public string DatabaseName { get; set; }
        public string TableName { get; set; }
        public string CaptureTable { get; set; }
        public string TimestampCol
        {
            get
            {
                return this.IsChangeTracking ? "SYS_CHANGE_VERSION" : "__$start_lsn";
            }
        }
        public string OperationCol
        {
            get
            {
                return this.IsChangeTracking ? "SYS_CHANGE_OPERATION" : "__$operation";
            }
        }
        public bool IsChangeTracking { get; set; }

        public bool Inserts { get; set; }
        public bool Updates { get; set; }
        public bool Deletes { get; set; }
        public bool NetChanges { get; set; }

        public string DeletedFilter
        {
            get
            {
                // CDC encodes a delete as operation code 1, so UpsertFilter below is its exact
                // complement; change tracking uses the letter codes 'D', 'U' and 'I' instead.
                return this.IsChangeTracking ? "SYS_CHANGE_OPERATION = 'D'" : "__$operation = 1";
            }
        }
        public string UpsertFilter
        {
            get
            {
                return this.IsChangeTracking ? "SYS_CHANGE_OPERATION IN ('U', 'I')": "__$operation <> 1";
            }
        }

        public CDCTrackingTable TrackingTable { get; set; }



        /// <summary>
        /// The dynamic value must be a JObject, since the cast throws otherwise; null input yields
        /// null rather than default settings, so callers must check the result.
        /// </summary>
        public static CDCSourceSettings Get(dynamic val)
        {
            if (val != null)
            {
                JObject jobj = (JObject)val;
                CDCSourceSettings _result = jobj.ToObject<CDCSourceSettings>();

                return _result;
            }
            else return null;
        }
    }
}
