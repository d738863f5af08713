/*
 * A WinForms user control that receives a sync store and a user-settings object from its host,
 * keeps them in late-bound fields, and runs a one-time setup when it first loads. It also exposes
 * events that the host can subscribe to for data, settings and connection exchanges. The
 * constructor builds the child controls, keeps both objects, and enables the connection panel only
 * when a sync store was given. On load, the control disables itself, clears the headers, calls the
 * expand handler, refreshes the list and hides quick setup. It then re-enables itself, calls the
 * expand handler again, and sets a flag so that later loads skip all of this.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Web;
using System.Net.Http;
using System.Net.Http.Headers;
using static System.Net.Mime.MediaTypeNames;

namespace TelroVan.UI.Controls.Components
{
    public partial class ucMarketPlace : UserControl
    {
        private Color selectedColor = Color.OrangeRed;
        private Color deselectedColor = Color.Gray;
        private Color highlightedColor = Color.DeepSkyBlue;

        private dynamic _connection = null;
        /// <summary>
        /// Because these fields are dynamic, every member used on them is resolved at run time. A
        /// member the passed object lacks throws a RuntimeBinderException when the line runs, not
        /// at compile time.
        /// </summary>
        private dynamic _syncStore = null;
        private dynamic _userSettings = null;

        public event OnDataReadyDelegate OnDataReady;

        public event OnSaveSettingsDelegate OnSaveSettings;

        public event OnGetConnectionDelegate OnGetConnection;

        public event OnGetSelectedConnectionDelegate OnGetSelectedConnection;

        public event OnSetSelectedConnectionDelegate OnSetSelectedConnection;

        public string JobKeyName { get; set; }

        /// <summary>
        /// The private setters mean only this class can change these values, while the host can
        /// read them.
        /// </summary>
        public string LastSelectedComponentName { get; private set; }
        public string LastSelectedConnectionString { get; private set; }
        public string LastSelectedRequestName { get; private set; }

        /// <summary>
        /// This is set on both the success path and the failure path of the first load, so a failed
        /// load is never retried by a later Load event.
        /// </summary>
        public bool _loaded = false;
        /// <summary>
        /// Either argument may be null. A null syncStore leaves the connection panel disabled, and
        /// a null userSettings makes SaveDirectorySettings do nothing.
        /// </summary>
        public ucMarketPlace(object syncStore, object userSettings)
        {

            // This has to run before any child control is touched, because panelConnection is
            // created here; setting its Enabled state earlier would throw a
            // NullReferenceException.
            InitializeComponent();

            _syncStore = syncStore;
            _userSettings = userSettings;

            panelConnection.Enabled = _syncStore != null;

            try
            {
            }
            catch
            {

            }

        }

        /// <summary>
        /// This stores the folder into Settings.DefaultOpenAPIFolder and then calls Save. The
        /// assignment must come first so that the persisted settings include the new folder. It
        /// does nothing when no settings object was supplied.
        /// </summary>
        private void SaveDirectorySettings(string directory)
        {
            if (_userSettings != null)
            {
                _userSettings.Settings.DefaultOpenAPIFolder = directory;
                _userSettings.Save();
            }
        }

        private void ucMarketPlace_Load(object sender, EventArgs e)
        {
            try
            {
                if (!_loaded)
                {
                    // The file dialog starts in the process's current working directory as it is
                    // at first load, not in any folder saved through SaveDirectorySettings.
                    openFileDialog.InitialDirectory = Environment.CurrentDirectory;

                    // The control stays disabled from here until the list refresh finishes. It is
                    // re-enabled below, or in the catch block if any step throws.
                    Enabled = false;

                    HttpHeaders = "";

                    // The expand handler is called here and again after the refresh, with the same
                    // sender and arguments. Editing one call without the other changes the state
                    // the control is left in after loading.
                    pictureBoxExpand_Click(sender, e);

                    RefreshList(false);

                    // RefreshList hides the loading panel, or shows its error there; the
                    // quick-setup panel is hidden after the list refresh.
                    panelQuickSetup.Visible = false;

                    Enabled = true;

                    pictureBoxExpand_Click(sender, e);

                    _loaded = true;

                }
            }
            catch (Exception ex)
            {
                // If any step throws, the control is still re-enabled so it is not left unusable.
                // The exception message replaces the loading text, and the flag is set so the
                // setup does not run again.
                Enabled = true;
                labelLoading.Text = ex.Message;
                _loaded = true;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelComponents;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panelComponentInfo;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.CheckBox checkBoxIncludePreview;
        private System.Windows.Forms.Panel panelLoading;
        private System.Windows.Forms.Label labelLoading;
        private System.Windows.Forms.Label labelComponentName;
        private System.Windows.Forms.TextBox textBoxDesc;
        private System.Windows.Forms.Panel panelUpgradeReq;
        private System.Windows.Forms.Label labelUpgradeReq;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panelQuickSetup;
        private System.Windows.Forms.Panel panelConnection;
        private System.Windows.Forms.Label labelConnection;
        private System.Windows.Forms.Panel panelConnectionList;
        private System.Windows.Forms.Panel panelSourceURI;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxGetRequest;
        private System.Windows.Forms.DataGridView dataGridViewResult;
        private System.Windows.Forms.Panel panelResult;
        private System.Windows.Forms.Panel panelParameters;
        private System.Windows.Forms.SplitContainer splitContainerSettings;
        private System.Windows.Forms.Panel panelOptions;
        /// <summary>
        /// Unlike the other child controls, this combo box and comboBoxUpsertContentType are
        /// internal, so other types in the same assembly can read or set them directly.
        /// </summary>
        internal System.Windows.Forms.ComboBox comboBoxUpsertVerb;
        private System.Windows.Forms.TextBox textBoxHttpURI;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxMessagingContentCol;
        internal System.Windows.Forms.ComboBox comboBoxUpsertContentType;
        private System.Windows.Forms.ComboBox comboBoxRootPath;
        private System.Windows.Forms.PictureBox pictureBoxExpand;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelTopBar;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Panel panelAPIMenu;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButtonPaste;
        private System.Windows.Forms.TabControl tabControlRequest;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel panelRequestBody;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.ListView listViewHeaders;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private System.Windows.Forms.Panel panelConnectionName;
        private System.Windows.Forms.LinkLabel linkLabelAdd;
        private System.Windows.Forms.TextBox textBoxValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxKeyName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelNoParameters;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.RichTextBox richTextBoxRawResponse;
        private System.Windows.Forms.PictureBox pictureBoxHelpCache;
        private System.Windows.Forms.Panel panelHelpCache;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictureBoxCloseCache;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button buttonRefreshData;
        private System.Windows.Forms.TabControl tabControlPayload;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.RichTextBox richTextBoxPayloadDocumentation;
        private System.Windows.Forms.RichTextBox richTextBoxPayload;
        private System.Windows.Forms.CheckBox checkBoxIncludeBytes;

    }
}
