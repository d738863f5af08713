/*
 * Converts between the drive-target controls and a settings object. The getter fetches an
 * ITargetFileOperation for the chosen format, copies control values into it and attaches CSV or
 * Parquet extended options. The setter accepts a JSON string or an object, stores it as
 * OriginalSettings, and fills the controls back from it. Both directions use the same timeframe
 * mapping (index 0 is hour, 1 is day, anything else is minute) and the same lowercase format-name
 * test.
 */
using ZALBEFEN.DataSync.Drive.File;
using static ZALBEFEN.DataSync.Dynamic.MessageParser.CSVFlatFileParser;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.Controls.Target
{
    public partial class ucDriveOptions : UserControl, ITargetControl
    {
        public dynamic Settings
        {
            get
            {
                // The lookup uses the format combo's text. If no operation exists for that text,
                // the getter shows an error and returns null, so callers must handle null.
                ITargetFileOperation fileExport = TargetFileOptions.Get(comboBoxTargetDriveFormat.Text);

                if (fileExport == null)
                {
                    MessageBox.Show(this, "File type not implemented: " + comboBoxTargetDriveFormat.Text, "Error");
                    return null;
                }
                fileExport.ContainerName = comboBoxTargetDriveContainer.Text;
                fileExport.DistributionFieldName = comboBoxTargetDriveFieldName.Text;
                fileExport.FileName = textBoxTargetDriveFileName.Text;
                fileExport.UseRuntimeDate = checkBoxTargetDriveUseField.Checked;
                fileExport.UseShadowCopy = checkBoxTargetDriveKeepShadow.Checked;
                // When shadow copy is off, the TTL is 0. Convert.ToInt32 rounds the control's
                // decimal value, so 2.5 becomes 2.
                fileExport.ShadowCopyTTL = checkBoxTargetDriveKeepShadow.Checked ? Convert.ToInt32(numericUpDownTargetDriveShadowTime.Value) : 0;
                fileExport.ShadowCopyFrequency = "";
                if (checkBoxTargetDriveKeepShadow.Checked)
                {
                    // Any index other than 0 or 1 maps to "minute", including -1 when nothing is
                    // selected. The frequency stays empty when shadow copy is off.
                    fileExport.ShadowCopyFrequency = comboBoxTargetDriveShadowTimeframe.SelectedIndex == 0 ? "hour" : comboBoxTargetDriveShadowTimeframe.SelectedIndex == 1 ? "day" : "minute";
                }
                fileExport.SingleRecordPerFile = checkBoxSingleItem.Checked;
                fileExport.RootNodeName = textBoxRootName.Text;
                fileExport.ElementNodeName = textBoxElementName.Text;
                // ExtendedOptions is cleared first, so formats other than csv and parquet carry
                // none. The comparison is case-insensitive, so "CSV" also matches.
                fileExport.ExtendedOptions = null;
                if (comboBoxTargetDriveFormat.Text.ToLower() == "csv")
                {
                    CSVOptions opt = new CSVOptions();
                    opt.ColumnDelimiters = comboBoxColumnDelimiter.Text;
                    // Only the outer whitespace is trimmed. "#, //" gives ["#", " //"], and an
                    // empty box gives one empty token.
                    opt.CommentTokens = textBoxCommentTokens.Text.Trim().Split(',');
                    opt.FieldWidths = textBoxFieldsWidth.Text;
                    opt.FlattenText = checkBoxFlattenText.Checked;
                    opt.HasHeaderRow = checkBoxAddHeaderRow.Checked;
                    opt.QuotedIdentifier = checkBoxQuotedIdentifier.Checked;
                    opt.TrimWhitespace = checkBoxTrimWhitespace.Checked;
                    opt.DateTimeFormat = comboBoxDateTimeFormat.Text;
                    fileExport.ExtendedOptions = opt;
                }
                else if (comboBoxTargetDriveFormat.Text.ToLower() == "parquet")
                {
                    ZALBEFEN.DataSync.Drive.File.ParquetFile.ParquetOptions opt = new ZALBEFEN.DataSync.Drive.File.ParquetFile.ParquetOptions();
                    // Compression is lowercased when saved. The setter puts the stored value back
                    // into the combo as it is.
                    opt.compression = comboBoxParquetCompression.Text.ToLower();
                    fileExport.ExtendedOptions = opt;
                }
                return fileExport;
            }
            set
            {
                dynamic v = value;
                // An empty string leaves the controls unchanged. Any other string is parsed as a
                // JObject before the fields are read.
                if (value is string)
                {
                    if (value?.Length == 0)
                        return;
                    //convert it 
                    v = JsonConvert.DeserializeObject<JObject>(value.ToString());
                }
                else
                {
                    v = value;
                }
                if (v == null)
                    return;


                // OriginalSettings is saved before any control is changed, so it keeps the
                // settings as they were received.
                OriginalSettings = v;
                comboBoxTargetDriveFormat.Text = v.SystemTypeDisplay;
                comboBoxTargetDriveContainer.Text = v.ContainerName.ToString();
                comboBoxTargetDriveFieldName.Text = v.DistributionFieldName.ToString();
                textBoxTargetDriveFileName.Text = v.FileName.ToString();
                // These casts are outside the try block below, so a missing or non-boolean field
                // throws here.
                checkBoxTargetDriveUseField.Checked = (bool)v.UseRuntimeDate;
                checkBoxTargetDriveKeepShadow.Checked = (bool)v.UseShadowCopy;
                // The timeframe and TTL controls are only set when shadow copy is on. Otherwise
                // they keep their previous values.
                if (checkBoxTargetDriveKeepShadow.Checked)
                {
                    if (v.ShadowCopyFrequency?.ToString() == "hour")
                        comboBoxTargetDriveShadowTimeframe.SelectedIndex = 0;
                    else if (v.ShadowCopyFrequency?.ToString() == "day")
                        comboBoxTargetDriveShadowTimeframe.SelectedIndex = 1;
                    else
                        comboBoxTargetDriveShadowTimeframe.SelectedIndex = 2;
                    numericUpDownTargetDriveShadowTime.Value = (int)v.ShadowCopyTTL;
                }

                // A failure here is swallowed. Fields read before the failing one stay set; the
                // rest keep their old values.
                try
                {
                    checkBoxSingleItem.Checked = (bool)v.SingleRecordPerFile;
                    textBoxRootName.Text = v.RootNodeName.ToString();
                    textBoxElementName.Text = v.ElementNodeName.ToString();
                }
                catch { }

                // Extended options are read by casting v to JObject. This path therefore expects
                // the settings to come from JSON.
                if (v.SystemTypeDisplay.ToString().ToLower() == "csv" && v.ExtendedOptions != null)
                {
                    CSVOptions opt = ((JObject)v)["ExtendedOptions"].ToObject<CSVOptions>();
                    comboBoxColumnDelimiter.Text = opt.ColumnDelimiters;
                    // This joins with commas, the reverse of the getter's split: ["#","//"]
                    // becomes "#,//".
                    textBoxCommentTokens.Text = string.Join(",", opt.CommentTokens);
                    textBoxFieldsWidth.Text = opt.FieldWidths;
                    checkBoxFlattenText.Checked = opt.FlattenText;
                    checkBoxAddHeaderRow.Checked = opt.HasHeaderRow;
                    checkBoxQuotedIdentifier.Checked = opt.QuotedIdentifier;
                    checkBoxTrimWhitespace.Checked = opt.TrimWhitespace;
                    comboBoxDateTimeFormat.Text = opt.DateTimeFormat;
                }
                else if (v.SystemTypeDisplay.ToString().ToLower() == "parquet" && v.ExtendedOptions != null)
                {
                    ZALBEFEN.DataSync.Drive.File.ParquetFile.ParquetOptions opt = ((JObject)v)["ExtendedOptions"].ToObject<ZALBEFEN.DataSync.Drive.File.ParquetFile.ParquetOptions>();
                    comboBoxParquetCompression.Text = opt.compression;
                }
            }
        }
    }
}
