/*
 * Provides a WinForms panel for editing an FTP, FTPS or SFTP connection and turns its fields into
 * a JSON connection string and back. The URI box and the folder combo box stay split: a URI typed
 * with a path has that path moved into the folder box, and ConnectionString joins them again. The
 * folder drop-down and the Create link each open a connection built from that same JSON, to list
 * folders or to create one. TextChanged handlers enable or disable the dependent inputs: the SSH
 * panel, the key path and the passphrase. The _ignore flag stops the URI handler from acting on
 * the change it makes itself.
 */
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;
using TelroVan.Management;
using TelroVan.Properties;
using TelroVan.Stores.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Connection.Stores
{
    public class ucFTPStore : UserControl, IStoreControl
    {
        /// <summary>
        /// Written to the JSON under both store and service, and returned by InternalName.
        /// </summary>
        public const string _INTERNAL_NAME_ = "ftp";
        /// <summary>
        /// Written to the JSON as name, and returned by ComponentName.
        /// </summary>
        public const string _FRIENDLY_NAME_ = "FTP Site";

        private LinkLabel linkLabelCreateIfNeeded;
        private Label label3;
        private TextBox textBoxURI;
        private Label label6;
        private Button button1;
        private TextBox textBoxPassword;
        private Label label1;
        private TextBox textBoxUserId;
        private Label label2;
        private CheckBox checkBoxPassive;
        private CheckBox checkBoxIgnoreSSLError;
        private ComboBox comboBoxContainer;
        private Panel panelSFTP;
        private Label label4;
        private TextBox textBoxHostKeyFingerprint;
        private Button buttonHKFP;
        private ComboBox comboBoxHostKeyType;
        private Label label5;
        private TextBox textBoxPKPath;
        private Label label7;
        private Button buttonPassphrase;
        private TextBox textBoxPKPassphrase;
        private Label label8;
        private Label label9;
        private NumericUpDown numericUpDownPort;
        private Label label10;
        private Label label11;
        private Label label12;
        /// <summary>
        /// True while textBoxURI_TextChanged is rewriting the URI box, so that the nested
        /// TextChanged call it raises returns without splitting again.
        /// </summary>
        private bool _ignore = false;
        private IContainer components = null;

        public ucFTPStore()
        {
            InitializeComponent();
        }

        public string ComponentName
        {
            get { return _FRIENDLY_NAME_; }
        }

        public string InternalName
        {
            get { return _INTERNAL_NAME_; }
        }

        public DataSyncStore SyncStore { get; set; }

        public string ConnectionString
        {
            get
            {
                string fullURI = textBoxURI.Text.Trim() + (textBoxURI.Text.Trim().EndsWith("/") ? "" : "/") + (comboBoxContainer.Text.Trim().StartsWith("/") ? comboBoxContainer.Text.Trim().Substring(1) : comboBoxContainer.Text.Trim());

                // uri and fullURI hold the same joined path. The setter reads uri back and splits
                // it again in textBoxURI_TextChanged.
                var fi = new
                {
                    store = _INTERNAL_NAME_,
                    service = _INTERNAL_NAME_,
                    name = _FRIENDLY_NAME_,
                    uri = fullURI,
                    fullURI = fullURI,
                    userId = textBoxUserId.Text,
                    password = textBoxPassword.Text,
                    passive = checkBoxPassive.Checked,
                    ignoreSSLErrors = checkBoxIgnoreSSLError.Checked,
                    portNumber = (int)numericUpDownPort.Value,
                    sshHostKeyType = comboBoxHostKeyType.Text,
                    sshHostKeyFingerprint = textBoxHostKeyFingerprint.Text,
                    sshPrivateKeyPath = textBoxPKPath.Text,
                    sshPrivateKeyPassphrase = textBoxPKPassphrase.Text
                };

                // The property names here are the ones the setter below and the Create link read
                // back.
                return JsonConvert.SerializeObject(fi);
            }
            set
            {
                dynamic fi = JsonConvert.DeserializeObject(value);
                // A missing uri makes fi.uri null, and calling ToString on it throws. Assigning
                // this text raises textBoxURI_TextChanged, which moves any path into the folder
                // box.
                textBoxURI.Text = fi.uri.ToString();
                textBoxUserId.Text = fi.userId;
                textBoxPassword.Text = fi.password;
                // Both flags must be present in the JSON, because casting a missing value to bool
                // throws.
                checkBoxPassive.Checked = (bool)fi.passive;
                checkBoxIgnoreSSLError.Checked = (bool)fi.ignoreSSLErrors;
                // Settings without SSH fields skip this block. When a key type is present, the
                // other three SSH fields must be present too.
                if (fi.sshHostKeyType != null)
                {
                    comboBoxHostKeyType.Text = fi.sshHostKeyType.ToString();
                    textBoxHostKeyFingerprint.Text = fi.sshHostKeyFingerprint.ToString();
                    textBoxPKPath.Text = fi.sshPrivateKeyPath.ToString();
                    textBoxPKPassphrase.Text = fi.sshPrivateKeyPassphrase.ToString();
                }
                // If the port is absent, the current value is kept. A value of 0 means the default
                // port.
                if (fi.portNumber != null) numericUpDownPort.Value = (int)fi.portNumber;
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            base.Controls.SetEnabled(readOnly);
        }

        /// <summary>
        /// Reports failure by throwing an Exception whose message is meant for the user. A URI made
        /// only of spaces also fails, because the text is trimmed first.
        /// </summary>
        public void ValidateInput()
        {
            // Only the URI is required. Folder, credentials and port may be empty.
            if (textBoxURI.Text.Trim().Length == 0) throw new Exception("Please provide an FTP URI to connect to.");
        }

        /// <summary>
        /// Switches the password box between masked with '*' and clear text. The designer starts it
        /// masked.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // A PasswordChar of 0 shows the text in clear.
                if (textBoxPassword.PasswordChar == '*')
                    textBoxPassword.PasswordChar = (char)0;
                else
                    textBoxPassword.PasswordChar = '*';
            }
            catch { }
        }

        /// <summary>
        /// Checks whether the typed folder exists on the server and creates it if it does not, then
        /// reports the outcome in a message box. Any failure, including the two input checks below,
        /// ends in an Error message box instead. The designer creates this link hidden.
        /// </summary>
        private void linkLabelCreateIfNeeded_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (textBoxURI.Text.Trim().Length == 0) throw new Exception("Please enter an FTP site before proceeding.");
                if (comboBoxContainer.Text.Trim().Length == 0) throw new Exception("Please enter the name of a folder to create.");

                // The finally block puts the default cursor back on every path, including after
                // the input checks throw.
                Cursor.Current = Cursors.WaitCursor;

                // The connection is made on the site alone, because ConnectionString's uri already
                // ends with the folder typed in the combo box, which is passed below.
                dynamic site = JsonConvert.DeserializeObject(ConnectionString);
                site.uri = textBoxURI.Text.Trim();
                // The other fields in the JSON, such as credentials, port, passive mode and SSH
                // settings, still come from the form as they are.
                ZALBEFEN.DataSync.Drive.IDriveConnection conn = DriveManager.Get(JsonConvert.SerializeObject(site), CancellationToken.None);

                if (!conn.ContainerExists(comboBoxContainer.Text))
                {
                    conn.CreateContainerIfNotExists(comboBoxContainer.Text);
                    MessageBox.Show(this, "The folder was successfully created", "Information");
                }
                else
                {
                    MessageBox.Show(this, "The folder already exists", "Information");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the drop-down list each time it opens, using a connection made from
        /// ConnectionString, whose uri already includes the typed folder. GetContainers is then
        /// called with an empty name.
        /// </summary>
        private void comboBoxContainer_DropDown(object sender, EventArgs e)
        {
            try
            {
                var fld = comboBoxContainer.Text.Trim();
                // The list is cleared before connecting, so a failed listing leaves it empty
                // instead of showing stale entries.
                comboBoxContainer.Items.Clear();

                Cursor.Current = Cursors.WaitCursor;

                ConnectionFTP conn = new ConnectionFTP(ConnectionString, CancellationToken.None);
                List<string> containers = conn.GetContainers("");
                // Each entry is the typed folder plus a child: "data" with "x" gives "data/x", and
                // an empty folder gives "/x".
                foreach (var c in containers) comboBoxContainer.Items.Add(fld + (fld.EndsWith("/") ? "" : "/") + c);

                // Puts the typed folder back as the text after the list is rebuilt.
                comboBoxContainer.Text = fld;
            }
            catch (Exception ex)
            {
                // Errors carrying FTP reply 550 are not shown, so a folder that does not exist yet
                // just leaves the list empty.
                if(!ex.Message.Contains("(550)"))
                    MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Empties both the folder list and the folder text. It is used when the URI has no path
        /// part and when splitting the URI throws.
        /// </summary>
        private void ClearFolders()
        {
            comboBoxContainer.Items.Clear();
            comboBoxContainer.Text = "";
        }

        private void textBoxURI_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Setting textBoxURI.Text below raises this handler again. The flag makes that
                // nested call return at once instead of splitting a second time.
                lock (this)
                {
                    if (_ignore) return;
                    _ignore = true;
                }
                // The SSH fields are editable only for an sftp scheme.
                panelSFTP.Enabled = textBoxURI.Text.ToLower().StartsWith("sftp");

                string fp = textBoxURI.Text;
                int si = fp.IndexOf("://");
                int ai = (si > 0) ? fp.IndexOf('/', si + 3) : -1;
                if (ai > 0)
                {
                    //ensures that the
                    // ftp://server/test becomes
                    //       server: => ftp://server
                    //       folder => test
                    string fld = fp.Substring(ai + 1);
                    string srv = fp.Substring(0, ai);
                    comboBoxContainer.Text = fld;
                    textBoxURI.Text = srv;
                }
                else
                {
                    // A URI with no path empties the folder box and its list.
                    ClearFolders();
                }
            }
            catch { ClearFolders(); }
            finally
            {
                _ignore = false;
            }
        }

        /// <summary>
        /// Switches the host key fingerprint box between masked and clear text. The designer starts
        /// it masked.
        /// </summary>
        private void buttonHKFP_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxHostKeyFingerprint.PasswordChar == '*')
                    textBoxHostKeyFingerprint.PasswordChar = (char)0;
                else
                    textBoxHostKeyFingerprint.PasswordChar = '*';
            }
            catch { }
        }

        /// <summary>
        /// Switches the private key passphrase box between masked and clear text. The designer
        /// starts it masked.
        /// </summary>
        private void buttonPassphrase_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxPKPassphrase.PasswordChar == '*')
                    textBoxPKPassphrase.PasswordChar = (char)0;
                else
                    textBoxPKPassphrase.PasswordChar = '*';

            }
            catch { }
        }

        /// <summary>
        /// Also runs when the ConnectionString setter fills in the key path. The passphrase box
        /// starts disabled in the designer, and only this handler enables it.
        /// </summary>
        private void textBoxPKPath_TextChanged(object sender, EventArgs e)
        {
            // A passphrase only applies once a private key path is given.
            textBoxPKPassphrase.Enabled = textBoxPKPath.Text.Trim().Length > 0;
        }

        private void textBoxUserId_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Also runs when the setter loads a stored password, so loading a non-empty password
        /// disables the key path box.
        /// </summary>
        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            // A key path can be entered only while the password is empty.
            textBoxPKPath.Enabled = textBoxPassword.Text.Trim().Length == 0;
        }

        /// <summary>
        /// Disposes the designer component container, if one was made, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, places and wires the child controls while layout is suspended. It starts with
        /// the SFTP panel and the passphrase box disabled, the password, fingerprint and passphrase
        /// masked, and the Create link hidden. The port box ranges from 0 to 65535.
        /// </summary>
        private void InitializeComponent()
        {
            linkLabelCreateIfNeeded = new LinkLabel();
            label3 = new Label();
            textBoxURI = new TextBox();
            label6 = new Label();
            button1 = new Button();
            textBoxPassword = new TextBox();
            label1 = new Label();
            textBoxUserId = new TextBox();
            label2 = new Label();
            checkBoxPassive = new CheckBox();
            checkBoxIgnoreSSLError = new CheckBox();
            comboBoxContainer = new ComboBox();
            panelSFTP = new Panel();
            label4 = new Label();
            textBoxHostKeyFingerprint = new TextBox();
            label5 = new Label();
            comboBoxHostKeyType = new ComboBox();
            buttonHKFP = new Button();
            textBoxPKPath = new TextBox();
            label7 = new Label();
            buttonPassphrase = new Button();
            textBoxPKPassphrase = new TextBox();
            label8 = new Label();
            label9 = new Label();
            numericUpDownPort = new NumericUpDown();
            label10 = new Label();
            label11 = new Label();
            label12 = new Label();
            panelSFTP.SuspendLayout();
            ((ISupportInitialize)numericUpDownPort).BeginInit();
            SuspendLayout();
            // 
            // linkLabelCreateIfNeeded
            // 
            linkLabelCreateIfNeeded.AutoSize = true;
            linkLabelCreateIfNeeded.Location = new Point(378, 37);
            linkLabelCreateIfNeeded.Name = "linkLabelCreateIfNeeded";
            linkLabelCreateIfNeeded.Size = new Size(47, 13);
            linkLabelCreateIfNeeded.TabIndex = 2;
            linkLabelCreateIfNeeded.TabStop = true;
            linkLabelCreateIfNeeded.Text = "Create...";
            linkLabelCreateIfNeeded.Visible = false;
            linkLabelCreateIfNeeded.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelCreateIfNeeded_LinkClicked);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 37);
            label3.Name = "label3";
            label3.Size = new Size(87, 13);
            label3.TabIndex = 49;
            label3.Text = "FTP Folder Path:";
            // 
            // textBoxURI
            // 
            textBoxURI.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxURI.BorderStyle = BorderStyle.FixedSingle;
            textBoxURI.Location = new Point(133, 10);
            textBoxURI.Name = "textBoxURI";
            textBoxURI.Size = new Size(370, 20);
            textBoxURI.TabIndex = 0;
            textBoxURI.Tag = "READONLY";
            textBoxURI.TextChanged += new EventHandler(textBoxURI_TextChanged);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(12, 13);
            label6.Name = "label6";
            label6.Size = new Size(97, 13);
            label6.TabIndex = 47;
            label6.Text = "FTP(S)/SFTP URI:";
            // 
            // button1
            // 
            button1.FlatStyle = FlatStyle.Flat;
            button1.Image = Resources.TextBox_16x;
            button1.Location = new Point(381, 78);
            button1.Margin = new Padding(0);
            button1.Name = "button1";
            button1.Size = new Size(21, 21);
            button1.TabIndex = 5;
            button1.TextImageRelation = TextImageRelation.Overlay;
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // textBoxPassword
            // 
            textBoxPassword.BorderStyle = BorderStyle.FixedSingle;
            textBoxPassword.Location = new Point(133, 79);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.PasswordChar = '*';
            textBoxPassword.Size = new Size(240, 20);
            textBoxPassword.TabIndex = 4;
            textBoxPassword.Tag = "READONLY";
            textBoxPassword.TextChanged += new EventHandler(textBoxPassword_TextChanged);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 82);
            label1.Name = "label1";
            label1.Size = new Size(56, 13);
            label1.TabIndex = 53;
            label1.Text = "Password:";
            // 
            // textBoxUserId
            // 
            textBoxUserId.BorderStyle = BorderStyle.FixedSingle;
            textBoxUserId.Location = new Point(133, 57);
            textBoxUserId.Name = "textBoxUserId";
            textBoxUserId.Size = new Size(240, 20);
            textBoxUserId.TabIndex = 3;
            textBoxUserId.Tag = "READONLY";
            textBoxUserId.TextChanged += new EventHandler(textBoxUserId_TextChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 60);
            label2.Name = "label2";
            label2.Size = new Size(44, 13);
            label2.TabIndex = 56;
            label2.Text = "User Id:";
            // 
            // checkBoxPassive
            // 
            checkBoxPassive.AutoSize = true;
            checkBoxPassive.Location = new Point(15, 115);
            checkBoxPassive.Name = "checkBoxPassive";
            checkBoxPassive.Size = new Size(141, 17);
            checkBoxPassive.TabIndex = 6;
            checkBoxPassive.Text = "Use Passive connection";
            checkBoxPassive.UseVisualStyleBackColor = true;
            // 
            // checkBoxIgnoreSSLError
            // 
            checkBoxIgnoreSSLError.AutoSize = true;
            checkBoxIgnoreSSLError.Location = new Point(15, 134);
            checkBoxIgnoreSSLError.Name = "checkBoxIgnoreSSLError";
            checkBoxIgnoreSSLError.Size = new Size(109, 17);
            checkBoxIgnoreSSLError.TabIndex = 7;
            checkBoxIgnoreSSLError.Text = "Ignore SSL Errors";
            checkBoxIgnoreSSLError.UseVisualStyleBackColor = true;
            // 
            // comboBoxContainer
            // 
            comboBoxContainer.FormattingEnabled = true;
            comboBoxContainer.Location = new Point(133, 33);
            comboBoxContainer.Name = "comboBoxContainer";
            comboBoxContainer.Size = new Size(240, 21);
            comboBoxContainer.TabIndex = 1;
            comboBoxContainer.Tag = "READONLY";
            comboBoxContainer.DropDown += new EventHandler(comboBoxContainer_DropDown);
            // 
            // panelSFTP
            // 
            panelSFTP.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelSFTP.Controls.Add(label11);
            panelSFTP.Controls.Add(buttonPassphrase);
            panelSFTP.Controls.Add(textBoxPKPassphrase);
            panelSFTP.Controls.Add(label8);
            panelSFTP.Controls.Add(textBoxPKPath);
            panelSFTP.Controls.Add(label7);
            panelSFTP.Controls.Add(buttonHKFP);
            panelSFTP.Controls.Add(comboBoxHostKeyType);
            panelSFTP.Controls.Add(label5);
            panelSFTP.Controls.Add(textBoxHostKeyFingerprint);
            panelSFTP.Controls.Add(label4);
            panelSFTP.Enabled = false;
            panelSFTP.Location = new Point(2, 154);
            panelSFTP.Name = "panelSFTP";
            panelSFTP.Size = new Size(502, 100);
            panelSFTP.TabIndex = 57;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(10, 29);
            label4.Name = "label4";
            label4.Size = new Size(105, 13);
            label4.TabIndex = 58;
            label4.Text = "Host Key Fingerprint:";
            // 
            // textBoxHostKeyFingerprint
            // 
            textBoxHostKeyFingerprint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxHostKeyFingerprint.BorderStyle = BorderStyle.FixedSingle;
            textBoxHostKeyFingerprint.Location = new Point(131, 27);
            textBoxHostKeyFingerprint.Name = "textBoxHostKeyFingerprint";
            textBoxHostKeyFingerprint.PasswordChar = '*';
            textBoxHostKeyFingerprint.Size = new Size(340, 20);
            textBoxHostKeyFingerprint.TabIndex = 59;
            textBoxHostKeyFingerprint.Tag = "READONLY";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(10, 7);
            label5.Name = "label5";
            label5.Size = new Size(80, 13);
            label5.TabIndex = 60;
            label5.Text = "Host Key Type:";
            // 
            // comboBoxHostKeyType
            // 
            comboBoxHostKeyType.FormattingEnabled = true;
            comboBoxHostKeyType.Items.AddRange(new object[] {
                "ecdsa-sha2-nistp256 256",
                "ecdsa-sha2-nistp384 384",
                "rsa-sha2-256 256",
                "rsa-sha2-512 512"});
            comboBoxHostKeyType.Location = new Point(131, 3);
            comboBoxHostKeyType.Name = "comboBoxHostKeyType";
            comboBoxHostKeyType.Size = new Size(240, 21);
            comboBoxHostKeyType.TabIndex = 61;
            comboBoxHostKeyType.Tag = "READONLY";
            // 
            // buttonHKFP
            // 
            buttonHKFP.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonHKFP.FlatStyle = FlatStyle.Flat;
            buttonHKFP.Image = Resources.TextBox_16x;
            buttonHKFP.Location = new Point(474, 27);
            buttonHKFP.Margin = new Padding(0);
            buttonHKFP.Name = "buttonHKFP";
            buttonHKFP.Size = new Size(21, 21);
            buttonHKFP.TabIndex = 62;
            buttonHKFP.TextImageRelation = TextImageRelation.Overlay;
            buttonHKFP.UseVisualStyleBackColor = true;
            buttonHKFP.Click += new EventHandler(buttonHKFP_Click);
            // 
            // textBoxPKPath
            // 
            textBoxPKPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxPKPath.BorderStyle = BorderStyle.FixedSingle;
            textBoxPKPath.Location = new Point(131, 50);
            textBoxPKPath.Name = "textBoxPKPath";
            textBoxPKPath.Size = new Size(240, 20);
            textBoxPKPath.TabIndex = 63;
            textBoxPKPath.Tag = "READONLY";
            textBoxPKPath.TextChanged += new EventHandler(textBoxPKPath_TextChanged);
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(10, 53);
            label7.Name = "label7";
            label7.Size = new Size(114, 13);
            label7.TabIndex = 64;
            label7.Text = "SSH Private Key Path:";
            // 
            // buttonPassphrase
            // 
            buttonPassphrase.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonPassphrase.FlatStyle = FlatStyle.Flat;
            buttonPassphrase.Image = Resources.TextBox_16x;
            buttonPassphrase.Location = new Point(474, 73);
            buttonPassphrase.Margin = new Padding(0);
            buttonPassphrase.Name = "buttonPassphrase";
            buttonPassphrase.Size = new Size(21, 21);
            buttonPassphrase.TabIndex = 67;
            buttonPassphrase.TextImageRelation = TextImageRelation.Overlay;
            buttonPassphrase.UseVisualStyleBackColor = true;
            buttonPassphrase.Click += new EventHandler(buttonPassphrase_Click);
            // 
            // textBoxPKPassphrase
            // 
            textBoxPKPassphrase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxPKPassphrase.BorderStyle = BorderStyle.FixedSingle;
            textBoxPKPassphrase.Enabled = false;
            textBoxPKPassphrase.Location = new Point(131, 73);
            textBoxPKPassphrase.Name = "textBoxPKPassphrase";
            textBoxPKPassphrase.PasswordChar = '*';
            textBoxPKPassphrase.Size = new Size(340, 20);
            textBoxPKPassphrase.TabIndex = 66;
            textBoxPKPassphrase.Tag = "READONLY";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(10, 75);
            label8.Name = "label8";
            label8.Size = new Size(82, 13);
            label8.TabIndex = 65;
            label8.Text = "PK Passphrase:";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(216, 134);
            label9.Name = "label9";
            label9.Size = new Size(69, 13);
            label9.TabIndex = 61;
            label9.Text = "Port Number:";
            // 
            // numericUpDownPort
            // 
            numericUpDownPort.Location = new Point(305, 132);
            numericUpDownPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numericUpDownPort.Name = "numericUpDownPort";
            numericUpDownPort.Size = new Size(97, 20);
            numericUpDownPort.TabIndex = 62;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label10.Location = new Point(405, 134);
            label10.Name = "label10";
            label10.Size = new Size(98, 13);
            label10.TabIndex = 63;
            label10.Text = "(0: use default port)";
            // 
            // label11
            // 
            label11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label11.AutoSize = true;
            label11.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label11.Location = new Point(377, 53);
            label11.Name = "label11";
            label11.Size = new Size(108, 13);
            label11.TabIndex = 68;
            label11.Text = "putty format (optional)";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label12.Location = new Point(133, 101);
            label12.Name = "label12";
            label12.Size = new Size(175, 13);
            label12.TabIndex = 69;
            label12.Text = "ignored if SSH Private Key provided";
            // 
            // ucFTPStore
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label12);
            Controls.Add(label10);
            Controls.Add(numericUpDownPort);
            Controls.Add(label9);
            Controls.Add(panelSFTP);
            Controls.Add(checkBoxIgnoreSSLError);
            Controls.Add(checkBoxPassive);
            Controls.Add(textBoxUserId);
            Controls.Add(label2);
            Controls.Add(button1);
            Controls.Add(textBoxPassword);
            Controls.Add(label1);
            Controls.Add(linkLabelCreateIfNeeded);
            Controls.Add(comboBoxContainer);
            Controls.Add(label3);
            Controls.Add(textBoxURI);
            Controls.Add(label6);
            Name = "ucFTPStore";
            Size = new Size(511, 257);
            panelSFTP.ResumeLayout(false);
            panelSFTP.PerformLayout();
            ((ISupportInitialize)numericUpDownPort).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
