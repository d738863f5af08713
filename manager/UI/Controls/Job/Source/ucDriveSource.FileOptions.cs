/*
 * Event handlers for the file-options part of the drive source control. Changes to format,
 * pattern, schema, column and root-path inputs update related controls and raise OnSchemaDirty
 * with CanApplyMaxCount and IsSourceSELECT so mapping can be checked again; failures in
 * subscribers are swallowed. Column picking and raw viewing both resolve the connection string
 * through SyncStore and build an ISourceFile with SourceFileManager.Get from the current control
 * values. PickColumns then shows FormPickColumns and writes the chosen names back as comma-joined
 * text. AdjustOptionsHeight shows or hides the CSV panel and grows or shrinks the control to
 * match, and help panels are found through the Tag of the hovered icon.
 */
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Drive.File;
using TelroVan.UI.Job.Support;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Windows.Forms;
namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucDriveSource : UserControl
        , ISourceControl
    {
        #region Methods

        #region events
        /// <summary>
        /// Keeps the root-path text box enabled only while the box is checked, then signals a
        /// schema change; any exception thrown by a subscriber is dropped so the toggle itself
        /// still takes effect.
        /// </summary>
        private void checkBoxUseRootPath_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxDriveReaderRootPath.Enabled = this.checkBoxUseRootPath.Checked;
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch
            {
                // we will not go any further with the mapping verification process.
            }
        }

        /// <summary>
        /// Builds a source from the current path, format, pattern, schema, subfolder and root-path
        /// settings, previews it, and offers the preview's columns for selection.
        /// </summary>
        private void linkLabelPickSourceFileColumns_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                List<DataColumn> extractedColumns = new List<DataColumn>();
                var cs = ConnectionString;
                cs = this.SyncStore.ResolveConnectionString(cs);
                // Unlike the raw view, this passes an empty column filter and turns off the
                // timestamp and file-name-column options, so the offered columns are not narrowed
                // by the selection already typed in.
                ISourceFile source = SourceFileManager.Get(cs, this.comboBoxPath.Text, this.comboBoxSourceFileFormat.Text, this.comboBoxSourceFilePattern.Text, this.textBoxSourceFileSchema.Text, "", false, this.checkBoxDriveFileSubfolders.Checked, false, "", this.checkBoxUseRootPath.Checked, this.textBoxDriveReaderRootPath.Text, this.ExtendedOptions);
                DataTable dataTable = source.PreviewData(10, this.checkBoxDriveFileSubfolders.Checked, false, "", false, true);
                Cursor.Current = Cursors.Default;
                // A table with columns but no rows counts as a failure too and goes to the throw
                // below, which the catch shows as a message box.
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataColumn col in dataTable.Columns)
                        extractedColumns.Add(col);
                    // The OK branch is empty because PickColumns has already written the selection
                    // into the text box.
                    if (PickColumns(this.textBoxSourceFileColumns, "Select the columns to be replicated. Unselecting all columns means that all columns found dynamically will be replicated.", extractedColumns) == System.Windows.Forms.DialogResult.OK)
                    {

                    }
                }
                else
                    throw new Exception("Clould not extract columns from the underlying drive/store.");
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, "Error");
            }
            finally
            {
                // Resetting here restores the cursor even when the source could not be built or
                // previewed.
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Shows the column picker for the given text box and returns the dialog result. A
        /// caller-supplied list takes precedence; otherwise the cached SourceColumns are used,
        /// filled once from GetPreviewData(10) while empty.
        /// </summary>
        private DialogResult PickColumns(TextBox textBox, string labelDescription = null, List<DataColumn> columnsToDisplay = null)
        {
            try
            {
                DataTable dt = new DataTable();
                if (SourceColumns.Count == 0 && columnsToDisplay == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    dt = this.GetPreviewData(10);
                    // With no preview, SourceColumns becomes a new empty list, so the count check
                    // below returns Cancel without opening the dialog.
                    if (dt != null)
                    {
                        foreach (DataColumn col in dt.Columns)
                            SourceColumns.Add(col);
                    }
                    else
                        SourceColumns = new List<DataColumn>();
                    Cursor.Current = Cursors.Default;
                }
                if ((columnsToDisplay ?? SourceColumns).Count > 0)
                {
                    FormPickColumns fp = new FormPickColumns(columnsToDisplay ?? SourceColumns);
                    // Preselects the names already in the text box; empty text splits into a
                    // single empty entry.
                    fp.SelectedColumns = textBox.Text.Split(',');
                    if (string.IsNullOrEmpty(labelDescription) == false)
                        fp.labelInfo.Text = labelDescription;
                    fp.ShowSelectionLinks();
                    if (fp.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Only OK writes back; for example, selecting Id and Name yields
                        // "Id,Name". Cancel leaves the text unchanged.
                        textBox.Text = string.Join(",", fp.SelectedColumns);
                    }
                    return fp.DialogResult;
                }
                else
                    return System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Exception exc)
            {
                // Errors are shown to the user and reported to the caller as Cancel.
                MessageBox.Show(this, exc.Message, "Error");
                return System.Windows.Forms.DialogResult.Cancel;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Enables the custom column-name box to match the checkbox, then signals a schema change
        /// with the same swallowed-failure rule as the other option handlers.
        /// </summary>
        private void checkBoxDriveFileColumnName_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxDriveFileColumnName.Enabled = this.checkBoxDriveFileColumnName.Checked;
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch
            {
                // we will not go any further with the mapping verification process.
            }
        }

        /// <summary>
        /// Editing the column list changes which columns the source yields, so mapping is flagged
        /// for checking again.
        /// </summary>
        private void textBoxSourceFileColumns_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch
            {
                // we will not go any further with the mapping verification process.
            }
        }

        private void textBoxSourceFileSchema_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch
            {
                // we will not go any further with the mapping verification process.
            }
        }

        private void textBoxDriveFileColumnName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch
            {
                // we will not go any further with the mapping verification process.
            }
        }

        /// <summary>
        /// Only a notification is needed here; the box's enabled state is driven by the checkbox
        /// and format handlers.
        /// </summary>
        private void textBoxDriveReaderRootPath_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch
            {
                // we will not go any further with the mapping verification process.
            }
        }

        /// <summary>
        /// The resize runs after the notification inside the same try, so an exception from a
        /// subscriber also skips AdjustOptionsHeight.
        /// </summary>
        private void comboBoxSourceFilePattern_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
                AdjustOptionsHeight();
            }
            catch
            {
                // we will not go any further with the mapping verification process.
            }
        }

        /// <summary>
        /// Free-text edits to the format only notify; enabling the raw view and resizing are
        /// handled in SelectedIndexChanged.
        /// </summary>
        private void comboBoxSourceFileFormat_TextChanged(object sender, EventArgs e)
        {
            try
            {
                OnSchemaDirty?.Invoke(CanApplyMaxCount, IsSourceSELECT);
            }
            catch
            {
                // we will not go any further with the mapping verification process.
            }
        }

        /// <summary>
        /// Opens a file dialog for the schema only when the resolved connection string is JSON
        /// whose service value is localpath, ignoring case. For any other service nothing happens,
        /// and a parse failure is ignored.
        /// </summary>
        private void linkLabelPickSchema_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var lp = "";
                var cs = this.SyncStore.ResolveConnectionString(this.ConnectionString);
                dynamic service = JsonConvert.DeserializeObject(cs);
                if (service.service?.ToString().ToLower() == "localpath") {
                    this.openFileDialog1.InitialDirectory = lp;
                    this.openFileDialog1.FileName = "";
                    if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK) {
                        this.textBoxSourceFileSchema.Text = this.openFileDialog1.FileName;
                    }
                }
            }
            catch {
                // we need to pass silently here
            }
        }

        /// <summary>
        /// True for "csv" or for any format that starts with "auto" and ends with ".csv", ignoring
        /// case. For example, "auto.csv" gives true and "json" gives false.
        /// </summary>
        private bool HasCSVOptions
        {
            get
            {
                return this.comboBoxSourceFileFormat.Text.ToLower() == "csv" || (this.comboBoxSourceFileFormat.Text.ToLower().StartsWith("auto") && this.comboBoxSourceFileFormat.Text.ToLower().EndsWith(".csv"));
            }
        }
        /// <summary>
        /// Shows the CSV panel only for CSV formats and changes the control height by the panel
        /// height less 15. The Visible checks make repeated calls harmless, and growth and shrink
        /// use the same amount, so a 100-pixel panel adds 85 when shown and removes the same 85
        /// when hidden.
        /// </summary>
        private void AdjustOptionsHeight()
        {
            try
            {
                if (this.HasCSVOptions)
                {
                    if (this.panelCSVOptions.Visible == false)
                    {
                        this.panelCSVOptions.Visible = true;
                        this.Height += this.panelCSVOptions.Height -15 ; // reduce by 15 the space considering the padding of the panel for a better display and space usage
                    }
                }
                else
                {
                    if (this.panelCSVOptions.Visible)
                    {
                        this.panelCSVOptions.Visible = false;
                        this.Height -= this.panelCSVOptions.Height - 15;
                    }
                }
            }
            catch {
            }
        }

        private void comboBoxSourceFileFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only exact json, xml and csv formats qualify; auto-detect formats and any others
                // disable the raw view and the root-path inputs.
                var enableRawData = (this.comboBoxSourceFileFormat.Text.ToLower() == "json" ||
                    this.comboBoxSourceFileFormat.Text.ToLower() == "xml" ||
                    this.comboBoxSourceFileFormat.Text.ToLower() == "csv"
                    );

                this.linkLabelViewRaw.Enabled = enableRawData;
                // The chained assignment sets both the checkbox and the text box to the same
                // state. This overrides the text-box state set by the checkbox handler, whether or
                // not the box is checked.
                this.textBoxDriveReaderRootPath.Enabled = this.checkBoxUseRootPath.Enabled = enableRawData;

                this.AdjustOptionsHeight();
            }
            catch {
            }
        }
        private void pictureBoxHelpRootPath_MouseEnter(object sender, EventArgs e)
        {
            this.ShowHelp(sender);
        }

        private void pictureBoxHelpRootPath_MouseLeave(object sender, EventArgs e)
        {
            this.HideHelp(sender);
        }

        /// <summary>
        /// The hovered icon's Tag names the help panel, which Controls.Find locates anywhere below
        /// this control. If no panel matches, indexing [0] throws and the catch ignores it.
        /// </summary>
        private void ShowHelp(object sender)
        {
            try
            {
                string controlName = ((Control)sender).Tag.ToString();
                Control parentControl = this.Controls.Find(controlName, true)[0];
                Control parentLabel = null;
                foreach (Control control in parentControl.Controls)
                {
                    if (control is Label)
                    {
                        if (control.Parent == parentControl)
                        {
                            parentLabel = control;
                            break;
                        }
                    }
                }
                // Sizes the panel to fit its first label plus a 10-pixel margin. For example, a
                // 200-pixel-wide label that is 40 high at Top 5 gives a 210 by 55 panel.
                if (parentLabel != null)
                {
                    int w = parentLabel.Width + 10;
                    int h = parentLabel.Height + parentLabel.Top + 10;
                    parentControl.Size = new System.Drawing.Size(w, h);

                    parentControl.BringToFront();
                    parentControl.Visible = true;
                }
            }
            catch
            {
                // don't care about failures here
            }
        }

        /// <summary>
        /// Uses the same Tag-to-name lookup as ShowHelp and simply hides the panel.
        /// </summary>
        private void HideHelp(object sender)
        {
            try
            {
                string controlName = ((Control)sender).Tag.ToString();
                Control parentControl = this.Controls.Find(controlName, true)[0];
                parentControl.Visible = false;
            }
            catch
            {
                // don't care about failures here
            }
        }

        private void textBoxFieldsWidth_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Fixed field widths and a column delimiter exclude each other, so the delimiter
                // inputs stay enabled only while the widths box is blank or whitespace.
                this.labelColumnDelimiter.Enabled = this.comboBoxColumnDelimiter.Enabled = (this.textBoxFieldsWidth.Text.Trim().Length == 0);
            }
            catch
            {
                // we don't care about nothing
            }
        }
        /// <summary>
        /// Refills the path list on every drop-down by clearing it and listing the containers of
        /// the resolved drive connection.
        /// </summary>
        private void comboBoxPath_DropDown(object sender, EventArgs e)
        {
            try
            {
                this.comboBoxPath.Items.Clear();
                Cursor.Current = Cursors.WaitCursor;
                var cs = this.SyncStore.ResolveConnectionString(this.ConnectionString);
                try
                {
                    IDriveConnection dic = DriveManager.Get(cs, CancellationToken.None);
                    var containers = dic.GetContainers(null);
                    this.comboBoxPath.Items.AddRange(containers.ToArray());
                }
                catch (Exception exc)
                {
                    // On failure the error is shown and the list stays empty; the inner and outer
                    // finally blocks both restore the cursor.
                    MessageBox.Show(this, exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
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
        /// Starts the folder browser at the current path when one is typed and replaces the path
        /// text only on OK.
        /// </summary>
        private void buttonSelectPath_Click(object sender, EventArgs e)
        {
            try
            {
                this.folderBrowserDialog1.ShowNewFolderButton = true;
                this.folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
                this.folderBrowserDialog1.Description = "Path Override";
                if (this.comboBoxPath.Text.Trim().Length > 0)
                    this.folderBrowserDialog1.SelectedPath = this.comboBoxPath.Text;
                if (this.folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    this.comboBoxPath.Text = this.folderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception exc) {
                MessageBox.Show(this, exc.Message, "Error");
            }
        }

        /// <summary>
        /// Builds a source from every current option, lists the files that match the pattern
        /// (subfolders as checked), and opens the first one in a non-modal viewer. All errors are
        /// swallowed without a message.
        /// </summary>
        private void linkLabelViewRaw_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var cs = this.SyncStore.ResolveConnectionString(this.ConnectionString);
                var filePattern = this.comboBoxSourceFilePattern.Text;
                var schema = this.textBoxSourceFileSchema.Text;
                var filter = this.textBoxSourceFileColumns.Text;
                var rootpath = this.textBoxDriveReaderRootPath.Text;
                ISourceFile gf = SourceFileManager.Get(cs, this.comboBoxPath.Text, this.comboBoxSourceFileFormat.Text, filePattern, schema, filter, this.checkBoxDriveFileTs.Checked, this.checkBoxDriveFileSubfolders.Checked, this.checkBoxDriveFileColumnName.Checked, this.textBoxDriveFileColumnName.Text, this.checkBoxUseRootPath.Checked, rootpath, this.ExtendedOptions);
                Cursor.Current = Cursors.WaitCursor;
                string fileContents = null;
                bool deleteFile = false;
                var files = gf.DriveConnection.ListFiles(filePattern, this.checkBoxDriveFileSubfolders.Checked, null, true);
                if (files != null && files.Length > 0)
                {
                    // we just need the first file.
                    var file = files[0];
                    fileContents = file.FileName;
                    // Remote files are downloaded to a temporary file first, and deleteFile tells
                    // the viewer to remove it when done.
                    if (file.MustDownload)
                    {
                        // download the file first
                        file.DownloadIfRemote(gf.DriveConnection);
                        // don't forget to delete temp file once done with it.
                        deleteFile = true;
                        fileContents = file.TmpFileName;
                        // A .tmp download is copied to a name ending .tmp.txt and the original
                        // deleted. If the delete fails, the viewer opens the .tmp file, and the
                        // copy stays on disk.
                        if (fileContents.ToLower().EndsWith(".tmp"))
                        {
                            var fileWithTxt = fileContents + ".txt";
                            File.Copy(fileContents, fileWithTxt);
                            try
                            {
                                File.Delete(fileContents);
                                fileContents = fileWithTxt;
                            }
                            catch { }
                        }
                    }

                    var fileViewer = new FormShowFileContent(fileContents, deleteFile);
                    fileViewer.Show();
                    fileViewer.BringToFront();
                }
                else
                {
                    // This message appears only when the listing is empty; build or download
                    // errors end silently in the catch below.
                    MessageBox.Show(this, "No files of the selected type were found.", "No files");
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
        #endregion events


        #endregion methods
    }
}
