/*
 * A WinForms user control for an HTTP source whose properties mostly return fixed answers: it
 * claims dynamic-parameter support but reports no CDC replication, no max-count limit and an empty
 * source query. Its preview and detailed-schema methods return null, and its setup, validation and
 * parameter methods do nothing. The values that are actually stored are the connection string, the
 * last-known field lists, upsert columns, source columns, settings and sync store.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucHTTPSource2 : UserControl
    {
        /// <summary>
        /// Starts as an empty string rather than null, so ConnectionString reads as empty until
        /// something is assigned.
        /// </summary>
        private string _connectionString = "";

        public ucHTTPSource2()
        {
            InitializeComponent();
        }

        public bool SupportsDynamicParameters => true;
        public SourceColumn[] LastKnownSourceFields { get; set; }
        public SourceColumn[] LastKnownParameterFields { get; set; }

        public bool IsCDCReplication { get { return false; } }
        public object CDCSettings { get { return null; } set { } }

        public string InternalName => "http";

        public bool CanApplyMaxCount => false;

        public string ConnectionString
        {
            get => _connectionString;
            set => _connectionString = value;
        }

        /// <summary>
        /// The setter discards the value, so reading it back always gives an empty string.
        /// </summary>
        public string SourceSQL { get { return ""; } set { } }

        public bool IsSourceSELECT { get { return false; } set { } }

        public string UpsertColumns { get; set; }

        public List<DataColumn> SourceColumns { get; internal set; }

        public void InitializeUI() { }

        public DataTable GetPreviewData(int maxRows)
        {
            // Passes no parameter row and no dynamic parameter to the three-argument overload,
            // which returns null, so callers get no preview table.
            return GetPreviewData(maxRows, null, null);
        }
        public DataTable GetPreviewData(int maxRows, DataRow dataRowParams, DynamicParameter dynamicParameter) { return null; }

        public object Settings { get; set; }

        public DataSyncStore SyncStore { get; set; }

        public void ValidateSettings() { }

        public event OnSchemaDirtyDelegate OnSchemaDirty;

        public void SetDynamicParameters(DynamicParameter parameters) { }

        public DataTable GetDetailedSchema() { return null; }
    }
}
