/*
 * Builds a Windows Forms user control for entering OAuth2 settings: client ID, redirect, scope,
 * code, bearer and refresh token requests, each with its own fields. The constructor builds the
 * controls, picks a default secret mode and fills the prefill drop-down with the display entries
 * loaded from OAuthListInfo.OAuthList. The HTTP listener, its thread and port fields start unset,
 * and the constructor opens no listener.
 */
using TelroVan.UI.Controls.Connection.OAuth;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection
{
    public partial class ucOAuth2 : UserControl
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox textBoxClientIdParam;
        private Label label6;
        private TextBox textBoxClientId;
        private TextBox textBoxRedirectParam;
        private Label label7;
        private TextBox textBoxRedirect;
        private TextBox textBoxCode;
        private Label label8;
        private TextBox textBoxCodeParam;
        private TextBox textBoxScope;
        private TextBox textBoxScopeParam;
        private Label label9;
        private Button buttonGetOAuthToken;
        private TextBox textBoxAccessToken;
        private Label label11;
        private Label label10;
        private Label label12;
        private TextBox textBoxBearerToken;
        private Label label13;
        private Button buttonGetBearerToken;
        private Label label14;
        private Label label15;
        private TextBox textBoxPayload;
        private Label label16;
        private TextBox textBoxSecret;
        private TextBox textBoxRefreshToken;
        private Label labelRefreshToken;
        private Label labelCodeErr;
        private Label labelCodeSuccess;
        private Label label19;
        private ComboBox comboBoxPrefill;
        private Label label20;
        private Button buttonScopes;
        private TextBox textBoxOAuthServiceURL;
        private TextBox textBoxBearerURL;
        private TextBox textBoxParams;
        private Label label18;
        private Button buttonShowHideClientSecret;
        private Button buttonShowHideBearer;
        private Button buttonRefresh;
        private Label labelDevOnly;
        private Panel panelStep1;
        private TextBox textBoxStep1Message;
        private Label labelListeningOn;
        private TextBox textBoxUserId;
        private CheckBox checkBoxEncodeQuery;
        private CheckBox checkBoxEncodePayload;
        private TabControl tabControlBearer;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TextBox textBoxBearerGrant;
        private Label label17;
        private ComboBox comboBoxBearerVerb;
        private Label label21;
        private ComboBox comboBoxBearerAuth;
        private Label label22;
        private TabPage tabPage3;
        private Label label26;
        private TextBox textBoxRefreshURI;
        private Label label25;
        private ComboBox comboBoxRefreshAuth;
        private TextBox textBoxRefreshGrant;
        private Label label23;
        private Label label24;
        private ComboBox comboBoxRefreshVerb;
        private CheckBox checkBoxRefreshEncodeURI;
        private Label label27;
        private TextBox textBoxRefreshPayload;
        private TextBox textBoxRefreshQuery;
        private Label label28;
        private Label label29;
        private Button buttonRefreshToken;
        private ComboBox comboBoxSecretMode;
        private Panel panelHelpRootPath;
        private Panel panel3;
        private PictureBox pictureBoxCloseCache;
        private Label label30;
        private Label label31;
        private PictureBox pictureBoxHelpParams;



        private HttpListener myListener = null;
        private Thread _listenerThread = null;
        private int _randomPort = 0;

        /// <summary>
        /// One Random per control instance, created with the field initializers before the
        /// constructor body runs.
        /// </summary>
        Random _random = new Random();

        #region "Public Exposures"



        private object _selectedOAuthSettings = null;
        #endregion

        private IContainer components = null;

        public ucOAuth2()
        {
            InitializeComponent();
            // Selects the second item of the secret-mode list. This runs outside the try, so if
            // InitializeComponent gave that combo box fewer than two items, the constructor itself
            // would throw.
            comboBoxSecretMode.SelectedIndex = 1;
            // Any exception while loading the prefill entries is swallowed, so the control still
            // opens. If the failure comes after Clear, the drop-down is left empty rather than
            // partly filled, because AddRange only runs after the whole loop succeeds.
            try
            {
                // When the source list is null, the drop-down keeps whatever items the designer
                // gave it, since Clear is skipped.
                if (OAuthListInfo.OAuthList != null)
                {
                    comboBoxPrefill.Items.Clear();
                    // Entries are collected in a list first and added in one AddRange call, so a
                    // failure partway through the loop adds nothing.
                    List<OAuthDisplay> l = new List<OAuthDisplay>();
                    foreach (var i in OAuthListInfo.OAuthList)
                    {
                        // The result of Load is cast directly. A result that is not an
                        // OAuthDisplay raises an InvalidCastException, which the empty catch below
                        // absorbs.
                        var ii = (OAuthDisplay)OAuthDisplay.Load(i);
                        // Null and hidden entries are skipped. For example, five source entries
                        // with one hidden and one loading as null leave three items in the
                        // drop-down.
                        if (ii == null || ii.Hidden)
                            continue;
                        l.Add(ii);
                    }
                    comboBoxPrefill.Items.AddRange(l.ToArray());
                }

            }
            catch { }

        }
    }
}
