/*
 * A WinForms panel edits the source side of a sync job, which is either a typed SQL command or a
 * SQL Server CDC or Change Tracking table whose query is generated. The database, table and
 * capture-instance combos form a cascade. Choosing a database empties the lists below it, and
 * choosing a table loads capture instances through a fresh SelectedCDCSource bound to the resolved
 * connection. SourceSQL feeds the preview, schema, SELECT detection and row-limit checks, and
 * GetPreviewData can turn one JSON/XML column into a table. The guessed system type is cached in
 * _systemType and cleared whenever ConnectionString or UpsertColumns is assigned. Most edits raise
 * OnSchemaDirty so the host can refresh, and lookup errors go to a message box while the control
 * is visible and to the caller while it is hidden.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Dynamic;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using ZALBEFEN.DataSync.Sources.Engines.CDC.SQLServer;
using ZALBEFEN.DataSync.SQLModifier;
using ZALBEFEN.Utilities.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace TelroVan.UI.Controls.Job
{
    namespace Source
    {
        /// <summary>
        /// Settings panel for a database source. The method combo's index drives most behaviour: 0
        /// is a custom SQL command, 1 is a CDC table and 2 is a Change Tracking table, matching the
        /// item order set in InitializeComponent.
        /// </summary>
        public class ucDBSource : UserControl, ISourceControl
        {
            /// <summary>
            /// Raised with CanApplyMaxCount and IsSourceSELECT after edits to the SQL text, the
            /// transform fields, the transform checkbox, the method or the capture selection. Most
            /// raise sites swallow exceptions from the handler or from those two properties.
            /// </summary>
            public event OnSchemaDirtyDelegate OnSchemaDirty;
            public event OnDataReadyDelegate OnDataReady;
            /// <summary>
            /// Cache for SystemType. Null means the next read of SystemType guesses the system
            /// again from the resolved connection, which can mean a server round trip.
            /// </summary>
            private ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType? _systemType = default(ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType?);
            /// <summary>
            /// Passed to SQLModifierManager.Get by IsSourceSELECT. Assigning it through the
            /// property also drops the system-type cache.
            /// </summary>
            private string _upsertColumns = null;
            /// <summary>
            /// Kept as given. Each database call in this class first passes it through
            /// SyncStore.ResolveConnectionString, while the emptiness checks look at this raw
            /// value.
            /// </summary>
            private string _connectionString = null;
            /// <summary>
            /// Selecting index 0 fires the method handler, which hides the CDC panel. No
            /// OnSchemaDirty subscriber can exist yet inside the constructor. The method combo then
            /// stays disabled until InitializeUI enables it for SQL Server.
            /// </summary>
            public ucDBSource()
            {
                InitializeComponent();
                this.comboBoxSourceSQLMethod.SelectedIndex = 0;
                this.comboBoxSourceSQLMethod.Enabled = false;
            }
            /// <summary>
            /// Dereferenced without a null check wherever a connection is resolved. It must be set
            /// before SystemType is read with a connection string present, and before previews,
            /// schema reads or any CDC lookup.
            /// </summary>
            public ZALBEFEN.DataSync.DataSyncStore SyncStore { get; set; }
            /// <summary>
            /// Replaced by GetPreviewData with the columns of the table it returns, so it describes
            /// the last successful preview and not the current SQL text.
            /// </summary>
            public List<DataColumn> SourceColumns { get; internal set; }
            /// <summary>
            /// Typed dynamic so the setter can take any shape that CDCSourceSettings.Get converts.
            /// When the getter returns something, it is a new CDCSourceSettings built from the
            /// current combos and checkboxes.
            /// </summary>
            public dynamic CDCSettings
            {
                get
                {
                    // Custom SQL mode yields null, and the setter treats null as a switch back to
                    // custom SQL, so a save and restore round trip keeps the mode.
                    if (this.IsCDCReplication == false)
                        return null;
                    else
                    {
                        // TrackingTable is whatever the capture combo holds, which is null when no
                        // capture instance is selected.
                        CDCSourceSettings cdcSettings = new CDCSourceSettings() { DatabaseName = this.comboBoxDBs.Text, TableName = this.comboBoxTables.Text, CaptureTable = this.comboBoxCaptureTable.Text, IsChangeTracking = (this.comboBoxSourceSQLMethod.SelectedIndex == 2), Inserts = this.checkBoxINS.Checked, Updates = this.checkBoxUPD.Checked, Deletes = this.checkBoxDEL.Checked, NetChanges = this.checkBoxNetChanges.Checked, TrackingTable = (CDCTrackingTable)this.comboBoxCaptureTable.SelectedItem };
                        return cdcSettings;
                    }
                }
                // Restores a saved CDC or CT source. The steps must run in this order. The method
                // index is set first because SelectedCDCSource picks CDC or CT from it. Selecting
                // the database fires its handler, which clears the table and capture lists. Only
                // then is the table list reloaded, and selecting the table fills the capture list
                // that is searched last.
                set
                {
                    if (null == value)
                    {
                        this.comboBoxSourceSQLMethod.SelectedIndex = 0;
                    }
                    else
                    {
                        try
                        {
                            // If the conversion throws, the outer catch handles it, and none of
                            // the checkbox flags below are applied.
                            CDCSourceSettings settings = CDCSourceSettings.Get(value);
                            // The index change runs the method handler. That handler asks the
                            // server whether CDC or CT is supported, clears the table selection
                            // and, for CT, forces net changes on.
                            this.comboBoxSourceSQLMethod.SelectedIndex = settings.IsChangeTracking ? 2 : 1;
                            // The method is locked once a saved CDC or CT source has been loaded,
                            // so it cannot be switched away from the restored selection.
                            this.comboBoxSourceSQLMethod.Enabled = false;
                            try
                            {
                                // This always reloads from the server, unlike the database
                                // drop-down handler, which loads only when the list is empty.
                                this.RefreshDatabaseList();
                                // FindStringExact matches the whole item text without regard to
                                // case and returns -1 when nothing matches.
                                int idIndex = this.comboBoxDBs.FindStringExact(settings.DatabaseName);
                                if (idIndex == -1)
                                    throw new Exception("The database '" + settings.DatabaseName + "' could not be found.");
                                this.comboBoxDBs.SelectedIndex = idIndex;
                                // Passing true lists only tables that are enabled for the chosen
                                // capture kind, whatever checkBoxCDCOnly shows. A table that was
                                // disabled since saving therefore fails the lookup below.
                                this.RefreshTableList(settings.DatabaseName, true);
                                int ctIndex = this.comboBoxTables.FindStringExact(settings.TableName);
                                if (ctIndex == -1)
                                {
                                    // Clearing the selection runs the table handler, which empties
                                    // the capture list and hides the table warnings before the
                                    // error is raised.
                                    this.comboBoxTables.SelectedIndex = -1;
                                    throw new Exception("The table '" + settings.TableName + "' could not be found or is no longer configured for CDC.");
                                }
                                this.comboBoxTables.SelectedIndex = ctIndex;
                                int captureIndex = this.comboBoxCaptureTable.FindStringExact(settings.TrackingTable.CaptureInstance);
                                // Capture instances may be listed with or without square brackets,
                                // so both forms are tried before giving up.
                                if (captureIndex == -1)
                                    captureIndex = this.comboBoxCaptureTable.FindStringExact("[" + settings.TrackingTable.CaptureInstance + "]");
                                if (captureIndex == -1)
                                {
                                    throw new Exception("The capture instance '" + settings.TrackingTable.CaptureInstance + "' could not be found for the selected table.");
                                }
                                // Selecting the capture instance runs its handler, which enables
                                // net changes only when that instance reports unique columns.
                                this.comboBoxCaptureTable.SelectedIndex = captureIndex;
                            }
                            catch (Exception ex)
                            {
                                // A lookup failure is shown to the user when the control is
                                // visible. The insert, update, delete and net-change flags below
                                // are still applied. When the control is hidden, the error goes to
                                // the caller instead.
                                if (this.Visible)
                                    MessageBox.Show(this, ex.Message, "Error");
                                else
                                    throw;
                            }
                            // The flags are applied after the combos because the method change
                            // above forces net changes on for CT. Running these lines last
                            // restores the saved value.
                            this.checkBoxINS.Checked = settings.Inserts;
                            this.checkBoxUPD.Checked = settings.Updates;
                            this.checkBoxDEL.Checked = settings.Deletes;
                            this.checkBoxNetChanges.Checked = settings.NetChanges;
                        }
                        catch (Exception ex)
                        {
                            if (this.Visible)
                                MessageBox.Show(this, ex.Message, "Error");
                            else
                                throw;
                        }
                    }
                }
            }
            /// <summary>
            /// The test is "not 0", so an index of -1 also counts as replication.
            /// </summary>
            public bool IsCDCReplication
            {
                get
                {
                    return this.comboBoxSourceSQLMethod.SelectedIndex != 0;
                }
            }
            public string InternalName
            {
                get { return "db"; }
            }
            /// <summary>
            /// The TOP-based check is used here for every system type, including MySQL and Oracle,
            /// whose previews use their own LIMIT and rownum checks.
            /// </summary>
            public bool CanApplyMaxCount
            {
                get { return this.IsSourceSELECT && this.IsSelectWithoutTopOperator; }
            }
            public SourceColumn[] LastKnownSourceFields { get; set; }
            public SourceColumn[] LastKnownParameterFields { get; set; }
            /// <summary>
            /// Returns null when the document transform is on, because the columns then come from
            /// the parsed document and not from the SQL. Any failure also returns null.
            /// </summary>
            public System.Data.DataTable GetDetailedSchema()
            {
                try
                {
                    // The SQL is passed exactly as SourceSQL returns it. The replacement of "?"
                    // with NULL that previews apply is not done here.
                    if (this.checkBoxTxCol2Table.Checked == false)
                    {
                        string connectionString = this.ConnectionString;
                        connectionString = this.SyncStore.ResolveConnectionString(connectionString);
                        DataTable dt = DBUtility.GetSchemaTableFromSQL(connectionString, this.SourceSQL, false);
                        return dt;
                    }
                }
                catch
                {
                }
                // Reached both when the document transform is on and after any exception, such as
                // a null SyncStore.
                return null;
            }
            /// <summary>
            /// Reports false, and SetDynamicParameters below ignores its argument, so callers get
            /// no parameter support from this source.
            /// </summary>
            public bool SupportsDynamicParameters
            {
                get { return false; }
            }
            public void SetDynamicParameters(DynamicParameter parameters)
            {
            }
            /// <summary>
            /// Delegates with no parameter row and no dynamic parameter.
            /// </summary>
            public DataTable GetPreviewData(int maxRows)
            {
                return this.GetPreviewData(maxRows, null, null);
            }
            /// <summary>
            /// A maxRows of zero or less runs the query unchanged and returns every row. A positive
            /// value adds a row limit in the dialect of the detected system, unless the SQL already
            /// has one.
            /// </summary>
            public DataTable GetPreviewData(int maxRows, DataRow dataRowParams, DynamicParameter dynamicParameter)
            {
                DataTable dtRet = new DataTable();
                bool fetchSomeRows = (maxRows > 0);
                try
                {
                    // The IsSelectWithout... checks below read SourceSQL again rather than this
                    // local copy. In CDC mode each of those reads rebuilds the generated query
                    // through a new source object.
                    string sql = this.SourceSQL;
                    if ((fetchSomeRows == true))
                    {
                        // Reading SystemType may connect to the server the first time, to guess
                        // the system.
                        switch (this.SystemType)
                        {
                            case ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType.MySQL:
                                // MySQL: a trailing semicolon is removed so the limit stays inside
                                // the statement. For example, "select * from t;" with 10 becomes
                                // "select * from t LIMIT 10".
                                if (this.IsSelectWithoutLimitOperator)
                                {
                                    if (sql.Trim().EndsWith(";"))
                                        sql = sql.Trim().Remove(sql.Trim().LastIndexOf(";"), 1);
                                    sql = (sql + (" LIMIT " + maxRows.ToString()));
                                }
                                break;
                            case ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType.Oracle:
                                // Oracle example with 10: "select * from t where a=1" becomes
                                // "select * from t where  rownum <= 10 and a=1". The first "where
                                // " in the text is used, so a where inside a subquery would
                                // receive the condition. A "where " at position 0 falls to the
                                // else branch.
                                if (this.IsSelectWithoutRownumOperator)
                                {
                                    if (sql.ToLower().IndexOf("where ") > 0)
                                    {
                                        int index = sql.ToLower().IndexOf("where ");
                                        sql = sql.Insert((index + 6), (" rownum <= " + (maxRows.ToString() + " and ")));
                                    }
                                    else
                                    {
                                        // With no where clause, "select * from t;" and 10 become
                                        // "select * from t where rownum <= 10".
                                        if (sql.Trim().EndsWith(";"))
                                            sql = sql.Trim().Remove(sql.Trim().LastIndexOf(";"), 1);
                                        sql = (sql + (" where rownum <= " + maxRows.ToString()));
                                    }
                                }
                                break;
                            default:
                                // SQL Server and other systems: the text is cut after "select"
                                // plus one separator character, and "select top N" is put in
                                // front. For example, "select a from t" with 5 becomes "select top
                                // 5 a from t".
                                if (this.IsSelectWithoutTopOperator)
                                {
                                    int offset = sql.ToLower().IndexOf("select");
                                    if ((maxRows > 0))
                                    {
                                        // Everything before "select" is dropped as well. For
                                        // example, "  select a" gives offset 2, the cut at 9
                                        // leaves "a", and the result is "select top 5 a".
                                        sql = sql.Substring((offset + 7));
                                        sql = ("select top " + (maxRows.ToString() + (" " + sql)));
                                    }
                                }
                                break;
                        }
                    }
                    // Generated CDC SQL can contain "?" parameter placeholders. They are replaced
                    // with NULL so the preview runs without parameter values.
                    if ((this.IsCDCReplication == true) && sql.Contains("?"))
                    {
                        sql = sql.Replace("?", "NULL");
                    }
                    // Any exception from here on leaves dtRet as the empty table created at the
                    // start, or as the raw result once this call has succeeded.
                    dtRet = DBUtility.GetDataTableFromSQL(this.SyncStore.ResolveConnectionString(this.ConnectionString), sql, false, 0);
                    // The document transform applies only to custom SQL, and only when the query
                    // returned at least one row.
                    if ((this.IsCDCReplication == false) && (this.checkBoxTxCol2Table.Checked == true) && (dtRet.Rows.Count > 0))
                    {
                        // The column box may hold a column name or a zero-based index.
                        string columnNameOrIdx = this.textBoxTxColName.Text;
                        string rootPath = this.textBoxTxColRootPath.Text;
                        string columnName = columnNameOrIdx;
                        int columnIdx = 0;
                        // The column text is tried as a name first. If no column has that name and
                        // the text is an integer, it is used as a zero-based index, so "2" selects
                        // the third column. An index past the last column throws, and the error is
                        // shown by the catch below.
                        if ((dtRet.Columns.Contains(columnName) == false) && (int.TryParse(columnName, out columnIdx) == true))
                        {
                            columnName = dtRet.Columns[columnIdx].ColumnName;
                        }
                        ZALBEFEN.DataSync.Dynamic.DataColumnParser.DataColumnParser columnParser = new ZALBEFEN.DataSync.Dynamic.DataColumnParser.DataColumnParser();
                        // maxRows is passed on to the parser too. The payload column name comes
                        // from textBoxMessagingContentCol, which InitializeComponent pre-fills
                        // with "_raw".
                        DataTable dt2 = columnParser.ToDataTable(dtRet, columnName, rootPath, maxRows, this.textBoxMessagingContentCol.Text, null);
                        // A parse that yields no columns counts as a failure. The document that
                        // was last read is put into the message to help find the problem.
                        if ((dt2.Columns.Count == 0))
                            throw new Exception("Could not parse the document provided: " + (Environment.NewLine + (Environment.NewLine + columnParser.LastDocument)));
                        dtRet = dt2;
                    }
                    // SourceColumns always reflects the table about to be returned, whether that
                    // is the raw query result or the transformed one.
                    if ((dtRet != null))
                    {
                        this.SourceColumns = dtRet.Columns.Cast<DataColumn>().ToList();
                    }
                    else
                    {
                        this.SourceColumns = new List<DataColumn>();
                    }
                }
                catch (Exception ex)
                {
                    // On error the message is shown and dtRet is returned as it stands. That is
                    // the empty table created above, or the raw result when the failure happened
                    // during the transform.
                    System.Windows.Forms.MessageBox.Show(this, ex.Message, "Error");
                }
                return dtRet;
            }
            /// <summary>
            /// The CDC and CT methods can only be chosen on SQL Server. Every other system is
            /// forced back to custom SQL. Errors are ignored so initialisation never throws.
            /// </summary>
            public void InitializeUI()
            {
                try
                {
                    // Reading SystemType here can connect to the server to guess the system. With
                    // no connection string it is Generic, so the method combo is disabled.
                    this.comboBoxSourceSQLMethod.Enabled = (this.SystemType == ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType.SQLServer);
                    if ((this.SystemType != ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType.SQLServer))
                        this.comboBoxSourceSQLMethod.SelectedIndex = 0;
                    else
                    {
                        // CDCSettings is non-null only when the index is already 1 or 2, and its
                        // IsChangeTracking equals "index is 2". This branch therefore assigns the
                        // index the combo already has.
                        if (this.CDCSettings != null)
                        {
                            this.comboBoxSourceSQLMethod.SelectedIndex = (this.CDCSettings.IsChangeTracking ? 2 : 1);
                        }
                    }
                }
                catch { }
            }
            /// <summary>
            /// Returns false only when the SQL has a "where " after its first character and also
            /// contains " rownum". Every other shape is treated as needing a row limit.
            /// </summary>
            private bool IsSelectWithoutRownumOperator
            {
                get
                {
                    string sql = this.SourceSQL;
                    // Examples: "select * from t where rownum <= 5" gives false and is left alone.
                    // "select rownum from t" has no where clause, so it gives true.
                    int whereIndex = sql.Trim().ToLower().IndexOf("where ");
                    if (whereIndex > 0)
                    {
                        int rowNumIndex = sql.Trim().ToLower().IndexOf(" rownum");
                        if (rowNumIndex >= 0)
                            return false;
                    }
                    return true;
                }
            }
            /// <summary>
            /// Non-SELECT statements report false, so a LIMIT is never appended to them. A SELECT
            /// with no "limit " reports true.
            /// </summary>
            private bool IsSelectWithoutLimitOperator
            {
                get
                {
                    string sql = this.SourceSQL;
                    if (sql.Trim().EndsWith(";"))
                        sql = sql.Trim().Remove(sql.Trim().LastIndexOf(";"), 1);
                    if (sql.Trim().ToLower().StartsWith("select"))
                    {
                        // "limit " is matched anywhere in the lower-cased text. "select * from t
                        // limit 5" gives false, "select * from t" gives true, and "select
                        // speed_limit from t" also gives false because it contains "limit ".
                        int limitIndex = sql.Trim().ToLower().IndexOf("limit ");
                        if ((limitIndex > 0))
                        {
                            if ((sql.Trim().ToLower().IndexOf("offset ", limitIndex) == 0))
                            {
                                string[] parts = sql.Substring((limitIndex + 1)).Split(',');
                                foreach (string s in parts)
                                {
                                    int i = 0;
                                    if (int.TryParse(s, out i) == false)
                                        return true;
                                }
                            }
                        }
                        else
                            return true;
                        return false;
                    }
                    else
                        return false;
                }
            }
            /// <summary>
            /// True only for statements starting with "select" where the text after "select" and
            /// one more character does not begin with "top".
            /// </summary>
            private bool IsSelectWithoutTopOperator
            {
                get
                {
                    string sql = this.SourceSQL;
                    if (sql.Trim().ToLower().StartsWith("select"))
                    {
                        // Examples: "select top 10 * from t" gives false. "select topic from t"
                        // also gives false because the remaining text starts with "top". A
                        // statement that is only "select" makes Substring throw.
                        int selectOffset = sql.ToLower().IndexOf("select");
                        if ((sql.Substring((selectOffset + 7)).ToLower().Trim().StartsWith("top") == false))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            /// <summary>
            /// Setting this clears the cached system type, so the next SystemType read guesses it
            /// again.
            /// </summary>
            public string UpsertColumns
            {
                get { return _upsertColumns; }
                set
                {
                    _upsertColumns = value;
                    _systemType = null;
                }
            }
            /// <summary>
            /// Each read builds a new modifier from SourceSQL, UpsertColumns and SystemType. In CDC
            /// mode that regenerates the query and may connect to guess the system.
            /// </summary>
            public bool IsSourceSELECT
            {
                get
                {
                    ISQLModifier modifier = SQLModifierManager.Get(this.SourceSQL, 0, this.UpsertColumns, null, 0, this.SystemType);
                    return modifier.IsSELECT;
                }
            }
            /// <summary>
            /// Generic is returned while there is no connection string. Otherwise the guess from
            /// the resolved connection is cached until ConnectionString or UpsertColumns is set
            /// again.
            /// </summary>
            public ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType SystemType
            {
                get
                {
                    if (string.IsNullOrEmpty(this.ConnectionString))
                        return ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType.Generic;
                    else
                    {
                        // Because the empty-string check comes first, Generic is never written
                        // into the cache.
                        if (!_systemType.HasValue)
                            _systemType = ZALBEFEN.DataSync.ScriptBuilder.SqlBuilderManager.GuessSystemFromConnection(this.SyncStore.ResolveConnectionString(this.ConnectionString));
                        return _systemType.Value;
                    }
                }
            }
            /// <summary>
            /// In CDC or CT mode the SQL is generated, not typed. It is empty until a capture
            /// instance and at least one of insert, update or delete are chosen. Unique columns are
            /// passed only when net changes is checked.
            /// </summary>
            public string SourceSQL
            {
                get
                {
                    if (!this.IsCDCReplication)
                    {
                        return this.richTextBoxSQL.Text;
                    }
                    else
                    {
                        if (this.comboBoxCaptureTable.SelectedIndex == -1)
                            return "";
                        else if (this.checkBoxINS.Checked == false && this.checkBoxUPD.Checked == false && this.checkBoxDEL.Checked == false)
                            return "";
                        else
                        {
                            // The capture combo's display text names the capture instance in the
                            // generated query. The selected item supplies the unique columns.
                            string cdcTable = this.comboBoxCaptureTable.Text;
                            string columns = ((CDCTrackingTable)this.comboBoxCaptureTable.SelectedItem).UniqueColumns;
                            return this.SelectedCDCSource.GetCDCSQLForCaptureInstance(this.comboBoxDBs.Text, cdcTable, "*", this.checkBoxNetChanges.Checked ? columns : null, true, this.checkBoxINS.Checked, this.checkBoxUPD.Checked, this.checkBoxDEL.Checked);
                        }
                    }
                }
                set
                {
                    // Text in the form "[db.schema.table|capture]" is read as a CDC reference. The
                    // database is taken from the first dotted part, the table combo gets
                    // "[schema].[table]" and the capture combo gets the part after "|". Parse
                    // failures are swallowed, leaving the combos partly filled.
                    if (value != null && value.StartsWith("[") && value.Contains(".") && value.Contains("|") && value.EndsWith("]"))
                    {
                        // This form always selects CDC at index 1, never Change Tracking.
                        this.comboBoxSourceSQLMethod.SelectedIndex = 1;
                        try
                        {
                            string[] parts = value.Split2('|', '[', ']');
                            string[] parts2 = parts[0].Split2('.', '[', ']');
                            this.comboBoxDBs.Text = parts2[0];
                            this.comboBoxTables.Text = "[" + parts2[1] + "].[" + parts2[2] + "]";
                            this.comboBoxCaptureTable.Text = parts[1];
                        }
                        catch { }
                    }
                    else
                    {
                        // Any other text is treated as a custom SQL command.
                        this.comboBoxSourceSQLMethod.SelectedIndex = 0;
                        richTextBoxSQL.Text = value;
                    }
                }
            }
            /// <summary>
            /// Returns null when the transform is off, so callers can tell "no transform" from
            /// "transform with empty fields".
            /// </summary>
            public object Settings
            {
                get
                {
                    Column2TableTxSettings settings = null;
                    // All four transform boxes are copied, including the schema box, which
                    // InitializeComponent keeps hidden and disabled.
                    if (this.checkBoxTxCol2Table.Checked)
                        settings = new Column2TableTxSettings() { TxDocumentMsgContentCol = this.textBoxMessagingContentCol.Text, TxDocumentMsgSchema = this.textBoxMessagingSchema.Text, TxDocumentRootPath = this.textBoxTxColRootPath.Text, TxDocumentSourceColumn = this.textBoxTxColName.Text };
                    return settings;
                }
                // Accepts either a flat object with TxDocument* members or one that nests them in
                // Column2TableTxSettings. Because the access is dynamic, a missing member throws
                // at runtime. This setter never unchecks the transform.
                set
                {
                    dynamic settings = value;
                    // The flat shape is tested first. When it carries a non-empty source column,
                    // the nested member is never read.
                    if (settings.TxDocumentSourceColumn != null && ((string)settings.TxDocumentSourceColumn).Length > 0)
                    {
                        this.checkBoxTxCol2Table.Checked = true;
                        this.textBoxTxColName.Text = settings.TxDocumentSourceColumn;
                        this.textBoxTxColRootPath.Text = settings.TxDocumentRootPath;
                        this.textBoxMessagingContentCol.Text = settings.TxDocumentMsgContentCol;
                        this.textBoxMessagingSchema.Text = settings.TxDocumentMsgSchema;
                    }
                    else
                    {
                        if (settings.Column2TableTxSettings != null)
                        {
                            this.checkBoxTxCol2Table.Checked = true;
                            this.textBoxTxColName.Text = settings.Column2TableTxSettings.TxDocumentSourceColumn;
                            this.textBoxTxColRootPath.Text = settings.Column2TableTxSettings.TxDocumentRootPath;
                            this.textBoxMessagingContentCol.Text = settings.Column2TableTxSettings.TxDocumentMsgContentCol;
                            this.textBoxMessagingSchema.Text = settings.Column2TableTxSettings.TxDocumentMsgSchema;
                        }
                    }
                }
            }
            /// <summary>
            /// Checks follow the order in which the user fills in the panel, so the first missing
            /// step is reported. The warning panels' visibility stands for whether capture is
            /// enabled on the database or table.
            /// </summary>
            public void ValidateSettings()
            {
                if (this.IsCDCReplication)
                {
                    if (this.SystemType != ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType.SQLServer)
                    {
                        throw new Exception("CDC table replication is only available for SQL Server in this build. Please enter a custom SQL command instead.");
                    }
                    if (this.comboBoxDBs.SelectedIndex == -1)
                        throw new Exception("Please select a database and table for CDC replication.");
                    if ((this.panelCDCNotEnabledForDB.Visible == true))
                        throw new Exception("The selected database is not setup for CDC. Please configure CDC first.");
                    if (this.comboBoxTables.SelectedIndex == -1)
                        throw new Exception("Please select a table for CDC replication.");
                    if ((this.panelCDCNotEnabledForTable.Visible == true))
                        throw new Exception("The selected table is not setup for CDC. Please configure CDC first.");
                    if (this.comboBoxCaptureTable.SelectedIndex == -1)
                        throw new Exception("Please select a Capture table for CDC replication.");
                    if ((this.checkBoxDEL.Checked == false && this.checkBoxINS.Checked == false && this.checkBoxUPD.Checked == false))
                        throw new Exception("Please choose the desired captures (Insert, Update, Delete).");
                }
                else
                {
                    // Only the raw text box is checked here. The SQL is neither parsed nor run.
                    if (this.richTextBoxSQL.Text.Trim().Length == 0)
                        throw new Exception("Please enter a SQL Command");
                    if ((this.checkBoxTxCol2Table.Checked == true) && (this.textBoxTxColName.Text.Trim().Length == 0))
                        throw new Exception("Please enter a Transform Column name that will be used to convert a document into a table");
                }
            }
            /// <summary>
            /// A new connection may point at a different server or system. So the cached type is
            /// cleared, and in CDC or CT mode the lists and warnings are reset and support is
            /// checked again through the method handler.
            /// </summary>
            public string ConnectionString
            {
                get { return _connectionString; }
                set
                {
                    _connectionString = value;
                    _systemType = null;
                    if ((this.IsCDCReplication))
                    {
                        this.comboBoxCaptureTable.Items.Clear();
                        this.comboBoxTables.Items.Clear();
                        this.comboBoxDBs.Items.Clear();
                        this.panelCDCNotEnabledForTable.Visible = false;
                        this.panelCDCPerfWarning.Visible = false;
                        this.panelCDCNotEnabledForDB.Visible = false;
                        // Running the method handler directly asks the server again whether CDC or
                        // CT is supported on the new connection, and it raises OnSchemaDirty.
                        this.comboBoxSourceSQLMethod_SelectedIndexChanged(null, null);
                    }
                }
            }
            /// <summary>
            /// Showing the transform panel moves the checkbox up and shrinks the SQL box by the
            /// panel's height, and hiding it reverses both. With a 49-pixel panel, each toggle
            /// shifts them by 49 pixels. This stays balanced only because the event fires on real
            /// changes.
            /// </summary>
            private void checkBoxTxCol2Table_CheckedChanged(object sender, EventArgs e)
            {
                this.panelTxCol2Table.Visible = this.checkBoxTxCol2Table.Checked;
                var heightDelta = ((this.checkBoxTxCol2Table.Checked ? -1 : 1)) * this.panelTxCol2Table.Height;
                this.checkBoxTxCol2Table.Location = new Point(this.checkBoxTxCol2Table.Location.X, (this.checkBoxTxCol2Table.Location.Y + heightDelta));
                this.richTextBoxSQL.Height += heightDelta;
                try
                {
                    // The transform changes which columns a preview returns, so listeners are told
                    // the schema is dirty.
                    if (OnSchemaDirty != null)
                        OnSchemaDirty(this.CanApplyMaxCount, this.IsSourceSELECT);
                }
                catch { }
            }
            private void textBoxSQLRead_TextChanged(object sender, EventArgs e)
            {
                try
                {
                    if (OnSchemaDirty != null)
                        OnSchemaDirty(this.CanApplyMaxCount, this.IsSourceSELECT);
                }
                catch { }
            }
            /// <summary>
            /// This handler is wired to three boxes: the column name or index, the root path and
            /// the payload column.
            /// </summary>
            private void textBoxTxColName_TextChanged(object sender, EventArgs e)
            {
                try
                {
                    if (OnSchemaDirty != null)
                        OnSchemaDirty(this.CanApplyMaxCount, this.IsSourceSELECT);
                }
                catch { }
            }
            /// <summary>
            /// Asks the server on every read, showing a wait cursor meanwhile. It is false with no
            /// connection string or when the system is not SQL Server.
            /// </summary>
            public bool IsCDCSupported
            {
                get
                {
                    Cursor.Current = Cursors.WaitCursor;
                    bool ret = false;
                    try
                    {
                        if (!string.IsNullOrEmpty(this.ConnectionString))
                        {
                            bool valid = (this.SystemType == ZALBEFEN.DataSync.ScriptBuilder.SourceSystemType.SQLServer);
                            if (valid)
                            {
                                // A fresh source is built for the current method index, so support
                                // is checked for CDC or for CT, matching the selection.
                                ret = this.SelectedCDCSource.IsCDCSupported;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (this.Visible)
                            MessageBox.Show(this, ex.Message, "Error");
                        else
                            throw;
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    return ret;
                }
            }
            /// <summary>
            /// Runs on every change of the method index, and when ConnectionString calls it with
            /// null arguments. Unlike most raise sites, its OnSchemaDirty call is not wrapped in a
            /// try, so an exception from a handler or from IsSourceSELECT reaches the caller.
            /// </summary>
            private void comboBoxSourceSQLMethod_SelectedIndexChanged(object sender, EventArgs e)
            {
                this.panelCDC.Visible = this.IsCDCReplication;
                // panelCDC overlaps the SQL box in panelSourceDB, so it is brought to the front to
                // cover it in CDC and CT modes.
                this.panelCDC.BringToFront();
                this.panelCDCNotAvailable.Visible = false;
                this.panelCDC.Enabled = true;
                if (this.IsCDCReplication == true)
                {
                    // Labels share one set of controls between CDC and CT, so their wording is
                    // swapped to match the chosen method.
                    this.labelNotSupportedMsg.Text = (this.comboBoxSourceSQLMethod.SelectedIndex == 1 ? "CDC Replication is not supported for this database" : "Change Tracking is not supported for this database");
                    this.labelNoPKMessage.Text = (this.comboBoxSourceSQLMethod.SelectedIndex == 1 ? "A PK or Unique Index is required for this feature to identify 'net' changes. " : "A Primary Key is required to use Change Tracking. Please create a PK on this table first.");
                    this.labelNotSetupForCDC.Text = (this.comboBoxSourceSQLMethod.SelectedIndex == 1 ? "This table is not setup for CDC." : "This table is not setup for CT.");
                    this.checkBoxCDCOnly.Text = (this.comboBoxSourceSQLMethod.SelectedIndex == 1 ? "Show CDC enabled tables only." : "Show CT enabled tables only.");
                    this.labelDBNotSetup.Text = (this.comboBoxSourceSQLMethod.SelectedIndex == 1 ? "This database is not setup for CDC." : "This database is not setup for CT.");
                    this.linkLabelEnableCDCDB.Text = (this.comboBoxSourceSQLMethod.SelectedIndex == 1 ? "Enable CDC now" : "Enable CT now");
                    if (this.comboBoxSourceSQLMethod.SelectedIndex == 1)
                    {
                        this.checkBoxNetChanges.Visible = true;
                        this.labelCaptureTable.Visible = this.comboBoxCaptureTable.Visible = true;
                        this.labelCaptureTable.Visible = true;
                    }
                    else
                    {
                        // Change Tracking has no capture-instance choice and always uses net
                        // changes, so those controls are hidden and net changes is forced on.
                        this.checkBoxNetChanges.Visible = false;
                        this.checkBoxNetChanges.Checked = true;
                        this.labelCaptureTable.Visible = this.comboBoxCaptureTable.Visible = false;
                        this.labelCaptureTable.Visible = false;
                    }
                    // When the server lacks support, the CDC panel is kept visible but disabled,
                    // next to the "not supported" notice.
                    if ((this.IsCDCReplication == true) && (this.IsCDCSupported == false))
                    {
                        this.panelCDC.Enabled = false;
                        this.panelCDCNotAvailable.Visible = true;
                    }
                    // Clearing the table selection runs the table handler, which empties and
                    // disables the capture list.
                    this.comboBoxTables.SelectedIndex = -1;
                }
                // Raised for both modes, including a switch back to custom SQL.
                if (OnSchemaDirty != null)
                    OnSchemaDirty(this.CanApplyMaxCount, this.IsSourceSELECT);
            }

            /// <summary>
            /// Databases are loaded lazily on the first drop-down and kept until the list is
            /// cleared.
            /// </summary>
            private void comboBoxDBs_DropDown(object sender, EventArgs e)
            {
                try
                {
                    if ((this.comboBoxDBs.Items.Count == 0))
                        this.RefreshDatabaseList();
                }
                catch { }
            }
            private void comboBoxDBs_SelectedIndexChanged(object sender, EventArgs e)
            {
                try
                {
                    this.panelCDCNotEnabledForTable.Visible = false;
                    this.panelCDCPerfWarning.Visible = false;
                    this.panelCDCNotEnabledForDB.Visible = false;
                    // Both child lists are emptied, so RefreshTableList, which skips a non-empty
                    // list, loads the new database's tables on the next drop-down.
                    this.comboBoxTables.Items.Clear();
                    this.comboBoxCaptureTable.Items.Clear();
                    CDCDatabase db = (CDCDatabase)this.comboBoxDBs.SelectedItem;
                    // Tables can only be picked when the database has the capture kind that
                    // matches the chosen method enabled. Otherwise the "enable" notice is shown.
                    if ((this.comboBoxSourceSQLMethod.SelectedIndex == 1 && db.CDCEnabled == true) || (this.comboBoxSourceSQLMethod.SelectedIndex == 2 && db.ChangeTrackingEnabled == true))
                    {
                        // A single chained assignment enables the filter checkbox, the table combo
                        // and the capture combo together.
                        this.checkBoxCDCOnly.Enabled = this.comboBoxTables.Enabled = this.comboBoxCaptureTable.Enabled = true;
                    }
                    else
                    {
                        this.panelCDCNotEnabledForDB.Visible = true;
                        this.checkBoxCDCOnly.Enabled = this.comboBoxTables.Enabled = this.comboBoxCaptureTable.Enabled = false;
                    }
                }
                catch { }
            }
            private void checkBoxCDCOnly_CheckedChanged(object sender, EventArgs e)
            {
                // The list must be emptied first, because RefreshTableList skips loading while
                // items are present.
                this.comboBoxTables.Items.Clear();
                this.RefreshTableList(this.comboBoxDBs.Text, this.checkBoxCDCOnly.Checked);
            }
            /// <summary>
            /// Builds a new source object on every read. Index 1 gives CDC and any other index
            /// gives Change Tracking. It is bound to the database currently named in the combo.
            /// </summary>
            public ICDCSource SelectedCDCSource
            {
                get
                {
                    ICDCSource source = null;
                    if ((this.comboBoxSourceSQLMethod.SelectedIndex == 1))
                        source = new CDCSource(this.SyncStore.ResolveConnectionString(this.ConnectionString), null);
                    else
                        source = new ChangeTrackingSource(this.SyncStore.ResolveConnectionString(this.ConnectionString), null);
                    source.DatabaseName = this.comboBoxDBs.Text;
                    return source;
                }
            }
            private void RefreshDatabaseList()
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The list is cleared before the call. On failure it stays empty, and the next
                    // drop-down tries the server again.
                    this.comboBoxDBs.Items.Clear();
                    CDCDatabase[] dbs = this.SelectedCDCSource.GetAvailableDatabases(false);
                    this.comboBoxDBs.Items.AddRange(dbs.ToArray());
                }
                catch (Exception ex)
                {
                    if (this.Visible)
                        MessageBox.Show(this, ex.Message, "Error");
                    else
                        throw;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            /// <summary>
            /// Does nothing while the combo already holds tables, so callers that need a reload
            /// clear it first. The database comes from comboBoxDBs through SelectedCDCSource.
            /// </summary>
            private void RefreshTableList(string dbName, bool CDCEnabledOnly)
            {
                try
                {
                    if (this.comboBoxTables.Items.Count > 0)
                        return;
                    Cursor.Current = Cursors.WaitCursor;
                    this.comboBoxTables.Items.Clear();
                    CDCTable[] tables = this.SelectedCDCSource.GetAvailableTables(CDCEnabledOnly);
                    // A null or empty result leaves the combo empty, so the next drop-down asks
                    // the server again.
                    if (((tables == null) == false && tables.Length > 0))
                    {
                        this.comboBoxTables.Items.AddRange(tables);
                    }
                }
                catch (Exception ex)
                {
                    if (this.Visible)
                        MessageBox.Show(this, ex.Message, "Error");
                    else
                        throw;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            /// <summary>
            /// The capture list is cleared and disabled first, and is refilled only when the table
            /// has the selected capture kind enabled. The first capture instance is preselected so
            /// SourceSQL can be built right away.
            /// </summary>
            private void comboBoxTables_SelectedIndexChanged(object sender, EventArgs e)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.comboBoxCaptureTable.Items.Clear();
                    this.comboBoxCaptureTable.Enabled = false;
                    // Reached when the selection is cleared, for example by the method handler. It
                    // resets the capture list and both table warnings, then stops.
                    if ((this.comboBoxTables.SelectedIndex == -1))
                    {
                        this.comboBoxCaptureTable.Items.Clear();
                        this.comboBoxCaptureTable.Enabled = false;
                        this.panelCDCNotEnabledForTable.Visible = false;
                        this.panelCDCPerfWarning.Visible = false;
                        return;
                    }
                    CDCTable table = (CDCTable)this.comboBoxTables.SelectedItem;
                    bool cdcEnabled = false;
                    // With neither method index, cdcEnabled stays false and the table warning is
                    // shown.
                    if ((this.comboBoxSourceSQLMethod.SelectedIndex == 1))
                        cdcEnabled = table.CDCEnabled;
                    else if ((this.comboBoxSourceSQLMethod.SelectedIndex == 2))
                        cdcEnabled = table.ChangeTrackingEnabled;
                    this.panelCDCNotEnabledForTable.Visible = (cdcEnabled == false);
                    // Shows the warning when the table has no unique key.
                    this.panelCDCPerfWarning.Visible = (table.HasUniqueKey == false);
                    if ((cdcEnabled == true))
                    {
                        // Capture instances are looked up by the table's schema and name on a new
                        // source for the current database and method.
                        CDCTrackingTable[] ctables = SelectedCDCSource.GetCaptureTables(table.Schema, table.Name);
                        this.comboBoxCaptureTable.Items.AddRange(ctables);
                        if ((ctables.Length > 0))
                        {
                            // Selecting the first entry runs the capture handler, which decides
                            // whether net changes can be chosen and raises OnSchemaDirty.
                            this.comboBoxCaptureTable.SelectedIndex = 0;
                        }
                        this.comboBoxCaptureTable.Enabled = true;
                    }
                }
                catch (Exception ex)
                {
                    if (this.Visible)
                        MessageBox.Show(this, ex.Message, "Error");
                    else
                        throw;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            /// <summary>
            /// After enabling, the cached database item's flag is updated too. Reselecting it then
            /// reads as enabled without reloading the list.
            /// </summary>
            private void linkLabelEnableCDCDB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    CDCDatabase db = (CDCDatabase)this.comboBoxDBs.SelectedItem;
                    // Each read of SelectedCDCSource builds a separate object, so the support
                    // check and the enable call use different instances bound to the same database
                    // and method.
                    if (this.SelectedCDCSource.IsCDCSupported)
                    {
                        this.SelectedCDCSource.EnableDatabaseCDC();
                        if (this.comboBoxSourceSQLMethod.SelectedIndex == 1)
                            db.CDCEnabled = true;
                        else if (this.comboBoxSourceSQLMethod.SelectedIndex == 2)
                            db.ChangeTrackingEnabled = true;
                        this.panelCDCNotEnabledForDB.Visible = false;
                        // The capture combo is not enabled here. It becomes enabled once a table
                        // with capture enabled is selected.
                        this.comboBoxTables.Enabled = true;
                        this.checkBoxCDCOnly.Enabled = true;
                    }
                }
                catch (Exception ex)
                {
                    if (this.Visible)
                        MessageBox.Show(this, ex.Message, "Error");
                    else
                        throw;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            /// <summary>
            /// For CDC, a dialog lets the user pick a unique index or the primary key. A null index
            /// means no index was picked. Change Tracking is enabled directly. In both cases the
            /// table handler is rerun to load the capture instances.
            /// </summary>
            private void linkLabelEnableCDC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    if (this.SelectedCDCSource.IsCDCSupported)
                    {
                        CDCTable table = (CDCTable)this.comboBoxTables.SelectedItem;
                        // The source type decides the path. CDC asks the user about an index in a
                        // dialog, and the other type is enabled directly.
                        if (this.SelectedCDCSource.SQLServerCDCTableType == SQLServerCDCTableType.CDC)
                        {
                            // The dialog receives the table name, whether it has a primary key,
                            // and the unique indexes found by the table's object id.
                            TelroVan.UI.Job.Support.FormEnableTableCDC frmEnable = new TelroVan.UI.Job.Support.FormEnableTableCDC(table.Name, table.HasPK, this.SelectedCDCSource.GetUniqueIndexesForObject(table.ObjectId));
                            if ((frmEnable.ShowDialog(this) == DialogResult.OK))
                            {
                                string indexToUse = (frmEnable.radioButtonUseIDX.Checked ? frmEnable.comboBoxIDX.Text : null);
                                // The table is named as schema.name without brackets, for example
                                // "dbo.Orders". Cancelling the dialog changes nothing.
                                this.SelectedCDCSource.EnableTableCDC((table.Schema + ("." + table.Name)), indexToUse);
                                // The cached item is marked enabled so the rerun table handler
                                // treats the table as enabled and loads its capture instances.
                                table.CDCEnabled = true;
                                this.panelCDCNotEnabledForTable.Visible = false;
                                this.comboBoxTables_SelectedIndexChanged(null, null);
                            }
                        }
                        else
                        {
                            this.SelectedCDCSource.EnableTableCDC((table.Schema + ("." + table.Name)), null);
                            table.ChangeTrackingEnabled = true;
                            this.panelCDCNotEnabledForTable.Visible = false;
                            this.comboBoxTables_SelectedIndexChanged(null, null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (this.Visible)
                        MessageBox.Show(this, ex.Message, "Error");
                    else
                        throw;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            /// <summary>
            /// Loads tables only when the list is empty, using the database currently shown and the
            /// filter checkbox.
            /// </summary>
            private void comboBoxTables_DropDown(object sender, EventArgs e)
            {
                RefreshTableList(this.comboBoxDBs.Text, this.checkBoxCDCOnly.Checked);
            }
            /// <summary>
            /// Net changes can only be chosen when the selected capture instance reports unique
            /// columns.
            /// </summary>
            private void comboBoxCaptureTable_SelectedIndexChanged(object sender, EventArgs e)
            {
                try
                {
                    // Disabled first, so with no selection at -1 net changes stays unavailable.
                    this.checkBoxNetChanges.Enabled = false;
                    if ((this.comboBoxCaptureTable.SelectedIndex >= 0))
                    {
                        if ((((CDCTrackingTable)this.comboBoxCaptureTable.SelectedItem).UniqueColumns ?? "").Length == 0)
                        {
                            this.checkBoxNetChanges.Enabled = false;
                        }
                        else
                        {
                            this.checkBoxNetChanges.Enabled = true;
                        }
                    }
                    if (OnSchemaDirty != null)
                        OnSchemaDirty(this.CanApplyMaxCount, this.IsSourceSELECT);
                }
                catch { }
            }
            private void checkBoxNetChanges_CheckedChanged(object sender, EventArgs e)
            {
            }
            /// <summary>
            /// Fires on every edit. Each raise reads CanApplyMaxCount and IsSourceSELECT, and the
            /// first read after the cache is cleared can connect to guess the system.
            /// </summary>
            private void richTextBoxSQL_TextChanged(object sender, EventArgs e)
            {
                try
                {
                    if (OnSchemaDirty != null)
                        OnSchemaDirty(this.CanApplyMaxCount, this.IsSourceSELECT);
                }
                catch { }
            }

            /// <summary>
            /// InitializeComponent in this class never assigns it, so it stays null and Dispose
            /// only calls the base class.
            /// </summary>
            private System.ComponentModel.IContainer components = null;

            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Creates and lays out every child control and wires the event handlers. Code
            /// elsewhere depends on the method items being in the order custom, CDC, Change
            /// Tracking, and on the transform panel being hidden at 49 pixels high. It also depends
            /// on the insert, update, delete, net-change and enabled-only checkboxes starting
            /// checked, with net changes starting hidden and disabled.
            /// </summary>
            private void InitializeComponent()
            {
                this.panelSourceDB = new System.Windows.Forms.Panel();
                this.richTextBoxSQL = new System.Windows.Forms.RichTextBox();
                this.panelCDCNotAvailable = new System.Windows.Forms.Panel();
                this.pictureBox1 = new System.Windows.Forms.PictureBox();
                this.labelNotSupportedMsg = new System.Windows.Forms.Label();
                this.comboBoxSourceSQLMethod = new System.Windows.Forms.ComboBox();
                this.label3 = new System.Windows.Forms.Label();
                this.panelTxCol2Table = new System.Windows.Forms.Panel();
                this.textBoxMessagingContentCol = new System.Windows.Forms.TextBox();
                this.label30 = new System.Windows.Forms.Label();
                this.label32 = new System.Windows.Forms.Label();
                this.textBoxMessagingSchema = new System.Windows.Forms.TextBox();
                this.label31 = new System.Windows.Forms.Label();
                this.linkLabelMessagingBuild = new System.Windows.Forms.LinkLabel();
                this.label29 = new System.Windows.Forms.Label();
                this.label9 = new System.Windows.Forms.Label();
                this.textBoxTxColRootPath = new System.Windows.Forms.TextBox();
                this.label1 = new System.Windows.Forms.Label();
                this.textBoxTxColName = new System.Windows.Forms.TextBox();
                this.checkBoxTxCol2Table = new System.Windows.Forms.CheckBox();
                this.labelSQLInfo = new System.Windows.Forms.Label();
                this.pictureBoxRun = new System.Windows.Forms.PictureBox();
                this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
                this.linkLabelBuildSQL = new System.Windows.Forms.LinkLabel();
                this.panelCDC = new System.Windows.Forms.Panel();
                this.checkBoxNetChanges = new System.Windows.Forms.CheckBox();
                this.checkBoxDEL = new System.Windows.Forms.CheckBox();
                this.checkBoxUPD = new System.Windows.Forms.CheckBox();
                this.checkBoxINS = new System.Windows.Forms.CheckBox();
                this.comboBoxCaptureTable = new System.Windows.Forms.ComboBox();
                this.labelCaptureTable = new System.Windows.Forms.Label();
                this.panelCDCNotEnabledForDB = new System.Windows.Forms.Panel();
                this.linkLabelEnableCDCDB = new System.Windows.Forms.LinkLabel();
                this.pictureBox3 = new System.Windows.Forms.PictureBox();
                this.labelDBNotSetup = new System.Windows.Forms.Label();
                this.panelCDCPerfWarning = new System.Windows.Forms.Panel();
                this.labelNoPKMessage = new System.Windows.Forms.Label();
                this.pictureBox2 = new System.Windows.Forms.PictureBox();
                this.checkBoxCDCOnly = new System.Windows.Forms.CheckBox();
                this.panelCDCNotEnabledForTable = new System.Windows.Forms.Panel();
                this.linkLabelEnableCDC = new System.Windows.Forms.LinkLabel();
                this.pictureBox4 = new System.Windows.Forms.PictureBox();
                this.labelNotSetupForCDC = new System.Windows.Forms.Label();
                this.comboBoxDBs = new System.Windows.Forms.ComboBox();
                this.comboBoxTables = new System.Windows.Forms.ComboBox();
                this.label4 = new System.Windows.Forms.Label();
                this.label5 = new System.Windows.Forms.Label();
                this.panelSourceDB.SuspendLayout();
                this.panelCDCNotAvailable.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
                this.panelTxCol2Table.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRun)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
                this.panelCDC.SuspendLayout();
                this.panelCDCNotEnabledForDB.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
                this.panelCDCPerfWarning.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
                this.panelCDCNotEnabledForTable.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
                this.SuspendLayout();
                // 
                // panelSourceDB
                // 
                this.panelSourceDB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
                this.panelSourceDB.Controls.Add(this.richTextBoxSQL);
                this.panelSourceDB.Controls.Add(this.panelCDCNotAvailable);
                this.panelSourceDB.Controls.Add(this.comboBoxSourceSQLMethod);
                this.panelSourceDB.Controls.Add(this.label3);
                this.panelSourceDB.Controls.Add(this.panelTxCol2Table);
                this.panelSourceDB.Controls.Add(this.checkBoxTxCol2Table);
                this.panelSourceDB.Controls.Add(this.labelSQLInfo);
                this.panelSourceDB.Controls.Add(this.pictureBoxRun);
                this.panelSourceDB.Controls.Add(this.pictureBoxHelp);
                this.panelSourceDB.Controls.Add(this.linkLabelBuildSQL);
                this.panelSourceDB.Controls.Add(this.panelCDC);
                this.panelSourceDB.Dock = System.Windows.Forms.DockStyle.Fill;
                this.panelSourceDB.Location = new System.Drawing.Point(0, 0);
                this.panelSourceDB.MinimumSize = new System.Drawing.Size(751, 90);
                this.panelSourceDB.Name = "panelSourceDB";
                this.panelSourceDB.Size = new System.Drawing.Size(751, 200);
                this.panelSourceDB.TabIndex = 20;
                // 
                // richTextBoxSQL
                // 
                this.richTextBoxSQL.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
                this.richTextBoxSQL.Location = new System.Drawing.Point(124, 42);
                this.richTextBoxSQL.Name = "richTextBoxSQL";
                this.richTextBoxSQL.Size = new System.Drawing.Size(603, 130);
                this.richTextBoxSQL.TabIndex = 62;
                this.richTextBoxSQL.Text = "";
                this.richTextBoxSQL.TextChanged += new System.EventHandler(this.richTextBoxSQL_TextChanged);
                // 
                // panelCDCNotAvailable
                // 
                this.panelCDCNotAvailable.Controls.Add(this.pictureBox1);
                this.panelCDCNotAvailable.Controls.Add(this.labelNotSupportedMsg);
                this.panelCDCNotAvailable.Location = new System.Drawing.Point(377, 6);
                this.panelCDCNotAvailable.Name = "panelCDCNotAvailable";
                this.panelCDCNotAvailable.Size = new System.Drawing.Size(320, 29);
                this.panelCDCNotAvailable.TabIndex = 54;
                this.panelCDCNotAvailable.Visible = false;
                // 
                // pictureBox1
                // 
                this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
                this.pictureBox1.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
                this.pictureBox1.Location = new System.Drawing.Point(3, 3);
                this.pictureBox1.Name = "pictureBox1";
                this.pictureBox1.Size = new System.Drawing.Size(21, 24);
                this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pictureBox1.TabIndex = 52;
                this.pictureBox1.TabStop = false;
                // 
                // labelNotSupportedMsg
                // 
                this.labelNotSupportedMsg.AutoSize = true;
                this.labelNotSupportedMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.labelNotSupportedMsg.Location = new System.Drawing.Point(28, 9);
                this.labelNotSupportedMsg.Name = "labelNotSupportedMsg";
                this.labelNotSupportedMsg.Size = new System.Drawing.Size(242, 13);
                this.labelNotSupportedMsg.TabIndex = 51;
                this.labelNotSupportedMsg.Text = "CDC Replication is not supported for this database";
                // 
                // comboBoxSourceSQLMethod
                // 
                this.comboBoxSourceSQLMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxSourceSQLMethod.FormattingEnabled = true;
                this.comboBoxSourceSQLMethod.Items.AddRange(new object[] {
                "Custom SQL Command",
                "CDC Table",
                "Change Tracking Table"});
                this.comboBoxSourceSQLMethod.Location = new System.Drawing.Point(126, 10);
                this.comboBoxSourceSQLMethod.Name = "comboBoxSourceSQLMethod";
                this.comboBoxSourceSQLMethod.Size = new System.Drawing.Size(240, 21);
                this.comboBoxSourceSQLMethod.TabIndex = 0;
                this.comboBoxSourceSQLMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxSourceSQLMethod_SelectedIndexChanged);
                // 
                // label3
                // 
                this.label3.AutoSize = true;
                this.label3.Location = new System.Drawing.Point(13, 13);
                this.label3.Name = "label3";
                this.label3.Size = new System.Drawing.Size(46, 13);
                this.label3.TabIndex = 21;
                this.label3.Text = "Method:";
                // 
                // panelTxCol2Table
                // 
                this.panelTxCol2Table.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
                this.panelTxCol2Table.Controls.Add(this.textBoxMessagingContentCol);
                this.panelTxCol2Table.Controls.Add(this.label30);
                this.panelTxCol2Table.Controls.Add(this.label32);
                this.panelTxCol2Table.Controls.Add(this.textBoxMessagingSchema);
                this.panelTxCol2Table.Controls.Add(this.label31);
                this.panelTxCol2Table.Controls.Add(this.linkLabelMessagingBuild);
                this.panelTxCol2Table.Controls.Add(this.label29);
                this.panelTxCol2Table.Controls.Add(this.label9);
                this.panelTxCol2Table.Controls.Add(this.textBoxTxColRootPath);
                this.panelTxCol2Table.Controls.Add(this.label1);
                this.panelTxCol2Table.Controls.Add(this.textBoxTxColName);
                this.panelTxCol2Table.Location = new System.Drawing.Point(126, 148);
                this.panelTxCol2Table.Name = "panelTxCol2Table";
                this.panelTxCol2Table.Size = new System.Drawing.Size(621, 49);
                this.panelTxCol2Table.TabIndex = 20;
                this.panelTxCol2Table.Visible = false;
                // 
                // textBoxMessagingContentCol
                // 
                this.textBoxMessagingContentCol.Location = new System.Drawing.Point(115, 25);
                this.textBoxMessagingContentCol.Name = "textBoxMessagingContentCol";
                this.textBoxMessagingContentCol.Size = new System.Drawing.Size(146, 20);
                this.textBoxMessagingContentCol.TabIndex = 42;
                this.textBoxMessagingContentCol.Text = "_raw";
                this.textBoxMessagingContentCol.TextChanged += new System.EventHandler(this.textBoxTxColName_TextChanged);
                // 
                // label30
                // 
                this.label30.AutoSize = true;
                this.label30.Location = new System.Drawing.Point(3, 28);
                this.label30.Name = "label30";
                this.label30.Size = new System.Drawing.Size(106, 13);
                this.label30.TabIndex = 48;
                this.label30.Text = "Add payload column:";
                // 
                // label32
                // 
                this.label32.AutoSize = true;
                this.label32.Enabled = false;
                this.label32.Location = new System.Drawing.Point(3, 50);
                this.label32.Name = "label32";
                this.label32.Size = new System.Drawing.Size(49, 13);
                this.label32.TabIndex = 44;
                this.label32.Text = "Schema:";
                this.label32.Visible = false;
                // 
                // textBoxMessagingSchema
                // 
                this.textBoxMessagingSchema.Enabled = false;
                this.textBoxMessagingSchema.Location = new System.Drawing.Point(115, 48);
                this.textBoxMessagingSchema.Name = "textBoxMessagingSchema";
                this.textBoxMessagingSchema.Size = new System.Drawing.Size(460, 20);
                this.textBoxMessagingSchema.TabIndex = 45;
                this.textBoxMessagingSchema.Visible = false;
                // 
                // label31
                // 
                this.label31.AutoSize = true;
                this.label31.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.label31.Location = new System.Drawing.Point(112, 67);
                this.label31.Name = "label31";
                this.label31.Size = new System.Drawing.Size(170, 13);
                this.label31.TabIndex = 46;
                this.label31.Text = "Leave empty for dynamic detection";
                this.label31.Visible = false;
                // 
                // linkLabelMessagingBuild
                // 
                this.linkLabelMessagingBuild.AutoSize = true;
                this.linkLabelMessagingBuild.Enabled = false;
                this.linkLabelMessagingBuild.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.linkLabelMessagingBuild.Location = new System.Drawing.Point(581, 52);
                this.linkLabelMessagingBuild.Name = "linkLabelMessagingBuild";
                this.linkLabelMessagingBuild.Size = new System.Drawing.Size(38, 13);
                this.linkLabelMessagingBuild.TabIndex = 47;
                this.linkLabelMessagingBuild.TabStop = true;
                this.linkLabelMessagingBuild.Text = "build...";
                this.linkLabelMessagingBuild.Visible = false;
                // 
                // label29
                // 
                this.label29.AutoSize = true;
                this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.label29.Location = new System.Drawing.Point(265, 29);
                this.label29.Name = "label29";
                this.label29.Size = new System.Drawing.Size(227, 13);
                this.label29.TabIndex = 43;
                this.label29.Text = "When provided, add a column with the payload";
                // 
                // label9
                // 
                this.label9.AutoSize = true;
                this.label9.Location = new System.Drawing.Point(3, 6);
                this.label9.Name = "label9";
                this.label9.Size = new System.Drawing.Size(104, 13);
                this.label9.TabIndex = 40;
                this.label9.Text = "Column name/index:";
                // 
                // textBoxTxColRootPath
                // 
                this.textBoxTxColRootPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
                this.textBoxTxColRootPath.Location = new System.Drawing.Point(336, 2);
                this.textBoxTxColRootPath.Name = "textBoxTxColRootPath";
                this.textBoxTxColRootPath.Size = new System.Drawing.Size(238, 20);
                this.textBoxTxColRootPath.TabIndex = 39;
                this.textBoxTxColRootPath.TextChanged += new System.EventHandler(this.textBoxTxColName_TextChanged);
                // 
                // label1
                // 
                this.label1.AutoSize = true;
                this.label1.Location = new System.Drawing.Point(274, 5);
                this.label1.Name = "label1";
                this.label1.Size = new System.Drawing.Size(57, 13);
                this.label1.TabIndex = 32;
                this.label1.Text = "Root path:";
                // 
                // textBoxTxColName
                // 
                this.textBoxTxColName.Location = new System.Drawing.Point(115, 2);
                this.textBoxTxColName.Name = "textBoxTxColName";
                this.textBoxTxColName.Size = new System.Drawing.Size(146, 20);
                this.textBoxTxColName.TabIndex = 31;
                this.textBoxTxColName.TextChanged += new System.EventHandler(this.textBoxTxColName_TextChanged);
                // 
                // checkBoxTxCol2Table
                // 
                this.checkBoxTxCol2Table.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
                this.checkBoxTxCol2Table.AutoSize = true;
                this.checkBoxTxCol2Table.Location = new System.Drawing.Point(125, 178);
                this.checkBoxTxCol2Table.Name = "checkBoxTxCol2Table";
                this.checkBoxTxCol2Table.Size = new System.Drawing.Size(224, 17);
                this.checkBoxTxCol2Table.TabIndex = 0;
                this.checkBoxTxCol2Table.Text = "Apply JSON/XML Column Transformation ";
                this.checkBoxTxCol2Table.UseVisualStyleBackColor = true;
                this.checkBoxTxCol2Table.CheckedChanged += new System.EventHandler(this.checkBoxTxCol2Table_CheckedChanged);
                // 
                // labelSQLInfo
                // 
                this.labelSQLInfo.AutoSize = true;
                this.labelSQLInfo.Location = new System.Drawing.Point(13, 44);
                this.labelSQLInfo.Name = "labelSQLInfo";
                this.labelSQLInfo.Size = new System.Drawing.Size(81, 13);
                this.labelSQLInfo.TabIndex = 19;
                this.labelSQLInfo.Text = "SQL Command:";
                // 
                // pictureBoxRun
                // 
                this.pictureBoxRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.pictureBoxRun.Cursor = System.Windows.Forms.Cursors.Hand;
                this.pictureBoxRun.Image = global::TelroVan.Properties.Resources.ResultToDataGrid_16x;
                this.pictureBoxRun.Location = new System.Drawing.Point(723, 66);
                this.pictureBoxRun.Name = "pictureBoxRun";
                this.pictureBoxRun.Size = new System.Drawing.Size(19, 18);
                this.pictureBoxRun.TabIndex = 18;
                this.pictureBoxRun.TabStop = false;
                this.pictureBoxRun.Visible = false;
                // 
                // pictureBoxHelp
                // 
                this.pictureBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.pictureBoxHelp.Image = global::TelroVan.Properties.Resources.Question_16x;
                this.pictureBoxHelp.Location = new System.Drawing.Point(723, 8);
                this.pictureBoxHelp.Name = "pictureBoxHelp";
                this.pictureBoxHelp.Size = new System.Drawing.Size(19, 18);
                this.pictureBoxHelp.TabIndex = 15;
                this.pictureBoxHelp.TabStop = false;
                this.pictureBoxHelp.Visible = false;
                // 
                // linkLabelBuildSQL
                // 
                this.linkLabelBuildSQL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.linkLabelBuildSQL.AutoSize = true;
                this.linkLabelBuildSQL.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.linkLabelBuildSQL.Location = new System.Drawing.Point(720, 8);
                this.linkLabelBuildSQL.Name = "linkLabelBuildSQL";
                this.linkLabelBuildSQL.Size = new System.Drawing.Size(38, 13);
                this.linkLabelBuildSQL.TabIndex = 17;
                this.linkLabelBuildSQL.TabStop = true;
                this.linkLabelBuildSQL.Text = "build...";
                this.linkLabelBuildSQL.Visible = false;
                // 
                // panelCDC
                // 
                this.panelCDC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
                this.panelCDC.Controls.Add(this.checkBoxNetChanges);
                this.panelCDC.Controls.Add(this.checkBoxDEL);
                this.panelCDC.Controls.Add(this.checkBoxUPD);
                this.panelCDC.Controls.Add(this.checkBoxINS);
                this.panelCDC.Controls.Add(this.comboBoxCaptureTable);
                this.panelCDC.Controls.Add(this.labelCaptureTable);
                this.panelCDC.Controls.Add(this.panelCDCNotEnabledForDB);
                this.panelCDC.Controls.Add(this.panelCDCPerfWarning);
                this.panelCDC.Controls.Add(this.checkBoxCDCOnly);
                this.panelCDC.Controls.Add(this.panelCDCNotEnabledForTable);
                this.panelCDC.Controls.Add(this.comboBoxDBs);
                this.panelCDC.Controls.Add(this.comboBoxTables);
                this.panelCDC.Controls.Add(this.label4);
                this.panelCDC.Controls.Add(this.label5);
                this.panelCDC.Location = new System.Drawing.Point(6, 37);
                this.panelCDC.Name = "panelCDC";
                this.panelCDC.Size = new System.Drawing.Size(724, 160);
                this.panelCDC.TabIndex = 27;
                // 
                // checkBoxNetChanges
                // 
                this.checkBoxNetChanges.AutoSize = true;
                this.checkBoxNetChanges.Checked = true;
                this.checkBoxNetChanges.CheckState = System.Windows.Forms.CheckState.Checked;
                this.checkBoxNetChanges.Enabled = false;
                this.checkBoxNetChanges.Location = new System.Drawing.Point(353, 80);
                this.checkBoxNetChanges.Name = "checkBoxNetChanges";
                this.checkBoxNetChanges.Size = new System.Drawing.Size(109, 17);
                this.checkBoxNetChanges.TabIndex = 61;
                this.checkBoxNetChanges.Text = "Net changes only";
                this.checkBoxNetChanges.UseVisualStyleBackColor = true;
                this.checkBoxNetChanges.Visible = false;
                this.checkBoxNetChanges.CheckedChanged += new System.EventHandler(this.checkBoxNetChanges_CheckedChanged);
                // 
                // checkBoxDEL
                // 
                this.checkBoxDEL.AutoSize = true;
                this.checkBoxDEL.Checked = true;
                this.checkBoxDEL.CheckState = System.Windows.Forms.CheckState.Checked;
                this.checkBoxDEL.Location = new System.Drawing.Point(254, 82);
                this.checkBoxDEL.Name = "checkBoxDEL";
                this.checkBoxDEL.Size = new System.Drawing.Size(62, 17);
                this.checkBoxDEL.TabIndex = 60;
                this.checkBoxDEL.Text = "Deletes";
                this.checkBoxDEL.UseVisualStyleBackColor = true;
                // 
                // checkBoxUPD
                // 
                this.checkBoxUPD.AutoSize = true;
                this.checkBoxUPD.Checked = true;
                this.checkBoxUPD.CheckState = System.Windows.Forms.CheckState.Checked;
                this.checkBoxUPD.Location = new System.Drawing.Point(182, 82);
                this.checkBoxUPD.Name = "checkBoxUPD";
                this.checkBoxUPD.Size = new System.Drawing.Size(66, 17);
                this.checkBoxUPD.TabIndex = 59;
                this.checkBoxUPD.Text = "Updates";
                this.checkBoxUPD.UseVisualStyleBackColor = true;
                // 
                // checkBoxINS
                // 
                this.checkBoxINS.AutoSize = true;
                this.checkBoxINS.Checked = true;
                this.checkBoxINS.CheckState = System.Windows.Forms.CheckState.Checked;
                this.checkBoxINS.Location = new System.Drawing.Point(119, 82);
                this.checkBoxINS.Name = "checkBoxINS";
                this.checkBoxINS.Size = new System.Drawing.Size(57, 17);
                this.checkBoxINS.TabIndex = 58;
                this.checkBoxINS.Text = "Inserts";
                this.checkBoxINS.UseVisualStyleBackColor = true;
                // 
                // comboBoxCaptureTable
                // 
                this.comboBoxCaptureTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxCaptureTable.FormattingEnabled = true;
                this.comboBoxCaptureTable.Location = new System.Drawing.Point(120, 53);
                this.comboBoxCaptureTable.Name = "comboBoxCaptureTable";
                this.comboBoxCaptureTable.Size = new System.Drawing.Size(343, 21);
                this.comboBoxCaptureTable.TabIndex = 3;
                this.comboBoxCaptureTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxCaptureTable_SelectedIndexChanged);
                // 
                // labelCaptureTable
                // 
                this.labelCaptureTable.AutoSize = true;
                this.labelCaptureTable.Location = new System.Drawing.Point(7, 56);
                this.labelCaptureTable.Name = "labelCaptureTable";
                this.labelCaptureTable.Size = new System.Drawing.Size(77, 13);
                this.labelCaptureTable.TabIndex = 57;
                this.labelCaptureTable.Text = "Capture Table:";
                // 
                // panelCDCNotEnabledForDB
                // 
                this.panelCDCNotEnabledForDB.Controls.Add(this.linkLabelEnableCDCDB);
                this.panelCDCNotEnabledForDB.Controls.Add(this.pictureBox3);
                this.panelCDCNotEnabledForDB.Controls.Add(this.labelDBNotSetup);
                this.panelCDCNotEnabledForDB.Location = new System.Drawing.Point(371, 0);
                this.panelCDCNotEnabledForDB.Name = "panelCDCNotEnabledForDB";
                this.panelCDCNotEnabledForDB.Size = new System.Drawing.Size(314, 29);
                this.panelCDCNotEnabledForDB.TabIndex = 56;
                this.panelCDCNotEnabledForDB.Visible = false;
                // 
                // linkLabelEnableCDCDB
                // 
                this.linkLabelEnableCDCDB.AutoSize = true;
                this.linkLabelEnableCDCDB.Location = new System.Drawing.Point(211, 9);
                this.linkLabelEnableCDCDB.Name = "linkLabelEnableCDCDB";
                this.linkLabelEnableCDCDB.Size = new System.Drawing.Size(88, 13);
                this.linkLabelEnableCDCDB.TabIndex = 0;
                this.linkLabelEnableCDCDB.TabStop = true;
                this.linkLabelEnableCDCDB.Text = "Enable CDC now";
                this.linkLabelEnableCDCDB.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEnableCDCDB_LinkClicked);
                // 
                // pictureBox3
                // 
                this.pictureBox3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
                this.pictureBox3.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
                this.pictureBox3.Location = new System.Drawing.Point(3, 3);
                this.pictureBox3.Name = "pictureBox3";
                this.pictureBox3.Size = new System.Drawing.Size(21, 24);
                this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pictureBox3.TabIndex = 52;
                this.pictureBox3.TabStop = false;
                // 
                // labelDBNotSetup
                // 
                this.labelDBNotSetup.AutoSize = true;
                this.labelDBNotSetup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.labelDBNotSetup.Location = new System.Drawing.Point(28, 9);
                this.labelDBNotSetup.Name = "labelDBNotSetup";
                this.labelDBNotSetup.Size = new System.Drawing.Size(172, 13);
                this.labelDBNotSetup.TabIndex = 51;
                this.labelDBNotSetup.Text = "This database is not setup for CDC.";
                // 
                // panelCDCPerfWarning
                // 
                this.panelCDCPerfWarning.Controls.Add(this.labelNoPKMessage);
                this.panelCDCPerfWarning.Controls.Add(this.pictureBox2);
                this.panelCDCPerfWarning.Location = new System.Drawing.Point(468, 75);
                this.panelCDCPerfWarning.Name = "panelCDCPerfWarning";
                this.panelCDCPerfWarning.Size = new System.Drawing.Size(248, 33);
                this.panelCDCPerfWarning.TabIndex = 55;
                this.panelCDCPerfWarning.Visible = false;
                // 
                // labelNoPKMessage
                // 
                this.labelNoPKMessage.Location = new System.Drawing.Point(27, 3);
                this.labelNoPKMessage.Name = "labelNoPKMessage";
                this.labelNoPKMessage.Size = new System.Drawing.Size(218, 28);
                this.labelNoPKMessage.TabIndex = 53;
                this.labelNoPKMessage.Text = "A PK or Unique Index is required for this feature to identify 'net' changes.  ";
                // 
                // pictureBox2
                // 
                this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
                this.pictureBox2.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
                this.pictureBox2.Location = new System.Drawing.Point(3, 3);
                this.pictureBox2.Name = "pictureBox2";
                this.pictureBox2.Size = new System.Drawing.Size(21, 24);
                this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pictureBox2.TabIndex = 52;
                this.pictureBox2.TabStop = false;
                // 
                // checkBoxCDCOnly
                // 
                this.checkBoxCDCOnly.AutoSize = true;
                this.checkBoxCDCOnly.Checked = true;
                this.checkBoxCDCOnly.CheckState = System.Windows.Forms.CheckState.Checked;
                this.checkBoxCDCOnly.Location = new System.Drawing.Point(470, 31);
                this.checkBoxCDCOnly.Name = "checkBoxCDCOnly";
                this.checkBoxCDCOnly.Size = new System.Drawing.Size(172, 17);
                this.checkBoxCDCOnly.TabIndex = 2;
                this.checkBoxCDCOnly.Text = "Show CDC enabled tables only";
                this.checkBoxCDCOnly.UseVisualStyleBackColor = true;
                this.checkBoxCDCOnly.CheckedChanged += new System.EventHandler(this.checkBoxCDCOnly_CheckedChanged);
                // 
                // panelCDCNotEnabledForTable
                // 
                this.panelCDCNotEnabledForTable.Controls.Add(this.linkLabelEnableCDC);
                this.panelCDCNotEnabledForTable.Controls.Add(this.pictureBox4);
                this.panelCDCNotEnabledForTable.Controls.Add(this.labelNotSetupForCDC);
                this.panelCDCNotEnabledForTable.Location = new System.Drawing.Point(468, 48);
                this.panelCDCNotEnabledForTable.Name = "panelCDCNotEnabledForTable";
                this.panelCDCNotEnabledForTable.Size = new System.Drawing.Size(240, 32);
                this.panelCDCNotEnabledForTable.TabIndex = 53;
                this.panelCDCNotEnabledForTable.Visible = false;
                // 
                // linkLabelEnableCDC
                // 
                this.linkLabelEnableCDC.AutoSize = true;
                this.linkLabelEnableCDC.Location = new System.Drawing.Point(179, 9);
                this.linkLabelEnableCDC.Name = "linkLabelEnableCDC";
                this.linkLabelEnableCDC.Size = new System.Drawing.Size(49, 13);
                this.linkLabelEnableCDC.TabIndex = 0;
                this.linkLabelEnableCDC.TabStop = true;
                this.linkLabelEnableCDC.Text = "Enable...";
                this.linkLabelEnableCDC.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEnableCDC_LinkClicked);
                // 
                // pictureBox4
                // 
                this.pictureBox4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
                this.pictureBox4.Image = global::TelroVan.Properties.Resources.StatusWarning_16x;
                this.pictureBox4.Location = new System.Drawing.Point(3, 3);
                this.pictureBox4.Name = "pictureBox4";
                this.pictureBox4.Size = new System.Drawing.Size(21, 24);
                this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                this.pictureBox4.TabIndex = 52;
                this.pictureBox4.TabStop = false;
                // 
                // labelNotSetupForCDC
                // 
                this.labelNotSetupForCDC.AutoSize = true;
                this.labelNotSetupForCDC.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.labelNotSetupForCDC.Location = new System.Drawing.Point(28, 9);
                this.labelNotSetupForCDC.Name = "labelNotSetupForCDC";
                this.labelNotSetupForCDC.Size = new System.Drawing.Size(154, 13);
                this.labelNotSetupForCDC.TabIndex = 51;
                this.labelNotSetupForCDC.Text = "This table is not setup for CDC. ";
                // 
                // comboBoxDBs
                // 
                this.comboBoxDBs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxDBs.FormattingEnabled = true;
                this.comboBoxDBs.Location = new System.Drawing.Point(119, 3);
                this.comboBoxDBs.Name = "comboBoxDBs";
                this.comboBoxDBs.Size = new System.Drawing.Size(241, 21);
                this.comboBoxDBs.TabIndex = 0;
                this.comboBoxDBs.DropDown += new System.EventHandler(this.comboBoxDBs_DropDown);
                this.comboBoxDBs.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBs_SelectedIndexChanged);
                // 
                // comboBoxTables
                // 
                this.comboBoxTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxTables.FormattingEnabled = true;
                this.comboBoxTables.Location = new System.Drawing.Point(119, 27);
                this.comboBoxTables.Name = "comboBoxTables";
                this.comboBoxTables.Size = new System.Drawing.Size(345, 21);
                this.comboBoxTables.TabIndex = 1;
                this.comboBoxTables.DropDown += new System.EventHandler(this.comboBoxTables_DropDown);
                this.comboBoxTables.SelectedIndexChanged += new System.EventHandler(this.comboBoxTables_SelectedIndexChanged);
                // 
                // label4
                // 
                this.label4.AutoSize = true;
                this.label4.Location = new System.Drawing.Point(7, 6);
                this.label4.Name = "label4";
                this.label4.Size = new System.Drawing.Size(56, 13);
                this.label4.TabIndex = 24;
                this.label4.Text = "Database:";
                // 
                // label5
                // 
                this.label5.AutoSize = true;
                this.label5.Location = new System.Drawing.Point(7, 30);
                this.label5.Name = "label5";
                this.label5.Size = new System.Drawing.Size(37, 13);
                this.label5.TabIndex = 25;
                this.label5.Text = "Table:";
                // 
                // ucDBSource
                // 
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                this.AutoSize = true;
                this.Controls.Add(this.panelSourceDB);
                this.MinimumSize = new System.Drawing.Size(750, 200);
                this.Name = "ucDBSource";
                this.Size = new System.Drawing.Size(750, 200);
                this.panelSourceDB.ResumeLayout(false);
                this.panelSourceDB.PerformLayout();
                this.panelCDCNotAvailable.ResumeLayout(false);
                this.panelCDCNotAvailable.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
                this.panelTxCol2Table.ResumeLayout(false);
                this.panelTxCol2Table.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRun)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
                this.panelCDC.ResumeLayout(false);
                this.panelCDC.PerformLayout();
                this.panelCDCNotEnabledForDB.ResumeLayout(false);
                this.panelCDCNotEnabledForDB.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
                this.panelCDCPerfWarning.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
                this.panelCDCNotEnabledForTable.ResumeLayout(false);
                this.panelCDCNotEnabledForTable.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
                this.ResumeLayout(false);
            }

            /// <summary>
            /// Docked to fill the control, it hosts the SQL box, the method combo, the transform
            /// controls and panelCDC.
            /// </summary>
            private System.Windows.Forms.Panel panelSourceDB;
            /// <summary>
            /// Its Height is the amount the transform checkbox handler moves the checkbox and
            /// resizes the SQL box.
            /// </summary>
            private System.Windows.Forms.Panel panelTxCol2Table;
            /// <summary>
            /// Names the payload column passed to the parser, and is saved and restored through
            /// Settings.
            /// </summary>
            private System.Windows.Forms.TextBox textBoxMessagingContentCol;
            private System.Windows.Forms.Label label30;
            private System.Windows.Forms.Label label32;
            /// <summary>
            /// Saved and restored through Settings, but InitializeComponent leaves it hidden and
            /// disabled.
            /// </summary>
            private System.Windows.Forms.TextBox textBoxMessagingSchema;
            private System.Windows.Forms.Label label31;
            private System.Windows.Forms.LinkLabel linkLabelMessagingBuild;
            private System.Windows.Forms.Label label29;
            private System.Windows.Forms.Label label9;
            /// <summary>
            /// Root path handed to the document parser during preview.
            /// </summary>
            private System.Windows.Forms.TextBox textBoxTxColRootPath;
            private System.Windows.Forms.Label label1;
            /// <summary>
            /// Column name or zero-based index of the document column to transform.
            /// </summary>
            private System.Windows.Forms.TextBox textBoxTxColName;
            /// <summary>
            /// Turns the document transform on. Settings returns null while it is unchecked.
            /// </summary>
            private System.Windows.Forms.CheckBox checkBoxTxCol2Table;
            private System.Windows.Forms.Label labelSQLInfo;
            private System.Windows.Forms.PictureBox pictureBoxRun;
            private System.Windows.Forms.PictureBox pictureBoxHelp;
            private System.Windows.Forms.LinkLabel linkLabelBuildSQL;
            private System.Windows.Forms.Label label3;
            /// <summary>
            /// Its SelectedIndex chooses the mode that most members test.
            /// </summary>
            private System.Windows.Forms.ComboBox comboBoxSourceSQLMethod;
            private System.Windows.Forms.Label label4;
            /// <summary>
            /// Holds CDCDatabase items. Code casts SelectedItem to that type.
            /// </summary>
            private System.Windows.Forms.ComboBox comboBoxDBs;
            private System.Windows.Forms.Panel panelCDC;
            /// <summary>
            /// Holds CDCTable items, which are loaded lazily and cleared whenever the database
            /// changes.
            /// </summary>
            private System.Windows.Forms.ComboBox comboBoxTables;
            private System.Windows.Forms.Label label5;
            /// <summary>
            /// ValidateSettings reads its visibility as "table not enabled".
            /// </summary>
            private System.Windows.Forms.Panel panelCDCNotEnabledForTable;
            private System.Windows.Forms.PictureBox pictureBox4;
            private System.Windows.Forms.Label labelNotSetupForCDC;
            /// <summary>
            /// Chooses whether the table list shows only enabled tables. Toggling it reloads the
            /// list.
            /// </summary>
            private System.Windows.Forms.CheckBox checkBoxCDCOnly;
            /// <summary>
            /// Shown beside a disabled panelCDC when the server reports no support for the chosen
            /// method.
            /// </summary>
            private System.Windows.Forms.Panel panelCDCNotAvailable;
            private System.Windows.Forms.PictureBox pictureBox1;
            private System.Windows.Forms.Label labelNotSupportedMsg;
            /// <summary>
            /// Shown when the selected table has no unique key.
            /// </summary>
            private System.Windows.Forms.Panel panelCDCPerfWarning;
            private System.Windows.Forms.PictureBox pictureBox2;
            private System.Windows.Forms.LinkLabel linkLabelEnableCDC;
            private System.Windows.Forms.Label labelNoPKMessage;
            /// <summary>
            /// ValidateSettings reads its visibility as "database not enabled". Enabling the
            /// database from its link hides it.
            /// </summary>
            private System.Windows.Forms.Panel panelCDCNotEnabledForDB;
            private System.Windows.Forms.LinkLabel linkLabelEnableCDCDB;
            private System.Windows.Forms.PictureBox pictureBox3;
            private System.Windows.Forms.Label labelDBNotSetup;
            private System.Windows.Forms.Label labelCaptureTable;
            /// <summary>
            /// Holds CDCTrackingTable items. Its text names the capture instance used in SourceSQL
            /// and CDCSettings.
            /// </summary>
            private System.Windows.Forms.ComboBox comboBoxCaptureTable;
            private System.Windows.Forms.CheckBox checkBoxDEL;
            private System.Windows.Forms.CheckBox checkBoxUPD;
            private System.Windows.Forms.CheckBox checkBoxINS;
            /// <summary>
            /// Hidden for Change Tracking, where it is forced on. For CDC it is enabled only when
            /// the capture instance has unique columns.
            /// </summary>
            private System.Windows.Forms.CheckBox checkBoxNetChanges;
            /// <summary>
            /// The custom SQL text, returned by SourceSQL only in custom mode. Its height changes
            /// with the transform panel.
            /// </summary>
            private System.Windows.Forms.RichTextBox richTextBoxSQL;
        }
    }
}
