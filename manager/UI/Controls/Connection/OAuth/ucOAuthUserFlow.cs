/*
 * Part of a Windows Forms user control implementing IOAuthControl. It declares the child controls,
 * a slot for OAuth settings, and fields for a local HttpListener with its own thread and port. The
 * constructor builds the designer layout first and then sets the scope-related defaults. Index
 * returns a fixed value, and LastAccessToken is a plain auto-property with no checks.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using ZALBEFEN.DataSync.Http.OAuth;
using Newtonsoft.Json;

namespace TelroVan.UI.Controls.Connection.OAuth {
	public partial class ucOAuthUserFlow : UserControl, IOAuthControl {

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.Button buttonScopes;
		private System.Windows.Forms.Label labelCodeSuccess;
		private System.Windows.Forms.Label labelCodeErr;
		private System.Windows.Forms.TextBox textBoxAccessToken;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Button buttonGetOAuthToken;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxScope;
		private System.Windows.Forms.TextBox textBoxScopeParam;
		private System.Windows.Forms.TextBox textBoxCode;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxCodeParam;
		private System.Windows.Forms.TextBox textBoxRedirect;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox textBoxClientId;
		private System.Windows.Forms.TextBox textBoxRedirectParam;
		private System.Windows.Forms.TextBox textBoxClientIdParam;
		private System.Windows.Forms.Label labelClientId;
		private System.Windows.Forms.Panel panelNoAuthRequired;
		private System.Windows.Forms.TextBox textBoxStep1Message;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Panel panelDetails;
		private System.Windows.Forms.Label labelAdditionalInfo;
		private System.Windows.Forms.Label labelListeningOn;
		private System.Windows.Forms.Label labelAuthURL;
		private System.Windows.Forms.Button buttonShowHideClientId;
		private System.Windows.Forms.Panel panelExtraInfo;
		private PictureBox pictureBoxServiceImg;

		///<value>Contains the current connection settings for non-interactive access.</value>
		private OAuthSettings _settings = null;
		#region setup socket listener and thread variables

		/// <summary>
		/// The listener and its thread start as null, and the port starts at zero, so nothing is
		/// listening when the control is created.
		/// </summary>
		private HttpListener myListener = null;
		private Thread _listenerThread = null;
		private int _randomPort = 0;

		#endregion

		/// <summary>
		/// A single Random instance is kept for the control's lifetime, so repeated draws come from
		/// one sequence instead of from freshly seeded instances.
		/// </summary>
		private Random _random = new Random();

		///<value>to know if the control been loaded by client</value>
		private bool _loaded = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// InitializeComponent runs before the defaults are set, so the designer controls exist
		/// first. Afterwards the delimiter is a single space, scope is optional, there is no scope
		/// reference, selection stays unlocked, and AvailableScopes is an empty array rather than
		/// null.
		/// </summary>
		public ucOAuthUserFlow() {
			InitializeComponent();
			ScopeDelimiter = " ";
			IsScopeOptional = true;
			ScopeHttpRef = null;
			LockScopeSelection = false;
			AvailableScopes = new string[] { };
		}

		/// <summary>
		/// Index
		/// </summary>
		public int Index {
			// This always returns 1, whatever the control's state.
			get {
				return 1;
			}
		}

		/// <summary>
		/// Gets or sets the last access token returned from the authorization.
		/// </summary>
		public string LastAccessToken { get; set; }
	}
}
