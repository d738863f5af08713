/*
 * Backs the sync reader form's strategy summary and toolbar. UpdateStrategyInfo reads the upsert
 * text, timestamp combo, delete checkbox and SourceCDCSettings, then writes a strategy name, a
 * description and a performance warning into labels. The toolbar copies the reader job as JSON to
 * the clipboard, and adds the writer job in DirectMode. It also refreshes the preview on the
 * Return key or the refresh button. MaxCount limits the typed row count, and the KeyPress handler
 * colours the box by the same range.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Sources.Engines.CDC;
using Newtonsoft.Json;

namespace TelroVan {
    public partial class FormSyncReader : Form {
        /// <summary>
        /// Errors are swallowed, so on failure the labels keep their previous text. Example:
        /// timestamp chosen, no CDC settings, upsert text filled, deletes unchecked gives WINDOW
        /// READ + CDC, "Read next records…", and a hidden warning.
        /// </summary>
        private void UpdateStrategyInfo() {
            try {
                // The panel shows only for DB and BigData connections, and the labels are updated
                // only when it is visible.
                panelStrategy.Visible = _connection.SelectedConnectionType == ConnectionTypes.DB || _connection.SelectedConnectionType ==  ConnectionTypes.BigData;
                if (panelStrategy.Visible) { 

                    // Source CDC settings force the upsert path and disable the window, so the
                    // strategy is plain CDC whatever timestamp is chosen.
                    bool bUpsert = this.textBoxUpsert.Text.Trim().Length > 0 || this.SourceCDCSettings != null ;
                    bool bWindow = this.comboBoxTimestamp.Text.Trim().Length > 0 && this.SourceCDCSettings == null;
                    bool bDeletes = this.checkBoxPropagateDelete.Checked || (this.SourceCDCSettings != null && this.SourceCDCSettings.Deletes);
                    // The warning is shown by default and is cleared only by a window read or by
                    // source CDC; the delete branch can turn it back on.
                    bool bPerf = true; 
                    string warning = "Depending on the source command, performance degredation is possible";
                    string strategy = "FULL READ";
                    string strategyDescr = "";
                    string sourceString = "all";

                    if (bWindow) {
                        bPerf = false;
                        sourceString = "next";
                        strategy = "WINDOW READ";
                    }
                    else {
                        warning = warning + "; use a timestamp if possible";
                    }

                    if (bUpsert) {
                        if (this.SourceCDCSettings != null) {
                            bPerf = false;
                            strategy = "CDC";
                            strategyDescr = "Read changed records from source system";
                        }
                        else {
                            strategy = strategy + " + CDC";
                            strategyDescr = "Read " + sourceString + " records from source system, apply CDC logic, and forward changes"; 
                            if (bDeletes) {
                                if (bWindow) warning = "The Deleted Records Identification method may impact performance";
                                // With a window read, bPerf is false here, so the warning shows
                                // unless identification is UseCustom_DELETED_ONLY. Without a
                                // window it stays true.
                                bPerf = bPerf || this.DeletedRecordsIdentification != ZALBEFEN.DataSync.DeletedRecordsIdentification.UseCustom_DELETED_ONLY;
                                strategyDescr = "Read " + sourceString + " records from source system, detect deletes, apply CDC logic, and forward changes";
                            }
                        }
                    }
                    else {
                        strategyDescr = "Read and forward " + sourceString + " records from source system";
                    }


                    this.labelStrategy.Text = strategy;
                    this.labelStrategyDescr.Text = strategyDescr;
                    this.labelPerfWarning.Text = warning;
                    // The warning icon and label share one visibility flag.
                    this.pictureBoxPerfWarning.Visible = this.labelPerfWarning.Visible = bPerf;
                }
            }
            catch {
            }
        }
        private void buttonCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// The finally block restores the cursor on every path, including the early return when the
        /// user declines after a validation error.
        /// </summary>
        private void toolStripButtonCopyAsJson_Click(object sender, EventArgs e) {
            try {
                try {
                    Cursor.Current = Cursors.WaitCursor;
                    JobCreation jobCreate;
                    string jsonString;
                    try {
                        ValidateSettings();
                    }
                    catch (Exception ex) {
                        // Answering Yes copies the job even though validation failed.
                        if (MessageBox.Show(this, ex.Message, "Validation Error - Copy in Memory Anyway?", MessageBoxButtons.YesNo) == DialogResult.No) return;
                    }
                    jobCreate = new JobCreation() { JobReader = this.Job };

                    // The writer job is included only in direct mode; otherwise just the reader is
                    // serialized.
                    if (this.DirectMode)
                        jobCreate.JobWriter = this.JobWriter;

                    jsonString = JsonConvert.SerializeObject(jobCreate);

                    Clipboard.SetText(jsonString);
                }
                catch (Exception ex) {
                    // Serialization or clipboard failures are reported here instead of
                    // propagating.
                    MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
                }
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        private string LastSelectedComponent { get; set; }

        private string LastSelectedRequest { get; set; }

        private DataTable LastDataTable { get; set; }
        private string LastKnownResponsePayload { get; set; }
        private void toolStripTextBoxMaxRows_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            try {
                // Handled is set so the Return key is not processed further by the text box after
                // it triggers a preview refresh.
                if (e.KeyCode == Keys.Return) {
                    e.Handled = true;
                    this.previewRefresh();
                }
            }
            catch {
            }
        }
        private void toolStripButtonRefresh_Click(object sender, System.EventArgs e) {
            this.previewRefresh();
        }

        /// <summary>
        /// Only values from 1 to MAX_COUNT minus 1 pass through. Text such as "0", "-3", "abc", or
        /// MAX_COUNT itself yields 1.
        /// </summary>
        public int MaxCount {
            get {
                int iCount = 1;
                if (int.TryParse(this.toolStripTextBoxMaxRows.Text, out iCount)) {
                    if (iCount > 0 && iCount < MAX_COUNT) return iCount;
                }
                return 1;
            }
        }
        /// <summary>
        /// KeyPress fires before the typed character reaches Text, so the colour reflects the text
        /// before this keystroke. DarkSalmon marks unparsable text, LightCoral an out-of-range
        /// number, and White the range MaxCount accepts.
        /// </summary>
        private void toolStripTextBoxMaxRows_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            try {
                int iCount = 1;
                if (!int.TryParse(this.toolStripTextBoxMaxRows.Text, out iCount)) {
                    (this.toolStripTextBoxMaxRows).BackColor = Color.DarkSalmon;
                }
                else {
                    this.toolStripTextBoxMaxRows.BackColor = (iCount < MAX_COUNT && iCount > 0) ? Color.White : Color.LightCoral;
                }
            }
            catch {
            }
        }
        private void splitContainer2_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e) {
            try {
                // Keeps the top source panel as tall as the splitter distance.
                this.panelSourceTop.Height = splitContainer2.SplitterDistance;
            }
            catch {
            }
        }

        protected override void Dispose(bool disposing) {
            // Releases the designer's component container only on explicit disposal, not from a
            // finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
