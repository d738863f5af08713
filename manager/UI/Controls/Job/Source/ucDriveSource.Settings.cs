/*
 * Copies the drive source control's form fields to and from a ReaderDriveOptions object. Each read
 * of the getter builds a new options object from the current control values. The setter takes a
 * dynamic value in one of two shapes and fills the controls from it. The first shape has a
 * DriveSourceSettings member holding a JObject, and the second carries the drive fields directly.
 * If the value matches neither shape, every control keeps its current value.
 */
using ZALBEFEN.DataSync.Drive;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Job.Source
{
    public partial class ucDriveSource : UserControl, ISourceControl
    {
        public object Settings
        {
            get
            {
                // Each read returns a new snapshot, so later edits in the form do not change an
                // object that was already returned.
                var setting = new ReaderDriveOptions();
                setting.DriveFileFormat = comboBoxSourceFileFormat.Text;
                setting.DriveFilePattern = comboBoxSourceFilePattern.Text;
                setting.DriveFileContainer = comboBoxPath.Text;
                setting.DriveSchemaFile = textBoxSourceFileSchema.Text;
                setting.DriveSelectedColumns = textBoxSourceFileColumns.Text;
                setting.DriveUpdatedFilesOnly = checkBoxDriveFileTs.Checked;
                setting.DriveIncludeSubfolders = checkBoxDriveFileSubfolders.Checked;
                setting.DriveFolderColumnName = textBoxDriveFileColumnName.Text;
                setting.DriveAddFolderColumn = checkBoxDriveFileColumnName.Checked;
                setting.DriveUseRootPath = checkBoxUseRootPath.Checked;
                setting.DriveRootPath = textBoxDriveReaderRootPath.Text;
                setting.SingleFileProcessing = checkBoxSingleFileProcessing.Checked;
                setting.ExtendedOptions = ExtendedOptions;
                // Archiving is reported only when the checkbox is both enabled and checked, so a
                // checked but disabled box yields false.
                setting.ArchiveOnSuccess = checkBoxArchive.Enabled && checkBoxArchive.Checked;
                setting.ArchiveFolder = textBoxArchiveFolder.Text;

                return setting;
            }
            set
            {
                // Member access is resolved at run time, which lets the two branches below probe
                // values of different shapes.
                dynamic settings = value;

                if (settings != null && settings.DriveSourceSettings != null)
                {
                    // DriveSourceSettings must be a JObject for this cast, and its JSON properties
                    // are mapped onto ReaderDriveOptions by name.
                    var results = ((JObject)settings.DriveSourceSettings).ToObject<ReaderDriveOptions>();
                    comboBoxSourceFileFormat.Text = results.DriveFileFormat;
                    comboBoxSourceFilePattern.Text = results.DriveFilePattern;
                    comboBoxPath.Text = results.DriveFileContainer;
                    textBoxSourceFileSchema.Text = results.DriveSchemaFile;
                    textBoxSourceFileColumns.Text = results.DriveSelectedColumns;
                    checkBoxDriveFileTs.Checked = results.DriveUpdatedFilesOnly;
                    checkBoxDriveFileSubfolders.Checked = results.DriveIncludeSubfolders;
                    textBoxDriveFileColumnName.Text = results.DriveFolderColumnName.ToString();
                    checkBoxDriveFileColumnName.Checked = results.DriveAddFolderColumn;
                    checkBoxUseRootPath.Checked = results.DriveUseRootPath;
                    textBoxDriveReaderRootPath.Text = results.DriveRootPath;
                    checkBoxSingleFileProcessing.Checked = results.SingleFileProcessing;
                    // A missing archive folder is shown as an empty text box rather than null.
                    textBoxArchiveFolder.Text = results.ArchiveFolder ?? "";
                    checkBoxArchive.Checked = results.ArchiveOnSuccess;

                    // Extended options are applied only when present; otherwise the delimiter,
                    // header, width, comment and quoting controls keep their prior values.
                    if (results.ExtendedOptions != null)
                    {
                        comboBoxColumnDelimiter.Text = results.ExtendedOptions.ColumnDelimiters;
                        checkBoxAddHeaderRow.Checked = results.ExtendedOptions.HasHeaderRow;

                        textBoxFieldsWidth.Text = results.ExtendedOptions.FieldWidths;

                        // Tokens are shown comma-separated, so ["#", "//"] appears as "#,//".
                        textBoxCommentTokens.Text = string.Join(",", results.ExtendedOptions.CommentTokens);
                        checkBoxQuotedIdentifiers.Checked = results.ExtendedOptions.QuotedIdentifier;
                    }
                }
                else if (settings != null && settings.DriveFileFormat != null)
                {
                    // In this branch only the eleven core drive fields are read; single-file
                    // processing, archive and extended-option controls are left unchanged.
                    comboBoxSourceFileFormat.Text = settings.DriveFileFormat;
                    comboBoxSourceFilePattern.Text = settings.DriveFilePattern;
                    comboBoxPath.Text = settings.DriveFileContainer;
                    textBoxSourceFileSchema.Text = settings.DriveSchemaFile;
                    textBoxSourceFileColumns.Text = settings.DriveSelectedColumns;
                    checkBoxDriveFileTs.Checked = settings.DriveUpdatedFilesOnly;
                    checkBoxDriveFileSubfolders.Checked = settings.DriveIncludeSubfolders;
                    textBoxDriveFileColumnName.Text = settings.DriveFolderColumnName.ToString();
                    checkBoxDriveFileColumnName.Checked = settings.DriveAddFolderColumn;
                    checkBoxUseRootPath.Checked = settings.DriveUseRootPath;
                    textBoxDriveReaderRootPath.Text = settings.DriveRootPath;
                }
            }
        }
    }
}
