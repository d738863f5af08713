/*
 * Edits the settings of an S3 store (access key, secret, region and bucket) and turns them into a
 * JSON string and back through ConnectionString. A caller can fill the fields by setting
 * ConnectionString and use ValidateInput to reject incomplete input. Opening the bucket drop-down
 * lists buckets over a connection built from the current field text. The Create link checks for
 * the typed bucket and creates it if it is missing. Both network actions run synchronously on the
 * UI thread behind a wait cursor and report errors in a message box.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using TelroVan.Management;
using ZALBEFEN.DataSync;
using ZALBEFEN.DataSync.Drive;

using System.Threading;
using System.Security;

namespace TelroVan.Stores.Controls
{
    /// <summary>
    /// Settings panel for an S3 store. The fields round-trip through the JSON in ConnectionString.
    /// </summary>
    public class ucAWSS3Store : System.Windows.Forms.UserControl, IStoreControl
    {
        /// <summary>
        /// Written into the JSON as both Type and service, and returned by InternalName.
        /// </summary>
        public const string _INTERNAL_NAME_ = "awss3";
        /// <summary>
        /// Returned by ComponentName and written into the JSON as Name.
        /// </summary>
        public const string _FRIENDLY_NAME_ = "AWS S3 Bucket";
      
        public ucAWSS3Store()
        {
            InitializeComponent();

            // The designer leaves this panel hidden, so it has to be shown here.
            panelAWSS3Options.Visible = true;
        }

        public string ComponentName { get { return _FRIENDLY_NAME_; } }
        public string InternalName { get { return _INTERNAL_NAME_; } }

        public DataSyncStore SyncStore { get; set; }

        /// <summary>
        /// The getter and setter are not symmetric. The getter also writes Type, service, Name and
        /// Container, which the setter ignores, so only four fields survive a round trip. For
        /// example, setting {"bucket":"b","accessKey":"k","accessSecret":"s","region":"r"} and
        /// reading the value back gives JSON with both bucket and Container set to "b".
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // Bucket and Container are both taken from the same combo box text. The
                // credentials are written out as plain text in this string.
                return Newtonsoft.Json.JsonConvert.SerializeObject(new { Type = _INTERNAL_NAME_, service = _INTERNAL_NAME_, Name = _FRIENDLY_NAME_, bucket = comboBoxContainer.Text, Container = comboBoxContainer.Text,            accessKey = textBoxAWSS3AccessKey.Text, accessSecret = textBoxAWSS3AccessSecret.Text, region = comboBoxAWSS3Region.Text});

            }
            set
            {
                // Reads the lower-case keys bucket, accessKey, accessSecret and region. If a key
                // is missing, calling ToString on it throws.
                dynamic j = Newtonsoft.Json.JsonConvert.DeserializeObject(value);
                // Text is assigned directly without touching Items, so a bucket that is not in the
                // list still shows.
                comboBoxContainer.Text = j.bucket.ToString();
                textBoxAWSS3AccessKey.Text = j.accessKey.ToString();
                textBoxAWSS3AccessSecret.Text = j.accessSecret.ToString();
                // The region combo box takes any text, so a region outside its preset list is kept
                // as given.
                comboBoxAWSS3Region.Text = j.region.ToString();
            }
        }

      
        /// <summary>
        /// Throws on the first empty field, checking key, secret, region, then bucket.
        /// Whitespace-only input counts as empty, but the values are not trimmed when saved.
        /// </summary>
        public void ValidateInput()
        {
            // Because the checks are sequential, only one message appears at a time. If both the
            // key and the bucket are empty, the user sees only the key message.
            if (textBoxAWSS3AccessKey.Text.Trim().Length == 0) throw new Exception("Please provide an AWS Access Key.");
            if (textBoxAWSS3AccessSecret.Text.Trim().Length == 0) throw new Exception("Please provide an AWS Access Secret.");
            if (comboBoxAWSS3Region.Text.Trim().Length == 0) throw new Exception("Please select or enter an AWS region.");

            if (comboBoxContainer.Text.Trim().Length == 0) throw new Exception("Please provide a S3 Bucket name.");
        }

        /// <summary>
        /// Each click flips the access key between masked and visible. Any PasswordChar other than
        /// '*' switches back to '*'.
        /// </summary>
        private void buttonShowHide1_Click(object sender, EventArgs e)
        {
            try
            {
                // The character '\0' shows plain text, while '*' masks it.
                if (textBoxAWSS3AccessKey.PasswordChar == '*')
                    textBoxAWSS3AccessKey.PasswordChar = '\0';
                else
                    textBoxAWSS3AccessKey.PasswordChar = '*';
            }
            catch { }
        }

        /// <summary>
        /// Same toggle for the secret, which the designer sets to start masked.
        /// </summary>
        private void buttonShowHide2_Click(object sender, EventArgs e)
        {
            try
            {
                if (textBoxAWSS3AccessSecret.PasswordChar == '*')
                    textBoxAWSS3AccessSecret.PasswordChar = '\0';
                else
                    textBoxAWSS3AccessSecret.PasswordChar = '*';
            }
            catch { }
        }

        private void comboBoxContainer_DropDown(object sender, EventArgs e)
        {
            try
            {
                // The list is cleared first so that a failed call leaves it empty instead of
                // showing another account's buckets.
                comboBoxContainer.Items.Clear();
                // The calls below block the UI thread, so a wait cursor is shown. The finally
                // block always restores the cursor, even after an error.
                Cursor.Current = Cursors.WaitCursor;
                // ConnectionString is built from the current field text, so the list reflects
                // unsaved edits, and the bucket field may still be empty.
                ZALBEFEN.DataSync.Drive.ConnectionAWSS3 conn = new ConnectionAWSS3(ConnectionString, CancellationToken.None);

                // The returned names become the drop-down items, while the text already typed in
                // the box stays as it is.
                List<string> containers = conn.ListBuckets();
                comboBoxContainer.Items.AddRange(containers.ToArray());
            }
            catch (Exception ex)
            {
                // On failure the list stays empty because it was cleared before the call.
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Passes the flag unchanged to SetEnabled on this control's child collection, whose only
        /// member is the options panel.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            base.Controls.SetEnabled(readOnly);
        }

        private void linkLabelCreateIfNeeded_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The connection fields are checked apart from the bucket name so that each case
                // gets its own message.
                if (textBoxAWSS3AccessKey.Text.Trim().Length == 0 || textBoxAWSS3AccessSecret.Text.Trim().Length == 0 || comboBoxAWSS3Region.Text.Trim().Length == 0)
                    throw new Exception("Please enter the necessary information to connect to AWS before proceeding.");

                if (comboBoxContainer.Text.Trim().Length == 0)
                    throw new Exception("Please enter the name of an S3 Bucket to create.");

                Cursor.Current = Cursors.WaitCursor;
                // Unlike the drop-down, this obtains the connection through DriveManager.Get from
                // the JSON, which carries Type "awss3". The connection class used is chosen there.
                IDriveConnection conn = DriveManager.Get(ConnectionString, CancellationToken.None);
                // Existence is checked first so the message can say whether the bucket was created
                // or already there.
                if (!conn.ContainerExists(comboBoxContainer.Text))
                {
                    // Reached only when ContainerExists reported the bucket as missing, so the
                    // success message is shown only on this path.
                    conn.CreateContainerIfNotExists(comboBoxContainer.Text);
                    MessageBox.Show(this, "The S3 Bucket was successfully created", "Information", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show(this, "The S3 Bucket already exists", "Information", MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Releases the designer's component container when disposing is true, then lets the base
        /// class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelAWSS3Options = new System.Windows.Forms.Panel();
            this.linkLabelCreateIfNeeded = new System.Windows.Forms.LinkLabel();
            this.comboBoxContainer = new System.Windows.Forms.ComboBox();
            this.buttonShowHide2 = new System.Windows.Forms.Button();
            this.buttonShowHide1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxAWSS3Region = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.textBoxAWSS3AccessSecret = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.textBoxAWSS3AccessKey = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.panelAWSS3Options.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAWSS3Options
            // 
            this.panelAWSS3Options.Controls.Add(this.linkLabelCreateIfNeeded);
            this.panelAWSS3Options.Controls.Add(this.comboBoxContainer);
            this.panelAWSS3Options.Controls.Add(this.buttonShowHide2);
            this.panelAWSS3Options.Controls.Add(this.buttonShowHide1);
            this.panelAWSS3Options.Controls.Add(this.label1);
            this.panelAWSS3Options.Controls.Add(this.comboBoxAWSS3Region);
            this.panelAWSS3Options.Controls.Add(this.label25);
            this.panelAWSS3Options.Controls.Add(this.textBoxAWSS3AccessSecret);
            this.panelAWSS3Options.Controls.Add(this.label26);
            this.panelAWSS3Options.Controls.Add(this.textBoxAWSS3AccessKey);
            this.panelAWSS3Options.Controls.Add(this.label27);
            this.panelAWSS3Options.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAWSS3Options.Location = new System.Drawing.Point(0, 0);
            this.panelAWSS3Options.Name = "panelAWSS3Options";
            this.panelAWSS3Options.Size = new System.Drawing.Size(444, 104);
            this.panelAWSS3Options.TabIndex = 36;
            this.panelAWSS3Options.Visible = false;
            // 
            // linkLabelCreateIfNeeded
            // 
            this.linkLabelCreateIfNeeded.AutoSize = true;
            this.linkLabelCreateIfNeeded.Location = new System.Drawing.Point(298, 78);
            this.linkLabelCreateIfNeeded.Name = "linkLabelCreateIfNeeded";
            this.linkLabelCreateIfNeeded.Size = new System.Drawing.Size(47, 13);
            this.linkLabelCreateIfNeeded.TabIndex = 45;
            this.linkLabelCreateIfNeeded.TabStop = true;
            this.linkLabelCreateIfNeeded.Text = "Create...";
            this.linkLabelCreateIfNeeded.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCreateIfNeeded_LinkClicked);
            // 
            // comboBoxContainer
            // 
            this.comboBoxContainer.FormattingEnabled = true;
            this.comboBoxContainer.Location = new System.Drawing.Point(132, 73);
            this.comboBoxContainer.Name = "comboBoxContainer";
            this.comboBoxContainer.Size = new System.Drawing.Size(160, 21);
            this.comboBoxContainer.TabIndex = 41;
            this.comboBoxContainer.Tag = "READONLY";
            this.comboBoxContainer.DropDown += new System.EventHandler(this.comboBoxContainer_DropDown);
            // 
            // buttonShowHide2
            // 
            this.buttonShowHide2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowHide2.Image = global::TelroVan.Properties.Resources.TextBox_16x;
            this.buttonShowHide2.Location = new System.Drawing.Point(399, 28);
            this.buttonShowHide2.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShowHide2.Name = "buttonShowHide2";
            this.buttonShowHide2.Size = new System.Drawing.Size(21, 21);
            this.buttonShowHide2.TabIndex = 40;
            this.buttonShowHide2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonShowHide2.UseVisualStyleBackColor = true;
            this.buttonShowHide2.Click += new System.EventHandler(this.buttonShowHide2_Click);
            // 
            // buttonShowHide1
            // 
            this.buttonShowHide1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowHide1.Image = global::TelroVan.Properties.Resources.TextBox_16x;
            this.buttonShowHide1.Location = new System.Drawing.Point(399, 6);
            this.buttonShowHide1.Margin = new System.Windows.Forms.Padding(0);
            this.buttonShowHide1.Name = "buttonShowHide1";
            this.buttonShowHide1.Size = new System.Drawing.Size(21, 21);
            this.buttonShowHide1.TabIndex = 39;
            this.buttonShowHide1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.buttonShowHide1.UseVisualStyleBackColor = true;
            this.buttonShowHide1.Click += new System.EventHandler(this.buttonShowHide1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "S3 Bucket:";
            // 
            // comboBoxAWSS3Region
            // 
            this.comboBoxAWSS3Region.FormattingEnabled = true;
            this.comboBoxAWSS3Region.Items.AddRange(new object[] {
            "us-east-1",
            "us-east-2",
            "eu-west-1",
            "eu-west-2",
            "af-south-1",
            "ap-east-1",
            "ap-south-1",
            "ap-northeast-3",
            "ap-northeast-2",
            "ap-northeast-1",
            "ap-southeast-1",
            "ap-southeast-2",
            "ca-central-1",
            "eu-central-1",
            "eu-west-1",
            "eu-west-2",
            "eu-west-3",
            "eu-south-1",
            "eu-north-1",
            "me-south-1",
            "sa-east-1"});
            this.comboBoxAWSS3Region.Location = new System.Drawing.Point(132, 51);
            this.comboBoxAWSS3Region.Name = "comboBoxAWSS3Region";
            this.comboBoxAWSS3Region.Size = new System.Drawing.Size(160, 21);
            this.comboBoxAWSS3Region.TabIndex = 19;
            this.comboBoxAWSS3Region.Tag = "READONLY";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(11, 54);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(72, 13);
            this.label25.TabIndex = 18;
            this.label25.Text = "AWS Region:";
            // 
            // textBoxAWSS3AccessSecret
            // 
            this.textBoxAWSS3AccessSecret.Location = new System.Drawing.Point(132, 29);
            this.textBoxAWSS3AccessSecret.Name = "textBoxAWSS3AccessSecret";
            this.textBoxAWSS3AccessSecret.PasswordChar = '*';
            this.textBoxAWSS3AccessSecret.Size = new System.Drawing.Size(264, 20);
            this.textBoxAWSS3AccessSecret.TabIndex = 17;
            this.textBoxAWSS3AccessSecret.Tag = "READONLY";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(11, 32);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(79, 13);
            this.label26.TabIndex = 16;
            this.label26.Text = "Access Secret:";
            // 
            // textBoxAWSS3AccessKey
            // 
            this.textBoxAWSS3AccessKey.Location = new System.Drawing.Point(132, 6);
            this.textBoxAWSS3AccessKey.Name = "textBoxAWSS3AccessKey";
            this.textBoxAWSS3AccessKey.PasswordChar = '*';
            this.textBoxAWSS3AccessKey.Size = new System.Drawing.Size(264, 20);
            this.textBoxAWSS3AccessKey.TabIndex = 15;
            this.textBoxAWSS3AccessKey.Tag = "READONLY";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(11, 9);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(66, 13);
            this.label27.TabIndex = 14;
            this.label27.Text = "Access Key:";
            // 
            // ucAWSS3Store
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelAWSS3Options);
            this.Name = "ucAWSS3Store";
            this.Size = new System.Drawing.Size(444, 103);
            this.panelAWSS3Options.ResumeLayout(false);
            this.panelAWSS3Options.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// All of these are created in InitializeComponent. The panel is docked to the top and
        /// holds every other control.
        /// </summary>
        private System.Windows.Forms.Panel panelAWSS3Options;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxAWSS3Region;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBoxAWSS3AccessSecret;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox textBoxAWSS3AccessKey;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button buttonShowHide2;
        private System.Windows.Forms.Button buttonShowHide1;
        private System.Windows.Forms.ComboBox comboBoxContainer;
        private System.Windows.Forms.LinkLabel linkLabelCreateIfNeeded;
        private System.ComponentModel.IContainer components = null;

    }
}
