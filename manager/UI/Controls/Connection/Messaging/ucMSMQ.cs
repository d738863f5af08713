/*
 * Provides a WinForms panel for editing an MSMQ queue path, a default message label and a consumer
 * formatter, and exposes them as a JSON string. Reading ConnectionString serializes the current
 * control values, and assigning it parses JSON and fills the controls back in. The constructor
 * selects the first formatter, ValidateInput checks the path, and the browse button can fill the
 * path from a search dialog. Both the getter and the setter depend on the order of the formatter
 * list built in InitializeComponent.
 */
using System;
using System.Windows.Forms;
using TelroVan.Controls.Connection.Messaging;
using TelroVan.Management;
using TelroVan.UI.Controls.Connection.Messaging.Search;
using Newtonsoft.Json;

namespace TelroVan.UI.Controls.Connection.Messaging
{
    /// <summary>
    /// MSMQ settings panel whose whole state round-trips through the ConnectionString JSON.
    /// </summary>
    public class ucMSMQ : UserControl, IMessagingControl
    {
        /// <summary>
        /// Written into the JSON as internalName and returned by InternalName.
        /// </summary>
        public const string _INTERNAL_NAME_ = "msmq";

        public const string _FRIENDLY_NAME_ = "MSMQ";

        private TextBox textBoxQueue;

        private TextBox textBoxLabel;

        private Label label25;

        private Label label28;

        private Button buttonSearchQueues;

        private Label label1;

        private ComboBox comboBoxFormatter;

        private System.ComponentModel.IContainer components = null;

        public string ComponentName => _FRIENDLY_NAME_;

        public string InternalName => _INTERNAL_NAME_;

        /// <summary>
        /// isPrivate, useAuthentication, userId and password are written as fixed values and
        /// ignored on set, so values assigned for them do not survive a later get.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // The path is written as both rootQueueName and queueName. Formatter index 0 gives
                // "XML", and any other index, including -1, gives "BINARY".
                return JsonConvert.SerializeObject(new
                {
                    internalName = _INTERNAL_NAME_,
                    friendlyName = _FRIENDLY_NAME_,
                    rootQueueName = textBoxQueue.Text,
                    queueName = textBoxQueue.Text,
                    defaultLabel = textBoxLabel.Text,
                    isPrivate = false,
                    useAuthentication = false,
                    userId = "",
                    password = "",
                    formatter = (comboBoxFormatter.SelectedIndex == 0) ? "XML" : "BINARY"
                });
            }
            set
            {
                // Only queueName, defaultLabel and formatter are read back. A missing queueName or
                // defaultLabel throws here.
                dynamic val = JsonConvert.DeserializeObject(value);
                textBoxQueue.Text = val.queueName.ToString();
                textBoxLabel.Text = val.defaultLabel.ToString();
                // XML is the fallback. Only "binary" in any letter case, e.g. "BINARY", selects
                // index 1, and a missing or unreadable formatter keeps XML.
                comboBoxFormatter.SelectedIndex = 0;
                try
                {
                    if (val.formatter?.ToString().ToLower() == "binary")
                        comboBoxFormatter.SelectedIndex = 1;
                }
                catch
                {
                }
            }
        }

        public ucMSMQ()
        {
            InitializeComponent();
            // Start on XML so an untouched panel serializes a formatter.
            comboBoxFormatter.SelectedIndex = 0;
        }

        /// <summary>
        /// Hands readOnly and a fixed false to the SetEnabled helper on this panel's child
        /// controls; the editable controls carry the READONLY tag.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            Controls.SetEnabled(readOnly, false);
        }

        public void ValidateInput()
        {
            // A whitespace-only path counts as empty; the label is optional.
            if (textBoxQueue.Text.Trim().Length == 0)
            {
                throw new Exception("Please provide a MSMQ Queue to connect to.");
            }
        }

        private void buttonSearchQueues_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is modal with this panel as owner, so its DialogResult and
                // SelectedName are read only after it closes.
                FormSearchQueues formSearchQueues = new FormSearchQueues(SearchOptionEnum.MSMQ, null);
                formSearchQueues.ShowDialog(this);
                if (formSearchQueues.DialogResult == DialogResult.OK)
                {
                    // Cancel or a null selection leaves the current path unchanged.
                    textBoxQueue.Text = (formSearchQueues.SelectedName ?? textBoxQueue.Text);
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening or using the dialog is shown to the user and leaves
                // the path as it was.
                MessageBox.Show(this, ex.Message, "Error");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so normally only the base
            // disposal runs, which also disposes the child controls held in Controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the comboBoxFormatter items matters: ConnectionString maps index 0 to XML
        /// and index 1 to binary, so reordering the items would swap the stored formatter.
        /// </summary>
        private void InitializeComponent()
        {
            textBoxQueue = new System.Windows.Forms.TextBox();
            textBoxLabel = new System.Windows.Forms.TextBox();
            label25 = new System.Windows.Forms.Label();
            label28 = new System.Windows.Forms.Label();
            buttonSearchQueues = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            comboBoxFormatter = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            textBoxQueue.Location = new System.Drawing.Point(128, 3);
            textBoxQueue.Name = "textBoxQueue";
            textBoxQueue.Size = new System.Drawing.Size(199, 20);
            textBoxQueue.TabIndex = 46;
            textBoxQueue.Tag = "READONLY";
            textBoxLabel.Location = new System.Drawing.Point(128, 25);
            textBoxLabel.Name = "textBoxLabel";
            textBoxLabel.Size = new System.Drawing.Size(198, 20);
            textBoxLabel.TabIndex = 51;
            textBoxLabel.Tag = "READONLY";
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(7, 28);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(119, 13);
            label25.TabIndex = 56;
            label25.Text = "Default Message Label:";
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(6, 6);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(103, 13);
            label28.TabIndex = 53;
            label28.Text = "MSMQ Queue Path:";
            buttonSearchQueues.Location = new System.Drawing.Point(333, 1);
            buttonSearchQueues.Name = "buttonSearchQueues";
            buttonSearchQueues.Size = new System.Drawing.Size(29, 23);
            buttonSearchQueues.TabIndex = 59;
            buttonSearchQueues.Tag = "READONLY";
            buttonSearchQueues.Text = "...";
            buttonSearchQueues.UseVisualStyleBackColor = true;
            buttonSearchQueues.Click += new System.EventHandler(buttonSearchQueues_Click);
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(7, 50);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(104, 13);
            label1.TabIndex = 61;
            label1.Text = "Consumer Formatter:";
            comboBoxFormatter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxFormatter.FormattingEnabled = true;
            comboBoxFormatter.Items.AddRange(new object[]
                                                 {
                                                     "XML Formatter",
                                                     "Binary Formatter"
                                                 });
            comboBoxFormatter.Location = new System.Drawing.Point(128, 47);
            comboBoxFormatter.Name = "comboBoxFormatter";
            comboBoxFormatter.Size = new System.Drawing.Size(199, 21);
            comboBoxFormatter.TabIndex = 62;
            comboBoxFormatter.Tag = "READONLY";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(comboBoxFormatter);
            base.Controls.Add(label1);
            base.Controls.Add(textBoxLabel);
            base.Controls.Add(buttonSearchQueues);
            base.Controls.Add(textBoxQueue);
            base.Controls.Add(label25);
            base.Controls.Add(label28);
            base.Name = "ucMSMQ";
            base.Size = new System.Drawing.Size(381, 76);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
