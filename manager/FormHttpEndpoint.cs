/*
 * Holds the controls and state of a Windows Forms dialog for editing connection settings: a
 * service address, key name and value, authentication mode, call and kilobyte limits with their
 * time windows, a session request (verb, address, content type, payload) and a security-token
 * option. The constructor runs the designer setup first and then puts the authentication-mode
 * combo box and both limit-window combo boxes on their first entry. The view-only flag starts
 * false and the sync store starts null until other code assigns them.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Schema ;
using System.Xml.XPath ;
using System.Xml.Xsl ;
using System.Security.Cryptography ;
using ZALBEFEN.DataSync ; 

using System.Net.Http;

using System.Windows.Forms.DataVisualization.Charting;

namespace TelroVan
{
	public partial class FormHttpEndpoint : System.Windows.Forms.Form
	{
		/// <summary>
		/// Unlike most controls here, labelInfo is internal, so other code in the same assembly can
		/// reach it directly. The same holds for buttonOK, comboBoxSessionContentType,
		/// comboBoxSessionVerb, buttonConnect and buttonHelp.
		/// </summary>
		internal System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Panel panelConnectionName;
		private System.Windows.Forms.TextBox textBoxConnectionName;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel panelSystemType;
		private System.Windows.Forms.Label labelServiceURI;
		private System.Windows.Forms.Panel panelAPIKey;
		private System.Windows.Forms.TextBox textBoxParamKey;
		private System.Windows.Forms.Label labelKeyValue;
		private System.Windows.Forms.TextBox textBoxParamName;
		private System.Windows.Forms.Label labelKeyName;
		private System.Windows.Forms.CheckBox checkBoxSendAsQueryString;
		private System.Windows.Forms.TextBox textBoxURI;
		private System.Windows.Forms.Panel panelAuthentication;
		private System.Windows.Forms.ComboBox comboBoxAuthMode;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panelBottom;
		internal System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonShowHide1;
		private System.Windows.Forms.CheckBox checkBoxBase64;
		private System.Windows.Forms.Panel panelThrottling;
		private System.Windows.Forms.ComboBox comboBoxCallsWindow;
		private System.Windows.Forms.CheckBox checkBoxCallsLimit;
		private System.Windows.Forms.TextBox textBoxMaxCalls;
		private System.Windows.Forms.TextBox textBoxMaxKB;
		private System.Windows.Forms.CheckBox checkBoxKBLimit;
		private System.Windows.Forms.ComboBox comboBoxKBWindow;
		private System.Windows.Forms.LinkLabel linkLabelOAuthToken;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel panelCustom;
		private System.Windows.Forms.Label label3;
		internal System.Windows.Forms.ComboBox comboBoxSessionContentType;
		private System.Windows.Forms.Label label6;
		internal System.Windows.Forms.ComboBox comboBoxSessionVerb;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxPayload;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.CheckBox checkBoxCallRateBursting;
		private System.Windows.Forms.CheckBox checkBoxKBRateBursting;
		private System.Windows.Forms.NumericUpDown numericUpDownCallUnits;
		private System.Windows.Forms.NumericUpDown numericUpDownKBUnits;
		private System.Windows.Forms.LinkLabel linkLabelJWT;
		private System.Windows.Forms.CheckBox checkBoxSecurityToken;
		private System.Windows.Forms.Panel panelSecurityToken;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.RadioButton radioButtonSecurityTokenQuery;
		private System.Windows.Forms.RadioButton radioButtonSendAuthHeader;
		private System.Windows.Forms.Button buttonShowHidePayload;
		private Label label13;
		private ComboBox comboBoxResponseNode;
		private Label label12;
		private ComboBox comboBoxSecurityHTTPParameter;

		/// <summary>
		/// Field initializers run before the constructor body, so this flag is already false when
		/// InitializeComponent and the index assignments run.
		/// </summary>
		private bool _viewOnly = false ; 
		private System.Windows.Forms.ComboBox comboBoxSessionURI;
		private System.Windows.Forms.LinkLabel linkLabelCopyToken;
		private System.Windows.Forms.LinkLabel linkLabelCopyRefreshOAuth;
		private System.Windows.Forms.PictureBox pictureBoxUrlError;
		internal System.Windows.Forms.Button buttonConnect;
		internal System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonMarketConnect;
		private System.Windows.Forms.LinkLabel linkLabelDisconnect;
		private PictureBox pictureBoxSvcLogo;
		private ComboBox comboBoxSecurityAuthScheme;
		private Label label1;
		/// <summary>
		/// Starts null, so any code that reads it before it is assigned must allow for null.
		/// </summary>
		private DataSyncStore _syncStore = null ;

		/// <summary>
		/// Designer container for components; it stays null until something assigns it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormHttpEndpoint()
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();
			// These assignments must come after InitializeComponent, since the combo boxes are
			// used here. Setting SelectedIndex to 0 needs at least one item in each list, or
			// WinForms throws ArgumentOutOfRangeException. Changing the index also raises
			// SelectedIndexChanged, so any handler attached by then runs during construction.
			this.comboBoxAuthMode.SelectedIndex = 0; 
			this.comboBoxCallsWindow.SelectedIndex = 0; 
			this.comboBoxKBWindow.SelectedIndex = 0;
		}
	}
}
