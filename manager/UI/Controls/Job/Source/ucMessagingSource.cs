/*
 * A WinForms user control that implements ISourceControl for a messaging source with fixed
 * answers: no dynamic parameters, no CDC replication, an empty source query, and settings that
 * always read as null. Its preview and detailed-schema methods return null, and InitializeUI,
 * SetDynamicParameters and ValidateSettings do nothing. The schema-dirty flag, connection string,
 * field lists, upsert columns and sync store are plain stored properties.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.Utilities.Data;

namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucMessagingSource : UserControl, ISourceControl
    {
        public ucMessagingSource()
        {
            InitializeComponent();
        }
        public DataTable GetDetailedSchema() { return null; }
        public bool SupportsDynamicParameters => false;
        public SourceColumn[] LastKnownSourceFields { get; set; }
        public SourceColumn[] LastKnownParameterFields { get; set; }

        public bool IsCDCReplication { get { return false; } }
        public object CDCSettings { get { return null; } set { } }
        public DataSyncStore SyncStore { get; set; }

        /// <summary>
        /// A plain flag, read and written directly; nothing in this class changes it.
        /// </summary>
        public bool IsSchemaDirty { get; set; }

        /// <summary>
        /// Reports true, yet preview returns null whatever maxRows is.
        /// </summary>
        public bool CanApplyMaxCount => true;

        public string InternalName => "messaging";

        public string SourceSQL { get { return ""; } set { } }

        public bool IsSourceSELECT { get { return false; } set { } }
        public string ConnectionString { get; set; }
        public event OnSchemaDirtyDelegate OnSchemaDirty;
        public event OnDataReadyDelegate OnDataReady;

        public string UpsertColumns { get; set; }

        public List<DataColumn> SourceColumns { get; internal set; }

        public void InitializeUI() { }

        public void SetDynamicParameters(DynamicParameter parameters) { }

        public DataTable GetPreviewData(int maxRows)
        {
            // Passes no parameter row and no dynamic parameter to the overload below, so the
            // result is null.
            return GetPreviewData(maxRows, null, null);
        }
        public DataTable GetPreviewData(int maxRows, DataRow dataRowParams, DynamicParameter dynamicParameter) { return null; }

        /// <summary>
        /// The setter ignores what it is given, so any assigned settings read back as null.
        /// </summary>
        public object Settings
        {
            get => null;

            set { }
        }

        public void ValidateSettings() { }
    }
}
