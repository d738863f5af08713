/*
 * Edits the settings of an HTTP target (URI, verb, content type and custom headers) inside a
 * Windows Forms panel that implements ITargetControl. Reading Settings builds a new HttpOptions
 * from the controls' current text. Writing Settings accepts a JSON string, a JObject or an
 * HttpOptions and copies its fields back into the controls. Custom headers are kept as text in a
 * label that is never shown; the headers dialog reads and replaces that text. A function dialog
 * can rewrite the URI using the container's schema columns.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Targets;
using ZALBEFEN.Utilities.Data;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace TelroVan.Controls.Target
{
    public partial class ucHTTPOptions : UserControl, ITargetControl
    {
        private bool _isDeleteMode = false;

        public ucHTTPOptions()
        {
            InitializeComponent();
        }

        public string ConnectionString { get; set; }

        public DataSyncStore SyncStore { get; set; }

        public string TargetType => "http";

        public void SetDeleteMode(bool isDeleteMode)
        {
            _isDeleteMode = isDeleteMode;
        }

        public IParentTarget TargetContainer { get; set; }

        public void RefreshUpsertColumns(string upsertColumns)
        {
            try
            {
            }
            catch
            {
            }
        }

        public bool SupportsBatch => true;

        public int MaxBatchValue => 1000;

        public int DefaultBatchValue => 100;

        public bool SupportsExecTimeout => true;

        public int DefaultExecTimeout => 5;

        public void OnSchemaChanged()
        {
        }

        public void OnConnectionChanged()
        {
        }

        public int ExecTimeout
        {
            get => 0;
            set { }
        }

        public object Settings
        {
            // Each read returns a fresh object, so later edits in the controls do not change an
            // HttpOptions already handed out.
            get
            {
                HttpOptions httpOptions = new HttpOptions();

                httpOptions.HTTPURI = textBoxHttpURI.Text;
                httpOptions.HTTPVerb = comboBoxUpsertVerb.Text;
                httpOptions.HTTPContentType = comboBoxUpsertContentType.Text;
                httpOptions.HTTPHeaders = labelUpsertHeaders.Text;

                return httpOptions;
            }
            // Input is held as dynamic so that all three accepted shapes can end up as HttpOptions
            // and be read the same way below.
            set
            {
                dynamic haveValue = value;

                if (haveValue is string)
                {
                    // An empty string returns early and leaves every control unchanged.
                    if (((dynamic)haveValue).Length == 0)
                    {
                        return;
                    }

                    haveValue = JsonConvert.DeserializeObject<HttpOptions>((string)value);
                }
                else if (haveValue is JObject)
                {
                    haveValue = (haveValue as JObject).ToObject<HttpOptions>();
                }
                else
                {
                    // A null value casts to null and is skipped by the check below; any type other
                    // than string, JObject or HttpOptions throws InvalidCastException.
                    haveValue = (HttpOptions)value;
                }

                if (haveValue != null)
                {
                    textBoxHttpURI.Text = haveValue.HTTPURI.ToString();

                    comboBoxUpsertVerb.Text = haveValue.HTTPVerb;

                    // The content type combo allows free typing, so a value that is not in its
                    // list is still kept.
                    comboBoxUpsertContentType.Text = haveValue.HTTPContentType;

                    labelUpsertHeaders.Text = haveValue.HTTPHeaders;
                }
            }
        }

        public void ValidateSettings()
        {
        }

        /// <summary>
        /// The dialog starts from the current header text; only OK replaces it, and Cancel keeps
        /// the old text. Any exception is swallowed.
        /// </summary>
        private void linkLabelUpsertHeaders_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FormHttpHeaders formHttpHeaders = new FormHttpHeaders();

                formHttpHeaders.HttpHeaders = labelUpsertHeaders.Text;

                if (formHttpHeaders.ShowDialog(this) == DialogResult.OK)
                {
                    labelUpsertHeaders.Text = formHttpHeaders.HttpHeaders;
                }
            }
            catch
            {
            }
        }

        private void comboBoxUpsertVerb_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void pictureBoxFunctionFileName_Click(object sender, EventArgs e)
        {
            try
            {
                SourceColumn[] sourceColumn;

                // A missing schema is passed to the dialog as a null column array rather than an
                // empty one.
                if (this.TargetContainer.SchemaTable == null)
                {
                    sourceColumn = null;
                }
                else
                {
                    sourceColumn = this.TargetContainer.SchemaTable.ToArray();
                }

                // The current URI text is passed as the starting function, and the result replaces
                // the URI only when the dialog returns OK.
                TelroVan.UI.Management.FormAlravioFunction formEnzoFunctions = new TelroVan.UI.Management.FormAlravioFunction(textBoxHttpURI.Text, this.SyncStore, sourceColumn, null, UI.Controls.Other.ucAlravioFunctions.RuntimeDisplayOptions.Simple);

                if (formEnzoFunctions.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxHttpURI.Text = formEnzoFunctions.Function;
                }
            }
            catch
            {
            }
        }
    }
}
