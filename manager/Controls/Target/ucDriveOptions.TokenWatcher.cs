/*
 * Compares the tokens in the saved container and file name with those now typed in the container
 * and file name boxes, and records in HasTokenListChanged whether the two sets of tokens differ.
 * The other handlers react to form input. Text in the fixed-width box turns off the column
 * delimiter, and the date format box shows a preview of the current time. Opening the container
 * drop-down fills it from the resolved connection string, and clicking a picture box opens a
 * function editor whose result replaces the file name or container text. Several handlers catch
 * and ignore exceptions.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;
using ZALBEFEN.DataSync.Drive.File;
using TelroVan.UI.Controls.Other;
using TelroVan.UI.Management;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.Controls.Target
{
    public partial class ucDriveOptions : UserControl, ITargetControl
    {
        #region Token Watcher
        private void EvaluateTokenChanges()
        {
            try
            {
                // With no saved settings there is nothing to compare against, so
                // HasTokenListChanged keeps its previous value.
                if (OriginalSettings == null) return;

                // Builds "container/file" from the saved settings, adding the slash only when the
                // trimmed container is not empty. For example, "out" and "a.csv" give "out/a.csv",
                // while an empty container gives just "a.csv".
                string filename = (string)((OriginalSettings.ContainerName.ToString().Trim().Length > 0 ? OriginalSettings.ContainerName.ToString().Trim() + "/" : "") + OriginalSettings.FileName.ToString());

                string containerName = comboBoxTargetDriveContainer.Text;
                string ctname = (containerName.Trim().Length > 0 ? containerName.Trim() + "/" : "") + textBoxTargetDriveFileName.Text;

                List<string> sourceTokens = new List<string>();

                // Each pass takes the next token and replaces it with an empty string, so the loop
                // ends once FindNextToken returns null.
                while (true)
                {
                    string v = BaseFileWriter.FindNextToken(filename);
                    if (v == null) break;

                    sourceTokens.Add(v);
                    filename = BaseFileWriter.ReplaceToken(filename, v, "");
                }

                List<string> currentTokens = new List<string>();

                while (true)
                {
                    string v = BaseFileWriter.FindNextToken(ctname);
                    if (v == null) break;

                    currentTokens.Add(v);
                    ctname = BaseFileWriter.ReplaceToken(ctname, v, "");
                }

                // Sorting both lists means the same tokens in a different order count as
                // unchanged.
                sourceTokens = sourceTokens.OrderBy(s => s).ToList();
                currentTokens = currentTokens.OrderBy(s => s).ToList();

                // Joins each sorted list with ":" and compares the two strings, so an added,
                // removed or different token sets the flag to true.
                HasTokenListChanged = string.Join(":", sourceTokens) != string.Join(":", currentTokens);

            }
            catch
            {

            }
        }

        private void textBoxTargetDriveContainer_TextChanged(object sender, EventArgs e)
        {
            EvaluateTokenChanges();
        }

        private bool HasTokenListChanged { get; set; } = false;
        #endregion



        private void textBoxFieldsWidth_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxColumnDelimiter != null && labelColumnDelimiter != null)
                {
                    // The delimiter label and combo are enabled only while the width box is blank
                    // or whitespace, and any width text disables them.
                    labelColumnDelimiter.Enabled = comboBoxColumnDelimiter.Enabled = (textBoxFieldsWidth.Text.Trim().Length == 0);
                }
            }
            catch { }
        }

        private void comboBoxDateTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void comboBoxDateTimeFormat_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string d = "";
                // The cases are the standard .NET single-letter DateTime format specifiers. A
                // blank entry shares the label of "o", and anything else is labelled custom.
                switch (comboBoxDateTimeFormat.Text.Trim())
                {
                    case "":
                    case "o":
                        d = "Roundtrip/ISO 8601";
                        break;
                    case "r":
                        d = "RFC 1123";
                        break;
                    case "s":
                        d = "Sortable pattern";
                        break;
                    case "u":
                        d = "Universal pattern";
                        break;
                    case "t":
                        d = "Short time";
                        break;
                    case "T":
                        d = "Long time";
                        break;
                    case "g":
                        d = "Gerenal short time";
                        break;
                    case "G":
                        d = "Gerenal long time";
                        break;
                    case "f":
                        d = "Full short time";
                        break;
                    case "F":
                        d = "Full long time";
                        break;
                    default:
                        d = "(custom)";
                        break;
                }
                // Formats the current time with the typed format. A format that DateTime rejects
                // throws, and the catch below handles it.
                d += " - " + DateTime.Now.ToString(comboBoxDateTimeFormat.Text.Trim());
                labelDateTimeFormat.Text = d;
            }
            catch
            {

                // Any exception in the lookup or formatting leaves this message in place of a
                // preview.
                labelDateTimeFormat.Text = $"(custom): invalid format";
            }
        }

        private void comboBoxTargetDriveContainer_DropDown(object sender, EventArgs e)
        {
            try
            {
                // The list is rebuilt each time it opens, so it reflects the containers that exist
                // at that moment.
                comboBoxTargetDriveContainer.Items.Clear();
                Cursor.Current = Cursors.WaitCursor;

                // The stored connection string is resolved through SyncStore before DriveManager
                // uses it.
                string cst = SyncStore.ResolveConnectionString(ConnectionString);

                try
                {
                    var dc = DriveManager.Get(cst);
                    List<string> containers = dc.GetContainers();

                    comboBoxTargetDriveContainer.Items.AddRange(containers.ToArray());
                }
                catch (Exception ex)
                {
                    // A failure to connect or to list containers is shown to the user, and the
                    // list stays empty.
                    MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }


            }
            catch { }
            finally
            {
                // Also resets the cursor if something throws outside the inner try.
                Cursor.Current = Cursors.Default;
            }
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void comboBoxTargetDriveContainer_TextChanged(object sender, EventArgs e)
        {
            EvaluateTokenChanges();
        }

        private void pictureBoxFunctionFileName_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the target schema's columns to the function editor, or null when there is
                // no schema.
                var destinationColumns = TargetContainer.SchemaTable == null ? null : TargetContainer.SchemaTable.ToArray();

                FormAlravioFunction functionForm = new FormAlravioFunction(textBoxTargetDriveFileName.Text, SyncStore, destinationColumns, null, ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                var v = functionForm.ShowDialog(this);
                // The file name changes only when the dialog closes with OK, and cancelling leaves
                // the text as it was.
                if (v == DialogResult.OK) textBoxTargetDriveFileName.Text = functionForm.Function;
            }
            catch { }
        }
        private void pictureBoxFunctionDirectoryName_Click(object sender, EventArgs e)
        {
            try
            {
                var destinationColumns = TargetContainer.SchemaTable == null ? null : TargetContainer.SchemaTable.ToArray();

                FormAlravioFunction functionForm = new FormAlravioFunction(comboBoxTargetDriveContainer.Text, SyncStore, destinationColumns, null, ucAlravioFunctions.RuntimeDisplayOptions.Simple);
                var v = functionForm.ShowDialog(this);
                if (v == DialogResult.OK)
                {
                    // Replaces the container text with the edited function, using the same pattern
                    // as the file name editor.
                    comboBoxTargetDriveContainer.Text = functionForm.Function;
                }
            }
            catch { }
        }

        /// <summary>
        /// Disposes the designer components only when disposing is true, then lets the base control
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
