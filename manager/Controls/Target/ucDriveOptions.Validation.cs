/*
 * Checks the drive target's settings and drives the option panel's UI. ValidateSettings stops at
 * the first broken rule and throws an Exception whose message is meant for the user. It reads
 * shared state from TargetContainer (upsert columns, the propagate-delete flag and the schema),
 * plus OriginalSettings and HasTokenListChanged. The event handlers enable or show controls to
 * match checkboxes and the chosen format, fill the date-field list from the schema, and show or
 * hide help panels found by the Tag of the control that raised the event.
 */
using ZALBEFEN.DataSync;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace TelroVan.Controls.Target
{
    public partial class ucDriveOptions : UserControl, ITargetControl
    {
        /// <summary>
        /// Here this is read only by the null check in the token loop of ValidateSettings.
        /// </summary>
        dynamic OriginalSettings
        {
            get;
            set;
        }

        public void ValidateSettings()
        {
            // The upsert column list is lowercased before splitting on commas, so each later
            // lookup compares against a trimmed, lowercased name. This is null when UpserColumns
            // is null.
            string[] columns = TargetContainer.UpserColumns?.ToLower().Split(',');

            if (checkBoxTargetDriveUseField.Checked && comboBoxTargetDriveFieldName.Text.Trim().Length == 0)
            {
                throw new Exception("Please select a datetime field or uncheck the Use Date Field option.");
            }
            //test that proper propagage delete setting is there
            if (checkBoxTargetDriveUseField.Checked && TargetContainer.PropagateDelete)
            {
                if (!columns.Contains(comboBoxTargetDriveFieldName.Text.Trim().ToLower())) throw new Exception("Invalid use of Date Field '" + comboBoxTargetDriveFieldName.Text + "'. When choosing to Propagate Deleted records and selecting a Date Field Identifier, the field must be part of the Upsert Columns or the delete operations will fail.");
            }

            //validate folder and file name tokens
            string fileNameContainer = comboBoxTargetDriveContainer.Text;
            // The container becomes a folder prefix. For example, container "exports" and file
            // name "data_[yyyy].csv" give "exports/data_[yyyy].csv", while an empty container
            // leaves the file name alone.
            string fileName = (fileNameContainer.Trim().Length > 0 ? fileNameContainer.Trim() + "/" : "") + textBoxTargetDriveFileName.Text;
            if (fileName.Trim().Length == 0)
            {
                throw new Exception("Please specify a file name.");
            }
            // The current UTC time fills in the recognised date tokens, so any "[" left afterwards
            // belongs to a token that was not recognised.
            string fname = ZALBEFEN.DataSync.Drive.File.BaseFileWriter.ReplaceDateTokens(fileName, DateTime.UtcNow);

            //test that there are no date tokens left over that are unknown
            if (fname.Contains("["))
            {
                // The rejected name is the one with known date tokens already replaced, so only
                // unknown bracket tokens reach this error.
                throw new Exception("Date token is not valid. Expected: [yyyy],[yy],[mm],[dd],[doy],[dow],[hh],[nn],[ss]");
            }

            //test that propagate delete is handled properly if this flag is enabled
            if (TargetContainer.PropagateDelete)
            {
                // The loop works on a copy so that fname still holds every field token for the
                // schema check that follows.
                string fname2 = fname;
                while (true)
                {
                    string token = ZALBEFEN.DataSync.Drive.File.BaseFileWriter.FindNextToken(fname2);
                    if (token == null) break;
                    if (!columns.Contains(token.Trim().ToLower())) throw new Exception("Invalid use of Token '" + token + "'. When choosing to Propagate Deleted records, all the specified tokens must be part of the Upsert Column as well or the Delete operations will fail.");
                    // Removing the token just checked lets FindNextToken report a different one on
                    // the next pass, and the loop stops once it returns null.
                    fname2 = ZALBEFEN.DataSync.Drive.File.BaseFileWriter.ReplaceToken(fname2, token, "");
                }
            }

            //validate tokens inside of the file name
            while (true)
            {
                string token = ZALBEFEN.DataSync.Drive.File.BaseFileWriter.FindNextToken(fname);
                if (token == null) break;

                // With no original settings and no loaded schema, tokens cannot be checked. A name
                // is rejected only if the token list has changed, and otherwise it passes
                // unchecked. When OriginalSettings exists but the schema does not, tokens are also
                // accepted without a check.
                if (OriginalSettings == null && TargetContainer.SchemaTable == null)
                {
                    if (HasTokenListChanged)
                    {
                        throw new Exception("Tokens cannot be validated because no schema was loaded.");
                    }
                }
                else if (TargetContainer.SchemaTable != null)
                {
                    // Column names match the token without regard to case, so token "OrderDate"
                    // matches a column "orderdate".
                    if (TargetContainer.SchemaTable.Count(c => c.ColumnName.ToLower() == token.Trim().ToLower()) == 0)
                    {
                        throw new Exception("Invalid token detected in file name: {{" + token + "}}");
                    }
                }
                fname = ZALBEFEN.DataSync.Drive.File.BaseFileWriter.ReplaceToken(fname, token, "");
            }
        }

        private void checkBoxTargetDriveKeepShadow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The shadow time value and its timeframe are enabled or disabled together,
                // following the checkbox.
                numericUpDownTargetDriveShadowTime.Enabled = comboBoxTargetDriveShadowTimeframe.Enabled = checkBoxTargetDriveKeepShadow.Checked;
            }
            catch { }
        }

        private void checkBoxTargetDriveUseField_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                comboBoxTargetDriveFieldName.Enabled = checkBoxTargetDriveUseField.Checked;
                if (checkBoxTargetDriveUseField.Checked)
                {
                    if (comboBoxTargetDriveFieldName.Items.Count == 0)
                    {
                        // The list is loaded only when it is empty, so items already filled in
                        // survive toggling the checkbox off and on.
                        RefreshDateColumnsForDriveTarget();
                    }
                }
            }
            catch { }
        }

        private void RefreshDateColumnsForDriveTarget()
        {
            try
            {
                comboBoxTargetDriveFieldName.Items.Clear();

                if (TargetContainer.SchemaTable != null)
                {
                    // The current text is captured so the same field can be selected again after
                    // the list is rebuilt, provided an exact match still exists.
                    string possibleValue = comboBoxTargetDriveFieldName.Text;
                    foreach (var item in TargetContainer.SchemaTable)
                    {
                        // Any type name ending in "datetime", in any case, qualifies. For example,
                        // both "DateTime" and "smalldatetime" are added.
                        if (item.DataType.ToLower().EndsWith("datetime"))
                        {
                            comboBoxTargetDriveFieldName.Items.Add(item.ColumnName);
                        }
                    }
                    if (!string.IsNullOrEmpty(possibleValue))
                    {
                        int index = comboBoxTargetDriveFieldName.FindStringExact(possibleValue);
                        if (index >= 0) comboBoxTargetDriveFieldName.SelectedIndex = index;
                    }
                }
            }
            catch { }
        }

        private void ucDriveOptions_Load(object sender, EventArgs e)
        {

        }

        private void comboBoxTargetDriveFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // JSON and XML share one options panel, and XML also shows its own extra panel.
                // Any format without a match hides every panel.
                panelJsonXmlOptions.Visible = comboBoxTargetDriveFormat.Text.ToLower() == "xml" || comboBoxTargetDriveFormat.Text.ToLower() == "json";
                panelXMLOptions.Visible = comboBoxTargetDriveFormat.Text.ToLower() == "xml";
                panelCSVOptions.Visible = comboBoxTargetDriveFormat.Text.ToLower() == "csv";
                panelParquetOptions.Visible = comboBoxTargetDriveFormat.Text.ToLower() == "parquet";
                // When the Parquet panel first appears with no compression chosen, the first entry
                // is picked so the setting is never left empty.
                if (panelParquetOptions.Visible && comboBoxParquetCompression.SelectedIndex == -1) comboBoxParquetCompression.SelectedIndex = 0;
            }
            catch { }
        }

        /// <summary>
        /// The sender's Tag names the help panel. The first Label that is a direct child sets the
        /// panel's size: for a label 200 wide, 40 high and at top 5, the panel becomes 210 by 55.
        /// Any exception, such as a missing Tag or no panel found, is swallowed.
        /// </summary>
        private void ShowHelp(object sender)
        {
            try
            {
                string htag = ((Control)sender).Tag.ToString();
                var tgt = this.Controls.Find(htag, true)[0];
                Control label = null;
                foreach (var x in tgt.Controls)
                {
                    if (x is System.Windows.Forms.Label)
                    {
                        if (((System.Windows.Forms.Label)x).Parent == tgt)
                        {
                            label = (Control)x;
                            break;
                        }
                    }
                }

                if (label != null)
                {
                    int w = label.Width + 10;
                    int h = label.Height + label.Top + 10;
                    tgt.Size = new Size(w, h);
                    tgt.BringToFront();
                    tgt.Visible = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The help panel is found the same way as in ShowHelp, through the sender's Tag, and
        /// failures are swallowed.
        /// </summary>
        private void HideHelp(object sender)
        {
            try
            {
                string htag = ((Control)sender).Tag.ToString();
                var tgt = this.Controls.Find(htag, true)[0];
                tgt.Visible = false;
            }
            catch
            {
            }

        }
        private void pictureBoxHelpBucket_MouseEnter(object sender, EventArgs e)
        {
            ShowHelp(sender);
        }

        private void pictureBoxHelpBucket_MouseLeave(object sender, EventArgs e)
        {
            HideHelp(sender);
        }

        /// <summary>
        /// The close icon's Tag must name the same panel that the help icon opens.
        /// </summary>
        private void pictureBoxCloseBucketHelp_Click(object sender, EventArgs e)
        {
            HideHelp(sender);
        }

        private void checkBoxSingleItem_CheckedChanged(object sender, EventArgs e)
        {
            // The root name is editable only while the single-item option is unchecked.
            textBoxRootName.Enabled = !checkBoxSingleItem.Checked;
        }
    }
}
