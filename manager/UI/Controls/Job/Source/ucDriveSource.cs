/*
 * Provides the editor for a file-based "drive" job source. It turns the user's path, pattern,
 * schema, column and CSV settings into an ISourceFile through SourceFileManager.Get and previews
 * the result as a DataTable. InitializeUI reads the resolved connection settings as JSON to fill
 * the file-pattern suggestions. GetPreviewData substitutes parameter placeholders, rejects any
 * that stay unresolved, and records the previewed columns in SourceColumns. SyncStore must be
 * assigned before either method runs, since both resolve the connection string through it; SQL,
 * CDC and dynamic-parameter members return fixed values.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive.File;
using static ZALBEFEN.DataSync.Dynamic.MessageParser.CSVFlatFileParser;
using ZALBEFEN.DataSync.Sources;
using ZALBEFEN.DataSync.Sources.Engines;
using ZALBEFEN.DataSync.Transformation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Job.Source {
   public partial class ucDriveSource : UserControl, ISourceControl {

      private System.Windows.Forms.TextBox textBoxDriveReaderRootPath;
      private System.Windows.Forms.CheckBox checkBoxUseRootPath;
      private System.Windows.Forms.ComboBox comboBoxSourceFileFormat;
      private System.Windows.Forms.Label label23;
      private System.Windows.Forms.TextBox textBoxDriveFileColumnName;
      private System.Windows.Forms.CheckBox checkBoxDriveFileColumnName;
      private System.Windows.Forms.CheckBox checkBoxDriveFileSubfolders;
      private System.Windows.Forms.CheckBox checkBoxDriveFileCompressed;
      private System.Windows.Forms.CheckBox checkBoxDriveFileTs;
      private System.Windows.Forms.LinkLabel linkLabelPickSourceFileColumns;
      private System.Windows.Forms.Label label22;
      private System.Windows.Forms.TextBox textBoxSourceFileColumns;
      private System.Windows.Forms.Label label21;
      private System.Windows.Forms.Label label20;
      private System.Windows.Forms.TextBox textBoxSourceFileSchema;
      private System.Windows.Forms.Label label19;
      private System.Windows.Forms.Label label18;
      private System.Windows.Forms.ComboBox comboBoxSourceFilePattern;
      private System.Windows.Forms.Label labelDriveFileName;
      private System.Windows.Forms.LinkLabel linkLabelPickSchema;
      private System.Windows.Forms.OpenFileDialog openFileDialog1;
      private System.Windows.Forms.CheckBox checkBoxSingleFileProcessing;
      private System.Windows.Forms.PictureBox pictureBoxHelpRootPath;
      private System.Windows.Forms.Panel panelHelpRootPath;
      private System.Windows.Forms.Panel panel3;
      private System.Windows.Forms.PictureBox pictureBoxCloseCache;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Panel panelCSVOptions;
      private System.Windows.Forms.CheckBox checkBoxAddHeaderRow;
      private System.Windows.Forms.ComboBox comboBoxColumnDelimiter;
      private System.Windows.Forms.Label label8;
      private System.Windows.Forms.Label labelColumnDelimiter;
      internal System.Windows.Forms.TextBox textBoxFieldsWidth;
      private System.Windows.Forms.Label label7;
      private System.Windows.Forms.Label label9;
      internal System.Windows.Forms.TextBox textBoxCommentTokens;
      private System.Windows.Forms.Label label6;
      private System.Windows.Forms.CheckBox checkBoxQuotedIdentifiers;
      private System.Windows.Forms.Label labelPath;
      private System.Windows.Forms.ComboBox comboBoxPath;
      internal System.Windows.Forms.Button buttonSelectPath;
      private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
      private System.Windows.Forms.LinkLabel linkLabelViewRaw;
      private System.Windows.Forms.CheckBox checkBoxArchive;
      private System.Windows.Forms.TextBox textBoxArchiveFolder;
      internal System.Windows.Forms.Button buttonArchiveFolder;

      private string _connectionString = null;

      private System.ComponentModel.IContainer components = null;

      public ucDriveSource() {
         InitializeComponent();
         // Starts empty so readers of SourceColumns get an empty list, not null, before the first
         // preview.
         SourceColumns = new List<DataColumn>();
      }
      public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownSourceFields {
         get;
         set;
      }
      public ZALBEFEN.Utilities.Data.SourceColumn[] LastKnownParameterFields {
         get;
         set;
      }


      /// <summary>
      /// Change data capture is not offered for this source, so CDCSettings reads null and ignores
      /// assignments.
      /// </summary>
      public bool IsCDCReplication {
         get { return false; }
      }

      public object CDCSettings {
         get {
            return null;
         }
         set {
         }
      }

      public string InternalName => "drive";
      /// <summary>
      /// A file source has no query text: the getter always returns an empty string and the setter
      /// discards the value.
      /// </summary>
      public string SourceSQL {
         get {
            return "";
         }
         set {
         }
      }

      /// <summary>
      /// Always false, and the setter discards the value, matching the empty SourceSQL.
      /// </summary>
      public bool IsSourceSELECT {
         get {
            return false;
         }
         set {
         }
      }

      public string UpsertColumns {
         get;
         set;
      }



      public event OnSchemaDirtyDelegate OnSchemaDirty;
      public event OnDataReadyDelegate OnDataReady;


      /// <summary>
      /// Replaced wholesale by each GetPreviewData call, from the columns of the returned table.
      /// </summary>
      public List<DataColumn> SourceColumns { get; internal set; }

      /// <summary>
      /// Dereferenced without a null check in GetPreviewData; InitializeUI swallows the failure
      /// instead.
      /// </summary>
      public DataSyncStore SyncStore { get; set; }

      public bool CanApplyMaxCount => true;

      /// <summary>
      /// No detailed schema is produced; callers receive null.
      /// </summary>
      public DataTable GetDetailedSchema() {
         return null;
      }

      /// <summary>
      /// Dynamic parameters are not supported, so SetDynamicParameters below does nothing.
      /// </summary>
      public bool SupportsDynamicParameters {
         get {
            return false;
         }
      }

      public void SetDynamicParameters(DynamicParameter parameters) {
      }

      /// <summary>
      /// Previews with no parameter row and no dynamic parameter.
      /// </summary>
      public DataTable GetPreviewData(int maxRows) {
         return GetPreviewData(maxRows, null, null);
      }

      public DataTable GetPreviewData(int maxRows, DataRow dataRowParams, DynamicParameter dynamicParameter) {
         string DC = SyncStore.ResolveConnectionString(ConnectionString);
         // Placeholders in the four text settings are replaced from the parameter row before use;
         // a placeholder with no matching value is left in the text.
         string pattern = TxManager.ReplaceParametersWithValues(comboBoxSourceFilePattern.Text, dataRowParams);
         string schema = TxManager.ReplaceParametersWithValues(textBoxSourceFileSchema.Text, dataRowParams);
         string columnsspec = TxManager.ReplaceParametersWithValues(textBoxSourceFileColumns.Text, dataRowParams);
         string search = TxManager.ReplaceParametersWithValues(textBoxDriveReaderRootPath.Text, dataRowParams);

         // Any "{{@param." token still present means the row lacked that parameter. Lower-casing
         // also catches forms such as "{{@PARAM.Region}}". The checks run in the order pattern,
         // schema, columns, root path, and the first failure colours its control and throws, so
         // only one control is marked per call.
         if (pattern.ToLower().Contains("{{@param.")) {
            comboBoxSourceFilePattern.BackColor = Color.Salmon;
            throw new Exception("Dynamic Parameter not found in source parameter data.");
         }

         if (schema.ToLower().Contains("{{@param.")) {
            textBoxSourceFileSchema.BackColor = Color.Salmon;
            throw new Exception("Dynamic Parameter not found in source parameter data.");
         }

         if (columnsspec.ToLower().Contains("{{@param.")) {
            textBoxSourceFileColumns.BackColor = Color.Salmon;
            throw new Exception("Dynamic Parameter not found in source parameter data.");
         }

         if (search.ToLower().Contains("{{@param.")) {
            textBoxDriveReaderRootPath.BackColor = Color.Salmon;
            throw new Exception("Dynamic Parameter not found in source parameter data.");
         }

         // The substituted pattern, schema, column list and root path are passed, but the path
         // combo, format and file-name column text go in unsubstituted, together with the CSV
         // options from ExtendedOptions.
         ISourceFile sourceInfo = SourceFileManager.Get(DC
            , comboBoxPath.Text, comboBoxSourceFileFormat.Text, pattern
            , schema, columnsspec
            , checkBoxDriveFileTs.Checked, checkBoxDriveFileSubfolders.Checked, checkBoxDriveFileColumnName.Checked, textBoxDriveFileColumnName.Text,checkBoxUseRootPath.Checked, search
            , this.ExtendedOptions);

         // The subfolder and file-name-column settings are passed to the preview as well as to
         // SourceFileManager.Get.
         var rs = sourceInfo.PreviewData(maxRows, checkBoxDriveFileSubfolders.Checked, checkBoxDriveFileColumnName.Checked, textBoxDriveFileColumnName.Text,true,true);

         // A null preview resets SourceColumns to an empty list, so it is never left holding
         // columns from an earlier preview.
         if( rs != null ) 
            this.SourceColumns = rs.Columns.Cast<DataColumn>().ToList();
         else 
            this.SourceColumns = new List<DataColumn>();

         return rs;
      }

      public void InitializeUI() {
         string DC = "";

         try {
            // With no format chosen, the first entry becomes the default; if the list is empty
            // this throws and the catch skips the rest.
            if (comboBoxSourceFileFormat.Text == "") comboBoxSourceFileFormat.SelectedIndex = 0;

            string DCSource = SyncStore.ResolveConnectionString(this.ConnectionString);
            // The resolved connection string is expected to be JSON; text that fails to parse
            // lands in the empty catch, leaving the pattern suggestions as they were.
            dynamic JSettings = Newtonsoft.Json.JsonConvert.DeserializeObject(DCSource);
            // The null-conditional makes a missing "service" compare as null, so such settings
            // fall to the else branch. Either "localpath" or "ftp", in any letter case, gets the
            // four wildcard suggestions; any other service clears them.
            if (JSettings.service?.ToString().ToLower() == "localpath"
               || JSettings.service?.ToString().ToLower() == "ftp") {
               comboBoxSourceFilePattern.Items.Clear();
               comboBoxSourceFilePattern.Items.Add("*.parquet");
               comboBoxSourceFilePattern.Items.Add("*.xml");
               comboBoxSourceFilePattern.Items.Add("*.json");
               comboBoxSourceFilePattern.Items.Add("*.csv");
            } else comboBoxSourceFilePattern.Items.Clear();

            DC = JSettings.displayConnectionString.ToString();
         } catch { } finally {
            // Runs on success and after a swallowed exception alike, so the path suggestions are
            // always emptied.
            comboBoxPath.Items.Clear();
         }
      }

      public dynamic ExtendedOptions {
         get {

            // Without CSV options the property returns null, and SourceFileManager.Get receives
            // null.
            if (this.HasCSVOptions) {
               CSVOptions OP = new CSVOptions();
               OP.ColumnDelimiters = comboBoxColumnDelimiter.Text;
               OP.HasHeaderRow = checkBoxAddHeaderRow.Checked;
               OP.FieldWidths = textBoxFieldsWidth.Text;
               // Tokens are split on commas after trimming only the whole text. For " #, // " the
               // result is "#" and " //", with the inner space kept; empty text yields one
               // empty-string token.
               OP.CommentTokens = textBoxCommentTokens.Text.Trim().Split(',');
               OP.QuotedIdentifier = this.checkBoxQuotedIdentifiers.Checked;

               return OP;
            }

            return null;
         }
      }

   }
}
