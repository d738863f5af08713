/*
 * Core of the bearer-token wizard page: it declares the designer-built controls, the
 * tokens-obtained event and the state shared by the other parts of ucBearerToken. The constructor
 * builds the controls, then picks a starting entry in each list. The Settings property stores its
 * object in _settings and fills the boxes from it, and its getter writes the boxes back into that
 * same object. AutoStartBearerCall reads _tokenCallCompletedSuccessfully to decide whether to
 * fetch a token on its own.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Http.OAuth;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.OAuth
{
    public partial class ucBearerToken : UserControl, IOAuthControl
    {
        /// <summary>
        /// The Settings getter and setter read and write most of these boxes, combo boxes and check
        /// boxes, so renaming or removing one must be matched there.
        /// </summary>
        private TabControl tabControlBearer;
        private TabPage tabPage1;
        private PictureBox pictureBoxHelpParams;
        private ComboBox comboBoxSecretMode;
        private Label label14;
        private CheckBox checkBoxEncodePayload;
        private Button buttonGetBearerToken;
        private CheckBox checkBoxEncodeQuery;
        private Label label13;
        private TextBox textBoxSecret;
        private TextBox textBoxBearerToken;
        private TextBox textBoxUserId;
        private Label label15;
        private Label labelBearerPayload;
        private TextBox textBoxPayload;
        private Button buttonRefresh;
        private Button buttonShowHideBearer;
        private Label labelRefreshToken;
        private Button buttonShowHideClientSecret;
        private TextBox textBoxRefreshToken;
        private TextBox textBoxBearerQuery;
        private TextBox textBoxBearerURL;
        private Label label18;
        private TabPage tabPage3;
        private Button buttonRefreshToken;
        private Label label29;
        private CheckBox checkBoxRefreshEncodeURI;
        private Label labelRefreshPayload;
        private TextBox textBoxRefreshPayload;
        private TextBox textBoxRefreshQuery;
        private Label label28;
        private Label label26;
        private TextBox textBoxRefreshURI;
        private Label label25;
        private ComboBox comboBoxRefreshAuth;
        private TextBox textBoxRefreshGrant;
        private Label label23;
        private Label label24;
        private ComboBox comboBoxRefreshVerb;
        private ComboBox comboBoxBearerAuth;
        private Label label22;
        private Label label17;
        private ComboBox comboBoxBearerVerb;
        private Label label21;
        private TextBox textBoxBearerGrant;
        private Panel panelHelpRootPath;
        private Panel panel3;
        private PictureBox pictureBoxCloseCache;
        private Label label30;
        private Label label31;
        private Panel panelRefreshDetails;
        private Label label2;
        private CheckBox checkBoxRefreshEncodePayload;
        private Label labelNoRefreshToken;
        private PictureBox pictureBoxBearerTokenURIParameters;
        private Panel panelURIParameters;
        private Panel panel2;
        private PictureBox pictureBox2;
        private Label label1;
        private Label label3;
        private PictureBox pictureBoxUserIdRequired;
        private Button buttonCopyBearer;
        private Button buttonCopyRefresh;
        private Panel panelTokens;
        internal Label labelInfo;
        private PictureBox pictureBoxServiceImg;

        /// <summary>
        /// Stays null until a handler subscribes, so raising it needs a null check.
        /// </summary>
        public event OnBearerTokensObtainedDelegate OnBearerTokensObtained;

        private IContainer components = null;

        public ucBearerToken()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the combo boxes only exist once it has run.
            // Setting SelectedIndex throws ArgumentOutOfRangeException if a list holds fewer items
            // than the index given.
            comboBoxBearerVerb.SelectedIndex = 0;
            comboBoxBearerAuth.SelectedIndex = 0;
            // Secret mode starts on its second entry, while the other lists start on their first.
            comboBoxSecretMode.SelectedIndex = 1;
            comboBoxRefreshVerb.SelectedIndex = 0;
            comboBoxRefreshAuth.SelectedIndex = 0;
        }

        /// <summary>
        /// Shared by the Settings getter and setter. It must be assigned before AutoStartBearerCall
        /// runs, since that method reads Settings.OAuthConfig and the getter returns null until
        /// then.
        /// </summary>
        private OAuthSettings _settings = null;

        /// <summary>
        /// Once this is true, AutoStartBearerCall skips filling the secret and message and makes no
        /// automatic token call.
        /// </summary>
        private bool _tokenCallCompletedSuccessfully = false;

        /// <summary>
        /// Fixed position of this page in the wizard. With IsLastPage true and GetNextControl
        /// returning null, the wizard has no page after this one.
        /// </summary>
        public int Index => 2;
    }
}
