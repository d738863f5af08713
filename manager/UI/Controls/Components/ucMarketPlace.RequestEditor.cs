/*
 * Edits an HTTP request and previews its response inside the marketplace control. It exposes the
 * payload, content type, verb and headers, and stores the headers as a JSON list of key/value
 * pairs. Header rows are edited through the key and value text boxes, and hover icons show help
 * panels found by the icon's Tag. When the root path changes, LightDataRefresh transforms
 * LastResultPayload into a preview table and sets DataSource, SourceColumns and
 * LastKnownSourceFields before raising OnDataReady. Toolstrip handlers save custom components,
 * clear the custom API list and import a pasted specification.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Linq;
using ZALBEFEN.Utilities.Data;
using DZOpenAPIControls;

namespace TelroVan.UI.Controls.Components
{
    public partial class ucMarketPlace : UserControl
    {
        /// <summary>
        /// Holds the display table that LightDataRefresh puts in the grid, and becomes null when
        /// the root path is blank or the transform throws.
        /// </summary>
        public DataTable DataSource { get; set; }

        /// <summary>
        /// Raw response text that LightDataRefresh transforms; selecting a root path refreshes only
        /// when this is non-empty.
        /// </summary>
        public string LastResultPayload { get; set; }

        /// <summary>
        /// Returns the current request payload.
        /// </summary>
        public string LastRequestPayload
        {
            // Reads the rich text box on each call, so it reflects unsaved edits.
            get { return richTextBoxPayload.Text; }
        }
        /// <summary>
        /// Returns the last known Content-Type for the request payload.
        /// </summary>
        public string LastContentType
        {
            get { return comboBoxUpsertContentType.Text; }
        }

        //*******************************************

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            try
            {
                // Each control is cast to ucComponent; a control of another type throws here, and
                // the outer catch then skips disabling the button.
                foreach (ucComponent item in panelComponents.Controls)
                {
                    try
                    {
                        // Dynamic, so isCustom is resolved at run time; a failure for one item is
                        // swallowed and the loop moves on.
                        dynamic uic = item.Item;

                        // Comparing with true treats a null from the null-conditional access as
                        // false.
                        if (uic?.isCustom == true)
                        {
                            UIComponent uii = uic;

                            // Settings are saved under the open file dialog's current FileName.
                            OnSaveSettings?.Invoke(this.openFileDialog.FileName, uii);
                        }
                    }
                    catch { }
                }

                // Runs after the loop even if some items failed to save.
                toolStripButton2.Enabled = false;
            }
            catch { }
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a Yes answer clears the list.
                if (MessageBox.Show(this, "You are about to remove all Custom APIs from the list. Proceed?", "Reset", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The empty list is persisted first, then the list is rebuilt and the quick
                    // setup panel is hidden.
                    _userSettings.Settings.CustomAPIs = new List<KeyValuePair<string, string>>();

                    _userSettings.Save();

                    RefreshList(false);

                    panelQuickSetup.Visible = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Imports a specification pasted into a dialog.
        /// </summary>
        private void toolStripButtonPaste_Click(object sender, EventArgs e)
        {
            try
            {
                //read the specification...
                FormPasteSpecification form = new FormPasteSpecification();

                form.ShowDialog(this);

                // Cancelling the dialog, or an empty specification, imports nothing.
                if (form.DialogResult == DialogResult.OK)
                {
                    //get the specification...
                    var spec = form.Specification;

                    if (string.IsNullOrEmpty(spec) == false)
                    {
                        ImportAPI(spec);
                    }
                }
            }
            catch { }
        }
        //*************************************************

        /// <summary>
        /// Indicates if the verb requires a payload/body.
        /// </summary>
        public bool RequiresBody
        {
            get
            {
                // ToUpper makes the check case-insensitive, so "patch" matches and GET or DELETE
                // return false.
                return new string[] { "POST", "PUT", "PATCH" }.Contains(comboBoxUpsertVerb.Text.ToUpper());
            }
        }
        private void comboBoxUpsertVerb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The body editor is usable only for verbs that carry a body.
            panelRequestBody.Enabled = RequiresBody;
        }

        /// <summary>
        /// Returns (or sets) the information required to reconstruct the Http headers list.
        /// </summary>
        public string HttpHeaders
        {
            get
            {
                var val = "";
                // A list rather than a dictionary keeps row order and any repeated keys.
                var dict = new List<KeyValuePair<string, string>>();

                foreach (ListViewItem item in listViewHeaders.Items)
                {
                    dict.Add(new KeyValuePair<string, string>(item.Text, item.SubItems[1].Text));
                }
                // Newtonsoft writes each pair as an object such as
                // {"Key":"Accept","Value":"text/plain"}, which the setter reads back.
                val = JsonConvert.SerializeObject(dict);

                return val;
            }
            set
            {
                // Clearing first means a null, empty or invalid value leaves no headers; a failure
                // partway through keeps the rows added so far.
                listViewHeaders.Items.Clear();

                if (value?.Length > 0)
                {
                    try
                    {
                        var dict = JsonConvert.DeserializeObject<List<KeyValuePair<string, string>>>(value);

                        foreach (var entry in dict)
                        {
                            var item = listViewHeaders.Items.Add(entry.Key);
                            item.SubItems.Add(entry.Value);
                        }
                    }
                    catch { }
                }
            }
        }
        private void linkLabelAdd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var key = textBoxKeyName.Text.Trim();
                var val = textBoxValue.Text.Trim();

                // Both trimmed fields must be non-empty.
                if (key.Length > 0 && val.Length > 0)
                {
                    // Matching ignores case, so entering "accept" updates an existing "Accept"
                    // row's value and keeps its original casing.
                    var li = listViewHeaders.Items.Cast<ListViewItem>().FirstOrDefault(i => string.Equals(i.Text, key, StringComparison.OrdinalIgnoreCase));
                    if (li != null)
                    {
                        li.SubItems[1].Text = val;
                    }
                    else
                    {
                        li = listViewHeaders.Items.Add(key);
                        li.SubItems.Add(val);
                    }
                }
                else
                {
                    MessageBox.Show(this, "Please specify a key name and value before adding or updating a header.");
                }
            }
            catch { }
        }

        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    toolStripButtonRemove.Enabled = listViewHeaders.SelectedItems.Count > 0;

                    if (listViewHeaders.SelectedItems.Count > 0)
                    {
                        var count = listViewHeaders.SelectedItems.Count;

                        // Removes from the last selected index backwards so earlier indices stay
                        // valid; with rows 1 and 3 selected, 3 goes first, then 1.
                        for (int index = count - 1; index >= 0; index--)
                        {
                            listViewHeaders.Items.RemoveAt(listViewHeaders.SelectedIndices[index]);
                        }
                    }
                }
                catch { }
            }
            catch { }
        }

        private void listViewHeaders_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                toolStripButtonRemove.Enabled = listViewHeaders.SelectedItems.Count > 0;

                if (listViewHeaders.SelectedItems.Count > 0)
                {
                    // Loads the first selected row into the editors, so adding again with the same
                    // key updates that row.
                    textBoxKeyName.Text = listViewHeaders.SelectedItems[0].Text;
                    textBoxValue.Text = listViewHeaders.SelectedItems[0].SubItems[1].Text;
                }
            }
            catch { }
        }

        private void panelResult_Paint(object sender, PaintEventArgs e)
        {

        }

        private void pictureBoxHelpCache_MouseEnter(object sender, EventArgs e)
        {
            ShowHelp(sender);
        }

        private void pictureBoxHelpCache_MouseLeave(object sender, EventArgs e)
        {
            HideHelp(sender);
        }

        private void ShowHelp(object sender)
        {
            try
            {
                // The hovered control's Tag names the help container; a missing Tag or name throws
                // and is swallowed.
                var tag = ((Control)sender).Tag.ToString();

                // The search is recursive, and [0] throws when nothing matches.
                var control = Controls.Find(tag, true)[0];


                Control label = null;
                foreach (Control item in control.Controls)
                {
                    if (item is Label)
                    {
                        if (item.Parent == control)
                        {
                            label = item; break;
                        }
                    }
                }
                if (label != null)
                {
                    // The container is sized to fit its first direct Label plus a 10-pixel margin;
                    // a label 200 wide, 40 high and 5 from the top gives 210 by 55.
                    var width = label.Width + 10;
                    var height = label.Height + label.Top + 10;

                    control.Size = new Size(width, height);

                    // Brought to front so the panel is drawn over neighbouring controls.
                    control.BringToFront();

                    control.Visible = true;
                }
            }
            catch { }
        }

        private void HideHelp(object sender)
        {
            try
            {
                var tag = ((Control)sender).Tag.ToString();

                var control = Controls.Find(tag, true)[0];

                // Hides the same container that ShowHelp looked up.
                control.Visible = false;
            }
            catch { }
        }
        //********************************************
        //Data refinement

        private void comboBoxRootPath_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Include-bytes is available only while no root path is set.
            checkBoxIncludeBytes.Enabled = comboBoxRootPath.Text.Trim().Length == 0;

            if (LastResultPayload?.Length > 0) LightDataRefresh(100);
        }
        private void comboBoxRootPath_KeyPress(object sender, KeyPressEventArgs e)
        {
            checkBoxIncludeBytes.Enabled = comboBoxRootPath.Text.Trim().Length == 0;

            // Only the Enter key refreshes the preview while typing.
            if (e.KeyChar == '\r')
                LightDataRefresh(100);
        }

        /// <summary>
        /// Rebuilds the preview from LastResultPayload at the root path; OnDataReady is raised with
        /// HasURI on every outcome except a null transform result.
        /// </summary>
        private void LightDataRefresh(int maxRows = 100)
        {
            try
            {
                if (comboBoxRootPath.Text.Trim() != "")
                {
                    // The false argument is passed unchanged to the transform.
                    var dt = TransformPayloadToResultSet(LastResultPayload, comboBoxRootPath.Text, false);
                    // A null result leaves the grid and fields unchanged and raises no event.
                    if (dt != null)
                    {
                        // Columns are taken from the full result before rows are trimmed, so the
                        // field list does not depend on the preview limit.
                        SourceColumns = dt.Clone().Columns.Cast<DataColumn>().ToList();
                        LastKnownSourceFields = ZALBEFEN.Utilities.Data.SourceColumn.Build(SourceColumns).ToArray();

                        // For example, 250 rows with maxRows 100 keep the first 100.
                        if (dt.Rows.Count > maxRows)
                        {
                            dt = dt.Rows.Cast<DataRow>().Take(maxRows).CopyToDataTable();
                        }
                        dataGridViewResult.DataSource = DataSource = dt.ToSafeTableForDisplay();

                        OnDataReady?.Invoke(HasURI);
                    }
                }
                else
                {
                    // A blank root path clears the preview and still notifies listeners.
                    dataGridViewResult.DataSource = DataSource = null;

                    OnDataReady?.Invoke(HasURI);
                }
            }
            catch
            {
                // Any failure clears the preview and still notifies, so listeners never keep stale
                // data.
                dataGridViewResult.DataSource = DataSource = null;

                OnDataReady?.Invoke(HasURI);
            }
        }

        //*********************************************

        private void pictureBoxBodyHelp_MouseEnter(object sender, EventArgs e)
        {
            ShowHelp(sender);
        }

        private void pictureBoxBodyHelp_MouseLeave(object sender, EventArgs e)
        {
            HideHelp(sender);
        }

        private void buttonRefreshData_Click(object sender, EventArgs e)
        {
            // A full reload through LoadData, unlike the row-capped preview refresh.
            LoadData();
        }

        private void comboBoxRootPath_TextChanged(object sender, EventArgs e)
        {
            // Keeps the checkbox in step while typing, without refreshing data.
            checkBoxIncludeBytes.Enabled = comboBoxRootPath.Text.Trim().Length == 0;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components before the base disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
