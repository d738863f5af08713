/*
 * Edits a list of source-to-target field mappings held only in the two-column list view. The
 * ColumnMapping property builds a dictionary from the rows when read and rebuilds the rows when
 * written. Source names come from SchemaTable when the source combo drops down, and target names
 * come from a remote schema reached through GetSettingsCallback and CurrentConnection. Each add,
 * update, remove or clear ends by rechecking target names with IsFieldNameValid, colouring failing
 * rows salmon and showing or hiding the bottom warning panel. Edits made through the link or
 * toolbar raise OnColumnMappingChanged, and assigning ColumnMapping in code does not.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.Utilities.Data;
using System.Threading;
using ZALBEFEN.DataSync.Targets.BigData;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Transformation;
using ZALBEFEN.DataSync.Connections;

namespace TelroVan.UI.Controls.Job
{
    public partial class ucColumnMapping : UserControl
    {
        /// <summary>
        /// This is an optional delegate that allows caller to pass a method that will
        /// provide the big data settings. This will be used if the they want to provide
        /// a Big Data Target or Source for previews (such as ucTargetGeneric).
        /// </summary>
        public GetBigDataSettingsDelegate GetSettingsCallback = null;

        /// <summary>
        /// Raised after the Add/Update link, Remove (when confirmed), Clear All and Add All; never
        /// raised by the ColumnMapping setter.
        /// </summary>
        public event OnColumnMappingChangedDelegate OnColumnMappingChanged;

        /// <summary>
        /// Asks the callback afresh on every read. A missing callback, null options or any
        /// exception from the callback gives null, and null switches the character rule off in
        /// IsFieldInvalid and hides the invalid-characters line.
        /// </summary>
        public char[] InvalidChars
        {
            get
            {
                try
                {
                    IBigDataTargetOptions options = GetSettingsCallback?.Invoke();
                    if (options != null)
                        return options.InvalidTargetFieldChars;
                }
                catch { }

                return null;
            }
        }

        /// <summary>
        /// Maximum allowed length of a target field name.
        /// </summary>
        public int MAX_FIELD_LENGTH = 300;

        public ucColumnMapping()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides or shows the preview button and its separator together, so no stray separator is
        /// left at the end of the tool strip.
        /// </summary>
        public void SetPreviewVisibility(bool visible)
        {
            toolStripSeparatorPreview.Visible = toolStripButtonPreview.Visible = visible;
        }

        /// <summary>
        /// Controls whether the maximum field length is validated.
        /// </summary>
        public bool EnableMaxLengthValidation { get; set; }
        /// <summary>
        /// Controls whether invalid characters are allowed.
        /// </summary>
        public bool EnableInvalidCharValidation{ get; set; }

        /// <summary>
        /// Controls whether json valid object member name rule
        /// is validated.
        /// </summary>
        public bool EnableJsonFieldRuleValidation { get; set; }

        /// <summary>
        /// Used with the callback's options to reach the target schema and to build the preview
        /// payload.
        /// </summary>
        public IBigDataConnection CurrentConnection { get; set; }
        /// <summary>
        /// Supplies the source names for the source combo and for Add All Source Fields.
        /// </summary>
        public List<SourceColumn> SchemaTable { get; set; }
        /// <summary>
        /// Sample rows for the preview; it is copied before columns are removed, so this table
        /// stays unchanged.
        /// </summary>
        public DataTable SourceTable { get; set; }

        /// <summary>
        /// comboBoxTarget_DropDown only loads names while the combo is empty, so clearing it makes
        /// the next drop-down fetch the remote schema again.
        /// </summary>
        public void ClearTargetFields()
        {
            comboBoxTarget.Items.Clear();            
        }

        /// <summary>
        /// Returns the comma-joined names that fail validation. A field whose own name is valid
        /// passes. An invalid field that is a mapped source is reported by its target name, and
        /// only if that target is invalid too. An unmapped invalid field is reported by its own
        /// name. Example with '.' invalid: "a.b,c" with "a.b" mapped to "a_b" gives ""; without
        /// that mapping it gives "a.b".
        /// </summary>
        public string ValidateColumns(string columnList)
        {
            string s = "";
            foreach (string f in (columnList ?? "").Split(','))
            {
                if (!IsFieldNameValid(f.Trim()))
                {
                    if (ColumnMapping.ContainsKey(f))
                    {
                        if (!IsFieldNameValid(ColumnMapping[f]))
                        {
                            s += (s.Length==0?"":",") + ColumnMapping[f];
                        }
                    }
                    else
                    {
                        s += (s.Length == 0 ? "" : ",") + f;
                    }
                }
            }
            return s;
        }

        #region Dictionary access
        /// <summary>
        /// Source text is the key and the second column is the value.
        /// </summary>
        public Dictionary<string, string> ColumnMapping
        {
            get
            {
                // A new dictionary is built on each read, so changing the returned dictionary
                // leaves the list alone; assign it back to apply changes.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                foreach (ListViewItem item in listViewHeaders.Items)
                {
                    dict.Add(item.Text, item.SubItems[1].Text);
                }
                return dict;
            }
            set
            {
                // Rows are cleared before the null check, so assigning null empties the mapping.
                listViewHeaders.Items.Clear();

                if (value != null)
                {
                    foreach (string k in value.Keys)
                    {
                        ListViewItem item = listViewHeaders.Items.Add(k);
                        item.SubItems.Add(value[k]);

                        // apply backcolor settings if item is invalid
                        if (!IsFieldNameValid(value[k]))
                            item.BackColor = Color.Salmon;
                        else
                            item.BackColor = Color.White;
                    }
                }

                // Recomputes the warning panel from the rows just loaded.
                RefreshInvalidWarningMessage();
            }
        }
        #endregion


        #region Grid/Listview 
        /// <summary>
        /// Adds a row when the source is not found, otherwise replaces that row's target. A target
        /// name already used by a row is rejected. The exception is caught at the end of this
        /// method, so the row is left unchanged and no error reaches the caller.
        /// </summary>
        private void AddOrUpdateItem(string sourceField, string targetField)
        {
            try
            {
                // Exact (non-prefix) search from the first row. Subitems are included, so a row
                // whose target text matches is also returned. An empty list is not searched.
                ListViewItem item = listViewHeaders.Items.Count == 0 ? null : listViewHeaders.FindItemWithText(sourceField, true, 0, false);
                string newText = targetField;

                if (item == null)
                {
                    if (IsTextFoundInListViewSubItems(listViewHeaders, targetField)) throw new Exception("The target field name is already defined");

                    item = listViewHeaders.Items.Add(sourceField);
                    item.SubItems.Add(newText);
                }
                else
                {
                    // The duplicate check runs only when the target text changes, so re-adding the
                    // same pair just refreshes the row colour. The search is case-insensitive and
                    // includes this row, so changing only the case of its own target is rejected.
                    if (item.SubItems[1].Text != newText)
                    {
                        if (IsTextFoundInListViewSubItems(listViewHeaders, targetField)) throw new Exception("The target field name is already defined");
                    }
                }

                // update label
                item.SubItems[1].Text = newText;
                // Salmon marks a target that fails any enabled rule; white restores a row that now
                // passes.
                if (!IsFieldNameValid(newText))
                    item.BackColor = Color.Salmon;
                else
                    item.BackColor = Color.White;
            }
            catch { }

        }

        /// <summary>
        /// False for an empty name or one starting with '-' or '_'. Example: "_id" fails and "id_"
        /// passes.
        /// </summary>
        private bool IsFieldValidJsonMember(string fieldName)
        {
            bool bValid = true;
            if (fieldName.Length == 0) bValid = false;
            if (fieldName.Length > 0)
            {
                if (fieldName[0] == '-' || fieldName[0] == '_') bValid = false;
            }

            return bValid;
        }

        /// <summary>
        /// Valid only when the name is neither too long nor fails the character and JSON rules.
        /// </summary>
        public bool IsFieldNameValid(string fieldName)
        {
            bool bValid = true;
                       
            if (IsFieldTooLong(fieldName)) bValid = false;
            if (IsFieldInvalid(fieldName)) bValid = false;

            return bValid;
        }

        /// <summary>
        /// With the default limit of 300, a 301-character name is too long only while
        /// EnableMaxLengthValidation is set; exactly 300 passes.
        /// </summary>
        private bool IsFieldTooLong(string fieldName)
        {
            return EnableMaxLengthValidation && fieldName.Length > MAX_FIELD_LENGTH;
        }

        /// <summary>
        /// The character rule runs first when InvalidChars is non-null. The JSON member rule is
        /// applied only when no bad character was found and EnableJsonFieldRuleValidation is set.
        /// </summary>
        private bool IsFieldInvalid(string fieldName)
        {
            bool bInvalid = false;
            bool provideInvalidFieldChars = InvalidChars != null;
            if (provideInvalidFieldChars)
            {
                bInvalid = fieldName.Count(p =>InvalidChars.Contains(p))> 0;
            }

            if (!bInvalid && EnableJsonFieldRuleValidation)
            {
                bInvalid = !IsFieldValidJsonMember(fieldName) || fieldName.StartsWith("-") || fieldName.StartsWith("_");
            }

            return bInvalid;
        }
        #endregion

        /// <summary>
        /// Both combo texts are trimmed and must be non-empty. Matching on the source makes this
        /// either a new row or an edit of the row with that source.
        /// </summary>
        private void linkLabelAdd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string source = comboBoxSource.Text.Trim();
                string target = comboBoxTarget.Text.Trim();
                if (source.Length > 0 && target.Length > 0)
                {
                    AddOrUpdateItem(source, target);  

                    OnColumnMappingChanged?.Invoke();
                }
                else
                {
                    MessageBox.Show(this, "Please enter or select both source and target fields.", "Information");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Warning");
            }
            finally
            {
                // Runs on every path, including the message-box ones, so the warning panel always
                // matches the rows.
                RefreshInvalidWarningMessage();
            }
        }

        /// <summary>
        /// Loads remote column names only while the combo is empty, so they are fetched once until
        /// ClearTargetFields is called.
        /// </summary>
        private void comboBoxTarget_DropDown(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (comboBoxTarget.Items.Count > 0) return;

                IBigDataTargetOptions targetOptions = GetSettingsCallback?.Invoke();
                // Without target options there is nothing to query, so the combo stays empty and
                // typed names are still accepted.
                if (targetOptions == null) return;

                var bdOp = BigDataOperationManager.Get(CurrentConnection, targetOptions, CancellationToken.None);
                if (bdOp != null)
                {
                    DataTable t = bdOp.GetRemoteTableSchema();
                    if (t != null)
                    {
                        foreach (DataColumn c in t.Columns)
                            comboBoxTarget.Items.Add(c.ColumnName);
                    }
                }
            }
            catch { }
            finally 
            { 
                // The finally block also runs after the early returns, so the wait cursor is
                // always reset.
                Cursor.Current = Cursors.Default; 
            }
        }       

        /// <summary>
        /// Case-insensitive match against the source column; returns on the first hit.
        /// </summary>
        public Boolean IsTextFoundInListView(ListView list, string text)
        {
            Boolean found = false;
            foreach (ListViewItem item in list.Items)
            {
                if (item.Text.ToLower() == text.ToLower())
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Case-insensitive match against the target column, read from the second subitem of each
        /// row.
        /// </summary>
        public Boolean IsTextFoundInListViewSubItems(ListView list, string text)
        {
            Boolean found = false;
            foreach (ListViewItem item in list.Items)
            {
                if (item.SubItems[1].Text.ToLower() == text.ToLower())
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Shows the bottom panel when any target fails validation, stopping at the first failure.
        /// It shows the invalid-character list only when a character rule exists.
        /// </summary>
        private void RefreshInvalidWarningMessage()
        {
            try
            {
                bool foundInvalidChar = false;

                if (listViewHeaders.Items.Count > 0)
                {
                    foreach (ListViewItem item in listViewHeaders.Items)
                    {
                        string fieldName = item.SubItems[1].Text;

                        if (!IsFieldNameValid(fieldName))
                        {
                            foundInvalidChar = true;
                            break;
                        }
                    }
                }
                panelWarning.Visible = foundInvalidChar;
                labelInvalidCharacters.Visible = InvalidChars!=null;
                if (InvalidChars != null)
                {
                    // The characters are joined with no separator, so a set of '.', '#' reads
                    // "Invalid: .#".
                    string invalidChars = string.Join("", InvalidChars);
                    labelInvalidCharacters.Text = $"Invalid: {invalidChars}";
                }

            }
            catch { }
        }

        /// <summary>
        /// Copies the first selected row into the two combos so Add/Update can edit it. The two
        /// warning labels are cleared first and then set from that row's target only.
        /// </summary>
        private void listViewHeaders_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                labelInvalidCharWrn.Visible = labelTooLongWrn.Visible = false;

                toolStripButtonRemove.Enabled = listViewHeaders.SelectedItems.Count > 0;
                if (listViewHeaders.SelectedItems.Count > 0)
                {
                    comboBoxSource.Text = listViewHeaders.SelectedItems[0].Text;
                    comboBoxTarget.Text = listViewHeaders.SelectedItems[0].SubItems[1].Text;

                    labelInvalidCharWrn.Visible = IsFieldInvalid(comboBoxTarget.Text);
                    labelTooLongWrn.Visible = IsFieldTooLong(comboBoxTarget.Text);
                }
            }
            catch { }
        }

        /// <summary>
        /// The Remove button state is refreshed from the current selection before acting.
        /// </summary>
        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {                
                toolStripButtonRemove.Enabled = listViewHeaders.SelectedItems.Count > 0;
                if (listViewHeaders.SelectedItems.Count > 0)
                {
                    if (MessageBox.Show(this, "Remove selected field mappings?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        int c = listViewHeaders.SelectedItems.Count;
                        // Removes from the highest selected index down so lower indices stay
                        // valid. Example: with rows 1 and 3 selected, 3 is removed and then 1;
                        // going upward would shift row 3 to 2 after the first removal.
                        for (int x = c - 1; x >= 0; x--)
                        {
                            listViewHeaders.Items.RemoveAt(listViewHeaders.SelectedIndices[x]);
                        }

                        OnColumnMappingChanged?.Invoke();
                    }
                }
            }
            catch { }
            finally
            {
                RefreshInvalidWarningMessage();
            }
        }

        /// <summary>
        /// The list is rebuilt on every drop-down, so it follows a reloaded SchemaTable, unlike the
        /// target combo.
        /// </summary>
        private void comboBoxSource_DropDown(object sender, EventArgs e)
        {
            try
            {
                comboBoxSource.Items.Clear();
                if (SchemaTable != null)
                {
                    foreach (SourceColumn c in SchemaTable)
                        comboBoxSource.Items.Add(c.ColumnName);
                }
            }
            catch { }
        }

        /// <summary>
        /// Confirmation is asked only when rows exist.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewHeaders.Items.Count > 0)
                {
                    if (MessageBox.Show(this, "Remove all field mappings?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        listViewHeaders.Items.Clear();
                    }
                }

                OnColumnMappingChanged?.Invoke();
            }
            catch { }
            finally
            {
                RefreshInvalidWarningMessage();
            }
        }

        /// <summary>
        /// Maps each source column to a field of the same name. It skips any name already present
        /// as a source or as a target, case-insensitively. Example: with "ID"→"Key" mapped and
        /// columns Id, Key and Name, only Name→Name is added.
        /// </summary>
        private void toolStripButtonAddAllFromSource_Click(object sender, EventArgs e)
        {
            try
            {
                if (SchemaTable == null || SchemaTable.Count == 0)
                {
                    MessageBox.Show(this, "Please load or refresh the source data to use this feature.", "Warning");
                    return;
                }

                foreach (SourceColumn c in SchemaTable)
                {
                    string fieldName = c.ColumnName;
                    if (IsTextFoundInListView(listViewHeaders, fieldName))
                        continue;
                    if (IsTextFoundInListViewSubItems(listViewHeaders, fieldName))
                        continue;

                    AddOrUpdateItem(fieldName, fieldName);
                }

                OnColumnMappingChanged?.Invoke();
            }
            catch { }
            finally
            {
                RefreshInvalidWarningMessage();
            }
        }

        private void toolStripButtonPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // A preview needs both the schema and at least one sample row.
                if (SchemaTable == null || SchemaTable.Count == 0 || SourceTable == null || SourceTable.Rows.Count == 0)
                {
                    MessageBox.Show(this, "Please load or refresh the source data to use this feature.", "Warning");
                    return;
                }

                dynamic output;
                IBigDataTargetOptions targetOptions = GetSettingsCallback?.Invoke();

                var previewOp = BigDataOperationManager.Get(CurrentConnection, targetOptions, CancellationToken.None);
                // Columns are removed from a copy, so SourceTable reaches the preview form intact.
                var dataForPayloadConstruction = SourceTable.Copy();
                // Without a custom document template, a non-empty SelectedColumns list keeps only
                // those comma-separated columns for the payload.
                if (!targetOptions.UsesCustomDocumentTemplate && targetOptions.SelectedColumns?.Length > 0)
                 dataForPayloadConstruction = TxManager.RemoveColumnsNotIn(dataForPayloadConstruction, targetOptions.SelectedColumns.Split(','));

                // The operation writes the payload it would send into output, which the preview
                // form shows next to the sample rows.
                previewOp.BuildPayloadToSend(dataForPayloadConstruction, targetOptions, 0, 100, (List<ConnectionItem>)null, (ExecutionDebugOutputDelegate)null, CancellationToken.None, true, out output);
                FormPreviewExecute fpe = new FormPreviewExecute(SourceTable, output);
                fpe.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Warning");
            }
        }
    }
}
