/*
 * Edits the source side of a big-data read job: a database name, a table name, a read command and
 * optional JSON/XML column-transform settings, which the Settings getter packs into a fresh
 * BigDataReadOptions each time it is read. Setting ConnectionString resolves a connection through
 * SyncStore and asks the matching read operation whether the database and table fields apply,
 * disabling them when they do not. GetPreviewData peeks rows through that read operation, can
 * expand one document column into a table, and records the resulting SourceColumns. Edits to the
 * command, the transform column, the root path or the transform checkbox raise OnSchemaDirty.
 * SyncStore must be assigned before ConnectionString or preview are used, because both resolve the
 * connection string through it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Dynamic.DataColumnParser;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Targets.BigData;
using TelroVan.Management;

namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucBigDataSource : UserControl, ISourceControl
    {
        /// <summary>
        /// Only stored and returned through UpsertColumns; nothing else in this class reads it.
        /// </summary>
        string _upsertColumns = null;
        /// <summary>
        /// Holds the raw, unresolved string; it is passed through SyncStore.ResolveConnectionString
        /// every time a connection is needed.
        /// </summary>
        string _connectionString = null;

        public ucBigDataSource()
        {
            InitializeComponent();
        }

        public DataSyncStore SyncStore { get; set; }
        public List<DataColumn> SourceColumns { get; internal set; }

        public bool IsCDCReplication => false;
        public object CDCSettings { get { return null; } set { } }
        public string InternalName => "bigdata";
        public bool CanApplyMaxCount => true;
        public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownSourceFields { get; set; }
        public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownParameterFields { get; set; }
        public DataTable GetDetailedSchema()
        {
            return default(DataTable);
        }

        public bool SupportsDynamicParameters => false;
        public void SetDynamicParameters(DynamicParameter parameters)
        {
        }

        /// <summary>
        /// Returns null for a null or empty ConnectionString; otherwise it calls
        /// BigDataConnectionManager.Get again on every access.
        /// </summary>
        IBigDataConnection CurrentConnection
        {
            get
            {
                if (string.IsNullOrEmpty(ConnectionString) == false)
                    return BigDataConnectionManager.Get(SyncStore.ResolveConnectionString(ConnectionString));
                return null;
            }
        }

        /// <summary>
        /// Passes the current Settings as dynamic, so the read operation is chosen from the
        /// connection together with whatever the UI holds at the moment of the call.
        /// </summary>
        ZALBEFEN.DataSync.Sources.BigData.IBigDataReadOperation ReadOperation
        {
            get
            {
                if (CurrentConnection != null)
                    return ZALBEFEN.DataSync.Sources.BigData.BigDataReadOperationManager.Get(CurrentConnection, (dynamic)Settings);
                return null;
            }
        }

        public DataTable GetPreviewData(int maxRows)
        {
            return GetPreviewData(maxRows, null, null);
        }

        /// <summary>
        /// Unlike CurrentConnection, this does not check for an empty ConnectionString. Any failure
        /// is shown in a message box, and the table held at that moment is returned. That is an
        /// empty table if Peek failed, or the raw peeked rows if the transform failed; in both
        /// cases SourceColumns keeps its old value.
        /// </summary>
        public DataTable GetPreviewData(int maxRows, DataRow dataRowParams, DynamicParameter dynamicParameter)
        {
            var objReturn = new DataTable();

            try
            {
                var connection = BigDataConnectionManager.Get(SyncStore.ResolveConnectionString(ConnectionString));

                var reader = ZALBEFEN.DataSync.Sources.BigData.BigDataReadOperationManager.Get(connection, (dynamic)Settings);

                objReturn = reader.Peek(maxRows);

                // The transform runs only when it is enabled and the peek returned at least one
                // row.
                if (checkBoxTxCol2Table.Checked && objReturn.Rows.Count > 0)
                {
                    var txColName = textBoxTxColName.Text;
                    var txRootPath = textBoxTxColRootPath.Text;

                    //compensate for ordinal named columns
                    var colCheckName = txColName;
                    var intOrdIndex = -1;
                    // A purely numeric entry that is not itself a column name is read as an index.
                    // For example, "2" selects the third column's name. An out-of-range index
                    // throws and ends up in the message box.
                    if ((objReturn.Columns.Contains(colCheckName) == false) && (int.TryParse(colCheckName, out intOrdIndex)))
                    {
                        colCheckName = objReturn.Columns[intOrdIndex].ColumnName;
                    }

                    var transformer = new DataColumnParser();
                    // maxRows is passed on as the row limit, and the payload-column text is passed
                    // as typed, even when empty.
                    var toDT = transformer.ToDataTable(objReturn, colCheckName, txRootPath, maxRows, textBoxMessagingContentCol.Text, null);

                    // A result with no columns is treated as a parse failure, and the last
                    // document the parser saw is included in the message.
                    if (toDT.Columns.Count == 0)
                        throw new Exception("Could not parse the document provided: " + Environment.NewLine + Environment.NewLine + transformer.LastDocument);

                    objReturn = toDT;
                }


                // A null result gives an empty column list, so SourceColumns is never left null on
                // success.
                if (objReturn != null)
                    this.SourceColumns = objReturn.Columns.Cast<DataColumn>().ToList();
                else
                    this.SourceColumns = new List<DataColumn>();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            return objReturn;
        }

        public void InitializeUI()
        {

        }

        public string UpsertColumns { get { return _upsertColumns; } set { _upsertColumns = value; } }

        public string SourceSQL { get { return textBoxSQLRead.Text; } set { textBoxSQLRead.Text = value; } }

        /// <summary>
        /// HighWaterMarkField is always null, and the getter never reads the settings given to the
        /// setter back; it rebuilds everything from the controls.
        /// </summary>
        public object Settings
        {
            get
            {
                var set = new ZALBEFEN.DataSync.Sources.BigDataReadOptions();
                set.ApplyContentTx = checkBoxTxCol2Table.Checked;
                set.DatabaseName = comboBoxDBName.Text;
                set.TableName = comboBoxTableName.Text;
                set.SelectCommand = textBoxSQLRead.Text;
                set.HighWaterMarkField = null;
                set.PayloadTxSettings = new ZALBEFEN.Utilities.Data.Column2TableTxSettings()
                {
                    TxDocumentMsgContentCol = textBoxMessagingContentCol.Text,
                    TxDocumentMsgSchema = textBoxMessagingSchema.Text,
                    TxDocumentRootPath = textBoxTxColRootPath.Text,
                    TxDocumentSourceColumn = textBoxTxColName.Text
                };
                return set;
            }
            // The value must expose a BigDataSourceSettings member holding a JObject. Any other
            // shape throws, and the empty catch leaves the controls as they were or only partly
            // updated.
            set
            {
                try
                {
                    if (value != null)
                    {
                        var settings = ((Newtonsoft.Json.Linq.JObject)((dynamic)value).BigDataSourceSettings).ToObject<ZALBEFEN.DataSync.Sources.BigDataReadOptions>();
                        comboBoxDBName.Text = settings.DatabaseName;
                        comboBoxTableName.Text = settings.TableName;
                        textBoxSQLRead.Text = settings.SelectCommand;
                        // The checkbox and transform fields are restored only when
                        // PayloadTxSettings is present; otherwise they keep their current values.
                        if (settings.PayloadTxSettings != null)
                        {
                            checkBoxTxCol2Table.Checked = settings.ApplyContentTx;
                            textBoxTxColName.Text = settings.PayloadTxSettings.TxDocumentSourceColumn;
                            textBoxTxColRootPath.Text = settings.PayloadTxSettings.TxDocumentRootPath;
                            textBoxMessagingContentCol.Text = settings.PayloadTxSettings.TxDocumentMsgContentCol;
                            textBoxMessagingSchema.Text = settings.PayloadTxSettings.TxDocumentMsgSchema;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// A value made only of whitespace counts as empty. The exception messages are meant to be
        /// shown to the user.
        /// </summary>
        public void ValidateSettings()
        {
            if (textBoxSQLRead.Text.Trim().Length == 0) throw new Exception("Please enter a command to execute");

            if (checkBoxTxCol2Table.Checked && textBoxTxColName.Text.Trim().Length == 0) throw new Exception("Please enter a Transform Column name that will be used to convert a document into a table");

        }

        public string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            // The value is stored first so that ReadOperation sees the new connection. Any
            // failure, such as a null ReadOperation for an empty string, is swallowed, and the
            // enabled states stay as before.
            set
            {

                _connectionString = value;
                try
                {
                    var hideDBName = ReadOperation.HideDBName;
                    var hideTableName = ReadOperation.HideTableName;

                    comboBoxDBName.Enabled = !hideDBName;
                    labelDBNameTitle.Enabled = !hideDBName;
                    labelDBNameInfo.Enabled = !hideDBName;
                    // Clearing drops names fetched from an earlier connection, so a later
                    // drop-down refills the list.
                    if (hideDBName) comboBoxDBName.Items.Clear();

                    comboBoxTableName.Enabled = !hideTableName;
                    labelTableName.Enabled = !hideTableName;
                    labelTableNameInfo.Enabled = !hideTableName;
                    if (hideTableName) comboBoxTableName.Items.Clear();
                }
                catch
                {

                }
            }
        }

        public bool IsSourceSELECT { get { return true; } }

        /// <summary>
        /// Checking shows the panel, moves the checkbox up by the panel height and shrinks the
        /// command box by the same amount; unchecking reverses this. With the panel height of 38,
        /// the checkbox goes from Y 178 to 140 and the box from height 117 to 79.
        /// </summary>
        private void checkBoxTxCol2Table_CheckedChanged(object sender, EventArgs e)
        {
            panelTxCol2Table.Visible = checkBoxTxCol2Table.Checked;

            var padding = (checkBoxTxCol2Table.Checked ? -1 : 1) * panelTxCol2Table.Height;
            checkBoxTxCol2Table.Location = new Point(checkBoxTxCol2Table.Location.X, checkBoxTxCol2Table.Location.Y + padding);
            textBoxSQLRead.Height = textBoxSQLRead.Height + padding;

            try
            {
                OnSchemaDirty?.Invoke(this.CanApplyMaxCount, this.IsSourceSELECT);
            }
            catch { }
        }

        public event OnSchemaDirtyDelegate OnSchemaDirty;
        public event OnDataReadyDelegate OnDataReady;

        /// <summary>
        /// Exceptions thrown by subscribers are swallowed, so typing never fails.
        /// </summary>
        private void textBoxSQLRead_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(this.CanApplyMaxCount, this.IsSourceSELECT);
            }
            catch { }
        }

        /// <summary>
        /// The designer wires both the column name box and the root path box to this handler.
        /// </summary>
        private void textBoxTxColName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(this.CanApplyMaxCount, this.IsSourceSELECT);
            }
            catch { }
        }

        /// <summary>
        /// The list is fetched only while it is empty, so the connection is queried once per list.
        /// The finally block restores the cursor even on the early return.
        /// </summary>
        private void comboBoxDBName_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (CurrentConnection != null)
                {
                    if (((ComboBox)sender).Items.Count > 0) return;
                    ((ComboBox)sender).Fill(CurrentConnection, Extensions.BigDataEnum.WriterContainer);
                }
            }
            catch
            {

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Works like the database drop-down but passes WriterTable to the Fill extension.
        /// </summary>
        private void comboBoxTableName_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (CurrentConnection != null)
                {
                    if (((ComboBox)sender).Items.Count > 0) return;
                    ((ComboBox)sender).Fill(CurrentConnection, Extensions.BigDataEnum.WriterTable);
                }
            }
            catch
            {

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
